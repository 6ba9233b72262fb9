using System.Collections.Generic;

/// <summary>
/// A rule node that does something when entered (an execute step). Subclasses override DoExecute;
/// host and args may be null when the client runs the step on its own.
/// </summary>
public class ExeBase : RuleCfg
{
    public virtual bool DoExecute(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
    {
        return true;
    }

    public override bool OnEntry(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
    {
        base.OnEntry(host, ruleConfigID, args);
        return DoExecute(host, ruleConfigID, args);
    }
}
