/// <summary>
/// What changed in a record, as passed to NetObjectRecordChangeCallback.
/// </summary>
public enum NetObjectRecordChangeTypes
{
    AddRow,
    RemoveRow,
    SetValue,
    Clear,
    /// <summary>
    /// A client (virtual) record finished a batch of changes.
    /// </summary>
    ClientRefresh,
    ROW_ADD = AddRow,
}
