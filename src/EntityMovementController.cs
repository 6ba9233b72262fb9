using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Holds an entity's movement modes and forwards moves, updates and the server's movement
/// messages to the current one. Each mode is played by its own EntityMovementBase subclass, made
/// when the mode is enabled; a mode whose class is not in the program moves nothing.
/// </summary>
public class EntityMovementController
{
    private static readonly Dictionary<MovementMode, string> movementClassNames = new Dictionary<MovementMode, string>
    {
        { MovementMode.Run, "EntityRunMovement" },
        { MovementMode.Rush, "EntityRushMovement" },
        { MovementMode.ServerAction, "EntityServerActionMovement" },
        // A rider walks like a runner (MoveSpeedMnt adds the mount's speed); the mount follows.
        { MovementMode.Mount, "EntityRunMovement" },
    };

    private readonly BaseEntity owner;
    private readonly Dictionary<MovementMode, EntityMovementBase> movements = new Dictionary<MovementMode, EntityMovementBase>();
    private MovementMode enabledModes = MovementMode.Invalid;
    private EntityMovementBase current;
    private bool switching;
    private bool navmeshSnapping;

    public EntityMovementController(BaseEntity owner)
    {
        this.owner = owner;
    }

    public BaseEntity Owner { get { return owner; } }

    public MovementMode CurrentMode { get; private set; }

    public void EnableMode(MovementMode mode)
    {
        enabledModes |= mode;
        if (movements.ContainsKey(mode))
        {
            return;
        }

        string className;
        Type type = movementClassNames.TryGetValue(mode, out className) ? Type.GetType(className) : null;
        EntityMovementBase movement = type == null ? null : Activator.CreateInstance(type) as EntityMovementBase;
        movements[mode] = movement;
        if (movement != null)
        {
            movement.Init(this);
        }
    }

    /// <summary>
    /// Disabling the current mode leaves the entity without one until the next SetMode.
    /// </summary>
    public void DisableMode(MovementMode mode)
    {
        if (CurrentMode == mode)
        {
            SetMode(MovementMode.Invalid);
        }
        enabledModes &= ~mode;
    }

    /// <summary>
    /// Only an enabled mode (or Invalid) can be set. A mode change asked for while the old mode
    /// exits (rush ends by resetting to the default mode) is ignored: the outer change wins.
    /// </summary>
    public void SetMode(MovementMode mode)
    {
        if (switching || mode == CurrentMode)
        {
            return;
        }
        if (mode != MovementMode.Invalid && (enabledModes & mode) != mode)
        {
            return;
        }

        switching = true;
        if (current != null)
        {
            current.OnExit();
        }
        CurrentMode = mode;
        EntityMovementBase next;
        movements.TryGetValue(mode, out next);
        current = next;
        if (current != null)
        {
            current.OnEnter();
        }
        switching = false;
    }

    /// <summary>
    /// Back to riding when a mount is enabled, else to running.
    /// </summary>
    public void ResetToDefaultMode()
    {
        SetMode((enabledModes & MovementMode.Mount) != 0 ? MovementMode.Mount : MovementMode.Run);
    }

    /// <summary>
    /// Puts the entity at the position at once; with navmesh snapping on, on the navmesh under it.
    /// </summary>
    public void Teleport(Vector3 position)
    {
        if (navmeshSnapping)
        {
            SnapTerrain(position, owner.Radius, out position);
        }
        owner.transform.position = position;
    }

    public void MoveTo(Vector3 position, bool canRotation)
    {
        if (current == null)
        {
            return;
        }
        current.CanRoation = canRotation;
        current.MoveTo(position);
    }

    public void StopMove()
    {
        if (current != null)
        {
            current.StopMove();
        }
    }

    public void EnableNavmeshAgent()
    {
        navmeshSnapping = true;
    }

    public void Update()
    {
        if (current != null)
        {
            current.Update();
        }
    }

    /// <summary>
    /// Turns the entity by the Euler angles the server sends, at once.
    /// </summary>
    public void Rotate(float x, float y, float z)
    {
        owner.SetOrient(Quaternion.Euler(x, y, z) * owner.Forward, true);
    }

    /// <summary>
    /// The movement state sent to the server starts with the current mode (int32), then the
    /// mode's own fields.
    /// </summary>
    public bool OnSerialize(ref QuickVarList data)
    {
        if (current == null)
        {
            return false;
        }
        data.WriteInt32((int)CurrentMode);
        return current.OnSerialize(ref data);
    }

    /// <summary>
    /// A server move starts with the mode (int32) that plays it, Run or ServerAction; the entity
    /// switches to it (when enabled) and that mode reads the rest.
    /// </summary>
    public void OnDeserializeMove(ref QuickVarList data)
    {
        MovementMode mode = (MovementMode)data.ReadNextInt32();
        SetMode(mode);
        if (current != null && CurrentMode == mode)
        {
            current.OnDeserialize(ref data);
        }
    }

    public void OnDeserializeRelocate(ref QuickVarList data)
    {
        if (current != null)
        {
            current.OnnDeserializeRelocate(ref data);
        }
    }

    public void OnDeserializeRotate(ref QuickVarList data)
    {
        if (current != null)
        {
            current.OnDeserializeRotate(ref data);
        }
    }

    /// <summary>
    /// The navmesh point within radius of pos; false (and pos unchanged) when there is none.
    /// </summary>
    public static bool SnapTerrain(Vector3 pos, float radius, out Vector3 snapped)
    {
        NavMeshHit hit;
        if (NavMesh.SamplePosition(pos, out hit, radius, NavMesh.AllAreas))
        {
            snapped = hit.position;
            return true;
        }
        snapped = pos;
        return false;
    }
}
