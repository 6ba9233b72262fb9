/*
 * Builds trees of RuleCfg objects from the rule XML files that ConfigManager lists for scenes and
 * for other content, then indexes each top-level rule by ID and by Script name. OnLoad must run
 * before anything else: it sets the static RuleLoader that the static client helpers use, and it
 * fills the node-name-to-type map before any file is parsed. Parsing recurses through
 * ParseRuleCfgs and ParseRuleCfg, with CreateRuleCfg choosing the class for each node. After all
 * files are read, rules with Script "RuleItem" are handed to ItemMainCfgLoader.
 */
using System;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;

public class RuleConfigCfgLoader : ConfigLoaderBase
{
    /// <summary>
    /// Element names listed here are treated as transparent wrappers: their children are attached
    /// to the enclosing rule, and the wrapper itself gets no RuleCfg.
    /// </summary>
    private List<string> ignoreNodeList = new List<string>();
    private Dictionary<int, RuleCfg> ruleDicByID = new Dictionary<int, RuleCfg>(); // ruleid为所有根节点下第一级子节点的id，如execute，start等
    /// <summary>
    /// Holds the top-level rules grouped by Script, in load order. Unlike ruleDicByID, a rule whose
    /// ID was already seen is still appended here.
    /// </summary>
    private Dictionary<string, List<RuleCfg>> ruleDicByScript = new Dictionary<string, List<RuleCfg>>();

    /// <summary>
    /// Maps RuleCfg subclasses by Type.ToString(), which is the namespace-qualified name.
    /// CreateRuleCfg looks them up with the name that RuleUtils.GetRuleClientName returns for an
    /// XML element.
    /// </summary>
    private Dictionary<string, Type> ruleNameType = new Dictionary<string,Type>();

    public RuleCfg GetRuleCfgByID(int id)
    {
		return ruleDicByID.ContainsKey(id) ? ruleDicByID[id] : null;
	}

    public List<RuleCfg> GetRuleCfgsByScript(string script)
    {
        // Returns the stored list itself, or null for an unknown script.
        return ruleDicByScript.ContainsKey(script) ? ruleDicByScript[script] : null;
    }

    public List<RuleCfg> GetRuleEventByScene(int sceneID)
    {
        List<RuleCfg> ruleEvents = GetRuleCfgsByScript("Event");
        List<RuleCfg> listEvent = new List<RuleCfg>();
        if (ruleEvents == null)
        {
            return listEvent;
        }
        for (int i = 0; i < ruleEvents.Count; i++)
        {
            RuleCfg data = ruleEvents[i];
            if (data == null) { continue; }
            string sceneText = data.GetProp("scene");
            if (string.IsNullOrEmpty(sceneText))
            {
                continue;
            }

            // int.Parse throws FormatException for non-numeric scene text; only blank text is
            // skipped. For example, scene "1001" with sceneID 1001 is included.
            int sid = int.Parse(sceneText);
            if (sid == sceneID)
            {
                listEvent.Add(data);
            }
        }
        return listEvent;
    }

    protected override void OnLoad()
    {
        // This is set before parsing so the static helpers can reach this instance; until OnLoad
        // runs, RuleLoader is null.
        RuleLoader = this;
        InitIgnoreNodeList();
        // This must come before parsing, because CreateRuleCfg reads the map it fills.
        InitRuleNameType();
        var ruleRefInfos = MonoBehaviourSingleton<ConfigManager>.Instance.GetRuleList(RuleListType.SCENE_RULE) as List<RuleReferenceInfo>;

        if (ruleRefInfos != null)
        {
            for (int i = 0; i < ruleRefInfos.Count; ++i)
            {
                RuleReferenceInfo info = ruleRefInfos[i];
                if (info == null) { continue; }
                ParseRuleListCfg(info.RuleList, string.Format("rule/scene/{0}", info.Name), "Rule/Scenes");
            }
        }
        // The other-rules entry is a single RuleReferenceInfo, not a list.
        RuleReferenceInfo otherRuleInfo=  MonoBehaviourSingleton<ConfigManager>.Instance.GetRuleList(RuleListType.OTHERS_RULE) as RuleReferenceInfo;
        if (otherRuleInfo != null)
        {
            ParseRuleListCfg(otherRuleInfo.RuleList, "rule/others",  "Rule/Others");
        }
        // This runs last so that every RuleItem rule from every file is already registered.
        SetRuleItems();
    }

