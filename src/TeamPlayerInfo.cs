using UnityEngine;

/// <summary>
/// A teammate as read from a team_rec row: role guid, name, portrait, world position and facing.
/// </summary>
public class TeamPlayerInfo
{
    public long RGuid;
    public string playerName;
    public int portrait;
    public Vector3 playerPosition;
    public float Orient;
}
