/// <summary>
/// 一个命令包含的参数数据
/// </summary>
internal class CustomMessageTask
{
    /// <summary>
    /// Keeps a server custom message's type together with its argument list.
    /// </summary>
    public SERVER_CUSTOM_MESSAGE_ENUM msgType;
    public QuickVarList varList;
}
