/// <summary>
/// Called when a collider enters, stays in or leaves an entity's trigger sphere.
/// </summary>
public delegate void OnTriggerDelegate(EntityTriggerType type, UnityEngine.Collider collider);
