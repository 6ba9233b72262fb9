using UnityEngine;

/// <summary>
/// One movement mode of an entity. The controller calls Init once when the mode is enabled, then
/// OnEnter/OnExit around the time the mode is current, and forwards moves, updates and the
/// server's movement messages to it.
/// </summary>
public abstract class EntityMovementBase
{
    public BaseEntity owner;
    public EntityMovementController controller;
    /// <summary>
    /// Whether the entity turns toward where it walks; set by the controller before each MoveTo.
    /// </summary>
    public bool CanRoation = true;

    private const float TERRAIN_SEARCH_DISTANCE = 5f;

    public virtual void Init(EntityMovementController controller)
    {
        this.controller = controller;
        this.owner = controller.Owner;
    }

    public virtual void OnEnter() { }

    public virtual void OnExit() { }

    public virtual void MoveTo(Vector3 dest) { }

    public virtual void StopMove() { }

    public virtual void Update() { }

    public virtual void OnCharacterControllerHit(ControllerColliderHit hitInfo) { }

    public virtual bool OnSerialize(ref QuickVarList data)
    {
        return false;
    }

    public virtual void OnDeserialize(ref QuickVarList data) { }

    public virtual void OnnDeserializeRelocate(ref QuickVarList data) { }

    public virtual void OnDeserializeRotate(ref QuickVarList data) { }

    /// <summary>
    /// Height of the ground at x, z: the navmesh point nearest to the entity's height there, or
    /// the entity's own height when there is none.
    /// </summary>
    protected float GetTerrainHeight(float x, float z)
    {
        Vector3 snapped;
        if (EntityMovementController.SnapTerrain(new Vector3(x, owner.Position.y, z), TERRAIN_SEARCH_DISTANCE, out snapped))
        {
            return snapped.y;
        }
        return owner.Position.y;
    }

    /// <summary>
    /// Reads the speed the server sends with an action move.
    /// </summary>
    protected float GetMoveSpeed(ref QuickVarList data)
    {
        return data.ReadNextFloat();
    }
}
