using System.Collections;
using UnityEngine;

/// <summary>
/// The mount a player rides: a client-side entity made from a mount config. Its model and
/// controller come from the "ModelName"/"Controller" properties; while its owner rides it
/// (movement mode Mount) it stays under the owner, facing and running as the owner does.
/// </summary>
public class MountEntity : BaseEntity
{
    public PlayerEntity Owner;

    protected override void OnSetupLayer()
    {
        SetLayer(LayerMask.NameToLayer("Mount"));
    }

    protected override IEnumerator OnSetupAvatar()
    {
        string modelName = netObject.GetProperty<string>("ModelName");
        if (string.IsNullOrEmpty(modelName))
        {
            yield break;
        }

        AMLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(string.Format("models/mdl_{0}.bundle", modelName),
            modelName, typeof(GameObject));
        AutoUnloadAsset(request);
        yield return request;

        GameObject prefab = request.GetAsset<GameObject>();
        SetAvatar(Object.Instantiate(prefab));
    }

    protected override IEnumerator OnSetupController()
    {
        string controllerName = netObject.GetProperty<string>("Controller");
        if (string.IsNullOrEmpty(controllerName))
        {
            yield break;
        }

        AMLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(string.Format("controllers/{0}.bundle", controllerName),
            controllerName, typeof(RuntimeAnimatorController));
        yield return request;
        AutoUnloadAsset(request);

        SetAnimatorController(request.GetAsset<RuntimeAnimatorController>());
    }

    protected override void OnSetupMovementMode()
    {
    }

    protected override void OnUpdate()
    {
        if (Owner == null || Owner.CurMovementMode != MovementMode.Mount)
        {
            return;
        }

        SetPosition(Owner.Position);
        SetOrient(Owner.Forward, true);
        SetAnimationBool("run", Owner.IsMoving());
    }
}
