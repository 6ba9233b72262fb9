/// <summary>
/// The activity list; created at start-up with the other managers.
/// </summary>
public class NewActivityManage : MonoBehaviourSingleton<NewActivityManage>
{
}
