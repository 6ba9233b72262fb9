/// <summary>
/// Three connection states; Disconnected is 0, so it is the default value.
/// </summary>
public enum GameSocketStates
{
    Disconnected = 0,
    Connecting,
    Connected,
}
