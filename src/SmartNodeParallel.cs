/// <summary>
/// 执行所有节点
/// 从左到右执行子节点
/// 执行到最后一个结束
/// </summary>
[XLua.Hotfix]
public class SmartNodeParallel : SmartNodeBase
{
    public SmartNodeParallel()
    {
    }

    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        // Child results are ignored. Once the interval passes, the node succeeds, even when it has
        // no children.
        for (int i = 0; i < childSmartList.Count; ++i)
        {
            SmartBase smart = childSmartList[i];
            smart.OnExecute(args);
        }

        return true;
    }
}
