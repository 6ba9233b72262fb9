/*
 * Routes server messages between the game's network socket and its client-side world state,
 * handling both the Protobuf and the LS wire format. The static protocolType, set by InstSocket,
 * decides for every incoming handler and outgoing sender which format branch runs. Engine events
 * raised through GameEventManager reach instance handlers registered in InitManager, which decode
 * them and update NetObjectManager, EntityManager, views and record tables. Server custom messages
 * are decoded into pooled QuickVarLists and queued, then Update dispatches them to callbacks kept
 * per message type in eventMap, within a per-frame time budget. Outgoing requests build either a
 * protobuf message or an LS NetSender and pass it to the shared socket, so InstSocket must run
 * before Connect and before any send.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using RenteRen;
using Google.Protobuf.Collections;

/// <summary>
/// 网络管理器
/// </summary>
public class NetworkManager : ManagerTemplate<NetworkManager>
{
	// the socket
	static GameSocket socket;
    static GameEventCallback eventCallback;

    /// <summary>
    /// 自定义消息派分
    /// </summary>
    static void InitCustomMessageDispatcher()
    {
        var values = Enum.GetValues(typeof(SERVER_CUSTOM_MESSAGE_ENUM));
        foreach (SERVER_CUSTOM_MESSAGE_ENUM val in values)
        {
            // Every enum value gets an empty list up front, so registration and unregistration can
            // index the map directly. Because eventMap is static and Dictionary.Add throws on an
            // existing key, this can succeed only once per process.
            eventMap.Add(val, new List<CustomMessageCallback>());
        }
    }

    /// <summary>
    /// 注册客户端自定义消息回调函数
    /// </summary>
    /// <param name="msgType"></param>
    /// <param name="callback"></param>
    public static void RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM msgType, CustomMessageCallback callback)
    {
        // The indexer throws KeyNotFoundException for a type that has no list, which can only
        // happen before InitCustomMessageDispatcher has run. The exception is logged and the
        // callback is dropped instead of reaching the caller.
        try
        {
            List<CustomMessageCallback> callbacks = eventMap[msgType];
            // Duplicates are not filtered, so adding the same delegate twice makes it run twice
            // for each message.
            callbacks.Add(callback);
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogException(ex);
        }
    }

    /// <summary>
    /// 注销客户端自定义消息，建议在脚本销毁的时候调用
    /// </summary>
    /// <param name="msgType"></param>
    /// <param name="callback"></param>
    public static void UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM msgType, CustomMessageCallback callback)
    {
        // Unlike registration, this indexer has no guard, so calling it before the map is filled
        // throws.
        List<CustomMessageCallback> callbacks = eventMap[msgType];
        // Searching from the end removes only the most recently added match, so a callback
        // registered twice needs two calls. Delegate equality compares target and method, which
        // means an equal delegate created again still matches.
        for (int count = callbacks.Count - 1; count >= 0; --count)
        {
            if (callbacks[count] == callback)
            {
                callbacks.RemoveAt(count);
                break;
            }
        }
    }

    /// <summary>
    /// 处理收到的服务器自定义消息
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="args"></param>
    static void HandleServerCustom(GameEventTypes eventType, object[] args)
    {   
        // Every engine handler in this class has this shape: protocolType picks the decoder, and
        // any value other than the two listed cases does nothing.
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBServerCustom(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSServerCustom(eventType, args);
                break;
        }
    }

    static void HandlePBServerCustom(GameEventTypes eventType, object[] args)
    {
        // args[0] holds the decoded protobuf message. Item 0 of its CustomArgs is the message type
        // and is not copied into the list.
        ServerCustomMsg msg = args[0] as ServerCustomMsg;

        var msgType = (SERVER_CUSTOM_MESSAGE_ENUM)msg.CustomArgs.Args[0].IntVal;

        // The list comes from QuickVarList.Get and is disposed by ExecuteServerCustom after
        // dispatch, so ownership passes to the queued task.
        var varList = QuickVarList.Get();

        RepeatedField<VarListItem> itemList = msg.CustomArgs.Args;
        // Starting at 1 skips the type item. For example, Args of [type, Dword 5, String s] become
        // the two-entry list [5, s], which callbacks read at indexes 0 and 1.
        for (int i = 1; i < itemList.Count; i++)
        {
            var item = itemList[i];
            switch (item.Type)
            {
                // Byte, Word and Dword all arrive in IntVal and are widened to Int32, while Qword
                // and Object use Int64Val. An item of any type not listed here is skipped, which
                // moves every later value down one index.
                case VarListDataTypes.Byte:
                case VarListDataTypes.Word:
                case VarListDataTypes.Dword:
                    varList.WriteInt32(item.IntVal);
                    break;
                case VarListDataTypes.Qword:
                case VarListDataTypes.Object:
                    varList.WriteInt64(item.Int64Val);
                    break;
                case VarListDataTypes.Float:
                    varList.WriteFloat(item.FloatVal);
                    break;
                case VarListDataTypes.Double:
                    varList.WriteDouble(item.DoubleVal);
                    break;
                case VarListDataTypes.String:
                    varList.WriteString(item.StringVal);
                    break;
            }
        }

        // Messages are queued here instead of dispatched, so callbacks run from Update under the
        // per-frame time budget.
        serverCustomMsgTasks.Enqueue(new CustomMessageTask()
        {
            msgType = msgType,
            varList = varList
        });
    }

    static void HandleLSServerCustom(GameEventTypes eventType, object[] args)
    {
        // NetReceiver carries the raw LS bytes for this message and is disposed only once its
        // content has been copied out.
        NetReceiver reader = args[0] as NetReceiver;
        // NetReader is one static reader: it is bound to this receiver, drained into the list and
        // cleared before any other use.
        NetReader.Init(reader);

        QuickVarList varList = QuickVarList.Get();
        NetReader.ReadVarlist(varList);

        NetReader.Clear();

        // Unlike the protobuf path, the type is read into the list together with the arguments, as
        // item 0.
        var msgType = (SERVER_CUSTOM_MESSAGE_ENUM)varList.ReadInt32(0);

        LSQuickVarListBuf varListBuf = varList.UnderlyBuf as LSQuickVarListBuf;
        // Removing item 0 shifts the arguments down so callbacks read them from index 0, as on the
        // protobuf path. If the list is backed by another buffer type, the type stays at index 0.
        if (varListBuf != null)
        {
            varListBuf.Remove(0);
        }

        serverCustomMsgTasks.Enqueue(new CustomMessageTask()
        {
            msgType = msgType,
            varList = varList
        });

        reader.Dispose();
    }
    
    static void ExecuteServerCustom()
    {
        // The stopwatch is shared static state and is reset on every call, so the budget covers
        // only this pass.
        taskStopwatch.Reset();
        taskStopwatch.Start();

        // Taking the count before the loop means tasks enqueued by callbacks during this pass wait
        // for the next frame instead of extending the loop.
        int count = serverCustomMsgTasks.Count;
        while (count-- > 0)
        {
            CustomMessageTask task = serverCustomMsgTasks.Dequeue();

            // After initialization the map holds every declared enum value, so this skip applies
            // only to wire values cast to the enum that have no declared member.
            if (!eventMap.ContainsKey(task.msgType))
                continue;

            List<CustomMessageCallback> callbacks = eventMap[task.msgType];
            // A copy is taken, so a callback registered during dispatch is not called for this
            // message, and one unregistered during it is skipped.
            CustomMessageCallback[] handlers = callbacks.ToArray();
            for (int i = 0; i < handlers.Length; ++i)
            {
                if (callbacks.Contains(handlers[i]))
                {
                    handlers[i](task.msgType, task.varList);
                }
            }
            // The list is returned once dispatch finishes, so a callback must copy any value it
            // needs later rather than keep the list.
            task.varList.Dispose();

            // The budget is checked after each task, so at least one task runs per frame and one
            // slow callback can overrun it. For example, with 10 tasks queued and 3.2 ms elapsed
            // after the fourth, six stay queued for the next Update.
            if (taskStopwatch.ElapsedMilliseconds > 3)
            {
                break;
            }
        }
        taskStopwatch.Stop();
    }

    /// <summary>
    /// 注册协议事件
    /// </summary>
    void RegisterEngineMessageHandlers()
    {
        // Handlers are instance methods bound to this manager, so registration happens from
        // InitManager once the instance exists. Each engine event maps to exactly one protocol
        // dispatcher.
        GameEventManager.RegisterEvent(GameEventTypes.EngineSetLoginString, HandleSetLoginString);
        GameEventManager.RegisterEvent(GameEventTypes.EngineDeclarePropertyTable, HandleDeclarePropertyTable);
        GameEventManager.RegisterEvent(GameEventTypes.EngineDeclareRecordTable, HandleDeclareRecordTable);
        GameEventManager.RegisterEvent(GameEventTypes.EngineEnterScene, HandleEnterScene);
        GameEventManager.RegisterEvent(GameEventTypes.EngineAddSceneObject, HandleAddSceneObject);
        GameEventManager.RegisterEvent(GameEventTypes.EngineRemoveSceneObject, HandleRemoveSceneObject);
        GameEventManager.RegisterEvent(GameEventTypes.EngineSetSceneProperty, HandleSetSceneProperty);
        GameEventManager.RegisterEvent(GameEventTypes.EngineSetObjectProperty, HandleSetObjectProperty);
        GameEventManager.RegisterEvent(GameEventTypes.EngineCreateView, HandleCreateView);
        GameEventManager.RegisterEvent(GameEventTypes.EngineDeleteView, HandleDeleteView);
        GameEventManager.RegisterEvent(GameEventTypes.EngineSetViewPropery, HandleSetViewPropery);
        GameEventManager.RegisterEvent(GameEventTypes.EngineViewAdd, HandleViewAdd);
        GameEventManager.RegisterEvent(GameEventTypes.EngineViewRemove, HandleViewRemove);
        GameEventManager.RegisterEvent(GameEventTypes.EngineViewChange, HandleViewChange);
        GameEventManager.RegisterEvent(GameEventTypes.EngineRecordAddRow, HandleRecordAddRow);
        GameEventManager.RegisterEvent(GameEventTypes.EngineRecordRemoveRow, HandleRecordRemoveRow);
        GameEventManager.RegisterEvent(GameEventTypes.EngineRecordSetValue, HandleRecordSetValue);
        GameEventManager.RegisterEvent(GameEventTypes.EngineRecordClear, HandleRecordClear);
        GameEventManager.RegisterEvent(GameEventTypes.EngineServerCustom, HandleServerCustom);
        GameEventManager.RegisterEvent(GameEventTypes.EngineSetMultiObjectProp, HandleSetMultiObjectProp);
        GameEventManager.RegisterEvent(GameEventTypes.EngineAddMultiSceneObject, HandleAddMultiSceneObject);
        GameEventManager.RegisterEvent(GameEventTypes.EngineRemoveMultiSceneObject, HandleRemoveMultiSceneObject);
        GameEventManager.RegisterEvent(GameEventTypes.EngineRelocate, HandleRelocate);
        GameEventManager.RegisterEvent(GameEventTypes.EngineMove, HandleMove);
        GameEventManager.RegisterEvent(GameEventTypes.EngineMultiMove, HandleMultiMove);
        // Server error codes are routed to OnLoginFailed, which shows any error code event as a
        // localized system message, not only errors that arrive during login.
        GameEventManager.RegisterEvent(GameEventTypes.EngineServerErrorCode, OnLoginFailed);
    }

    void UnregisterHandlers()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.EngineSetLoginString, HandleSetLoginString);
    }

    void OnLoginFailed(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBServerErrorCode(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSServerErrorCode(eventType, args);
                break;
        }
    }

    void HandleSetLoginString(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBSetLoginString(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSSetLoginString(eventType, args);
                break;
        }
    }

    void HandleDeclarePropertyTable(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBDeclarePropertyTable(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSDeclarePropertyTable(eventType, args);
                break;
        }
    }

    void HandleDeclareRecordTable(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBDeclareRecordTable(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSDeclareRecordTable(eventType, args);
                break;
        }
    }

    void HandleEnterScene(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBEnterScene(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSEnterScene(eventType, args);
                break;
        }
    }
       
    /// <summary>
    /// 添加场景对象
    /// </summary>
    /// <param name="msg"></param>
    void AddSceneObject(AddSceneObjectMsg msg)
    {
        NetObject netObject = new NetObject(msg.ObjId, msg.ObjCfgId);
        netObject.SetProperites(msg.ObjProps);

        // The entity is built before the net object is registered, so a failed creation leaves no
        // NetObject in NetObjectManager. The message is logged and dropped.
        BaseEntity entity = EntityManager.CreateEntityFromNetObject(netObject);
        if (entity == null)
        {
            UnityEngine.Debug.LogErrorFormat("Create entity failed. object id: {0} , config id: {1}",netObject.ID,netObject.ConfigID);
            return;
        }

        NetObjectManager.AddSceneObject(netObject);

        UnityEngine.Vector3 pos = new UnityEngine.Vector3(msg.Position.X, msg.Position.Y, msg.Position.Z);
        UnityEngine.Vector3 tempPos;
        // The server position is snapped to terrain using the entity radius before it is applied,
        // so the final height can differ from the y that was sent.
        EntityMovementController.SnapTerrain(pos, entity.Radius, out tempPos);
        entity.SetPosition(tempPos);
        entity.SetOrient(msg.Position.O);

        // Navmesh snapping is switched on only for player entities.
        if (entity is PlayerEntity)
        {
            entity.EnableNavmeshSnapping();
        }

        // AddEntity comes last, after position and orientation are already set on the entity.
        EntityManager.AddEntity(entity);
    }

    void AddSceneObject(NetReceiver msg)
    {
        // LS layout: int64 id, int32 config id, four floats for x, y, z and orientation, seven
        // more floats and an int32 that are read and discarded, then a uint16 property count and
        // the properties.
        long objId = msg.ReadInt64();
        int objCfgId = msg.ReadInt32();

        NetObject netObject = new NetObject(objId, objCfgId);

        float x = msg.ReadFloat();
        float y = msg.ReadFloat();
        float z = msg.ReadFloat();
        float o = msg.ReadFloat();
        // These reads only advance the reader. Dropping one would misalign everything after it,
        // including the next object in a multi-add message.
        msg.ReadFloat();
        msg.ReadFloat();
        msg.ReadFloat();
        msg.ReadFloat();
        msg.ReadFloat();
        msg.ReadFloat();
        msg.ReadFloat();
        msg.ReadInt32();

        // Properties are consumed before the entity is created, so a failed creation still leaves
        // the reader at the start of the next object for HandleLSAddMultiSceneObject.
        int objPropsCount = (int)msg.ReadUInt16();
        netObject.SetProperites(msg, objPropsCount);

        BaseEntity entity = EntityManager.CreateEntityFromNetObject(netObject);
        if (entity == null)
        {
            UnityEngine.Debug.LogErrorFormat("Create entity failed. object id: {0} , config id: {1}", netObject.ID, netObject.ConfigID);
            return;
        }

        NetObjectManager.AddSceneObject(netObject);

        UnityEngine.Vector3 pos = new UnityEngine.Vector3(x, y, z);
        UnityEngine.Vector3 tempPos;
        EntityMovementController.SnapTerrain(pos, entity.Radius, out tempPos);
        entity.SetPosition(tempPos);
        entity.SetOrient(o);

        if (entity is PlayerEntity)
        {
            entity.EnableNavmeshSnapping();
        }

        EntityManager.AddEntity(entity);
    }

    void HandleAddSceneObject(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBAddSceneObject(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSAddSceneObject(eventType, args);
                break;
        }
    }

    void RemoveSceneObject(RemoveSceneObjectMsg msg)
    {
        // The entity is removed before its net object, and both calls use the same id.
        EntityManager.RemoveEntity(msg.ObjId);

        NetObjectManager.RemoveSceneObject(msg.ObjId);
    }

    void RemoveSceneObject(NetReceiver msg)
    {
        // Exactly one id is read per call, which lets HandleLSRemoveMultiSceneObject call this
        // once per entry on the same reader.
        long objId = msg.ReadObject();

        EntityManager.RemoveEntity(objId);

        NetObjectManager.RemoveSceneObject(objId);
    }

    void HandleRemoveSceneObject(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBRemoveSceneObject(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSRemoveSceneObject(eventType, args);
                break;
        }
    }

    void HandleSetSceneProperty(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBSetSceneProperty(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSSetSceneProperty(eventType, args);
                break;
        }
    }

    void HandleSetObjectProperty(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBSetObjectProperty(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSSetObjectProperty(eventType, args);
                break;
        }
    }

    void HandleCreateView(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBCreateView(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSCreateView(eventType, args);
                break;
        }
    }

    void HandleDeleteView(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBDeleteView(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSDeleteView(eventType, args);
                break;
        }
    }

    void HandleSetViewPropery(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBSetViewPropery(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSSetViewPropery(eventType, args);
                break;
        }
    }

    void HandleViewAdd(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBViewAdd(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSViewAdd(eventType, args);
                break;
        }
    }

    void HandleViewRemove(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBViewRemove(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSViewRemove(eventType, args);
                break;
        }
    }

    void HandleViewChange(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBViewChange(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSViewChange(eventType, args);
                break;
        }
    }

    void HandleRecordAddRow(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBRecordAddRow(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSRecordAddRow(eventType, args);
                break;
        }
    }

    void HandleRecordRemoveRow(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBRecordRemoveRow(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSRecordRemoveRow(eventType, args);
                break;
        }
    }

    void HandleRecordSetValue(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBRecordSetValue(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSRecordSetValue(eventType, args);
                break;
        }
    }

    void HandleRecordClear(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBRecordClear(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSRecordClear(eventType, args);
                break;
        }
    }

    void HandleSetMultiObjectProp(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBSetMultiObjectProp(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSSetMultiObjectProp(eventType, args);
                break;
        }
    }

    void HandleAddMultiSceneObject(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBAddMultiSceneObject(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSAddMultiSceneObject(eventType, args);
                break;
        }
    }

    void HandleRemoveMultiSceneObject(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                HandlePBRemoveMultiSceneObject(eventType, args);
                break;
            case GameProtocolType.LSProtocol:
                HandleLSRemoveMultiSceneObject(eventType, args);
                break;
        }
    }

    void HandlePBServerErrorCode(GameEventTypes eventType, object[] args)
    {
        ServerErrorCodeMsg msg = args[0] as ServerErrorCodeMsg;
        // The numeric code becomes a language key; for example, code 12 looks up error_12.
        GameItemUtil.ShowSystemMessageByLanguage(string.Format("error_{0}", msg.ErrorCode));
    }

    void HandleLSServerErrorCode(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        // The LS error is a single int32 formatted into the same key shape as the protobuf path,
        // and the receiver is disposed afterwards.
        int server_response = reader.ReadInt32();
        GameItemUtil.ShowSystemMessageByLanguage(string.Format("error_{0}", server_response));

        reader.Dispose();
    }

    void HandlePBSetLoginString(GameEventTypes eventType, object[] args)
    {
        LoginStringMsg msg = args[0] as LoginStringMsg;

        // The stored token is later sent by SendLSDefaultLoginRequest; the protobuf login request
        // does not include it.
        loginString = msg.Token;
    }

    void HandleLSSetLoginString(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;
        // This overwrites any value set earlier through the LoginString setter.
        loginString = reader.ReadString();
        reader.Dispose();
    }

    void HandlePBDeclarePropertyTable(GameEventTypes eventType, object[] args)
    {
        DeclareProperyTableMsg msg = args[0] as DeclareProperyTableMsg;

        // The declaration goes through a static NetObject member, so it applies to the type rather
        // than to one object.
        NetObject.DeclareProperties(msg.PropTable);

    }

    void HandleLSDeclarePropertyTable(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        // LS layout: uint16 count, then for each entry a name read without a length prefix and one
        // type byte.
        ushort count = reader.ReadUInt16();
        List<LSPropertyEntry> entries = new List<LSPropertyEntry>();
        // The loop also stops at the end of the data, so a short message declares fewer entries
        // than its count says.
        for (ushort i = 0; i < count && !reader.IsEnd(); i++)
        {
            LSPropertyEntry prop = new LSPropertyEntry();
            prop.PropName = reader.ReadStringNoLen();
            prop.PropType = reader.ReadByte();

            entries.Add(prop);
        }

        NetObject.DeclareProperties(entries);

        reader.Dispose();
    }

    void HandlePBDeclareRecordTable(GameEventTypes eventType, object[] args)
    {
        DeclareRecordTableMsg msg = args[0] as DeclareRecordTableMsg;

        NetObject.DeclareRecords(msg.RecordTables);
    }

    void HandleLSDeclareRecordTable(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;
        // LS layout: uint16 table count, then for each table a name without a length prefix, a
        // uint16 column count, and one type byte per column.
        ushort count = reader.ReadUInt16();
        List<LSRecordTableEntry> entries = new List<LSRecordTableEntry>();

        for (ushort i = 0; i < count && !reader.IsEnd(); i++)
        {
            LSRecordTableEntry entry = new LSRecordTableEntry();

            entry.RecordName = reader.ReadStringNoLen();
            entry.ColumnCount = reader.ReadUInt16();
            entry.ColumnTypes = new byte[entry.ColumnCount];

            for (int j = 0; j < entry.ColumnCount; j++)
            {
                // A failed byte read is logged and the loop continues, leaving that column as 0
                // from the new array. The table is still declared with its full column count.
                try
                {
                    entry.ColumnTypes[j] = reader.ReadByte();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }

            entries.Add(entry);
        }

        NetObject.DeclareRecords(entries);

        reader.Dispose();
    }

    void HandlePBEnterScene(GameEventTypes eventType, object[] args)
    {
        var msg = args[0] as EnterSceneMsg;

        // The scene change is requested before the main player id and the scene properties are
        // set.
        SceneManager.ChangeScene(msg.SceneCfgId);

        NetObjectManager.SetMainPlayerID(msg.ObjId);

        NetObject scene = NetObjectManager.Scene;
        // The shared scene object keeps its identity; only its config id and properties are
        // replaced.
        scene.SetConfigID(msg.SceneCfgId);
        scene.SetProperites(msg.ObjProps);

    }

    void HandleLSEnterScene(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        // LS layout: object id of the main player, int32 scene config id, uint16 property count,
        // then the properties, which SetProperites reads.
        long playerId = reader.ReadObject();
        int sceneId = reader.ReadInt32();
        ushort sceneProps = reader.ReadUInt16();

        SceneManager.ChangeScene(sceneId);

        //set main player
        NetObjectManager.SetMainPlayerID(playerId);

        NetObject scene = NetObjectManager.Scene;
        scene.SetConfigID(sceneId);
        scene.SetProperites(reader, sceneProps);

        reader.Dispose();
    }

    void HandlePBAddSceneObject(GameEventTypes eventType, object[] args)
    {
        AddSceneObjectMsg msg = args[0] as AddSceneObjectMsg;

        AddSceneObject(msg);
    }

    void HandleLSAddSceneObject(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        // AddSceneObject never disposes the receiver, so the multi-object handler can reuse it;
        // the single-object handler releases it here.
        AddSceneObject(reader);

        reader.Dispose();
    }

    void HandlePBRemoveSceneObject(GameEventTypes eventType, object[] args)
    {
        RemoveSceneObjectMsg msg = args[0] as RemoveSceneObjectMsg;

        RemoveSceneObject(msg);
    }

    void HandleLSRemoveSceneObject(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        RemoveSceneObject(reader);

        reader.Dispose();
    }

    void HandlePBSetSceneProperty(GameEventTypes eventType, object[] args)
    {
        SetScenePropertyMsg msg = args[0] as SetScenePropertyMsg;

        // Scene properties go straight to the shared scene object, so this update has no lookup
        // that can fail.
        NetObjectManager.Scene.SetProperites(msg.ObjProps);
    }

    void HandleLSSetSceneProperty(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        // LS layout: uint16 property count followed by the properties.
        ushort propsCount = reader.ReadUInt16();

        NetObjectManager.Scene.SetProperites(reader, propsCount);

        reader.Dispose();
    }

    void HandlePBSetObjectProperty(GameEventTypes eventType, object[] args)
    {
        SetObjectPropertyMsg msg = args[0] as SetObjectPropertyMsg;

        // The id type selects which set of objects is searched. An update for an object that
        // cannot be found is dropped.
        NetObject obj = NetObjectManager.GetNetObject(msg.ObjIdType, msg.SetPropInfo.ObjId);

        if (obj != null)
        {
            obj.SetProperites(msg.SetPropInfo.ObjProps);
        }
    }

    void HandleLSSetObjectProperty(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        // LS layout: int8 id type, object id, uint16 property count, properties. When the object
        // is missing, the properties stay unread and the receiver is still disposed.
        ObjectIDTypes idType = (ObjectIDTypes)reader.ReadInt8();
        long objectId = reader.ReadObject();
        ushort propsCount = reader.ReadUInt16();

        NetObject netObject = NetObjectManager.GetNetObject(idType, objectId);

        if (netObject != null)
        {
            netObject.SetProperites(reader, propsCount);
        }

        reader.Dispose();
    }

    void HandlePBCreateView(GameEventTypes eventType, object[] args)
    {
        CreateViewMsg msg = args[0] as CreateViewMsg;

        // View ids are widened to long, the key type used by NetObjectManager's view lookups.
        NetView view = new NetView((long)msg.ViewId, msg.Capacity);
        view.SetProperites(msg.ObjProps);

        NetObjectManager.AddView(view);

        // NetViewAdd is raised with no arguments and only after the view is registered, so
        // listeners can already look it up.
        GameEventManager.RaiseEvent(GameEventTypes.NetViewAdd);
    }

    void HandleLSCreateView(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        // LS layout: uint16 view id, uint16 capacity, int32 config id, uint16 property count, then
        // the properties.
        ushort viewID = reader.ReadUInt16();
        ushort capacity = reader.ReadUInt16();
        int configID = reader.ReadInt32();
        ushort propCount = reader.ReadUInt16();

        NetView newView = new NetView((long)viewID, capacity);
        newView.SetProperites(reader, propCount);

        NetObjectManager.AddView(newView);

        GameEventManager.RaiseEvent(GameEventTypes.NetViewAdd);

        reader.Dispose();
    }

    void HandlePBDeleteView(GameEventTypes eventType, object[] args)
    {
        DeleteViewMsg msg = args[0] as DeleteViewMsg;

        NetObjectManager.RemoveView(msg.ViewId);
    }

    void HandleLSDeleteView(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        ushort viewID = reader.ReadUInt16();
        NetObjectManager.RemoveView(viewID);

        reader.Dispose();
    }

    void HandlePBSetViewPropery(GameEventTypes eventType, object[] args)
    {
        SetViewProperyMsg msg = args[0] as SetViewProperyMsg;

        // Property updates for a view that is not registered are ignored.
        NetView view = NetObjectManager.GetView((long)msg.ViewId);
        if (view == null)
        {
            return;
        }

        view.SetProperites(msg.ObjProps);
    }

    void HandleLSSetViewPropery(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;


        // LS layout: uint16 view id, then a uint16 property count that tells SetProperites how
        // many entries to read.
        ushort viewID = reader.ReadUInt16();
        ushort count = reader.ReadUInt16();

        NetView view = NetObjectManager.GetView((long)viewID);

        if (view == null)
        {
            return;
        }

        view.SetProperites(reader, count);

        reader.Dispose();
    }

    void HandlePBViewAdd(GameEventTypes eventType, object[] args)
    {
        ViewAddMsg msg = args[0] as ViewAddMsg;

        NetView view = NetObjectManager.GetView((long)msg.ViewId);
        if (view == null)
        {
            return;
        }

        NetObject netObj = new NetObject((long)msg.ViewId, msg.ConfigId);
        netObj.SetProperites(msg.ObjProps);
        // The object is stored in the view at the slot index carried by the message.
        view.AddViewObject(msg.ObjIndex, netObj);

    }

    void HandleLSViewAdd(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        // LS layout: uint16 view id, uint16 slot index, int32 config id, uint16 property count,
        // then the properties.
        ushort viewID = reader.ReadUInt16();
        ushort objIndex = reader.ReadUInt16();
        int configId = reader.ReadInt32();
        ushort propCount = reader.ReadUInt16();

        NetView view = NetObjectManager.GetView((long)viewID);
        if (view == null)
        {
            return;
        }

        NetObject netObj = new NetObject((long)viewID, configId);
        netObj.SetProperites(reader, propCount);
        view.AddViewObject(objIndex, netObj);

        reader.Dispose();
    }

    void HandlePBViewRemove(GameEventTypes eventType, object[] args)
    {
        ViewRemoveMsg msg = args[0] as ViewRemoveMsg;

        NetView view = NetObjectManager.GetView((long)msg.ViewId);
        if (view == null)
        {
            return;
        }

        // Only the slot index is needed to drop an entry from the view.
        view.RemoveViewObject(msg.ObjIndex);
    }

    void HandleLSViewRemove(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        // LS layout: uint16 view id, then uint16 slot index.
        ushort viewID = reader.ReadUInt16();
        ushort objIndex = reader.ReadUInt16();

        NetView view = NetObjectManager.GetView((long)viewID);
        if (view == null)
        {
            return;
        }

        view.RemoveViewObject(objIndex);

        reader.Dispose();
    }

    void HandlePBViewChange(GameEventTypes eventType, object[] args)
    {
        ViewChangeMsg msg = args[0] as ViewChangeMsg;

        NetView view = NetObjectManager.GetView((long)msg.ViewId);
        if (view == null)
        {
            return;
        }

        // MoveViewObject takes the old slot index first and the new one second.
        view.MoveViewObject(msg.OldObjIndex, msg.NewObjIndex);
    }

    void HandleLSViewChange(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        ushort viewID = reader.ReadUInt16();

        // The old index is read before the new one, matching the argument order of MoveViewObject.
        ushort oldIndex = reader.ReadUInt16();
        ushort newIndex = reader.ReadUInt16();

        NetView view = NetObjectManager.GetView((long)viewID);
        if (view == null)
        {
            return;
        }

        view.MoveViewObject(oldIndex, newIndex);

        reader.Dispose();
    }

    void HandlePBRecordAddRow(GameEventTypes eventType, object[] args)
    {
        RecordAddRowMsg msg = args[0] as RecordAddRowMsg;

        // Record messages name the owner by id type and id, then the record by its index within
        // that object.
        NetObject obj = NetObjectManager.GetNetObject(msg.Record.ObjIdType, msg.Record.ObjId);
        if (obj == null)
        {
            return;
        }

        // The row position, the row count and the flat data arguments are passed to AddRecordRow
        // together.
        obj.AddRecordRow(msg.Record.RecordIndex, msg.Row, msg.RowCount, msg.Data.Args);
    }

    void HandleLSRecordAddRow(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        // LS layout: int8 id type, object id, uint16 record index, uint16 row, uint16 row count.
        // The row values follow and are read by AddRecordRow.
        ObjectIDTypes idType = (ObjectIDTypes)reader.ReadInt8();
        long ObjId = reader.ReadObject();
        ushort tableIndex = reader.ReadUInt16();
        // Both uint16 values are widened to int, so each lies between 0 and 65535.
        int row = reader.ReadUInt16();
        int rowCount = (int)reader.ReadUInt16();

        NetObject obj = NetObjectManager.GetNetObject(idType, ObjId);
        if (obj == null)
        {
            // The receiver is also disposed on this early return, since the row values are never
            // read.
            reader.Dispose();
            return;
        }

        obj.AddRecordRow(tableIndex, row, rowCount, reader);

        reader.Dispose();
    }

    void HandlePBRecordRemoveRow(GameEventTypes eventType, object[] args)
    {
        RecordRemoveRowMsg msg = args[0] as RecordRemoveRowMsg;

        NetObject obj = NetObjectManager.GetNetObject(msg.Record.ObjIdType,msg.Record.ObjId);
        if (obj == null)
        {
            return;
        }

        obj.RemoveRecordRow(msg.Record.RecordIndex, msg.Row);
    }

    void HandleLSRecordRemoveRow(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        ObjectIDTypes idType = (ObjectIDTypes)reader.ReadInt8();
        long ObjId = reader.ReadObject();
        ushort tableIndex = reader.ReadUInt16();
        int row = (int)reader.ReadUInt16();

        // Every field has already been read, so the receiver is released before the lookup and the
        // early return needs no dispose.
        reader.Dispose();

        NetObject obj = NetObjectManager.GetNetObject(idType, ObjId);
        if (obj == null)
        {
            return;
        }

        obj.RemoveRecordRow(tableIndex, row);
    }

    void HandlePBRecordSetValue(GameEventTypes eventType, object[] args)
    {
        RecordSetValueMsg msg = args[0] as RecordSetValueMsg;

        NetObject obj = NetObjectManager.GetNetObject(msg.Record.ObjIdType, msg.Record.ObjId);
        if (obj == null)
        {
            return;
        }

        // Each entry of Data is applied, in order, to the same record.
        for (int i = 0; i < msg.Data.Count; i++)
        {
            obj.SetRecordValue(msg.Record.RecordIndex, msg.Data[i]);
        }
    }

    void HandleLSRecordSetValue(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        ObjectIDTypes idType = (ObjectIDTypes)reader.ReadInt8();
        long ObjId = reader.ReadObject();
        // After this header, SetRecordValue reads the cell updates from the receiver itself.
        ushort tableIndex = reader.ReadUInt16();

        NetObject obj = NetObjectManager.GetNetObject(idType, ObjId);
        if (obj == null)
        {
            reader.Dispose();
            return;
        }

        obj.SetRecordValue(tableIndex, reader);

        reader.Dispose();

    }

    void HandlePBRecordClear(GameEventTypes eventType, object[] args)
    {
        RecordClearMsg msg = args[0] as RecordClearMsg;

        NetObject obj = NetObjectManager.GetNetObject(msg.Record.ObjIdType, msg.Record.ObjId);
        if (obj == null)
        {
            return;
        }

        obj.ClearRecord(msg.Record.RecordIndex);
    }

    void HandleLSRecordClear(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        ObjectIDTypes idType = (ObjectIDTypes)reader.ReadInt8();
        long ObjId = reader.ReadObject();
        ushort tableIndex = reader.ReadUInt16();

        // As in HandleLSRecordRemoveRow, all fields are read first, so the receiver is released
        // before the lookup.
        reader.Dispose();

        NetObject obj = NetObjectManager.GetNetObject(idType, ObjId);
        if (obj == null)
        {
            return;
        }

        obj.ClearRecord(tableIndex);
    }

    void HandlePBSetMultiObjectProp(GameEventTypes eventType, object[] args)
    {
        SetMultiObjectPropMsg msg = args[0] as SetMultiObjectPropMsg;

        // Each entry carries its own id type. Missing objects are skipped and the rest are still
        // applied.
        for (int i = 0; i < msg.SetPropMsgs.Count; i++)
        {
            ObjectIDTypes objIdType = msg.SetPropMsgs[i].ObjIdType;
            long ObjId = msg.SetPropMsgs[i].SetPropInfo.ObjId;
            NetObject obj = NetObjectManager.GetNetObject(objIdType, ObjId);
            if (obj == null)
            {
                continue;
            }

            obj.SetProperites(msg.SetPropMsgs[i].SetPropInfo.ObjProps);

        }
    }

    void HandleLSSetMultiObjectProp(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;

        // LS layout: uint16 count, then for each entry an object id, a uint16 property count and
        // the properties. The lookup searches scene objects only.
        int count = reader.ReadUInt16();
        // The end check stops the loop early when the data runs out before the count is reached.
        for (int i = 0; i < count && !reader.IsEnd(); i++)
        {
            long ObjId = reader.ReadObject();
            ushort objPropsCount = reader.ReadUInt16();

            NetObject obj = NetObjectManager.GetSceneObject(ObjId);
            if (obj == null)
            {
                continue;
            }

            obj.SetProperites(reader, objPropsCount);
        }

        reader.Dispose();
    }

    void HandlePBAddMultiSceneObject(GameEventTypes eventType, object[] args)
    {
        AddMultiSceneObjectMsg msg = args[0] as AddMultiSceneObjectMsg;

        for (int i = 0; i < msg.AddObjMsgs.Count; i++)
        {
            // Each entry goes through the same AddSceneObject, so one failed entity creation does
            // not stop the others.
            AddSceneObject(msg.AddObjMsgs[i]);
        }

    }

    void HandleLSAddMultiSceneObject(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;
        ushort count = reader.ReadUInt16();
        // Each call consumes one whole object from the shared reader. The end check stops early on
        // a short message.
        for (ushort i = 0; i < count && !reader.IsEnd(); i++)
        {
            AddSceneObject(reader);
        }

        reader.Dispose();
    }

    void HandlePBRemoveMultiSceneObject(GameEventTypes eventType, object[] args)
    {
        RemoveMultiSceneObjectMsg msg = args[0] as RemoveMultiSceneObjectMsg;

        for (int i = 0; i < msg.RemoveObjMsgs.Count; i++)
        {
            // Each entry removes both the entity and the net object, as in the single-object case.
            RemoveSceneObject(msg.RemoveObjMsgs[i]); ;
        }
    }

    void HandleLSRemoveMultiSceneObject(GameEventTypes eventType, object[] args)
    {
        NetReceiver reader = args[0] as NetReceiver;
        ushort count = reader.ReadUInt16();
        for (ushort i = 0; i < count && !reader.IsEnd(); i++)
        {
            RemoveSceneObject(reader);
        }

        reader.Dispose();
    }

    /// <summary>
    /// Engine relocate: object id, then x, y, z and orientation as floats.
    /// </summary>
    void HandleRelocate(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                RelocateMsg msg = args[0] as RelocateMsg;
                RelocateObject(msg.ObjId, msg.Position.X, msg.Position.Y, msg.Position.Z, msg.Position.O);
                break;
            case GameProtocolType.LSProtocol:
                NetReceiver reader = args[0] as NetReceiver;
                // C# evaluates arguments left to right, so the reads happen in wire order: id, x,
                // y, z, orientation.
                RelocateObject(reader.ReadInt64(), reader.ReadFloat(), reader.ReadFloat(), reader.ReadFloat(), reader.ReadFloat());
                reader.Dispose();
                break;
        }
    }

    void HandleMove(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                // Protobuf moves arrive already decoded as MoveMsg, while LS moves are decoded
                // from the receiver by the NetReceiver overload.
                MoveObject(args[0] as MoveMsg);
                break;
            case GameProtocolType.LSProtocol:
                NetReceiver reader = args[0] as NetReceiver;
                MoveObject(reader);
                reader.Dispose();
                break;
        }
    }

    /// <summary>
    /// LS layout: a uint16 count, then that many moves.
    /// </summary>
    void HandleMultiMove(GameEventTypes eventType, object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                foreach (MoveMsg msg in (args[0] as MultiMoveMsg).MoveMsgs)
                {
                    MoveObject(msg);
                }
                break;
            case GameProtocolType.LSProtocol:
                NetReceiver reader = args[0] as NetReceiver;
                ushort count = reader.ReadUInt16();
                // Each MoveObject(reader) call consumes one move record, and reading stops early
                // if the data runs out.
                for (ushort i = 0; i < count && !reader.IsEnd(); i++)
                {
                    MoveObject(reader);
                }
                reader.Dispose();
                break;
        }
    }

    void MoveObject(MoveMsg msg)
    {
        // The protobuf destination already carries the mode, so it is forwarded straight to the
        // shared overload.
        MoveObject(msg.ObjId, msg.Dest.X, msg.Dest.Y, msg.Dest.Z, msg.Dest.O, msg.Dest.Mode);
    }

    /// <summary>
    /// Object id, then the destination as AddSceneObject carries it: x, y, z, orientation, move,
    /// rotate and jump speed as floats, and the int32 MotionMode.
    /// </summary>
    void MoveObject(NetReceiver reader)
    {
        // The three floats after orientation are read and discarded to reach the mode.
        long objId = reader.ReadInt64();
        float x = reader.ReadFloat();
        float y = reader.ReadFloat();
        float z = reader.ReadFloat();
        float o = reader.ReadFloat();
        reader.ReadFloat();
        reader.ReadFloat();
        reader.ReadFloat();
        // The int32 is cast to MotionMode without a range check, so any value other than Move
        // stops the entity and relocates it.
        MoveObject(objId, x, y, z, o, (MotionMode)reader.ReadInt32());
    }

    /// <summary>
    /// Move walks the entity to the destination at its own speed; Stop and Relocate stop it there.
    /// </summary>
    void MoveObject(long objId, float x, float y, float z, float o, MotionMode mode)
    {
        // Moves for entities that are not present locally are ignored.
        BaseEntity entity = EntityManager.GetEntity(objId);
        if (entity == null)
        {
            return;
        }
        if (mode == MotionMode.Move)
        {
            // In Move mode only the position is used, and the orientation is not applied.
            entity.MoveTo(new UnityEngine.Vector3(x, y, z));
            return;
        }
        // The current walk is stopped before the position is set, so the entity is left at the
        // given position and orientation.
        entity.StopMove();
        // RelocateObject looks the entity up again by id.
        RelocateObject(objId, x, y, z, o);
    }

    void RelocateObject(long objId, float x, float y, float z, float o)
    {
        BaseEntity entity = EntityManager.GetEntity(objId);
        if (entity == null)
        {
            return;
        }
        UnityEngine.Vector3 pos;
        // This uses the same terrain snap as AddSceneObject, so the final height can differ from
        // the y that was sent.
        EntityMovementController.SnapTerrain(new UnityEngine.Vector3(x, y, z), entity.Radius, out pos);
        entity.SetPosition(pos);
        entity.SetOrient(o);
    }

    /// <summary>
	/// Sends the login request.
	/// </summary>
	/// <param name='account'>
	/// Account.
	/// </param>
	/// <param name='password'>
	/// Password.
	/// </param>
	public static void SendDefaultLoginRequest(string account, string password)
    {
        // Requests made before InstSocket are dropped without any error.
        if (socket == null)
        {
            return;
        }

        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                SendPBDefaultLoginRequest(account, password);
                break;
            case GameProtocolType.LSProtocol:
                SendLSDefaultLoginRequest(account, password);
                break;
        }
    }

    public static void CreateRole(int slot, string name, int configId, int photoID)
    {
        if (socket == null)
        {
            return;
        }

        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                SendPBCreateRole(slot, name, configId, photoID);
                break;
            case GameProtocolType.LSProtocol:
                SendLSCreateRole(slot, name, configId, photoID);
                break;
        }
    }

    // Choose
    public static void ChooseRole(string name)
    {
        if (socket == null)
        {
            return;
        }

        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                SendPBChooseRole(name);
                break;
            case GameProtocolType.LSProtocol:
                SendLSChooseRole(name);
                break;
        } 
    }

    public static void DeleteRole(string name)
    {
        if (socket == null)
        {
            return;
        }

        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                SendPBDeleteRole(name);
                break;
            case GameProtocolType.LSProtocol:
                SendLSDeleteRole(name);
                break;
        }
    }

    public static void SendReady()
    {
        if (socket == null)
        {
            return;
        }

        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                SendPBReady();
                break;
            case GameProtocolType.LSProtocol:
                SendLSReady();
                break;
        }
    }

    /// <summary>
    /// Unlike the login and role senders, this has no socket check, so it needs InstSocket to have
    /// run first.
    /// </summary>
    public static void SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM cmd, params object[] args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                SendPBCustom(cmd, args);
                break;
            case GameProtocolType.LSProtocol:
                SendLSCustom(cmd, args);
                break;
        }
    }

    public static void SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM cmd, QuickVarList args)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                SendPBCustom(cmd, args);
                break;
            case GameProtocolType.LSProtocol:
                SendLSCustom(cmd, args);
                break;
        }
    }

    public static void SendGMCommand(string msg)
    {
        switch (protocolType)
        {
            case GameProtocolType.Protobuf:
                SendPBGMCommand(msg);
                break;
            case GameProtocolType.LSProtocol:
                SendLSGMCommand(msg);
                break;
        }
    }

    static void SendPBDefaultLoginRequest(string account, string password)
    {
        LoginRequestMsg msg = new LoginRequestMsg();
        msg.Account = account;
        msg.AccountToken = password;
        // The protobuf login sends only the account and the token; loginString is not included.
        socket.Send(msg);
    }

    static void SendLSDefaultLoginRequest(string account, string password)
    {
        UnityEngine.Debug.LogErrorFormat("SendLSDefaultLoginRequest account is：{0}", account);
        // FetchSender supplies the writer that socket.Send takes. Fields must be written in
        // exactly the order the server reads them.
        NetSender writer = LSProtocolAdapter.FetchSender();
        writer.WriteInt8(1);
        writer.WriteInt32(0x0300);

        writer.WriteString(account);
        writer.WriteString(password);
        // loginString is whatever the last SetLoginString event or LoginString setter stored, and
        // it is empty by default.
        writer.WriteString(loginString);
        int client_mode = 0;
        client_mode |= 0x0002;

        writer.WriteInt32(client_mode); //this serves as client_mode for now for back compatibility		
        writer.WriteString(UnityEngine.SystemInfo.deviceUniqueIdentifier);
        writer.WriteString(PlatformManager.platformId);
        // serverId
        writer.WriteString(User.server.sid);
        // networkType：4G、5G、wifi、vpn
        writer.WriteString(string.Empty);
        // deviceType
        writer.WriteString(UnityEngine.SystemInfo.deviceModel);
        socket.Send(writer);
    }

    static void SendPBCreateRole(int slot, string name, int configId, int photoID)
    {
        CreateRoleRequestMsg msg = new CreateRoleRequestMsg();
        msg.RoleIndex = slot;
        msg.RoleName = name;
        msg.CustomArgs = new VarList();
        // The protobuf path tags both values as Byte but keeps the full int in IntVal.
        msg.CustomArgs.Args.Add(new VarListItem() { Type = VarListDataTypes.Byte, IntVal = configId });
        msg.CustomArgs.Args.Add(new VarListItem() { Type = VarListDataTypes.Byte, IntVal = photoID });
        socket.Send(msg);
    }

    static void SendLSCreateRole(int slot, string name, int configId, int photoID)
    {
        NetSender writer = LSProtocolAdapter.FetchSender();
        writer.WriteInt8(2);
        writer.WriteInt32(slot); //slot

        writer.WriteString(name);
        // The argument count is written before the two arguments.
        writer.WriteUInt16(2);

        // The cast keeps only the low 8 bits, so for example configId 300 is sent as 44.
        writer.WriteArg((byte)configId); //configId
        writer.WriteArg((byte)photoID);  //photoID

        socket.Send(writer);
    }

    static void SendPBChooseRole(string name)
    {
        ChooseRoleRequestMsg msg = new ChooseRoleRequestMsg();
        msg.Name = name;
        socket.Send(msg);
    }

    static void SendLSChooseRole(string name)
    {
        NetSender writer = LSProtocolAdapter.FetchSender();
        writer.WriteInt8(4);
        writer.WriteString(name);
        socket.Send(writer);
    }

    static void SendPBDeleteRole(string name)
    {
        DeleteRoleRequestMsg msg = new DeleteRoleRequestMsg();
        msg.Name = name;
        socket.Send(msg);
    }

    static void SendLSDeleteRole(string name)
    {
        NetSender writer = LSProtocolAdapter.FetchSender();
        writer.WriteInt8(3);
        writer.WriteString(name);
        socket.Send(writer);
    }

    static void SendPBReady()
    {
        ClientReadyMsg msg = new ClientReadyMsg();
        socket.Send(msg);
    }

    static void SendLSReady()
    {
        NetSender writer = LSProtocolAdapter.FetchSender();
        writer.WriteInt8(6);
        socket.Send(writer);
    }

    static void SendPBCustom(CLIENT_CUSTOM_MESSAGE_ENUM cmd, params object[] args)
    {
        // customMsg is one static message reused by every protobuf custom send. Its arguments are
        // cleared first so nothing from the previous send remains.
        if (customMsg.CustomArgs == null)
        {
            customMsg.CustomArgs = new VarList();
        }

        customMsg.CustomArgs.Args.Clear();
        // The command is written first, as an int, so it is argument 0 on the wire.
        VarListUtil.WriteArg(customMsg.CustomArgs, (int)cmd);

        for (int i = 0; i < args.Length; i++)
        {
            VarListUtil.WriteArg(customMsg.CustomArgs, args[i]);
        }
        socket.Send(customMsg);
    }

    static void SendLSCustom(CLIENT_CUSTOM_MESSAGE_ENUM cmd, params object[] args)
    {
        NetSender writer = LSProtocolAdapter.FetchSender();
        writer.WriteInt8(7);
        
        int argLen = args.Length;
        // The count includes the command, so two arguments give 3; the cast to ushort keeps only
        // 16 bits.
        writer.WriteUInt16((ushort)(argLen + 1));
        writer.WriteArg(cmd);
        for (int i = 0; i < argLen; ++i)
        {
            writer.WriteArg(args[i]);
        }

        socket.Send(writer);
    }

    static void SendPBCustom(CLIENT_CUSTOM_MESSAGE_ENUM cmd, QuickVarList args)
    {
        if (customMsg.CustomArgs == null)
        {
            customMsg.CustomArgs = new VarList();
        }

        customMsg.CustomArgs = new VarList();
        VarListUtil.WriteArg(customMsg.CustomArgs, (int)cmd);

        for (int i = 0; i < args.Length; i++)
        {
            // Each value is read back by index as an object and written again through VarListUtil.
            VarListUtil.WriteArg(customMsg.CustomArgs, args.ReadObject(i));
        }
        socket.Send(customMsg);
    }

    static void SendLSCustom(CLIENT_CUSTOM_MESSAGE_ENUM cmd, QuickVarList args)
    {
        NetSender writer = LSProtocolAdapter.FetchSender();
        writer.WriteInt8(7);

        int argLen = args.Length;
        writer.WriteUInt16((ushort)(argLen + 1));
        writer.WriteArg(cmd);
        for (int i = 0; i < argLen; ++i)
        {
            // Each value is read back by index as an object and passed to WriteArg, in the same
            // order as the params overload.
            writer.WriteArg(args.ReadObject(i));
        }

        socket.Send(writer);
    }

    static void SendPBGMCommand(string msg)
    {
        // A GM command is a custom message whose only argument is the command string.
        SendPBCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_GM, msg);
    }

    static void SendLSGMCommand(string msg)
    {
        SendLSCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_GM, msg);
    }

    /// <summary>
    /// 收到的自定义消息处理池
    /// </summary>
    static Dictionary<SERVER_CUSTOM_MESSAGE_ENUM, List<CustomMessageCallback>> eventMap = new Dictionary<SERVER_CUSTOM_MESSAGE_ENUM, List<CustomMessageCallback>>();

    /// <summary>
    /// 每帧执行的任务
    /// </summary>
    static Queue<CustomMessageTask> serverCustomMsgTasks = new Queue<CustomMessageTask>();

    /// <summary>
    /// 运行任务的时间
    /// </summary>
    static Stopwatch taskStopwatch = new Stopwatch();

    /// <summary>
    /// Used only by HandleLSServerCustom, which binds it to a receiver and clears it for each
    /// message.
    /// </summary>
    static RuleReader NetReader = new RuleReader();

    //creation data reused to create the server msg
    static ClientCustomMsg customMsg = new ClientCustomMsg();
    //the login string
    static string loginString = string.Empty;
    /// <summary>
    /// Defaults to 0.2 until InstSocket replaces it, and is exposed read-only through SyncInterval.
    /// </summary>
    static float m_syncInterval = 0.2f;
	/// <summary>
	/// Defaults to Protobuf until InstSocket sets it. Every dispatcher and sender branches on this
	/// value.
	/// </summary>
	static GameProtocolType protocolType = GameProtocolType.Protobuf;

    public static bool Connected
	{
		// Returns false before InstSocket, and while the socket is in any state other than
		// Connected.
		get{ return socket != null && socket.State == GameSocketStates.Connected; }
	}

    public static string LoginString
    {
        get { return loginString; }
        // The setter allows the value to be set without the SetLoginString event; the LS login
        // request sends it.
        set { loginString = value; }
    }

	public static GameProtocolType ProtocolType
	{
		get { return protocolType; }
	}

    public static float SyncInterval
    {
        get { return m_syncInterval; }
    }

	protected override void InitManager()
	{
        // Both steps must be done before server traffic arrives: the handlers route engine events,
        // and the filled map lets callers register custom callbacks.
        RegisterEngineMessageHandlers();
        InitCustomMessageDispatcher();
    }

	public static void InstSocket(GameProtocolType type, float syncInterval)
	{
		// The protocol and interval are stored before the socket is built with the same protocol
		// type.
		protocolType = type;
        m_syncInterval = syncInterval;
        UnityEngine.Debug.LogFormat("protocolType : {0} syncInterval : {1}", protocolType, m_syncInterval);
		// Each call replaces the previous socket reference with a new socket.
		socket = new GameSocket(type);
	}

	// Connect to host and port
	public static void Connect(string host, int port)
	{
        // Host and port are recorded with DisconnectedManager before the connection attempt.
        MonoBehaviourSingleton<DisconnectedManager>.Instance.RecordServiceInfo(host, port);
        // Requires InstSocket first, since socket is null until then.
        socket.Connect(host, port);
    }

	// Disconnect
	public static void Disconnect()
	{
        // Like Connect, this requires InstSocket to have created the socket.
        socket.Disconnect();
    }

	public static NetworkUserType userType = NetworkUserType.None;

    // Update
    public void Update()
    {
        //execute all server custom message;
        ExecuteServerCustom();
    }

    //called when destroyed
    protected override void OnDestroy()
    {
        // Base teardown runs first, and the socket's LS protocol state is cleared only when a
        // socket exists.
        base.OnDestroy();

        if (socket != null)
        {
            socket.ClearLSProtocol();
        }
    }
}
