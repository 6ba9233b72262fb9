/// <summary>
/// A row of mount_attribute_cfg: a mount, its config ID doubles as the mount entity's config ID.
/// Public fields, read by name as the mount's default properties.
/// </summary>
public class MountAttributeCfg
{
    public int ID;
    public int MountEffect;     // effect played on the mount while ridden
    public string ModelName;    // the mount's model (models/mdl_{ModelName}.bundle)
    public string Controller;   // the mount's animator controller
}
