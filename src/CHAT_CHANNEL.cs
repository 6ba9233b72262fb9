/// <summary>
/// Chat channels; the number is what the chat custom messages carry. World is the default.
/// </summary>
public enum CHAT_CHANNEL
{
    World = 0,
    Team = 1,
    Guild = 2,
    Secret = 3,
    System = 4,
}
