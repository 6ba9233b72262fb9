/*
 * A callback that takes no arguments and returns nothing.
 */
namespace Info
{
	public delegate void CompleteHandler();
}
