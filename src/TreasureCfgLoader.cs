/*
 * Loads treasure configuration from four XML tables: item and rune entry lists, shop entries, and
 * the consume rules for one-count and ten-count use plus a free-time interval. Each call to OnLoad
 * rebuilds the two consume records and all three lists. The Get methods call OnLoad themselves
 * while their list is still null, so they work before an explicit load. Each reader walks the
 * Table/Row elements and converts their attributes to ints.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class TreasureItemInfo
{
	public int ID;
    public int Price;
	public int ItemType;
	public int ItemID;
	public int ItemCount;
    public bool IsReward;
}
public class TreasureShopItemInfo
{
    public int ID;
    public int Price;
    public int ItemID;
    public int ItemCount;
    public int ProfID;
    public int ItemType;
}
public class ConsumeItemInfo
{
    public int ItemID;
    public int ConsumeOneCount;
    public int ConsumeTenCount;
}
public class TreasureCfgLoader : ConfigLoaderBase
{
    /// <summary>
    /// These lists are null until OnLoad runs. OnUnload empties them but leaves them non-null, so
    /// afterwards the Get methods return empty lists instead of reloading.
    /// </summary>
    List<TreasureItemInfo> Items;
    List<TreasureItemInfo> Runes;
    List<TreasureShopItemInfo> ShopItems;
    /// <summary>
    /// Holds the TreasureCoin attribute of the last row that carries one, with the item file read
    /// before the rune file.
    /// </summary>
    public int TreasureCoin;
    public ConsumeItemInfo RuneConsume;
    public ConsumeItemInfo ItemConsume;
    public int IntervalTime; //免费开始的时间
    protected override void OnLoad()
    {
        RuneConsume = new ConsumeItemInfo();
        ItemConsume = new ConsumeItemInfo();

        ReadItem("Exported/treasure/item_treasure_cfg.xml", out Items);
        ReadItem("Exported/treasure/rune_treasure_cfg.xml", out Runes);
        ReadShopItem("Exported/treasure/shop_treasure_cfg.xml",out ShopItems);
        ReadUsingItem("Exported/treasure/treasure_main_cfg.xml");//消耗类型
    }
    protected override void OnUnload()
    {
        Items.Clear();
        Runes.Clear();
        ShopItems.Clear();
    }
    void ReadItem(string path, out List<TreasureItemInfo> items)
    {
        // The out list is assigned before any early return, so a missing document leaves an empty
        // list rather than null.
        items = new List<TreasureItemInfo>();
        XmlDocument xmlDoc = ConfigManager.GetDocument(path, "config.bundle");
        if (xmlDoc == null)
        {
            Debug.LogError(string.Empty);
            return;
        }
        XmlNode root = xmlDoc.SelectSingleNode("Table");
        XmlNodeList nodes = root.SelectNodes("Row");
        if (nodes != null)
        {
            for (int i = 0; i < nodes.Count; ++i)
            {
                XmlElement element = (XmlElement)nodes[i];
                if (element == null)
                {
                    Debug.Log("element == null");
                    continue;
                }
                TreasureItemInfo item = new TreasureItemInfo();
                item.ID = GameConvert.IntConvert(element.GetAttribute("ID"), 0);
                item.ItemID = GameConvert.IntConvert(element.GetAttribute("ItemID"), 0);
                item.ItemCount = GameConvert.IntConvert(element.GetAttribute("ItemCount"), 0);
                item.ItemType = GameConvert.IntConvert(element.GetAttribute("Type"), 0);
                // GetAttribute gives an empty string for a missing attribute, so this check sets
                // Price to 0 directly when the attribute is absent.
                if (element.HasAttribute("Price"))
                {
                    item.Price = GameConvert.IntConvert(element.GetAttribute("Price"), 0);
                }
                else {
                    item.Price = 0;
                }
                
                items.Add(item);
                if (element.HasAttribute("TreasureCoin")) {
                    TreasureCoin = GameConvert.IntConvert(element.GetAttribute("TreasureCoin"),0);
                }
            }
        }
    }

    void ReadShopItem(string path,out List<TreasureShopItemInfo> items)
    {
        items = new List<TreasureShopItemInfo>();
        XmlDocument xmlDoc = ConfigManager.GetDocument(path, "config.bundle");
        if (xmlDoc == null)
        {
            Debug.LogError(string.Empty);
            return;
        }
        XmlNode root = xmlDoc.SelectSingleNode("Table");
        XmlNodeList nodes = root.SelectNodes("Row");
        if (nodes != null)
        {
            for (int i = 0; i < nodes.Count; ++i)
            {
                XmlElement element = (XmlElement)nodes[i];
                if (element == null)
                {
                    Debug.Log("element == null");
                    continue;
                }
                int id = GameConvert.IntConvert(element.GetAttribute("ID"), 0);
                int price = GameConvert.IntConvert(element.GetAttribute("Price"), 0);
                int type = GameConvert.IntConvert(element.GetAttribute("Type"), 0);
                // ItemID holds ';'-separated groups shaped "prof_x_item_count", and each group
                // becomes its own entry sharing the row's ID, price and type. Part 1 is ignored,
                // and a group with fewer than four '_' parts is left out.
                string[] itemGroup = element.GetAttribute("ItemID").Split(';');
                for (int j = 0; j < itemGroup.Length; j++ )
                {
                    TreasureShopItemInfo item = new TreasureShopItemInfo();
                    string[] data = itemGroup[j].Split('_');
                    if (data.Length < 4)
                        continue;
                    item.ID = id;
                    item.Price = price;
                    // E.g. the group "2_0_1001_5" gives ProfID 2, ItemID 1001 and ItemCount 5.
                    item.ProfID = GameConvert.IntConvert(data[0], 0);
                    item.ItemType = type;
                    item.ItemID = GameConvert.IntConvert(data[2], 0);
                    item.ItemCount = GameConvert.IntConvert(data[3], 0);
                    items.Add(item);
                }
                
            }
        }
    }
    void ReadUsingItem(string path)
    {
        XmlDocument xmlDoc = ConfigManager.GetDocument(path, "config.bundle");
        if (xmlDoc == null)
        {
            Debug.LogError(string.Empty);
            return;
        }
        XmlNode root = xmlDoc.SelectSingleNode("Table");
        XmlNodeList nodes = root.SelectNodes("Row");
        if (nodes != null)
        {
            for (int i = 0; i < nodes.Count; ++i)
            {
                XmlElement element = (XmlElement)nodes[i];
                if (element == null)
                {
                    Debug.Log("element == null");
                    continue;
                }
                int id = GameConvert.IntConvert(element.GetAttribute("ID"), 0);
                // Row ID 2 fills the rune consume record and row ID 1 fills the item consume
                // record. Rows with other IDs only contribute FreeTime.
                if (id == 2)
                {
                    RuneConsume.ItemID = GameConvert.IntConvert(element.GetAttribute("ItemID"), 0);
                    RuneConsume.ConsumeOneCount = GameConvert.IntConvert(element.GetAttribute("ItemCount1"), 0);
                    RuneConsume.ConsumeTenCount = GameConvert.IntConvert(element.GetAttribute("ItemCount10"), 0);
                }
                else if (id == 1)
                {
                    ItemConsume.ItemID = GameConvert.IntConvert(element.GetAttribute("ItemID"), 0);
                    ItemConsume.ConsumeOneCount = GameConvert.IntConvert(element.GetAttribute("ItemCount1"), 0);
                    ItemConsume.ConsumeTenCount = GameConvert.IntConvert(element.GetAttribute("ItemCount10"), 0);
                }

                if (element.HasAttribute("FreeTime")) { 
                    string[] times = element.GetAttribute("FreeTime").Split(':');
                    int h = GameConvert.IntConvert(times[0], 0);
                    int m = GameConvert.IntConvert(times[1], 0);
                    int s = GameConvert.IntConvert(times[2], 0);
                    // E.g. "01:30:00" gives (1 × 60 + 30) × 60 + 0 = 5400 seconds, and the last
                    // row with FreeTime wins.
                    IntervalTime = (h * 60 + m) * 60 + s;
                }
            }
        }
    }
    /// <summary>
    /// When Items has never been set, this reloads every table, not just the items.
    /// </summary>
    public List<TreasureItemInfo> GetItems()
    {
        if (Items == null)
        {
            OnLoad();
        }
        return Items;
    }
    public List<TreasureItemInfo> GetRunes()
    {
        if (Runes == null)
        {
            OnLoad();
        }
        return Runes;
    }
    public List<TreasureShopItemInfo> GetShopItems()
    {
        if (ShopItems == null)
        {
            OnLoad();
        }
        return ShopItems;
    }
}
