/*
 * A callback that receives a server custom message type along with its variable list.
 */
namespace Info
{
	public delegate void CustomMessageCallback(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList);
}
