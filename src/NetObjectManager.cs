/*
 * Tracks networked objects on the client in static state: a scene-object table keyed by object ID,
 * a view table keyed by view ID, the scene and client objects, and the main player's ID with a
 * lazily filled cache. InitManager creates the client and scene objects. It also subscribes to
 * scene exit, server connection and three virtual-record server messages. The virtual-record
 * handlers write rows into records of the main player, so that player's object must already be in
 * the scene table when they run. Exiting a scene clears the scene objects and the main player ID,
 * and connecting to a server clears the views.
 */
using System.Collections.Generic;
using UnityEngine;
using RenteRen;

public class NetObjectManager : ManagerTemplate<NetObjectManager>
{
    /// <summary>
    /// Builds a client-only ID. The incremented counter fills the low bits, and view ID 128 shifted
    /// left by 24 sets bit 31, the bit IsClientObject tests. For example, the first call gives
    /// counter value 1 with bit 31 set. viewIndex is 0, so OR-ing it in changes nothing.
    /// </summary>
    public static NetObject CreateClientObject(int configID)
    {
        int instID = ++s_clientObjectInstanceID;
        int viewID = 128;
        int viewIndex = 0;
        long id = (instID << 0) | (viewID << 24) | viewIndex;

        return new NetObject(id, configID);
    }

    /// <summary>
    /// True when bit 31 of the ID is set, which is how CreateClientObject marks its IDs.
    /// </summary>
    public static bool IsClientObject(long id)
    {
        return ((id >> 31) & 0x1) != 0;
    }

    public NetObjectManager()
    {
    }

    public static NetObject Client
    {
        get;
        protected set;
    }

    public static NetObject Scene
    {
        get;
        protected set;
    }

    /// <summary>
    /// Looked up from the scene table on the first read after SetMainPlayerID resets the cache.
    /// While no scene object has that ID the result stays null, and the lookup is repeated on every
    /// read.
    /// </summary>
    public static NetObject MainPlayer
    {
        get
        {
            if (mainPlayerCache == null)
            {
                mainPlayerCache = GetSceneObject(mainPlayerID);
            }
            return mainPlayerCache;
        }
    }

    public static long MainPlayerID
    {
        get
        {
            return mainPlayerID;
        }
    }

    /// <summary>
    /// The client and scene objects are created here, before any event handler can replace Scene.
    /// </summary>
    protected override void InitManager()
    {
        Client = new NetObject();
        Scene = new NetObject();

        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, OnExitScene);
        GameEventManager.RegisterEvent(GameEventTypes.ConnectedToServer, OnConnectedToServer);

