/*
 * Becomes true when the player is in, or enters, one of the scenes listed in scene_id while the
 * condition is active. OnEntry subscribes to EnterScene events and, when is_check_current is set,
 * checks the current scene at once. Each event re-checks NetObjectManager.Scene instead of reading
 * the event arguments. OnLevel clears the flag and unsubscribes.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using XLua;


[Hotfix]
public class SmartConditionEnterScene : SmartConditionBase
{
    bool isEntered = false;
    List<int> sceneIdList = new List<int>();
    bool isCheckCurrent = true;

    public SmartConditionEnterScene()
    {
    }


    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        // A missing or zero attribute turns the immediate check off, replacing the field's initial
        // true.
        isCheckCurrent = GameConvert.IntConvert(element.GetAttribute("is_check_current"), 0) > 0;
        // "1001,1002" gives [1001, 1002], and pieces that do not parse become 0.
        string[] tempArray = element.GetAttribute("scene_id").Split(',');

        for(int i = 0; i < tempArray.Length; ++i)
        {
            this.sceneIdList.Add(GameConvert.IntConvert(tempArray[i], 0));
        }

        return true;
    }

    public override void OnEntry(SmartArgs args)
    {
        base.OnEntry(args);
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        if(isCheckCurrent && sceneIdList.Contains(NetObjectManager.Scene.ConfigID))
        {
            this.isEntered = true;
        }
    }

    void OnEnterScene(GameEventTypes eventType, object[] args)
    {
        // The handler ignores its arguments and reads the current scene's ConfigID instead.
        if(sceneIdList.Contains(NetObjectManager.Scene.ConfigID))
        {
            this.isEntered = true;
        }
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        return this.isEntered;
    }

    public override void OnLevel(SmartArgs args)
    {
        base.OnLevel(args);
        this.isEntered = false;
        GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, OnEnterScene);
    }
}
