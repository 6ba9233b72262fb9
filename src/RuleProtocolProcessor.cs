/*
 * Receives the server's custom rule and skill messages, decodes each one from a QuickVarList in a
 * fixed field order, and acts on client entities, bullet trajectories, effects and scene triggers.
 * Initialize registers the handlers and loads RuleLoader, so it has to run before any message that
 * reads rule config arrives. OnRuleMessageProcessor handles every message type in the rule-head
 * range: it reads a header, hands the skill-level part to OnSkillCustom, and then sends each
 * target's part through _OnMsgExecute, which either routes a custom type through OnRuleCustom or
 * runs a configured rule execute. Static dictionaries keyed by bullet ident, and by object id plus
 * rule id, hold the running trajectories and effects so that later end or remove messages can stop
 * them; scene exit clears all of them. Enter-scene and exit-scene listeners register the player
 * and scene record callbacks, then rebuild the scene's simple triggers and the list of event ids
 * from those records.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class RuleProtocolProcessor : ManagerTemplate<RuleProtocolProcessor>
{
    /// <summary>
    /// Running bullets keyed by the server's bullet ident. An entry is added only when
    /// TrajectoryManager.Play returns an object. The remove message deletes it and scene exit
    /// clears it; the finish callbacks only read the entry and leave it in place.
    /// </summary>
    static Dictionary<long, TrajectoryObject> trajectoryDic = new Dictionary<long, TrajectoryObject>();
    /// <summary>
    /// One effect per bullet ident: either the effect that follows a moving trajectory or the
    /// stationary effect of a non-moving bullet. Removal always goes through StopImmediate before
    /// the entry is dropped.
    /// </summary>
    static Dictionary<long, EffectObject> trajectoryEffectDic = new Dictionary<long, EffectObject>();
    /// <summary>
    /// Maps object id to rule or config id to the effects appended with the RULE destroy type. They
    /// are stopped when that object's skill or buffer with the same id ends, or on scene exit.
    /// </summary>
    static Dictionary<long, Dictionary<int, List<EffectObject>>> ruleEffectDic = new Dictionary<long, Dictionary<int, List<EffectObject>>>();
    /// <summary>
    /// Same shape as ruleEffectDic but for FLOW effects. Each new flow step, skill end and buffer
    /// end stops the list for its object and rule pair, so a looping flow effect lasts at most one
    /// flow stage.
    /// </summary>
    static Dictionary<long, Dictionary<int, List<EffectObject>>> flowEffectDic = new Dictionary<long, Dictionary<int, List<EffectObject>>>();
    /// <summary>
    /// Event ids collected from the main player's event records by UpdateRuntimeCantShowEffect;
    /// rebuilt on every record change and emptied on scene exit.
    /// </summary>
    static List<int> runtimeCantShowEffect = new List<int>();
    /// <summary>
    /// Assigned in Initialize; the flow handlers and OnRuleExecute dereference it directly.
    /// </summary>
    static RuleConfigCfgLoader RuleLoader = null;

    public RuleProtocolProcessor() { }

    /// <summary>
    /// Reads an Int64 target id and then a string action name; when the entity exists it only logs
    /// the pair.
    /// </summary>
    static void OnServerPlayNormalAction(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        long targetID = varList.ReadNextInt64();
        string actionName = varList.ReadNextString();
        BaseEntity entity = GetEntity(targetID);
        if (entity != null)
            Debug.LogFormat("[{0}] play action [{1}]", entity, actionName);
    }

    /// <summary>
    /// Reads only the target id; an unknown or missing entity is ignored.
    /// </summary>
    static void OnServerPlayHurtAction(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        long targetID = varList.ReadNextInt64();
        BaseEntity entity = GetEntity(targetID);
        if (entity != null)
            entity.PlayAdditveHit();
    }

    /// <summary>
    /// The buffer end carries no payload. It stops both the flow and rule effects registered under
    /// this object and rule id.
    /// </summary>
    static void OnServerBufferEnd(SERVER_CUSTOM_MESSAGE_ENUM msgType, long objectID, int ruleID, QuickVarList varList)
    {
        FlowFinishOfEffect(objectID, ruleID);
        RuleFinishOfEffect(objectID, ruleID);
    }

    #region ButtleProcesser
    /// <summary>
    /// Clears leftover trajectories at registration so that a new Initialize cycle starts with
    /// empty maps.
    /// </summary>
    static void ListenerButtle()
    {
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_BUTTLE_REMOVE, OnServerButtleRemove);
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, OnButtleExiteScene);

        ClearTrajectory();
    }

    static void UnListenerButtle()
    {
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_BUTTLE_REMOVE, OnServerButtleRemove);
        GameEventManager.UnregisterEvent(GameEventTypes.ExitScene, OnButtleExiteScene);

        ClearTrajectory();
    }

    static void OnButtleExiteScene(GameEventTypes eventType, object[] args)
    {
        ClearTrajectory();
    }

    /// <summary>
    /// Recreates the maps if they are null so that the loops below cannot dereference null. Every
    /// trajectory and non-null effect is stopped first, and the maps are cleared only after both
    /// loops, because changing a Dictionary while enumerating it throws.
    /// </summary>
    static void ClearTrajectory()
    {
        if (trajectoryDic == null)
            trajectoryDic = new Dictionary<long, TrajectoryObject>();
        if (trajectoryEffectDic == null)
            trajectoryEffectDic = new Dictionary<long, EffectObject>();
        //清除trajectory
        foreach (TrajectoryObject trajectory in trajectoryDic.Values)
        {
            trajectory.Stop();
        }
        //清除轨迹特效
        IEnumerator eListEffect = trajectoryEffectDic.Values.GetEnumerator();
        while (eListEffect.MoveNext())
        {
            EffectObject effect = (EffectObject)eListEffect.Current;
            if (effect != null)
                effect.StopImmediate();
        }

        trajectoryDic.Clear();
        trajectoryEffectDic.Clear();
    }

    /// <summary>
    /// Reads a prefab id and then a point whose nullable components default to 0. A prefab id of 0
    /// or less plays nothing. The effect is stored under the bullet ident, so a later remove
    /// message for that ident stops it.
    /// </summary>
    static void OnServerBulletDontMove(SERVER_CUSTOM_MESSAGE_ENUM msgType,long host, int rule_id,long ident, QuickVarList varList)
    {
        int prefabId = varList.ReadNextInt32();
        DranenorPoint point = (DranenorPoint)varList.ReadNextObject();
        float x =point.x != null ? (float)point.x : 0f;
        float y = point.y != null ? (float)point.y : 0f;
        float z = point.z != null ? (float)point.z : 0f;
        float face_angle = point.o != null ? (float)point.o : 0f;

        if (prefabId <= 0)
            return;

        // The facing angle o is used as radians in the XZ plane: o = 0 gives a direction of
        // (1,0,0), facing +X, and o = π/2 gives (0,0,1), facing +Z.
        Vector3 dir = new Vector3(Mathf.Cos(face_angle), 0, Mathf.Sin(face_angle));
        Quaternion rotation = Quaternion.LookRotation(dir, Vector3.up);
        EffectObject effect = EffectManager.Play(prefabId, new Vector3(x, y, z), rotation, EffectRuntimeQuality.High);
        if (effect != null)
            trajectoryEffectDic.Add(ident, effect);
    }

    /// <summary>
    /// Stops and drops the trajectory if one exists. The effect removal runs in any case, which
    /// also covers non-moving bullets that have only an effect entry.
    /// </summary>
    static void OnServerButtleRemove(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        long bulletID = varList.ReadNextInt64();
        if (trajectoryDic.ContainsKey(bulletID))
        {
            trajectoryDic[bulletID].Stop();
            trajectoryDic.Remove(bulletID);
        }
        RemoveTrajectoryEffect(bulletID);
    }

    /// <summary>
    /// Payload order: prefab id, flying effect id, finish effect id, aim entity id, start point,
    /// skill config id. The bullet homes in on the aim entity from the start point.
    /// </summary>
    static void OnServerButtleTarget(SERVER_CUSTOM_MESSAGE_ENUM msgType, long host, int rule_id, long ident, QuickVarList varList)
    {
        int prefabId = varList.ReadNextInt32();
        int effectID = varList.ReadNextInt32();
        int finishEffectID = varList.ReadNextInt32();
        long aim = varList.ReadNextInt64();
        DranenorPoint point = (DranenorPoint)varList.ReadNextObject();
        int skillConfigID = varList.ReadNextInt32();

        float x = point.x != null ? (float)point.x : 0f;
        float y = point.y != null ? (float)point.y : 0f;
        float z = point.z != null ? (float)point.z : 0f;

        // A repeated ident is rejected before Dictionary.Add below, which throws on an existing
        // key.
        if (trajectoryDic.ContainsKey(ident))
        {
            Debug.LogWarningFormat("target bullet error, repeat bullet:{0}", ident);
            return;
        }

        BaseEntity hostEntity = GetEntity(host);
        Vector3 hostPoint = new Vector3(x, y, z);
        // Only NPC hosts replace the server start point with the transform named by the skill
        // config's BindPoint. Other hosts, or a missing bind transform, keep the point from the
        // message.
        if (hostEntity is NpcEntity)
        {
            SkillMainCfg skillCfg = ConfigManager.Get<SkillMainCfgLoader>().GetValue(skillConfigID);
            string bindPoint = skillCfg.BindPoint;
            if (bindPoint != null)
            {
                Transform bindTransform = hostEntity.GetEffectObject(bindPoint);
                if (bindTransform != null)
                    hostPoint = bindTransform.position;
            }
        }

        BaseEntity targetEntity = GetEntity(aim);
        if (targetEntity == null || targetEntity.transform == null)
        {
            Debug.LogWarningFormat("target bullet error, not find target:{0}", aim);
            return;
        }

        // The destination is the target's "body_01" bind transform, not a fixed position, so the
        // trajectory can follow a moving target.
        Transform target = targetEntity.FindBindPoint("body_01");
        if (target == null)
        {
            Debug.LogWarningFormat("target bullet error, not find target bind point");
            return;
        }

        if (prefabId > 0)
        {
            // Runs when the trajectory finishes. If the ident is still tracked, it reads the
            // bullet's last pose, stops the flying effect and plays the finish effect there. A
            // bullet removed earlier by the server therefore plays no finish effect.
            TrajectoryObject trajectory = TrajectoryManager.Play(prefabId, hostPoint, target, () =>
            {
                TrajectoryObject targetTrajectory = null;
                if (trajectoryDic.TryGetValue(ident, out targetTrajectory))
                {
                    Vector3 position = targetTrajectory.Position;
                    Quaternion rotation = targetTrajectory.Rotation;
                    RemoveTrajectoryEffect(ident);

                    EffectManager.Play(finishEffectID, position, rotation, EffectRuntimeQuality.High);
                }
            });
            // The ident is stored before the follow effect is attached, and it is stored only when
            // Play returned an object.
            if (trajectory != null)
            {
                trajectoryDic.Add(ident, trajectory);
                FlowTrajectoryEffect(ident, trajectory, effectID);
            }
        }
    }

    /// <summary>
    /// Does nothing when the map is null or the ident has no effect, so callers may call it for any
    /// bullet.
    /// </summary>
    static void RemoveTrajectoryEffect(long bulletID)
    {
        if (trajectoryEffectDic == null)
            return;
        if (!trajectoryEffectDic.ContainsKey(bulletID))
            return;
        trajectoryEffectDic[bulletID].StopImmediate();
        trajectoryEffectDic.Remove(bulletID);
    }

    /// <summary>
    /// Reads head id, tail id and effect id. When both entities exist and are Ready, it only logs
    /// them; otherwise it logs an error.
    /// </summary>
    static void OnServerLightningChain(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        long bulletHead = varList.ReadNextInt64();
        long bulletTail = varList.ReadNextInt64();
        int effectID = varList.ReadNextInt32();

        BaseEntity headEntity = GetEntity(bulletHead);
        BaseEntity tailEntity = GetEntity(bulletTail);
        if (headEntity == null || !headEntity.Ready || tailEntity == null || !tailEntity.Ready)
        {
            Debug.LogErrorFormat("lightning chain error, not find entity head target:{0}  tail target:{1}", 
                bulletHead.ToString(), bulletTail.ToString());
            return;
        }
        Debug.LogFormat("lightning chain head:{0}  tail:{1}  effectID:{2}", bulletHead, bulletTail, effectID);
    }

    /// <summary>
    /// The effect is played on the trajectory's Transform so that it travels with the bullet. An id
    /// of 0 or less means no flying effect.
    /// </summary>
    static void FlowTrajectoryEffect(long bulletID, TrajectoryObject trajectory, int effectID)
    {
        if (effectID <= 0)
            return;
        EffectObject effect = EffectManager.Play(effectID, trajectory.Transform, EffectRuntimeQuality.High);
        if (effect != null)
            trajectoryEffectDic.Add(bulletID, effect);
    }

    /// <summary>
    /// Same layout as the target bullet, except that two points replace the aim id: the bullet
    /// flies from the start point, or the NPC bind point, to a fixed end position.
    /// </summary>
    static void OnServerButtlePosition(SERVER_CUSTOM_MESSAGE_ENUM msgType, long host, int rule_id, long ident, QuickVarList varList)
    {
        int prefabId = varList.ReadNextInt32();
        int effectID = varList.ReadNextInt32();
        int finishEffectID = varList.ReadNextInt32();
        DranenorPoint startPoint = (DranenorPoint)varList.ReadNextObject();
        DranenorPoint endPoint = (DranenorPoint)varList.ReadNextObject();
        int skillConfigID = varList.ReadNextInt32();

        Vector3 point = EntityManager.MainPlayer.Position;

        if (trajectoryDic.ContainsKey(ident))
        {
            Debug.LogErrorFormat("target bullet error, repeat bullet:{0}", ident);
            return;
        }

        float startX = startPoint.x != null ? (float)startPoint.x : 0f;
        float startZ = startPoint.z != null ? (float)startPoint.z : 0f;
        float startY = startPoint.y != null ? (float)startPoint.y : 0f;

        float endX = endPoint.x != null ? (float)endPoint.x : 0f;
        float endY = endPoint.y != null ? (float)endPoint.y : 0f;
        float endZ = endPoint.z != null ? (float)endPoint.z : 0f;

        BaseEntity entity = GetEntity(host);
        Vector3 fromPoint = new Vector3(startX, startY, startZ);
        if (entity is NpcEntity)
        {
            SkillMainCfg skillCfg = ConfigManager.Get<SkillMainCfgLoader>().GetValue(skillConfigID);
            string bindPoint = skillCfg.BindPoint;
            if (bindPoint != null)
            {
                Transform bindTransform = entity.GetEffectObject(bindPoint);
                if (bindTransform != null)
                    fromPoint = bindTransform.position;
            }
        }

        if (prefabId > 0)
        {
            // The destination is a Vector3 here, so the bullet does not follow any entity. The
            // finish callback behaves exactly as in OnServerButtleTarget.
            TrajectoryObject trajectory = TrajectoryManager.Play(prefabId, fromPoint, new Vector3(endX, endY, endZ), () =>
            {
                TrajectoryObject targetTrajectory = null;
                if (trajectoryDic.TryGetValue(ident, out targetTrajectory))
                {
                    Vector3 position = targetTrajectory.Position;
                    Quaternion rotation = targetTrajectory.Rotation;
                    RemoveTrajectoryEffect(ident);
                    EffectManager.Play(finishEffectID, position, rotation, EffectRuntimeQuality.High);
                }
            });
            if (trajectory != null)
            {
                trajectoryDic.Add(ident, trajectory);
                FlowTrajectoryEffect(ident, trajectory, effectID);
            }

        }
    }
    #endregion

    #region EffectProcesser
    /// <summary>
    /// Scene exit stops every tracked flow and rule effect through ClearEffect.
    /// </summary>
    static void ListenerEffect()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, OnExitSceneByEffect);
    }

    static void UnListenerEffect()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.ExitScene, OnExitSceneByEffect);
    }

    static void OnExitSceneByEffect(GameEventTypes eventType, object[] args)
    {
        ClearEffect();
    }

    /// <summary>
    /// Stops every effect in both maps, empties each inner list and map, and then empties the outer
    /// maps. Nothing is removed during the foreach loops, only cleared afterwards.
    /// </summary>
    static void ClearEffect()
    {
        foreach (Dictionary<int, List<EffectObject>> dic in ruleEffectDic.Values)
        {
            foreach (List<EffectObject> effects in dic.Values)
            {
                for (int i = 0; i < effects.Count; i++)
                    effects[i].StopImmediate();
                effects.Clear();
            }
            dic.Clear();
        }
        foreach (Dictionary<int, List<EffectObject>> dic in flowEffectDic.Values)
        {
            foreach (List<EffectObject> effects in dic.Values)
            {
                for (int i = 0; i < effects.Count; i++)
                    effects[i].StopImmediate();
                effects.Clear();
            }
            dic.Clear();
        }
        ruleEffectDic.Clear();
        flowEffectDic.Clear();
    }

    /// <summary>
    /// FLOW and RULE effects are kept apart so that a flow step ends only FLOW effects, while skill
    /// end and buffer end end both.
    /// </summary>
    static void FlowFinishOfEffect(long objectID, int configID)
    {
        DestoryEffectByRuleID(flowEffectDic, objectID, configID);
    }

    static void RuleFinishOfEffect(long objectID, int configID)
    {
        DestoryEffectByRuleID(ruleEffectDic, objectID, configID);
    }

    /// <summary>
    /// A missing object or config key is a no-op. After stopping every effect in the list, only the
    /// config key is removed; the object's inner map stays, possibly empty, for later appends.
    /// </summary>
    static void DestoryEffectByRuleID(Dictionary<long, Dictionary<int, List<EffectObject>>> dic, long objectID, int configID)
    {
        if (!dic.ContainsKey(objectID))
            return;
        if (!dic[objectID].ContainsKey(configID))
            return;
        List<EffectObject> effectList = dic[objectID][configID];
        for (int i = 0; i < effectList.Count; i++)
            effectList[i].StopImmediate();
        dic[objectID].Remove(configID);
    }

    /// <summary>
    /// A null effect is ignored. NONE, and any other value not listed, leaves the effect untracked,
    /// so nothing here will ever stop it. FLOW and RULE decide which end events stop it.
    /// </summary>
    public static void AppendEffect(int type, long objectID, int configID, EffectObject effect)
    {
        if (effect == null)
            return;
        switch (type)
        {
            case (int)EFFECT_DESTORY_TYPE.EFFECT_DESTORY_TYPE_NONE:
                break;
            case (int)EFFECT_DESTORY_TYPE.EFFECT_DESTORY_TYPE_FLOW:
                AppendEffectToDic(flowEffectDic, objectID, configID, effect);
                break;
            case (int)EFFECT_DESTORY_TYPE.EFFECT_DESTORY_TYPE_RULE:
                AppendEffectToDic(ruleEffectDic, objectID, configID, effect);
                break;
        }
    }

    /// <summary>
    /// Builds the levels lazily and allows duplicates. For example, the first append for object 7
    /// and config 100 creates {7: {100: [e1]}}, and a second append gives {7: {100: [e1, e2]}}.
    /// </summary>
    static void AppendEffectToDic(Dictionary<long, Dictionary<int, List<EffectObject>>> dic, long objectID, int configID, EffectObject effect)
    {
        if (dic == null)
            dic = new Dictionary<long, Dictionary<int, List<EffectObject>>>();
        if (!dic.ContainsKey(objectID))
        {
            Dictionary<int, List<EffectObject>> effects = new Dictionary<int, List<EffectObject>>();
            dic.Add(objectID, effects);
        }
        if (!dic[objectID].ContainsKey(configID))
        {
            List<EffectObject> effectList = new List<EffectObject>();
            dic[objectID][configID] = effectList;
        }
        dic[objectID][configID].Add(effect);
    }
    #endregion

    #region SkillEvent
    /// <summary>
    /// Reads the source id and then the player id; both must resolve. The source's avatar is bound
    /// to the player's "blade_start" bind point.
    /// </summary>
    public static void OnServerBeBindPlayer(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        long sourceId = varList.ReadNextInt64();
        long playerId = varList.ReadNextInt64();
        BaseEntity entity = GetEntity(sourceId);
        BaseEntity playerEntity = GetEntity(playerId);
        if (entity == null || playerEntity == null)
            return;

        entity.BindAvatarTo(playerEntity.FindBindPoint("blade_start"), true, true);
    }

    /// <summary>
    /// Reads only the source id and unbinds its avatar if the entity exists.
    /// </summary>
    public static void OnServerUnBeBindPlayer(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        long sourceId = varList.ReadNextInt64();
        BaseEntity entity = GetEntity(sourceId);
        if (entity == null)
            return;

        entity.UnbindAvatar();
    }

    /// <summary>
    /// The unread varList is passed as-is to synchronous listeners, which read the HP payload
    /// themselves. MP and EXP work the same way.
    /// </summary>
    static void OnServerAddHP(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        GameEventManager.RaiseEventSync(GameEventTypes.PlayerAddHp, varList);
    }

    static void OnServerAddMP(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        GameEventManager.RaiseEventSync(GameEventTypes.PlayerAddMp, varList);
    }

    static void OnAddExp(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        GameEventManager.RaiseEventSync(GameEventTypes.PlayerAddExp, varList);
    }
    #endregion

    #region SkillErrorProcesser
    static void ListenerErrorMSG()
    {
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SKILL_ERROR, OnServerSkillError);
    }

    static void UnListenerErrorMSG()
    {
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SKILL_ERROR, OnServerSkillError);
    }

    /// <summary>
    /// Payload order: entity id, skill id, error code. Enum.Parse on the decimal string converts
    /// the integer to the enum, and it also accepts numbers that match no named member.
    /// </summary>
    static void OnServerSkillError(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        long entityID = varList.ReadNextInt64();
        int skillID = varList.ReadNextInt32();
        int errorCode = varList.ReadNextInt32();

        USESKILL_ERROR_CODE code = (USESKILL_ERROR_CODE)System.Enum.Parse(typeof(USESKILL_ERROR_CODE), errorCode.ToString());

        BaseEntity entity = GetEntity(entityID);
        // Errors for any entity other than the main player are ignored.
        if (entity == null || !BaseEntityUtil.IsMainPlayer(entity))
            return;

        // The skill timeout is reset before the skill check, so any error reaching the main player
        // clears it, even for a skill it no longer owns.
        entity.ResetSkillTimeOut();

        if (!entity.BelongSkill(skillID))
            return;

        // Only some codes have text (see GetErrorCodeString); an empty result shows no message.
        string errorString = GetErrorCodeString(code);

        if (string.IsNullOrEmpty(errorString))
            return;

        GameItemUtil.ShowSystemMessage(errorString);
    }

    /// <summary>
    /// Only SKILL_ERROR, SKILL_ERR_DEAD and SKILL_ERR_MPLESS produce text. Every other listed code,
    /// and any unlisted value, returns string.Empty.
    /// </summary>
    static string GetErrorCodeString(USESKILL_ERROR_CODE type)
    {
        string retString = string.Empty;
        switch (type)
        {
            case USESKILL_ERROR_CODE.SKILL_ERROR: //未知错误
                retString = "未知错误";
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_DEAD: //目标已经死亡
                retString = "目标已经死亡";
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_CONTROL: //目标被控
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_COOL_DOWN: //技能冷却
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_LOGIC_STATE: //角色状态异常
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_NO_TARGET: //没有目标
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_MPLESS: //MP不足
                retString = "子弹不足";
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_RULE_NOTFIND: //规则未找到
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_RULE_ERROR: //执行规则错误
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_BREAK_ERROR: //不可打断
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_TOO_FAR: //距离太远
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_TOO_NEAR: //距离太近
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_FLOOR: //不可作用在地面
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_HEIGHT_FAR: //高度不合法
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_HORI: //左右不合法
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_RECTANGLE: //目标不在矩形范围内
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_SPHERE_NOT_DEFINE: //目标不在球形范围内
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_TARGET_CONTROL: //目标被控
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_TARGET_NOT_PLAYER: //目标不是玩家
                break;
            case USESKILL_ERROR_CODE.SKILL_ERR_TARGET_NOT_NPC: //目标不是NPC
                break;
        }
        return retString;
    }
    #endregion

    #region SkillCallback
    /// <summary>
    /// Reads the action index and then the hide flag, either from the message or, when the message
    /// ends there, from the "hide_entity" config property of that rule and action. It stops the
    /// previous stage's flow effects, updates visibility and advances the skill flow with scale 1,
    /// but plays no action or effects.
    /// </summary>
    static void OnServerFlowTime(SERVER_CUSTOM_MESSAGE_ENUM msgType, long objectID, int ruleID, QuickVarList varList)
    {
        int actionIndex = varList.ReadNextInt32();
        bool hideEntity = false;
        if (varList.IsEnd())
            hideEntity = GameConvert.BoolConvert(RuleLoader.GetExecutePropertyValue(ruleID, actionIndex, "hide_entity", string.Empty), false);
        else
            hideEntity = varList.ReadNextBool();

        FlowFinishOfEffect(objectID, ruleID);

        BaseEntity entity = GetEntity(objectID);
        if (entity == null)
            return;

        if (hideEntity)
            entity.Hide();
        else if (!entity.IsVisible)
            entity.Show();

        entity.NextSkillFlow(1f);
    }

    /// <summary>
    /// Rush, Action and Lead share the same handling; only Hit uses OnServerFlow, which has no hide
    /// flag.
    /// </summary>
    public static void OnServerFlowRush(SERVER_CUSTOM_MESSAGE_ENUM msgType, long objectID, int ruleID, QuickVarList varList)
    {
        OnServerFlowHide(objectID, ruleID, varList);
    }

    static void OnServerFlowAction(SERVER_CUSTOM_MESSAGE_ENUM msgType, long objectID, int ruleID, QuickVarList varList)
    {
        OnServerFlowHide(objectID, ruleID, varList);
    }

    static void OnServerFlowLead(SERVER_CUSTOM_MESSAGE_ENUM msgType, long objectID, int ruleID, QuickVarList varList)
    {
        OnServerFlowHide(objectID, ruleID, varList);
    }

    static void OnServerFlowHit(SERVER_CUSTOM_MESSAGE_ENUM msgType, long objectID, int ruleID, QuickVarList varList)
    {
        OnServerFlow(objectID, ruleID, varList);
    }

    /// <summary>
    /// The payload is either just the action index, with the action and hide flag taken from
    /// config, or the action index followed by an explicit action index and hide flag. The config
    /// defaults are "0", so a missing property gives action 0 and not hidden.
    /// </summary>
    static void OnServerFlowHide(long objectID, int configID, QuickVarList varList)
    {
        int actionIndex = varList.ReadNextInt32();

        bool hideEntity = false;
        int index = 0;
        if (varList.IsEnd())
        {
            index = GameConvert.IntConvert(RuleLoader.GetExecutePropertyValue(configID,actionIndex,"action","0"), 0);
            hideEntity = GameConvert.BoolConvert(RuleLoader.GetExecutePropertyValue(configID, actionIndex, "hide_entity", "0"), false);
        }
        else
        {
            index = varList.ReadNextInt32();
            hideEntity = varList.ReadNextBool();
        }

        // This must come before FlowEffect: new looping effects are appended to the same FLOW
        // list, and stopping it afterwards would stop them at once.
        FlowFinishOfEffect(objectID, configID);

        FlowAction(objectID, configID, index, hideEntity);

        // Effect ids come from the "effects" property of this rule and action index; a null or
        // empty list plays nothing.
        List<int> effects = RuleLoader.GetExecutePropertyValueList(configID,actionIndex,"effects");

        FlowEffect(objectID, configID, effects);

        // Only the main player's flow steps are reported to SkillDelayRecord.
        if (NetObjectManager.MainPlayer != null && NetObjectManager.MainPlayer.ID == objectID )
            SkillDelayRecord.CheckSkillFlow(configID);
    }

    /// <summary>
    /// Same as OnServerFlowHide without the hide flag: the entity is always shown or left visible
    /// before the action plays.
    /// </summary>
    static void OnServerFlow(long objectID, int ruleID, QuickVarList varList)
    {
        int actionIndex = varList.ReadNextInt32();
        int index = 0;
        if (varList.IsEnd())
            index = GameConvert.IntConvert(RuleLoader.GetExecutePropertyValue(ruleID, actionIndex, "action", "0"), 0);
        else
            index = varList.ReadNextInt32();

        FlowFinishOfEffect(objectID, ruleID);

        FlowAction(objectID, ruleID, index);

        List<int> effects = RuleLoader.GetExecutePropertyValueList(ruleID, actionIndex, "effects");

        FlowEffect(objectID, ruleID, effects);

        if (NetObjectManager.MainPlayer != null && NetObjectManager.MainPlayer.ID == objectID)
            SkillDelayRecord.CheckSkillFlow(ruleID);
    }

    /// <summary>
    /// A hidden entity skips the action but still advances the flow. SearchSkillIndex takes
    /// actionIndex by ref and may rewrite it; a negative result skips PlaySkillAction.
    /// </summary>
    static void FlowAction(long objectID, int configID, int actionIndex, bool hideEntity = false, float scale = 1.0f)
    {
        BaseEntity entity = GetEntity(objectID);
        if (entity == null)
            return;

        if (hideEntity)
            entity.Hide();
        else if (!entity.IsVisible)
            entity.Show();

        if (!hideEntity)
        {
            int subindex = entity.SearchSkillIndex(configID, ref actionIndex);
            if (actionIndex >= 0)
                entity.PlaySkillAction(subindex, actionIndex);
        }

        entity.NextSkillFlow(scale);
    }

    /// <summary>
    /// Each positive id plays on the entity's root transform. Only looping effects are recorded as
    /// FLOW effects; non-looping ones are left to end by themselves.
    /// </summary>
    static void FlowEffect(long objectID, int configID, List<int> effects)
    {
        if (effects == null || effects.Count <= 0)
            return;
        BaseEntity entity = GetEntity(objectID);
        if (entity == null) return;
        Transform root = entity.transform;
        if (root == null) return;

        for (int i = 0; i < effects.Count; i++)
        {
            int effectID = effects[i];
            if (effectID <= 0)
                continue;
            EffectObject effect = EffectManager.Play(effectID, root, EffectRuntimeQuality.High);
            if (effect == null || !effect.IsLoop)
                continue;
            //流程特效
            AppendEffect((int)EFFECT_DESTORY_TYPE.EFFECT_DESTORY_TYPE_FLOW, objectID, configID, effect);
        }
    }
    #endregion

    #region PassiveCallback
    /// <summary>
    /// Reads the total time and only logs it.
    /// </summary>
    static void OnServerPassiveSkillBegin(SERVER_CUSTOM_MESSAGE_ENUM msgType, long objectID, int ruleID, QuickVarList varList)
    {
        int totalTime = varList.ReadNextInt32();
        Debug.LogFormat("passive skill begin, host : {0}, passiveConfigID : {1}, totalTime : {2}", objectID, ruleID, totalTime);
    }

    static void OnServerPassiveSkillEnd(SERVER_CUSTOM_MESSAGE_ENUM msgType, long objectID, int ruleID, QuickVarList varList)
    {
        Debug.LogFormat("passive skill end, host : {0}, passiveConfigID : {1}", objectID, ruleID);
    }
    #endregion

    #region RuleCallback
    /// <summary>
    /// Stops both effect kinds for the ended skill id. A skill that does not match is still
    /// stopped, only with an error log; a hidden entity is shown again before its action and skill
    /// are stopped.
    /// </summary>
    static void OnServerSkillEnd(SERVER_CUSTOM_MESSAGE_ENUM msgType, long objectID, int skillID, QuickVarList varList)
    {
        FlowFinishOfEffect(objectID, skillID);
        RuleFinishOfEffect(objectID, skillID);
        BaseEntity entity = GetEntity(objectID);
        if (entity != null)
        {
            if (!entity.BelongSkill(skillID))
                Debug.LogErrorFormat("skill stop warning: not belong skill   currentid:{0}  finish id:{1}  {2}", entity.CurrentSkillID, skillID, entity.NetObject.GetProperty<byte>("Dead", 0));

            if (!entity.IsVisible)
                entity.Show();
            
            entity.StopSkillAction();
            entity.StopSkill();
        }
        if (EntityManager.IsMainPlayer(entity))
        {
            GameLogManager.LogWarningFormat("skill end:{0}", skillID);
        }
    }

    /// <summary>
    /// Reads the skill length first, so the payload is consumed even when the entity is missing or
    /// not Ready and the skill is not started.
    /// </summary>
    static void OnServerSkillBegin(SERVER_CUSTOM_MESSAGE_ENUM msgType, long objectID, int configID, QuickVarList varList)
    {
        int length = varList.ReadNextInt32();
        BaseEntity entity = GetEntity(objectID);
        if (entity == null || !entity.Ready)
            return;

        entity.StartSkill(configID, length);
        if (EntityManager.IsMainPlayer(entity))
        {
            GameLogManager.LogWarningFormat("skill begin:{0}", configID);
        }
    }
    #endregion

    #region SpringEffect
    /// <summary>
    /// Enter-scene and exit-scene events attach and detach the record callbacks below.
    /// </summary>
    static void ListenerSpringEffect()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnSceneReady);
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, OnExitScene);
    }

    static void UnListenerSpringEffect()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, OnSceneReady);
        GameEventManager.UnregisterEvent(GameEventTypes.ExitScene, OnExitScene);
    }

    /// <summary>
    /// Detaches the record callbacks and empties the event id list.
    /// </summary>
    static void OnExitScene(GameEventTypes eventType, object[] args)
    {
        UnInitMainPlayerEvent();
        runtimeCantShowEffect.Clear();
    }

    /// <summary>
    /// Registers the callbacks and then computes the current state at once, so that records already
    /// present are applied without waiting for a change.
    /// </summary>
    static void OnSceneReady(GameEventTypes eventType, object[] args)
    {
        InitMainPlayerEvent();
        UpdateRuntimeCantShowEffect();
        UpdateSceneSimpleTrigger();
    }

    /// <summary>
    /// Returns without doing anything when there is no main player. The scene object is
    /// dereferenced without a check.
    /// </summary>
    static void InitMainPlayerEvent()
    {
        if (NetObjectManager.MainPlayer == null)
            return;

        NetObjectManager.MainPlayer.RegisterRecordChange("event_record_rec", OnEventChange);
        NetObjectManager.MainPlayer.RegisterRecordChange("event_completed_rec", OnEventChange);
        NetObjectManager.Scene.RegisterRecordChange("scene_simple_rec", OnSceneSimpleChangeEvent);
    }

    static void UnInitMainPlayerEvent()
    {
        if (NetObjectManager.MainPlayer == null)
            return;

        NetObjectManager.MainPlayer.UnregisterRecordChange("event_record_rec", OnEventChange);
        NetObjectManager.MainPlayer.UnregisterRecordChange("event_completed_rec", OnEventChange);
        NetObjectManager.Scene.UnregisterRecordChange("scene_simple_rec", OnSceneSimpleChangeEvent);
    }

    /// <summary>
    /// Player event records affect both the event id list and the trigger set; the scene record
    /// only affects triggers.
    /// </summary>
    static void OnEventChange(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        UpdateRuntimeCantShowEffect();
        UpdateSceneSimpleTrigger();
    }

    static void OnSceneSimpleChangeEvent(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        UpdateSceneSimpleTrigger();
    }

    //创建或删除简单触发器
    static void UpdateSceneSimpleTrigger()
    {
        NetObject scene = NetObjectManager.Scene;
        NetObject player = NetObjectManager.MainPlayer;
        if (scene == null || player == null)
            return;
        int groupid = player.GetProperty<int>("GroupID", 0);
        int rowNum = scene.GetRecordRowNum("scene_simple_rec");
        List<long> triggerList = TriggerManager.GetAllEntityKeyList();
        RuleConfigCfgLoader ruleLoader = ConfigManager.Get<RuleConfigCfgLoader>();
        for (int i = 0; i < rowNum; i++)
        {
            // Row columns read here: 3 is the group, 0 the entity id, 5 the rule id and 6 the
            // execute id. Missing values convert to 0.
            int targetGroupID = GameConvert.IntConvert(scene.GetRecordValue("scene_simple_rec", i, 3), 0);
            long entityID = GameConvert.LongConvert(scene.GetRecordValue("scene_simple_rec", i, 0), 0L);
            int ruleID = GameConvert.IntConvert(scene.GetRecordValue("scene_simple_rec", i, 5), 0);
            int executeID = GameConvert.IntConvert(scene.GetRecordValue("scene_simple_rec", i, 6), 0);
            // Rows for other groups are skipped without striking their key, so any trigger they
            // had is removed at the end.
            if (targetGroupID != groupid)
                continue;
            //--------------------begin-------------------创建规则
            RuleCfg ruleCfg = ruleLoader.GetRuleCfgByID(ruleID);
            if (ruleCfg == null)
            {
                Debug.LogErrorFormat("create trigger is error: event id[{0}] not find.", ruleID);
                continue;
            }
            // The rule's "scene" property must equal the current scene's config id; rows for other
            // scenes are skipped in the same way.
            int sceneID = GameConvert.IntConvert(ruleCfg.GetProp("scene"), 0);
            if (sceneID != NetObjectManager.Scene.ConfigID)
                continue;
            // The execute config is searched recursively among the rule's children by execute id.
            RuleCfg executeCfg = ruleCfg.RecursiveFindChildByExecute(executeID);
            if (executeCfg == null)
            {
                Debug.LogErrorFormat("crate trigger is error: execute id[{0}] not find.", executeID);
                continue;
            }
            //--------------------begin-------------------判断是否存在，存在即继续，否则查找或创建
            if (TriggerManager.HasTrigger(entityID))
            {
                triggerList.Remove(entityID);
                continue;
            }
            List<object> targetList = new List<object>();
            // The whole row is passed to CreateTrigger; if the row cannot be read, no trigger is
            // created.
            if (!scene.GetRecordRow("scene_simple_rec", i, ref targetList))
                continue;

            TriggerManager.CreateTrigger(ruleCfg, executeCfg, targetList);
        }
        //--------------------begin-------------------删除不在内存中的触发器
        for (int i = 0; i < triggerList.Count; i++)
        {
            TriggerManager.RemoveTrigger(triggerList[i]);
        }
    }

    /// <summary>
    /// 当前无法播放的特效
    /// </summary>
    static void UpdateRuntimeCantShowEffect()
    {
        runtimeCantShowEffect.Clear();
        NetObject player = NetObjectManager.MainPlayer;
        if (player == null)
            return;
        //--------------event_completed_rec------------
        int rowNum = player.GetRecordRowNum("event_completed_rec");
        for (int i = 0; i < rowNum; i++)
        {
            object state = player.GetRecordValue("event_completed_rec", i, 1);
            if(state == null)
                continue;
            int stateValue = (int)state;
            if(stateValue != 0)
                continue;
            object id = player.GetRecordValue("event_completed_rec", i, 0);
            if (id == null)
                continue;
            int eventID = (int)id;
            if(!runtimeCantShowEffect.Contains(eventID))
                runtimeCantShowEffect.Add(eventID);
        }
        //---------------------------------------------
        rowNum = player.GetRecordRowNum("event_record_rec");
        for (int i = 0; i < rowNum; i++)
        {
            object id = player.GetRecordValue("event_record_rec", i, (int)EVENT_RECOfRD_REC.EVENT_RECORD_RULE);
            if(id == null)
                continue;
            int eventID = (int)id;
            if (!runtimeCantShowEffect.Contains(eventID))
                runtimeCantShowEffect.Add(eventID);
        }
    }
    #endregion

    protected override void InitManager()
    {
        Initialize();
    }

    /// <summary>
    /// Registers one processor for every type from RULE_HEAD_BEGINE up to, but not including,
    /// RULE_HEAD_END. An exception stops the remaining registrations and is only logged.
    /// </summary>
    public static void Initialize()
    {
        try
        {
            RuleLoader = ConfigManager.Get<RuleConfigCfgLoader>();
            ListenerErrorMSG();
            for (SERVER_CUSTOM_MESSAGE_ENUM msgType = SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_RULE_HEAD_BEGINE; msgType < SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_RULE_HEAD_END; msgType++)
            {
                NetworkManager.RegisterServerCustom(msgType, OnRuleMessageProcessor);
            }
            ListenerButtle();
            ListenerEffect();
            ListenerSpringEffect();

            NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_RUNNING_EXECUTE_ONLY, OnServerExecuteOnly);
            NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_ADD_HP, OnServerAddHP);
            NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_ADD_MP, OnServerAddMP);
            NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_ADD_EXP, OnAddExp);
        }
        catch (System.Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// Mirrors Initialize with the same handler delegates. The trajectory and scene unlisteners
    /// also clear their state.
    /// </summary>
    public static void UnInitialize()
    {
        try
        {
            UnListenerErrorMSG();
            UnListenerEffect();
            for (SERVER_CUSTOM_MESSAGE_ENUM msgType = SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_RULE_HEAD_BEGINE; msgType < SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_RULE_HEAD_END; msgType++)
            {
                NetworkManager.UnregisterServerCustom(msgType, OnRuleMessageProcessor);
            }
            UnListenerButtle();
            UnListenerSpringEffect();

            NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_RUNNING_EXECUTE_ONLY, OnServerExecuteOnly);
            NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_ADD_HP, OnServerAddHP);
            NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_ADD_MP, OnServerAddMP);
            NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_ADD_EXP, OnAddExp);
        }
        catch (System.Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// Copies objects until ReadNextObject returns null, which ends a parameter block inside the
    /// message.
    /// </summary>
    public static void ReadVarlist(QuickVarList varList, QuickVarList paramlist)
    {
        for (object obj = varList.ReadNextObject(); obj != null; obj = varList.ReadNextObject())
        {
            paramlist.WriteObject(obj);
        }
    }

    /// <summary>
    /// Reads host_size entries, each laid out as a bool flag, an Int32 custom code and, when the
    /// flag is set, a parameter block. The shared paramlist is cleared before each entry so that
    /// blocks do not mix.
    /// </summary>
    public static void ReadMsgInfo(long host, int rule_id, long target, QuickVarList varList, QuickVarList paramlist, int host_size)
    {
        for (int i = 0; i < host_size; ++i)
        {
            bool is_custom = varList.ReadNextBool();
            int custom = varList.ReadNextInt32();

            paramlist.Clear();
            if (is_custom)
            {
                ReadVarlist(varList, paramlist);
            }

            _OnMsgExecute(custom, host, rule_id, target, paramlist);
        }
    }
    
    //规则消息中的伤害数据
    //    属性名                       类型                取值范围            是否可选            属性说明
    //    host                              long                任意                  否                        攻击规则拥有者
    //    target                           long                任意                  否                        受击目标
    //    is_valid                       bool                任意                  否                        规则有效性
    //    is_par                          bool                任意                  否                        规则完美性
    //    is_cir                           bool                任意                  否                        规则暴击性
    //    hurtdamage                   int                 任意                  否                        伤害量
    public static void OnRuleMessageProcessor(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        long host = varList.ReadNextInt64();
        int rule_id = varList.ReadNextInt32();
        bool isSndList = varList.ReadNextBool(); 
        bool withExecuteID = varList.ReadNextBool(); 
        bool isCustomParam = varList.ReadNextBool();
        int hostsize = varList.ReadNextInt32();

        // One paramlist is reused for every section and cleared between them.
        QuickVarList paramlist = QuickVarList.Get();
        if (isCustomParam)
        {
            ReadVarlist(varList, paramlist);
        }
        // Every message in the range first goes through OnSkillCustom with the skill-level
        // parameters, even when the block was absent and paramlist is empty.
        OnSkillCustom(msgType, host, rule_id, paramlist);

        paramlist.Clear();
        if (hostsize > 0)
        {
            // Host entries use the host as their own target.
            ReadMsgInfo(host, rule_id, host, varList, paramlist, hostsize);
        }

        // A message that ends after the host entries has no execute ids and no targets.
        if (varList.IsEnd()) { return; }

        List<int> execute_rule_ids = new List<int>();
        if (withExecuteID)
        {
            // An Int32 count followed by that many execute ids; for example, 2, 11, 12 gives [11,
            // 12].
            for (int i = varList.ReadNextInt32(), j = 0; j < i; ++j)
            {
                execute_rule_ids.Add(varList.ReadNextInt32());
            }
        }

        paramlist.Clear();
        // In the plain list, each target is just an ident, and every execute id runs against it
        // with empty parameters.
        if (!isSndList)
        {
            while (!varList.IsEnd())
            {
                long ident = varList.ReadNextInt64();

                foreach (int exe_rule_id in execute_rule_ids)
                {
                    _OnMsgExecute(exe_rule_id, host, rule_id, ident, paramlist);
                }
            }
        }
        else
        {        
            // Each record is ident, from_to, sndHurt, sndHost, then four hurt fields if sndHurt,
            // then a count and host entries if sndHost. The flags must be read in this order to
            // stay aligned.
            while (!varList.IsEnd())
            {
                long ident = varList.ReadNextInt64();
                bool from_to = varList.ReadNextBool();

                long srchost = host;
                long srctarget = ident;
                // from_to swaps the direction: with host 10 and ident 20, the hurt event and the
                // host entries use 20 as source and 10 as target. The execute ids below still use
                // the unswapped host and ident.
                if (from_to)
                {
                    srchost = ident; srctarget = host;
                }
                
                bool sndHurt = varList.ReadNextBool();
                bool sndHost = varList.ReadNextBool();
                if (sndHurt)
                {
                    bool is_val = varList.ReadNextBool();
                    bool is_par = varList.ReadNextBool();
                    bool is_cir = varList.ReadNextBool();
                    int hurtdamage = varList.ReadNextInt32();
                    OnHurtMessage(srchost, rule_id, srctarget, is_val, is_par, is_cir, hurtdamage);
                }
                foreach (int exe_rule_id in execute_rule_ids)
                {
                    _OnMsgExecute(exe_rule_id, host, rule_id, ident, paramlist);
                }

                if (sndHost)
                {
                    int targetHostSize = varList.ReadNextInt32();
                    ReadMsgInfo(srchost, rule_id, srctarget, varList, paramlist, targetHostSize);
                }
            }//while
        }

    }

    /// <summary>
    /// Forwards the decoded hurt data as a SkillDamage event; rule_id is not included.
    /// </summary>
    public static void OnHurtMessage(long host, int rule_id, long target, bool is_val, bool is_par, bool is_cir, int hurtdamage)
    {
        GameEventManager.RaiseEvent(GameEventTypes.SkillDamage, host, target, is_val, is_par, is_cir, hurtdamage);
    }

    /// <summary>
    /// Routes skill-level types to their handlers. RULE_SEND is accepted without any action, and
    /// any other type in the registered range logs an error.
    /// </summary>
    public static void OnSkillCustom(SERVER_CUSTOM_MESSAGE_ENUM msgType, long host, int rule_id, QuickVarList paramlist)
    {
        switch (msgType)
        {
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SKILL_BEGIN:
                OnServerSkillBegin(msgType, host, rule_id, paramlist);
                return;
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SKILL_END:
                OnServerSkillEnd(msgType, host, rule_id, paramlist);
                return;
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_BUFFER_END:
                OnServerBufferEnd(msgType, host, rule_id, paramlist);
                return;
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_PASSIVE_BEGIN:
                OnServerPassiveSkillBegin(msgType, host, rule_id, paramlist);
                return;
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_PASSIVE_END:
                OnServerPassiveSkillEnd(msgType, host, rule_id, paramlist);
                return;
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_FLOW_ACTION:
                OnServerFlowAction(msgType, host, rule_id, paramlist);
                return;
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_FLOW_HIT:
                OnServerFlowHit(msgType, host, rule_id, paramlist);
                return;
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_FLOW_LEAD:
                OnServerFlowLead(msgType, host, rule_id, paramlist);
                return;
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_FLOW_TIME:
                OnServerFlowTime(msgType, host, rule_id, paramlist);
                return;
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_FLOW_RUSH:
                OnServerFlowRush(msgType, host, rule_id, paramlist);
                return;
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_RULE_SEND:
                return;
            default:
                {
                    UnityEngine.Debug.LogErrorFormat("OnSkillCustom type error:{0}", msgType);
                    return;
                }
        }
    }
    
    /// <summary>
    /// Per-target custom types. Miss and dizz raise events with host and ident; the three bullet
    /// types go to their handlers with the ident as bullet id. Other types fall back to
    /// OnSkillCustom, which drops the ident.
    /// </summary>
    public static void OnRuleCustom(SERVER_CUSTOM_MESSAGE_ENUM msgType, long host, int rule_id, long ident, QuickVarList paramlist)
    {
        switch (msgType)
        {
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SKILL_MISS:
                GameEventManager.RaiseEvent(GameEventTypes.SkillMiss,host,ident);
                return;
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SKILL_DIZZ:
                GameEventManager.RaiseEvent(GameEventTypes.SkillDizz,host,ident);
                break;
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_BUTTLE_POSITION:
                OnServerButtlePosition(msgType, host, rule_id, ident, paramlist);
                return;
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_BUTTLE_TARGET:
                OnServerButtleTarget(msgType, host, rule_id, ident, paramlist);
                return;
            case SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_BUTTLE_DONT_MOVE:
                OnServerBulletDontMove(msgType, host, rule_id, ident, paramlist);
                return;
            default:
                {
                    OnSkillCustom(msgType, host, rule_id, paramlist);
                    return;
                }
        }
    }

    /// <summary>
    /// Uses the main player's id as both host and ident and passes the rest of the message as
    /// parameters.
    /// </summary>
    static void OnServerExecuteOnly(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        int rule_id = varList.ReadNextInt32();
        int exe_id = varList.ReadNextInt32();
        //暂时只考虑主角的遗留规则
        OnRuleExecute(exe_id, EntityManager.MainPlayer.NetObject.ID, rule_id, EntityManager.MainPlayer.NetObject.ID, varList);
    }

    /// <summary>
    /// Looks up the execute by rule and execute id; an unknown pair is logged and skipped.
    /// </summary>
    public static void OnRuleExecute(int exe_id, long host, int rule_id, long ident, QuickVarList paramlist)
    {
        RuleCfg rule = RuleLoader.GetRuleExecute(rule_id, exe_id);
        if (rule == null)
        {
            Debug.LogErrorFormat("rule execute is error:{0} {1}",rule_id, exe_id);
            return;
        }
        rule.RunningOnService(host, ident, paramlist);
    }

    /// <summary>
    /// Bit 0x8000 picks a custom message type and the low 15 bits carry the value. For example,
    /// 0x8005 calls OnRuleCustom with type 5, while 0x0005 runs execute 5 of the rule.
    /// </summary>
    static void _OnMsgExecute(int custom, long host, int rule_id, long ident, QuickVarList paramlist)
    {
        bool is_custom = ((custom & 0x08000) > 0);
        int type = custom & 0x7fff;
        if (is_custom)
        {
            OnRuleCustom((SERVER_CUSTOM_MESSAGE_ENUM)type, host, rule_id, ident, paramlist);
        }
        else
        {
            OnRuleExecute(type, host, rule_id, ident, paramlist);
        }
    }
    
    /// <summary>
    /// Ids marked as client objects are looked up among client entities; all other ids are looked
    /// up among server entities.
    /// </summary>
    public static BaseEntity GetEntity(long entityID)
    {
        if (NetObjectManager.IsClientObject(entityID))
            return EntityManager.GetClientEntity(entityID);
        else
            return EntityManager.GetEntity(entityID);
    }

    void Update()
    {

    }
}
