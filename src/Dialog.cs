/// <summary>
/// One talk line; rows that share an ID form one dialog queue.
/// </summary>
public class Dialog
{
    public int ID;
    public int NpcID;
    public string TalkText;
}
