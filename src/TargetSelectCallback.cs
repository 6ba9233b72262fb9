/// <summary>
/// Called for each tracked entity id; returns true to go on to the next one, false to stop.
/// </summary>
public delegate bool TargetSelectCallback(long entityId);
