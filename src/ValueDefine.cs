/// <summary>
/// Names of properties and records the client looks up in several places.
/// </summary>
public static class ValueDefine
{
    /// <summary>The player's team roster; column 1 holds each member's name.</summary>
    public const string Record_Team = "team_rec";
    public const string Name = "Name";
}
