/// <summary>
/// One declared property of the LS protocol (message 102): its name and SC_DATA_TYPE_ENUM code.
/// </summary>
public class LSPropertyEntry
{
    public string PropName;
    public byte PropType;

    public LSPropertyEntry Clone()
    {
        return new LSPropertyEntry { PropName = PropName, PropType = PropType };
    }
}
