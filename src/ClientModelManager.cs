using System.Collections.Generic;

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
}
