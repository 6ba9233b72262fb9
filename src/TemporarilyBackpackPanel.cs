/*
 * Displays the surplus-bag net view in a vertical loop scroll sized to its capacity, with row i
 * showing view slot i+1. Buttons request extracting everything or, through DoExtractOne, a single
 * item located via m_posDic. Closing also sends an arrange request. Register hooks view changes
 * and each present item's property changes: an Amount change refreshes that row, an addition
 * rebuilds the list, a removal refreshes its row, and the panel closes itself once the view has no
 * children.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using XLua;

public class TemporarilyBackpackPanelManifest
{
    [UIManifestComment("关闭")]
    public TriggerListener m_exit_button;
    [UIManifestComment("一键取出")]
    public TriggerListener m_extract_button;
    
}
[Hotfix(HotfixFlag.Stateless)]
public class TemporarilyBackpackPanel : UIBase
{
    
    [UIComponentManifest(typeof(TemporarilyBackpackPanelManifest))]
    public string panelData;

    private TemporarilyBackpackPanelManifest manifest;

    protected override void Init()
    {
        manifest = ReadManifest<TemporarilyBackpackPanelManifest>(panelData);
        SetButton(manifest.m_exit_button, EventTriggerType.PointerClick, DoExit);
        SetButton(manifest.m_extract_button, EventTriggerType.PointerClick, DoExtract);
        // The scroll view is found by the child name "ScrollView" rather than through the
        // manifest.
        m_scrollView = gameObject.transform.FindChild("ScrollView").GetComponent<LoopVerticalScrollView>();
        m_scrollView.totalCount = 0;
        m_scrollView.ItemShowHandler = OnItemShow;
        m_netView = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG);
    }

    private void DoExit(EventTriggerType type, GameObject go)
    { 
        ClosePanelAndArangeitem();
    }

    private void DoExtract(EventTriggerType type, GameObject go)
    {
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_GET_SURPLUS_BAG);
    }

    public void DoExtractOne(EventTriggerType type,GameObject go)
    {
        RectTransform rect = go.GetComponent<RectTransform>();
        int index = m_scrollView.GetIndex(rect);
        // m_posDic maps a row index to the object's view index. It is filled only for rows drawn
        // with an item, so clicking any other row sends nothing.
        if (!m_posDic.ContainsKey(index)) return;
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_GET_SURPLUS_BAG_ONE_PART, m_posDic[index]);
    }
    

    protected override void OnStart()
    {
        m_posDic.Clear();
        m_scrollView.Resume(m_netView.Capacity);
    }

    private Dictionary<int, int> m_posDic = new Dictionary<int, int>();
    private void OnItemShow(LoopViewPoolCell item , int index)
    {
        TemporarilyBackItemCell cell = (TemporarilyBackItemCell)  item;
        cell.Reset();
        // Rows are 0-based while view slots are 1-based.
        NetObject itemObject = m_netView.GetViewObject(index + 1);
        if(itemObject == null) return;
         if(!m_posDic.ContainsKey(index))
         {
            m_posDic.Add(index, NetObjectUtil.GetViewObjectIndex(itemObject));
         }
        int value = itemObject.GetProperty<int>("Amount");
        // Amounts of 0 or 1 show blank; 5 shows "5".
        SetText(cell.cellmanifest.itemval, value <= 1 ? string.Empty : value.ToString() );
        string photoName = itemObject.GetProperty<string>("Photo");
        cell.cellmanifest.photo.gameObject.SetActive(true);
        SetPhoto(cell.cellmanifest.photo,photoName);
        int color = itemObject.GetProperty<int>("Color");
        // Colors below 1 are clamped, so 0 gives "quality_1".
        color = color <= 1 ? 1 : color;
        SetPhoto(cell.cellmanifest.photobg,string.Format("quality_{0}" , color));
        item.name = itemObject.ID.ToString();
    }

    private NetView m_netView;
    private LoopVerticalScrollView m_scrollView;
    protected override void Register()
    {
        if (m_netView != null)
        {
            m_netView.RegisterViewChange(NetViewChangeCallback);
        }
        for (int i = 1; i <= m_netView.Capacity; ++i)
        {
            var itemObject = m_netView.GetViewObject(i);
            if (itemObject == null) continue;
            itemObject.RegisterPropertyChange(EquipPropChangeCallback);
        }  
    }

    protected override void UnRegister()
    {
        if (m_netView != null)
        {
            m_netView.UnregisterViewChange(NetViewChangeCallback);
        }
        for (int i = 1; i <= m_netView.Capacity; ++i)
        {
            var itemObject = m_netView.GetViewObject(i);
            if (itemObject == null) continue;
            itemObject.UnregisterPropertyChange(EquipPropChangeCallback);
        } 
    }


        private void EquipPropChangeCallback(NetObject netObj, string propName, object oldVal, object newVal)
        {
            switch(propName)
            {
                case "Amount":
                 // Converts the 1-based view index back to a row index.
                 m_scrollView.Refresh(NetObjectUtil.GetViewObjectIndex(netObj) - 1);
            break;
            }
        }

        private void NetViewChangeCallback(NetView view, NetViewChangeTypes changeType, int index0, int index1, NetObject value)
        {
            switch(changeType)
            {
                // A removal unhooks the removed object's listener and redraws its row; an addition
                // clears the row map and rebuilds every row.
                case NetViewChangeTypes.Remove:
                    value.UnregisterPropertyChange(EquipPropChangeCallback);
                    m_scrollView.Refresh(index0 - 1);
                break;
                case NetViewChangeTypes.Add:
                    m_posDic.Clear();
                    m_scrollView.Resume(m_netView.Capacity);
                break;
            }
            // Checked after every change, so emptying the view closes the panel and sends the
            // arrange request.
            if(m_netView.ChildCount ==0)
            {
                ClosePanelAndArangeitem();
            }
        }
        private void ClosePanelAndArangeitem()
        {
                 PanelManager.ClosePanel("TemporarilyBackpackPanel");
                 // The arrange request passes the surplus-bag view id followed by 1 and the view's
                 // capacity.
                 NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_ARANGEITEM, (int)E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG, 1 ,  m_netView.Capacity);
        }

    protected override void Destroy()
    {
    }
}