    private void SetRuleItems()
    {
        ItemMainCfgLoader itemLoader = ConfigManager.Get<ItemMainCfgLoader>();
        List<RuleCfg> ruleItems;
        if (!ruleDicByScript.TryGetValue("RuleItem",out ruleItems))
        {
            return;
        }
        for (int i = 0; i < ruleItems.Count; ++i)
        {
            RuleCfg cfg = ruleItems[i];
            itemLoader.AddConfigByConfig(cfg);
        }
    }

    private void ParseRuleListCfg(List<string> ruleList, string bundle, string url)
    {
        if (string.IsNullOrEmpty(bundle)||ruleList == null)
        {
            return;
        }

        for (int i = 0; i < ruleList.Count; ++i)
        {
            string ruleUrl = string.Format("{0}/{1}", url, ruleList[i]);
            string ruleBundle = string.Format("{0}.bundle", bundle.ToLower());
            XmlDocument config = ConfigManager.GetDocument(ruleUrl, ruleBundle);
            if (config == null)
            {
                continue;
            }

            XmlNode root = config.SelectSingleNode("root");

            if (root == null)
            {
                continue;
            }

            XmlNodeList list = root.ChildNodes;
            // Only root's direct children become top-level rules; deeper nodes hang off them as
            // children.
            List<RuleCfg> ret = ParseRuleCfgs(list, null);
            if (ret == null)
            {
                continue;
            }
            for (int j = 0; j < ret.Count; ++j)
            {
                RuleCfg rule = ret[j];
                if (rule == null)
                {
                    continue;
                }
                string scriptName = rule.Script;
                // The first rule with a given ID wins in the ID index; later rules with that ID
                // are kept only in the script index.
                if (!ruleDicByID.ContainsKey(rule.ID))
                {
                    ruleDicByID.Add(rule.ID, rule);
                }
		
                if (!string.IsNullOrEmpty(scriptName))
                {
                    if (!ruleDicByScript.ContainsKey(scriptName))
                    {
                        ruleDicByScript.Add(scriptName, new List<RuleCfg>());
                    }
                    List<RuleCfg> scripts = ruleDicByScript[scriptName];
                    scripts.Add(rule);
                }
            }
        }
    }

    private List<RuleCfg> ParseRuleCfgs(XmlNodeList list, RuleCfg parent)
    {
        // Returns null rather than an empty list when there are no nodes; callers treat null as
        // nothing to add.
        if (list == null || list.Count <= 0)
        {
            return null;
        }
        List<RuleCfg> ret = new List<RuleCfg>();
        for (int i = 0; i < list.Count; ++i)
        {
            XmlNode node = list[i];

            // Comments are skipped here. Other non-element nodes, such as text, return null from
            // ParseRuleCfg and are skipped as well.
            if (node is XmlComment)
            {
                continue;
            }

            bool ignore = false;

            List<RuleCfg> cfgs = ParseRuleCfg(node, parent, ref ignore);
            if (cfgs == null)
            {
                continue;
            }

            // A wrapper's parsed children go straight to parent. At the top level, where parent is
            // null, they are not added to the result.
            if (ignore)
            {
                if (parent != null)
                {
                    parent.AppandChild(cfgs);
                }
            }
            else
            {
                // A non-wrapper node always comes back as a one-item list holding the new rule.
                ret.Add(cfgs[0]);
            }
        }
        return ret;
    }

