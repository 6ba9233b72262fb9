/// <summary>
/// Reports one property change on a network object, with its old and new values.
/// </summary>
public delegate void NetObjectPropChangeCallback(NetObject netObj, string propName, object oldVal, object newVal);
