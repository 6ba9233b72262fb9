using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The minimap panel. isStart tells whether the map has been set up for the current scene.
/// </summary>
public class MapNavigationUIPanel : UIBase
{
    public bool isStart;

    /// <summary>Where each teammate (by RGuid) was last reported, from the team record.</summary>
    private readonly Dictionary<long, Vector3> m_teamPositions = new Dictionary<long, Vector3>();

    /// <summary>
    /// Plays the minimap's hint tween (its SimpleTween), which points the player at the map.
    /// </summary>
    public void SetTipsTween()
    {
        SimpleTween tween = GetComponentInChildren<SimpleTween>();
        if (tween != null)
        {
            tween.Play();
        }
    }

    public void UpdateMapPos(long rguid, Vector3 pos)
    {
        m_teamPositions[rguid] = pos;
    }

    /// <summary>
    /// Forgets the positions of players no longer in the main player's team record.
    /// </summary>
    public void UpdateTeamPlayerPos()
    {
        NetObject player = NetObjectManager.MainPlayer;
        HashSet<long> team = new HashSet<long>();
        int rows = player == null ? 0 : player.GetRecordRowNum("team_rec");
        for (int i = 0; i < rows; i++)
        {
            team.Add(GameConvert.LongConvert(player.GetRecordValue("team_rec", i, 0), 0));
        }
        List<long> gone = new List<long>();
        foreach (long rguid in m_teamPositions.Keys)
        {
            if (!team.Contains(rguid))
            {
                gone.Add(rguid);
            }
        }
        foreach (long rguid in gone)
        {
            m_teamPositions.Remove(rguid);
        }
    }

    protected override void OnStart()
    {
        isStart = true;
    }

    protected override void OnClose()
    {
        isStart = false;
    }
}
