/*
 * Flags enum of trigger phases whose bits one, two and four can be combined.
 */
using System;

namespace Info
{
	[Flags]
	public enum EntityTriggerType
	{
		Enter = 1,
		Stay = 2,
		Exit = 4
	}
}
