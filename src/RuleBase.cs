/*
 * Adds start, next and stop hooks to a rule node. Entering a node calls OnStart, and OnStop raises
 * FakeRuleComplete with the host and rule ID.
 */
using System.Collections.Generic;
using XLua;

    [Hotfix]
    public class RuleBase : RuleCfg
    {
        public virtual bool OnStart(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
        {
            return true;
        }

        public virtual bool OnNext(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
        {
            return true;
        }

        public virtual bool OnStop(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
        {
            GameEventManager.RaiseEvent(GameEventTypes.FakeRuleComplete, 
                host, ruleConfigID);
            return true;
        }

        public override bool OnEntry(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
        {
            // The base result is ignored, so the node's entry result is whatever OnStart returns.
            base.OnEntry(host, ruleConfigID, args);
            return OnStart(host, ruleConfigID, args);
        }
    }
