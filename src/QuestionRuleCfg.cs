/// <summary>
/// Rules of a quiz type: answer and pause time per question (ms), the number of questions, and for
/// the stand-in quiz the two answer areas ("x,y,z") and their radius.
/// </summary>
public class QuestionRuleCfg
{
    public int ID;
    public int AskTime;
    public int IntervalTime;
    public int QuestionNum;
    public string LocationA;
    public string LocationB;
    public float LocationRange;
}
