/// <summary>
/// One declared record of the LS protocol (message 103): its name and one SC_DATA_TYPE_ENUM code
/// per column.
/// </summary>
public class LSRecordTableEntry
{
    public string RecordName;
    public int ColumnCount;
    public byte[] ColumnTypes;

    public LSRecordTableEntry Clone()
    {
        return new LSRecordTableEntry
        {
            RecordName = RecordName,
            ColumnCount = ColumnCount,
            ColumnTypes = ColumnTypes == null ? null : (byte[])ColumnTypes.Clone()
        };
    }
}
