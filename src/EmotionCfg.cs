/// <summary>
/// Emotion table row holding a Photo and a flag string, keyed by ID.
/// </summary>
public class EmotionCfg
{
    public int ID;
    public string Photo;
    public string flag;
}
