using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Head-top labels: one pooled cell over each entity, from the pool under "labels" (child prefab 0
/// ModelTopImageCell for players, 1 ModelTopNameCell for other NPCs, 2 ModelTopCell for fighting
/// NPCs, 3 ModelTopGuardCell for fighting NPCs of the main player's camp). A label is made when its
/// entity is created and returned when it goes; it shows the name with the grade and, for players,
/// the guild's name on a second line, refreshed when those properties change; the bars show HP.
/// </summary>
[XLua.Hotfix]
public class ModelTopPanel : UIBase
{
    private const int PLAYER_CELL = 0;
    private const int NPC_CELL = 1;
    private const int MONSTER_CELL = 2;
    private const int GUARD_CELL = 3;

    private LoopViewPool m_pool;
    private RectTransform m_root;
    private readonly Dictionary<long, LoopViewPoolCell> m_labels = new Dictionary<long, LoopViewPoolCell>();

    protected override void Init()
    {
        m_pool = GetTargetComponent<LoopViewPool>("labels");
        m_root = m_pool.GetComponent<RectTransform>();
    }

    protected override void OnStart()
    {
        List<BaseEntity> entities = new List<BaseEntity>();
        EntityManager.CollectEntities(e => e.Ready, ref entities);
        foreach (BaseEntity entity in entities)
        {
            AddLabel(entity);
        }
    }

    protected override void Register()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EntityCreated, OnEntityCreated);
        GameEventManager.RegisterEvent(GameEventTypes.EntityDestroy, OnEntityDestroy);
    }

    protected override void UnRegister()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.EntityCreated, OnEntityCreated);
        GameEventManager.UnregisterEvent(GameEventTypes.EntityDestroy, OnEntityDestroy);
    }

    public void PlayerChangeNameOrGradeID(NetObject netObj)
    {
        Refresh(netObj);
    }

    public void PlayerChangeGuild(NetObject netObj)
    {
        Refresh(netObj);
    }

    private int m_reloadSkillID;

    /// <summary>
    /// The main player's weapon is reloading with skill skillId: its label shows "dtp_reload"
    /// until that skill is over.
    /// </summary>
    public void GetWwaponBulletInfo(int skillId)
    {
        m_reloadSkillID = skillId;
        Refresh(NetObjectManager.MainPlayer);
    }

    private void OnEntityCreated(GameEventTypes eventType, object[] args)
    {
        AddLabel(args[0] as BaseEntity);
    }

    private void OnEntityDestroy(GameEventTypes eventType, object[] args)
    {
        // Raised just before the entity's object is destroyed, so it may already compare equal to null.
        BaseEntity entity = args[0] as BaseEntity;
        LoopViewPoolCell cell;
        if (ReferenceEquals(entity, null) || entity.NetObject == null || !m_labels.TryGetValue(entity.NetObject.ID, out cell))
        {
            return;
        }
        m_labels.Remove(entity.NetObject.ID);
        cell.Reset();
        m_pool.PutChild(cell, cell.childindex);
    }

    private void AddLabel(BaseEntity entity)
    {
        if (entity == null || entity.NetObject == null || m_labels.ContainsKey(entity.NetObject.ID))
        {
            return;
        }
        int kind = NPC_CELL;
        if (entity is PlayerEntity)
        {
            kind = PLAYER_CELL;
        }
        else if (entity.NetObject.GetProperty<int>("NpcType", 0) == 5)
        {
            NetObject player = NetObjectManager.MainPlayer;
            int camp = entity.NetObject.GetProperty<int>("Camp", 0);
            kind = camp != 0 && player != null && camp == player.GetProperty<int>("Camp", 0) ? GUARD_CELL : MONSTER_CELL;
        }
        LoopViewPoolCell cell = m_pool.FetchChild<LoopViewPoolCell>(kind);
        if (cell == null)
        {
            return;
        }
        cell.childindex = kind;
        cell.cacheObejct.name = "label_" + entity.NetObject.ID;
        m_labels[entity.NetObject.ID] = cell;
        Refresh(entity.NetObject);
    }

    private void Refresh(NetObject netObj)
    {
        LoopViewPoolCell cell;
        if (netObj == null || !m_labels.TryGetValue(netObj.ID, out cell))
        {
            return;
        }
        string text = GameConvert.StringConvert(netObj.GetProperty<object>("Name", string.Empty));
        int grade = GameConvert.IntConvert(netObj.GetProperty<object>("GradeID", 0));
        if (grade > 0)
        {
            text += " " + grade;
        }
        string guild = GameConvert.StringConvert(netObj.GetProperty<object>("GuildName", string.Empty));
        if (!string.IsNullOrEmpty(guild))
        {
            text += "\n" + guild;
        }
        if (m_reloadSkillID != 0 && netObj == NetObjectManager.MainPlayer)
        {
            text += "\n" + GetLanguageText("dtp_reload");
        }
        if (cell is ModelTopImageCell)
        {
            SetText(((ModelTopImageCell)cell).cellmanifest.startName, text);
        }
        else if (cell is ModelTopNameCell)
        {
            SetText(((ModelTopNameCell)cell).cellmanifest.nameText, text);
        }
        else if (cell is ModelTopCell)
        {
            SetText(((ModelTopCell)cell).cellmanifest.nameText, text);
        }
        else if (cell is ModelTopGuardCell)
        {
            SetText(((ModelTopGuardCell)cell).cellmanifest.nametText, text);
        }
    }

    /// <summary>
    /// Keeps each label over its entity's head and the fighting NPCs' bars at their HP share.
    /// </summary>
    protected override void OnUpdate()
    {
        BaseEntity player = EntityManager.MainPlayer;
        if (m_reloadSkillID != 0 && (player == null || !player.BelongSkill(m_reloadSkillID)))
        {
            m_reloadSkillID = 0;
            Refresh(NetObjectManager.MainPlayer);
        }
        Camera camera = Camera.main;
        foreach (KeyValuePair<long, LoopViewPoolCell> pair in m_labels)
        {
            BaseEntity entity = EntityManager.GetEntity(pair.Key);
            if (entity == null || entity.NetObject == null)
            {
                continue;
            }
            Slider bar = pair.Value is ModelTopCell ? ((ModelTopCell)pair.Value).cellmanifest.slider
                : pair.Value is ModelTopGuardCell ? ((ModelTopGuardCell)pair.Value).cellmanifest.guardSlider : null;
            long maxHp = GameConvert.LongConvert(entity.NetObject.GetProperty<object>("MaxHP", 0));
            if (bar != null && maxHp > 0)
            {
                bar.value = (float)GameConvert.LongConvert(entity.NetObject.GetProperty<object>("HP", 0)) / maxHp;
            }
            Transform head = entity.FindBindPoint("head_01");
            if (camera == null || head == null)
            {
                continue;
            }
            Vector2 pos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_root, camera.WorldToScreenPoint(head.position), PanelManager.uiCamera, out pos);
            pair.Value.cacheRectTransform.anchoredPosition = pos;
        }
    }
}
