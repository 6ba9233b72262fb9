/*
 * Two runtime quality levels, with Low as zero and High as one.
 */
namespace Info
{
	public enum EffectRuntimeQuality
	{
		Low,
		High
	}
}
