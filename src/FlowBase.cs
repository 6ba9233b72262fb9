using System.Collections.Generic;

/// <summary>
/// A step of a rule flow (flow_rush, flow_time, op_timer ...). Entering it executes it; a step that
/// waits calls FinishFlow when done, which moves a client-run rule (one with args, as a fake skill)
/// on to its next step through the nearest RuleBase above. A server-driven skill runs its steps
/// without args: the server's flow messages move it on. A step needs a host: without one it does
/// nothing.
/// </summary>
public class FlowBase : ExeBase
{
    public override bool DoExecute(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
    {
        if (host == null)
        {
            return false;
        }
        return base.DoExecute(host, ruleConfigID, args);
    }

    protected void FinishFlow(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
    {
        if (args == null)
        {
            return;
        }
        RuleCfg node = Parent;
        while (node != null && !(node is RuleBase))
        {
            node = node.Parent;
        }
        RuleBase rule = node as RuleBase;
        if (rule != null)
        {
            rule.OnNext(host, ruleConfigID, args);
        }
    }
}
