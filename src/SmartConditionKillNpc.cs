/*
 * Latches true once a KillNpc event reports the NPC config ID given by npc_cfg while the condition
 * is active. OnEntry subscribes, and OnLevel clears the flag and unsubscribes, so kills before
 * entry are not counted.
 */
using UnityEngine;
using System.Xml;
using XLua;


[Hotfix]
public class SmartConditionKillNpc : SmartConditionBase
{
    int npcCfg;
    bool isKilled = false;

    public SmartConditionKillNpc()
    {
    }


    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        // A missing attribute gives 0.
        npcCfg = GameConvert.IntConvert(element.GetAttribute("npc_cfg"), 0);
        return true;
    }

    public override void OnEntry(SmartArgs args)
    {
        base.OnEntry(args);
        GameEventManager.RegisterEvent(GameEventTypes.KillNpc, OnKillNpcEvent);
    }

    void OnKillNpcEvent(GameEventTypes eventType, object[] args)
    {
        // The first event argument is the killed NPC's config ID, and it converts to 0 when it
        // does not parse.
        int npcConfigID = GameConvert.IntConvert(args[0], 0);
        if(npcConfigID != npcCfg)
        {
            return;
        }

        this.isKilled = true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        return this.isKilled;
    }

    public override void OnLevel(SmartArgs args)
    {
        base.OnLevel(args);
        this.isKilled = false;
        GameEventManager.UnregisterEvent(GameEventTypes.KillNpc, OnKillNpcEvent);
    }
}
