/// <summary>
/// A portrait (Exported/face_cfg.xml): its id and sprite.
/// </summary>
public class FaceCfg
{
    public int ID;
    public string Photo;
}
