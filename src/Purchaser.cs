/// <summary>
/// In-app purchases (Unity IAP). Billing is not available here: nothing is ever bought.
/// </summary>
public class Purchaser : MonoBehaviourSingleton<Purchaser>
{
}
