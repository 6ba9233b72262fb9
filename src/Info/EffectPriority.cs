/*
 * Three effect priorities rising from Low at zero to High at two.
 */
namespace Info
{
	public enum EffectPriority
	{
		Low,
		Meidum,
		High
	}
}
