/*
 * Shows floating combat text: the handlers for skill damage, misses and HP or MP gains each build
 * a FlyFontInfo holding the text, the animation curve and the keyframe lists, then push it onto a
 * queue. OnUpdate takes one entry per frame. ShowFlyFont projects the injured entity's "head_01"
 * bind point into the content rectangle, offsets the keyframe path from there and hands it to a
 * pooled BattleItemCell. Init sets the manifest, the range rect and the UI camera that ShowFlyFont
 * relies on. Register starts a delayed lookup of the pet-box view that keeps m_beauty current, and
 * both damage filtering and display read it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using XLua;

/// <summary>
/// Filled by ReadManifest from panelData. itemPool supplies the text cells. content is both the
/// parent of every spawned cell and the rectangle that screen points are converted into.
/// </summary>
public class BattleDamagePanelManifest
{
    [UIManifestComment("对象池")]
    public LoopViewPool itemPool;
    [UIManifestComment("父容器")]
    public Transform content;
    
}

[Hotfix(HotfixFlag.Stateless)]
public class BattleDamagePanel : UIBase
{
    
    [UIComponentManifest(typeof(BattleDamagePanelManifest))]
    public string panelData;

   

    /// <summary>
    /// Half-widths of the random jitter box added to each keyframe of DAMAGE texts. With 100, each
    /// offset falls in [-100, 100] on each axis.
    /// </summary>
    public float random_x = 100f;
    public float random_y = 100f;

    private BattleDamagePanelManifest manifest;

    protected override void Init()
    {
        manifest = ReadManifest<BattleDamagePanelManifest>(panelData);
        // ShowFlyFont converts screen points into this rect's local space, so cells parented to
        // content share those coordinates.
        m_range = manifest.content.GetComponent<RectTransform>();
        m_camera = PanelManager.uiCamera;
    }

    /// <summary>
    /// Keyframe offsets added to the anchor point in order. Set 1 is for texts on the main player,
    /// set 2 for ordinary hits and misses on others, set 3 for HP or MP gains, set 4 for VA or CIR
    /// on others, and set 5 for Beauty and Clone. Example: the main player is hit at uiPos (300,
    /// 50) with positions1, so the path is (300, 50) then (400, 250), plus jitter for DAMAGE.
    /// </summary>
    public List<Vector2> positions1 = new List<Vector2>() { Vector2.zero, new Vector2(100f, 200f) };
    public List<Vector2> positions2 = new List<Vector2>() { Vector2.zero, new Vector2(-200f, -260f) };
    public List<Vector2> positions3 = new List<Vector2>() { Vector2.zero, new Vector2(100f, 200f) };
    public List<Vector2> positions4 = new List<Vector2>() { Vector2.zero, new Vector2(-200f, -260f) };
    public List<Vector2> positions5 = new List<Vector2>() { Vector2.zero, new Vector2(-200f, -260f) };
    /// <summary>
    /// Every set starts at 1.5 and ends at 0.5, matching alphas from 1 to 0.3. FlyFontInfo stores
    /// these lists by reference, so changing them at runtime also changes entries already queued.
    /// </summary>
    public List<Vector2> scales1 = new List<Vector2>() { Vector2.one * 1.5f, Vector2.one * 0.5f };
    public List<Vector2> scales2 = new List<Vector2>() { Vector2.one * 1.5f, Vector2.one * 0.5f };
    public List<Vector2> scales3 = new List<Vector2>() { Vector2.one * 1.5f, Vector2.one * 0.5f };
    public List<Vector2> scales4 = new List<Vector2>() { Vector2.one * 1.5f, Vector2.one * 0.5f };
    public List<Vector2> scales5 = new List<Vector2>() { Vector2.one * 1.5f, Vector2.one * 0.5f };
    private List<float> alphas = new List<float>() { 1f, 0.3f};

    /// <summary>
    /// Decouples event arrival from display; events only enqueue, and OnUpdate drains the queue.
    /// </summary>
    private Queue<FlyFontInfo> m_FlyFontQueue = new Queue<FlyFontInfo>();

    protected override void OnStart()
    {
        OnPlayerEnterScene();
    }

    protected override void OnUpdate()
    {
        // At most one text is shown per frame, so a burst of N events takes N frames to appear.
        if (m_FlyFontQueue.Count > 0)
        {
            var info = m_FlyFontQueue.Dequeue();
            ShowFlyFont(info);
        }
    }
    private void ShowFlyFont(FlyFontInfo info)
    {
        if (info == null) {
            Debug.Log("info.InjuredId ++++ ");
        return;
        }
        var target = EntityManager.GetEntity(info.InjuredId);
        // The entity may have despawned between enqueue and display; the entry is then dropped
        // silently.
        if (target == null) return;
        // Texts whose target is the beauty entity itself are dropped.
        if (m_beauty != null)
        {
            var beautyEntity = EntityManager.FindEntityByConfigID<BaseEntity>(m_beauty.ConfigID);
            if (beautyEntity == target) return;
        }
        // Projects with the main camera; the Vector2 cast discards the depth.
        var cameraPos = (Vector2)Camera.main.WorldToScreenPoint(target.FindBindPoint("head_01").position);
        var uiPos = new Vector2();
        // Converts the screen point into m_range local coordinates using the UI camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_range, cameraPos, m_camera, out uiPos);
        Vector2 oPos;
        // The main player's texts are anchored at the head, while other targets' texts are lifted
        // 100 units higher.
        if (NetObjectManager.MainPlayerID == info.InjuredId)
        {
            oPos = uiPos;
        }
        else
        {
            oPos = new Vector2(uiPos.x, uiPos.y + 100);
        }
        int count = info.Positions.Count;
        List<Vector2> truePosition = new List<Vector2>();
        // Only DAMAGE texts get independent jitter per keyframe, so their path wobbles; all other
        // types follow the exact offsets.
        for (int i = 0; i < count; ++i)
        {
            if (info.FlyType == FlyFontTypeEnum.DAMAGE)
            {
                truePosition.Add(info.Positions[i] + oPos + RandomVec());
            }
            else
            {
                truePosition.Add(info.Positions[i] + oPos);
            }
        }
        // The cell is reset and activated, then reparented with worldPositionStays false so the
        // local path from m_range applies directly.
        var item = manifest.itemPool.FetchItem<BattleItemCell>();
        item.Reset();
        item.cacheObejct.SetActive(true);
        item.cacheTransform.SetParent(manifest.content, false);
        item.Execute(info.AnicurveEnum, info.FlyType, info.Value, info.Scales, truePosition, info.Alphas);
    }
    /// <summary>
    /// 技能伤害
    /// </summary>
    private void OnSkillDamage(GameEventTypes type, object[] args)
    {
        // Events are ignored while the panel is inactive, so nothing queues up while it is hidden.
        if (!cacheTransform.gameObject.activeInHierarchy)
        {
            return;
        }
        // Expected args: attacker id, injured id, three flags, int value. Unboxing throws
        // InvalidCastException if the layout differs.
        long attackId = (long)args[0];
        long injuredId = (long)args[1];
        bool isRaVa = (bool)args[2];
        bool isUseSuportSkill = (bool)args[3];
        bool isCirtic = (bool)args[4];
        int value = (int) args[5];
        // Stays 0 unless the branch below confirms that the attacker is the beauty entity.
        long mainBeautyId = 0;
        // Events involving neither the main player as attacker nor as injured are all shown as
        // Clone in clone scenes. Otherwise they are kept only when the beauty entity is the
        // attacker.
        if (NetObjectManager.MainPlayerID != attackId && NetObjectManager.MainPlayerID != injuredId)
        {
            if(isInClone)
            {
                var info = new FlyFontInfo();
                info.AttackerId = attackId;
                info.InjuredId = injuredId;
                info.FlyType = FlyFontTypeEnum.Clone;
                info.Value = GetFlyValue(info.FlyType, value);
                info.Positions = positions5;
                info.Scales = scales5;
                info.Alphas = alphas;
                info.AnicurveEnum = AnimationCurveEnum.Beauty;
                m_FlyFontQueue.Enqueue(info);
                return;
            }
            if(m_beauty == null)
            {
                return;
            }
            var beautyEntity = EntityManager.FindEntityByConfigID<BaseEntity>(m_beauty.ConfigID);
            if(beautyEntity == null)
            {
                return;
            }
            if(beautyEntity.ID != attackId)
            {
                return;
            }
            mainBeautyId = beautyEntity.ID;
        }
        // Example: the beauty entity (id 42) hits a monster, so mainBeautyId is 42 and equals
        // attackId, giving a Beauty text. Events that involve the main player reach this point
        // with mainBeautyId 0.
        if (mainBeautyId == attackId)
        {
            var info = new FlyFontInfo();
            info.AttackerId = attackId;
            info.InjuredId = injuredId;
            info.FlyType = FlyFontTypeEnum.Beauty;
            info.Value = GetFlyValue(info.FlyType, value);
            info.Positions = positions5;
            info.Scales = scales5;
            info.Alphas = alphas;
            info.AnicurveEnum = AnimationCurveEnum.Beauty;
            m_FlyFontQueue.Enqueue(info);
            return;
        }
        // Flag priority on the main player: VA, then PAR, then CIR, then plain DAMAGE.
        bool isMain = injuredId == NetObjectManager.MainPlayerID ? true : false;
        if (isMain)
        {
            var info = new FlyFontInfo();
            info.AttackerId = attackId;
            info.InjuredId = injuredId;
            if (isRaVa) info.FlyType = FlyFontTypeEnum.VA;
            else if (isUseSuportSkill) info.FlyType = FlyFontTypeEnum.PAR;
            else if (isCirtic) info.FlyType = FlyFontTypeEnum.CIR;
            else info.FlyType = FlyFontTypeEnum.DAMAGE;
            info.Value = GetFlyValue(info.FlyType, value);
            info.Positions = positions1;
            info.Scales = scales1;
            info.Alphas = alphas;
            info.AnicurveEnum = AnimationCurveEnum.PLAY;
            m_FlyFontQueue.Enqueue(info);
        }
        else
        {
            var info = new FlyFontInfo();
            info.AttackerId = attackId;
            info.InjuredId = injuredId;
            // On other targets VA wins over CIR, and the support flag only matters when neither is
            // set. Example: isCirtic and isUseSuportSkill both true gives CIR with set 4 and
            // VACRA.
            if (isRaVa || isCirtic)
            {
                info.FlyType = isRaVa ? FlyFontTypeEnum.VA : FlyFontTypeEnum.CIR;
                info.Value = GetFlyValue(info.FlyType, value);
                info.Positions = positions4;
                info.Scales = scales4;
                info.AnicurveEnum = AnimationCurveEnum.VACRA;
            }
            else
            {
                info.FlyType = isUseSuportSkill ? FlyFontTypeEnum.PAR : FlyFontTypeEnum.MONSTER;
                info.Value = GetFlyValue(info.FlyType, value);
                info.Positions = positions2;
                info.Scales = scales2;
                info.AnicurveEnum = AnimationCurveEnum.MONSTER;
            }
            info.Alphas = alphas;
            m_FlyFontQueue.Enqueue(info);
        }
    }
    private Vector2 RandomVec()
    {
        float x = UnityEngine.Random.Range(-random_x, random_x);
        float y = UnityEngine.Random.Range(-random_y, random_y);
        return new Vector2(x, y);
    }

    /// <summary>
    /// 技能闪避
    /// </summary>
    private void OnSkillMiss(GameEventTypes type, object[] args)
    {
        if (!cacheTransform.gameObject.activeInHierarchy)
        {
            return;
        }
        // Only the two ids are read; a miss carries no value, so the text comes from the MISS
        // pattern alone.
        long attackId = (long)args[0];
        long injuredId = (long)args[1];
        bool isMain = injuredId == NetObjectManager.MainPlayerID ? true : false;
        var info = new FlyFontInfo();
        info.AttackerId = attackId;
        info.InjuredId = injuredId;
        info.FlyType = FlyFontTypeEnum.MISS;
        info.Value = GetFlyValue(FlyFontTypeEnum.MISS, 0);
        // The main player uses set 1 with PLAY; any other target uses set 2 with MONSTER.
        if (isMain)
        {
            info.Scales = scales1;
            info.Positions = positions1;
            info.Alphas = alphas;
            info.AnicurveEnum = AnimationCurveEnum.PLAY;
        }
        else
        {
            info.Scales = scales2;
            info.Positions = positions2;
            info.Alphas = alphas;
            info.AnicurveEnum = AnimationCurveEnum.MONSTER;
        }
        m_FlyFontQueue.Enqueue(info);
    }

    /// <summary>
    /// 玩家加血
    /// </summary>
    private void OnPlayerAddHp(GameEventTypes type, object[] args)
    {
        if (!cacheTransform.gameObject.activeInHierarchy)
        {
            return;
        }
        // args[0] is a QuickVarList whose first Int64 is the amount gained.
        QuickVarList vars = args[0] as QuickVarList;
        long add= vars.ReadNextInt64();
        var info = new FlyFontInfo();
        // Both ids are the main player, so ShowFlyFont anchors at the player's head without the
        // 100-unit lift.
        info.AttackerId = info.InjuredId = NetObjectManager.MainPlayerID;
        info.Value = GetFlyValue(FlyFontTypeEnum.ADDHP, add);
        info.FlyType = FlyFontTypeEnum.ADDHP;
        info.Scales = scales3;
        info.Positions = positions3;
        info.Alphas = alphas;
        info.AnicurveEnum = AnimationCurveEnum.Drag;
        m_FlyFontQueue.Enqueue(info);
    }
    private void OnPlayerAddMp(GameEventTypes type, object[] args)
    {
        if (!cacheTransform.gameObject.activeInHierarchy)
        {
            return;
        }
        QuickVarList vars = args[0] as QuickVarList;
        // Same flow as HP gain, with the ADDMP type and prefix.
        long add = vars.ReadNextInt64();
        var info = new FlyFontInfo();
        info.AttackerId = info.InjuredId = NetObjectManager.MainPlayerID;
        info.Value = GetFlyValue(FlyFontTypeEnum.ADDMP, add);
        info.FlyType = FlyFontTypeEnum.ADDMP;
        info.Scales = scales3;
        info.Positions = positions3;
        info.Alphas = alphas;
        info.AnicurveEnum = AnimationCurveEnum.Drag;
        m_FlyFontQueue.Enqueue(info);
    }

    /// <summary>
    /// One queued text. Positions hold offsets until ShowFlyFont adds the anchor. Scales, Alphas
    /// and AnicurveEnum pass unchanged to BattleItemCell.Execute.
    /// </summary>
    public class FlyFontInfo
    {
        public long AttackerId;

        public long InjuredId;
   
        public string Value;
        
        public FlyFontTypeEnum FlyType;
     
        public List<Vector2> Positions;
 
        public List<Vector2> Scales;
      
        public List<float> Alphas;

        public AnimationCurveEnum AnicurveEnum;
    }

    bool isInClone = false;
    /// <summary>
    /// A value of 0 or below clears the flag. Among positive values only 2 sets it, and others
    /// leave it false.
    /// </summary>
    private void OnPlayerEnterScene()
    {
        int cloneCommond = GameItemUtil.GetCloneCommon();
        if (cloneCommond <= 0)
        {
            isInClone = false;
            return;
        }
        isInClone = cloneCommond == 2;
        Debug.Log(isInClone);
    }
    

    private RectTransform m_range;
    private Camera m_camera;

    private NetObject m_beauty;

    private long m_beautyId;
    protected override void Register()
    {
        // The pet-box lookup waits three seconds in a coroutine while the event handlers register
        // at once. Until then m_beauty is null, so third-party damage outside clone scenes is
        // dropped.
        StartCoroutine(RegisterBeautyView());
        GameEventManager.RegisterEvent(GameEventTypes.SkillDamage, OnSkillDamage);
        GameEventManager.RegisterEvent(GameEventTypes.SkillMiss, OnSkillMiss);
        GameEventManager.RegisterEvent(GameEventTypes.PlayerAddHp, OnPlayerAddHp);
    GameEventManager.RegisterEvent(GameEventTypes.PlayerAddMp, OnPlayerAddMp);
    }

    protected override void UnRegister()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.SkillDamage, OnSkillDamage);
        GameEventManager.UnregisterEvent(GameEventTypes.SkillMiss, OnSkillMiss);
    GameEventManager.UnregisterEvent(GameEventTypes.PlayerAddHp, OnPlayerAddHp);
    GameEventManager.UnregisterEvent(GameEventTypes.PlayerAddMp, OnPlayerAddMp);
    }

    private IEnumerator RegisterBeautyView()
    {
        yield return new WaitForSeconds(3f);
        InitPetView();


    }
    private void InitPetView()
    {
        var view = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_PET_BOX);
        // If the view is missing nothing is tracked; otherwise slot 1 is read once and
        // PetBoxViewChange keeps it current.
        if (view == null) return;
        m_beauty = view.GetViewObject(1);
        view.RegisterViewChange(PetBoxViewChange);
    }

    private void PetBoxViewChange(NetView view, NetViewChangeTypes changeType, int index0, int index1, NetObject value)
    {
        switch (changeType)
        {
            // An Add only replaces m_beauty when it lands in slot 1, but any Remove clears it
            // whatever the index.
            case NetViewChangeTypes.Add:
                if (index0 == 1)
                {
                    m_beauty = view.GetViewObject(index0);
                }
                break;
            case NetViewChangeTypes.Remove:
                m_beauty = null;
                break;
        }
    }
    protected override void Destroy()
    {
    }


    /// <summary>
    /// Reads a language entry as "r,g,b" on a 0–255 scale, for example "255,128,0" giving (1,
    /// 0.502, 0). Any count other than three parts returns white.
    /// </summary>
    private Color CreateFlyFontColor(string code)
    {
        var color = GameItemUtil.GetLanguage(code).Split(',');
        if (color.Length != 3) return Color.white;
        return new Color(GameConvert.FloatConvert(color[0])/ 255, GameConvert.FloatConvert(color[1])/ 255, GameConvert.FloatConvert(color[2])/ 255);
    }

    /// <summary>
    /// HP and MP gains get "+" and DAMAGE, MONSTER and Clone get "-", so 350 becomes "-350". VA,
    /// PAR, CIR and Beauty use localized patterns with the value as {0}, MISS takes no argument,
    /// and any other type yields an empty string.
    /// </summary>
    private string GetFlyValue(FlyFontTypeEnum type, long value)
    {
        string result = string.Empty;
        switch (type)
        {
            case FlyFontTypeEnum.ADDHP:
            case FlyFontTypeEnum.ADDMP:
                result = string.Format("+{0}" , value);
                break;
            case FlyFontTypeEnum.DAMAGE:
            case FlyFontTypeEnum.MONSTER:
                result = string.Format("-{0}" , value);
                break;
            case FlyFontTypeEnum.Clone:
                result = string.Format("-{0}" , value);
                break;
            case FlyFontTypeEnum.VA:
                result = string.Format(GetLanguageText("FightDmg_004"), value);
                break;
            case FlyFontTypeEnum.PAR:
                result = string.Format(GetLanguageText("FightDmg_005"), value);
                break;
            case FlyFontTypeEnum.CIR:
                result = string.Format(GetLanguageText("FightDmg_010"), value);
                break;
            case FlyFontTypeEnum.MISS:
                result = string.Format(GetLanguageText("FightDmg_006"));
                break;
            case FlyFontTypeEnum.Beauty:
                result = string.Format(GetLanguageText("FightDmg_012"), value);
                break;
        }

        return result;
    }
}
