/*
 * A callback that takes one string message and returns nothing.
 */
namespace Info
{
	public delegate void ErrorHandler(string message);
}
