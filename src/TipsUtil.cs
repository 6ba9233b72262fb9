using System.Collections.Generic;

/// <summary>
/// Opens the item tip (ItemTipsPanel) for an item, with or without action buttons. Button i shows
/// the language text "tips_button_{BUTTON_CONTENT}" and runs callback i. Equipment's tip shows its
/// own row (it has no item row) and, for a wing, the wing tips in it show the wing.
/// </summary>
public static class TipsUtil
{
    public static void ShowTipsByButtons(NetObject item, List<BUTTON_CONTENT> buttons, List<TipsCallBack> callbacks)
    {
        ItemTipsPanel panel = PanelManager.OpenPanel<ItemTipsPanel>("ItemTipsPanel");
        if (panel == null || item == null)
        {
            return;
        }
        List<string> names = new List<string>();
        foreach (BUTTON_CONTENT button in buttons)
        {
            names.Add(GameItemUtil.GetLanguage("tips_button_" + button));
        }
        WingTips wingTips = panel.GetComponentInChildren<WingTips>(true);
        EquipMainCfg equipCfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(item.ConfigID);
        bool isWing = equipCfg != null && equipCfg.EquipType == "Wing";
        if (wingTips != null)
        {
            wingTips.gameObject.SetActive(isWing);
        }
        if (equipCfg != null)
        {
            panel.ShowItemTips(item.ConfigID, ITEM_CLASSIFY.ITEM, names, callbacks);
            if (isWing && wingTips != null)
            {
                NetView equipView = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP);
                wingTips.ShowTips(item, equipView != null && equipView.IndexOf(item) > 0);
            }
            return;
        }
        ITEM_CLASSIFY type = ConfigManager.Get<SoulMainCfgLoader>().GetConfig(item.ConfigID) != null ? ITEM_CLASSIFY.SOUL : ITEM_CLASSIFY.ITEM;
        panel.ShowItemTips(item, type, names, callbacks);
    }

    /// <summary>The tip without buttons.</summary>
    public static void OnlyShowTipsByNetObj(NetObject item)
    {
        ShowTipsByButtons(item, new List<BUTTON_CONTENT>(), new List<TipsCallBack>());
    }

    /// <summary>
    /// The tip without buttons for a config id (a drop or reward not in the bag); the held item
    /// instead when one is given.
    /// </summary>
    public static void OnlyShowTipsByID(int configID, NetObject item)
    {
        if (item != null)
        {
            OnlyShowTipsByNetObj(item);
            return;
        }
        ItemTipsPanel panel = PanelManager.OpenPanel<ItemTipsPanel>("ItemTipsPanel");
        if (panel == null)
        {
            return;
        }
        ITEM_CLASSIFY type = ConfigManager.Get<SoulMainCfgLoader>().GetConfig(configID) != null ? ITEM_CLASSIFY.SOUL : ITEM_CLASSIFY.ITEM;
        panel.ShowItemTips(configID, type, new List<string>(), new List<TipsCallBack>());
    }
}