    private List<RuleCfg> ParseRuleCfg(XmlNode node, RuleCfg parent,ref bool ignore)
    {
        XmlElement element = node as XmlElement;
        if (null == element)
        {		
            return null;
        }
        XmlNodeList list = node.ChildNodes;


        string name = node.Name;
        List<RuleCfg> cfgs = null;
        if (IgnoreNode(name))
        {
            // Children of a wrapper are parsed against the wrapper's parent, which flattens the
            // wrapper away.
            cfgs = ParseRuleCfgs(list, parent);
            ignore = true;
        }
        else
        {
            RuleCfg cfg = CreateRuleCfg(parent, name);
            cfgs = new List<RuleCfg>();
            cfgs.Add(cfg);
            // OnLoad runs before the children are parsed, so CreateRuleCfg for each child already
            // sees this rule's loaded state, such as its Script.
            cfg.OnLoad(element, parent);
            List<RuleCfg> childs = ParseRuleCfgs(list, cfg);
            if (childs != null && childs.Count >= 0)
            {
                cfg.AppandChild(childs);
            }
            ignore = false;
        }
        return cfgs;
    }

    protected override void OnUnload()
    {
        ruleDicByID.Clear();
        ruleDicByScript.Clear();
    }

    private bool IgnoreNode(string nodeName)
    {
        return ignoreNodeList.Contains(nodeName);
    }

    private void InitIgnoreNodeList()
    {
    }
    private void InitRuleNameType()
    {
        // Only the assembly that defines RuleCfg is scanned. IsSubclassOf also matches indirect
        // subclasses, and the indexer makes a second OnLoad overwrite entries rather than throw.
        Type[] allTypes = typeof(RuleCfg).Assembly.GetTypes();
        foreach (Type t in allTypes)
        {
            if (t.IsSubclassOf(typeof(RuleCfg)))
            {
                ruleNameType[t.ToString()] = t;
            }
        }
    }

    private RuleCfg CreateRuleCfg(RuleCfg parent, string nodeName)
    {
        if (parent != null)
        {
            // Under a parent whose GetRule() result is missing or has no Script, children become
            // plain RuleCfg instances whatever their element name.
            RuleCfg parentRule = parent.GetRule();
            if (parentRule == null)
            {
                return new RuleCfg();
            }
            string parentName = parentRule.Script;
            if (string.IsNullOrEmpty(parentName))
            {
                return new RuleCfg();
            }
        }

        // Element names with no matching subclass also become plain RuleCfg.
        string ruleName = RuleUtils.GetRuleClientName(nodeName);
        if (!ruleNameType.ContainsKey(ruleName))
        {
            return new RuleCfg();
        }

        var type = ruleNameType[ruleName];
        // Activator.CreateInstance needs a public parameterless constructor on the subclass;
        // without one it throws MissingMethodException.
        RuleCfg rule = Activator.CreateInstance(type) as RuleCfg;
        if (rule == null)
        {
            rule = new RuleCfg();
        }
        return rule ;
    }
    private static RuleConfigCfgLoader RuleLoader = null;

