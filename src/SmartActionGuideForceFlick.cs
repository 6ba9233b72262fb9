/*
 * Defines an action that adds nothing to its base class: loading reads no attributes of its own,
 * and both load and execute return whatever the base step returns.
 */
using System.Xml;
using XLua;

[Hotfix (HotfixFlag.Stateless)]

public class SmartActionGuideForceFlick : SmartActionBase
{
    public SmartActionGuideForceFlick()
        : base()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
            return false;

        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
            return false;

        return true;
    }
}
