/*
 * Builds an auto-sell list from bag equipment. OnStart records a worn Grade for each EquipType
 * from the equip box, then scans bag slots and lists items that allow auto-sell and either belong
 * to another profession or do not outgrade the worn item of their type. If nothing qualifies, it
 * shows a message and closes. The ArrayList of bag slot indexes drives both the scroll view and
 * the SellValue total. Rows can be cancelled, and the sell button sends the remaining list to the
 * server before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class SellEquipPanel : UIBase
{
    
    [UIComponentManifest(typeof(SellEquipPanelManifest))]
    public string panelData;

    protected override void Init()
    {
        manifest = ReadManifest<SellEquipPanelManifest>(panelData);
        m_boxView = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP);
        m_bagView = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP_BAG);
        m_equipLoader = ConfigManager.Get<EquipMainCfgLoader>();
        // The scroll view starts empty; OnItemShow fills cells on demand once Resume sets the
        // count.
        manifest.m_scroll.totalCount = 0;
        manifest.m_scroll.ItemShowHandler = OnItemShow;
        SetButton(manifest.m_settting,EventTriggerType.PointerClick,OpenSetting);
        SetButton(manifest.m_sellItem, EventTriggerType.PointerClick, DoSellItem);
        SetButton(manifest.m_exit, EventTriggerType.PointerClick, DoExit);
    }

    private void DoExit(EventTriggerType type, GameObject go)
    {
        PanelManager.ClosePanel("SellEquipPanel");
    } 

    private void OpenSetting(EventTriggerType type , GameObject go)
    {
       PanelManager.OpenPanel("SystemSelectPanel", UILAYER.NORMAL);
        PanelManager.ClosePanel("SellEquipPanel");
    }

    private void DoSellItem(EventTriggerType type, GameObject go)
    {
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_AUTO_SELL, m_itemList.ToArray());
        PanelManager.ClosePanel("SellEquipPanel");
    }

    private void OnItemShow(LoopViewPoolCell cell,int index)
    {
        SellBagItemCell item = cell as SellBagItemCell;
       // m_itemList holds boxed ints that are 1-based bag slot indexes.
       int coordIndex= GameConvert.IntConvert(m_itemList[index]);
        var view = m_bagView.GetViewObject(coordIndex);
        if (view == null) return;
        SetPhoto(item.cellmanifest.photo,view.GetProperty<string>("Photo"));
        SetPhoto(item.cellmanifest.photobg, string.Format("quality_{0}",view.GetProperty<int>("Color")));
        TransformUtil.SetChildActive(item.cellmanifest.star, 0, view.GetProperty<int>("Star"));
    }

    private void GetAllPos()
    {
        // Bag slots run from 1 to Capacity inclusive.
        for (int i = 1; i <= m_bagView.Capacity; ++i)
        {
            var view = m_bagView.GetViewObject(i);
            if (view == null) continue;
            var cfg = m_equipLoader.GetValue(view.ConfigID);
            if(cfg != null)
            {
                if (cfg.CanAutomaticSell == 0) continue;
                // Prof 99 counts as usable by any profession. Example: player Prof 2 and item Prof
                // 3 means listed regardless of grade. Item Prof 2 with Grade 40 against a worn
                // Grade of 50 is listed, an equal grade is listed too, and an item type with
                // nothing worn is skipped.
                if(cfg.Prof != m_prof && cfg.Prof !=99)
                {
                    m_itemList.Add(i);
                }else
                {
                    if (!m_fightDic.ContainsKey(cfg.EquipType)) continue;
                    var grade = view.GetProperty<int>("Grade");
                    var fightVal = m_fightDic[cfg.EquipType];
                    if(fightVal >= grade) m_itemList.Add(i);
                }
            }
        }
    }

    private void SaveWearEquipFight()
    {
        for (int i = 1; i <= m_boxView.Capacity; ++i)
        {
            var view = m_boxView.GetViewObject(i);
            if (view == null) continue;
            var cfg =  m_equipLoader.GetValue(view.ConfigID);
            if (cfg == null) continue;
      		var grade = view.GetProperty<int>("Grade");
			// Only the first worn item found for each EquipType is stored; later items of the same
			// type are ignored.
			if(!m_fightDic.ContainsKey(cfg.EquipType))
			{
				m_fightDic.Add(cfg.EquipType,grade);
			}
        }
    }

    public void CancleItem(EventTriggerType type, GameObject go)
    {
        // Finds the row from the clicked cell's rect, removes it before the null check, then
        // subtracts its SellValue and rebuilds the scroll view with the new count.
        RectTransform rect = (RectTransform) go.transform;
        int index = manifest.m_scroll.GetIndex(rect);
        int coordIndex= GameConvert.IntConvert(m_itemList[index]);
        m_itemList.RemoveAt(index);
        var view = m_bagView.GetViewObject(coordIndex);
        if (view == null) return;
        sell_count -= view.GetProperty<int>("SellValue");
        SetText(manifest.m_sellCount, sell_count);
        manifest.m_scroll.Resume(m_itemList.Count);
    }

    private int sell_count;
    private int m_prof;
    /// <summary>
    /// Adds onto sell_count, so it relies on OnStart having zeroed it.
    /// </summary>
    private void GetSellCount()
    {
        for (int i = 0; i < m_itemList.Count; ++i)
        {
            var index =  GameConvert.IntConvert(m_itemList[i]);
            var view = m_bagView.GetViewObject(index);
            if (view == null) return;
            sell_count += view.GetProperty<int>("SellValue");
        }
        SetText(manifest.m_sellCount, sell_count);
    }

    private const int m_itemColor = 2;
    protected override void OnStart()
    {
        m_prof = NetObjectManager.MainPlayer.GetProperty<int>("Prof");
        // State is cleared on every start so reopening does not accumulate. SaveWearEquipFight
        // must run before GetAllPos because GetAllPos reads m_fightDic.
        m_itemList.Clear();
        m_fightDic.Clear();
        sell_count = 0;
        SaveWearEquipFight();
        GetAllPos();
        if(m_itemList.Count == 0)
        {
            GameItemUtil.ShowSystemMessageByLanguage("Sell_1");
            PanelManager.ClosePanel("SellEquipPanel");
            return;
        }
        GetSellCount();
        manifest.m_scroll.Resume(m_itemList.Count);
    }

    protected override void OnUpdate()
    {

    }

    protected override void Register()
    {
    }

    protected override void UnRegister()
    {
    }

   

    protected override void Destroy()
    {
    }


    private SellEquipPanelManifest manifest;

    //feild
    private NetView m_boxView;
    private NetView m_bagView;
    private EquipMainCfgLoader m_equipLoader;
    private ArrayList m_itemList = new ArrayList();
    private Dictionary<string , int> m_fightDic = new Dictionary<string, int>();

}
