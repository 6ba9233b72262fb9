/*
 * Loads a pet's model and animator controller through its common model config, places it 2.1 units
 * on the negative x side of its owner once the controller is set, and, when the PetMovement
 * property is true, makes it follow the owner each update. The config loader is fetched once when
 * the object is built and shared by both setup coroutines. m_petMovement is read during avatar
 * setup, so following only begins once that has run.
 */
using UnityEngine;
using System.Collections;

public class PetEntity : BaseEntity
{
    /// <summary>
    /// Copied from the PetMovement property in OnSetupAvatar, and read by OnUpdate to decide
    /// whether the pet follows its owner.
    /// </summary>
    bool m_petMovement;

    CommonModelCfgLoader m_commonModelCfgLoader = ConfigManager.Get<CommonModelCfgLoader>();

    public PlayerEntity Owner;

    protected override void OnSetupLayer()
    {
        int petLayer = UnityEngine.LayerMask.NameToLayer("Pet");
        SetLayer(petLayer);
    }

    protected override IEnumerator OnSetupAvatar()
    {
        int id = netObject.ConfigID;

        m_petMovement = netObject.GetProperty<bool>("PetMovement");

        // A missing config or an empty model name ends setup without creating an avatar.
        CommonModelCfg commonModelCfg = m_commonModelCfgLoader.GetConfig(id);
        if (commonModelCfg == null)
        {
            yield break;
        }
        string modelName = commonModelCfg.ModelName;

        if (string.IsNullOrEmpty(modelName))
        {
            yield break;
        }
        string resPath = string.Format("models/mdl_{0}.bundle", modelName);
        AMLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(resPath,
            modelName, typeof(GameObject));
        AutoUnloadAsset(request);

        yield return request;

        GameObject prefab = request.GetAsset<GameObject>();
        SetAvatar(UnityEngine.Object.Instantiate(prefab));
    }
    protected override IEnumerator OnSetupController()
    {
        int id = netObject.ConfigID;
        CommonModelCfg commonModelCfg = m_commonModelCfgLoader.GetConfig(id);
        if (commonModelCfg == null)
        {
            yield break;
        }
        string controllerName = commonModelCfg.Controller;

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

        SetAnimatorController(request.GetAsset<RuntimeAnimatorController>());

        // Runs after the controller is applied, so the pet starts beside its owner; with no owner
        // set, the position is left alone.
        RefreshPetPosition();
    }

    void RefreshPetPosition()
    {
        if (Owner != null)
        {
            Vector3 masterPos = Owner.transform.position;
            this.transform.position = new Vector3(masterPos.x - 2.1f, masterPos.y, masterPos.z);
        }

    }

    protected override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnUpdate()
    {
        if (m_petMovement && Owner != null)
        {
            UpdateMovement();
        }
    }

    void UpdateMovement()
    {
        Vector3 masterPos = Owner.transform.position;
        Vector3 pos = this.transform.position;
        float distance = Vector3.Distance(masterPos, pos);
        //相差太远直接拉到身后  
        if (distance > 7)
        {
            this.transform.position = new Vector3(masterPos.x - 2.1f, masterPos.y, masterPos.z);
        }
        else
        {
            if (distance > 2.01f)
            {
                // Targets the point 2 units short of the owner on the line between them. Owner at
                // (10,0,0) and pet at (5,0,0) gives offset (2,0,0) and target (8,0,0). On arrival
                // the distance is 2, under 2.01, so no new move is issued.
                Vector3 offset = (masterPos - pos).normalized * 2;
                MoveTo(masterPos - offset, true);
            }
        }
    }

    protected override void OnSetupMovementMode()
    {
        EnableMovementMode(MovementMode.Run);
        EnableMovementMode(MovementMode.ServerAction);
        SetMovementMode(MovementMode.Run);
    }

    protected override void OnSetupShadowQuality()
    {
        // Real shadows need both the global realtime setting and a ForceRealShadow property that
        // defaults to false; otherwise the pet gets the low shadow mode.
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
}
