/*
 * Curve tangent modes valued zero to eight, and Count is nine, the number of members before it.
 */
namespace Info
{
	public enum CurveAutoTangentModes
	{
		None,
		Smooth,
		Flatten,
		RightLinear,
		RightConstant,
		LeftLinear,
		LeftConstant,
		BothLinear,
		BothConstant,
		Count
	}
}
