/*
 * Keeps live game entities in a static id-keyed map and builds them from network objects, reusing
 * pooled entities of the same config when it can. Server move, rotate, relocate and skill messages
 * are routed to entities by id. Each frame Update rebuilds one bounding sphere per entity for a
 * Unity CullingGroup, shows or hides entities by distance once per second, and trims the reuse
 * pool, while PickEntity ray-tests only the spheres the group reports visible. LateUpdate picks
 * the nearest enemy inside the main player's attack polygon every quarter second and requests it
 * as the target. Scene entry binds the culling group to the main camera, and scene exit clears the
 * maps and the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using XLua;
using System;

[Hotfix]
public class EntityManager : ManagerTemplate<EntityManager>
{
    /// <summary>
    /// Entities made through CreateClientEntityFromNetObject, keyed by net object id and kept apart
    /// from entityMap; PutEntity refuses any entity whose id is here, so these are never pooled.
    /// </summary>
    private static Dictionary<long, BaseEntity> clientEntityMap = new Dictionary<long, BaseEntity>();

    /// <summary>
    /// Pool size above which UpdateEntityPool starts destroying entities: with 5, a sixth pooled
    /// entity lets the oldest one be removed.
    /// </summary>
    private const int ENTITY_POOL_COUNT = 5;
    /// <summary>
    /// Entities parked for reuse, oldest first; FetchEntity takes matches out, and UpdateEntityPool
    /// destroys from the front.
    /// </summary>
    private static List<BaseEntity> entityPool = new List<BaseEntity>();

    /// <summary>
    /// Main registry keyed by entity ID; culling, picking, the Find/Collect searches and enemy
    /// selection all iterate it.
    /// </summary>
    private static Dictionary<long, BaseEntity> entityMap = new Dictionary<long, BaseEntity>();
    private static CullingGroup cullingGroup;        // Fowards cullign the objects

    /// <summary>
    /// The three buffers are parallel: slot i holds a sphere, boundingIndex2ObjID[i] holds the id
    /// of the entity it belongs to, and visibleIndicesBuff receives slot indices. Update grows all
    /// three together.
    /// </summary>
    private static BoundingSphere[] boundingSphereBuff = new BoundingSphere[100];
    private static int[] visibleIndicesBuff = new int[100];
    private static long[] boundingIndex2ObjID = new long[100];
    /// <summary>
    /// Count of filled slots from the last Update; CullingGroupQueryIndices scans only this many.
    /// </summary>
    private static int boundingSphereCount = 0;
    /// <summary>
    /// Seconds left until the next distance show/hide pass; Update resets it to one second whenever
    /// it drops below zero.
    /// </summary>
    private static float checkVisiblityTimer = 0;

    /// <summary>
    /// Maximum raycast length, in world units, for CheckDoorHit.
    /// </summary>
    private const float Legal_Offset = 0.5f; 

    #region ClientEntity
    /// <summary>
    /// Builds or reuses an entity and records it under the net object id, replacing any earlier
    /// entry with that id; a null result from creation is stored as well. The entity is not added
    /// to entityMap here.
    /// </summary>
    public static BaseEntity CreateClientEntityFromNetObject(NetObject netObj)
    {
        BaseEntity entity = CreateEntityFromNetObject(netObj);
        if (clientEntityMap.ContainsKey(netObj.ID))
            clientEntityMap[netObj.ID] = entity;
        else
            clientEntityMap.Add(netObj.ID, entity);
        return entity;
    }

    /// <summary>
    /// Returns null when the id is not registered.
    /// </summary>
    public static BaseEntity GetClientEntity(long id)
    {
        BaseEntity entity = null;
        clientEntityMap.TryGetValue(id, out entity);
        return entity;
    }

    public static bool CheckClientEntity(long id)
    {
        return clientEntityMap.ContainsKey(id);
    }

    /// <summary>
    /// Called once from InitManager; each handler looks its target up in entityMap by id and
    /// ignores messages for unknown ids.
    /// </summary>
    private void RegisterCustomMessages()
    {
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_PLAY_SKILL_ACTION, HandlePlaySkillAction);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_STOP_SKILL_ACTION, HandleStopSkillAction);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_MOVE, HandleMove);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_RELOCATE, HandleRelocate);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_ROTATE, HandleRotate);
    }

    private void HandleMove(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        // The sender id is read with the sequential reader so the remaining values stay
        // positioned; DeserializeMovement gets the list by ref and continues reading from there.
        long senderID = varList.ReadNextInt64();

        BaseEntity entity = GetEntity(senderID);
        if (entity != null)
        {
            entity.DeserializeMovement(ref varList);
        }
    }

    private void HandleRelocate(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        long senderID = varList.ReadNextInt64();

        BaseEntity entity = GetEntity(senderID);
        if (entity != null)
        {
            entity.DeserializeRelocate(ref varList);
        }
    }

    private void HandleRotate(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        long senderID = varList.ReadNextInt64();
        BaseEntity entity = GetEntity(senderID);
        if (entity != null)
        {
            entity.DeserializeRotate(ref varList);
        }
    }

    private void HandlePlaySkillAction(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        // Skill messages use indexed reads: slot 0 is the entity id, slot 1 the skill action id,
        // slot 2 the time offset.
        long id = varList.ReadInt64(0);
        int skillactionID = varList.ReadInt32(1);
        int timeOffset = varList.ReadInt32(2);

        BaseEntity pBaseEntity = GetEntity<BaseEntity>(id);
        if(pBaseEntity != null)
        {
            pBaseEntity.PlaySkillAction(skillactionID, timeOffset);
        }
    }

    private void HandleStopSkillAction(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        long id = varList.ReadInt64(0);
       
        BaseEntity pBaseEntity = GetEntity<BaseEntity>(id);
        if (pBaseEntity != null)
        {
            pBaseEntity.StopSkillAction();
        }
    }

    #endregion

    #region EntityPool
    /// <summary>
    /// Linear scan for the first pooled entity with the same ConfigID whose Ready flag is false; it
    /// is taken out of the pool and returned, or null comes back when none matches. The loop
    /// returns right after the removal, so iteration never continues over the changed list.
    /// </summary>
    private static BaseEntity FetchEntity(NetObject netObject)
    {
        int configID = netObject.ConfigID;

        for (int i = 0; i < entityPool.Count; i++)
        {
            BaseEntity entity = entityPool[i];
            if (entity.ConfigID == configID && !entity.Ready)
            {
                entityPool.Remove(entity);
                return entity;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns true only when the entity went into the pool: it needs a net object with a positive
    /// ConfigID, must not be a client entity, and its "Script" property must contain "AttackNpc".
    /// On false nothing is added.
    /// </summary>
    public static bool PutEntity(BaseEntity entity)
    {
        NetObject net = entity.NetObject;
        if (net == null || net.ConfigID <= 0)
        {
            return false;
        }

        if (CheckClientEntity(entity.NetObject.ID))
        {
            return false;
        }

        string script = net.GetProperty<string>("Script");
        if(script.Contains("AttackNpc")==false)
        {
            return false;
        }

        entityPool.Add(entity);
        return true;
    }

    /// <summary>
    /// Removes at most one entity per call, always the oldest at index 0, and only if its Ready
    /// flag is false. Example: with 7 pooled entities, two successive frames bring the count to 5.
    /// </summary>
    public static void UpdateEntityPool()
    {
        if (entityPool.Count > ENTITY_POOL_COUNT)
        {
            BaseEntity entity = entityPool[0];
            if (entity.Ready == false)
            {
                entity.Ready = true;
                entity.Remove(true);
                entityPool.RemoveAt(0);
            }
        }
    }
    #endregion

    /// <summary>
    /// Looked up on every access by NetObjectManager.MainPlayerID; null while that entity is
    /// unregistered or is not a PlayerEntity.
    /// </summary>
    public static PlayerEntity MainPlayer
    {
        get
        {
            return GetMainPlayerEntity();
        }
    }

    /// <summary>
    /// The culling group lives from here until OnDestroy disposes it, so the static picking and
    /// culling code needs InitManager to have run.
    /// </summary>
    protected override void InitManager()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, OnExitScene);

        RegisterCustomMessages();

        // Created once and handed the whole buffer; Update sets how many spheres are live and
        // hands over a larger buffer when the entity count outgrows it.
        cullingGroup = new CullingGroup();
        cullingGroup.SetBoundingSpheres(boundingSphereBuff);
    }

    /// <summary>
    /// Casts from the transform along its forward axis up to Legal_Offset; true only when the first
    /// collider hit is on the "Door" layer.
    /// </summary>
    public static bool CheckDoorHit(Transform playerTrans)
    {
        Ray ray = new Ray(playerTrans.position, playerTrans.forward);
         
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Legal_Offset))
        {
            int doorLayer = LayerMask.NameToLayer("Door");
            return doorLayer == hit.collider.gameObject.layer;
        }

        return false;
    }

    /// <summary>
    /// Skips entities that are not doors and doors that are broken, and returns the remaining door
    /// closest to the main player, or null. MainPlayer must be set whenever a door is present.
    /// </summary>
    public static BaseEntity GetNearestDoor()
    {
        BaseEntity nearestEntity = null;
        float nearestDistance = 0;
        foreach (KeyValuePair<long, BaseEntity> it in entityMap)
        {
            DoorEntityBase door = it.Value as DoorEntityBase;
            if (door == null)
            {
                continue;
            }

            if (door.IsBreak())
            {
                continue;
            }

            //比较距离
            float distance = Vector3.Distance(MainPlayer.transform.position, door.transform.position);
            if (nearestEntity == null || distance < nearestDistance)
            {
                nearestEntity = door;
                nearestDistance = distance;
            }
        }

        return nearestEntity;

    }

    /// <summary>
    /// Shared result list: each call to GetTeamWithMainPlayer clears and refills it, so a list
    /// returned earlier changes under its holder.
    /// </summary>
    static List<PlayerEntity> TeamWithMainPlayer = new List<PlayerEntity>();
    public static List<PlayerEntity> GetTeamWithMainPlayer()
    {
        TeamWithMainPlayer.Clear();

        foreach (KeyValuePair<long, BaseEntity> it in entityMap)
        {
            BaseEntity entity = it.Value;
            if (entity is PlayerEntity)
            {
                if (IsTeamWithMainPlayer((PlayerEntity)entity))
                {
                    TeamWithMainPlayer.Add((PlayerEntity)entity);
                }
            }
        }
        // Makes sure the main player is in the list even when the team record does not name it.
        if(TeamWithMainPlayer.Contains(MainPlayer) == false)
        {
            TeamWithMainPlayer.Add(MainPlayer);
        }
        return TeamWithMainPlayer;
    }

    /// <summary>
    /// Membership is by name: true when the entity's Name property equals the name column of any
    /// row in the main player's team record. It returns false when there is no main player net
    /// object or the record has no rows.
    /// </summary>
    public static bool IsTeamWithMainPlayer(PlayerEntity entity)
    {
        NetObject mainPlayerObj = NetObjectManager.MainPlayer;
        if(mainPlayerObj == null)
        {
            return false;
        }

        //查找自身的队友信息
        int records = mainPlayerObj.GetRecordRowNum(ValueDefine.Record_Team);
        string name = entity.NetObject.GetProperty<string>(ValueDefine.Name);
        for (int i=0;i< records;++i)
        {
            string teamName = GameConvert.StringConvert(mainPlayerObj.GetRecordValue(ValueDefine.Record_Team, i, (int)TEAM_REC.TEAM_REC_NAME));
            if(name == teamName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Linear scan that returns the first entity, in dictionary order, whose Name property matches,
    /// or null.
    /// </summary>
    public static BaseEntity GetEntityByName(string name)
    {
        foreach(BaseEntity item in entityMap.Values)
        {
            string other = item.NetObject.GetProperty<string>(ValueDefine.Name);

            if(name == other)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// PickEntity returns null until targetCamera is set here.
    /// </summary>
    private static void OnEnterScene(GameEventTypes eventType, object[] args)
    {
        cullingGroup.targetCamera = Camera.main;
        cullingGroup.enabled = true;
    }

    /// <summary>
    /// Zeroing boundingSphereCount makes picking see no spheres until the next Update. The maps and
    /// the pool are cleared without calling Remove on their entities.
    /// </summary>
    private static void OnExitScene(GameEventTypes eventType, object[] args)
    {
        cullingGroup.targetCamera = null;
        cullingGroup.enabled = false;
        boundingSphereCount = 0;

        entityMap.Clear();
        clientEntityMap.Clear();
        entityPool.Clear();
    }

    protected override void OnDestroy()
    {
        cullingGroup.Dispose();
        base.OnDestroy();
    }

    /// <summary>
    /// Tries the pool first and reinitializes a matching entity. Otherwise it makes a new
    /// GameObject and adds the component type mapped from the ConfigID. It returns null when no
    /// type is mapped or the component is not a BaseEntity. Registration in entityMap is left to
    /// AddEntity.
    /// </summary>
    public static BaseEntity CreateEntityFromNetObject(NetObject netObj)
    {
        BaseEntity entity = null;

        entity = FetchEntity(netObj);
        if (entity != null)
        {
            entity.ReInitEntity(netObj);
        }
        else
        { 
            GameObject newGo = new GameObject();
            System.Type type = EntityDefaultPropManager.GetEntityTypeByConfigID(netObj.ConfigID);
            if(type==null)
            {
                return null;
            }
            entity = newGo.AddComponent(type) as BaseEntity;
            if (entity == null)
            {
                return null;
            }          
            entity.InitEntity(netObj);
        }

        return entity;
    }

    /// <summary>
    /// Dictionary.Add throws if the ID is already registered.
    /// </summary>
    public static void AddEntity(BaseEntity entity)
    {
        entityMap.Add(entity.ID, entity);
    }

    /// <summary>
    /// Unregisters the entity before calling Remove(true); unknown ids are ignored.
    /// </summary>
    public static void RemoveEntity(long objID)
    {
        BaseEntity entity = null;
        if (entityMap.TryGetValue(objID, out entity))
        {
            entityMap.Remove(entity.ID);
            entity.Remove(true);
        }
    }

    public static BaseEntity GetEntity(long objID)
    {
        BaseEntity entity = null;
        entityMap.TryGetValue(objID, out entity);
        return entity;
    }

    /// <summary>
    /// Null when the id is missing or the entity is not a T.
    /// </summary>
    public static T GetEntity<T>(long objID) where T : BaseEntity
    {
        BaseEntity entity = null;
        entityMap.TryGetValue(objID, out entity);
        return entity as T;
    }

    /// <summary>
    /// Returns the first T, in dictionary order, for which the predicate holds; the predicate is
    /// called only for T instances.
    /// </summary>
    public static T FindEntity<T>(Func<BaseEntity, bool> findFunc) where T : BaseEntity
    {
        Dictionary<long, BaseEntity>.Enumerator iter = entityMap.GetEnumerator();
        while (iter.MoveNext())
        {
            BaseEntity entity = iter.Current.Value;
            if (entity is T)
            {
                if (findFunc(iter.Current.Value))
                {
                    return entity as T;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Appends every match of type T to list. The returned count only increases when maxCount is
    /// positive: with maxCount 3 it stops after the third match and returns 3, and with 0 there is
    /// no limit.
    /// </summary>
    public static int FindEntities<T>(ref List<T> list, Func<BaseEntity, bool> findFunc, int maxCount = 0)
        where T : BaseEntity
    {
        int findedCount = 0;
        Dictionary<long, BaseEntity>.Enumerator iter = entityMap.GetEnumerator();
        while (iter.MoveNext())
        {
            BaseEntity entity = iter.Current.Value;
            if (entity is T)
            {
                if (findFunc(iter.Current.Value))
                {
                    list.Add(entity as T);
                    if (maxCount > 0)
                    {
                        findedCount++;
                        if (findedCount >= maxCount)
                        {
                            return findedCount;
                        }
                    }
                }
            }
        }
        return findedCount;
    }

    /// <summary>
    /// Returns 0 for a null list; otherwise it matches entities whose net object has this ConfigID.
    /// </summary>
    public static int FindEntitiesByConfigID<T>(ref List<T> list, int configID, int maxCount = 0)
        where T : BaseEntity
    {
        if (list == null)
            return 0;

        return FindEntities<T>(ref list, delegate (BaseEntity entity)
        {
            return (entity.NetObject != null && entity.NetObject.ConfigID == configID);

        }, maxCount);
    }

    public static T FindEntityByConfigID<T>(int configID)
        where T : BaseEntity
    {
        return FindEntity<T>(delegate (BaseEntity entity) {
            return (entity.NetObject != null && entity.NetObject.ConfigID == configID);
        });
    }

    /// <summary>
    /// Appends every entity that passes the predicate; result is not cleared first.
    /// </summary>
    public static void CollectEntities(Func<BaseEntity, bool> collectFunc, ref List<BaseEntity> result)
    {
        Dictionary<long, BaseEntity>.Enumerator iter = entityMap.GetEnumerator();
        while (iter.MoveNext())
        {
            BaseEntity entity = iter.Current.Value;
            if (collectFunc(entity))
            {
                result.Add(entity);
            }
        }
    }

    /// <summary>
    /// Like the overload above, but the predicate also receives the reference entity, which is
    /// tested like any other if it is in the map.
    /// </summary>
    public delegate bool CollectEntityCallback(BaseEntity thisEntity, BaseEntity otherEntity);
    public static void CollectEntities(CollectEntityCallback collectFunc, BaseEntity thisEnttiy, ref List<BaseEntity> result)
    {
        Dictionary<long, BaseEntity>.Enumerator iter = entityMap.GetEnumerator();
        while (iter.MoveNext())
        {
            BaseEntity entity = iter.Current.Value;
            if (collectFunc(thisEnttiy, entity))
            {
                result.Add(entity);
            }
        }
    }

    /// <summary>
    /// An ID of 0 never counts as the main player.
    /// </summary>
    public static bool IsMainPlayer(BaseEntity entity)
    {
        return entity != null
            && entity.ID != 0
            && entity.ID == NetObjectManager.MainPlayerID;
    }

    /// <summary>
    /// Compares against MainPlayer's GameObject, so MainPlayer must be non-null.
    /// </summary>
    public static bool IsMainPlayer(GameObject entity)
    {
        return MainPlayer.gameObject == entity;
    }

    private static PlayerEntity GetMainPlayerEntity()
    {
        return GetEntity<PlayerEntity>(NetObjectManager.MainPlayerID);
    }

    public static BaseEntity PickEntity(Vector3 mousePosition)
    {
        return PickEntity(mousePosition, null);
    }

    /// <summary>
    /// Writes into result, starting at position 0, the slot indices whose visibility equals
    /// visible, and returns how many were written. Update keeps result at least boundingSphereCount
    /// long.
    /// </summary>
    private static int CullingGroupQueryIndices(bool visible, int[] result, int firstIndex)
    {
        int num = 0;
        for (int i = 0; i < boundingSphereCount; i++)
        {
            if (cullingGroup.IsVisible(i) == visible)
            {
                result[num++] = i;
            }
        }
        return num;
    }

    /// <summary>
    /// Picks the visible entity whose sphere the screen ray passes through nearest the camera. A
    /// non-null entityType needs an exact runtime type match, so subclasses are skipped.
    /// </summary>
    public static BaseEntity PickEntity(Vector3 mousePosition, System.Type entityType)
    {
        int cullingCount = CullingGroupQueryIndices(true, visibleIndicesBuff, 0);
        Camera camera = cullingGroup.targetCamera;
        if (camera == null)
        {
            return null;
        }
        Ray ray = camera.ScreenPointToRay(mousePosition);
        float minDistance = float.MaxValue;
        BaseEntity returnEntity = null;

        for (int i = 0; i < cullingCount; i++)
        {
            int boundingIndex = visibleIndicesBuff[i];
            long objID = boundingIndex2ObjID[boundingIndex];
            BaseEntity entity = GetEntity(objID);
            if (entity == null)
            {
                continue;
            }

            if (entityType != null && entity.GetType() != entityType)
            {
                continue;
            }

            // dist projects the origin-to-center vector onto the unit ray direction, giving the
            // ray distance of the point closest to the sphere center; a negative value means the
            // center is behind the origin.
            Vector3 centerPosition = boundingSphereBuff[boundingIndex].position;
            Vector3 OC = centerPosition - ray.origin;
            Vector3 rayDirection = ray.direction.normalized;
            float dist = Vector3.Dot(OC, rayDirection);
            if (dist < 0)
            {
                continue;
            }

            // Example: origin (0,0,0), direction (0,0,1), center (1,0,5) gives dist 5 and P
            // (0,0,5); the center is 1 from P, inside radius 2, so the sphere is a hit at depth 5.
            Vector3 P = ray.origin + rayDirection * dist; //投影点
            float distanceWithP = Vector3.Distance(centerPosition, P);
            if (distanceWithP < boundingSphereBuff[boundingIndex].radius)
            {
                //get the minimum distance
                if (dist < minDistance)
                {
                    minDistance = dist;
                    returnEntity = entity;
                }
            }
        }

        return returnEntity;
    }

    public static void RefreshShadowSettings()//处理软件在实体基于对应设置里修改了全局Shadow设置
    {
        Dictionary<long, BaseEntity>.Enumerator e = entityMap.GetEnumerator();
        while(e.MoveNext())
        {
            e.Current.Value.RefreshShadowSettings();
        }
    }

    /// <summary>
    /// Runs every frame: rebuilds the culling spheres from entityMap, runs the distance visibility
    /// pass when the timer expires, then trims the pool.
    /// </summary>
    void Update()
    {
        Vector3 mainPlayerPos = Vector3.zero;
        bool checkInVP = false;
        checkVisiblityTimer -= Time.deltaTime;
        if (checkVisiblityTimer < 0)
        {
            checkVisiblityTimer = 1.0f;
            if (MainPlayer != null)
            {
                checkInVP = true;
                mainPlayerPos = MainPlayer.Position;
            }
        }


        // Grows all three buffers to exactly entityMap.Count and hands the new sphere array to the
        // culling group, which works on the array it was given; e.g. 120 entities make all three
        // length 120.
        if (entityMap.Count > boundingSphereBuff.Length)
        {
            int newSize = entityMap.Count;
            Array.Resize(ref boundingSphereBuff, newSize);
            Array.Resize(ref visibleIndicesBuff, newSize);
            Array.Resize(ref boundingIndex2ObjID, newSize);
            cullingGroup.SetBoundingSpheres(boundingSphereBuff);
        }

        Dictionary<long, BaseEntity>.Enumerator iter = entityMap.GetEnumerator();

        int index = 0;

        while (iter.MoveNext())
        {
            KeyValuePair<long, BaseEntity> entityKeyOnPair = iter.Current;
            // Null entries and entries without a transform get no slot, so index can end below
            // entityMap.Count while the filled slots stay packed.
            if (entityKeyOnPair.Value == null)
            {
                continue;
            }

            if (entityKeyOnPair.Value.transform == null)
            {
                continue;
            }

            Vector3 position = entityKeyOnPair.Value.Position;
            // Sphere centered one unit above the entity's position, radius 2.
            boundingSphereBuff[index].position = position + (Vector3.up);
            boundingSphereBuff[index].radius = 2;
            boundingIndex2ObjID[index] = entityKeyOnPair.Key;
            ++index;
            // Once per second, entities more than 18 units from the main player are hidden and the
            // rest shown; the main player itself is at distance 0.
            if (checkInVP)
            {
                if (Vector3.Distance(mainPlayerPos, position) > 18f)
                    entityKeyOnPair.Value.HideByDistance();
                else
                    entityKeyOnPair.Value.ShowByDistance();
            }
        }

        // The culling group considers only the first index spheres.
        boundingSphereCount = index;
        cullingGroup.SetBoundingSphereCount(index);

        //销毁判定
        UpdateEntityPool();
    }

    #region EnemyEntity

    /// <summary>
    /// Accumulated seconds; enemy selection runs once this passes GetEnemyEntityScale, 0.25 s, and
    /// then resets it.
    /// </summary>
    private float time = 0;
    private float GetEnemyEntityScale = 0.25f;
    private BaseEntity curEnemyEntity = null;
    /// <summary>
    /// Vertices of the attack area polygon, tested on the XZ plane.
    /// </summary>
    private List<Vector3> mainPlayerAttackPointS = new List<Vector3>();

    void LateUpdate()
    {
        GetEnemyEntity();
    }

    //获取视角内最近的目标
    private void GetEnemyEntity()
    {
        time += Time.deltaTime;

        if (time > GetEnemyEntityScale)
        {
            time = 0;
            if (MainPlayer == null)
            {
                return;
            }

            // Without an attack field of view, selection is cleared and RequestSelectTarget(0,
            // false) is sent on every run.
            if (MainPlayer.AttackFieldOfView == null)
            {
                if (curEnemyEntity != null)
                {
                    curEnemyEntity = null;
                }
                MainPlayer.RequestSelectTarget(0, false);
                return;
            }

            //获取触发范围
            mainPlayerAttackPointS.Clear();
            mainPlayerAttackPointS.AddRange(MainPlayer.AttackFieldOfView.viewPoints);

            BaseEntity EnemyEntity = null;
            Dictionary<long, BaseEntity>.Enumerator iter = entityMap.GetEnumerator();
            float Distance = 0;
            while (iter.MoveNext())
            {
                BaseEntity baseEntity = iter.Current.Value;

                if (IsMainPlayer(baseEntity))
                {
                    continue;
                }

                if (baseEntity.AvatarModel == null)
                {
                    continue;
                }
                if (baseEntity.AvatarModel.gameObject.activeSelf == false)
                {
                    continue;
                }

                if (baseEntity is PlayerEntity == false
                    && baseEntity is NpcEntity == false)
                {
                    continue;
                }

                bool IsInside = false;

                var Point = baseEntity.Position;

                // The main player's position is added as a polygon vertex if it is absent.
                if (!mainPlayerAttackPointS.Contains(MainPlayer.Position))
                    mainPlayerAttackPointS.Add(MainPlayer.Position);
                var numPoints = mainPlayerAttackPointS.Count;
                // Even-odd crossing test on XZ: each edge (j, i) that straddles Point.z with its
                // crossing to the right of Point.x flips IsInside. The division runs only after
                // the straddle check passes, so p2.z - p1.z is never zero. Example: square
                // (0,0),(2,0),(2,2),(0,2) and point (1,1): only the x=2 edge flips, so the point
                // is inside.
                for (int i = 0, j = numPoints - 1; i < numPoints; j = i++)
                {
                    var p1 = mainPlayerAttackPointS[i];
                    var p2 = mainPlayerAttackPointS[j];

                    if (((p1.z > Point.z) != (p2.z > Point.z)) && (Point.x < ((((p2.x - p1.x) * (Point.z - p1.z)) / (p2.z - p1.z)) + p1.x)))
                        IsInside = !IsInside;
                }

                // A candidate must be inside the polygon, an enemy by RuleUtils, have NpcType 5,
                // and have a nonzero isTarget in its config; isTarget defaults to 1 when no config
                // exists. The closest such candidate wins.
                int npcType = baseEntity.NetObject.GetProperty<int>("NpcType");
                int isTarget = 1;
                NpcCfg npcCfg = ConfigManager.Get<NpcCfgLoader>().GetConfig(baseEntity.NetObject.ConfigID);
                if(npcCfg != null)
                {
                    isTarget = npcCfg.isTarget;
                }
                if (IsInside && RuleUtils.IsEnemy(MainPlayer, baseEntity) && npcType == 5 && isTarget != 0)
                {
                    float distance = Vector3.Distance(MainPlayer.transform.position, baseEntity.transform.position);
                    if (EnemyEntity == null || distance < Distance)
                    {
                        EnemyEntity = baseEntity;
                        Distance = distance;
                    }
                }

            }

            // A selection request goes out only on change: 0 when the target is lost, the new ID
            // when a different entity is found.
            if (EnemyEntity == null && curEnemyEntity != null)
            {
                curEnemyEntity = null;
                MainPlayer.RequestSelectTarget(0, false);
            }

            if (EnemyEntity != null && EnemyEntity != curEnemyEntity)
            {
                curEnemyEntity = EnemyEntity;
                MainPlayer.RequestSelectTarget(EnemyEntity.ID, false);
            }

            mainPlayerAttackPointS.Clear();
        }
    }
    #endregion
}
