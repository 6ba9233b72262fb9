/*
 * Base for loaders that fill one activity's settings from an XML document. Each subclass
 * implements Load to set the public fields. SplitItemInfo turns an item string into ItemInfo
 * entries and appends them to a list the caller owns.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public abstract class INewActivityXmlLoader
{
    // Attribute
    public int ActivityId;                      //  活动ID

    public int ModelStyle;                      //  活动类型

    public string Photo;
    public string MenuName;                     //菜单名称

    public string OpenType;                     //开启类型

    public string OpenTime;                     //开启时间

    public string CloseTime;

    public string ShowNum;                      //显示名次

    public int ShowInActivityList;

    public string Version;

    // 子活动
    public List<int> SubActivityS;
    public string x;
    public INewActivityXmlLoader()
    {
        // Starts empty so Load implementations can add sub-activity IDs without a null check.
        SubActivityS = new List<int>();
    }

    public abstract void Load(XmlDocument xmlDoc,string x);

    // 将一条物品格式的物品信息分割
    protected void SplitItemInfo(string item_str, ref List<ItemInfo> item_info_list)
    {
        if (string.IsNullOrEmpty(item_str))
            return;

        string[] item_str_s = item_str.Split(';');
        foreach (var item in item_str_s)
        {
            string[] item_info = item.Split('_');
            // Entries with fewer than three underscore-separated fields are dropped silently.
            if (item_info.Length < 3)
                continue;
            ItemInfo info = new ItemInfo();
            // Three fields are read as job, config ID and count. With four or more fields the
            // second is skipped, so "1_x_1001_5" gives job 1, config 1001, count 5.
            if (item_info.Length < 4)
            {
                info.jobChoose = GameConvert.IntConvert(item_info[0]);
                info.configid = GameConvert.IntConvert(item_info[1]);
                info.number = GameConvert.IntConvert(item_info[2]);
            }
            else
            {
                info.jobChoose = GameConvert.IntConvert(item_info[0]);
                info.configid = GameConvert.IntConvert(item_info[2]);
                info.number = GameConvert.IntConvert(item_info[3]);
            }
            // Appends without clearing, so the list must be non-null and keeps any earlier
            // entries.
            item_info_list.Add(info);
        }
    }
}
