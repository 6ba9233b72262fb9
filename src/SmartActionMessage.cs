/*
 * Shows a system message looked up by the "language" attribute key each time the action runs.
 * Loading just stores the key, and running succeeds whenever the base check passes.
 */
using UnityEngine;
using System.Xml;
using XLua;


[Hotfix]
public class SmartActionMessage : SmartActionBase
{
    string languageKey = string.Empty;

    public SmartActionMessage()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        languageKey = element.GetAttribute("language");
        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        GameItemUtil.ShowSystemMessageByLanguage(languageKey);
        return true;
    }
}
