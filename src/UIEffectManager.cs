/// <summary>
/// Effects shown on UI panels; created at start-up with the other managers.
/// </summary>
public class UIEffectManager : MonoBehaviourSingleton<UIEffectManager>
{
}
