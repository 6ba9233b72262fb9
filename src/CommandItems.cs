/*
 * Console commands, each tagged with a command name and description, pass their argument on to the
 * network, entity, panel or scene managers. Commands that act on the main player return without
 * doing anything when there is no main player.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CommandItems
{
    [CommandItem("gm", "execute gm command", "")]
    public static void ExecteGmCommand(string gmCommand)
    {
        NetworkManager.SendGMCommand(gmCommand);
    }

    [CommandItem("startai", "start main entity ai", "")]
    public static void StartMainEntityAI(int smartID)
    {
        // Without a main player there is nothing to run the smart on, so the command does nothing.
        if( EntityManager.MainPlayer == null )
        {
            return;
        }

        // Zero or any negative id falls back to 100001, so "startai 0" runs smart 100001.
        if (smartID <= 0)
        {
            smartID = 100001;
        }

        EntityManager.MainPlayer.RunningSmart(smartID);
        
    }
    [CommandItem("stopai", "stop main entity ai", "")]
    public static void StopMainEntityAI()
    {
        if (EntityManager.MainPlayer == null)
        {
            return;
        }

        EntityManager.MainPlayer.StopSmart();
    }
    [CommandItem("openui", "open ui", "")]
    public static void OpenGameUI(string panelName)
    {
        // Panels opened from the console always go on the normal layer.
        PanelManager.OpenPanel(panelName, UILAYER.NORMAL);
    }

    [CommandItem("closeui", "close ui", "")]
    public static void CloseGameUI(string panelName)
    {
        PanelManager.ClosePanel(panelName);
    }

    [CommandItem("scene", "see scene info", "")]
    public static void SeeSceneInfo()
    {
        var scene = NetObjectManager.Scene;
        // When no scene exists, the command logs a message and stops instead of reading its config
        // id.
        if (scene == null)
        {
            Debug.Log("scene not find.");
            return;
        }
        Debug.LogFormat("scene info, config id:{0}", scene.ConfigID);
    }
}
