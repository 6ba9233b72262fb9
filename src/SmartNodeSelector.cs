/// <summary>
/// Composite that, once its interval passes, runs children in order and succeeds at the first child
/// that succeeds. It fails when none succeed or when it has no children.
/// </summary>
[XLua.Hotfix]
public class SmartNodeSelector : SmartNodeBase
{
    public SmartNodeSelector()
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
            if (smart.OnExecute(args))
            {
                return true;
            }
        }

        return false;
    }
}
