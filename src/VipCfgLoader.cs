/*
 * Loads three VIP tables from config.bundle: privilege rows, per-level data and card data. OnLoad
 * creates all three collections before reading, so each load starts empty, and a missing document
 * leaves only its own collection empty. The three readers parse Table/Row the same way but store
 * results differently: privileges in row order, levels keyed by VIPLevel and cards keyed by ID.
 * The level and card lookups log an error and return null on a miss.
 */
using System.Collections.Generic;
using System.Xml;

public class VipCfgLoader : ConfigLoaderBase
{
    private List<VipPrivilegeCfg> Privileges;
    /// <summary>
    /// This field is public and reassigned on every load, so a reference held across a reload still
    /// points at the old dictionary.
    /// </summary>
    public Dictionary<int, VipLevelCfg> LevelInfos;
    public Dictionary<int, VipCardCfg> CardInfos;
    protected override void OnLoad()
    {
        Privileges = new List<VipPrivilegeCfg>();
        LevelInfos = new Dictionary<int, VipLevelCfg>();
        CardInfos = new Dictionary<int, VipCardCfg>();
        ReadPrivilege("Exported/vip_cfg.xml");
        ReadVIPInfo("Exported/vip_level_cfg.xml");
        ReadVIPCardInfo("Exported/vip_card_cfg.xml");
    }
    void ReadPrivilege(string path)
    {
        //配置表加载
        XmlDocument doc = ConfigManager.GetDocument(path, "config.bundle");
        // A missing document is logged with an empty message and leaves Privileges empty.
        if (doc == null) { UnityEngine.Debug.LogError(string.Empty); return; }
        //解析配置表数据
        XmlNode root = doc.SelectSingleNode("Table");
        // Each Row element becomes one VipPrivilegeCfg. Attributes absent from a row are read as
        // empty strings by GetAttribute.
        XmlNodeList list = root.SelectNodes("Row");
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                XmlElement element = (XmlElement)list[i];
                if (element == null) { UnityEngine.Debug.Log("element == null"); continue; }
                VipPrivilegeCfg cfg = new VipPrivilegeCfg();
                cfg.ID = GameConvert.IntConvert(element.GetAttribute("ID"));
                cfg.Privileges = new Dictionary<int, string>();

                cfg.PrivilegeShowFlag = new Dictionary<int, int>();
                cfg.Language = element.GetAttribute("Language").ToString();
                // Levels 1 to 9 always get an entry in both dictionaries. For example, with no
                // VIP9 attribute, Privileges[9] is an empty string and PrivilegeShowFlag[9] is -1.
                for (int aa = 1; aa < 10; aa++)
                {
                    if (element.HasAttribute("VIP" + aa))
                    {
                        cfg.Privileges.Add(aa, element.GetAttribute("VIP" + aa));
                    }
                    else
                    {
                        cfg.Privileges.Add(aa, string.Empty);
                    }
                    // 读取特权显示状态字段
                    string keyName = "VIP" + aa + "_1";
                    if (element.HasAttribute(keyName))
                    {
                        cfg.PrivilegeShowFlag.Add(aa, GameConvert.IntConvert(element.GetAttribute(keyName)));
                    }
                    else
                    {
                        cfg.PrivilegeShowFlag.Add(aa, -1);
                    }
                }

                Privileges.Add(cfg);
            }
        }
    }


    void ReadVIPInfo(string path)
    {
        //配置表加载
        XmlDocument doc = ConfigManager.GetDocument(path, "config.bundle");
        if (doc == null) { UnityEngine.Debug.LogError(string.Empty); return; }
        //解析配置表数据
        XmlNode root = doc.SelectSingleNode("Table");
        XmlNodeList list = root.SelectNodes("Row");
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                XmlElement element = (XmlElement)list[i];
                if (element == null) { UnityEngine.Debug.Log("element == null"); continue; }

                VipLevelCfg cfg = new VipLevelCfg();
                cfg.ID = GameConvert.IntConvert(element.GetAttribute("ID"));
                cfg.Level = GameConvert.IntConvert(element.GetAttribute("VIPLevel"));
                cfg.EXP = GameConvert.IntConvert(element.GetAttribute("EXP"));
                cfg.Grow = GameConvert.IntConvert(element.GetAttribute("Grow"));
                cfg.Reduce = GameConvert.IntConvert(element.GetAttribute("Deduction"));

                // This is keyed by the VIPLevel attribute, not by ID; two rows with the same level
                // make Add throw ArgumentException.
                LevelInfos.Add(cfg.Level, cfg);
            }
        }
    }
    void ReadVIPCardInfo(string path)
    {
        //配置表加载
        XmlDocument doc = ConfigManager.GetDocument(path, "config.bundle");
        if (doc == null) { UnityEngine.Debug.LogError(string.Empty); return; }
        //解析配置表数据
        XmlNode root = doc.SelectSingleNode("Table");
        XmlNodeList list = root.SelectNodes("Row");
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                XmlElement element = (XmlElement)list[i];
                if (element == null) { UnityEngine.Debug.Log("element == null"); continue; }

                VipCardCfg cfg = new VipCardCfg();
                cfg.ID = GameConvert.IntConvert(element.GetAttribute("ID"));
                cfg.Spend = GameConvert.IntConvert(element.GetAttribute("Vipspend"));

                // This is keyed by ID; a duplicate ID makes Add throw.
                CardInfos.Add(cfg.ID, cfg);
            }
        }

    }
    protected override void OnUnload()
    {
        // The level and card dictionaries are not cleared here; OnLoad replaces them on the next
        // load.
        Privileges.Clear();
    }

    /// <summary>
    /// Returns the live list in table row order.
    /// </summary>
    public List<VipPrivilegeCfg> GetAllPrivileges() { return Privileges; }

    public VipLevelCfg GetLevelInfo(int level)
    {
        VipLevelCfg lvData;
        if (!LevelInfos.TryGetValue(level, out lvData))
        {
            UnityEngine.Debug.LogError("无法读取VIP信息");
        }
        // Returns null, after the logged error, when the level is missing.
        return lvData;
    }


    public VipCardCfg GetCardInfo(int cardID)
    {
        VipCardCfg data;
        if (!CardInfos.TryGetValue(cardID, out data))
        {
            UnityEngine.Debug.LogError("无法读取VIP卡信息");
        }
        return data;
    }
}
