/// <summary>
/// Small questions about entities.
/// </summary>
public static class BaseEntityUtil
{
    public static bool IsMainPlayer(BaseEntity entity)
    {
        return EntityManager.IsMainPlayer(entity);
    }
}
