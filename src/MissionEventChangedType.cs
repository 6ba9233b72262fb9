/// <summary>
/// What happened to a mission, passed to MissionEventManager's OnMissionInfoChanged listeners.
/// </summary>
public enum MissionEventChangedType
{
    AddMission,
    ChangeMission,
    RemoveMission,
}
