/*
 * Runs a timed step of a rule flow. OnLoad reads hide_entity, action and time from the node's
 * attributes. DoExecute fills a pooled QuickVarList, enters its "start" children and starts a
 * one-shot timer. TimerFinish then passes the saved host, rule ID and args to FinishFlow, and
 * OnLevel removes the timer if the flow is left first.
 */
using System;
using System.Collections.Generic;
using XLua;

    [Hotfix]
    public class FlowRush : FlowBase
    {
        private const float Rush_Interval_time = 0.1f;

        private bool hideEntity;
        private int action;
        private float time;
        private List<int> effects = new List<int>();
        
        public override void OnLoad(System.Xml.XmlElement element, RuleCfg parent)
        {
            base.OnLoad(element, parent);
            hideEntity = GameConvert.BoolConvert(GetProp("hide_entity"), false);
            action = GameConvert.IntConvert(GetProp("action"), 1);
            // The attribute is in milliseconds and is stored as seconds, so "500" becomes 0.5; a
            // missing attribute gives 0.
            time = GameConvert.FloatConvert(GetProp("time"), 0) / 1000.0f;
        }

        public override bool DoExecute(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
        {
            if (!base.DoExecute(host, ruleConfigID, args))
            {
                return false;
            }
            
            QuickVarList varList = QuickVarList.Get();
            varList.Clear();
            varList.WriteInt64(host.NetObject.ID);
            varList.WriteInt32(ruleConfigID);
            varList.WriteBool(hideEntity);
            // Fields are written in this order: entity ID, rule ID and hide flag, then the action
            // only when not hidden, then the effect count and each effect ID only when effects is
            // non-empty.
            if (effects.Count <= 0)
            {
                if (!hideEntity)
                {
                    varList.WriteInt32(action);
                }
            }
            else
            {
                if (!hideEntity)
                {
                    varList.WriteInt32(action);
                }
                varList.WriteInt32(effects.Count);
                for (int i = 0; i < effects.Count; i++)
                {
                    varList.WriteInt32(effects[i]);
                }
            }
            varList.Dispose();
            DoEntry("start", host, ruleConfigID, args);
            // This name must match the one rebuilt in OnLevel, which finds and destroys the timer
            // by it.
            var timer = ObjectTimer.CreateTimer(string.Format("FlowAction-{0}-{1}", host.NetObject.ID, ruleConfigID));
            // host, ruleConfigID and args are passed in this order because TimerFinish reads them
            // back as args[0], args[1] and args[2].
            timer.Run(time, 1, TimerFinish, null, false, host, ruleConfigID, args);
            return true;
        }

        private void TimerFinish(params object[] args)
        {
            var host = (BaseEntity) args[0];
            var ruleConfigID = GameConvert.IntConvert(args[1], 0);
            var dictionary = (Dictionary<string, object>) args[2];
            FinishFlow(host, ruleConfigID, dictionary);
        }

        public override void GetEffects(ref List<int> effectList)
        {
            // Adds only this node's own effects and does not recurse into children as
            // RuleCfg.GetEffects does.
            effectList.AddRange(effects);
        }

        public override void OnLevel(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
        {
            // 杀死计时器
            base.OnLevel(host, ruleConfigID, args);
            var path = string.Format("FlowAction-{0}-{1}", host.NetObject.ID, ruleConfigID);
            var o = global::UnityEngine.GameObject.Find(path);
            if (o != null)
            {
                global::UnityEngine.Object.Destroy(o);
            }
        }
    }
