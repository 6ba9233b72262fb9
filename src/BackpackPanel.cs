/*
 * Shows the bag view as a scrolling grid. OnItemShow draws row r from bag slot r+1 and compares
 * each equipment item with the one worn in the equip view to set rise or fall markers. Register
 * hooks bag, equip-view, player and per-item changes so that specific rows are redrawn, and
 * UnRegister removes those hooks. m_equipPosDic maps each equip type to the bag slots holding it,
 * so an equip-view change redraws exactly those rows. Item clicks open tips whose buttons act on
 * m_curEquip; wearing may first send a stat-point request and then offer the move once PropPoint
 * changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BackpackPanel : UIBase
{
    /// <summary>
    /// Serialized manifest text that Init parses into the widget references held in manifest.
    /// </summary>
    [UIComponentManifest(typeof(BackpackPanelManifest))]
    public string panelData = null;

    private BackpackPanelManifest manifest = null;

    private NetView m_EquipBoxView = null;

    /// <summary>
    /// Number shown on the sort button. TimerRunning decrements it before each display and
    /// TimerFinish puts it back to 5, which matches the literal "5" written when sorting starts.
    /// </summary>
    int CountDown = 5;

    /// <summary>
    /// Set while a sort countdown is active. Further sort clicks are ignored until TimerFinish
    /// clears it.
    /// </summary>
    bool m_isRunning = false;

    NetView m_netView = null;

    LoopVerticalScrollView m_verticalScrollView = null;

    /// <summary>
    /// The main player, read for profession, level, transfer level and stat points in the wear
    /// checks.
    /// </summary>
    NetObject m_player = null;

    /// <summary>
    /// Item last picked in an info panel. Every tips-button callback acts on this one object, and
    /// the sell confirmation reads it when confirmed, so picking another item first changes what
    /// that confirmation affects.
    /// </summary>
    NetObject m_curEquip = null;

    /// <summary>
    /// Player profession, read once in Init and compared with the config Prof in OnItemShow.
    /// </summary>
    int m_playerProf = 0;

    /// <summary>
    /// Raised by the confirm action in DoWearEquip after it sends the stat-point request. The next
    /// PropPoint change on the player consumes it and opens the move confirmation in LaterAddProp.
    /// </summary>
    bool m_wearAfterAddProp = false;

    ObjectTimer m_timer = null;

    Transform m_seiriTransform = null;

    GameObject m_seiriImage = null;

    /// <summary>
    /// Equip config loader cached for EquipIsCanWear; the other methods fetch the loader from
    /// ConfigManager each time.
    /// </summary>
    EquipMainCfgLoader m_equipMainLoader = null;

    // 记录每个装备位置
    Dictionary<string, List<int>> m_equipPosDic = new Dictionary<string, List<int>>();

    //需要播放动画的物品位置
    List<int> m_tweenList = new List<int>();

    //批量使用ID
    int BatchUseType = 2030;

    /// <summary>
    /// Bag view id, used both for the view lookup in Init and for the sort request.
    /// </summary>
    private E_VIEW_ID_DEF m_viewDef;

    #region method

    /// <summary>
    /// Order matters here. The scroll view gets totalCount 0 and its ItemShowHandler before Resume,
    /// and m_netView must be fetched first because Resume takes the bag capacity as the row count.
    /// </summary>
    protected override void Init()
    {
        manifest = ReadManifest<BackpackPanelManifest>(panelData);
        SetButton(manifest.m_sell, EventTriggerType.PointerClick, DoSell);
        m_player = NetObjectManager.MainPlayer;
        m_viewDef = E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG;
        m_equipMainLoader = ConfigManager.Get<EquipMainCfgLoader>();
        // Sort button label and glow image, which the countdown handlers update.
        m_seiriTransform = transform.FindChild("seiri/Text");
        m_seiriImage = transform.FindChild("seiri/Image").gameObject;
        m_verticalScrollView = this.gameObject.transform.FindChild("VerticalScrollView").GetComponent<LoopVerticalScrollView>();
        m_verticalScrollView.totalCount = 0;
        m_verticalScrollView.ItemShowHandler = OnItemShow;
        m_EquipBoxView = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP);
        m_playerProf = m_player.GetProperty<int>("Prof", 0);
        m_netView = NetObjectManager.GetView(m_viewDef);
        // One row per slot, including empty slots; OnItemShow resets those cells and returns.
        m_verticalScrollView.Resume(m_netView.Capacity, 0);
    }

    //销毁按钮
    void DoSell(EventTriggerType type, GameObject go)
    {
        // The destroy button only opens the separate sell panel.
        PanelManager.OpenPanel("SellEquipPanel");
    }

    #region method

    protected override void OnStart()
    {
    }

    /// <summary>
    /// The bag-view, equip-view and player hooks are each added only when their object exists. The
    /// per-item loop needs m_netView, so the method returns early without it.
    /// </summary>
    protected override void Register()
    {
        if (m_netView != null)
        {
            m_netView.RegisterViewChange(new NetViewChangeCallback(this.NetViewChangeCallback));
        }
        if (m_EquipBoxView != null)
        {
            m_EquipBoxView.RegisterViewChange(new NetViewChangeCallback(EquipViewChange));
        }
        if (m_player != null)
        {
            m_player.RegisterPropertyChange(new NetObjectPropChangeCallback(this.NetObjectPropChangeCallback));
        }
        if (m_netView == null)
        {
            return;
        }
        // Bag slots are numbered 1 to Capacity, so the bounds are inclusive.
        for (int i = 1; i <= m_netView.Capacity; i++)
        {
            NetObject obj = m_netView.GetViewObject(i);
            if (obj == null)
            {
                continue;
            }
            // Each occupied slot's item gets a Grade/Amount watcher. Items that arrive later are
            // hooked in the Add case of NetViewChangeCallback instead.
            obj.RegisterPropertyChange(new NetObjectPropChangeCallback(EquipPropChangeCallback));
        }
    }

    /// <summary>
    /// Mirrors Register, removing each hook that Register added.
    /// </summary>
    protected override void UnRegister()
    {
        if (m_netView != null)
        {
            m_netView.UnregisterViewChange(new NetViewChangeCallback(this.NetViewChangeCallback));
        }
        if (m_player != null)
        {
            m_player.UnregisterPropertyChange(new NetObjectPropChangeCallback(this.NetObjectPropChangeCallback));
        }
        if (m_timer != null)
        {
            // Also destroys the sort timer if a sort has created one.
            m_timer.Destroy();
        }
        if (m_EquipBoxView != null)
        {
            m_EquipBoxView.UnregisterViewChange(new NetViewChangeCallback(EquipViewChange));
        }
        for (int i = 1; i <= m_netView.Capacity; i++)
        {
            NetObject obj = m_netView.GetViewObject(i);
            if (obj == null)
            {
                continue;
            }
            obj.UnregisterPropertyChange(new NetObjectPropChangeCallback(EquipPropChangeCallback));
        }
    }

    //对itemshow 进行赋值
    void OnItemShow(LoopViewPoolCell item, int index)
    {
        BackItemCell cellItem = item as BackItemCell;
        // Reset runs before every early return below, so a cell for an empty slot or an
        // unconfigured item is left in its reset state.
        cellItem.Reset();
        // Rows are 0-based and bag slots 1-based: row 0 shows slot 1.
        NetObject obj = m_netView.GetViewObject(index + 1);
        if (obj == null)
        {
            return;
        }
        int amount = obj.GetProperty<int>("Amount", 0);
        // The stack count appears only when it is above 1; an amount of 0 or 1 shows blank text.
        SetText(cellItem.cellmanifest.itemval, amount <= 1 ? string.Empty : amount.ToString());

        string photo = obj.GetProperty<string>("Photo", null);
        SetPhoto(cellItem.cellmanifest.photo, photo);
        int color = obj.GetProperty<int>("Color", 0);
        // The quality frame uses Color first, then WingColor when Color is 0 or less, and is
        // clamped to at least 1. Color 0 with WingColor 3 gives quality_3; both 0 give quality_1.
        if (color <= 0)
        {
            int wingcolor = obj.GetProperty<int>("WingColor", 0);
            color = wingcolor <= 0 ? 1 : wingcolor;
        }
        color = color <= 1 ? 1 : color;
        SetPhoto(cellItem.cellmanifest.photobg, string.Format("quality_{0}", color));
        //显示星级
        EquipMainCfg cfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(obj.ConfigID);
        if (cfg == null)
        {
            return;
        }

        TransformUtil.SetChildActive(cellItem.cellmanifest.star, 0, cfg.Star);
        // A config Prof of 99 passes for every profession. An item for another profession shows
        // the mismatch marker and returns before it is recorded in m_equipPosDic, so equip-view
        // changes never redraw it.
        if (cfg.Prof != 99 && cfg.Prof != m_playerProf)
        {
            //stone     Discrepancy
            SetObjectActive(cellItem.cellmanifest.discrepancy.gameObject, true);
            return;
        }
        //装备
        List<int> tmpList = null;
        // Records this 1-based slot under its equip type, without duplicates, so EquipViewChange
        // can redraw it when the matching worn slot changes.
        if (m_equipPosDic.ContainsKey(cfg.EquipType))
        {
            tmpList = m_equipPosDic[cfg.EquipType];
            //第index位置已经存在与列表中
            if (!tmpList.Contains(index + 1))
                tmpList.Add(index + 1);
        }
        else
        {
            tmpList = new List<int>();
            tmpList.Add(index + 1);
            m_equipPosDic.Add(cfg.EquipType, tmpList);
        }
        //判断装备能否穿戴
        NetObject curEquipomtObj = m_EquipBoxView.GetViewObject(GameItemUtil.GetIDforEquipType(cfg.EquipType));
        //此位置没装备
        if (curEquipomtObj == null)
        {
            // When nothing is worn there, the rise arrow is always shown. The prompt effect
            // appears only when EquipIsCanWear passes its profession, transfer-rank and stat-point
            // checks.
            cellItem.cellmanifest.rise.gameObject.SetActive(true);
            cellItem.cellmanifest.prompt_tween.gameObject.SetActive(EquipIsCanWear(obj));
        }
        else
        {
            // Compares Grade scores. A higher-scoring worn item shows the fall arrow; a lower one
            // shows rise plus the prompt when the item is wearable; equal scores hide all three
            // markers.
            var grade = curEquipomtObj.GetProperty<int>("Grade", 0);
            var curgrade = obj.GetProperty<int>("Grade", 0);

            if (grade > curgrade)
            {
                cellItem.cellmanifest.fall.gameObject.SetActive(true);
                cellItem.cellmanifest.prompt_tween.gameObject.SetActive(false);
                // m_tweenList keeps the slots whose item scores below the worn one; the other two
                // branches take the slot out again.
                if (!m_tweenList.Contains(index + 1))
                    m_tweenList.Add(index + 1);
            }
            else if (grade < curgrade)
            {
                cellItem.cellmanifest.rise.gameObject.SetActive(true);
                cellItem.cellmanifest.prompt_tween.gameObject.SetActive(EquipIsCanWear(obj));
                if (m_tweenList.Contains(index + 1))
                    m_tweenList.Remove(index + 1);
            }
            else
            {
                cellItem.cellmanifest.fall.gameObject.SetActive(false);
                cellItem.cellmanifest.rise.gameObject.SetActive(false);
                cellItem.cellmanifest.prompt_tween.gameObject.SetActive(false);
                if (m_tweenList.Contains(index + 1))
                    m_tweenList.Remove(index + 1);
            }
        }
    }

    #endregion

    #region 网络消息

    /// <summary>
    /// 属性改变回调
    /// </summary>
    /// <param name="netObj"></param>
    /// <param name="propName"></param>
    /// <param name="oldVal"></param>
    /// <param name="newVal"></param>
    public void NetObjectPropChangeCallback(NetObject netObj, string propName, object oldVal, object newVal)
    {
        // Only PropPoint matters, and only while a wear is pending. After DoWearEquip's stat-point
        // request, the player's PropPoint update is the signal to offer the equip move.
        switch (propName)
        {
            case "PropPoint":
                if (m_wearAfterAddProp)
                {
                    LaterAddProp(m_curEquip);
                    // The flag is cleared so that later point changes do not reopen the dialog.
                    m_wearAfterAddProp = false;
                }
                break;
        }
    }

    /// <summary>
    /// 属性提示
    /// </summary>
    void LaterAddProp(NetObject netobj)
    {
        // Confirmation for the second step of wearing. Without an equip config no dialog opens at
        // all.
        string str = GameItemUtil.GetLanguage("PanelTextTools_116");
        EquipMainCfgLoader cfgLoader = ConfigManager.Get<EquipMainCfgLoader>();
        EquipMainCfg equipCfg = cfgLoader.GetValue(netobj.ConfigID);
        if (equipCfg == null)
        {
            return;
        }
        int type = GameItemUtil.GetIDforEquipType(equipCfg.EquipType);
        // The slot index is read inside the confirm callback, so it is taken when the player
        // confirms rather than when the dialog opens. The comparison panel is closed right after
        // opening.
        CommonMessagePanel commPanel = PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel");
        commPanel.Init(() =>
        {
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_MOVEITEM, (int)E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG, NetObjectUtil.GetViewObjectIndex(netobj), (int)E_VIEW_ID_DEF.VIEW_ID_EQUIP, type);
        }, str);
        PanelManager.ClosePanel("EquipContrastPanel");
    }

    //装备寄售  此处改为拍卖
    private void PutOnSellCallback()
    {
        //打开拍卖行界面
        PanelManager.OpenPanel("ExchangesDealUIPanel", UILAYER.NORMAL, m_curEquip, (int)E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG, NetObjectUtil.GetViewObjectIndex(m_curEquip));
    }

    //售卖
    private void SellCallBack()
    {

        // A Color of 1 or less counts as 1. Quality 1 or 2 sells at once: Color 0 becomes 1 and
        // sells without asking, while Color 4 opens a confirmation.
        int color = m_curEquip.GetProperty<int>("Color", 0) <= 1 ? 1 : m_curEquip.GetProperty<int>("Color", 0);
        if (color <= 2)
        {
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_AUTO_SELL, NetObjectUtil.GetViewObjectIndex(m_curEquip));
        }
        else
        {
            CommonMessagePanel commPanel = PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel");
            // Wraps the item's name_<ConfigID> text in the colour looked up under color_<quality>.
            string tip = string.Format("<color={0}>{1}</color>", GameItemUtil.GetLanguage(string.Format("color_{0}", color)), GameItemUtil.GetLanguage(string.Format("name_{0}", m_curEquip.ConfigID)));
            string str = GameItemUtil.GetLanguageThenFormat("Sell_2", tip);
            commPanel.Init(() =>
            {
                // The slot comes from m_curEquip as it is when the player confirms.
                NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_AUTO_SELL, NetObjectUtil.GetViewObjectIndex(m_curEquip));
            }, null, str);
        }
    }

    /// <summary>
    /// 背包中使用道具
    /// </summary>
    private void UseCallbcak()
    {
        // Items of the BatchUseType type with more than one in the stack go to ShowBatchUsePanel
        // instead of a use request; every other case sends one use request for the slot.
        ItemMainCfg itemConfig = ConfigManager.Get<ItemMainCfgLoader>().GetValue(m_curEquip.ConfigID);
        if (itemConfig.Type == BatchUseType)
        {
            if (m_curEquip.GetProperty<int>("Amount", 0) > 1)
            {
                ShowBatchUsePanel();
            }
            else
            {
                NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USEITEM, (int)E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG, NetObjectUtil.GetViewObjectIndex(m_curEquip));
            }
        }
        else
        {
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USEITEM, (int)E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG, NetObjectUtil.GetViewObjectIndex(m_curEquip));
        }
        // Whichever branch ran, a non-empty UseHrefEvent is converted to an int and started as a
        // hyperlink event.
        if (!string.IsNullOrEmpty(itemConfig.UseHrefEvent))
        {
            HyperlinkManager.BeginHyperlink(GameConvert.IntConvert(itemConfig.UseHrefEvent));
        }
    }

    void ShowBatchUsePanel()
    {

    }

    /// <summary>
    /// 显示信息面板
    /// </summary>
    public void DoShowInfoPanel(UnityEngine.EventSystems.EventTriggerType type, UnityEngine.GameObject go)
    {
        // Maps the clicked cell back to its row, and the row to its 1-based bag slot.
        int index = m_verticalScrollView.GetIndex(go.GetComponent<RectTransform>());
        NetObject netobj = m_netView.GetViewObject(index + 1);
        if (netobj == null)
        {
            return;
        }
        // Stored before the config checks, so m_curEquip changes even when no tips open.
        m_curEquip = netobj;
        EquipMainCfg equipCfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(netobj.ConfigID);
        ItemMainCfg itemCfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(netobj.ConfigID);
        bool isEmplyEquip = equipCfg == null;
        bool isEmplyItem = itemCfg == null;
        // At least one of the equip or item configs must exist; with neither, nothing is shown.
        if (isEmplyEquip && isEmplyItem)
        {
            return;
        }
        List<BUTTON_CONTENT> btns = new List<BUTTON_CONTENT>();
        List<TipsCallBack> callbacks = new List<TipsCallBack>();

        //寄售按钮
        int canTrade = m_curEquip.GetProperty<int>("CanTrade", 0);
        // The auction and sell buttons need CanTrade or CanSell at 1 and EquipJudge returning
        // false. Buttons and callbacks are appended in pairs, so both lists stay the same length
        // and in step.
        if (canTrade == 1 && !GameItemUtil.EquipJudge(m_curEquip))
        {
            btns.Add(BUTTON_CONTENT.PutOnSell);
            callbacks.Add(new TipsCallBack(PutOnSellCallback));
        }
        //售卖按钮
        int canSell = m_curEquip.GetProperty<int>("CanSell", 0);
        if (canSell == 1 && !GameItemUtil.EquipJudge(m_curEquip))
        {
            btns.Add(BUTTON_CONTENT.Sell);
            callbacks.Add(new TipsCallBack(SellCallBack));
        }
        //穿戴按钮
        if (!isEmplyEquip)
        {
            btns.Add(BUTTON_CONTENT.Equip);
            callbacks.Add(new TipsCallBack(DoWearEquip));
            // For the Wing equip type the method returns here, before the use button and
            // ShowTipsByButtons, so this path shows no tips for wings. DoShowEquipInfoPanel has no
            // such return.
            if (equipCfg.EquipType == "Wing")
            {
                return;
            }
        }
        //使用按钮
        if (!isEmplyItem)
        {
            // The use button needs IsUse equal to 1.
            int useType = m_curEquip.GetProperty<int>("IsUse", 0);
            if (useType == 1)
            {
                btns.Add(BUTTON_CONTENT.Use);
                callbacks.Add(new TipsCallBack(UseCallbcak));
            }
        }
        TipsUtil.ShowTipsByButtons(m_curEquip, btns, callbacks);
    }

    //穿戴装备
    public void DoWearEquip()
    {
        // Checks run in this order: profession, level, transfer rank, then stat points. The first
        // failure shows its message and stops. The move request is sent directly only when all
        // checks pass and there is no point shortfall.
        EquipMainCfgLoader equipCfgLoader = ConfigManager.Get<EquipMainCfgLoader>();
        EquipMainCfg equipCfg = equipCfgLoader.GetValue(m_curEquip.ConfigID);
        if (equipCfg == null)
        {
            return;
        }
        int type = GameItemUtil.GetIDforEquipType(equipCfg.EquipType);
        // These are shortfalls, not raw requirements. Each is how far the requirement exceeds the
        // player's current plus added points, floored at 0.
        int needAttack = GetNeedProp(equipCfg.NeedProp0);
        int needDefense = GetNeedProp(equipCfg.NeedProp1);
        int playerProf = m_player.GetProperty<int>("Prof", 0);
        int tranferProfLevel = m_player.GetProperty<int>("TransferProfessionLevel", 0);
        //职业不符合
        if (equipCfg.Prof != 99 && playerProf != equipCfg.Prof)
        {
            GameItemUtil.ShowSystemMessageByLanguage("system_91000013");
            return;
        }
        //装备穿戴等级不足
        if (equipCfg.NeedLevel > m_player.GetProperty<int>("Level", 0))
        {
            GameItemUtil.ShowSystemMessageByLanguage("PanelTextTools_131", equipCfg.NeedLevel.ToString());
            return;
        }
        //战士转职后可以穿戴战士对应的转职等级的装备
        if (equipCfg.Prof != 99 && equipCfg.Prof == playerProf && equipCfg.ProfRank > tranferProfLevel)
        {
            // A rank above the player's transfer level shows the level, rank and profession name
            // needed for that transfer, taken from the transfer config. Without that config the
            // method returns silently.
            TransferProfessionCfg transCfg = ConfigManager.Get<TransferProfessionCfgLoader>().GetTransferProfessionCfg(equipCfg.ProfRank, equipCfg.Prof);
            if (transCfg == null)
            {
                return;
            }
            string levelText = string.Format("<color={0}>{1}</color>", GameItemUtil.GetLanguage("words_color_1"), transCfg.NeedLevel);
            string rankText = string.Format("<color={0}>{1}</color>", GameItemUtil.GetLanguage("words_color_1"), equipCfg.ProfRank);
            string professionText = string.Format("<color={0}>{1}</color>", GameItemUtil.GetLanguage("words_color_1"), GameItemUtil.GetLanguage("profession_" + equipCfg.Prof + "_" + equipCfg.ProfRank));
            string str = GameItemUtil.GetLanguageThenFormat("PanelTextTools_117", levelText, rankText, professionText);
            CommonMessagePanel commPanel = PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel");
            commPanel.Init(null, str);
            return;
        }
        //属性点不足
        if (needAttack > 0 || needDefense > 0)
        {
            // Free points are compared with the total shortfall: shortfalls of 10 and 5 need 15
            // free points.
            int propPoint = m_player.GetProperty<int>("PropPoint", 0);
            //属性点 <= 需要的点数
            if (propPoint < needAttack + needDefense)
            {
                //提示属性点不足
                string str = GameItemUtil.GetLanguage("PanelTextTools_109");
                // With too few points, the message lists each requirement, each missing amount and
                // the levels that would give the rest. Null pieces for a zero shortfall
                // concatenate as empty text.
                string attackNeedText = GetNeedPropLanguage(equipCfg.NeedProp0, needAttack);
                string defenseNeedText = GetNeedPropLanguage(equipCfg.NeedProp1, needDefense);
                string attackMissingText = GetLanguage(equipCfg.NeedProp0, needAttack);
                string defenseMissingText = GetLanguage(equipCfg.NeedProp1, needDefense);
                string moreLevelsFormat = GameItemUtil.GetLanguage("PanelTextTools_112");
                // The levels are counted on the points still missing. With 8 free points and a
                // total shortfall of 15, count is 7, which at transfer level 0 gives 2 levels.
                int needLevel = GetNeedLevel(needAttack + needDefense - propPoint, tranferProfLevel);

                string moreLevelsText = GameItemUtil.FormatStringByLanguage(moreLevelsFormat, "<color=" + GameItemUtil.GetLanguage("words_color_1") + ">" + needLevel + "</color>");
                string strMessage = str + attackNeedText + defenseNeedText + attackMissingText + defenseMissingText + moreLevelsText;

                CommonMessagePanel commPanel = PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel");
                commPanel.Init(null, strMessage);
                PanelManager.ClosePanel("EquipContrastPanel");
            }
            else
            {
                //装备
                string str = GameItemUtil.GetLanguage("PanelTextTools_113");
                //需要
                string attackNeedText = "<color=" + GameItemUtil.GetLanguage("words_color_1") + ">" + GetNeedPropLanguage(equipCfg.NeedProp0, needAttack, false) + "</color>";
                // Both texts appear twice in the message, first as what is needed and then as what
                // will be spent.
                string defenseNeedText = "<color=" + GameItemUtil.GetLanguage("words_color_1") + ">" + GetNeedPropLanguage(equipCfg.NeedProp1, needDefense, false) + "</color>";
                string spendText = GameItemUtil.GetLanguage("PanelTextTools_114");
                string wearQuestionText = GameItemUtil.GetLanguage("PanelTextTools_115");
                string strMessage = str + attackNeedText + defenseNeedText + spendText + attackNeedText + defenseNeedText + wearQuestionText;
                CommonMessagePanel commPanel = PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel");
                // Confirming sends the point allocation and sets m_wearAfterAddProp. The move
                // itself waits for the PropPoint change handled in NetObjectPropChangeCallback.
                ArrayList list = GetAddPropList(equipCfg.NeedProp0, needAttack, equipCfg.NeedProp1, needDefense);
                //直接加点 穿戴装备
                commPanel.Init(() =>
                {
                    NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_PROP_POINT, list.ToArray());
                    m_wearAfterAddProp = true;
                }, null, strMessage);
            }
            return;
        }
        //直接穿戴
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_MOVEITEM, (int)E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG, NetObjectUtil.GetViewObjectIndex(m_curEquip), (int)E_VIEW_ID_DEF.VIEW_ID_EQUIP, type);
        // The comparison panel is closed after the direct move request.
        PanelManager.ClosePanel("EquipContrastPanel");
    }

    //熏染翅膀
    public void DoRefineWing()
    {
        PanelManager.OpenPanel("EquipSelectPanel", UILAYER.NORMAL, "WingRefiningPanel");
    }

    /// <summary>
    /// 获取需要点数点数
    /// </summary>
    /// <param name="addprop"></param>
    /// <returns></returns>
    int GetNeedProp(long addprop)
    {

        // The player values come from the property named by GetPropertyName and from the same name
        // plus "Add". With a need of 50, current 30 and added 5 the result is 15; with current 60
        // it is 0.
        int needpoint = GameItemUtil.GetPropertyValue(addprop);
        string str = GetPropertyName(addprop);

        // A zero requirement skips reading the player's values, leaving only needpoint floored at
        // 0.
        int curpoint = addprop == 0L ? 0 : m_player.GetProperty<int>(str, 0);
        int addpoint = addprop == 0L ? 0 : m_player.GetProperty<int>(str + "Add", 0);
        int result = needpoint - curpoint - addpoint;
        return result <= 0 ? 0 : result;
    }

    /// <summary>
    /// 根据类型和装备需要点数点数获取语言
    /// </summary>
    /// <param name="prop"></param>
    /// <param name="needProp"></param>
    /// <returns></returns>
    string GetLanguage(long prop, int needProp)
    {
        string result = null;
        // Returns null when nothing is missing. Otherwise it formats the missing amount and
        // property name, wrapped in the words_color_2 colour.
        if (needProp == 0)
        {
            return result;
        }
        string propName = GameItemUtil.GetPropertyLanguage(prop);
        string str = GameItemUtil.GetLanguage("PanelTextTools_111");
        result = GameItemUtil.FormatStringByLanguage(str, needProp.ToString(), propName);
        result = "<color=" + GameItemUtil.GetLanguage("words_color_2") + ">" + result + "</color>";
        return result;
    }

    /// <summary>
    /// 根据类型和装备需要点数点数获取语言
    /// </summary>
    /// <param name="prop"></param>
    /// <param name="needProp"></param>
    /// <returns></returns>
    string GetNeedPropLanguage(long prop, int needProp, bool isProp = true)
    {
        string result = null;
        // Null for a zero or negative shortfall. With isProp true the text uses the config
        // requirement from GetProStr; with false it uses the shortfall number, as the confirmation
        // does.
        if (needProp <= 0)
        {
            return result;
        }

        string propName = GameItemUtil.GetPropertyLanguage(prop);
        string proStr = GameItemUtil.GetProStr(prop);
        string str = GameItemUtil.GetLanguage("PanelTextTools_110");
        if (isProp)
            result = GameItemUtil.FormatStringByLanguage(str, proStr, propName);
        else
            result = GameItemUtil.FormatStringByLanguage(str, needProp.ToString(), propName);
        return result;
    }

    /// <summary>
    /// get list that will add point 
    /// </summary>
    /// <param name="needProp1"></param> 
    /// <param name="needPropValue1"></param>
    /// <param name="needProp2"></param>
    /// <param name="needPropValue2"></param> 
    /// <returns></returns>
    ArrayList GetAddPropList(long needProp1, int needPropValue1, long needProp2, int needPropValue2)
    {
        // Builds a flat name/value list for the point request. Each nonzero shortfall adds its
        // property name plus "Add", followed by the amount, so two shortfalls give four entries
        // and none gives an empty list.
        ArrayList list = new ArrayList();
        if (needPropValue1 != 0)
        {
            string propName1 = GetPropertyName(needProp1) + "Add";
            list.Add(propName1);
            list.Add(needPropValue1);
        }
        if (needPropValue2 != 0)
        {
            string propName2 = GetPropertyName(needProp2) + "Add";
            list.Add(propName2);
            list.Add(needPropValue2);
        }
        return list;
    }

    /// <summary>
    /// 根据传入值获获取需要的等级
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    int GetNeedLevel(int count, int transerLevel)
    {
        // Returns count divided by 5, 6 or 7, rounded up, for transfer levels 0, 1 and 2. Count 12
        // gives 3 at level 0 and 2 at level 1. Any other transfer level leaves the result at 0.
        int result = 0;
        if (transerLevel == 0)
        {
            result = count % 5 == 0 ? count / 5 : count / 5 + 1;
        }
        if (transerLevel == 1)
        {
            result = count % 6 == 0 ? count / 6 : count / 6 + 1;
        }
        if (transerLevel == 2)
        {
            result = count % 7 == 0 ? count / 7 : count / 7 + 1;
        }
        return result;
    }

    public bool EquipIsCanWear(NetObject equip)
    {
        // Uses the same profession and stat-point checks as DoWearEquip, but skips the level
        // check, applies the transfer-rank check for every profession and shows no messages. A
        // missing equip config counts as not wearable.
        EquipMainCfg equipCfg = m_equipMainLoader.GetValue(equip.ConfigID);
        if (equipCfg == null)
        {
            return false;
        }
        int playerProf = m_player.GetProperty<int>("Prof", 0);
        int tranferProfLevel = m_player.GetProperty<int>("TransferProfessionLevel", 0);
        //职业不符合
        if (equipCfg.Prof != 99 && playerProf != equipCfg.Prof)
        {
            return false;
        }
        //战士转职后可以穿戴战士对应的转职等级的装备
        if (tranferProfLevel < equipCfg.ProfRank)
        {
            // The rank check applies even when the item's Prof is 99.
            return false;
        }
        int needAttack = GetNeedProp(equipCfg.NeedProp0);
        int needDefense = GetNeedProp(equipCfg.NeedProp1);
        int propPoint = m_player.GetProperty<int>("PropPoint", 0);
        //属性点 <= 需要的点数
        if (propPoint < needAttack + needDefense)
        {
            return false;
        }
        return true;
    }

    string GetPropertyName(long addprop)
    {
        string result = null;
        // Returns null when GetPropertyType gives 0 or when no RolePropCfg exists for that type.
        int index = GameItemUtil.GetPropertyType(addprop);
        if (index == 0)
        {
            return result;
        }
        RolePropCfg cfg = ConfigManager.Get<RolePropCfgLoader>().GetConfigInfo(index);
        if (cfg == null)
        {
            return result;
        }
        result = cfg.Property;
        return result;
    }

    /// <summary>
    /// 装备改变回调
    /// </summary>
    private void EquipViewChange(NetView view, NetViewChangeTypes changeType, int index0, int index1, NetObject value)
    {
        // When a worn item is added or removed, every bag row recorded under the same equip type
        // is redrawn so that its rise and fall markers are recomputed. Stored slots are 1-based
        // and rows 0-based. Other change types are ignored.
        switch (changeType)
        {
            case NetViewChangeTypes.Add:
                {
                    string type = value.GetProperty<string>("EquipType", null);
                    // Types that were never recorded, such as items skipped for profession, redraw
                    // nothing.
                    if (m_equipPosDic.ContainsKey(type))
                    {
                        for (int j = 0; j < m_equipPosDic[type].Count; j++)
                        {
                            m_verticalScrollView.Change(m_equipPosDic[type][j] - 1);
                        }
                    }
                }
                break;

            case NetViewChangeTypes.Remove:
                {
                    string type = value.GetProperty<string>("EquipType", null);
                    if (m_equipPosDic.ContainsKey(type))
                    {
                        for (int j = 0; j < m_equipPosDic[type].Count; j++)
                        {
                            m_verticalScrollView.Change(m_equipPosDic[type][j] - 1);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 背包改变回调
    /// </summary>
    /// <param name="view"></param>
    /// <param name="changeType"></param>
    /// <param name="index0"></param>
    /// <param name="index1"></param>
    /// <param name="value"></param>
    private void NetViewChangeCallback(NetView view, NetViewChangeTypes changeType, int index0, int index1, NetObject value)
    {
        switch (changeType)
        {
            case NetViewChangeTypes.Remove:
                {
                    // Stops watching the item, then drops slot index0 from its type's list. The
                    // list itself is dropped once empty, so a removed item's slot is no longer
                    // redrawn for its type.
                    value.UnregisterPropertyChange(EquipPropChangeCallback);

                    string type = value.GetProperty<string>("EquipType", null);
                    if (!string.IsNullOrEmpty(type) && m_equipPosDic.ContainsKey(type))
                    {
                        List<int> tmpList = m_equipPosDic[type];
                        int index = tmpList.FindIndex((int s) =>
                        {
                            return s == index0;
                        });
                        //移除现有保存
                        if (index >= 0)
                        {
                            tmpList.RemoveAt(index);
                        }
                        if (tmpList.Count <= 0 || tmpList == null)
                            m_equipPosDic.Remove(type);
                    }
                    m_verticalScrollView.Change(index0 - 1);
                }
                break;
            //属性点加点成功的时候
            case NetViewChangeTypes.Add:
                {
                    // The new item is watched for Grade and Amount. An item without an equip
                    // config only has its own row redrawn.
                    value.RegisterPropertyChange(EquipPropChangeCallback);
                    //装备表中没有此装备代表其他类型物品，则刷新单个物品
                    EquipMainCfg cfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(value.ConfigID);
                    if (cfg == null)
                    {
                        m_verticalScrollView.Change(index0 - 1);
                        break;
                    }

                    //装备保存到 列表里面
                    List<int> tmpList = null;
                    if (m_equipPosDic.ContainsKey(cfg.EquipType))
                    {
                        tmpList = m_equipPosDic[cfg.EquipType];
                        tmpList.Add(index0);
                    }
                    else
                    {
                        tmpList = new List<int>();
                        tmpList.Add(index0);
                        m_equipPosDic.Add(cfg.EquipType, tmpList);
                    }
                    m_verticalScrollView.Change(index0 - 1);
                }
                break;
            case NetViewChangeTypes.Move:
                // A move only redraws both rows. OnItemShow records the item under its type again
                // when the destination row is drawn.
                m_verticalScrollView.Change(index0 - 1);
                m_verticalScrollView.Change(index1 - 1);
                break;
        }
    }

    /// <summary>
    /// 添加属性
    /// </summary>
    /// <param name="value"></param>
    /// <param name="index0"></param>
    /// <returns></returns>
    IEnumerator AddNetobj(NetObject value, int index0)
    {
        // Waits half a second, then redraws the row only if the panel's GameObject is inactive by
        // then.
        yield return new WaitForSeconds(0.5f);
        if (!gameObject.activeSelf)
        {
            m_verticalScrollView.Change(index0 - 1);
        }
    }

    /// <summary>
    /// 物品属性改变
    /// </summary>
    void EquipPropChangeCallback(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            //装备评分改变
            case "Grade":
                // Grade and Amount both change what the cell shows. The view index is 1-based,
                // hence the minus one for the row.
                m_verticalScrollView.Change(NetObjectUtil.GetViewObjectIndex(netObj) - 1);
                break;
            case "Amount":
                m_verticalScrollView.Change(NetObjectUtil.GetViewObjectIndex(netObj) - 1);
                break;
        }
    }

    protected override void Destroy()
    {

    }

    #endregion

    #region 一键整理

    /// <summary>
    /// Ends the sort countdown: it destroys the timer, resets the count and the running flag,
    /// redraws every row at capacity, restores the button label and hides the glow.
    /// </summary>
    void TimerFinish(params object[] args)
    {
        m_timer.Destroy();
        CountDown = 5;
        m_isRunning = false;
        m_verticalScrollView.Resume(m_netView.Capacity, 0);
        SetText(m_seiriTransform, GetLanguageText("BackpackPanel_text_2"));
        SetObjectActive(m_seiriImage, false);
    }

    void TimerRunning(params object[] args)
    {
        string str = GetLanguageText("BackpackPanel_text_1");
        // The decrement comes first, so the first tick shows 4 after the initial 5.
        SetText(m_seiriTransform, GameItemUtil.FormatStringByLanguage(str, (--CountDown).ToString()));
    }

    /// <summary>
    /// 一键整理 出售
    /// </summary>
    public void ShowPropertyAddValue(UnityEngine.EventSystems.EventTriggerType type, UnityEngine.GameObject go)
    {
        // Dispatches on the clicked object's name; names not listed do nothing.
        switch (go.name)
        {
            //关闭按钮
            case "button_quit":
                // Closing closes both backpack panels.
                PanelManager.ClosePanel("BackpackPanel");
                PanelManager.ClosePanel("RoleBackpackPanel");
                break;
            //整理按钮
            case "seiri":
                // Ignored while a countdown runs. Otherwise the method starts the timer with
                // Run(1, CountDown, ...) and sends an arrange request for slots 1 through Capacity
                // of this bag view.
                if (m_isRunning)
                {
                    return;
                }
                m_isRunning = true;
                //按钮特效要亮
                SetObjectActive(m_seiriImage, true);
                string str = GetLanguageText("BackpackPanel_text_1");
                SetText(m_seiriTransform, GameItemUtil.FormatStringByLanguage(str, "5"));

                m_timer = ObjectTimer.CreateTimer("BackPackTimer");
                m_timer.Run(1, CountDown, TimerFinish, TimerRunning);

                NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_ARANGEITEM, (int)m_viewDef, 1, m_netView.Capacity);
                break;
            //出售按钮
            case "sell":
                break;
        }
    }

    #endregion

    public void DoShowEquipInfoPanel(NetObject viewObject)
    {
        // Builds the same buttons as DoShowInfoPanel, but for an item passed in directly and
        // without the early return for wings.
        if (viewObject == null)
        {
            return;
        }
        m_curEquip = viewObject;
        EquipMainCfg equipCfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(viewObject.ConfigID);
        ItemMainCfg itemCfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(viewObject.ConfigID);
        bool isEmplyEquip = equipCfg == null;
        bool isEmplyItem = itemCfg == null;
        if (isEmplyEquip && isEmplyItem)
        {
            return;
        }
        List<BUTTON_CONTENT> btns = new List<BUTTON_CONTENT>();
        List<TipsCallBack> callbacks = new List<TipsCallBack>();

        //寄售按钮
        int canTrade = m_curEquip.GetProperty<int>("CanTrade", 0);
        if (canTrade == 1 && !GameItemUtil.EquipJudge(m_curEquip))
        {
            btns.Add(BUTTON_CONTENT.PutOnSell);
            callbacks.Add(new TipsCallBack(PutOnSellCallback));
        }
        //售卖按钮
        int canSell = m_curEquip.GetProperty<int>("CanSell", 0);
        if (canSell == 1 && !GameItemUtil.EquipJudge(m_curEquip))
        {
            btns.Add(BUTTON_CONTENT.Sell);
            callbacks.Add(new TipsCallBack(SellCallBack));
        }
        //穿戴按钮
        if (!isEmplyEquip)
        {
            btns.Add(BUTTON_CONTENT.Equip);
            callbacks.Add(new TipsCallBack(DoWearEquip));
        }
        //使用按钮
        if (!isEmplyItem)
        {
            int useType = m_curEquip.GetProperty<int>("IsUse", 0);
            if (useType == 1)
            {
                btns.Add(BUTTON_CONTENT.Use);
                callbacks.Add(new TipsCallBack(UseCallbcak));
            }
        }
        TipsUtil.ShowTipsByButtons(m_curEquip, btns, callbacks);
    }

    #endregion
}
