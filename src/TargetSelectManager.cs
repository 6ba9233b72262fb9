/*
 * Picks one hostile target to show in TargetInfoPanel. Creation events add the IDs of enemy
 * players and boss NPCs to a list, and destruction and scene exit remove them. Each frame Update
 * walks the list with OnEnumerateEntityId, which opens the panel for the first candidate in range
 * and closes it when the selected one leaves range or is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetSelectManager : ManagerTemplate<TargetSelectManager>
{
    /// <summary> 已选中的Id </summary>
    long selectedId;

    /// <summary>
    /// Candidate IDs in creation order, so earlier candidates are tried first each frame.
    /// </summary>
    LinkedList<long> activeEntitys = new LinkedList<long>();

    protected override void InitManager()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EntityCreated, OnEntityCreated);
        GameEventManager.RegisterEvent(GameEventTypes.EntityDestroy, OnEntityDestroy);
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, OnExitScene);
    }

    private void OnExitScene(GameEventTypes eventType, object[] args)
    {
        activeEntitys.Clear();
    }

    void OnEntityCreated(GameEventTypes eventType, object[] args)
    {
        BaseEntity entity = args[0] as BaseEntity;
        if (entity is PlayerEntity)
        {
            // 1.排除主角自身及客户端实体
            if (EntityManager.MainPlayer == null || EntityManager.MainPlayer == entity || EntityManager.CheckClientEntity(entity.ID))
            {
                return;
            }
            // 2.玩家是敌对的
            if (!RuleUtils.IsEnemy(EntityManager.MainPlayer, entity))
            {
                return;
            }
            // 3.做好活动的标记
            activeEntitys.AddLast(entity.ID);
        }
        else if (entity is NpcEntity)
        {
            // NPCs qualify by a non-zero BossType property, read as 0 when absent, and they skip
            // the enemy check that players get.
            int bossType = entity.NetObject.GetProperty<int>("BossType", 0);
            if (bossType != 0)
            {
                activeEntitys.AddLast(entity.ID);
            }
        }
    }

    void OnEntityDestroy(GameEventTypes eventType, object[] args)
    {
        BaseEntity entity = args[0] as BaseEntity;
        // The panel closes only when the destroyed entity was both listed and the selected one.
        LinkedListNode<long> node = activeEntitys.Find(entity.ID);
        if (node != null)
        {
            activeEntitys.Remove(entity.ID);
            if (selectedId == entity.ID)
            {
                PanelManager.ClosePanel("TargetInfoPanel");
            }
        }
    }

    protected override void OnDestroy()
    {
        
    }

    private void Update()
    {
        int count = activeEntitys.Count;
        if (count <= 0)
        {
            return;
        }
        // 列出范围内的活动实体对象
        EnumerateEntityId(OnEnumerateEntityId, count);
    }

    /// <summary>
    /// Return true to keep scanning and false to stop. An open panel stops the scan at the selected
    /// target, so only one target is shown at a time.
    /// </summary>
    bool OnEnumerateEntityId(long entityid)
    {
        BaseEntity entity = EntityManager.GetEntity(entityid);
        if (entity == null)
        {
            // An ID with no entity stays listed and is skipped.
            return true;
        }
        // 检查距离
        bool inRange = ValidateDistance(entity);
        // Closing the panel here lets a later in-range candidate be chosen in the same pass.
        if (selectedId == entityid && !inRange)
        {
            PanelManager.ClosePanel("TargetInfoPanel");
            return true;
        }
        if (PanelManager.IsOpen("TargetInfoPanel"))
        {
            // While the panel is open the scan stops at the selected ID, so no other candidate
            // replaces it. With list A, B, B selected and A in range, A returns true and B returns
            // false.
            return selectedId != entityid;
        }
        if (!inRange)
        {
            return true;
        }
        selectedId = entityid;
        PanelManager.OpenPanel("TargetInfoPanel", UILAYER.LOW, entity);
        return false;
    }

    void EnumerateEntityId(TargetSelectCallback callback, int count)
    {
        LinkedListNode<long> curNode = this.activeEntitys.First;
        // Walks at most count nodes, the list size taken before the scan, and stops when the
        // callback returns false.
        for (int i = 0; i < count; i++)
        {
            // 先获取下一节点，以防当前结点被移除
            LinkedListNode<long> nextNode = curNode.Next;
            if (!callback(curNode.Value))
            {
                break;
            }
            curNode = nextNode;
        }
    }

    bool ValidateDistance(BaseEntity entity)
    {
        if (EntityManager.MainPlayer == null || entity == null)
        {
            return false;
        }
        if (entity is PlayerEntity)
        {
            // Players are always in range. NPCs need a positive ChaseRange: with range 10 a
            // distance of 10 passes and 10.5 fails, and a missing range fails.
            return true;
        }
        Vector3 pos = EntityManager.MainPlayer.Position;
        float range = entity.NetObject.GetProperty<float>("ChaseRange", 0f);
        if (range <= 0)
        {
            return false;
        }
        float dist = Vector3.Distance(entity.Position, pos);
        if (dist > range)
        {
            return false;
        }
        return true;
    }
}
