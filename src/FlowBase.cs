using System.Collections.Generic;

/// <summary>
/// A step of a rule flow (flow_rush, flow_time, op_timer ...). Entering it executes it; a step that
/// waits calls FinishFlow when done, which moves the rule that owns it (the nearest RuleBase above)
/// on to its next step. A step needs a host: run without one it does nothing.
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
