/*
 * Holds one node of a rule configuration tree read from XML. OnLoad copies an element's name, ID
 * and attributes into the node, while children are attached separately through AppandChild and
 * keep that order, which index-based lookups rely on. Children are found by name, and descendants
 * by ID, name or predicate. GetRule climbs Parent links to the root. Subclasses override OnEntry
 * and OnLevel, and per-run state lives in the shared args dictionary through SetTempArgs and
 * GetTempArgs.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using XLua;

[Hotfix]
    public class RuleCfg
    {
        /// <summary>
        /// Created lazily by SetProp, so it stays null for a node with no attributes; GetProp
        /// handles that case.
        /// </summary>
        private Dictionary<string, string> props;
        private readonly List<RuleCfg> childs = new List<RuleCfg>();

        public int ID { get; set; }

        public string Script { get; set; }

        public string SkillIcon { get; set; }

        public int SkillStyle { get; set; }

        // 1=被杀死不释放，2=场景转换不释放，3=切换地图不释放, 100=永久保存
        public int Flag { get; set; }

        public string NodeName { get; set; }

        public RuleCfg Parent { get; set; }

        public List<RuleCfg> Childs
        {
            get { return childs; }
        }

        /// <summary>
        /// 取子节点数量
        /// </summary>
        /// <returns></returns>
        public int GetChildCount()
        {
            if (childs == null)
            {
                return 0;
            }
            return childs.Count;
        }

        public virtual void OnLoad(XmlElement element, RuleCfg parent)
        {
            Parent = parent;
            NodeName = element.Name;
            var attribute = element.GetAttribute("ID");
            if (!string.IsNullOrEmpty(attribute))
            {
                // int.Parse throws on a non-numeric ID. An empty or absent ID leaves ID at its
                // current value, which is 0 for a new node.
                ID = int.Parse(attribute);
            }
            // Only the root node, loaded with a null parent, takes Script, SkillIcon and
            // SkillStyle from its attributes.
            if (parent == null)
            {
                Script = element.GetAttribute("Script");
                SkillIcon = element.GetAttribute("SkillIcon");
                SkillStyle = GameConvert.IntConvert(element.GetAttribute("SkillStyle"), 0);
            }
            // Every attribute, including ID and Script, is also stored as a prop, so GetProp can
            // read any of them by name.
            var attributeCollection = element.Attributes;
            for (int i = 0; i < attributeCollection.Count; i++)
            {
                var item = attributeCollection[i];
                if (item == null)
                {
                    continue;
                }
                SetProp(item.Name, item.Value);
            }
        }

        public string GetProp(string key)
        {
            if (props == null)
            {
                return string.Empty;
            }
            // A missing key and a missing dictionary both give an empty string, never null.
            return props.ContainsKey(key) ? props[key] : string.Empty;
        }

        public T GetProp<T>(string key, T defaultVal = default(T))
        {
            var val = GetProp(key);
            // An empty value counts as missing, so an attribute written as an empty string also
            // yields defaultVal.
            if (string.IsNullOrEmpty(val))
            {
                return defaultVal;
            }
            // The value is cast, not parsed, so this only succeeds when T is string or object; for
            // int it throws InvalidCastException.
            return (T) (object) val;
        }

        public List<int> GetPropInts(string key, char splitChar = ';')
        {
            List<int> result = new List<int>();
            var val = GameConvert.StringConvert(GetProp(key));
            if (string.IsNullOrEmpty(val))
            {
                return result;
            }
            // Split keeps empty parts, so "5;7;" gives three parts, the last one empty, and each
            // part goes through GameConvert.IntConvert with 0 as its second argument.
            var parts = val.Split(splitChar);
            for (int i = 0; i < parts.Length; i++)
            {
                result.Add(GameConvert.IntConvert(parts[i], 0));
            }
            return result;
        }

        private void SetProp(string key, string value)
        {
            if (props == null)
            {
                props = new Dictionary<string, string>();
            }
            // The first value stored for a key wins, and a later SetProp with the same key is
            // ignored.
            if (props.ContainsKey(key))
            {
                return;
            }
            props.Add(key, value);
        }

        public void AppandChild(List<RuleCfg> list)
        {
            // Order is kept, and it sets the step order of raise lists and the index used by
            // FindChildByIndex and DoMultiRaise.
            childs.AddRange(list);
        }

        /// <summary>
        /// 查找节点
        /// </summary>
        public List<RuleCfg> FindChildByExecute(string executeName)
        {
            List<RuleCfg> result = new List<RuleCfg>();
            // Only direct children are checked, with an exact, case-sensitive match on NodeName.
            for (int i = 0; i < childs.Count; i++)
            {
                var child = childs[i];
                if (child.NodeName.Equals(executeName))
                {
                    result.Add(child);
                }
            }
            return result;
        }

        /// <summary>
        /// 按索引查找节点
        /// </summary>
        public RuleCfg FindChildByIndex(int index)
        {
            if (index >= childs.Count)
            {
                return null;
            }
            return childs[index];
        }

        /// <summary>
        /// 查找节点
        /// </summary>
        public RuleCfg RecursiveFindChildByExecute(int executeID)
        {
            // IDs of zero or below never match, so a node whose ID attribute was absent cannot be
            // found here.
            if (executeID <= 0)
            {
                return null;
            }
            // The search is depth-first: each child is tested before its own subtree, and the
            // first hit ends it. This node itself is not tested.
            for (int i = 0; i < childs.Count; i++)
            {
                var child = childs[i];
                if (child.ID.Equals(executeID))
                {
                    return child;
                }
                child = child.RecursiveFindChildByExecute(executeID);
                if (child != null)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// 查找节点
        /// </summary>
        public List<RuleCfg> RecursiveFindChildByExecute(string executeName)
        {
            List<RuleCfg> result = new List<RuleCfg>();
            // Collects every matching descendant in depth-first order, not including this node.
            for (int i = 0; i < childs.Count; i++)
            {
                var child = childs[i];
                if (child.NodeName.Equals(executeName))
                {
                    result.Add(child);
                }
                if (child.GetChildCount() > 0)
                {
                    result.AddRange(child.RecursiveFindChildByExecute(executeName));
                }
            }
            return result;
        }

        /// <summary>
        /// 回调式，遍历所有目标调用回调
        /// </summary>
        public bool RecursiveFindChildByExecute(Func<string, bool> func)
        {
            // Unlike the other overloads, this one tests this node first, and the search stops at
            // the first node for which func returns true.
            if (func(NodeName))
            {
                return true;
            }
            for (int i = 0; i < childs.Count; i++)
            {
                var child = childs[i];
                if (child.RecursiveFindChildByExecute(func))
                {
                    return true;
                }
            }
            return false;
        }

        // 向上遍历获取技能
        public RuleCfg GetRule()
        {
            // Climbs Parent links until it reaches a node with no parent, the root that holds
            // Script and SkillIcon.
            if (Parent != null)
            {
                return Parent.GetRule();
            }
            return this;
        }

        public virtual bool OnEntry(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
        {
            return true;
        }

        // 功能流程Off
        public virtual void OnLevel(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
        {
            // Leaving is pushed down to every child, and subclasses call this first, before their
            // own stop work.
            for (int i = 0; i < childs.Count; i++)
            {
                var child = childs[i];
                child.OnLevel(host, ruleConfigID, args);
            }
        }

        protected void SetTempArgs(Dictionary<string, object> args, string key, object value)
        {
            // Inserts or overwrites, so args must not be null and the last value written for a key
            // wins.
            if (args.ContainsKey(key))
            {
                args[key] = value;
            }
            else
            {
                args.Add(key, value);
            }
        }

        protected object GetTempArgs(Dictionary<string, object> args, string key)
        {
            if (args.ContainsKey(key))
            {
                return args[key];
            }
            return null;
        }

        protected void DoEntry(string nodeName, BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
        {
            // Every direct child with the given node name is entered in child order, and their
            // return values are ignored.
            var actionList = FindChildByExecute(nodeName);
            for (int i = 0; i < actionList.Count; i++)
            {
                var action = actionList[i];
                action.OnEntry(host, ruleConfigID, args);
            }
        }

        protected void DoMultiRaise(BaseEntity host, int ruleConfigID, Dictionary<string, object> args, int index)
        {
            var actionList = FindChildByExecute("output");
            // Picks the index-th "output" child. An index past the end does nothing, as with index
            // 2 and two outputs.
            if (index >= actionList.Count)
            {
                return;
            }
            var action = actionList[index];
            action.OnEntry(host, ruleConfigID, args);
        }

        public virtual void GetEffects(ref List<int> effectList)
        {
            // Collects effect IDs depth-first from all descendants; FlowRush overrides this to add
            // its own list instead.
            if (Childs == null)
            {
                return;
            }
            for (int i = 0; i < Childs.Count; ++i)
            {
                Childs[i].GetEffects(ref effectList);
            }
        }

        // 技能进入运算(怪物持久技能，玩家queue模式和combo模式)
        // host：施法者
        // ident：技能配置颗ID
        // paramlist：参数队列,实际是无脑引擎的dictionary
        // 备注：客户端受服务器驱动，假施法阶段，此时服务器使用host，ident表示施法者和技能编号
        public virtual void RunningOnService(long host, long ident, QuickVarList paramlist)
        {
        }
    }
