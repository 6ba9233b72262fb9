/// <summary>
/// An item (consumable, currency, material): type, quality colour, icons, tip texts, link events and
/// how it drops on the ground. Public fields, read by name as default properties.
/// </summary>
public class ItemMainCfg
{
    public int ID;
    public int Type;
    public int Color;
    public int NeedLevel;
    public int Discard;
    public string Script;
    public string Photo;
    public string SmallPhoto;
    public string ItemBaseTips;
    public string ItemFunctionTips;
    public string HrefEvent;
    public string UseHrefEvent;
    public string CustomArgs;
    public int DropEffectID;
    public int DropEffectID2;
    public float PickupRange;
    public int LifeTime;
}
