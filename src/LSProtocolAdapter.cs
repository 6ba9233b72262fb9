/*
 * Turns a byte stream of escaped frames into pooled message objects and raises a game event for
 * each one. FeedData unescapes bytes into m_recvBuffer and, on each end marker, calls
 * PushReceiverNet, which picks a NetReceiver pool by opcode and size, fills a receiver and hands
 * it to DispatchMsg. DispatchMsg maps the opcode to a GameEventTypes value through msg2event,
 * which the constructor builds from handlerTable. Receivers and senders are pooled in static
 * queues under locks, so the socket thread that takes them and the thread that returns them
 * through PutNetReceiver or PutSender can differ.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

////数据收发适配器
////内部一个ByteStream负责数据收发的buffer，外部使用bytebuffer对象可以提供对应的FeedData函数进行对接
////2015-2-4 1.0
////为了做网络优化开启新适配器
////修改为MemoryStream版。不使用bytestream可以稳定使用ByteBuffer
public class LSProtocolAdapter
{
    //消息处理列表
    public class HandlerInfo
    {
        public int opcode;
        public GameEventTypes gameEvent;
        public HandlerInfo(int opcode, GameEventTypes gameEvent)
        {
            this.opcode = opcode;
            this.gameEvent = gameEvent;
        }
    };
    private Dictionary<int, GameEventTypes> msg2event;

    /// <summary>
    /// Static opcode table; opcodes from 201 up are the compressed forms and reuse the events of
    /// their uncompressed counterparts, so listeners do not need to tell the two apart.
    /// </summary>
    private static HandlerInfo[] handlerTable = new HandlerInfo[]
    {
        new HandlerInfo(101, GameEventTypes.EngineLoginSuccess),
        new HandlerInfo(102, GameEventTypes.EngineDeclarePropertyTable),
        new HandlerInfo(103, GameEventTypes.EngineDeclareRecordTable),
        new HandlerInfo(104, GameEventTypes.EngineEnterScene),

        new HandlerInfo(106, GameEventTypes.EngineAddSceneObject),
        new HandlerInfo(107, GameEventTypes.EngineRemoveSceneObject),
        new HandlerInfo(108, GameEventTypes.EngineSetSceneProperty),
        new HandlerInfo(109, GameEventTypes.EngineSetObjectProperty),

        new HandlerInfo(110, GameEventTypes.EngineCreateView),
        new HandlerInfo(111, GameEventTypes.EngineDeleteView),
        new HandlerInfo(112, GameEventTypes.EngineSetViewPropery),
        new HandlerInfo(113, GameEventTypes.EngineViewAdd),

        new HandlerInfo(114, GameEventTypes.EngineViewRemove),
        new HandlerInfo(115, GameEventTypes.EngineViewChange),
        new HandlerInfo(116, GameEventTypes.EngineRecordAddRow),
        new HandlerInfo(117, GameEventTypes.EngineRecordRemoveRow),

        new HandlerInfo(118, GameEventTypes.EngineRecordSetValue),
        new HandlerInfo(119, GameEventTypes.EngineRecordClear),
        new HandlerInfo(124, GameEventTypes.EngineServerCustom),

        new HandlerInfo(125, GameEventTypes.EngineRelocate),
        new HandlerInfo(126, GameEventTypes.EngineMove),
        new HandlerInfo(127, GameEventTypes.EngineMultiMove),
        new HandlerInfo(130, GameEventTypes.EngineSetMultiObjectProp),

        new HandlerInfo(131, GameEventTypes.EngineAddMultiSceneObject),
        new HandlerInfo(132, GameEventTypes.EngineRemoveMultiSceneObject),

        new HandlerInfo(136, GameEventTypes.EngineServerErrorCode),
        new HandlerInfo(138, GameEventTypes.EngineIdle),
        new HandlerInfo(139, GameEventTypes.EngineLoginQueue),
        new HandlerInfo(146, GameEventTypes.EngineSetLoginString),

        //压缩协议的消息映射到相同的GameEvent
        new HandlerInfo(201, GameEventTypes.EngineAddSceneObject),
        new HandlerInfo(202, GameEventTypes.EngineRecordAddRow),
        new HandlerInfo(203, GameEventTypes.EngineViewAdd),
        new HandlerInfo(204, GameEventTypes.EngineServerCustom),

        new HandlerInfo(205, GameEventTypes.EngineMultiMove),
        new HandlerInfo(206, GameEventTypes.EngineSetMultiObjectProp),
        new HandlerInfo(207, GameEventTypes.EngineAddMultiSceneObject)
    };

    public LSProtocolAdapter()
    {
        InitMsgHandlers();
    }

    //初始化消息分发表
    void InitMsgHandlers()
    {
        msg2event = new Dictionary<int, GameEventTypes>();

        // A repeated opcode with the same event is skipped silently; one with a different event
        // keeps the first mapping and only logs an error.
        for (int i = 0; i < handlerTable.Length; ++i)
        {
            HandlerInfo hInfo = handlerTable[i];

            GameEventTypes registed;
            bool exist = msg2event.TryGetValue(hInfo.opcode, out registed);
            if (exist == false)
            {
                msg2event.Add(hInfo.opcode, hInfo.gameEvent);
            }
            else
            {
                if (registed != hInfo.gameEvent)
                {
                    UnityEngine.Debug.LogErrorFormat("Message ({0})mapped to multiple event type", hInfo.opcode);
                }
            }
        }
    }

    /// <summary>
    /// Looks up the event for the message ID; an unmapped ID is logged and the message is dropped
    /// without being returned to a pool.
    /// </summary>
    void DispatchMsg(NetReceiver msg)
    {
        if (msg == null)
            return;

        GameEventTypes ge;
        bool exist = msg2event.TryGetValue(msg.ID, out ge);

        if (exist == false)
        {
            UnityEngine.Debug.LogErrorFormat("Msg redirecting not defined {0}", msg.GetType().ToString());
            return;
        }

        // Property and record table declarations go through the synchronous raise path, while all
        // other events go through RaiseEvent.
        if (ge == GameEventTypes.EngineDeclarePropertyTable || ge == GameEventTypes.EngineDeclareRecordTable)
        {
            GameEventManager.RaiseEventSync(ge, msg);
        }
        else
        {
            GameEventManager.RaiseEvent(ge, msg);
        }
    }


    //--------------------------------------
    //--------------------------------------

    private MemoryStream m_recvBuffer = new MemoryStream(1024 * 128);

    /// <summary>
    /// Previous byte seen by FeedData, used to recognise two-byte escape pairs that may be split
    /// across FeedData calls; it is static, and it is reset to 0 after each frame and in Clear.
    /// </summary>
    private static byte m_lastByte = 0;

    /// <summary>
    /// Receiver size classes: uncompressed frames use 32, 256 or 10K buffers, and compressed frames
    /// use 512, 2048 or 8K for both the raw and the decompressed buffer.
    /// </summary>
    private const int RECV_BUF_SIZE_1 = 32;
    private const int RECV_BUF_SIZE_2 = 256;
    private const int RECV_BUF_SIZE_MAX = 1024 * 10;//10K
    private const int RECV_BUF_SIZE_ZIP_1 = 512;
    private const int RECV_BUF_SIZE_ZIP_2 = 2048;
    private const int RECV_BUF_SIZE_ZIP_MAX = 1024 * 8;//8K

    //消息池
    private static Queue<NetReceiver> m_receiverPool1 = new Queue<NetReceiver>();
    private static Queue<NetReceiver> m_receiverPool2 = new Queue<NetReceiver>();
    private static Queue<NetReceiver> m_receiverPoolMax = new Queue<NetReceiver>();
    private static Queue<NetReceiver> m_receiverPoolZip1 = new Queue<NetReceiver>();
    private static Queue<NetReceiver> m_receiverPoolZip2 = new Queue<NetReceiver>();
    private static Queue<NetReceiver> m_receiverPoolZipMax = new Queue<NetReceiver>();

    private static Queue<NetSender> m_senderPool = new Queue<NetSender>();

    //清空
    public void Clear()
    {
        // The pools are static and shared by all instances. A frame cut off by a disconnect is
        // dropped too, so it cannot prefix the first frame of the next connection.
        m_recvBuffer.SetLength(0);
        m_lastByte = 0;
        lock (m_receiverPoolZip1)
        {
            m_receiverPoolZip1.Clear();
        }
        lock (m_receiverPoolZip2)
        {
            m_receiverPoolZip2.Clear();
        }
        lock (m_receiverPoolZipMax)
        {
            m_receiverPoolZipMax.Clear();
        }
        lock (m_receiverPool1)
        {
            m_receiverPool1.Clear();
        }
        lock (m_receiverPool2)
        {
            m_receiverPool2.Clear();
        }
        lock (m_receiverPoolMax)
        {
            m_receiverPoolMax.Clear();
        }
        lock (m_senderPool)
        {
            m_senderPool.Clear();
        }
    }

    //喂数据
    public void FeedData(byte[] bytes, int length)
    {
        // Only the first length bytes are read, and a frame may span several calls; its partial
        // bytes stay in m_recvBuffer until the end marker arrives.
        for (int i = 0; i < length; ++i)
        {
            byte b = bytes[i];

            //收到一条完整的消息
            if (m_lastByte == LSNetDefine.MESSAGE_ESCAPE && b == LSNetDefine.MESSAGE_END)//消息结束
            {
                // A failure while building or dispatching one frame is logged and the loop goes on
                // with the remaining bytes.
                try
                {
                    this.PushReceiverNet();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            else
            {
                // An escape byte followed by the escaped-escape byte stands for one literal escape
                // byte: the escape was already written on the previous step, so only this second
                // byte is dropped.
                if (m_lastByte == LSNetDefine.MESSAGE_ESCAPE && b == LSNetDefine.MESSAGE_ESCAPE_ESCAPE) //转义
                {
                    //丢弃这个字节
                }
                else
                {
                    try
                    {
                        m_recvBuffer.WriteByte(b);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }

                // Saved even for the dropped byte, so the byte after an escaped escape is not read
                // as the start of another escape pair.
                m_lastByte = b;
            }
        }
    }

    //通知游戏消息
    void PushReceiverNet()
    {
        NetReceiver msg = null;
        // The escape byte that preceded the end marker was written into the buffer, so the last
        // byte is cut off. For buffered bytes [op, a, b, ESC], len is 3 and the frame is [op, a,
        // b].
        int len = (int)m_recvBuffer.Length - 1;
        m_recvBuffer.SetLength(len);

        m_recvBuffer.Seek(0, SeekOrigin.Begin);
        // The first byte is the opcode; the stream is rewound again so Init reads the frame from
        // its start.
        int opcode = m_recvBuffer.ReadByte();
        m_recvBuffer.Seek(0, SeekOrigin.Begin);

        // Opcodes below 200 are plain. Each size class holds frames strictly shorter than its
        // buffer; a 40-byte frame, for example, fails the first test (40 < 32) and takes a
        // 256-byte receiver.
        if (opcode < 200)//非压缩数据
        {
            if (len < RECV_BUF_SIZE_1)
            {
                msg = FetchNetReceiver(m_recvBuffer, m_receiverPool1, RECV_BUF_SIZE_1, 0);
            }
            else if (len < RECV_BUF_SIZE_2)
            {
                msg = FetchNetReceiver(m_recvBuffer, m_receiverPool2, RECV_BUF_SIZE_2, 0);
            }
            else
            {
                msg = FetchNetReceiver(m_recvBuffer, m_receiverPoolMax, RECV_BUF_SIZE_MAX, 0);
            }
        }
        else
        {
            // For compressed frames the decompressed size is read from the QuickLZ header that
            // follows the one-byte opcode. Both sizes must fit a class: len 300 with decomp_len
            // 900 fails the 512 test and goes to the 2048 pool.
            int decomp_len = QuickLZ.sizeDecompressed(m_recvBuffer.GetBuffer(), 1);
            if (len < RECV_BUF_SIZE_ZIP_1 && decomp_len < RECV_BUF_SIZE_ZIP_1)
            {
                msg = FetchNetReceiver(m_recvBuffer, m_receiverPoolZip1, RECV_BUF_SIZE_ZIP_1, RECV_BUF_SIZE_ZIP_1);
            }
            else if (len < RECV_BUF_SIZE_ZIP_2 && decomp_len < RECV_BUF_SIZE_ZIP_2)
            {
                msg = FetchNetReceiver(m_recvBuffer, m_receiverPoolZip2, RECV_BUF_SIZE_ZIP_2, RECV_BUF_SIZE_ZIP_2);
            }
            else
            {
                msg = FetchNetReceiver(m_recvBuffer, m_receiverPoolZipMax, RECV_BUF_SIZE_ZIP_MAX, RECV_BUF_SIZE_ZIP_MAX);
            }
            //压缩协议需要Decompress，不论对端压缩了是否解压，都设置个初始值预防在DispatchMsg之前BufferSize被调用。
            if (msg != null)
                msg.CheckDecompress(decomp_len);
        }

        // The buffer and escape state are reset whether or not a receiver was obtained, so a
        // rejected frame is discarded rather than merged into the next one.
        m_recvBuffer.SetLength(0);
        m_lastByte = 0;

        if (msg == null)
            return;

        DispatchMsg(msg);
    }

    //取一个数据包实例
    NetReceiver FetchNetReceiver(MemoryStream recvBuffer, Queue<NetReceiver> pool, int buffer_size, int lzbuffer_size)
    {
        // Count is read before locking to skip the lock when the pool looks empty, then rechecked
        // inside because another thread may have emptied it in between.
        try
        {
            NetReceiver msg = null;
            if (pool.Count > 0)
            {
                lock (pool)
                {
                    if (pool.Count > 0)
                    {
                        msg = pool.Dequeue();
                    }
                }
            }
            if (msg == null)
            {
                msg = new NetReceiver(buffer_size, lzbuffer_size);
            }
            if (msg == null)
            {
                Debug.LogError("new NetReceiver error:" + buffer_size);
                return null;
            }
            // Init returns false when the frame does not fit this receiver; the receiver goes back
            // to the same pool and null is returned, so the frame is dropped.
            if (!msg.Init(recvBuffer))
            {
                lock (pool)
                {
                    pool.Enqueue(msg);
                }
                Debug.LogError("message is too long:" + buffer_size);
                return null;
            }
            return msg;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }
    }

    //取得一个发送包
    public static NetSender FetchSender()
    {
        // Same check, lock and recheck pattern as FetchNetReceiver; a new NetSender is created
        // when the pool is empty.
        if (m_senderPool.Count > 0)
        {
            lock (m_senderPool)
            {
                if (m_senderPool.Count > 0)
                {
                    return m_senderPool.Dequeue();
                }
            }
        }
        return new NetSender();
    }

    //回收一个发送包
    public static void PutSender(NetSender sender)
    {
        // Reset runs before the sender is enqueued, so the next FetchSender caller gets a sender
        // that has already been reset.
        sender.Reset();
        lock (m_senderPool)
        {
            m_senderPool.Enqueue(sender);
        }
    }

    //回收一个接收包
    public static void PutNetReceiver(NetReceiver msg)
    {
        // The pool is chosen from ID and BufferSize, which Reset keeps. Reset runs before the
        // receiver is pooled, so the socket thread never gets one that is still being reset.
        msg.Reset();
        // Chooses the same plain or compressed pool family that PushReceiverNet used for this
        // opcode. The size tests use <= here, so a receiver whose BufferSize equals a class limit,
        // for example 32, goes back into that class's pool.
        if (msg.ID < 200)
        {
            int len = msg.BufferSize;
            if (len <= RECV_BUF_SIZE_1)
            {
                lock (m_receiverPool1)
                {
                    m_receiverPool1.Enqueue(msg);
                }
            }
            else if (len <= RECV_BUF_SIZE_2)
            {
                lock (m_receiverPool2)
                {
                    m_receiverPool2.Enqueue(msg);
                }
            }
            else
            {
                lock (m_receiverPoolMax)
                {
                    m_receiverPoolMax.Enqueue(msg);
                }
            }
        }
        else
        {
            // Compressed receivers are sorted only by BufferSize, with the same <= limits of 512
            // and 2048.
            if (msg.BufferSize <= RECV_BUF_SIZE_ZIP_1)
            {
                lock (m_receiverPoolZip1)
                {
                    m_receiverPoolZip1.Enqueue(msg);
                }
            }
            else if (msg.BufferSize <= RECV_BUF_SIZE_ZIP_2)
            {
                lock (m_receiverPoolZip2)
                {
                    m_receiverPoolZip2.Enqueue(msg);
                }
            }
            else
            {
                lock (m_receiverPoolZipMax)
                {
                    m_receiverPoolZipMax.Enqueue(msg);
                }
            }
        }
    }
}
