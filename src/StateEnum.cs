/// <summary>
/// The states StateControllerManager registers: version check, login, and the game world.
/// </summary>
public enum StateEnum
{
    VERSION,
    LOGIN,
    WORLD,
}
