using UnityEngine;

/// <summary>
/// A model shown in the UI (UIModel): the observer (a stage with its camera and light), the entity
/// made from a client copy of a NetObject, or a plain prefab (normalGameObject). isDone once loaded.
/// </summary>
public class ClientModel
{
    public bool isDone;
    public GameObject observerGameObject;
    public BaseEntity entity;
    public GameObject normalGameObject;
    public NetObject netObject;
    public ClientModelAssetBundleInfo normal;

    /// <summary>Destroys what the model made.</summary>
    public void Release()
    {
        isDone = false;
        if (entity != null)
        {
            Object.Destroy(entity.gameObject);
        }
        if (normalGameObject != null)
        {
            Object.Destroy(normalGameObject);
        }
        if (observerGameObject != null)
        {
            Object.Destroy(observerGameObject);
        }
    }
}
