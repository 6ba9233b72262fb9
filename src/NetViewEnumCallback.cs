/// <summary>
/// Called per slot while a view is walked; returning false stops the walk.
/// </summary>
public delegate bool NetViewEnumCallback(int index, NetObject obj);
