using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The role's backpack, shown beside the bag (BackpackPanel closes both): a cell for each worn piece
/// (VIEW_ID_EQUIP) whose click shows its tip with the bag's buttons, or its detail panel when the
/// bag is closed, and a quick-slot cell for each item in the tool bag (VIEW_ID_TOOL) whose click
/// opens its info. Cells are named after their slot ("equip8", "item1").
/// Both lists follow their views while open.
/// </summary>
[XLua.Hotfix]
public class RoleBackpackPanel : UIBase
{
    [UIComponentManifest(typeof(RoleBackpackPanelManifest))]
    public string panelData;

    private RoleBackpackPanelManifest manifest;
    private NetView m_equipView;
    private NetView m_toolView;

    protected override void Init()
    {
        manifest = ReadManifest<RoleBackpackPanelManifest>(panelData);
    }

    protected override void OnStart()
    {
        m_equipView = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP);
        m_toolView = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_TOOL);
        Refresh();
    }

    protected override void Register()
    {
        if (m_equipView != null)
        {
            m_equipView.RegisterViewChange(OnViewChange);
        }
        if (m_toolView != null)
        {
            m_toolView.RegisterViewChange(OnViewChange);
        }
    }

    protected override void UnRegister()
    {
        if (m_equipView != null)
        {
            m_equipView.UnregisterViewChange(OnViewChange);
        }
        if (m_toolView != null)
        {
            m_toolView.UnregisterViewChange(OnViewChange);
        }
    }

    private void OnViewChange(NetView view, NetViewChangeTypes changeType, int index0, int index1, NetObject value)
    {
        Refresh();
    }

    private void Refresh()
    {
        while (manifest.equipBox.childCount > 0)
        {
            manifest.equipPool.PutItem(manifest.equipBox.GetChild(0).gameObject);
        }
        while (manifest.ItemBox.childCount > 0)
        {
            ItenSkillCell used = manifest.ItemBox.GetChild(0).GetComponent<ItenSkillCell>();
            used.Reset();
            manifest.equipPool.PutChild(used, 0);
        }
        for (int i = 1; m_equipView != null && i <= m_equipView.Capacity; i++)
        {
            NetObject equip = m_equipView.GetViewObject(i);
            if (equip == null)
            {
                continue;
            }
            RoleBackpackCell cell = manifest.equipPool.FetchItem<RoleBackpackCell>();
            cell.name = "equip" + i;
            cell.cacheTransform.SetParent(manifest.equipBox, false);
            cell.setNetObj(equip);
            SetButton(cell.GetComponent<TriggerListener>(), EventTriggerType.PointerClick, (type, go) =>
            {
                // Beside the open bag a worn piece shows its tip there; alone, its detail panel.
                BackpackPanel bag = PanelManager.GetPanel<BackpackPanel>("BackpackPanel");
                if (bag != null)
                {
                    bag.DoShowEquipInfoPanel(equip);
                }
                else
                {
                    cell.ClickIcon(type, go);
                }
            });
        }
        for (int i = 1; m_toolView != null && i <= m_toolView.Capacity; i++)
        {
            NetObject item = m_toolView.GetViewObject(i);
            if (item == null)
            {
                continue;
            }
            ItenSkillCell cell = manifest.equipPool.FetchChild<ItenSkillCell>(0);
            cell.name = "item" + i;
            cell.cacheTransform.SetParent(manifest.ItemBox, false);
            int amount = item.GetProperty<int>("Amount", 0);
            SetText(cell.cellmanifest.medicineNum, amount <= 1 ? string.Empty : amount.ToString());
            SetPhoto(cell.cellmanifest.medicinePhoto, item.GetProperty<string>("Photo"));
            SetButton(cell.GetComponent<TriggerListener>(), EventTriggerType.PointerClick, (type, go) =>
            {
                PanelManager.OpenPanel<ItemInfoPanel>("ItemInfoPanel").InitItemInfo(item);
            });
        }
    }
}
