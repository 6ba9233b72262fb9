/*
 * Starts an activity rule by entering its "start" children, and ends it when the rule is left.
 */
using System.Collections.Generic;
using XLua;

    [Hotfix]
    public class RuleActivity : RuleBase
    {
        public override bool OnStart(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
        {
            if (!base.OnStart(host, ruleConfigID, args))
            {
                return false;
            }
            DoEntry("start", host, ruleConfigID, args);
            var outputList = FindChildByExecute("start");
            // With no "start" child the rule stops at once, raising the completion event, and
            // reports failure.
            if (outputList.Count <= 0)
            {
                OnStop(host, ruleConfigID, args);
                return false;
            }
            for (int i = 0; i < outputList.Count; i++)
            {
                var action = outputList[i];
                action.OnEntry(host, ruleConfigID, args);
            }
            return true;
        }

        public override void OnLevel(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
        {
            // Children are told to leave before this rule raises its own completion event.
            base.OnLevel(host, ruleConfigID, args);
            OnStop(host, ruleConfigID, args);
        }
    }