    /// <summary>
    /// 客户端专用接口
    /// </summary>
    /// <param name="ruleConfigID"></param>
    /// <param name="childNames">指定 execute 子节点</param>
    public static void RunningOnClient(int ruleConfigID, params string[] childNames)
    {
        RuleCfg rule = RuleLoader.GetRuleCfgByID(ruleConfigID);
        if (rule == null)
        {
            return; 
        }

        for (int k = 0; k < childNames.Length; ++k)
        {
            string child = childNames[k];
            if (string.IsNullOrEmpty(child))
            {
                continue;
            }

            // The search is recursive. Every ExeBase match runs with a null entity, in the order
            // found, once for each non-empty name.
            List<RuleCfg> finds = rule.RecursiveFindChildByExecute(child);
            
            if (finds == null || finds.Count <= 0)
            {
                continue;
            }
            for (int i = 0; i < finds.Count; ++i)
            {
                ExeBase exe = finds[i] as ExeBase;
                if (exe == null)
                {
                    continue;
                }
                exe.DoExecute(null, ruleConfigID, null);
            }
            
        }
    }
    public static void PlayFlowAction(BaseEntity entity,int ruleConfigID, int flowIndex)
    {
        if (entity == null || flowIndex < 0)
        {
            return;
        }


        RuleCfg rule = RuleLoader.GetRuleCfgByID(ruleConfigID);
        if (rule == null)
        {
            return;
        }

        // Only the first raise child is used. flowIndex selects one of its children, whose
        // client_action prop names the action played on the entity.
        List<RuleCfg> actions = rule.FindChildByExecute("raise");
        if(actions==null||actions.Count<=0)
        {
            return;
        }
        RuleCfg flow = actions[0].FindChildByIndex(flowIndex);
        if (flow == null)
        {
            return;
        }
        string drivenAction = flow.GetProp("client_action");
        if(string.IsNullOrEmpty(drivenAction))
        {
            return;
        }
        entity.PlayerSkillActionByName(drivenAction);
    }

    /// <summary>
    /// 客户端专用接口
    /// </summary>
    /// <param name="ruleConfigID"></param>
    /// <param name="childName">指定 execute 子节点</param>
    public static void RunningOnClient(BaseEntity entity,int ruleConfigID, int flowIndex,string  childName)
    {
        if (entity == null || flowIndex <0)
        {
            return;
        }

        RuleCfg rule = RuleLoader.GetRuleCfgByID(ruleConfigID);
        if (rule == null)
        {
            return; 
        }

        List<RuleCfg> actions = rule.FindChildByExecute("raise");
        if(actions==null||actions.Count<=0)
        {
            return;
        }
        RuleCfg flow = actions[0].FindChildByIndex(flowIndex);
        if (flow == null)
        {
            return;
        }
        // Unlike the params overload, this looks only under the chosen flow. It takes the first
        // matching child and runs that child's direct ExeBase children with the given entity.
        List<RuleCfg> execs=flow.FindChildByExecute(childName);
        if(execs==null||execs.Count<=0)
        {
            return;
        }
        var items=execs[0].Childs;
        for (int i = 0; i < items.Count; ++i)
        {
            ExeBase exe = items[i] as ExeBase;
            if (exe == null)
            {
                continue;
            }
            exe.DoExecute(entity, ruleConfigID, null);
        }
    }

    public RuleCfg GetRuleExecute(int configID, int exeID)
    {
        RuleCfg config = GetRuleCfgByID(configID);

        if (config == null)
        {
            return null;
        }
        
        return config.RecursiveFindChildByExecute(exeID);
    }

    /// <summary>
    /// 根据传入的id 获取 rule 的参数
    /// </summary>
    /// <param name="configID"></param>
    /// <param name="exeID"></param>
    public string GetExecutePropertyValue(int configID, int exeID, string propKey, string defaultValue = "")
    {
        RuleCfg cfg = GetRuleExecute(configID, exeID);
        if (cfg == null)
        {
            return defaultValue;
        }

        // When the rule and the node exist, the prop is returned as GetProp gives it, so
        // defaultValue applies only when the rule or node is missing.
        return cfg.GetProp(propKey);

    }

    public List<int> GetExecutePropertyValueList(int configID, int exeId, string propKey)
    {
        List<int> list = new List<int>();
        string value = GetExecutePropertyValue(configID, exeId, propKey,string.Empty);
        if (string.IsNullOrEmpty(value))
        {
            return list;
        }
        // For example, "3;5;8" gives [3, 5, 8], with each part converted by
        // GameConvert.IntConvert. An empty value gives an empty list.
        string[] values = value.Split(';');

        for (int i = 0; i < values.Length; ++i)
        {
            list.Add(GameConvert.IntConvert(values[i]));
        }
        return list;
    }
}
