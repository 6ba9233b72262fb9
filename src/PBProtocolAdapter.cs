using System;
using System.Collections.Generic;
using System.IO;
using Google.Protobuf;
using RenteRen;
using UnityEngine;

/// <summary>
/// The Protobuf wire. Each message is a 5-byte header, the body length (int32, host byte order like
/// the LS codec) and the message id (one byte), then the body. The ids are the LS opcodes of
/// the same messages (101 login success ... 146 login string) and, client to server, the LS kind
/// bytes (1 login, 2 create, 3 delete, 4 choose role, 6 ready, 7 custom). Received messages are
/// parsed and raised as the same GameEventTypes the LS adapter raises, with the message as the
/// argument.
/// </summary>
public class PBProtocolAdapter : IProtocolAdapter
{
    public const int HEADER_SIZE = 5;

    private static Dictionary<int, MessageParser> m_parsers = new Dictionary<int, MessageParser>();
    private static Dictionary<Type, int> m_ids = new Dictionary<Type, int>();
    private static Dictionary<int, GameEventTypes> m_events = new Dictionary<int, GameEventTypes>();

    static PBProtocolAdapter()
    {
        Add(1, LoginRequestMsg.Parser, null);
        Add(2, CreateRoleRequestMsg.Parser, null);
        Add(3, DeleteRoleRequestMsg.Parser, null);
        Add(4, ChooseRoleRequestMsg.Parser, null);
        Add(6, ClientReadyMsg.Parser, null);
        Add(7, ClientCustomMsg.Parser, null);

        Add(101, LoginSuccessMsg.Parser, GameEventTypes.EngineLoginSuccess);
        Add(102, DeclareProperyTableMsg.Parser, GameEventTypes.EngineDeclarePropertyTable);
        Add(103, DeclareRecordTableMsg.Parser, GameEventTypes.EngineDeclareRecordTable);
        Add(104, EnterSceneMsg.Parser, GameEventTypes.EngineEnterScene);
        Add(106, AddSceneObjectMsg.Parser, GameEventTypes.EngineAddSceneObject);
        Add(107, RemoveSceneObjectMsg.Parser, GameEventTypes.EngineRemoveSceneObject);
        Add(108, SetScenePropertyMsg.Parser, GameEventTypes.EngineSetSceneProperty);
        Add(109, SetObjectPropertyMsg.Parser, GameEventTypes.EngineSetObjectProperty);
        Add(110, CreateViewMsg.Parser, GameEventTypes.EngineCreateView);
        Add(111, DeleteViewMsg.Parser, GameEventTypes.EngineDeleteView);
        Add(112, SetViewProperyMsg.Parser, GameEventTypes.EngineSetViewPropery);
        Add(113, ViewAddMsg.Parser, GameEventTypes.EngineViewAdd);
        Add(114, ViewRemoveMsg.Parser, GameEventTypes.EngineViewRemove);
        Add(115, ViewChangeMsg.Parser, GameEventTypes.EngineViewChange);
        Add(116, RecordAddRowMsg.Parser, GameEventTypes.EngineRecordAddRow);
        Add(117, RecordRemoveRowMsg.Parser, GameEventTypes.EngineRecordRemoveRow);
        Add(118, RecordSetValueMsg.Parser, GameEventTypes.EngineRecordSetValue);
        Add(119, RecordClearMsg.Parser, GameEventTypes.EngineRecordClear);
        Add(124, ServerCustomMsg.Parser, GameEventTypes.EngineServerCustom);
        Add(125, RelocateMsg.Parser, GameEventTypes.EngineRelocate);
        Add(126, MoveMsg.Parser, GameEventTypes.EngineMove);
        Add(127, MultiMoveMsg.Parser, GameEventTypes.EngineMultiMove);
        Add(130, SetMultiObjectPropMsg.Parser, GameEventTypes.EngineSetMultiObjectProp);
        Add(131, AddMultiSceneObjectMsg.Parser, GameEventTypes.EngineAddMultiSceneObject);
        Add(132, RemoveMultiSceneObjectMsg.Parser, GameEventTypes.EngineRemoveMultiSceneObject);
        Add(136, ServerErrorCodeMsg.Parser, GameEventTypes.EngineServerErrorCode);
        Add(138, IdleMsg.Parser, GameEventTypes.EngineIdle);
        Add(139, LoginQueueMsg.Parser, GameEventTypes.EngineLoginQueue);
        Add(146, LoginStringMsg.Parser, GameEventTypes.EngineSetLoginString);
    }

    private static void Add<T>(int id, MessageParser<T> parser, GameEventTypes? gameEvent) where T : IMessage<T>
    {
        m_parsers.Add(id, parser);
        m_ids.Add(typeof(T), id);
        if (gameEvent != null)
            m_events.Add(id, gameEvent.Value);
    }

    // Bytes of a message not yet complete; kept across reads because the socket reuses its buffer.
    private byte[] m_recvBuffer = new byte[4096];
    private int m_recvCount;

    public void FeedData(byte[] buf, int offset, int count)
    {
        if (m_recvCount + count > m_recvBuffer.Length)
            Array.Resize(ref m_recvBuffer, Math.Max(m_recvBuffer.Length * 2, m_recvCount + count));
        Buffer.BlockCopy(buf, offset, m_recvBuffer, m_recvCount, count);
        m_recvCount += count;

        int pos = 0;
        while (m_recvCount - pos >= HEADER_SIZE)
        {
            int length = BitConverter.ToInt32(m_recvBuffer, pos);
            int id = m_recvBuffer[pos + 4];
            if (length < 0 || m_recvCount - pos - HEADER_SIZE < length)
                break;

            // A message that does not parse is logged and skipped; the length still finds the next.
            try
            {
                MessageParser parser;
                if (m_parsers.TryGetValue(id, out parser))
                    Dispatch(id, parser.ParseFrom(m_recvBuffer, pos + HEADER_SIZE, length));
                else
                    Debug.LogErrorFormat("Msg redirecting not defined {0}", id);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            pos += HEADER_SIZE + length;
        }

        Buffer.BlockCopy(m_recvBuffer, pos, m_recvBuffer, 0, m_recvCount - pos);
        m_recvCount -= pos;
    }

    /// <summary>
    /// Property and record table declarations go through RaiseEventSync, all other events through
    /// RaiseEvent, as in the LS adapter.
    /// </summary>
    protected virtual void Dispatch(int id, IMessage msg)
    {
        GameEventTypes gameEvent;
        if (!m_events.TryGetValue(id, out gameEvent))
        {
            Debug.LogErrorFormat("Msg redirecting not defined {0}", id);
            return;
        }

        if (gameEvent == GameEventTypes.EngineDeclarePropertyTable || gameEvent == GameEventTypes.EngineDeclareRecordTable)
            GameEventManager.RaiseEventSync(gameEvent, msg);
        else
            GameEventManager.RaiseEvent(gameEvent, msg);
    }

    public int Serialize(byte[] dest, IMessage msg)
    {
        int size = msg.CalculateSize();
        BitConverter.TryWriteBytes(new Span<byte>(dest, 0, 4), size);
        dest[4] = (byte)m_ids[msg.GetType()];
        msg.WriteTo(new MemoryStream(dest, HEADER_SIZE, size));
        return HEADER_SIZE + size;
    }
}
