/// <summary>
/// The QuickVarList pool's manager; created at start-up with the other managers (the pool itself
/// lives in QuickVarList.Get and Dispose).
/// </summary>
public class QuickVarListManager : MonoBehaviourSingleton<QuickVarListManager>
{
}
