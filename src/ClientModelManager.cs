using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the entities made to show a model in the UI (role previews). Such an entity only plays
/// its "show" action: it gets no movement.
/// </summary>
public class ClientModelManager : MonoBehaviourSingleton<ClientModelManager>
{
    private static readonly HashSet<BaseEntity> modelEntities = new HashSet<BaseEntity>();

    public static bool EntityIsModelEntity(BaseEntity entity)
    {
        return entity != null && modelEntities.Contains(entity);
    }

    private static readonly Dictionary<Transform, ClientModel> clientModels = new Dictionary<Transform, ClientModel>();

    /// <summary>
    /// The preview shown under parent (one per UIModel). It is made again when reload is set or the
    /// object or prefab differs: the observer stage from its bundle, the entity of netObj (a model
    /// entity) on that stage, and the normal prefab if given.
    /// </summary>
    public static ClientModel GetClientModel(Transform parent, ClientModelAssetBundleInfo observer, NetObject netObj, ClientModelAssetBundleInfo normal, bool reload)
    {
        ClientModel model;
        if (clientModels.TryGetValue(parent, out model) && !reload && model.netObject == netObj && model.normal == normal)
        {
            return model;
        }
        if (model != null)
        {
            modelEntities.Remove(model.entity);
            model.Release();
        }
        model = new ClientModel();
        model.netObject = netObj;
        model.normal = normal;
        clientModels[parent] = model;
        GameObject stage = observer == null ? null : AssetBundleManager.LoadAsset<GameObject>(observer.bundlePath, observer.assetName);
        if (stage != null)
        {
            model.observerGameObject = Object.Instantiate(stage, parent, false);
            model.observerGameObject.name = stage.name;
        }
        Transform root = model.observerGameObject != null ? model.observerGameObject.transform : parent;
        if (netObj != null)
        {
            model.entity = EntityManager.CreateEntityFromNetObject(netObj);
            if (model.entity != null)
            {
                modelEntities.Add(model.entity);
                model.entity.transform.SetParent(root, false);
            }
        }
        GameObject prefab = normal == null ? null : AssetBundleManager.LoadAsset<GameObject>(normal.bundlePath, normal.assetName);
        if (prefab != null)
        {
            model.normalGameObject = Object.Instantiate(prefab, root, false);
            model.normalGameObject.name = prefab.name;
        }
        model.isDone = true;
        return model;
    }
}
