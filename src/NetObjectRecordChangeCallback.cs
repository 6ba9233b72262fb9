/// <summary>
/// row and column are -1 when the change is not about one row or cell; oldValue is the old cell
/// value for SetValue and the removed row (a List&lt;object&gt;) for RemoveRow.
/// </summary>
public delegate void NetObjectRecordChangeCallback(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, object oldValue);
