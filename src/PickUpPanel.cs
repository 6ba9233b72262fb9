/*
 * Shows the pick-up prompt for whatever CanPickBox holds and feeds the box's items to a recycling
 * scroll view. Init finds the children and hooks OnItemShow to the list, so it must run before
 * SetVisbale. SetVisbale rebuilds m_itemList and restarts the view with its count, and the view
 * then calls OnItemShow for each row it draws, reading back from that shared list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pick-up prompt for the nearest resource box or item in reach (CanPickBox): SetVisbale shows the
/// "pickUp" child when pickUpGoIsVisible, labelled with the box text or the item's name, and lists
/// the box's items ("id,count;id,count") in ResourceBoxItemCell rows.
/// </summary>
[XLua.Hotfix]
public class PickUpPanel : UIBase
{
    public bool pickUpGoIsVisible;
    private ResourceBoxManager.ResourceBox m_box;
    private GameObject m_pickUp;
    private LoopVerticalScrollView m_items;
    private readonly List<string[]> m_itemList = new List<string[]>();

    public ResourceBoxManager.ResourceBox CanPickBox
    {
        get { return m_box; }
        set { m_box = value; }
    }

    protected override void Init()
    {
        m_pickUp = GetTargetGameObject("pickUp");
        m_items = GetTargetComponent<LoopVerticalScrollView>("pickUp/items");
        m_items.ItemShowHandler = OnItemShow;
    }

    public void SetVisbale()
    {
        // A null box hides the prompt even when pickUpGoIsVisible is true.
        bool show = pickUpGoIsVisible && m_box != null;
        SetActive(m_pickUp, show);
        if (show)
        {
            SetText(m_pickUp.transform, "Text", m_box.IsBox ? GameItemUtil.GetLanguage("public_41") : GameItemUtil.GetItemName(m_box.ItemID));
        }
        m_itemList.Clear();
        if (show && !string.IsNullOrEmpty(m_box.itemList))
        {
            foreach (string entry in m_box.itemList.Split(';'))
            {
                string[] pair = entry.Split(',');
                // Keeps only entries whose id converts to a number above zero, with 0 as the
                // fallback, so the empty entry left by a trailing ';' is dropped.
                if (GameConvert.IntConvert(pair[0], 0) > 0)
                {
                    m_itemList.Add(pair);
                }
            }
        }
        // Runs even when the prompt is hidden, so the view restarts with zero rows instead of
        // keeping the last box's rows.
        m_items.Resume(m_itemList.Count);
    }

    private void OnItemShow(LoopViewPoolCell cell, int index)
    {
        ResourceBoxItemCellManifest item = ((ResourceBoxItemCell)cell).cellManifest;
        int itemID = GameConvert.IntConvert(m_itemList[index][0], 0);
        // An entry without a count, such as "1001", counts as one, and its number badge stays
        // hidden because it shows only for counts above one.
        string count = m_itemList[index].Length > 1 ? m_itemList[index][1] : "1";
        item.photo.transform.parent.gameObject.SetActive(true);
        SetPhoto(item.photo, GameItemUtil.GetItemPhoto(itemID));
        SetText(item.name, GameItemUtil.GetItemName(itemID));
        SetActive(item.numberTra.gameObject, GameConvert.IntConvert(count, 1) > 1);
        SetText(item.number, count);
    }
}
