/// <summary>
/// index0 is the slot changed (the source slot of a Move), index1 the target slot of a Move and -1
/// otherwise; obj is the object added or removed, null for a Move.
/// </summary>
public delegate void NetViewChangeCallback(NetView view, NetViewChangeTypes type, int index0, int index1, NetObject obj);
