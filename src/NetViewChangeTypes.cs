/// <summary>
/// What a NetView change was: an object added, removed, or moved between slots.
/// </summary>
public enum NetViewChangeTypes
{
    Add,
    Remove,
    Move,
}
