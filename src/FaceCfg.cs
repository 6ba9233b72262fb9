/// <summary>
/// face_cfg.xml row: a portrait id and its photo sprite.
/// </summary>
public class FaceCfg
{
    public int ID;
    public string Photo;
}
