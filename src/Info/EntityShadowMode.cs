namespace Info
{
	/// <summary>
	/// Shadow modes in which Default and High share value two, so they compare equal.
	/// </summary>
	public enum EntityShadowMode
	{
		Default = 2,
		Low = 0,
		High = 2,
		None = 3
	}
}
