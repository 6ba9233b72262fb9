/*
 * Runs the lobby garage panel. A pooled vertical list shows one cell per robot config row. The
 * centre shows the main player's model and three weapon slots: melee, float gun and float. A buy
 * popup offers the silver and gold store entries for a robot, or for a weapon whose slot is empty.
 * Ownership and equipment come from two server-synced views, the equip bag and the equip slots.
 * Choosing a robot sends a move-item message from bag to slot and updates BodyID and the model at
 * once. Init must run before OnStart, which reads the views and configs Init fills. Server replies
 * arrive through the view-change callbacks, which refresh the slot icons, close the popup and pull
 * the robot's linked weapons into their slots.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Bundles the garage widgets; LobbyRobotSelectPanel fills one instance with
/// ReadManifest(panelData) in Init and reaches every UI element through it.
/// </summary>
public class LobbyRobotSelectPanelManifest
{
    [UIManifestComment("查看装甲按钮")]
    public Transform CheckRobotBtn;
    [UIManifestComment("滚动展示")]
    public LoopVerticalScrollView m_scrollView;
    [UIManifestComment("主角模型展示")]
    public UIModel m_RobotModel;
    [UIManifestComment("刀槽")]
    public SImage robotKnife;
    [UIManifestComment("枪槽")]
    public SImage robotGun;
    [UIManifestComment("导弹槽")]
    public SImage robotMissile;
    [UIManifestComment("BuyRoot")]
    public Transform buyRobot;
    [UIManifestComment("BuyRobotPhoto")]
    public SImage buyRobotPhoto;    
    [UIManifestComment("BuyRobotName")]
    public Text buyRobotName;
    [UIManifestComment("BuyWeaPhoto")]
    public SImage buyWeaPhoto;
    [UIManifestComment("BuyWeaName")]
    public Text buyWeaName;
    [UIManifestComment("SilverBuy")]
    public Transform SilverBuyGo;
    [UIManifestComment("SilverCoinValue")]
    public Text SilverCoinValueText;
    [UIManifestComment("GoldBuy")]
    public Transform GoldBuyGo;
    [UIManifestComment("GoldCoinValue")]
    public Text GoldCoinValueText;
    [UIManifestComment("SilverBuyButton")]
    public Transform SilverBuyButton;
    [UIManifestComment("GoldBuyButton")]
    public Transform GoldBuyButton;
    [UIManifestComment("KnifeButton")]
    public TriggerListener knifeButton;
    [UIManifestComment("GunButton")]
    public TriggerListener gunButton;
    [UIManifestComment("missileButton")]
    public TriggerListener missileButton;
    /// <summary>
    /// These label texts carry no UIManifestComment attribute. bgText, scdText, gcdText and tipText
    /// get localized strings in GetLanguageText, while robotText and itemText receive store
    /// descriptions when the buy popup opens.
    /// </summary>
    public Text robotText;
    public Text itemText;
    public Text bgText;
    public Text scdText;
    public Text gcdText;
    public Text tipText;
}

[Hotfix(HotfixFlag.Stateless)]
public class LobbyRobotSelectPanel : UIBase
{
    /// <summary>
    /// Serialized manifest data, tagged with the manifest type, that Init parses into the manifest
    /// field.
    /// </summary>
    [UIComponentManifest(typeof(LobbyRobotSelectPanelManifest))]
    public string panelData;
    private LobbyRobotSelectPanelManifest manifest;
    /// <summary>
    /// Every robot config row in loader order. A list index equals the scroll cell index, which the
    /// public ChooseRobot overload relies on when it parses the row back from an object name.
    /// </summary>
    private List<RobotCfg> RobotCfgS = new List<RobotCfg>();
    /// <summary>
    /// Maps a robot config ID to the first cell that showed it; later cells for the same ID leave
    /// the entry as it is. EquipBagViewChangeCallBack uses it to hide that robot's buy button once
    /// the robot reaches the bag.
    /// </summary>
    private Dictionary<int, RobotCell> IDToRobotCell = new Dictionary<int, RobotCell>();
    /// <summary>
    /// True once the model widget reports its load is done.
    /// </summary>
    public bool isload { get { return manifest.m_RobotModel.isDone; ; } }
    /// <summary>
    /// Equip bag view: owned items that are not equipped, held in slots numbered from 1 to
    /// Capacity.
    /// </summary>
    NetView m_RobotView;
    /// <summary>
    /// Equipped items, indexed by E_EQUIP_POS slot values.
    /// </summary>
    NetView m_Equip;
    /// <summary>
    /// Config ID of the robot shown as selected; 0 means none. OnStart sets it from the robot slot,
    /// and ChooseRobot updates it.
    /// </summary>
    private int curSelectRobotID;
    private RobotCfgLoader robotCfgLoader;

    /// <summary>
    /// Snapshot taken once in OnStart. ChooseRobot does not change it, so OnItemShow keeps the same
    /// branch for the whole life of the panel.
    /// </summary>
    private bool InstalledRobot;
    private NetObject mainPlayer;

    protected override void Init()
    {
        // Everything later reads these views and configs, so this must run before OnStart.
        manifest = ReadManifest<LobbyRobotSelectPanelManifest>(panelData);
        m_RobotView = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP_BAG);
        m_Equip = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP);
        robotCfgLoader = ConfigManager.Get<RobotCfgLoader>();
        RobotCfgS = robotCfgLoader.GetData();
    }
    /// <summary>
    /// The order here matters. curSelectRobotID, InstalledRobot and the three slot backgrounds must
    /// exist before SetRobotItem fills the list, because OnItemShow reads the first two and may
    /// call ShowBindWeapon, which toggles the backgrounds.
    /// </summary>
    protected override void OnStart()
    {
        GetLanguageText();
        // The handler is set before the list is filled, so every cell shown afterwards goes
        // through OnItemShow.
        manifest.m_scrollView.ItemShowHandler = OnItemShow;
        manifest.m_scrollView.totalCount = 0;
        mainPlayer = NetObjectManager.MainPlayer;
        InstalledRobot = IsInsTallRobot(out curSelectRobotID);
        knifeIma = GetTargetComponent<Image>("horse_RawImage/Image/knife/bg");
        gunIma = GetTargetComponent<Image>("horse_RawImage/Image/gun/bg");
        bombIma = GetTargetComponent<Image>("horse_RawImage/Image/bomb/bg");
        SetRobotItem();
        // ShowTips also reads curSelectRobotID, so it comes after the robot slot has been read.
        ShowTips();
    }
    /// <summary>
    /// Shows the buy-gun hint only when the float gun slot is empty. The player must also hold
    /// strictly more silver than the silver gun price, or strictly more gold than the gold gun
    /// price. For example, at a price of 500, a balance of 500 shows nothing and 501 shows the
    /// hint. ShowBindWeapon hides it again once a gun is equipped.
    /// </summary>
    private void ShowTips()
    {
        NetObject floatBagGun = m_Equip.GetViewObject((int)E_EQUIP_POS.EQUIPPOS_FLOATGUN);
        if (floatBagGun != null)
        {
            return;
        }
        //判断金币数量
        int silverCoin = mainPlayer.GetProperty<int>("SilverCoin", 0);
        int goldCoin = mainPlayer.GetProperty<int>("GoldCoin", 0);

        store_robot_info SRCfg = ConfigManager.Get<StoreRobotCfgLoader>().GetValue(curSelectRobotID);
        // With no store row for the current robot, no hint appears.
        if (SRCfg == null)
        {
            return;
        }
        StoreCfg storeCfgS = ConfigManager.Get<StoreCfgLoader>().GetValue(SRCfg.GunBuyID);
        StoreCfg storeCfgG = ConfigManager.Get<StoreCfgLoader>().GetValue(SRCfg.GunBuyID_2);
        if ((storeCfgS != null && silverCoin > storeCfgS.SellValue) || (storeCfgG != null && goldCoin > storeCfgG.SellValue))
        {
            SetActive(manifest.tipText.transform.parent.gameObject, true);
        }
    }
    protected override void GetLanguageText()
    {
        SetText(manifest.bgText, GetLanguageText("lrsp_garage"));
        SetText(manifest.scdText, GetLanguageText("lrsp_YXB_buy"));
        SetText(manifest.gcdText, GetLanguageText("lrsp_RMB_buy"));
        SetText(manifest.tipText, GetLanguageText("lrsp_buygun"));
        // Refreshes the list with the full row count whenever the texts are reapplied.
        manifest.m_scrollView.Resume(RobotCfgS.Count);
    }

    /// <summary>
    /// Toggles the robot list. Reopening it rebinds every visible cell, so ownership and buy
    /// buttons follow the latest bag state.
    /// </summary>
    public void ChooseRobotPanelControl(EventTriggerType type, GameObject go)
    {
        if (manifest.m_scrollView.gameObject.activeSelf)
        {
            SetActive(manifest.m_scrollView.gameObject, false);
        }
        else
        {
            SetActive(manifest.m_scrollView.gameObject, true);
            SetRobotItem();
        }
    }
    /// <summary>
    /// A robot counts as owned when at least one copy sits in either the bag view or the equip
    /// view.
    /// </summary>
    private bool IsHaveThisRobot(int robotID)
    {
        int bagCount = m_RobotView.CountViewObjectConfigID(robotID);
        int equippedCount = m_Equip.CountViewObjectConfigID(robotID);
        return ((bagCount + equippedCount) > 0);
    }
    private void SetRobotItem()
    {
        // Rebinds the list to the full row count; each visible cell then passes through
        // OnItemShow.
        manifest.m_scrollView.Resume(RobotCfgS.Count);
    }
    private bool IsInsTallRobot(out int robotID)
    {
        // Stays 0 when the robot slot is empty, which matches the "no selection" value of
        // curSelectRobotID.
        robotID = 0;
        NetObject robot = m_Equip.GetViewObject((int)E_EQUIP_POS.EQUIPPOS_ROBOT);
        if (robot != null)
        {
            robotID = robot.ConfigID;
            return true;
        }
        return false;
    }
    private void OnItemShow(LoopViewPoolCell item, int index)
    {
        // Assumes the scroll pool hands out RobotCell instances.
        RobotCell robotCell = item as RobotCell;
        SetText(robotCell.cellmanifest.buyText, GetLanguageText("lrsp_gain"));
        SetText(GetComponentInChildren<Text>(robotCell.cellmanifest.Unload, "Text"), GetLanguageText("lrsp_unload"));

        RobotCfg robotCfg = RobotCfgS[index];
        if (robotCfg == null)
        {
            return;
        }
        int ConfigID = robotCfg.ID;
        SetActive(robotCell.cellmanifest.Photo.gameObject, true);
        // The row index is stored in the object name so that the public ChooseRobot overload can
        // recover the config row on click.
        robotCell.cellmanifest.Photo.name = index.ToString();
        SetPhoto(robotCell.cellmanifest.Photo, robotCfg.Photo);
        SetActive(robotCell.cellmanifest.Name.gameObject, true);
        SetText(robotCell.cellmanifest.Name, GameItemUtil.GetLanguage("equip_name_" + robotCfg.ID));
        bool isHave = IsHaveThisRobot(ConfigID);
        // ShowState 1 hides the buy button and shows Unload. Any other value shows buy only while
        // the robot is not owned.
        int showState = robotCfg.ShowState;
        if (showState == 1)
        {
            SetActive(robotCell.cellmanifest.buy.gameObject, false);
        }
        else
        {
            SetActive(robotCell.cellmanifest.buy.gameObject, !isHave);
        }
        // The buy child also carries the row index in its name, for the click handlers.
        robotCell.cellmanifest.buy.GetChild(0).name = index.ToString();

        SetActive(robotCell.cellmanifest.Unload.gameObject, showState == 1);
        // With a robot equipped at start, that robot's cell re-applies BodyID, the model and the
        // three slot icons each time it is shown. With none equipped, the first owned row shown
        // while curSelectRobotID is still 0 gets chosen. For example, with rows A unowned and B
        // and C owned, A is skipped. B is chosen, and once ChooseRobot succeeds, C is left alone.
        if (InstalledRobot)
        {
            if (curSelectRobotID == ConfigID)
            {
                mainPlayer.SetProperty("BodyID", curSelectRobotID);
                manifest.m_RobotModel.ChangeNetObjModel(mainPlayer, true);
                ShowBindWeapon((int)E_EQUIP_POS.EQUIPPOS_MELEEMACHINE);
                ShowBindWeapon((int)E_EQUIP_POS.EQUIPPOS_FLOATGUN);
                ShowBindWeapon((int)E_EQUIP_POS.EQUIPPOS_FLOAT);
            }
        }
        else
        {
            if (isHave)
            {
                if (curSelectRobotID == 0)
                {
                    ChooseRobot(robotCfg);
                }
            }
        }
        item.gameObject.name = index.ToString();
        if (!IDToRobotCell.ContainsKey(robotCfg.ID))
        {
            IDToRobotCell.Add(robotCfg.ID, robotCell);
        }
    }
    //绑定刀枪
    private void InstallBindWeapon(int robotID)
    {
        store_robot_info store_Robot_Info = ConfigManager.Get<StoreRobotCfgLoader>().GetValue(robotID);
        if (store_Robot_Info != null)
        {
            InstallBindWeaponID(store_Robot_Info.KnifeLinkID, store_Robot_Info);
            InstallBindWeaponID(store_Robot_Info.GunLinkID, store_Robot_Info);
            InstallBindWeaponID(store_Robot_Info.BombLinkID, store_Robot_Info);
        }
    }
    /// <summary>
    /// Moves WeaponID into its equip slot, but only when the slot is a melee, float gun or float
    /// slot and WeaponID is exactly the weapon this robot links to that slot.
    /// </summary>
    private void InstallBindWeaponID(int WeaponID, store_robot_info storeRobotInfo)
    {
        EquipMainCfgLoader cfgLoader = ConfigManager.Get<EquipMainCfgLoader>();
        EquipMainCfg equipMainCfg = cfgLoader.GetValue(WeaponID);
        if (equipMainCfg == null)
        {
            return;
        }
        int equipPos = GameItemUtil.GetIDforEquipType(equipMainCfg.EquipType);
        if ((equipPos == (int)E_EQUIP_POS.EQUIPPOS_MELEEMACHINE) ||
            (equipPos == (int)E_EQUIP_POS.EQUIPPOS_FLOATGUN) ||
            (equipPos == (int)E_EQUIP_POS.EQUIPPOS_FLOAT))
        {
            int curBindWeaponID = 0;
            if (equipPos == (int)E_EQUIP_POS.EQUIPPOS_MELEEMACHINE)
            {
                curBindWeaponID = storeRobotInfo.KnifeLinkID;
            }
            else if (equipPos == (int)E_EQUIP_POS.EQUIPPOS_FLOATGUN)
            {
                curBindWeaponID = storeRobotInfo.GunLinkID;
            }
            else if (equipPos == (int)E_EQUIP_POS.EQUIPPOS_FLOAT)
            {
                curBindWeaponID = storeRobotInfo.BombLinkID;
            }
            // For example, a gun config other than this robot's GunLinkID stops here, so unrelated
            // items reaching the bag move nothing.
            if (WeaponID != curBindWeaponID)
            {//绑定的不是当前机器人的指定武器
                return;
            }
            // A different item already in the slot is first sent back to the bag. Both move
            // messages go out back to back, without waiting for a server reply.
            NetObject netObj = m_Equip.GetViewObject(equipPos);
            if (netObj != null)
            {
                if (netObj.ConfigID != WeaponID)
                {
                    NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_MOVEITEM, (int)E_VIEW_ID_DEF.VIEW_ID_EQUIP, equipPos, (int)E_EQUIP_POS.EQUIPPOS_EQUIPBAGSTART);
                }
            }
            int bagCount = m_RobotView.CountViewObjectConfigID(WeaponID);
            if (bagCount > 0)
            {
                // GetViewObjectIndex returns -1 when the weapon is absent, which the Index > 0
                // check filters out.
                int Index = GetViewObjectIndex(WeaponID);
                if ( Index > 0)
                {
                    NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_MOVEITEM, (int)E_EQUIP_POS.EQUIPPOS_EQUIPBAGSTART, Index, (int)E_VIEW_ID_DEF.VIEW_ID_EQUIP, equipPos);
                }
            }
        }
    }
    /// <summary>
    /// Scans bag slots 1 through Capacity inclusive and returns the first slot whose config ID
    /// matches, or -1.
    /// </summary>
    private int GetViewObjectIndex(int ID)
    {
        for (int i = 1; i <= m_RobotView.Capacity; i++)
        {
            NetObject robot = m_RobotView.GetViewObject(i);
            if (robot != null && robot.ConfigID == ID)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Empty-slot backgrounds looked up in OnStart. ShowBindWeapon shows each one while its slot is
    /// empty and hides it once the slot is filled.
    /// </summary>
    Image knifeIma;
    Image gunIma;
    Image bombIma;
    /// <summary>
    /// Brings one of the three weapon slots in line with the equip view. An empty slot hides the
    /// icon, shows the background and removes the click. A filled slot shows the item photo and
    /// binds the click to that weapon's info panel. Positions other than these three are ignored.
    /// </summary>
    private void ShowBindWeapon(int pos)
    {
        NetObject netObj = m_Equip.GetViewObject(pos);
        if (netObj == null)
        {
            if (pos == (int)E_EQUIP_POS.EQUIPPOS_MELEEMACHINE)
            {
                SetActive(manifest.robotKnife.gameObject, false);
                SetActive(knifeIma.gameObject, true);
                SetButtonRemove(manifest.knifeButton, EventTriggerType.PointerClick);
            }
            else if (pos == (int)E_EQUIP_POS.EQUIPPOS_FLOATGUN)
            {
                SetActive(manifest.robotGun.gameObject, false);
                SetActive(gunIma.gameObject, true);
                SetButtonRemove(manifest.gunButton, EventTriggerType.PointerClick);
            }
            else if (pos == (int)E_EQUIP_POS.EQUIPPOS_FLOAT)
            {
                SetActive(manifest.robotMissile.gameObject, false);
                SetActive(bombIma.gameObject, true);
                SetButtonRemove(manifest.missileButton, EventTriggerType.PointerClick);
            }
        }
        else
        {
            string photo = GameItemUtil.GetItemPhoto(netObj.ConfigID);
            if (pos == (int)E_EQUIP_POS.EQUIPPOS_MELEEMACHINE)
            {
                SetActive(manifest.robotKnife.gameObject, true);
                SetActive(knifeIma.gameObject, false);
                SetPhoto(manifest.robotKnife, photo);
                SetButton(manifest.knifeButton, EventTriggerType.PointerClick, OnKnifeClick);
            }
            else if (pos == (int)E_EQUIP_POS.EQUIPPOS_FLOATGUN)
            {
                SetActive(manifest.robotGun.gameObject, true);
                SetActive(gunIma.gameObject, false);
                // An equipped gun makes the buy-gun hint from ShowTips unnecessary.
                SetActive(manifest.tipText.transform.parent.gameObject, false);
                SetPhoto(manifest.robotGun, photo);
                SetButton(manifest.gunButton, EventTriggerType.PointerClick, OnGunClick);
            }
            else if (pos == (int)E_EQUIP_POS.EQUIPPOS_FLOAT)
            {
                SetActive(manifest.robotMissile.gameObject, true);
                SetActive(bombIma.gameObject, false);
                SetPhoto(manifest.robotMissile, photo);
                SetButton(manifest.missileButton, EventTriggerType.PointerClick, OnBombClick);
            }
        }
    }
    /// <summary>
    /// Each slot click opens its info panel below the button, filled with whatever occupies the
    /// slot at the moment of the click.
    /// </summary>
    private void OnKnifeClick(EventTriggerType type, GameObject go)
    {//近战
        InfoMeleePanel infoMelee = PanelManager.OpenPanel<InfoMeleePanel>("InfoMeleePanel", UILAYER.NORMAL);
        infoMelee.tipPos = TIP_POS.TIP_DOWN;
        infoMelee.InitInfo(m_Equip.GetViewObject((int)E_EQUIP_POS.EQUIPPOS_MELEEMACHINE));
    }
    private void OnGunClick(EventTriggerType type, GameObject go)
    {//浮游炮
        EquipInfoPanel equipInfo = PanelManager.OpenPanel<EquipInfoPanel>("EquipInfoPanel", UILAYER.NORMAL);
        equipInfo.tipPos = TIP_POS.TIP_DOWN;
        equipInfo.InitInfo(m_Equip.GetViewObject((int)E_EQUIP_POS.EQUIPPOS_FLOATGUN));
    }
    private void OnBombClick(EventTriggerType type, GameObject go)
    {//浮游弹
        InfoBombPanel infoBomb = PanelManager.OpenPanel<InfoBombPanel>("InfoBombPanel", UILAYER.NORMAL);
        infoBomb.tipPos = TIP_POS.TIP_DOWN; 
        infoBomb.InitInfo(m_Equip.GetViewObject((int)E_EQUIP_POS.EQUIPPOS_FLOAT));
    }

    public void ChooseRobot(EventTriggerType type, GameObject go)
    {
        // The row index comes from the clicked object's name, which OnItemShow sets on the cell's
        // photo and its buy child.
        int index = GameConvert.IntConvert(go.name);
        RobotCfg robotCfg = RobotCfgS[index];
        ChooseRobot(robotCfg);
    }

    /// <summary>
    /// Shows only the silver and gold groups that the robot's store rows fill. Each buy button's
    /// name is set to the StoreCfg ID, which OnClickBuy sends.
    /// </summary>
    public void OpenBuyRobot(RobotCfg robotCfg)
    {
        // Both price groups start hidden and the robot photo area replaces the weapon one, so
        // state left over from a weapon popup is cleared.
        SetActive(manifest.buyRobot.gameObject, true);
        SetActive(manifest.SilverBuyGo.gameObject, false);
        SetActive(manifest.GoldBuyGo.gameObject, false);
        SetActive(manifest.buyRobotPhoto.gameObject.transform.parent.gameObject, true);
        SetActive(manifest.buyWeaPhoto.gameObject.transform.parent.gameObject, false);
        SetPhoto(manifest.buyRobotPhoto, robotCfg.Photo);
        SetText(manifest.buyRobotName, GameItemUtil.GetLanguage("equip_name_" + robotCfg.ID));
        SetText(manifest.robotText, GameItemUtil.GetLanguage("store_info_" + robotCfg.ID));
        // Without a store row, the popup shows the photo and name but no price group.
        store_robot_info SRCfg = ConfigManager.Get<StoreRobotCfgLoader>().GetValue(robotCfg.ID);
        if (SRCfg != null)
        {
            StoreCfg storeCfg = ConfigManager.Get<StoreCfgLoader>().GetValue(SRCfg.SilverCoinBuyID);
            if (storeCfg != null)
            {
                SetText(manifest.SilverCoinValueText, storeCfg.SellValue);
                manifest.SilverBuyButton.name = storeCfg.ID.ToString();
                SetActive(manifest.SilverBuyGo.gameObject, true);
            }
            storeCfg = ConfigManager.Get<StoreCfgLoader>().GetValue(SRCfg.GoldCoinBuyID);
            if (storeCfg != null)
            {
                SetText(manifest.GoldCoinValueText, storeCfg.SellValue);
                manifest.GoldBuyButton.name = storeCfg.ID.ToString();
                SetActive(manifest.GoldBuyGo.gameObject, true);
            }
        }
    }
    /// <summary>
    /// Matches the clicked object by its parent's name against the gun and missile icon parents.
    /// Any other parent, such as the knife slot's, does nothing.
    /// </summary>
    public void OpenBuyWeapon(EventTriggerType type, GameObject go)
    {
        if (go.transform.parent.name == manifest.robotGun.transform.parent.name)
        {
            OpenBuyWeaponControl((int)E_EQUIP_POS.EQUIPPOS_FLOATGUN);
        }
        else if (go.transform.parent.name == manifest.robotMissile.transform.parent.name)
        {
            OpenBuyWeaponControl((int)E_EQUIP_POS.EQUIPPOS_FLOAT);
        }
    }
    /// <summary>
    /// Opens the buy popup for the current robot's linked gun or float weapon, but only while that
    /// slot is empty and a silver store row exists. The gold row is optional.
    /// </summary>
    private void OpenBuyWeaponControl(int pos)
    {
        store_robot_info SRCfg = ConfigManager.Get<StoreRobotCfgLoader>().GetValue(curSelectRobotID);
        if (SRCfg == null)
        {
            return;
        }
        NetObject equip = m_Equip.GetViewObject(pos);
        if (equip == null)
        {
            StoreCfg storeCfgS = null;
            StoreCfg storeCfgG = null;
            if (pos == (int)E_EQUIP_POS.EQUIPPOS_FLOATGUN)
            {
                storeCfgS = ConfigManager.Get<StoreCfgLoader>().GetValue(SRCfg.GunBuyID);
                storeCfgG = ConfigManager.Get<StoreCfgLoader>().GetValue(SRCfg.GunBuyID_2);
            }
            else
            {
                storeCfgS = ConfigManager.Get<StoreCfgLoader>().GetValue(SRCfg.BombBuyID);
                storeCfgG = ConfigManager.Get<StoreCfgLoader>().GetValue(SRCfg.BombBuyID_2);
            }
            if (storeCfgS != null)
            {
                SetActive(manifest.buyRobot.gameObject, true);
                SetActive(manifest.SilverBuyGo.gameObject, false);
                SetActive(manifest.GoldBuyGo.gameObject, false);
                // These remain null for positions other than the two handled here.
                string photo = null;
                string Name = null;
                string description = null;
                if (pos == (int)E_EQUIP_POS.EQUIPPOS_FLOATGUN)
                {
                    photo = GameItemUtil.GetItemPhoto(SRCfg.GunLinkID);
                    Name = GameItemUtil.GetLanguage("equip_name_" + SRCfg.GunLinkID);
                    description = GameItemUtil.GetLanguage("store_info_" + SRCfg.GunLinkID);
                }
                else if (pos == (int)E_EQUIP_POS.EQUIPPOS_FLOAT)
                {
                    photo = GameItemUtil.GetItemPhoto(SRCfg.BombLinkID);
                    // The float weapon's name uses the item_name_ key prefix, where the gun's uses
                    // equip_name_.
                    Name = GameItemUtil.GetLanguage("item_name_" + SRCfg.BombLinkID);
                    description = GameItemUtil.GetLanguage("store_info_" + SRCfg.BombLinkID);
                }
                SetActive(manifest.buyRobot.gameObject, true);
                SetActive(manifest.buyRobotPhoto.gameObject.transform.parent.gameObject, false);
                SetActive(manifest.buyWeaPhoto.gameObject.transform.parent.gameObject, true);
                SetPhoto(manifest.buyWeaPhoto, photo);
                SetText(manifest.buyWeaName, Name);
                SetText(manifest.itemText, description);
                // The silver group appears only for CapitalType 0 and the gold group only for
                // CapitalType 1. A silver row with CapitalType 1, for example, opens the popup
                // with no silver price.
                if (storeCfgS.CapitalType == 0)
                {
                    SetActive(manifest.SilverBuyGo.gameObject, true);
                    SetText(manifest.SilverCoinValueText, storeCfgS.SellValue);
                    manifest.SilverBuyButton.name = storeCfgS.ID.ToString();
                }

                if (storeCfgG != null && storeCfgG.CapitalType == 1)
                {
                    SetActive(manifest.GoldBuyGo.gameObject, true);
                    SetText(manifest.GoldCoinValueText, storeCfgG.SellValue);
                    manifest.GoldBuyButton.name = storeCfgG.ID.ToString();
                }
            }
        }
    }
    /// <summary>
    /// CoinEnough only shows messages. The buy request is sent in any case, with the store ID
    /// parsed from the button name that OpenBuyRobot or OpenBuyWeaponControl set, plus a trailing
    /// 1.
    /// </summary>
    public void OnClickBuy(EventTriggerType type, GameObject go)
    {
        CoinEnough(go);
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_STORE_BUY
        , GameConvert.IntConvert(go.name)
            , 1);
    }
    /// <summary>
    /// Chooses the currency by the button's parent name: "scb" checks silver, "gcb" checks gold.
    /// For example, a price of 300 against 200 silver shows public_33, while an equal balance
    /// passes. A gold shortfall also opens StorePanel.
    /// </summary>
    private void CoinEnough(GameObject go)
    {
        if (go.transform.parent.name == "scb")
        {
            int silverCoin = mainPlayer.GetProperty<int>("SilverCoin", 0);
            StoreCfg storeCfg = ConfigManager.Get<StoreCfgLoader>().GetValue(GameConvert.IntConvert(go.name));
            if (storeCfg.SellValue > silverCoin)
            {//255_银币不够
                GameItemUtil.ShowSystemMessageByLanguage("public_33");
            }
        }
        else if (go.transform.parent.name == "gcb")
        {
            int goldCoin = mainPlayer.GetProperty<int>("GoldCoin", 0);
            StoreCfg storeCfg = ConfigManager.Get<StoreCfgLoader>().GetValue(GameConvert.IntConvert(go.name));
            if (storeCfg.SellValue > goldCoin)
            {//254_金币不够
                GameItemUtil.ShowSystemMessageByLanguage("public_34");
                PanelManager.OpenPanel<StorePanel>("StorePanel", UILAYER.NORMAL);
            }
        }
    }
    /// <summary>
    /// Ignores null and a repeat of the current robot. A robot that is not in the bag opens the buy
    /// popup instead. Otherwise it sends the bag-to-slot move, then updates curSelectRobotID,
    /// BodyID, the model and the slot icons locally before the server answers. The view-change
    /// callbacks refresh the slots again when the reply arrives.
    /// </summary>
    private void ChooseRobot(RobotCfg robotCfg)
    {
        if ((robotCfg == null) || (curSelectRobotID == robotCfg.ID))
        {
            return;
        }
        int index = GetRobotIndexByConfigID(robotCfg.ID);
        if (index == -1)
        {
            OpenBuyRobot(robotCfg);
            return;
        }
        EquipMainCfg equipMainCfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(robotCfg.ID);
        if (equipMainCfg == null)
        {
            Debug.LogError("EquipMainCfg 没有数据ID"+robotCfg.ID);
            return;
        }
        // The target slot comes from the robot's equip type.
        int Pos = GameItemUtil.GetIDforEquipType(equipMainCfg.EquipType);
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_MOVEITEM, (int)E_EQUIP_POS.EQUIPPOS_EQUIPBAGSTART, index, (int)E_VIEW_ID_DEF.VIEW_ID_EQUIP, Pos);
        curSelectRobotID = robotCfg.ID;
        mainPlayer.SetProperty("BodyID", curSelectRobotID);
        manifest.m_RobotModel.ChangeNetObjModel(mainPlayer, true);
        ShowBindWeapon((int)E_EQUIP_POS.EQUIPPOS_MELEEMACHINE);
        ShowBindWeapon((int)E_EQUIP_POS.EQUIPPOS_FLOATGUN);
        ShowBindWeapon((int)E_EQUIP_POS.EQUIPPOS_FLOAT);
    }
    /// <summary>
    /// Same bag scan as GetViewObjectIndex, returning the first matching slot from 1 to Capacity,
    /// or -1.
    /// </summary>
    private int GetRobotIndexByConfigID(int id)
    {
        for (int i = 1; i <= m_RobotView.Capacity; i++)
        {
            NetObject robot = m_RobotView.GetViewObject(i);
            if (robot != null && robot.ConfigID == id)
            {
                return i;
            }
        }
        return -1;
    }

    protected override void OnUpdate()
    { }
    /// <summary>
    /// UnRegister removes these same two handlers.
    /// </summary>
    protected override void Register()
    {
        m_Equip.RegisterViewChange(EquipViewChangeCallBack);
        m_RobotView.RegisterViewChange(EquipBagViewChangeCallBack);
    }
    protected override void UnRegister()
    {
        m_Equip.UnregisterViewChange(EquipViewChangeCallBack);
        m_RobotView.UnregisterViewChange(EquipBagViewChangeCallBack);
    }
    /// <summary>
    /// An Add on a weapon slot refreshes its icon. An Add on the robot slot pulls that robot's
    /// linked weapons from the bag. Any Add closes the buy popup. Remove and Move refresh weapon
    /// slots only, and other change types are ignored.
    /// </summary>
    private void EquipViewChangeCallBack(NetView view, NetViewChangeTypes changeType, int index0, int index1, NetObject value)
    {
        switch (changeType)
        {
            case NetViewChangeTypes.Add:
                {
                    //绑定武器
                    if ((index0 == (int)E_EQUIP_POS.EQUIPPOS_MELEEMACHINE)
                        || (index0 == (int)E_EQUIP_POS.EQUIPPOS_FLOATGUN)
                        || (index0 == (int)E_EQUIP_POS.EQUIPPOS_FLOAT))
                    {
                        ShowBindWeapon(index0);
                    }
                    if (index0 == (int)E_EQUIP_POS.EQUIPPOS_ROBOT)
                    {
                        // index0 is the equip slot. value is read without a null check on Add.
                        InstallBindWeapon(value.ConfigID);
                    }
                    SetActive(manifest.buyRobot.gameObject, false);
                }
                break;
            case NetViewChangeTypes.Remove:
            case NetViewChangeTypes.Move:
                {
                    //绑定武器
                    if ((index0 == (int)E_EQUIP_POS.EQUIPPOS_MELEEMACHINE)
                        || (index0 == (int)E_EQUIP_POS.EQUIPPOS_FLOATGUN)
                        || (index0 == (int)E_EQUIP_POS.EQUIPPOS_FLOAT))
                    {
                        ShowBindWeapon(index0);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Only Add is handled. A robot arriving in the bag hides the buy button of its recorded cell,
    /// and the popup closes. An item that is the current robot's linked weapon, such as a weapon
    /// just bought, is then moved into its slot.
    /// </summary>
    private void EquipBagViewChangeCallBack(NetView view, NetViewChangeTypes changeType, int index0, int index1, NetObject value)
    {
        switch (changeType)
        {
            case NetViewChangeTypes.Add:
                {
                    int ID = value.ConfigID;
                    EquipMainCfg equip = ConfigManager.Get<EquipMainCfgLoader>().GetValue(ID);
                    if (equip != null && equip.EquipType == "RobotType")
                    {
                        if (IDToRobotCell.ContainsKey(ID))
                        {
                            IDToRobotCell[ID].cellmanifest.buy.gameObject.SetActive(false);
                        }
                    }
                    SetActive(manifest.buyRobot.gameObject, false);
                    store_robot_info SRCfg = ConfigManager.Get<StoreRobotCfgLoader>().GetValue(curSelectRobotID);
                    if (SRCfg != null)
                    {
                        InstallBindWeaponID(ID, SRCfg);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Closes the buy popup without other changes.
    /// </summary>
    public void BuyRootControl(EventTriggerType type, GameObject go)
    {
        SetActive(manifest.buyRobot.gameObject, false);
    }
    protected override void Destroy()
    { }
}
