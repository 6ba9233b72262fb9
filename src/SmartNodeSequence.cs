/// <summary>
/// Composite that, once its interval passes, runs children in order and fails at the first child
/// that fails. It succeeds when all pass or when it has no children.
/// </summary>
[XLua.Hotfix]
public class SmartNodeSequence : SmartNodeBase
{
    public SmartNodeSequence()
    {
    }

    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        for (int i = 0; i < childSmartList.Count; ++i)
        {
            SmartBase smart = childSmartList[i];
            if (!smart.OnExecute(args))
            {
                return false;
            }
        }

        return true;
    }
}
