/// <summary>
/// Plain data holder whose public fields default to zero or null; nothing in the class reads or
/// checks them, so callers set whichever values they need.
/// </summary>
public class GuideShowArgs
{
	public int guideId = 0;
	public int showType = 0;
	public int guideObjType = 0;
	public string guideObjArgs = null;
	public float width = 0;
	public float height = 0;
	public float offsetRight = 0;
	public float offsetUp = 0;
	public int isRotate = 0;
    public int isNeedTween = 0;
    public int isNeedSkip = 0;
	public string content = null;
}
