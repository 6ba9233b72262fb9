using UnityEngine;

/// <summary>
/// A team_rec row as the whole map shows it: the member's role guid, name, portrait, position and
/// facing.
/// </summary>
public class TeamPlayerInfo
{
    public long RGuid;
    public string playerName;
    public int portrait;
    public Vector3 playerPosition;
    public float Orient;
}
