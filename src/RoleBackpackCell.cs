/*
 * Backs one pooled cell in an equipment list. setNetObj binds an item object and shows its icon,
 * and the two click handlers use that object to open a detail panel or tips. ClearNetobj unbinds
 * it, after which both handlers return without doing anything.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

public class RoleBackpackCellManifest
{
    public Transform star;
    public SImage equip_icon;
    public SImage equip_frame;
    public Transform wearEffect;
}

[Hotfix]
public class RoleBackpackCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(RoleBackpackCellManifest))]
    public string panelData;


    RoleBackpackCellManifest m_manifest;

    public override void Init()
    {
        m_manifest = ReadManifest<RoleBackpackCellManifest>(panelData);
    }

    public RoleBackpackCellManifest cellmanifest
    {
        get { return m_manifest; }
    }
    private NetObject m_cruNetobj;
    public void setNetObj(NetObject netobj)
    {
        m_cruNetobj = netobj;
        // The icon sprite name comes from the item's Photo property.
        m_manifest.equip_icon.SetSpriteName(netobj.GetProperty<string>("Photo"));
    }

    public void ClearNetobj()
    {
        m_cruNetobj = null;
    }

    /// <summary>
    /// Activates the first num star children and hides the rest; num 2 with five stars shows stars
    /// 0 and 1.
    /// </summary>
    private void SetChild(int num)
    {
        for (var i = 0; i < m_manifest.star.childCount; i++)
        {
            m_manifest.star.GetChild(i).gameObject.SetActive(i < num);
        }
    }

    public void SetEffect()
    {
        // Plays the effect on the wearEffect transform in the front sort order.
        UIEffectBehaviour.Get(m_manifest.wearEffect, 8000033, SortTypeEnum.FRONT).Play(true);
    }

    public void ClickIcon(EventTriggerType type, GameObject go)
    {
        if(m_cruNetobj == null)
            return;

        // Chooses the detail panel by the item config's Prefabs string; a missing config or an
        // unknown value opens nothing. The equip, melee and bomb panels also get their tip placed
        // to the right.
        var equipMain = ConfigManager.Get<EquipMainCfgLoader>().GetValue(m_cruNetobj.ConfigID);
        if (equipMain != null)
        {
            switch (equipMain.Prefabs)
            {
                case "EquipInfoPanel":
                    var equipPanel = PanelManager.OpenPanel<EquipInfoPanel>("EquipInfoPanel");
                    equipPanel.tipPos = TIP_POS.TIP_RIGHT;
                    equipPanel.InitInfo(m_cruNetobj);
                    break;

                case "InfoMeleePanel":
                    var meleePanel = PanelManager.OpenPanel<InfoMeleePanel>("InfoMeleePanel");
                    meleePanel.tipPos = TIP_POS.TIP_RIGHT;
                    meleePanel.InitInfo(m_cruNetobj);
                    break;

                case "InfoBagPanel":
                    var bagPanel = PanelManager.OpenPanel<InfoBagPanel>("InfoBagPanel");
                    bagPanel.InitInfo(m_cruNetobj);
                    break;

                case "InfoBombPanel":
                    var bombPanel = PanelManager.OpenPanel<InfoBombPanel>("InfoBombPanel");
                    bombPanel.tipPos = TIP_POS.TIP_RIGHT;
                    bombPanel.InitInfo(m_cruNetobj);
                    break;

                case "InfoClothPanel":
                    var clothPanel = PanelManager.OpenPanel<InfoClothPanel>("InfoClothPanel");
                    clothPanel.InitInfo(m_cruNetobj);
                    break;

            }
        }
    }

    public void ClickIconRoleMain(EventTriggerType type, GameObject go)
    {
        if(m_cruNetobj == null)
            return;

        // Items whose EquipType is Wing show no tips here.
        if (m_cruNetobj.GetProperty<string>("EquipType") == "Wing")
           return;

        TipsUtil.OnlyShowTipsByNetObj(m_cruNetobj);
    }


    void IntensifyCallback()
    {
        // Swaps the contrast panel for the selection panel.
        PanelManager.ClosePanel("EquipContrastPanel");
        PanelManager.OpenPanel("EquipSelectPanel");
    }


    private void DoRefineWing()
    {
        PanelManager.OpenPanel("EquipSelectPanel", UILAYER.NORMAL, "WingRefiningPanel");
    }

}
