using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on an entity's trigger sphere and passes the engine's trigger messages on to the
/// callbacks registered for enter, stay and exit.
/// </summary>
public class EntityTriggerListener : MonoBehaviour
{
    private readonly Dictionary<EntityTriggerType, OnTriggerDelegate> callbacks = new Dictionary<EntityTriggerType, OnTriggerDelegate>();

    public void RegisterTrigger(EntityTriggerType type, OnTriggerDelegate callback)
    {
        OnTriggerDelegate existing;
        callbacks.TryGetValue(type, out existing);
        callbacks[type] = existing + callback;
    }

    private void Raise(EntityTriggerType type, Collider other)
    {
        OnTriggerDelegate callback;
        if (callbacks.TryGetValue(type, out callback) && callback != null)
        {
            callback(type, other);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Raise(EntityTriggerType.Enter, other);
    }

    void OnTriggerStay(Collider other)
    {
        Raise(EntityTriggerType.Stay, other);
    }

    void OnTriggerExit(Collider other)
    {
        Raise(EntityTriggerType.Exit, other);
    }
}
