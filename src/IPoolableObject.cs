/// <summary>
/// An object kept in an ObjectPool; Reset clears it when it goes back to the pool.
/// </summary>
public interface IPoolableObject
{
    void Reset();
}
