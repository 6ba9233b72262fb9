/*
 * Runs the in-match HUD for the main player: own and teammate health bars, weapon slots with ammo
 * text, a healing and food item picker, a kill feed, a players-left count, a start countdown, and
 * the attack, reload and target buttons. Init reads the main player, the equip and surplus bag
 * views and the widgets, and Register needs all of these. OnStart sets `scene`, which UnRegister
 * needs. Server messages, view changes and property or record changes then update shared state.
 * That state is `WeaponTextDic` for ammo labels, `medicineListS` with `curSelectNetObj` for the
 * item picker, and `PlayerRguidS` with `RGuidToIndex` for teammate slots.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;
using System.Linq;
using XLua;

/// <summary>
/// XLua's Hotfix attribute marks this class so its methods can be patched from Lua; the Stateless
/// flag is passed as given.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class DualTouchPanel : UIBase
{
    #region Redraw
    /// <summary>
    /// Roots of the solo and team health layouts; SetSelfOrTeam shows exactly one of them.
    /// </summary>
    Transform selfHpObj;
    Transform teamHpObj;
    public Slider hpSlider;
    public Text hpValueText;
    public Text roleNameText;

    //组队血量
    [HideInInspector]
    public Slider hpSliderTeam;
    [HideInInspector]
    public Text hpValueTextTeam;
    [HideInInspector]
    public Text roleNameTextTeam;

    /// <summary>
    /// Three teammate slots, filled by InitPlayer from the children player1..player3 of teamTrans.
    /// A teammate's slot is its position in PlayerRguidS.
    /// </summary>
    public Slider[] playerSlider = new Slider[3];
    public Text[] playerHpValueText = new Text[3];
    public Text[] playerNameText = new Text[3];
    public SImage[] playerPhoto = new SImage[3];
    public SImage[] playerIcon = new SImage[3];
    public Transform teamTrans;

    /// <summary>
    /// Main player's network object, set in Init; HP, team_rec, equip_info_rec and ActiveWeapon
    /// reads all go through it.
    /// </summary>
    NetObject m_player;
    public SkillOperationBase curskillOperation;
    JoyStickDirectionCtr joyStickDirectionCtr;

    [HideInInspector]
    public float range;
    [SerializeField]
    private DualText dualText;

    /// <summary>
    /// Resolves the health widgets by child path; called from Init. teamTrans must be assigned
    /// before the loop because every teammate slot is looked up under it.
    /// </summary>
    void InitPlayer()
    {
        selfHpObj = GetTargetComponent<Transform>("selfhp");
        teamHpObj = GetTargetComponent<Transform>("teamhp");

        hpSlider = GetTargetComponent<Slider>("selfhp/hp");
        hpValueText = GetTargetComponent<Text>("selfhp/hp/hp_value");
        roleNameText = GetTargetComponent<Text>("selfhp/name");

        hpSliderTeam = GetTargetComponent<Slider>("teamhp/selfhp/hp");
        hpValueTextTeam = GetTargetComponent<Text>("teamhp/selfhp/hp/hp_value");
        roleNameTextTeam = GetTargetComponent<Text>("teamhp/selfhp/name");

        teamTrans = GetTargetComponent<Transform>("teamhp");

        // Slot i maps to child "player" + (i + 1), so slot 0 reads player1/hp, player1/name,
        // player1/icon and the SImage on player1 itself.
        for (int i = 0; i < playerSlider.Length; i++)
        {
            playerSlider[i] = teamTrans.FindChild("player" + (i + 1) + "/hp").GetComponent<Slider>();
            playerHpValueText[i] = teamTrans.FindChild("player" + (i + 1) + "/hp/hp_value").GetComponent<Text>();
            playerNameText[i] = teamTrans.FindChild("player" + (i + 1) + "/name").GetComponent<Text>();
            playerPhoto[i] = teamTrans.FindChild("player" + (i + 1)).GetComponent<SImage>();

            playerIcon[i] = teamTrans.FindChild("player" + (i + 1) + "/icon").GetComponent<SImage>();
        }
    }

    /// <summary>
    /// Any row in team_rec switches to the team layout; an empty record shows the solo layout.
    /// </summary>
    void SetSelfOrTeam()
    {
        int teamCount = m_player.GetRecordRowNum("team_rec");
        if (teamCount > 0) //说明有组队信息数据
        {
            SetActive(selfHpObj.gameObject, false);
            SetActive(teamHpObj.gameObject, true);
        }
        else
        {
            SetActive(selfHpObj.gameObject, true);
            SetActive(teamHpObj.gameObject, false);
        }
    }

    /// <summary>
    /// Computes effective max HP from six properties and fills both self bars with the HP ratio and
    /// an "hp/max" text.
    /// </summary>
    void SetHpInfo()
    {
        double hp = m_player.GetProperty<long>("HP", 0);

        double maxHp = m_player.GetProperty<long>("MaxHP", 0);
        double maxHpAdd = m_player.GetProperty<long>("MaxHPAdd", 0);
        float maxHpMul = m_player.GetProperty<float>("MaxHPMul", 0);

        float totalMaxHpMul = m_player.GetProperty<float>("TotalMaxHPMul", 0);
        double totalMaxHpAdd = m_player.GetProperty<long>("TotalMaxHPAdd", 0);
        // Example: MaxHP 1000, MaxHPAdd 200, MaxHPMul 0.1, TotalMaxHPAdd 50, TotalMaxHPMul 0.2
        // gives ((1000+200)*1.1+50)*1.2 = 1644; the cast to long drops any fraction.
        maxHp = (long)(((maxHp + maxHpAdd) * (1 + maxHpMul) + totalMaxHpAdd) * (1 + totalMaxHpMul));

        SetSlider(hpSlider, GameConvert.FloatConvert(hp / maxHp));
        SetText(hpValueText, string.Format("{0}/{1}", hp, maxHp));

        SetSlider(hpSliderTeam, GameConvert.FloatConvert(hp / maxHp));
        SetText(hpValueTextTeam, string.Format("{0}/{1}", hp, maxHp));
    }

    /// <summary>
    /// Own RGuid, used to skip the player's own row in team_rec; mainPlayerName is matched against
    /// the killer in kill messages.
    /// </summary>
    private long playerRguid;
    private string mainPlayerName;
    /// <summary>
    /// Teammate RGuid to a two-int array: element 0 is the slot index and element 1 is a dead flag
    /// (1 = dead). SetPlayerHPInfo rebuilds it from scratch, which also resets every dead flag.
    /// </summary>
    Dictionary<long, int[]> RGuidToIndex = new Dictionary<long, int[]>();
    /// <summary>
    /// Fills each teammate slot from team_rec. It relies on PlayerRguidS, so SetActivePlayerHPInfo
    /// must run first, as OnStart and TeamHPRecordChangeCallBack both do.
    /// </summary>
    void SetPlayerHPInfo()
    {
        int teamCount = m_player.GetRecordRowNum("team_rec");
        RGuidToIndex.Clear();
        for (int i = 0; i < teamCount; i++)
        {
            long RGuid = GameConvert.LongConvert(m_player.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_RGUID), 0);
            if (RGuid == playerRguid)
            {
                continue;
            }

            // GetIndex gives the RGuid's position in PlayerRguidS; a row that
            // SetActivePlayerHPInfo did not list gets no slot and is skipped.
            int index = GetIndex(RGuid);
            if (index == -1)
            {
                continue;
            }
            float hpMax = GameConvert.FloatConvert(m_player.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_MAX_HP), 0);
            float hpCur = GameConvert.FloatConvert(m_player.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_CUR_HP), 0);

            int faceId = GameConvert.IntConvert(m_player.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_PHOTO), 0);

            // Dictionary.Add throws on a repeated key, so team_rec is expected to hold each RGuid
            // once.
            RGuidToIndex.Add(RGuid, new int[2] { index, 0 });
            SetSlider(playerSlider[index], hpCur / hpMax);
            SetText(playerHpValueText[index], hpCur + "/" + hpMax);
            string playerName = GameConvert.StringConvert(m_player.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_NAME));
            SetText(playerNameText[index], playerName);

            FaceCfg cfg = ConfigManager.Get<FaceCfgLoader>().GetConfig(faceId);
            if (cfg != null)
            {
                SetPhoto(playerPhoto[index], cfg.Photo);
            }

            // The icon name comes from the slot: slot 0 uses "player_02" and slot 2 uses
            // "player_04".
            SetPhoto(playerIcon[index], string.Format("player_0{0}", index + 2));
        }
    }

    /// <summary>
    /// Updates one teammate slot after an HP change; RGuids without a slot are ignored. A slot
    /// flagged dead shows 0 whatever HP arrives. Values are truncated for text, so 350.7 of 1000
    /// reads "350/1000".
    /// </summary>
    void RefreshPlayerHPInfo(long Rguid, float HP, float MaxHP)
    {
        if (RGuidToIndex.ContainsKey(Rguid))
        {
            int index = RGuidToIndex[Rguid][0];
            int state = RGuidToIndex[Rguid][1];
            if (state == 1)  //头像对应的玩家血量为0
            {
                HP = 0;
            }
            SetSlider(playerSlider[index], HP / MaxHP);
            SetText(playerHpValueText[index], (int)HP + "/" + (int)MaxHP);
        }
    }

    /// <summary>
    /// Teammate RGuids in team_rec row order, with the player's own row left out; list position
    /// equals slot index.
    /// </summary>
    List<long> PlayerRguidS = new List<long>();
    /// <summary>
    /// Hides all three slot roots, rebuilds PlayerRguidS, then shows the first N slots for N
    /// teammates. Because each listed RGuid needs a slot, at most three rows besides the player's
    /// own can be shown.
    /// </summary>
    void SetActivePlayerHPInfo()
    {
        PlayerRguidS.Clear();
        for (int i = 0; i < playerPhoto.Length; i++)
        {
            SetActive(playerPhoto[i].gameObject, false);
        }

        int teamCount = m_player.GetRecordRowNum("team_rec");
        for (int i = 0; i < teamCount; i++)
        {
            long RGuid = GameConvert.LongConvert(m_player.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_RGUID), 0);
            if (RGuid == playerRguid)
            {
                continue;
            }
            PlayerRguidS.Add(RGuid);
        }
        for (int i = 0; i < PlayerRguidS.Count; i++)
        {
            SetActive(playerPhoto[i].gameObject, true);
        }
    }

    String curSkillID;
    /// <summary>
    /// Every assignment goes through GetTargetAttackType, which copies the skill's TargetAttackType
    /// onto the main player; writing curSkillID directly would skip that.
    /// </summary>
    string CurSkillID
    {
        get { return curSkillID; }
        set
        {
            curSkillID = value;
            GetTargetAttackType();
        }
    }

    #endregion
    #region 武器切换

    /// <summary>
    /// Marks whether the active weapon counts as loaded. WeaponBulletPub reloads only while it is
    /// false; WeaponBullet sets it true, and an empty magazine seen in EquipPropertyChangeCallBack
    /// or WeaponSelectTextshow sets it false.
    /// </summary>
    private bool IsHaveButllet = false;
    /// <summary>
    /// Slot objects: indices 0..3 are WeaponPad/w1..w4 and index 4 is "bomb". WeaponSelect holds
    /// the highlights of w1..w4, and WeaponSelectText holds the reload labels of w1..w3 only.
    /// </summary>
    GameObject[] WeaponGoS = new GameObject[5];
    GameObject[] WeaponSelect = new GameObject[4];
    Text[] WeaponSelectText = new Text[3];
    /// <summary>
    /// Equipped ammo-using weapon object to its ammo Text; entries are added in Register and on
    /// equip Add, and removed on equip Remove.
    /// </summary>
    Dictionary<NetObject, Text> WeaponTextDic = new Dictionary<NetObject, Text>();
    /// <summary>
    /// Kill-feed lines, oldest first, capped at MessageCount by KIllPlayerMessage.
    /// </summary>
    List<String> PKMessageArray = new List<string>();

    [HideInInspector]
    public int playerRankPoint { get; set; }//玩家当前积分

    [HideInInspector]
    public int curGainRank { get; set; }//玩家当前段位
    [HideInInspector]
    public int pubgPoint { get; set; }//玩家当前积分

    [HideInInspector]
    public int curMaxPoint { get; set; }//玩家当前段位增幅积分

    #endregion

    #region enum Define



    /// <summary>
    /// Values of the scene's ProgressType property: seedTime (1) shows the countdown and fightTime
    /// (2) shows the kill count.
    /// </summary>
    enum ProgressType
    {
        seedTime = 1,
        fightTime
    }

    #endregion
    #region 试炼文本

    Text peopleNum;
    Text countDown;
    Text killPeople;
    /// <summary>
    /// Countdown inputs: startTime comes from the scene, CounDownTime from GetSceneRuleCfg, and
    /// RefreshCountDown combines them with server time.
    /// </summary>
    long startTime;
    bool isSeedTime = false;
    int killPeopleNum = 0;
    long CounDownTime;
    #endregion 

    #region Other
    
    NetObject scene;
    string bombID;
    int peoNum;
    int robotNum;
    /// <summary>
    /// Latest SilverCoin change (new minus old), passed to the win or lose panel.
    /// </summary>
    int changeValue;
    long currentTime;
    /// <summary>
    /// Position reached in the sorted enemy list while TargetSelect cycles through it;
    /// selectClickTime is the time of the last tap.
    /// </summary>
    int index;
    float selectClickTime;
    #endregion
    #region 武器配置表信息
    NetView m_equipView;
    NetView m_surplusView;
    /// <summary>
    /// m_isFirst makes RefreshWeapon select and reload the first equipped non-bomb slot only once;
    /// m_isFirstEqu makes ChangeWeapon reload on the first switch to slot 1 or 2 only once.
    /// </summary>
    bool m_isFirst = true;
    bool m_isFirstEqu = true;
    #endregion
    #region 补血界面
    LoopVerticalScrollView PKMessageVerticalScrollView;
    const int MessageCount = 5;

    //保存血瓶的数量
    private List<NetObject> medicineListS = new List<NetObject>();
    LoopVerticalScrollView m_verticalScrollView;
    /// <summary>
    /// The item shown on triggerButton and used by CliclUseItem. It is kept out of medicineListS,
    /// which holds only the other pickable items.
    /// </summary>
    NetObject curSelectNetObj;
    Text selectItemName;
    public SImage triggerButton;
    public Transform menuButton;
    public Transform skillPanel;
    /// <summary>
    /// Buffer reused for teammate positions; Vector3 is a struct, so each map call receives its own
    /// copy.
    /// </summary>
    private Vector3 temporaryVec = Vector3.zero;
    #endregion


    #region 技能操作状态

    private void OpenSkillPanel(bool isShow)
    {
        if (isShow)
        {
            SetActive(skillPanel.gameObject, true);

        }
        else
        {
            SetActive(skillPanel.gameObject, false);
        }
    }

    /// <summary>
    /// 点击补血或道具的显示
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    private void ItemShowHandler(LoopViewPoolCell item, int index)
    {
        // Render callback of m_verticalScrollView. The index points into medicineListS, and an
        // amount under 1 leaves the count blank.
        ItenSkillCell itenSkillcell = item as ItenSkillCell;
        itenSkillcell.Reset();
        NetObject viewObject = medicineListS[index];

        int Num = viewObject.GetProperty<int>("Amount", 0);
        SetText(itenSkillcell.cellmanifest.medicineNum, Num < 1 ? string.Empty : Num.ToString());

        string itempath = viewObject.GetProperty<string>("Photo", null);
        SetPhoto(itenSkillcell.cellmanifest.medicinePhoto, itempath);

            TriggerListener eventListener = itenSkillcell.GetComponent<TriggerListener>();
            if (eventListener != null)
            {
                // The click handler captures this row's object, so tapping the cell hands it to
                // ClickItem and makes it the selected item.
                SetButton(eventListener, EventTriggerType.PointerClick, delegate (EventTriggerType arg0, GameObject arg1)
                {
                    ClickItem(viewObject);
                });
            }
    }

    /// <summary>
    /// Shows the item on the trigger button. The label is m_surplusView.CountViewObjectConfigID for
    /// the item's ConfigID, not its Amount property.
    /// </summary>
    private void SetTriggerButton(NetObject obj)
    {
        SetActive(triggerButton.gameObject, true);
        string itempath = obj.GetProperty<string>("Photo", null);
        SetPhoto(triggerButton, itempath);
        selectItemName.text = m_surplusView.CountViewObjectConfigID(obj.ConfigID).ToString();
    }

    //获得背包中第一个补血或道具物品
    private NetObject GetFirstMedicine()
    {
        // Scans bag slots 1..Capacity in order and returns the first Electuary or FoodRecipe
        // object. It returns null when the view is missing or holds none.
        if (m_surplusView == null)
        {
            return null;
        }
        for (int i = 1; i <= m_surplusView.Capacity; i++)
        {
            NetObject obj = m_surplusView.GetViewObject(i);
            if (obj == null)
            {
                continue;
            }

            int netObjType = obj.GetProperty<int>("Type", 0);
            if (netObjType == (int)ItemMainType.Electuary || netObjType == (int)ItemMainType.FoodRecipe)
            {
                return obj;
            }
        }
        return null;
    }

    /// <summary>
    /// Only Amount changes on healing or food items matter. The trigger label refreshes when the
    /// changed item is the selected one, and the list is always re-rendered.
    /// </summary>
    void PropChangeCallBack(NetObject netObj, string propName, object oldVal, object newVal)
    {
        int netObjType = netObj.GetProperty<int>("Type", 0);
        if (netObjType != (int)ItemMainType.Electuary && netObjType != (int)ItemMainType.FoodRecipe)
        {
            return;
        }

        switch (propName)
        {
            case "Amount":
                if (netObj == curSelectNetObj)
                {
                    SetTriggerButton(netObj);
                }
                m_verticalScrollView.Resume(medicineListS.Count, 0);
                break;
        }
    }

    /// <summary>
    /// BagIsHaveOBJ runs before any filtering, so the item skill panel tracks every bag change,
    /// including ones with a null value or other item types.
    /// </summary>
    void NetViewChangeCallback(NetView view, NetViewChangeTypes changeType, int index0, int index1, NetObject value)
    {
        BagIsHaveOBJ();

        if (value == null)
        {
            return;
        }

        int netObjType = value.GetProperty<int>("Type", 0);
        if (netObjType != (int)ItemMainType.Electuary && netObjType != (int)ItemMainType.FoodRecipe)
        {
            return;
        }

        switch (changeType)
        {
            // New healing or food item: its Amount listener is registered. If the trigger button
            // is hidden the item becomes the selection; otherwise it joins medicineListS.
            case NetViewChangeTypes.Add:
                value.RegisterPropertyChange(PropChangeCallBack);

                if (!triggerButton.gameObject.activeSelf)
                {
                    curSelectNetObj = value;
                    SetTriggerButton(value);
                    SetActive(triggerButton.gameObject, true);
                }
                else
                {
                    medicineListS.Add(value);
                }

                // The menu button appears only when at least one item besides the selection can be
                // picked.
                bool IsExit = medicineListS.Count > 0;
                SetActive(menuButton.gameObject, IsExit);

                if (!IsExit)
                {
                    SetActive(m_verticalScrollView.gameObject, false);
                }
                else
                {
                    // While the list is open, only the new last cell is drawn if GetRect returns
                    // its rect; when GetRect returns null, the whole list is rebuilt instead.
                    if (m_verticalScrollView.gameObject.activeInHierarchy)
                    {
                        RectTransform temp = m_verticalScrollView.GetRect(medicineListS.Count - 1);
                        if (temp != null)
                        {
                            ItemShowHandler(temp.GetComponent<LoopViewPoolCell>(), medicineListS.Count - 1);
                        }
                        else
                        {
                            m_verticalScrollView.Resume(medicineListS.Count, 0);
                        }
                    }
                }
                break;
            case NetViewChangeTypes.Remove:
                // When the selected item is removed, the first healing or food item still in the
                // bag takes its place, or the whole item UI is hidden when none is left. A listed
                // item that is removed leaves the list.
                if (curSelectNetObj == value)
                {
                    NetObject tempTrigerObj = GetFirstMedicine();

                    if (tempTrigerObj == null)
                    {
                        SetActive(menuButton.gameObject, false);
                        triggerButton.gameObject.SetActive(false);
                        SetActive(m_verticalScrollView.gameObject, false);
                        medicineListS.Clear();
                    }
                    else
                    {
                        curSelectNetObj = tempTrigerObj;
                        SetTriggerButton(curSelectNetObj);
                        // Finds where the replacement sits in medicineListS so the same row can be
                        // removed from the scroll view; the loop keeps the last match.
                        int medicineIndex = -1;
                        for (int i = 0; i < medicineListS.Count; i++)
                        {
                            if (medicineListS[i] == tempTrigerObj)
                            {
                                medicineIndex = i;
                            }
                        }
                        medicineListS.Remove(tempTrigerObj);
                        if (medicineIndex == -1)
                        {
                            Debug.LogError("medicineIndex = -1");
                        }

                        IsExit = medicineListS.Count > 0;
                        SetActive(menuButton.gameObject, IsExit);
                        if (!IsExit)
                        {
                            SetActive(m_verticalScrollView.gameObject, false);
                            return;
                        }
                        else
                        {
                            m_verticalScrollView.Remove(medicineIndex);
                        }
                    }
                }
                else if (medicineListS.Remove(value))
                {
                    // This runs only when List.Remove found the item; removals of items that were
                    // never listed change nothing here.
                    IsExit = medicineListS.Count > 0;
                    SetActive(menuButton.gameObject, IsExit);
                    if (!IsExit)
                    {
                        SetActive(m_verticalScrollView.gameObject, false);
                    }
                    m_verticalScrollView.Resume(medicineListS.Count, 0);
                }
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Counts healing and food items in the surplus bag and shows the item skill panel only when
    /// there is at least one. It reads m_surplusView without a null check, and its callers run only
    /// when the view exists.
    /// </summary>
    void BagIsHaveOBJ()
    {
        int itemCount = 0;
        for (int i = 1; i <= m_surplusView.Capacity; i++)
        {
            NetObject viewObject = m_surplusView.GetViewObject(i);
            if (viewObject != null)
            {
                int netObjType = viewObject.GetProperty<int>("Type", 0);
                if (netObjType == (int)ItemMainType.Electuary || netObjType == (int)ItemMainType.FoodRecipe)
                {
                    itemCount++;
            }
            }
        }

        if (itemCount > 0)
        {
            OpenSkillPanel(true);
        }
        else
        {
            OpenSkillPanel(false);
        }
    }

    /// <summary>
    /// Toggles the item list. Before opening it sets totalCount to 0 and calls Resume with the
    /// list's current size, the same pair Init uses when setting the view up.
    /// </summary>
    public void CliclMenuButton(EventTriggerType type, GameObject go)
    {
        if (m_verticalScrollView.gameObject.activeSelf)
        {
            SetActive(m_verticalScrollView.gameObject, false);
        }
        else
        {
            m_verticalScrollView.totalCount = 0;
            m_verticalScrollView.Resume(medicineListS.Count, 0);
            SetActive(m_verticalScrollView.gameObject, true);
        }
    }
    
    /// <summary>
    /// 切换UI显示设置
    /// </summary>
    /// <param name="go"></param>
    public void ClickItem(NetObject go)
    {
        // Swaps the selection. Example: with selection A and list [B, C], tapping C leaves the
        // list [B, A] and makes C the selection. If the tapped item was not listed, "noDelect" is
        // logged.
        medicineListS.Add(curSelectNetObj);

        bool isExit = medicineListS.Remove(go);
        if (!isExit)
        {
            Debug.Log("noDelect");
        }

        curSelectNetObj = go;

        if (curSelectNetObj == null)
        {
            return;
        }
        SetTriggerButton(curSelectNetObj);
        SetActive(m_verticalScrollView.gameObject, false);
    }

    /// <summary>
    /// Uses the selected item through its PubgItemSkillCfg skill. Nothing is sent when the item has
    /// no such config, the player is dead, or the current skill cannot be interrupted. The skill
    /// goes out with the player's facing and position.
    /// </summary>
    public void CliclUseItem(EventTriggerType type, GameObject go)
    {
        // 检查物品配置
        PubgItemSkillCfg itemSkillCfg = ConfigManager.Get<PubgItemSkillCfgLoader>().GetValue(curSelectNetObj.ConfigID);
        if (itemSkillCfg == null)
        {
            return;
        }

        int playerDead = GameConvert.IntConvert(NetObjectManager.MainPlayer.GetProperty<byte>("Dead", 0));
        if (playerDead > 0)
        {
            return;
        }

        if (EntityManager.MainPlayer.CanBreakCurrentSkill() == false)
        {
            return;
        }

        Vector3 curPos = EntityManager.MainPlayer.Position;
        int SkillId = itemSkillCfg.SkillID;
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USE_SKILL, SkillId, EntityManager.MainPlayer.Orient, curPos.x, curPos.y, curPos.z);
    }
    #endregion

    #region 初始化
    /// <summary>
    /// Reads player identity, rank and points, resolves widgets, and fetches the equip and surplus
    /// bag views. Register and OnStart both depend on what it sets.
    /// </summary>
    protected override void Init()
    {
        //进入对战场景，获得当前玩家的积分和段位信息、
        m_player = EntityManager.MainPlayer.NetObject;
        playerRguid = m_player.GetProperty<long>("RGuid", 0);
        mainPlayerName = m_player.GetProperty<string>("Name", null);
        curGainRank = m_player.GetProperty<int>("PubgRank", 0);
        pubgPoint = m_player.GetProperty<int>("PubgPoint", 0);
        // The points needed for the current rank come from the GradePointCfg row keyed by
        // PubgRank.
        curMaxPoint = ConfigManager.Get<GradePointCfgLoader>().GetValue(curGainRank).NGPoint;
        
        joyStickDirectionCtr = GetTargetComponent<JoyStickDirectionCtr>("JoyStickTwo/range");
        peopleNum = GetTargetComponent<Text>("BattleNumInfo/left/num");
        countDown = GetTargetComponent<Text>("CountDown/GameObject/num");
        killPeople = GetTargetComponent<Text>("BattleNumInfo/kill/num");

        PKMessageVerticalScrollView = GetTargetComponent<LoopVerticalScrollView>("PKMessage");
        PKMessageVerticalScrollView.totalCount = 0;
        PKMessageVerticalScrollView.ItemShowHandler = PKMessageShow;

        #region 武器相关
        m_equipView = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP);
        m_surplusView = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG);

        // Trace: i = 0..2 fill slot, highlight and reload label for w1..w3. i = 3 fills w4 and its
        // highlight but gets no reload label. i = 4 first reads w5, which is then replaced by
        // "bomb".
        for (int i = 0; i < WeaponGoS.Length; i++)
        {
            WeaponGoS[i] = GetTargetGameObject("WeaponPad/w" + (i + 1));
            if (i != WeaponGoS.Length - 1)
            {
                WeaponSelect[i] = GetTargetGameObject("WeaponPad/w" + (i + 1) + "/select");
                if (i != WeaponSelect.Length - 1)
                {
                    WeaponSelectText[i] = GetTargetComponent<Text>("WeaponPad/w" + (i + 1) + "/reload");
                }
            }
        }
        WeaponGoS[WeaponGoS.Length - 1] = GetTargetGameObject("bomb");

        for (int i = 0; i < WeaponSelectText.Length; i++)
        {
            SetText(WeaponSelectText[i], GameItemUtil.GetLanguage("dtp_reload"));
        }
        #endregion

        InitPlayer();
        // Requests server time early; RefreshCountDown later reads it through GetServerTime.
        ServerTimeManager.QueryServerTime();

        #region 补血界面
        m_verticalScrollView = GetTargetComponent<LoopVerticalScrollView>("ItemSkill/VerticalScrollView");
        selectItemName = GetTargetComponent<Text>("ItemSkill/TriggerButton/DeselectLabel");

        m_verticalScrollView.totalCount = 0;
        m_verticalScrollView.ItemShowHandler = ItemShowHandler;

        #endregion
    }

    /// <summary>
    /// Syncs the five slots with equip slots 1..5. Empty slots are hidden. The slot whose weapon
    /// skill equals CurSkillID is highlighted, but never the bomb slot. Slot 5 sets bombID and
    /// shows the count and photo of type 5060 bag items. Other slots show the weapon picture, and
    /// the first of them triggers a one-time switch, reload, highlight and skill refresh.
    /// </summary>
    void RefreshWeapon()
    {
        for (int i = 0; i < WeaponGoS.Length; i++)
        {
            NetObject obj = m_equipView.GetViewObject(i + 1);

            if (obj == null)
            {
                SetActive(WeaponGoS[i], false);
                continue;
            }

            WeaponSkillCfg configObj = ConfigManager.Get<WeaponSkillLoader>().GetValue(obj.ConfigID);
            if (configObj.Skill == CurSkillID && i != 4)
            {
                SetActive(WeaponSelect[i], true);
                // Only slots 1..3 have reload labels, so i = 3 skips that step.
                if (i != WeaponGoS.Length - 2)
                {
                    SetActive(WeaponSelectText[i].gameObject, true);
                }
            }

            string itemPath = obj.GetProperty<string>("Picture", null);
            if (i == WeaponGoS.Length - 1)
            {
                bombID = configObj.Skill;

                for (int j = 1; j <= m_surplusView.Capacity; j++)
                {
                    NetObject Tobj = m_surplusView.GetViewObject(j);
                    if (Tobj == null)
                    {
                        continue;
                    }
                    int nettype = Tobj.GetProperty<int>("Type", 0);
                    // When several type 5060 objects are in the bag, each overwrites the bomb text
                    // and photo, so the last one found remains.
                    if (nettype == 5060)
                    {
                        int Num = Tobj.GetProperty<int>("Amount", 0);
                        string itempath = Tobj.GetProperty<string>("Photo", null);
                        SetText(WeaponGoS[i].transform.Find("Image/Text"), Num);
                        SetPhoto(WeaponGoS[i].transform.Find("Image").GetComponent<SImage>(), itempath);
                    }
                }
            }
            else
            {

                Transform weaponT = WeaponGoS[i].transform.Find("Weapon_" + (i + 1));
                if (weaponT != null)
                {
                    SetActive(weaponT.gameObject, true);
                    SetPhoto(weaponT.GetComponent<SImage>(), itemPath);
                }
                if (m_isFirst)
                {
                    NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CHANGE_WEAPONE, i + 1);
                    WeaponBullet(obj);

                    WeaponSelectTrue(i + 1);
                    GetSkillID(i + 1);

                    m_isFirst = false;
                }
            }
            SetActive(WeaponGoS[i], true);
        }
    }

    #endregion

    /// <summary>
    /// Sets names, people count, countdown visibility, the current skill and the health layouts. It
    /// registers the scene listener that UnRegister later removes, so it must run before
    /// UnRegister.
    /// </summary>
    protected override void OnStart()
    {
        GetLanguageText();
        string name = m_player.GetProperty<string>("Name", null);
        SetText(roleNameText, name);
        SetText(roleNameTextTeam, name);

        scene = NetObjectManager.Scene;
        peoNum = scene.GetProperty<int>("PlayerCount", 0);
        robotNum = scene.GetProperty<int>("AINPCCount", 0);
        // The players-left figure is human players plus AI NPCs; PropertyCallback keeps both parts
        // and re-adds them on each change.
        RefreshPeopleNum(peoNum + robotNum);
        scene.RegisterPropertyChange(PropertyCallback);

        startTime = scene.GetProperty<long>("StartTime", 0);
        RefreshProgressType(-1);

        GetSkillID();
        if (!string.IsNullOrEmpty(CurSkillID))
        {
            OnSetSkillOperation(GameConvert.IntConvert(CurSkillID));
        }

        // SetActivePlayerHPInfo must come before SetPlayerHPInfo because slot indices come from
        // the list it builds.
        SetSelfOrTeam();
        SetHpInfo();
        SetActivePlayerHPInfo();
        SetPlayerHPInfo();
        SetActive(skillPanel.gameObject, false);
        // The joystick's reload click goes to WeaponBulletPub, which reloads only while
        // IsHaveButllet is false.
        joyStickDirectionCtr.OnClickWeaponBullet += WeaponBulletPub;
    }

    protected override void GetLanguageText()
    {
        SetText(dualText.setText, GetLanguageText("dtp_setting"));
        SetText(dualText.countTitleText, GetLanguageText("dtp_time"));
        SetText(dualText.killText, GetLanguageText("dtp_killnumber"));
        SetText(dualText.leftText, GetLanguageText("dtp_leftnumber"));
        SetText(dualText.cancelText, GetLanguageText("dtp_cancel"));
        SetText(dualText.exitText, GetLanguageText("dtp_exit"));
    }

    /// <summary>
    /// Kill-feed render callback; index points into PKMessageArray.
    /// </summary>
    void PKMessageShow(LoopViewPoolCell item, int index)
    {
        PKMessageCell pKMessageCell = item as PKMessageCell;
        pKMessageCell.Reset();
        SetText(pKMessageCell.cellmanifest.PKMessaheContent, PKMessageArray[index]);
    }

    /// <summary>
    /// Reads max_time from the first op_await_player rule under rule 999001 into CounDownTime. If
    /// the rule or child is missing, CounDownTime keeps its previous value.
    /// </summary>
    void GetSceneRuleCfg()
    {
        RuleCfg rulecfg = ConfigManager.Get<RuleConfigCfgLoader>().GetRuleCfgByID(999001);
     
        if (rulecfg!=null)
        {
            List<RuleCfg> playerlist = rulecfg.RecursiveFindChildByExecute("op_await_player");

            if (playerlist.Count > 0)
            {
                RuleCfg playerRuleCfg = playerlist[0];//等待试炼的倒计时读这个属性
                CounDownTime = GameConvert.LongConvert(playerRuleCfg.GetProp("max_time"), 0);//获得开局等待的时长
          }
        }
    }


    /// <summary>
    /// Linear search of PlayerRguidS; returns the teammate's slot, or -1 if it is not listed.
    /// </summary>
    int GetIndex(long rguid)
    {
        for (int i = 0; i < PlayerRguidS.Count; i++)
        {
            if (rguid == PlayerRguidS[i])
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The rank is the third value of the message (index 2). The lose panel opens after the same
    /// delay as the win panel.
    /// </summary>
    void CommandCloneAdvanced(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        int rankNum = varList.ReadInt32(2);

        StartCoroutine(delayLostStart(rankNum));
    }

    void CloneEndCallBack(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        StartCoroutine(delayStart());
    }

    /// <summary>
    /// After four seconds it reuses an open FightLostPanel or opens one. killPeopleNum is read
    /// after the wait, so kills arriving during the delay are included.
    /// </summary>
    IEnumerator delayLostStart(int rankNum)
    {
        yield return new WaitForSeconds(4);
        int killNum = killPeopleNum;
        FightLostPanel fightLostPanel = PanelManager.GetPanel<FightLostPanel>("FightLostPanel");
        if (fightLostPanel == null)
        {
            fightLostPanel = PanelManager.OpenPanel<FightLostPanel>("FightLostPanel", UILAYER.NORMAL);
        }
        fightLostPanel.InitPanel(killNum, rankNum, changeValue);
    }

    /// <summary>
    /// Win-side counterpart of delayLostStart; it passes kills and the last SilverCoin change, with
    /// no rank.
    /// </summary>
    IEnumerator delayStart()
    {
        yield return new WaitForSeconds(4);
        int killNum = killPeopleNum;
        FightWinPanel fightWinPanel = PanelManager.GetPanel<FightWinPanel>("FightWinPanel");
        if (fightWinPanel == null)
        {
            fightWinPanel = PanelManager.OpenPanel<FightWinPanel>("FightWinPanel", UILAYER.NORMAL);
        }
        fightWinPanel.InitPanel(killNum, changeValue);
    }

    /// <summary>
    /// 物品背包的数据属性变化后的回调
    /// </summary>
    /// <param name="netObj"></param>
    /// <param name="propName"></param>
    /// <param name="oldVal"></param>
    /// <param name="newVal"></param>
    public void SurplusItemPropertyChangeCallBack(NetObject netObj, string propName, object oldVal, object newVal)
    {
        // Listeners are attached only to type 5050 and 5060 bag items. An Amount change on type
        // 5060 rewrites the bomb slot count directly, and any other registered item refreshes
        // every weapon ammo label.
        switch (propName)
        {
            case "Amount":
                int netobjectTy = netObj.GetProperty<int>("Type", 0);
                if (netobjectTy == 5060)
                {
                    int Num = netObj.GetProperty<int>("Amount", 0);
                    SetText(WeaponGoS[4].transform.Find("Image/Text"), Num);
                }
                else
                {
                    RefreshWeaponText();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Keeps Amount listeners attached to type 5050 and 5060 bag items as they come and go, and
    /// refreshes the ammo labels. The same view also has NetViewChangeCallback registered, so both
    /// run on each change.
    /// </summary>
    void SurplusViewChangeCallBack(NetView view, NetViewChangeTypes changeType, int index0, int index1, NetObject value)
    {
        if (value == null)
        {
            return;
        }

        int netobjectTy = value.GetProperty<int>("Type", 0);
        if (netobjectTy != 5050 && netobjectTy != 5060)
        {
            return;
        }

        switch (changeType)
        {
            case NetViewChangeTypes.Add:
                value.RegisterPropertyChange(SurplusItemPropertyChangeCallBack);
                RefreshWeaponText();
                break;
            case NetViewChangeTypes.Remove:
                value.UnregisterPropertyChange(SurplusItemPropertyChangeCallBack);
                RefreshWeaponText();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// index0 is the 1-based equip slot, and slots above 5 are ignored. On Add, slot 5 gets its
    /// photo on "Image" and slots 1..4 on "Weapon_N". A weapon with ammo then gets a label,
    /// "loaded/owned" for type 5050 ammo (12 loaded and 90 owned reads "12/90") or just the owned
    /// count for type 5060. The label is recorded in WeaponTextDic.
    /// </summary>
    void EquipViewChangeCallBack(NetView view, NetViewChangeTypes changeType, int index0, int index1, NetObject value)
    {
        switch (changeType)
        {
            case NetViewChangeTypes.Add:
                if (index0 > 5)
                {
                    return;
                }
                SetActive(WeaponGoS[index0 - 1], true);

                string itemPath1 = value.GetProperty<string>("Picture", null);
                if (index0 == 5)
                {
                    SetPhoto(WeaponGoS[index0 - 1].transform.Find("Image").GetComponent<SImage>(), itemPath1);
                }
                else
                {
                    Transform lastChild1 = WeaponGoS[index0 - 1].transform.Find("Weapon_" + index0);
                    SetActive(lastChild1.gameObject, true);

                    SetPhoto(lastChild1.GetComponent<SImage>(), itemPath1);
                }

                if (IsHaveBulletsWeapon(value.ConfigID))
                {
                    Transform childTransform = WeaponGoS[index0 - 1].transform.Find("Weapon_" + index0);
                    SetActive(childTransform.gameObject, true);
                    Text tempText = WeaponGoS[index0 - 1].transform.FindChild("Weapon_" + index0 + "/Text").GetComponent<Text>();

                    int BulletId = value.GetProperty<int>("BulletsID", 0);
                    int haveNum = m_surplusView.CountViewObjectConfigID(BulletId);
                    ItemMainCfg bulletsCongfig = ConfigManager.Get<ItemMainCfgLoader>().GetValue(BulletId);

                    if (bulletsCongfig != null)
                    {
                        int ty = bulletsCongfig.Type;
                        if (ty == 5050)
                        {
                            SetText(tempText, value.GetProperty<int>("Bullets", 0) + "/" + haveNum);
                        }
                        else if (ty == 5060)
                        {
                            SetText(tempText, haveNum);
                        }
                    }

                    WeaponTextDic.Add(value, tempText);
                    value.RegisterPropertyChange(EquipPropertyChangeCallBack);
                }

                break;
            // Remove hides the slot and, for weapons with ammo, drops its label mapping and
            // Bullets listener.
            case NetViewChangeTypes.Remove:
                if (index0 > 5)
                {
                    return;
                }
                SetActive(WeaponGoS[index0 - 1], false);

                if (IsHaveBulletsWeapon(value.ConfigID))
                {
                    WeaponTextDic.Remove(value);
                    value.UnregisterPropertyChange(EquipPropertyChangeCallBack);
                    
                    if (WeaponTextDic.ContainsKey(value))
                    {
                        WeaponTextDic.Remove(value);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// True only when an EquipMainCfg exists for the ID and its BulletsID is positive.
    /// </summary>
    bool IsHaveBulletsWeapon(int WeaponID)
    {
        EquipMainCfg equipCfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(WeaponID);
        if (equipCfg != null)
        {
            return equipCfg.BulletsID > 0;
        }

        return false;
    }

    /// <summary>
    /// Recomputes every ammo label from the weapon's Bullets and the bag's count of its BulletsID,
    /// in the same format as EquipViewChangeCallBack. It is called after bag changes, since owned
    /// ammo may have changed.
    /// </summary>
    void RefreshWeaponText()
    {
        Dictionary<NetObject, Text>.Enumerator it = WeaponTextDic.GetEnumerator();
        while (it.MoveNext())
        {
            NetObject keyObj = it.Current.Key;
            Text text = it.Current.Value;

            int bullets = keyObj.GetProperty<int>("Bullets", 0);
            int BulletId = keyObj.GetProperty<int>("BulletsID", 0);
            int haveNum = m_surplusView.CountViewObjectConfigID(BulletId);

            ItemMainCfg bulletsCongfig = ConfigManager.Get<ItemMainCfgLoader>().GetValue(BulletId);
            int ty = bulletsCongfig.Type;

            if (ty == 5050)
            {
                SetText(text, bullets + "/" + haveNum);
            }
            else if (ty == 5060)
            {
                SetText(text, haveNum);
            }
        }
    }




	/// <summary>
	/// On a Bullets change, shows the slot's "reload" node when the value hits 0 and hides it
	/// otherwise. IsHaveButllet is updated only when that node is found. The label keeps the part
	/// after '/' and replaces the loaded count, so "12/90" with 11 becomes "11/90". This relies on
	/// the label already having the loaded/owned form.
	/// </summary>
	public void EquipPropertyChangeCallBack(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            case "Bullets":
			                if (WeaponTextDic.ContainsKey(netObj))
                {
                    Text tempText = WeaponTextDic[netObj];
                    string txt = tempText.text.ToString();

                    // The cast unboxes newVal, so the Bullets value must arrive as a boxed int.
                    if ((int)newVal == 0)
                    {

                        Transform msgs = tempText.transform.parent.parent.FindChild("reload");
                        if (msgs != null)
                        {
                            SetActive(msgs.gameObject, true);
                            IsHaveButllet = false;
                        }
                    }
                    else
                    {

                        Transform msgs = tempText.transform.parent.parent.FindChild("reload");
                        if (msgs != null)
                        {
                            SetActive(msgs.gameObject, false);
                            IsHaveButllet = true;
                        }
                    }


                    SetText(tempText, newVal + "/" + txt.Split('/')[1]);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Attaches every listener this panel uses. It calls RefreshWeapon before listening for equip
    /// changes, then maps ammo labels for equipped weapons already present. It needs m_player and
    /// both views from Init.
    /// </summary>
    protected override void Register()
	{
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, EnterScene);
        NetObjectManager.MainPlayer.RegisterPropertyChange(NetObjectPropChangeCallback);

        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_KILL_ENTITY, KillEntity);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOM_ADVANCE_ACCOUNT, CommandCloneAdvanced);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_END, CloneEndCallBack);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_KILL_PLAYERS, KIllPlayerMessage);

        // 收到得分
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_PUBG_POINT, GainPointMessage);
        m_player.RegisterRecordChange("team_rec", TeamHPRecordChangeCallBack);
        m_player.RegisterRecordChange("equip_info_rec", SkillChange);

        #region 武器相关
        if (m_equipView != null)
        {
            RefreshWeapon();

            m_equipView.RegisterViewChange(EquipViewChangeCallBack);

            // Equip slots 5 and 6 are left out here, so only slots 1..4 get ammo labels from this
            // loop.
            for (int i = 1; i <= m_equipView.Capacity; i++)
            {
                NetObject tempObj = m_equipView.GetViewObject(i);
                if (tempObj != null && IsHaveBulletsWeapon(tempObj.ConfigID) && i != 5 && i != 6)
                {
                    WeaponTextDic.Add(tempObj, WeaponGoS[i - 1].transform.FindChild("Weapon_" + i + "/Text").GetComponent<Text>());
                    tempObj.RegisterPropertyChange(EquipPropertyChangeCallBack);
                }
            }

            RefreshWeaponText();
        }
        #endregion
        #region 物品背包注册
        if (m_surplusView != null)
        {
            m_surplusView.RegisterViewChange(SurplusViewChangeCallBack);

            for (int i = 1; i <= m_surplusView.Capacity; i++)
            {
                NetObject tempObj = m_surplusView.GetViewObject(i);
                if (tempObj != null)
                {
                    int netObjType = tempObj.GetProperty<int>("Type", 0);
                    if (netObjType == 5050 || netObjType == 5060)
                    {
                        tempObj.RegisterPropertyChange(SurplusItemPropertyChangeCallBack);
                    }
                }
            }
        }
        #endregion

        #region 血瓶
        // A second listener on the same bag view drives the healing and food picker. Existing
        // items get Amount listeners here because NetViewChangeCallback registers only items added
        // later.
        if (m_surplusView != null)
        {
            m_surplusView.RegisterViewChange(NetViewChangeCallback);

            for (int i = 1; i <= m_surplusView.Capacity; i++)
            {
                NetObject tempObj = m_surplusView.GetViewObject(i);
                if (tempObj == null)
                {
                    continue;
                }

                int netObjType = tempObj.GetProperty<int>("Type", 0);
                if (netObjType != (int)ItemMainType.Electuary && netObjType != (int)ItemMainType.FoodRecipe)
                {
                    continue;
                }

                tempObj.RegisterPropertyChange(PropChangeCallBack);
            }
            // As the bag's change callbacks do: the item skill panel and the first potion.
            BagIsHaveOBJ();
            // If the bag has no healing or food item, the trigger button keeps its current
            // visibility. NetViewChangeCallback later makes a new item the selection only if that
            // button is hidden.
            curSelectNetObj = GetFirstMedicine();
            if (curSelectNetObj != null)
            {
                SetTriggerButton(curSelectNetObj);
            }
        }
        #endregion
    }

    /// <summary>
    /// Mirrors Register. It also removes the scene listener added in OnStart, and clears
    /// WeaponTextDic before detaching the equip listeners.
    /// </summary>
    protected override void UnRegister()
    {
      GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, EnterScene);
        m_player.UnregisterPropertyChange(NetObjectPropChangeCallback);
        scene.UnregisterPropertyChange(PropertyCallback);

        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_KILL_ENTITY, KillEntity);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOM_ADVANCE_ACCOUNT, CommandCloneAdvanced);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_END, CloneEndCallBack);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_KILL_PLAYERS, KIllPlayerMessage);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_PUBG_POINT, GainPointMessage);
        m_player.UnregisterRecordChange("equip_info_rec", SkillChange);
        m_player.UnregisterRecordChange("team_rec", TeamHPRecordChangeCallBack);
        WeaponTextDic.Clear();

        #region 武器相关
        if (m_equipView != null)
        {
            m_equipView.UnregisterViewChange(EquipViewChangeCallBack);

            for (int i = 1; i <= m_equipView.Capacity; i++)
            {
                NetObject tempObj = m_equipView.GetViewObject(i);
                if (tempObj != null && IsHaveBulletsWeapon(tempObj.ConfigID))
                {
                    tempObj.UnregisterPropertyChange(EquipPropertyChangeCallBack);
                }
            }
        }
        #endregion
        #region 物品背包取消注册
        if (m_surplusView != null)
        {
            m_surplusView.UnregisterViewChange(SurplusViewChangeCallBack);

            for (int i = 1; i <= m_surplusView.Capacity; i++)
            {
                NetObject tempObj = m_surplusView.GetViewObject(i);
                if (tempObj != null)
                {
                    int netObjType = tempObj.GetProperty<int>("Type", 0);
                    if (netObjType == 5050 || netObjType == 5060)
                    {
                        tempObj.UnregisterPropertyChange(SurplusItemPropertyChangeCallBack);
                    }
                }
            }
        }
        #endregion

        #region 血瓶
        if (m_surplusView != null)
        {
            m_surplusView.UnregisterViewChange(NetViewChangeCallback);

            for (int i = 1; i <= m_surplusView.Capacity; i++)
            {
                NetObject tempObj = m_surplusView.GetViewObject(i);
                if (tempObj == null)
                {
                    continue;
                }

                int netObjType = tempObj.GetProperty<int>("Type", 0);
                if (netObjType != (int)ItemMainType.Electuary && netObjType != (int)ItemMainType.FoodRecipe)
                {
                    continue;
                }

                tempObj.UnregisterPropertyChange(PropChangeCallBack);
            }
        }
        #endregion
    }

    /// <summary>
    /// Reacts to team_rec changes. New rows rebuild the whole team display. HP columns update one
    /// slot and may flag a death. Position columns push every row's position to the map panels.
    /// </summary>
    void TeamHPRecordChangeCallBack(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        switch (changeType)
        {
            // AddRow also calls SetHpInfo because the self bar inside the team layout may have
            // just become visible.
            case NetObjectRecordChangeTypes.AddRow:
                SetSelfOrTeam();
                SetHpInfo();
                SetActivePlayerHPInfo();
                SetPlayerHPInfo();
                break;
            // Removing a row or clearing the record can switch the layout back to solo, rebuilds
            // the teammate slots and tells the navigation panel to refresh its teammate markers.
            case NetObjectRecordChangeTypes.RemoveRow:
            case NetObjectRecordChangeTypes.Clear:
                SetSelfOrTeam();
                SetActivePlayerHPInfo();
                SetPlayerHPInfo();
                MapNavigationUIPanel panel = PanelManager.GetPanel<MapNavigationUIPanel>("MapNavigationUIPanel");
                if (panel != null)
                {
                    panel.UpdateTeamPlayerPos();
                }
                break;
            case NetObjectRecordChangeTypes.SetValue:
                if (column == (int)TEAM_REC.TEAM_REC_MAX_HP || column == (int)TEAM_REC.TEAM_REC_CUR_HP)//rguid角色的RGuid，healthmax 最大血量，healthcur当前血量
                {
                    long RGuid = GameConvert.LongConvert(m_player.GetRecordValue(recordName, row, (int)TEAM_REC.TEAM_REC_RGUID));
                    float HP = GameConvert.FloatConvert(m_player.GetRecordValue(recordName, row, (int)TEAM_REC.TEAM_REC_CUR_HP), 0);
                    float MaxHP = GameConvert.FloatConvert(m_player.GetRecordValue(recordName, row, (int)TEAM_REC.TEAM_REC_MAX_HP), 0);

                    // At zero HP the whole-map panel is notified and the slot is flagged dead. The
                    // flag lasts until the next SetPlayerHPInfo rebuilds RGuidToIndex.
                    if (HP <= 0)
                    {
                        MapWholePanel onepanel = PanelManager.GetPanel<MapWholePanel>("MapWholePanel");
                        if (onepanel != null)
                        {
                            onepanel.SetActive(RGuid);
                        }
                        if (RGuidToIndex.ContainsKey(RGuid))
                            RGuidToIndex[RGuid][1] = 1;  //对应的RGuid状态标记为死亡
                    }
                    RefreshPlayerHPInfo(RGuid, HP, MaxHP);
                }
                else if(column == (int)TEAM_REC.TEAM_REC_POSITIONX || column == (int)TEAM_REC.TEAM_REC_POSITIONY || column == (int)TEAM_REC.TEAM_REC_POSITIONZ)
                {
                    // Any position column change sends every row, the player's own included, since
                    // this loop does not filter by RGuid.
                    int teamCount = m_player.GetRecordRowNum(recordName);
                    for (int i = 0; i < teamCount; i++)
                    {
                        long RGuid = GameConvert.LongConvert(m_player.GetRecordValue(recordName, i, (int)TEAM_REC.TEAM_REC_RGUID), 0);
                        temporaryVec.x = GameConvert.FloatConvert(m_player.GetRecordValue(recordName, i, (int)TEAM_REC.TEAM_REC_POSITIONX), 0);
                        temporaryVec.y = GameConvert.FloatConvert(m_player.GetRecordValue(recordName, i, (int)TEAM_REC.TEAM_REC_POSITIONY), 0);
                        temporaryVec.z = GameConvert.FloatConvert(m_player.GetRecordValue(recordName, i, (int)TEAM_REC.TEAM_REC_POSITIONZ), 0);
                        MapWholePanel map = PanelManager.GetPanel<MapWholePanel>("MapWholePanel");
                        if (map != null)
                        {
                            map.UpdateTeamPlayerMapPos(RGuid, temporaryVec);
                        }
                        MapNavigationUIPanel wholePanel = PanelManager.GetPanel<MapNavigationUIPanel>("MapNavigationUIPanel");
                        if (wholePanel != null)
                        {
                            wholePanel.UpdateMapPos(RGuid, temporaryVec);
                        }     
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Any equip_info_rec change recomputes the current skill from ActiveWeapon and updates the
    /// joystick skill operation.
    /// </summary>
    void SkillChange(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        GetSkillID();
        if (!string.IsNullOrEmpty(CurSkillID))
        {
            OnSetSkillOperation(GameConvert.IntConvert(CurSkillID));
        }
    }

    void KillEntity(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        long entityGuid = varList.ReadInt64(0);
        BaseEntity tempEntity = EntityManager.GetEntity(entityGuid);

        if (null == tempEntity)
        {
            return;
        }

        if (!(tempEntity is PlayerEntity))
        {
            return;
        }
    }

    /// <summary>
    /// The first value is the killer name and the second the victim. A kill by the player raises
    /// killPeopleNum before it is shown. An empty killer produces the out-of-safe-zone line. At
    /// five lines the oldest is dropped before the new one is added, so a sixth kill shows kills
    /// 2..6.
    /// </summary>
    void KIllPlayerMessage(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        string owenr = varList.ReadString(0);
        if (owenr == mainPlayerName)
        {
            SetText(killPeople, killPeopleNum += 1);
        }
        string target = varList.ReadString(1);

        string killMessage;
        if (owenr == string.Empty)
        {
            killMessage = string.Format("{0} " + GameItemUtil.GetLanguage("out_of_safe"), target);
        }
        else
        {
            killMessage = string.Format("{0} " + GameItemUtil.GetLanguage("kill_hit") + " {1}", owenr, target);
        }

        if (PKMessageArray.Count >= MessageCount)
        {
            PKMessageArray.RemoveAt(0);
        }

        PKMessageArray.Add(killMessage);
        PKMessageVerticalScrollView.Resume(PKMessageArray.Count, 0);
    }

    /// <summary>
    /// Stores the first int of the message as the player's current points.
    /// </summary>
    void GainPointMessage(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        playerRankPoint = varList.ReadInt32(0);
    }

    void EnterScene(GameEventTypes eventType, object[] args)
    {

    }

    /// <summary>
    /// remaining = CounDownTime - now + startTime, shown divided by 1000 with integer division.
    /// Example: startTime 100000, CounDownTime 30000, now 112500 gives 17500 and shows 17. At zero
    /// or below the text is left as it was.
    /// </summary>
    void RefreshCountDown()
    {
        currentTime = ServerTimeManager.GetServerTime();
        long remaining = CounDownTime - currentTime + startTime;

        if (remaining > 0)
        {
            SetText(this.countDown, remaining / 1000);
        }
    }

    /// <summary>
    /// Scene property listener; a change to either player count re-adds the stored other count so
    /// the display stays human plus AI.
    /// </summary>
    void PropertyCallback(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            case "PlayerCount":
                int num = GameConvert.IntConvert(newVal);
                peoNum = num;
                RefreshPeopleNum(num + robotNum);
                break;
            case "ProgressType":
                RefreshProgressType(GameConvert.IntConvert(newVal));
                break;
            case "AINPCCount":
                int n = GameConvert.IntConvert(newVal);
                robotNum = n;
                RefreshPeopleNum(n + peoNum);
                break;
        }
    }

    /// <summary>
    /// -1 means the value is read from the scene. The countdown group shows only in seedTime, the
    /// kill group only in fightTime, and the people count for any positive type.
    /// </summary>
    void RefreshProgressType(int progressType = -1)
    {
        if (progressType == -1)
        {
            progressType = NetObjectManager.Scene.GetProperty<int>("ProgressType", 0);
        }
        isSeedTime = progressType == (int)ProgressType.seedTime;
        if (isSeedTime)
        {
            // The rule config is re-read on each entry into seedTime, so CounDownTime matches the
            // current rule.
            GetSceneRuleCfg();
        }
        SetActive(countDown.transform.parent.parent.gameObject, isSeedTime);
        SetActive(killPeople.transform.parent.gameObject, progressType == (int)ProgressType.fightTime);
        SetActive(peopleNum.transform.parent.gameObject, progressType > 0);
    }

    void RefreshPeopleNum(int playerCount)
    {
        SetText(peopleNum, playerCount);
    }

    /// <summary>
    /// 使用技能
    /// </summary>
    /// <param name="type"></param>
    /// <param name="go"></param>
    public void OnClickQuickAttack(EventTriggerType type, GameObject go)
    {
        //仅为绕开抛石头的bug
        if (GameConvert.IntConvert(CurSkillID) == 610601)
        {
            return;
        }

        #region 使用技能条件
        int playerDead = GameConvert.IntConvert(NetObjectManager.MainPlayer.GetProperty<byte>("Dead", 0));
        if (playerDead > 0)
        {
            return;
        }

        if (EntityManager.MainPlayer.CanBreakCurrentSkill() == false)
        {
            return;
        }
        #endregion

        // The attack uses CurSkillID. If it matches bombID, cooldown blocks it with a message;
        // otherwise pending behaviour is cleared and a positioned skill behaviour is queued at the
        // player's position. Any other skill first calls WeaponBulletPub and is then sent from the
        // skill's bind point if it has one, or from the player's position.
        float orient = EntityManager.MainPlayer.Orient;
        int skillID = GameConvert.IntConvert(CurSkillID);
        SkillMainCfg skillMainCfg = ConfigManager.Get<SkillMainCfgLoader>().GetValue(skillID);
        Vector3 pos = Vector3.zero;
        pos = EntityManager.MainPlayer.Position;

        // bombID is set only when RefreshWeapon finds slot 5 filled; until then no skill takes the
        // bomb path.
        if (CurSkillID == bombID)//如果使用是投掷物情况下，则清楚选中的一切。，然后施法
        {
            if (EntityManager.MainPlayer.SkillIsCoolDown(skillID))
            {
                GameItemUtil.ShowSystemMessageByLanguage("public_44");
                return;
            }
            else
            {
                MonoBehaviourSingleton<BehaviorBufferManager>.Instance.ClearCurrentBehavior();
                MonoBehaviourSingleton<BehaviorBufferManager>.Instance.UseBehaviorBuffer(BehaviorBufferType.BehaviorBufferTypeSkillPosition, skillMainCfg.ID, 0, pos);
            }
        }
        else
        {
            WeaponBulletPub();
            if (skillMainCfg != null)
            {
                if (!string.IsNullOrEmpty(skillMainCfg.BindPoint))
                {
                    pos = EntityManager.MainPlayer.FindBindPoint(skillMainCfg.BindPoint).position;
                    NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USE_SKILL, skillID, orient, pos.x, pos.y, pos.z);
                    return;
                }
            }

            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USE_SKILL, skillID, EntityManager.MainPlayer.Orient, pos.x, pos.y, pos.z);
        }
    }
    #region 武器准备
    /// <summary>
    /// Slot comes from the clicked object's name: "bomb" is 5, otherwise the number after the first
    /// '_', so a name ending "_2" gives slot 2. Clicking the active slot reloads instead of
    /// switching; any other slot sends a switch request.
    /// </summary>
    public void ChangeWeapon(EventTriggerType type, GameObject go)
    {
        if (m_equipView == null)
        {
            return;
        }

        int index = -1;

        if (go.name == "bomb")
        {
            index = 5;
        }
        else
        {
            index = GameConvert.IntConvert(go.name.Split('_')[1]);

        }

        NetObject weapon = m_equipView.GetViewObject(index);
        if (weapon == null)
        {
            GameItemUtil.ShowSystemMessage(index + "位置没有装备武器");
            return;
        }
        #region 在武器显示没有子弹的情况下，切换武器显示reload
        WeaponSelectTextshow(weapon, index);

        WeaponSelectTrue(index);
        #endregion

        int activeWeapon = m_player.GetProperty<int>("ActiveWeapon", 0);
        NetObject activeWeaponObj = m_equipView.GetViewObject(activeWeapon);
        //当玩家点击武器切换的时候，如果点击的武器和当前装备栏的武器为同一个的时候，点击开始装弹
        if (activeWeaponObj != null && index == activeWeapon)
        {
            // Only slots 1..3 have reload labels, so slot 4 and the bomb slot skip hiding it.
            if (index < 4)
            {
                SetActive(WeaponSelectText[index - 1].gameObject, false);
            }
            WeaponBullet(activeWeaponObj);
            return;
        }

        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CHANGE_WEAPONE, index);

        // Only the first switch to slot 1 or 2 reloads here; later switches rely on
        // WeaponBulletPub or the active-slot click.
        if (index < 3 && m_isFirstEqu)
        {

            WeaponBullet(weapon);
            m_isFirstEqu = false;
        }
    }

    /// <summary>
    /// Reloads the active weapon only while IsHaveButllet is false, and only when that slot holds a
    /// weapon. Slots 1..3 also get their highlight shown and reload label hidden.
    /// </summary>
    void WeaponBulletPub()
    {
        if (IsHaveButllet == false)
        {
            int activeWeapon = m_player.GetProperty<int>("ActiveWeapon", 0);
            NetObject activeWeaponObj = m_equipView.GetViewObject(activeWeapon);
            //当前装备栏有武器且没有子弹时，开始装弹
            if (activeWeaponObj != null)
            {
                if (activeWeapon < 4)
                {
                    SetActive(WeaponSelectText[activeWeapon - 1].gameObject, false);
                    SetActive(WeaponSelect[activeWeapon - 1].gameObject, true);
                }
                WeaponBullet(activeWeaponObj);
            }
        }
    }

    /// <summary>
    /// Sends the weapon's reload skill when one is configured and the current skill can be
    /// interrupted. The bind-point branch returns early, so only the position branch reaches
    /// SetPanelTimeShow. IsHaveButllet becomes true in every case, including when nothing was sent.
    /// </summary>
    void WeaponBullet(NetObject curWeapon)
    {
        string skillID = ConfigManager.Get<WeaponSkillLoader>().GetWeaponReloadSkillID(curWeapon.ConfigID);

        if (!string.IsNullOrEmpty(skillID) && EntityManager.MainPlayer.CanBreakCurrentSkill())
        {

            int skillId = GameConvert.IntConvert(skillID);
            float orient = EntityManager.MainPlayer.Orient;
            SkillMainCfg skillMainCfg = ConfigManager.Get<SkillMainCfgLoader>().GetValue(skillId);
            Vector3 pos = Vector3.zero;

            if (skillMainCfg != null)
            {
                if (!string.IsNullOrEmpty(skillMainCfg.BindPoint))
                {
                    pos = EntityManager.MainPlayer.FindBindPoint(skillMainCfg.BindPoint).position;
                    NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USE_SKILL, skillId, orient, pos.x, pos.y, pos.z);
                    return;
                }
            }

            pos = EntityManager.MainPlayer.Position;
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USE_SKILL, skillId, orient, pos.x, pos.y, pos.z);


            SetPanelTimeShow(curWeapon, skillId);
        }
        else
        {
            Debug.LogError("没有装填技能");
        }

        IsHaveButllet = true;
    }

    /// <summary>
    /// Tells an open ModelTopPanel about the reload skill, but only while the bag holds at least
    /// one of the weapon's ammo items.
    /// </summary>
    private void SetPanelTimeShow(NetObject curWeapon, int skillId)
    {
        int bulletId = curWeapon.GetProperty<int>("BulletsID", 0);
        int haveNum = m_surplusView.CountViewObjectConfigID(bulletId);
        if (haveNum != 0)
        {
            ModelTopPanel modelTopPanel = PanelManager.GetPanel<ModelTopPanel>("ModelTopPanel");
            if (modelTopPanel != null)
            {
                modelTopPanel.GetWwaponBulletInfo(skillId);
            }
        }
    }

    /// <summary>
    /// Works only for slots 1..3: with index 4, 4 - 1 &gt;= 3 returns at once. An empty magazine
    /// shows the reload label and marks the weapon unloaded, and a loaded one hides it.
    /// </summary>
    void WeaponSelectTextshow(NetObject netobjet, int index)
    {
        if (index - 1 >= WeaponSelect.Length - 1)
        {
            return;
        }
        int bullets = netobjet.GetProperty<int>("Bullets", 0);

        if (bullets == 0)
        {
            SetActive(WeaponSelectText[index - 1].gameObject, true);
            IsHaveButllet = false;
        }
        else
        {
            SetActive(WeaponSelectText[index - 1].gameObject, false);
            IsHaveButllet = true;
        }
    }

    /// <summary>
    /// Highlights slot index among w1..w4 and turns the others off. Reload labels of unselected
    /// slots are hidden, except i = 3, which has none. Index 5 leaves every highlight off.
    /// </summary>
    void WeaponSelectTrue(int index)
    {
        for (int i = 0; i < WeaponSelect.Length; i++)
        {
            if (i == index - 1)
            {
                SetActive(WeaponSelect[i], true);
            }
            else
            {
                SetActive(WeaponSelect[i], false);
                if (i != WeaponSelectText.Length)
                {
                    SetActive(WeaponSelectText[i].gameObject, false);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Main player property listener. ActiveWeapon recomputes the skill from the new value, any
    /// max-HP input redraws the self bars, and SilverCoin stores the difference. That difference
    /// needs both values boxed as int.
    /// </summary>
    void NetObjectPropChangeCallback(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            case "ActiveWeapon":
                GetSkillID(GameConvert.IntConvert(newVal));
                if (!string.IsNullOrEmpty(CurSkillID))
                {
                    OnSetSkillOperation(GameConvert.IntConvert(CurSkillID));
                }
                break;
            case "HP":
            case "MaxHP":
            case "MaxHPAdd":
            case "MaxHPMul":
            case "TotalMaxHPMul":
            case "TotalMaxHPAdd":
                SetHpInfo();
                break;
            case "SilverCoin":
                changeValue=(int)newVal-(int) oldVal;
                break;
        }
    }

    /// <summary>
    /// With no argument it reads ActiveWeapon. A value of 0 or below uses the first comma-separated
    /// skill of the profession's RoleKeyCfg, so "1001,1002" gives "1001". Otherwise it scans
    /// equip_info_rec: column 0 is the equip slot and column 1 the weapon skill config. The last
    /// matching row wins, and no match leaves CurSkillID unchanged.
    /// </summary>
    void GetSkillID(int ActiveWeapon = -1)
    {
        if (ActiveWeapon == -1)
        {
            ActiveWeapon = m_player.GetProperty<int>("ActiveWeapon", 0);
        }

        if (ActiveWeapon <= 0)
        {
            int prof = m_player.GetProperty<int>("Prof", 0);
            RoleKeyCfg roleKeyCfg = ConfigManager.Get<RoleKeyCfgLoader>().GetConfig(prof);
            CurSkillID = roleKeyCfg.SkillID.Split(',')[0];
        }
        else
        {
            int recordCount = m_player.GetRecordRowNum("equip_info_rec");
            for (int i = 0; i < recordCount; i++)
            {
                List<object> rowValues = new List<object>();

                if (!m_player.GetRecordRow("equip_info_rec", i, ref rowValues))
                {
                    continue;
                }

                int equipValue = (int)rowValues[0];
                if (equipValue != ActiveWeapon)
                {
                    continue;
                }

                int weaponSkillID = (int)rowValues[1];
                WeaponSkillCfg configSkill = ConfigManager.Get<WeaponSkillLoader>().GetValue(weaponSkillID);
                CurSkillID = configSkill.Skill;
            }
        }
    }

    /// <summary>
    /// Only skills that have a SkillMainCfg reach the joystick.
    /// </summary>
    void OnSetSkillOperation(int skillID)
    {
        SkillMainCfg skillCfg = ConfigManager.Get<SkillMainCfgLoader>().GetValue(skillID);
        if (skillCfg == null)
        {
            return;
        }
        joyStickDirectionCtr.UpdateSkillSperation(skillID);
    }

    /// <summary>
    /// Toggles the backpack panel: closes it if open, opens it otherwise.
    /// </summary>
    public void DoOpenRoleBackpackPanel(EventTriggerType type, GameObject go)
    {
        if (PanelManager.GetPanel("RoleBackpackPanel") != null)
             PanelManager.ClosePanel("RoleBackpackPanel");
        else
             PanelManager.OpenPanel("RoleBackpackPanel", UILAYER.NORMAL);           
    }

    public void OnClickSetting(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("SystemSelectPanel", UILAYER.NORMAL);
    }

    /// <summary>
    /// Opens a confirm dialog, using a different message in question scenes; confirming sends the
    /// quit request.
    /// </summary>
    public void DoExitClone(EventTriggerType type, GameObject go)
    {
        CommonMessagePanel cmpanel = PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel", UILAYER.NORMAL);
        string mes =  MonoBehaviourSingleton<SceneDataManager>.Instance.IsQuestionScene(NetObjectManager.Scene) ? GameItemUtil.GetLanguage("QuestionPanel_8") : GameItemUtil.GetLanguage("public_40");
        
        cmpanel.Init( () =>
        {
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CLONE_QUIT);
        }, null, mes);
    }

   /// <summary>
   /// 获取目标的攻击类型
   /// </summary>
    public void GetTargetAttackType()
    {
        // Reads the backing field, so it reflects the value just stored by the CurSkillID setter.
        int skillId = GameConvert.IntConvert(curSkillID);
        SkillMainCfg skillMaincfg = ConfigManager.Get<SkillMainCfgLoader>().GetValue(skillId);                                       //根据给定的技能参数得到当前技能的配置
        EntityManager.MainPlayer.targetAttackType = skillMaincfg.TargetAttackType;
    }

    /// <summary>
    /// Starts at 1 so the first seedTime frame refreshes the countdown at once. Later refreshes
    /// come about once per second, since the timer resets to 0 and drops any overshoot.
    /// </summary>
    float time = 1f;
    protected override void OnUpdate()
    {
        if (isSeedTime)
        {
            time += Time.deltaTime;
            if (time >= 1)
            {
                RefreshCountDown();
                time = 0;
            }
        }
    }

    protected override void Destroy()
    {
        
    }

    /// <summary>
    /// 目标选择
    /// </summary>
    static List<BaseEntity> CollectEnemyList = new List<BaseEntity>(200);
    /// <summary>
    /// Collects enemies into a static list shared by every instance and sorts them nearest first.
    /// Taps less than 2 s apart step one further along and wrap to 0 at the end. Null entries and
    /// the current target are skipped. Example with [A, B, C]: taps give A, B, C, then A again.
    /// </summary>
    public void TargetSelect()
    {
        //获得玩家
        if(EntityManager.MainPlayer == null)
        {
            return;
        }

        //遍历当前场景里的所有敌人
        EntityManager.CollectEntities(RuleUtils.CollectEnemyEntitiesCallback, EntityManager.MainPlayer, ref CollectEnemyList); 

        //进行所有敌人的距离排序
        CollectEnemyList.Sort(SortTargetEnemyList);

        //更新时间
        if (UnityEngine.Time.time - selectClickTime > 2f)
        {
            index = 0;
        }
        else
        {
            index++;
        }

        selectClickTime = UnityEngine.Time.time;

        if(index >= CollectEnemyList.Count)
        {
            index = 0;
        }

        BaseEntity currentTarget = EntityManager.MainPlayer.Target;

        //选择出离玩家最近的一个目标
        for (int i= index;i< CollectEnemyList.Count; i++ )
        {
            BaseEntity enemy = CollectEnemyList[i];
            if(enemy == null)
            {
                continue;
            }

            if(enemy == currentTarget)
            {
                continue;
            }

            EntityManager.MainPlayer.RequestSelectTarget(enemy.NetObject.ID, true);
            break;
        }
        // The shared list is emptied after each use so the next collection starts from nothing.
        CollectEnemyList.Clear();
    }

    /// <summary>
    /// Ascending distance from the main player; equal distances compare as 0.
    /// </summary>
    private int SortTargetEnemyList(BaseEntity be1, BaseEntity be2)
    {
        float v1 = RuleUtils.GetEntityDistance(EntityManager.MainPlayer, be1);
        float v2 = RuleUtils.GetEntityDistance(EntityManager.MainPlayer, be2);
        if (v1 > v2)
        {
            return 1;
        }
        else if (v1 < v2)
        {
            return -1;
        }
        return 0;
    }
}