        // 虚对象记录
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_VIRTUAL_RECORD_ADD, OnVirtualRecordAdd);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_VIRTUAL_RECORD_FINISH, OnVirtualRecordFinish);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_VIRTUAL_RECORD_CLEAR, OnVirtualRecordClear);
    }

    /// <summary>
    /// Message layout: record name, first row index, column count, then the row values packed row
    /// after row. Rows inside the record's current row count are overwritten, and rows past it are
    /// appended.
    /// </summary>
    void OnVirtualRecordAdd(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        int index = 0;
        string recordName = varList.ReadString(index++);
        int startIndex = varList.ReadInt32(index++);
        int colNumber = varList.ReadInt32(index++);

        NetObject mainPlayer = MainPlayer;

        int rowNumber = mainPlayer.GetRecordRowNum(recordName);
        int rowParamNumber = varList.Length - index;

        // Only whole rows are used. For example, 7 value params with colNumber 3 give 2 rows, read
        // from params 3 to 5 and 6 to 8, and the param at 9 is ignored.
        int correctionRowNumber = rowParamNumber / colNumber;
        for (int i = 0; i < correctionRowNumber; i++)
        {
            int row = startIndex + i;
            if (row < rowNumber)
            {
                mainPlayer.SetRecordRow(recordName, row, varList, index + i * colNumber, colNumber);
            }
            else
            {
                mainPlayer.AddRecordRow(recordName, varList, index + i * colNumber, colNumber);
            }
        }
    }

    /// <summary>
    /// Writes rows the same way as OnVirtualRecordAdd, then trims the record so it ends after the
    /// last written row, then notifies listeners.
    /// </summary>
    void OnVirtualRecordFinish(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        int index = 0;
        string recordName = varList.ReadString(index++);
        int startIndex = varList.ReadInt32(index++);
        int colNumber = varList.ReadInt32(index++);

        NetObject mainPlayer = MainPlayer;

        int rowNumber = mainPlayer.GetRecordRowNum(recordName);
        int rowParamNumber = varList.Length - index;

        int correctionRowNumber = rowParamNumber / colNumber;
        for (int i = 0; i < correctionRowNumber; i++)
        {
            int row = startIndex + i;
            if (row < rowNumber)
            {
                mainPlayer.SetRecordRow(recordName, row, varList, index + i * colNumber, colNumber);
            }
            else
            {
                mainPlayer.AddRecordRow(recordName, varList, index + i * colNumber, colNumber);
            }
        }

        // 移除从当前行往后的所有行
        int startRemoveIndex = startIndex + correctionRowNumber;
        // Removes at startRemoveIndex on each pass, rowNumber minus startRemoveIndex times. For
        // example, a 10-row record with start 2 and 3 rows gives five removals at row 5. rowNumber
        // was read before writing, so when rows were appended it is at or below startRemoveIndex
        // and nothing is removed.
        for (int i = startRemoveIndex; i < rowNumber; i++)
        {
            mainPlayer.RemoveRecordRow(recordName, startRemoveIndex);
        }

        // 支持注册监听
        MainPlayer.OnClientRecordRefreshed(recordName);
    }

    /// <summary>
    /// Only the record name is read; any further params are ignored.
    /// </summary>
    void OnVirtualRecordClear(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        int index = 0;
        string recordName = varList.ReadString(index++);
        MainPlayer.ClearRecord(recordName);
    }


    /// <summary>
    /// Replaces the scene object, drops all scene objects and resets the main player ID. Views are
    /// kept until the next server connection.
    /// </summary>
    static void OnExitScene(GameEventTypes eventType, object[] args)
    {
        Scene = new NetObject();
        sceneObjects.Clear();
        SetMainPlayerID(0);
    }

    static void OnConnectedToServer(GameEventTypes eventType, object[] args)
    {
        netViews.Clear();
    }

    /// <summary>
    /// Scans the scene objects linearly, comparing the "Name" property. Returns the first match in
    /// dictionary enumeration order, or null if none matches.
    /// </summary>
    public static NetObject GetNetObject(string name)
    {
        foreach (NetObject obj in sceneObjects.Values)
        {
            string objName = obj.GetProperty<string>("Name", null);
            if (objName == name)
            {
                return obj;
            }
        }

        return null;
    }

    public static NetObject GetNetObject(ObjectIDTypes type, long objID)
    {
        switch (type)
        {
            case ObjectIDTypes.Scene:
                return Scene;
            case ObjectIDTypes.SceneObject:
                return GetSceneObject(objID);
            case ObjectIDTypes.View:
                return GetView(objID);
            // objID packs the view ID in its low 32 bits and the slot index in its high 32 bits.
            // For example, (3L << 32) | 2 returns slot 3 of view 2.
            case ObjectIDTypes.ViewObject:
                {
                    int viewID = (int)(objID);
                    int ident = (int)(objID >> 32);
                    NetView viewObj = GetView((long)viewID);
                    if (viewObj != null)
                    {
                        return viewObj.GetViewObject(ident);
                    }
                    return null;
                }
            default:
                return null;
        }
    }

    public static NetObject GetSceneObject(long objID)
    {
        NetObject netObj = null;
        sceneObjects.TryGetValue(objID, out netObj);
        return netObj;
    }

    public static void AddSceneObject(NetObject netObj)
    {
        // Uses indexer assignment, so an object with an existing ID replaces the old entry instead
        // of throwing.
        sceneObjects[netObj.ID] = netObj;
    }

    public static void RemoveSceneObject(NetObject netObj)
    {
        sceneObjects.Remove(netObj.ID);
    }

    public static void RemoveSceneObject(long objID)
    {
        sceneObjects.Remove(objID);
    }

    public static void AddView(NetView view)
    {
        netViews[view.ID] = view;
    }

    public static void RemoveView(NetView view)
    {
        netViews.Remove(view.ID);
    }

    public static void RemoveView(long viewID)
    {
        netViews.Remove(viewID);
    }

    public static NetView GetView(long viewID)
    {
        NetView objView = null;
        netViews.TryGetValue(viewID, out objView);
        return objView;
    }

    public static NetView GetView(E_VIEW_ID_DEF viewID)
    {
        NetView objView = null;
        // The enum is cast to int and widened to the long key, so both GetView overloads read the
        // same table.
        netViews.TryGetValue((int)viewID, out objView);
        return objView;
    }

    public static NetObject GetNetObject(E_VIEW_ID_DEF view_id, int ident)
    {
        NetView view = GetView(view_id);
        if (view == null)
        {
            return null;
        }
        return view.GetViewObject(ident);
    }

    /// <summary>
    /// Clearing the cache forces MainPlayer to look up the new ID on its next read.
    /// </summary>
    public static void SetMainPlayerID(long playerID)
    {
        mainPlayerID = playerID;
        mainPlayerCache = null;
    }

    public static bool IsMainPlayer(NetObject netObj)
    {
        // ID 0 is excluded because it is the value OnExitScene sets when there is no main player.
        return netObj != null && netObj.ID != 0 && netObj.ID == mainPlayerID;
    }

    static int s_clientObjectInstanceID = 0;
    static long mainPlayerID = 0;
    static NetObject mainPlayerCache = null;

    static Dictionary<long, NetObject> sceneObjects = new Dictionary<long, NetObject>();
    static Dictionary<long, NetView> netViews = new Dictionary<long, NetView>();


    static GameEventCallback eventCreateObject;
    static GameEventCallback eventChangeProperty;
}

public static class NetObjectUtil
{
    public static bool IsMainPlayer(this NetObject netObj)
    {
        return NetObjectManager.IsMainPlayer(netObj);
    }

    /// <summary>
    /// Uses the low 32 bits of the object's own ID as the view ID. Returns -1 when that view is not
    /// registered or the object is not in it.
    /// </summary>
    public static int GetViewObjectIndex(this NetObject netObj)
    {
        NetView view = NetObjectManager.GetView((E_VIEW_ID_DEF)(int)netObj.ID);
        if (view == null)
        {
            return -1;
        }

        return view.IndexOf(netObj);
    }
}
