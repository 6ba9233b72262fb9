using System.Collections;
using UnityEngine;

/// <summary>
/// A door-like NPC that blocks the way until it is broken: its model and controller come from the
/// "ModelName"/"Controller" properties, it sits on layer "Door" (which walking checks for), and
/// it never moves.
/// </summary>
public abstract class DoorEntityBase : BaseEntity
{
    /// <summary>
    /// A broken (dead) door no longer blocks.
    /// </summary>
    public bool IsBreak()
    {
        return netObject != null && netObject.GetProperty<byte>("Dead", 0) > 0;
    }

    protected override void OnSetupLayer()
    {
        SetLayer(LayerMask.NameToLayer("Door"));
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
}
