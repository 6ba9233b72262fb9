/*
 * A hotfix-marked flow node that adds nothing to FlowBase.
 */
using XLua;

    [Hotfix]
    public class OpTimer : FlowBase
    {
    }
