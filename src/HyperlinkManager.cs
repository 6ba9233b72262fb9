/// <summary>
/// Hyperlinks inside chat and message texts; created at start-up with the other managers.
/// </summary>
public class HyperlinkManager : MonoBehaviourSingleton<HyperlinkManager>
{
}
