/*
 * Runs a rule's "raise" children one after another. OnStart enters the "start" children and then
 * the first raise child, and stores step 0 in args. Each OnNext advances that step and enters the
 * next raise child. Running past the last child, or a child refusing entry, stops the flow.
 */
using System.Collections.Generic;
using XLua;

[Hotfix]
    // 流程节点，处理一个复合流程
    public class RuleFlow : RuleBase
    {
        public override bool OnStart(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
        {
            if (!base.OnStart(host, ruleConfigID, args))
            {
                return false;
            }
            DoEntry("start", host, ruleConfigID, args);
            // 找到raise节点，取第一个执行，注意，raise节点是流程节点，处理过程中会当前规则，直到整个流程执行完毕
            // 通过OnNext推动流程往前走
            
            var raiseList = FindChildByExecute("raise");
            if (raiseList.Count <= 0)
            {
                OnStop(host, ruleConfigID, args);
                return false;
            }
            // If the first step refuses entry, the flow stops and returns false, and no step index
            // is stored.
            if (!raiseList[0].OnEntry(host, ruleConfigID, args))
            {
                OnStop(host, ruleConfigID, args);
                return false;
            }

            // 记录当前执行的节点索引
            var stepKey = string.Format("{0}-{1}", host.NetObject.ID, GetHashCode());
            // The key includes this node's hash code, so two flow nodes on one host keep separate
            // steps in the same args; OnNext must get this same dictionary.
            SetTempArgs(args, stepKey, 0);
            return true;
        }

        public override bool OnNext(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
        {
            if (!base.OnNext(host, ruleConfigID, args))
            {
                return false;
            }
            // 获取执行节点，流程下一步
            var stepKey = string.Format("{0}-{1}", host.NetObject.ID, GetHashCode());
            var stepIndex = GameConvert.IntConvert(GetTempArgs(args, stepKey), 0);
            stepIndex++;
            SetTempArgs(args, stepKey, stepIndex);
            var raiseList = FindChildByExecute("raise");
            // With three raise children, successive OnNext calls give steps 1 and 2. The third
            // call gives 3, which ends the flow with OnStop and returns true.
            if (raiseList.Count <= stepIndex)
            {
                // 结束
                OnStop(host, ruleConfigID, args);
                return true;
            }
            if (!raiseList[stepIndex].OnEntry(host, ruleConfigID, args))
            {
                OnStop(host, ruleConfigID, args);
                return false;
            }
            return true;
        }

        public override void OnLevel(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
        {
            base.OnLevel(host, ruleConfigID, args);
            OnStop(host, ruleConfigID, args);
        }
    }
