/*
 * Manages a networked NPC's visuals and combat setup: it loads its model or skeleton and animator
 * controller from asset bundles, dresses a skeleton with a skinned mesh, and hides or shows it
 * against the main player's field-of-view polygon. OnSetupAvatar stores the instantiated model in
 * skeleton, and ChangeSkin, first called from OnReady with the configured born body, depends on
 * it. Each late update re-tests the NPC's XZ position against the player's view points. Skill
 * slots come from the AttackID property and the rows of combo_skill_rec, and later changes to
 * either flag the skill actions for a refresh.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class NpcEntity : BaseEntity
{
    /// <summary>
    /// Instantiated avatar root; set by OnSetupAvatar and used by ChangeSkin to add the renderer
    /// and look up bones by name.
    /// </summary>
    private GameObject skeleton;
    /// <summary>
    /// Replaced, not reused, on every skin change, so renderer state from the previous skin never
    /// carries over.
    /// </summary>
    private SkinnedMeshRenderer skinnedMeshRenderer;
    /// <summary>
    /// Name of the skin currently applied; used both to skip repeat requests and to build the
    /// bundle path to unload.
    /// </summary>
    private string lastSkinName;

    /// <summary>
    /// Reassigned each late update to the main player's view point list, so it holds that list
    /// rather than a private copy.
    /// </summary>
    private List<Vector3> PolyPointS = new List<Vector3>();
    /// <summary>
    /// Needs skeleton to exist. Bones are resolved by name under the skeleton root; a missing bone
    /// logs a warning and stays null in the bones array.
    /// </summary>
    public void ChangeSkin(string skinName)
    {
        if (skinName == lastSkinName)
        {
            return;
        }

        // Unloads the bundle of the skin being replaced before loading the new one.
        string prevSkinAssetPath = string.Format("models/skin_{0}.bundle", lastSkinName);
        AssetBundleManager.UnloadSyncLoadedBundle(prevSkinAssetPath);

        lastSkinName = skinName;

        if (skinnedMeshRenderer == null)
        {
            skinnedMeshRenderer = skeleton.AddComponent<SkinnedMeshRenderer>();
        }
        else
        {
            GameObject.DestroyImmediate(skinnedMeshRenderer);
            skinnedMeshRenderer = skeleton.AddComponent<SkinnedMeshRenderer>();
        }

        string skinAssetPath = string.Format("models/skin_{0}.bundle", skinName);

        // An optimized hierarchy strips the bone transforms, so it is expanded first for
        // rootBone.Find to see them, then optimized again afterwards, keeping only
        // skinData.extraTransformNames exposed.
        AnimatorUtility.DeoptimizeTransformHierarchy(skeleton);
        SkinnedMeshData skinData = AssetBundleManager.LoadAsset<SkinnedMeshData>(
            skinAssetPath, "skin_" + skinName);

        Transform[] bones = new Transform[skinData.bones.Length];
        Transform rootBone = skeleton.transform;
        for (int i = 0; i < skinData.bones.Length; i++)
        {
            string boneName = skinData.bones[i];
            bones[i] = rootBone.Find(boneName);
            if (bones[i] == null)
            {
                Debug.LogWarningFormat("Can not find bone {0} on {1}", boneName, skinName);
            }
        }

        skinnedMeshRenderer.bones = bones;
        skinnedMeshRenderer.sharedMaterials = skinData.materials;
        skinnedMeshRenderer.sharedMesh = skinData.mesh;

        AnimatorUtility.OptimizeTransformHierarchy(skeleton, skinData.extraTransformNames);

        OnRendererChange();
    }


    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();

        // Runs after the base late update so visibility reflects this frame's position.
        UpdateVisible();
    }

    /// <summary>
    /// 根据视野多边形来更新NPC的可见性
    /// </summary>
    void UpdateVisible()
    {
        // Each early return leaves the current visibility unchanged rather than forcing it shown
        // or hidden.
        if (ID < 0)
        {
            return;
        }

        if (EntityManager.MainPlayer == null)
        {
            return;
        }
        if (!MonoBehaviourSingleton<FogManager>.Instance.CanLimitFieldOfView)
        {
            return;
        }

        // An empty view polygon leaves isCanSee false, so the NPC is hidden.
        bool isCanSee = false;
        PolyPointS = EntityManager.MainPlayer.FogFieldOfView.viewPoints;
        //检测是否在多边形区域内
        if (PolyPointS.Count > 0 && !isCanSee)
        {
            isCanSee = isCanSee || isPointInPolygon();
        }

        SetVisible(isCanSee);
    }

    /// <summary>
    /// 判断点是否在多边形内
    /// </summary>
    bool isPointInPolygon()
    {
        int i, j;
        bool inside = false;
        //NPC位置
        Vector3 npcPos = Position;
        //多边形顶点数
        int npoints = PolyPointS.Count;
        // j trails i, starting at the last vertex, so the closing edge from the last point back to
        // the first is tested too.
        for (i = 0, j = npoints - 1; i < npoints; j = i++)
        {
            float xi = PolyPointS[i].x;
            float zi = PolyPointS[i].z;
            float xj = PolyPointS[j].x;
            float zj = PolyPointS[j].z;

            // The division runs only when the z comparison differs, so zj - zi is never zero
            // there.
            if ((((zi > npcPos.z) != (zj > npcPos.z)) && (npcPos.x < (xj - xi) * (npcPos.z - zi) / (zj - zi) + xi)))
            {
                inside = !inside;
            }
        }
        return inside;
    }


    protected override void OnSetupLayer()
    {
        int npcLayer = UnityEngine.LayerMask.NameToLayer("NPC");
        SetLayer(npcLayer);
    }

    protected override IEnumerator OnSetupAvatar()
    {
        int id = netObject.ConfigID;

        string modelName = netObject.GetProperty<string>("ModelName");
        int npcType = netObject.GetProperty<int>("NpcType");

        if (string.IsNullOrEmpty(modelName))
        {
            yield break;
        }
        string resPath = string.Empty;
        string assetName = string.Empty;

        // Type 5 loads a bare skeleton bundle with the "_skeleton" asset suffix; every other type
        // loads a full model bundle.
        if (npcType == 5)
        {
            assetName = modelName + "_skeleton";
            resPath = string.Format("models/skeleton_{0}.bundle", modelName);
        }
        else
        {
            assetName = modelName;
            resPath = string.Format("models/mdl_{0}.bundle", modelName);
        }

        AMLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(resPath,
            assetName, typeof(GameObject));

        AutoUnloadAsset(request);

        yield return request;

        if (request == null)
        {
            yield break;
        }

        GameObject prefab = request.GetAsset<GameObject>();
        GameObject model = UnityEngine.Object.Instantiate(prefab);

        skeleton = model;
        SetAvatar(model);

        // Move sound and move effect are taken from the robot config only when an entry exists,
        // and otherwise keep their current values.
        RobotCfg robotCfg = ConfigManager.Get<RobotCfgLoader>().GetValue(GameConvert.IntConvert(modelName));
        if (robotCfg != null)
        {
            audioId = robotCfg.moveSound;
            moveEffectID = robotCfg.moveEffect;
        }
    }
    protected override IEnumerator OnSetupController()
    {
        int id = netObject.ConfigID;
        string controllerName = netObject.GetProperty<string>("Controller");

        if (string.IsNullOrEmpty(controllerName))
        {
            Debug.LogErrorFormat("NPC config {0} does not have a controller name", id);
            yield break;
        }

        string resPath = string.Format("controllers/{0}.bundle", controllerName);
        AMLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(resPath,
            controllerName, typeof(RuntimeAnimatorController));

        yield return request;

        AutoUnloadAsset(request);

        RuntimeAnimatorController controller = request.GetAsset<RuntimeAnimatorController>();


        // If a heavy job can't run now, this waits a single frame and then applies the controller
        // regardless; the heavy job count rises either way.
        if (!GraphicsQualityManager.CanDoHeavyJob())
        {
            yield return null;
        }
        SetAnimatorController(controller);

        GraphicsQualityManager.IncHeavyJobCount();
    }

    protected override void OnRemove()
    {
        base.OnRemove();

        // Stops the footstep handling started by SetupFootStep in OnReady.
        SetFootStop();
    }

    protected override void OnReady()
    {
        base.OnReady();

        SetupFootStep();

        NpcCfg npcConfig = ConfigManager.Get<NpcCfgLoader>().GetConfig(netObject.ConfigID);
        if (npcConfig == null)
            return;
        // The born skin is applied once the entity is ready, after the avatar has set
        // skeleton.
        if (npcConfig.BornBody != string.Empty)
            ChangeSkin(npcConfig.BornBody);
    }

    protected override void OnSetupMovementMode()
    {
        EnableMovementMode(MovementMode.Run);
        EnableMovementMode(MovementMode.ServerAction);
        SetMovementMode(MovementMode.Run);
    }

    protected override void OnSetupShadowQuality()
    {
        if (GraphicsQualityManager.RealtimeShadowEnabled
            && netObject.GetProperty<bool>("ForceRealShadow", false))
        {
            ShadowMode = EntityShadowMode.Default;
        }
        else
        {
            ShadowMode = EntityShadowMode.Low;
        }
    }

    protected override void OnPropertyChange(NetObject netObj, string propName,
        object oldVal, object newVal)
    {
        base.OnPropertyChange(netObj, propName, oldVal, newVal);
        // The cast needs newVal to be a boxed byte; any other boxed type throws here.
        if (propName == "Dead" && (byte)newVal > 0)
        {
            GameEventManager.RaiseEvent(GameEventTypes.KillNpc, netObj.ConfigID);
        }

        switch (propName)
        {
            case "AttackID":
                {
                    SetSkillActionRecordChange(true);
                    break;
                }
            case "HPRatio":
                {
                    int camp = netObj.GetProperty<int>("Camp");
                    if (camp == 1)
                    {
                        return;
                    }

                    long objTargetId = NetObjectManager.MainPlayer.GetProperty<long>("Target");
                    BaseEntity targetEntity = EntityManager.GetEntity<BaseEntity>(objTargetId);
                    if (targetEntity == null)
                    {
                        return;
                    }

                    if (targetEntity.NetObject != netObj)
                    {
                        return;
                    }

                    NPC_SCRIPT_TYPE type = targetEntity.GetNpcScriptType();

                    if (type != NPC_SCRIPT_TYPE.ATTACK_NPC_COMMON)
                    {
                        return;
                    }
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    protected override void SetupSkillActions()
    {
        base.SetupSkillActions();

        // Forces one refresh, then registers a handler so each later change to combo_skill_rec
        // flags another; UnsetupSkillActions removes the same handler.
        SetSkillActionRecordChange(true);
        if (netObject != null)
        {
            netObject.RegisterRecordChange("combo_skill_rec", OnComboSkillChange);
        }
    }

    protected override void UnsetupSkillActions()
    {
        base.UnsetupSkillActions();

        if (netObject != null)
        {
            netObject.UnregisterRecordChange("combo_skill_rec", OnComboSkillChange);
        }
    }

    void OnComboSkillChange(NetObject netObj, string recordName,
      NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        SetSkillActionRecordChange(true);
    }

    protected override void InitSkillIndex()
    {
        base.InitSkillIndex();

        int skillId = netObject.GetProperty<int>("AttackID");
        // Normal skill slot 0 always takes the AttackID property.
        SetNormalSkillIndex(0, skillId);
        int rowNum = netObject.GetRecordRowNum("combo_skill_rec");
        List<object> tempList = new List<object>();
        for (int i = 0; i < rowNum; i++)
        {
            // A row that can't be read is skipped, leaving skill slot i unset; a column 1 value
            // that fails to parse sets index 0.
            if (netObject.GetRecordRow("combo_skill_rec", i, ref tempList))
            {
                int index = 0;
                int.TryParse(tempList[1].ToString(), out index);
                SetSkillIndex(i, index);
            }
        }
    }

    public override bool IsNeutrality()
    {
        // Only a Script property of exactly "funcnpc" counts as neutral.
        return netObject.GetProperty<string>("Script") == "funcnpc";
    }
}
