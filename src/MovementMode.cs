/// <summary>
/// Movement modes of an entity. Flags, so several modes can be enabled on one controller at once;
/// only one of them is current.
/// </summary>
[System.Flags]
public enum MovementMode
{
    Invalid = 0,
    Run = 1,
    Rush = 2,
    ServerAction = 4,
    Mount = 8,
}
