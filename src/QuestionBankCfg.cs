/// <summary>
/// A quiz question: its quiz type, text and four answers (answer ids 1-4 are A-D).
/// </summary>
public class QuestionBankCfg
{
    public int ID;
    public int Type;
    public string QuestionText;
    public string AnswerA;
    public string AnswerB;
    public string AnswerC;
    public string AnswerD;
}
