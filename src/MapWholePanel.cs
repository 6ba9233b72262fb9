/*
 * Draws a whole-map panel with the two zone circles, team member markers, the player's chosen
 * spawn point and markers for other players' spawn points reported by the server. Init caches the
 * scene and main player objects and finds the four team marker images. OnStart reads team records,
 * circle properties and spawn coordinates and places them in map space through
 * GameItemUtil.WorldPosTranslateToMapPoint. Register hooks player and scene property changes and
 * one server message; their handlers update fields that OnUpdate or direct calls push to the UI.
 * After CanClick enables it, a map click sends the clicked world position to the server as a spawn
 * point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Marks the class for XLua hotfix patching.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MapWholePanel : UIBase, IPointerClickHandler
{
    /// <summary>
    /// Serialized text that ReadManifest turns into the MapWholePanelManifest in Init.
    /// </summary>
    [UIComponentManifest(typeof(MapWholePanelManifest))]
    public string panelData;

    MapWholePanelManifest manifest;

    /// <summary>
    /// One cloned marker per player ID from the server message, so a repeated report for the same
    /// ID moves the marker instead of cloning a new one.
    /// </summary>
    private Dictionary<long, GameObject> enemyPointDic = new Dictionary<long, GameObject>();

    /// <summary>
    /// Reusable buffer of the three scale keys given to each new marker's tween; cleared and
    /// refilled per marker.
    /// </summary>
    private List<Vector2> m_scaleVec = new List<Vector2>();

    /// <summary>
    /// 4人的角标
    /// </summary>
    private Image[] TeamPlayerNameS = new Image[4];

    /// <summary>
    /// 率领者同步的信息
    /// </summary>
    private List<TeamPlayerInfo> TeamPlayerInfoS = new List<TeamPlayerInfo>();

    /// <summary>
    /// 场景对象
    /// </summary>
    private NetObject Scene;

    /// <summary>
    /// 角色
    /// </summary>
    private NetObject m_player;

    /// <summary>
    /// Price read from rule config entry 49 in SetCoin and compared with selfCoin in
    /// ClickEnemyInfo.
    /// </summary>
    private int costCoin;

    /// <summary>
    /// Silver coin count read once in SetCoin.
    /// </summary>
    private int selfCoin;

    /// <summary>
    /// 是否有队伍
    /// </summary>
    private bool IsHaveTeam = false;
    /// <summary>
    /// 是否可以设置出生点
    /// </summary>
    private bool isCanSetPoint = false;

    /// <summary>
    /// 是否显示出生点
    /// </summary>
    private bool isShowPoint = true;

    /// <summary>
    /// Set when a spawn coordinate or UseSelectBorn changes; OnUpdate then redraws the spawn
    /// marker after a short wait.
    /// </summary>
    private bool isUpdate = false;

    /// <summary>
    /// Accumulates frame time while isUpdate is set; e.g. with a steady 0.016 s frame it is 0.016
    /// after one frame (below 0.032) and 0.032 after the second, when StartPointChange runs.
    /// </summary>
    private float needTime = 0;

    /// <summary>
    /// World X and Z of the spawn point, written by SetStartPointShow or by property changes and
    /// converted to map space in StartPointChange.
    /// </summary>
    private float xNewVal;
    private float zNewVal;

    /// <summary>
    /// Hidden template for enemy markers; clones go under its parent, so hiding the parent hides
    /// them all.
    /// </summary>
    private Transform enemyPoint;

    /// <summary>
    /// Copied from MapNavigationUIPanel in OnStart; when true, spawn selection UI is skipped and
    /// OnUpdate reruns OnStart once.
    /// </summary>
    private bool isStart = false;

    /// <summary>
    /// Map-space center of the current ring, handed to mapFogControl.
    /// </summary>
    private Vector3 mapFogPos = Vector3.zero;

    /// <summary>
    /// World position last drawn for the player's own marker; UpdatePos only redraws after moving
    /// more than 0.5 units from it.
    /// </summary>
    private Vector3 m_curPosition = Vector3.zero;

    /// <summary>
    /// Lets OnUpdate rerun OnStart a single time: OnStart sets it true and OnUpdate clears it after
    /// the rerun.
    /// </summary>
    private bool isShowStart = true;

    /// <summary>
    /// 最后一个图片
    /// </summary>
    private SimpleTween m_lastGam = null;
    /// <summary>
    /// scaleCurve with scale1, scale2 and scale3 form the tween given to the newest enemy marker.
    /// </summary>
    [Space]
    public AnimationCurve scaleCurve;
    /// <summary>
    /// Scale keys applied in this order: scale1, scale2, scale3.
    /// </summary>
    public Vector2 scale1;
    public Vector2 scale2;
    public Vector2 scale3;

    /// <summary>
    /// 战局开始之后0.5秒显示缩圈
    /// </summary>
    private float showCir = 0;
    /// <summary>
    /// 是否点击
    /// </summary>
    private bool isClick = false;

    /// <summary>
    /// Must run before OnStart and Register, which use manifest, Scene and m_player; marker paths
    /// are team_player_1 to team_player_4.
    /// </summary>
    protected override void Init()
    {
        manifest = this.ReadManifest<MapWholePanelManifest>(panelData);
        Scene = NetObjectManager.Scene;
        m_player = NetObjectManager.MainPlayer;
        // The scroll view calls OnItemShow per visible cell, so TeamPlayerInfoS has to be filled
        // before Resume is called.
        manifest.teamScrollView.ItemShowHandler = OnItemShow;
        for (int i = 0; i < TeamPlayerNameS.Length; i++)
        {
            TeamPlayerNameS[i] = GetTargetComponent<Image>("map/parent/team_player_" + (i + 1));
        }
        enemyPoint = GetTargetComponent<Transform>("map/EnemyPoints/EnemyPoint"); ;

        SetActive(manifest.startPoint.gameObject, false);

        SetActive(enemyPoint.gameObject, false);
    }
    /// <summary>
    /// index points into TeamPlayerInfoS, so the count given to Resume must match the list; the
    /// icon name is built from the 1-based index, e.g. index 0 gives player_01.
    /// </summary>
    private void OnItemShow(LoopViewPoolCell item, int index)
    {
        MapItemCell cell = item as MapItemCell;
        TeamPlayerInfo TeamPlayer = TeamPlayerInfoS[index];
        SetText(cell.cellmanifest.playerName, TeamPlayer.playerName);
        SetPhoto(cell.cellmanifest.playerIcon, string.Format("player_0{0}", index + 1));
        cell.gameObject.name = (index + 1).ToString();
    }
    /// <summary>
    /// Skips the local player. For a known ID it only moves the marker. For a new ID it clones the
    /// template, stores it and gives its tween the panel's three-key pulse, then gives the previous
    /// newest marker this clone's original scale and curve, so only the latest marker keeps the
    /// panel's keys.
    /// </summary>
    private void CreateEnemyPoint(long rguid, Vector3 pos)
    {
        if (rguid == m_player.ID)
        {
            return;
        }
        GameObject obj = null;
        Vector3 localPos = GameItemUtil.WorldPosTranslateToMapPoint(pos);
        if (enemyPointDic.TryGetValue(rguid, out obj))
        {
            if (obj.transform.localPosition != localPos)
            {
                obj.transform.localPosition = localPos;
            }
            return;
        }
        if (enemyPoint == null)
        {
            return;
        }
        GameObject go = UnityEngine.Object.Instantiate(enemyPoint.gameObject, enemyPoint.parent);
        SetActive(go, true);
        go.transform.localPosition = localPos;
        enemyPointDic.Add(rguid, go);

        var tween = go.transform.GetChild(0).GetComponent<SimpleTween>();
        if (null == tween)
        {
            return;
        }
        // Read before SetTweenScale replaces them, so these are the template's own values, later
        // applied to the previous newest marker.
        var scale = tween.Scale;
        var curve = tween.scaleCurve;
        m_scaleVec.Clear();
        m_scaleVec.Add(scale1);
        m_scaleVec.Add(scale2);
        m_scaleVec.Add(scale3);
        tween.SetTweenScale(m_scaleVec, scaleCurve);

        // The first marker only becomes the tracked newest one; there is no earlier marker to
        // reset.
        if (null == m_lastGam)
        {
            m_lastGam = tween;
            return;
        }

        m_lastGam.SetTweenScale(scale, curve);
        m_lastGam = tween;
    }
    /// <summary>
    /// The order matters: SetStartPoint resets the spawn UI and disables clicks, isStart is read
    /// before anything that checks it, and GetTeamPlayerInfoS sets IsHaveTeam and the list used by
    /// SetActiveTemPlayer and SetTipStartPoint. OnUpdate may call this again, so every step
    /// rewrites its state.
    /// </summary>
    protected override void OnStart()
    {
        isShowStart = true;

        InitCircle();

        SetStartPoint();

        MapNavigationUIPanel mapPanel = PanelManager.GetPanel<MapNavigationUIPanel>(typeof(MapNavigationUIPanel).Name);
        if (null != mapPanel)
        {
            isStart = mapPanel.isStart;
        }

        GetTeamPlayerInfoS();

        SetActiveTemPlayer();

        SetTipStartPoint();

        // When the player property is 1 the stored spawn coordinates are drawn, unless isStart is
        // set.
        int isUseSelectBorn = m_player.GetProperty<int>("UseSelectBorn");
        if (isUseSelectBorn == 1)
        {
            SetStartPointShow();
        }

        SetCoin();

    }

    /// <summary>
    /// Config entry 49 supplies the price, falling back to 0 if conversion fails.
    /// </summary>
    private void SetCoin()
    {
        var ruler = ConfigManager.Get<RuleSystemCfgLoader>();
        RuleSystemCfg cfg = ruler.GetValueByID(49);
        costCoin = GameConvert.IntConvert(cfg.Value, 0);
        selfCoin = m_player.GetProperty<int>("SilverCoin", 0);
        SetText(manifest.costCoin, costCoin);
        SetText(manifest.selfCoin, selfCoin);
    }

    /// <summary>
    /// Y is fixed at 0 because only X and Z of the spawn are stored.
    /// </summary>
    private void SetStartPointShow()
    {
        if (isStart)
        {
            return;
        }
        xNewVal = m_player.GetProperty<float>("SelectBornX");
        zNewVal = m_player.GetProperty<float>("SelectBornZ");
        SetActive(manifest.startPoint.gameObject, true);
        Vector3 pos = GameItemUtil.WorldPosTranslateToMapPoint(new Vector3(xNewVal, 0, zNewVal));
        manifest.startPoint.localPosition = pos;
    }

    /// <summary>
    /// Returns the panel to the not-selecting state: clicks off, spawn marker, tip and enemy info
    /// hidden.
    /// </summary>
    public void SetStartPoint()
    {
        isCanSetPoint = false;
        SetActive(manifest.startPoint.gameObject, false);
        SetActive(manifest.tipStartPoint.gameObject, false);
        SetActive(manifest.enemyInfo.gameObject, false);
    }

    /// <summary>
    /// Hides the shared parent, which holds the template and every clone.
    /// </summary>
    public void HideEnemyPoint()
    {
        SetActive(enemyPoint.parent.gameObject, false);
    }

    /// <summary>
    /// Compares instead of subtracting, because subtracting two long IDs could overflow an int
    /// result; sorts ascending, equal IDs give 0.
    /// </summary>
    public static int ComparePlayerInfo(TeamPlayerInfo left, TeamPlayerInfo right)
    {
        if (left.RGuid > right.RGuid)
        {
            return 1;
        }
        else if (left.RGuid < right.RGuid)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 是否显示提示设置出生点
    /// </summary>
    private void SetTipStartPoint()
    {
        // Tip and enemy info show when the player has no team or is its leader (LeaderID equals
        // the own RGuid property), and only before start.
        if (isStart)
        {
            return;
        }
        if (!IsHaveTeam || m_player.GetProperty<long>("LeaderID") == m_player.GetProperty<long>("RGuid"))
        {
            SetActive(manifest.tipStartPoint.gameObject, true);
            SetActive(manifest.enemyInfo.gameObject, true);
        }
        else
        {
            SetActive(manifest.tipStartPoint.gameObject, false);
            SetActive(manifest.enemyInfo.gameObject, false);
        }

    }

    /// <summary>
    /// 获取队伍的信息
    /// </summary>
    private void GetTeamPlayerInfoS()
    {
        // IsHaveTeam is true exactly when team_rec has at least one row; with no rows the scroll
        // view is hidden.
        TeamPlayerInfoS.Clear();
        int RowNum = m_player.GetRecordRowNum("team_rec");
        IsHaveTeam = RowNum > 0;
        for (int i = 0; i < RowNum; i++)
        {
            TeamPlayerInfo info = new TeamPlayerInfo();
            info.RGuid = GameConvert.LongConvert(m_player.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_RGUID));
            info.playerName = GameConvert.StringConvert(m_player.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_NAME));
            info.portrait =GameConvert.IntConvert(m_player.GetRecordValue("team_rec",i,(int)TEAM_REC.TEAM_REC_PHOTO));
            info.playerPosition.x = GameConvert.FloatConvert(m_player.GetRecordValue("team_rec",i,(int)TEAM_REC.TEAM_REC_POSITIONX));
            info.playerPosition.y = GameConvert.FloatConvert(m_player.GetRecordValue("team_rec",i,(int)TEAM_REC.TEAM_REC_POSITIONY));
            info.playerPosition.z = GameConvert.FloatConvert(m_player.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_POSITIONZ));
            info.Orient = GameConvert.FloatConvert(m_player.GetRecordValue("team_rec",i,(int)TEAM_REC.TEAM_REC_ORIENT));
            TeamPlayerInfoS.Add(info);
        }
        // Sorting by RGuid fixes the order that OnItemShow, SetActiveTemPlayer and GetIndex index
        // into, so marker i belongs to row i of the sorted list.
        TeamPlayerInfoS.Sort(ComparePlayerInfo);
        if (TeamPlayerInfoS.Count > 0)
        {
            manifest.teamScrollView.Resume(TeamPlayerInfoS.Count);
        }
        else
        {
            SetActive(manifest.teamScrollView.gameObject, false);
        }
    }

    /// <summary>
    /// 初始化缩圈
    /// </summary>
    private void InitCircle()
    {
        // CirclePoint takes the DesCircle scene properties and ShrunkOnRing the Circle ones, each
        // defaulting to 0; both line renderers use the UI sorting layer and this panel's
        // sortingOrder.
        manifest.CirclePoint.isLimit = true;
        manifest.ShrunkOnRing.isLimit = true;

        LineRenderer CirclePointLine = manifest.CirclePoint.GetComponent<LineRenderer>();
        LineRenderer ShrunkOnRingLine = manifest.ShrunkOnRing.GetComponent<LineRenderer>();
        CirclePointLine.sortingLayerName = "UI";
        ShrunkOnRingLine.sortingLayerName = "UI";
        CirclePointLine.sortingOrder = sortingOrder;
        ShrunkOnRingLine.sortingOrder = sortingOrder;

        manifest.CirclePoint.CirclePoint.x = Scene.GetProperty<float>("DesCircleX", 0);
        manifest.CirclePoint.CirclePoint.z = Scene.GetProperty<float>("DesCircleZ", 0);
        manifest.CirclePoint.radius = Scene.GetProperty<float>("DesCircleRadius", 0);

        float x = Scene.GetProperty<float>("CircleX", 0);
        float z = Scene.GetProperty<float>("CircleZ", 0);
        manifest.ShrunkOnRing.CirclePoint.x = x;
        manifest.ShrunkOnRing.CirclePoint.z = z;
        manifest.ShrunkOnRing.radius = Scene.GetProperty<float>("CircleRadius", 0);

        manifest.ShrunkOnRing.mapFogControl = manifest.mapFogControl;

        // Also set again whenever CircleRadius changes.
        manifest.ShrunkOnRing.UpdateMapFogRadius = true;

        manifest.ShrunkOnRing.IsNeedLineRender = false;

        // The fog center follows the ShrunkOnRing center converted to map space.
        mapFogPos = GameItemUtil.WorldPosTranslateToMapPoint(manifest.ShrunkOnRing.CirclePoint);
        manifest.mapFogControl.SetPosition(mapFogPos);

        // Bounds are half the map size around the origin; e.g. a 1000 x 800 map gives upper-left
        // (-500, 400) and lower-right (500, -400).
        RectTransform map = manifest.Map.GetComponent<RectTransform>();
        float width = map.sizeDelta.x;
        float height = map.sizeDelta.y;
        manifest.CirclePoint.UpperLeftPos = new Vector3(-width / 2, height / 2, 0);
        manifest.CirclePoint.LowerRightPos = new Vector3(width / 2, -height / 2, 0);

        manifest.ShrunkOnRing.UpperLeftPos = new Vector3(-width / 2, height / 2, 0);
        manifest.ShrunkOnRing.LowerRightPos = new Vector3(width / 2, -height / 2, 0);
    }

    /// <summary>
    /// 设置玩家
    /// </summary>
    private void SetActiveTemPlayer()
    {
        // Hides all four markers, then shows one per sorted team row at its recorded position;
        // expects at most four rows. With no team only slot 0 is shown, and UpdatePos moves it.
        for (int i = 0; i < TeamPlayerNameS.Length; i++)
        {
            SetActive(TeamPlayerNameS[i].gameObject, false);
        }
        int Num = TeamPlayerInfoS.Count;
        if (Num <= 0)
        {
            SetActive(TeamPlayerNameS[0].gameObject, true);
            return;
        }
        for (int i = 0; i < Num; i++)
        {
            TeamPlayerInfo info = TeamPlayerInfoS[i];
            GameObject obj = TeamPlayerNameS[i].gameObject;
            SetActive(obj, true);
            Vector3 pos = GameItemUtil.WorldPosTranslateToMapPoint(info.playerPosition);
            obj.transform.localPosition = pos;
        }
    }

    //死亡了隐藏角标
    public void SetActive(long Rguid)
    {
        int Index = GetIndex(Rguid);
        if (Index < 0 || Index >= TeamPlayerNameS.Length)
        {
            return;
        }
        SetActive(TeamPlayerNameS[Index].gameObject, false);
    }

    /// <summary>
    /// 更新位置信息
    /// </summary>
    /// <param name="RGuid"></param>
    /// <param name="newPos"></param>
    public void UpdateTeamPlayerMapPos(long RGuid, Vector3 newPos)
    {
        int Index = GetIndex(RGuid);
        if (Index < 0 || Index >= TeamPlayerNameS.Length)
        {
            return;
        }
        Vector3 localPos = TeamPlayerNameS[Index].transform.localPosition;
        Vector3 mapPos = GameItemUtil.WorldPosTranslateToMapPoint(newPos);
        if (localPos != mapPos)
        {
            TeamPlayerNameS[Index].transform.localPosition = mapPos;
        }
    }

    /// <summary>
    /// Linear scan returning the first match, or -1 if none.
    /// </summary>
    private int GetIndex(long Rguid)
    {
        for (int i = 0; i < TeamPlayerInfoS.Count; i++)
        {
            TeamPlayerInfo info = TeamPlayerInfoS[i];
            if (info.RGuid == Rguid)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 自己的位置信息
    /// </summary>
    private void UpdatePos()
    {
        // Called only without a team; e.g. moving from (0,0,0) to (0.3,0,0.3) is about 0.42 units,
        // so nothing is redrawn.
        Vector3 newPos = EntityManager.MainPlayer.transform.position;
        if(Vector3.Distance(m_curPosition, newPos) > 0.5f)
        {
            m_curPosition = newPos;
            TeamPlayerNameS[0].transform.localPosition = GameItemUtil.WorldPosTranslateToMapPoint(newPos);

            // Both circles receive the negated map-space position of the Map transform.
            Vector3 localPos = GameItemUtil.WorldPosTranslateToMapPoint(manifest.Map.localPosition);
            manifest.CirclePoint.mapPos = -localPos;
            manifest.ShrunkOnRing.mapPos = -localPos;
        }
    }

    /// <summary>
    /// Converts the screen point into map_pic local space and ignores clicks where either
    /// coordinate is 500 or more. It sends flag 1 with the world X and Z; the spawn marker moves
    /// only later, when the server changes SelectBornX or SelectBornZ.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        RectTransform detailInformationRT = transform.FindChild("map/map_pic").GetComponent<RectTransform>();
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(detailInformationRT, eventData.position, eventData.enterEventCamera, out localPoint);
        if (localPoint.x >= 500f || localPoint.y >= 500f)
        {
            return;
        }

        if (isCanSetPoint && manifest.tipStartPoint.gameObject.activeSelf)
        {
            Vector3 vPos = GameItemUtil.MapPointTranslateToWorldPos(localPoint);
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CLONE_SET_BORN, 1, vPos.x, vPos.z);
        }
    }

    /// <summary>
    /// Keeps the solo marker current, runs a pending spawn redraw, and after start reruns OnStart
    /// once.
    /// </summary>
    protected override void OnUpdate()
    {
        if (!IsHaveTeam)
        {
            UpdatePos();
        }
        if (isUpdate)
        {
            needTime += Time.deltaTime;
            if (needTime >= 2 * Time.deltaTime)
            {
                StartPointChange();
                needTime = 0;
                isUpdate = false;
            }
        }
        
        // Waits for any pending spawn redraw, then needs 0.5 s of active time after start.
        if (!isUpdate && gameObject.activeSelf && isStart && isShowStart)
        {
            showCir += Time.deltaTime;
            if (showCir >= 0.5f)
            {
                OnStart();
                showCir = 0;
                isShowStart = false;
            }
        }
    }

    /// <summary>
    /// Closes this panel by its registered name.
    /// </summary>
    public void ClickExit(EventTriggerType type, GameObject go)
    {
        PanelManager.ClosePanel("MapWholePanel");
    }

    /// <summary>
    /// UnRegister has to remove these same three handlers.
    /// </summary>
    protected override void Register()
    {
        m_player.RegisterPropertyChange(OnPropertyChange);
        NetObjectManager.Scene.RegisterPropertyChange(ScenePropertyChange);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_REF_BRON, PlayerBoreMessage);
    }

    protected override void UnRegister()
    {
        m_player.UnregisterPropertyChange(OnPropertyChange);
        NetObjectManager.Scene.UnregisterPropertyChange(ScenePropertyChange);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_REF_BRON, PlayerBoreMessage);
    }

    /// <summary>
    /// newVal is unboxed directly, so UseSelectBorn must arrive as int and the spawn coordinates as
    /// float. SilverCoin only updates the label.
    /// </summary>
    protected virtual void OnPropertyChange(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            case "UseSelectBorn":
                isUpdate = true;
                if ((int)newVal == 1)
                {
                    isShowPoint = true;
                }
                else
                {
                    isShowPoint = false;
                }
                break;
            case "SelectBornX":
                isUpdate = true;
                xNewVal = (float)newVal;
                break;
            case "SelectBornZ":
                isUpdate = true;
                zNewVal = (float)newVal;
                break;
            case "SilverCoin":
                SetText(manifest.selfCoin, newVal);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Visibility follows isShowPoint as last set by UseSelectBorn.
    /// </summary>
    private void StartPointChange()
    {
        SetActive(manifest.startPoint.gameObject, isShowPoint);
        Vector3 pos = GameItemUtil.WorldPosTranslateToMapPoint(new Vector3(xNewVal, 0, zNewVal));
        manifest.startPoint.localPosition = pos;
    }

    /// <summary>
    /// Toggles openDrop's active state.
    /// </summary>
    public void ClickOpenDrop(EventTriggerType type, GameObject go)
    {
        if (manifest.openDrop.gameObject.activeSelf)
        {
            SetActive(manifest.openDrop.gameObject, false);
        }
        else
        {
            SetActive(manifest.openDrop.gameObject, true);
        }
    }

    //能否点击
    public void CanClick(EventTriggerType type, GameObject go)
    {
        isCanSetPoint = true;
        MapNavigationUIPanel mapNavPanel = PanelManager.GetPanel<MapNavigationUIPanel>(typeof(MapNavigationUIPanel).Name);
        if (mapNavPanel != null)
        {
            mapNavPanel.SetTipsTween();
        }
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CLONE_SET_BORN, 0, 0f, 0f);
        SetStartPointShow();
    }

    /// <summary>
    /// isClick lets the request go out at most once for this panel; e.g. a cost of 30 against 20
    /// coins shows message public_39 and sends nothing.
    /// </summary>
    public void ClickEnemyInfo(EventTriggerType type, GameObject go)
    {
        if (isClick)
        {
            return;
        }
        if (costCoin > selfCoin)
        {
            string content = GameItemUtil.GetLanguage("public_39");
            GameItemUtil.ShowSystemMessage(content);
            return;
        }
        SetActive(manifest.open.gameObject, true);
        isClick = true;
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_LOOK_BORN);
    }

    /// <summary>
    /// 缩圈信息
    /// </summary>
    /// <param name="netObj"></param>
    /// <param name="propName"></param>
    /// <param name="oldVal"></param>
    /// <param name="newVal"></param>
    private void ScenePropertyChange(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            case "DesCircleX":
                manifest.CirclePoint.CirclePoint.x = GameConvert.FloatConvert(newVal);
                break;
            case "DesCircleZ":
                manifest.CirclePoint.CirclePoint.z = GameConvert.FloatConvert(newVal);
                break;
            case "DesCircleRadius":
                manifest.CirclePoint.radius = GameConvert.FloatConvert(newVal);
                break;
            case "CircleX":
                float x = GameConvert.FloatConvert(newVal);
                manifest.ShrunkOnRing.CirclePoint.x = x;
                mapFogPos = GameItemUtil.WorldPosTranslateToMapPoint(manifest.ShrunkOnRing.CirclePoint);
                manifest.mapFogControl.SetPosition(mapFogPos);
                break;
            case "CircleZ":
                float z = GameConvert.FloatConvert(newVal);
                manifest.ShrunkOnRing.CirclePoint.z = z;
                mapFogPos.z= z;
                mapFogPos = GameItemUtil.WorldPosTranslateToMapPoint(manifest.ShrunkOnRing.CirclePoint);
                manifest.mapFogControl.SetPosition(mapFogPos);
                break;
            case "CircleRadius":
                manifest.ShrunkOnRing.radius = GameConvert.FloatConvert(newVal);
                manifest.ShrunkOnRing.UpdateMapFogRadius = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Slot 0 holds the type. Type 1 carries ID, X, Z triples after it: a length of 7 gives (7 - 1)
    /// / 3 = 2 points, read from slots 1-3 and 4-6, and integer division drops any partial triple.
    /// </summary>
    private void PlayerBoreMessage(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        int type = varList.ReadInt32(0);

        switch (type)
        {
            case 1:
                int count = varList.Length;
                int pointCount = (count - 1) / 3;
                for (int i = 1; i <= pointCount; i++)
                {
                    long rguid = varList.ReadInt64((i - 1) * 3 + 1);
                    float x = varList.ReadFloat((i - 1) * 3 + 2);
                    float z = varList.ReadFloat((i - 1) * 3 + 3);
                    CreateEnemyPoint(rguid, new Vector3(x, 0, z));
                }
                break;
            case 2:
                ReadQuick(varList);
                break;
            case 3:
                ReadQuick(varList);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Types 2 and 3 carry a single triple in slots 1 to 3.
    /// </summary>
    private void ReadQuick(QuickVarList varList)
    {
        long rguid = varList.ReadInt64(1);
        float x = varList.ReadFloat(2);
        float z = varList.ReadFloat(3);
        CreateEnemyPoint(rguid, new Vector3(x, 0, z));
    }

    /// <summary>
    /// Clears the dictionary only; the marker objects stay under their parent.
    /// </summary>
    protected override void Destroy()
    {
        enemyPointDic.Clear();
    }
}
