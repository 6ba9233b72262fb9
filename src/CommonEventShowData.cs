/// <summary>
/// Row that maps a string ID to an event ID string.
/// </summary>
internal class CommonEventShowData
{
    public string ID;
    public string EventID;
}
