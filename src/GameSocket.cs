/*
 * Keeps one TCP connection to a game server and moves bytes between it and a protocol adapter.
 * Connect resolves the host through DNS asynchronously, then tries each resolved address in turn
 * until one connects; running out of addresses raises ConnectServerFailed. Once connected, a
 * receive loop hands every chunk to either the protobuf adapter or the LS adapter, chosen by the
 * protocol type given at construction, and then rearms itself. Sends borrow a SendBuf from a pool,
 * which travels through BeginSend as the async state and goes back to the pool only once all of
 * its bytes are out. The callbacks run on I/O threads, so state is read and written under a lock
 * on this object.
 */
using System;
using Google.Protobuf;
using UnityEngine;
using System.Net;
using System.Net.Sockets;

public class GameSocket
{
    /// <summary>
    /// Carries one outgoing write through repeated BeginSend calls: offset and count advance as
    /// partial sends complete, and sender, when set, is returned to the LS pool at the end.
    /// </summary>
    private class SendBuf : IPoolableObject
    {
        public byte[] buf;
        public int offset;
        public int count;
        public NetSender sender;

        public void Reset()
        {
            offset = 0;
            count = 0;
            sender = null;
            buf = null;
        }
    }

    private GameProtocolType m_gameProtocolType;

    /// <summary>
    /// Moves Disconnected to Connecting to Connected and back to Disconnected; Connect only starts
    /// from Disconnected, and OnDisconnected only acts from Connected.
    /// </summary>
    private volatile GameSocketStates state;
    private IPAddress connectedIPAddr;
    private Socket socket;
    private string host;
    private int port;
    private IPAddress[] ipAddrs;
    /// <summary>
    /// Index of the next entry in ipAddrs to try; reset to 0 on each Connect.
    /// </summary>
    private int connectIPIndex;
    private int RECV_BUF_SIZE = 4096;
    private byte[] receiveBuf;

    private IProtocolAdapter protocolAdapter;
    private LSProtocolAdapter lsprotocolAdapter;
    /// <summary>
    /// Used both by Send on the caller's thread and by OnSent on I/O threads, so each Fetch and Put
    /// is done under a lock on the pool.
    /// </summary>
    private ObjectPool<SendBuf> sendBufPool = new ObjectPool<SendBuf>(20);

    public GameSocket(GameProtocolType type)
    {
        m_gameProtocolType = type;
        lsprotocolAdapter = new LSProtocolAdapter();
    }

    public GameSocketStates State
    {
        get
        {
            lock (this)
                return state;
        }
        private set
        {
            lock (this)
                state = value;
        }
    }

    public IPAddress ConnectedIPAddr
    {
        get
        {
            lock (this)
                return connectedIPAddr;
        }
    }

    /// <summary>
    /// A call while Connecting or Connected is ignored. A DNS call that throws synchronously is
    /// reported right here; asynchronous failures arrive in OnGetHostAddresses.
    /// </summary>
    public void Connect(string host, int port)
    {
        if (State != GameSocketStates.Disconnected)
            return;

        State = GameSocketStates.Connecting;
        this.host = host;
        this.port = port;
        this.connectIPIndex = 0;
        
        try
        {
            Dns.BeginGetHostAddresses(host, OnGetHostAddresses, null);
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("Failed to resolve DNS : {0} ({1})", host, ex.Message);
            state = GameSocketStates.Disconnected;
            GameEventManager.RaiseEvent(GameEventTypes.ConnectServerFailed);
        }
    }

    private void OnGetHostAddresses(IAsyncResult ar)
    {
        try
        {
            ipAddrs = Dns.EndGetHostAddresses(ar);

            TryConnectNextIP();
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("Failed to resolve DNS : {0} ({1})", host, ex.Message);
            State = GameSocketStates.Disconnected;
            GameEventManager.RaiseEvent(GameEventTypes.ConnectServerFailed);
        }
    }

    /// <summary>
    /// Recursion covers two ways of failing: a synchronous throw here moves straight to the next
    /// address, and a failed EndConnect in ConnectCallback calls back in. Example: with three
    /// addresses where the first two refuse, attempts run at indexes 0, 1 and 2, and only the third
    /// connects; if all three fail, OnConnectFailed runs once.
    /// </summary>
    private void TryConnectNextIP()
    {
        if (this.connectIPIndex < this.ipAddrs.Length)
        {
            IPAddress ip = this.ipAddrs[this.connectIPIndex++];
            try
            {
                socket = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                socket.BeginConnect(new IPEndPoint(ip, port), ConnectCallback, null);
            }
            catch
            {
                this.socket = null;
                this.TryConnectNextIP();
            }
        }
        else
        {
            this.OnConnectFailed();
        }
    }

    private void ConnectCallback(IAsyncResult ar)
    {
        try
        {
            socket.EndConnect(ar);
            // Records which resolved address actually answered, read later through
            // ConnectedIPAddr.
            connectedIPAddr = ((IPEndPoint)socket.RemoteEndPoint).Address;
            OnConnectSuccess();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            this.socket = null;
            this.TryConnectNextIP();
        }
    }

    /// <summary>
    /// If arming the first receive throws, OnDisconnected runs at once, and because state is
    /// already Connected, the disconnect event follows the connect event.
    /// </summary>
    private void OnConnectSuccess()
    {
        protocolAdapter = new PBProtocolAdapter(); // per connection, so no cut-off message carries over
        State = GameSocketStates.Connected;
        GameEventManager.RaiseEvent(GameEventTypes.ConnectedToServer);

        receiveBuf = new byte[RECV_BUF_SIZE];
        lsprotocolAdapter.Clear();

        try
        {
            socket.BeginReceive(receiveBuf, 0, RECV_BUF_SIZE, SocketFlags.None, OnReceive, null);
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("Socket =====   Receive failed ({0}) time:{1}", ex.Message, DateTime.Now);
            OnDisconnected();
        }
    }

    private void OnConnectFailed()
    {
        socket = null;
        State = GameSocketStates.Disconnected;
        GameEventManager.RaiseEvent(GameEventTypes.ConnectServerFailed);
        Debug.LogError("Failed to connect to server");
    }

    /// <summary>
    /// Shutdown and Close errors are swallowed so the state change still happens; closing also ends
    /// any pending receive with an exception that OnReceive handles.
    /// </summary>
    public void Disconnect()
    {
        if (socket == null)
            return;

        try
        {
            socket.Shutdown(SocketShutdown.Both);
            socket.Close();
        }
        catch { }

        Debug.LogErrorFormat("Socket =====   disconnect  time:{0}", DateTime.Now);
        OnDisconnected();
    }

    /// <summary>
    /// Only the Connected to Disconnected step raises DisconnectedFromServer, so when several error
    /// paths hit the same broken connection the event fires once. The State setter takes the same
    /// lock again, which Monitor allows for the thread already holding it. The Instance check skips
    /// raising the event when no GameEventManager exists.
    /// </summary>
    private void OnDisconnected()
    {
        lock (this)
        {
            if (State == GameSocketStates.Connected)
            {
                State = GameSocketStates.Disconnected;
                if (MonoBehaviourSingleton<GameEventManager>.Instance != null)
                {
                    GameEventManager.RaiseEvent(GameEventTypes.DisconnectedFromServer);
                }
            }
        }
    }

    private void OnReceive(IAsyncResult ar)
    {
        try
        {
            int count = socket.EndReceive(ar);
            
            // EndReceive returning 0 means the peer closed its side of the connection.
            if (count == 0)
            {
                Debug.LogErrorFormat("Socket =====   server disconnected  time:{0}", DateTime.Now);
                OnDisconnected();
                return;
            }

            switch (m_gameProtocolType)
            {
                case GameProtocolType.Protobuf:
                    protocolAdapter.FeedData(this.receiveBuf, 0, count);
                    break;
                case GameProtocolType.LSProtocol:
                    lsprotocolAdapter.FeedData(this.receiveBuf, count);
                    break;
            }

            // FeedData has returned before this call, so the adapter has handled the chunk before
            // receiveBuf is written again.
            socket.BeginReceive(receiveBuf, 0, RECV_BUF_SIZE, SocketFlags.None, OnReceive, null);
        }
        catch (ObjectDisposedException ex)
        {
            Debug.LogErrorFormat("Socket =====   exception1 ({0})   time:{1}", ex.Message, DateTime.Now);
            OnDisconnected();
        }
        catch (SocketException ex)
        {
            Debug.LogErrorFormat("Socket =====   exception2 ({0})   time:{1}", ex.Message, DateTime.Now);
            OnDisconnected();
            // Aborted operations, which a locally closed socket produces, get only the short line
            // above; any other code also logs the full exception.
            if (ex.SocketErrorCode != SocketError.ConnectionAborted && ex.SocketErrorCode != SocketError.OperationAborted)
            {
                Debug.Log(ex);
            }
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("Socket =====   exception3 ({0})   time:{1}", ex.Message, DateTime.Now);
            OnDisconnected();
        }
    }


    /// <summary>
    /// Transfer escapes and terminates the message into the sender's own buffer, which is sent in
    /// place; the NetSender stays referenced by the SendBuf until OnSent returns it to the LS pool,
    /// so the caller must not reuse it meanwhile.
    /// </summary>
    public void Send(NetSender msg)
    {
        SendBuf sendBuf;
        lock (sendBufPool)
        {
            sendBuf = sendBufPool.Fetch();
        }

        msg.Transfer();
        byte[] buf = msg.GetBuffer();
        int length = msg.GetBufferLength();
        
        sendBuf.offset = 0;
        sendBuf.buf = buf;
        sendBuf.count = length;
        sendBuf.sender = msg;
        
        SendBytes(sendBuf);
    }
    
    public void Send(IMessage msg)
    {
        // No protobuf adapter exists before the first successful connection, so earlier messages
        // are dropped silently.
        if (protocolAdapter == null)
            return;

        int sendCount = msg.CalculateSize() + PBProtocolAdapter.HEADER_SIZE;

        SendBuf sendBuf;
        lock (sendBufPool)
        {
            sendBuf = sendBufPool.Fetch();
        }
        if (sendBuf.buf == null || sendBuf.buf.Length < sendCount)
        {
            // Rounds up to a multiple of 512 with a floor of 1024. Example: 1300 bytes needed
            // gives ceil(1300/512) = 3, so 1536; 100 bytes gives 1024. A pooled buffer that is
            // already large enough is reused.
            sendBuf.buf = new byte[Mathf.Max(1024, Mathf.CeilToInt(sendCount / 512.0f) * 512)];
        }

        int realSendCount = protocolAdapter.Serialize(sendBuf.buf, msg);

        // Only logged; the send still goes out with realSendCount bytes.
        if (realSendCount != sendCount)
        {
            Debug.LogError("Buffer error");
        }

        sendBuf.offset = 0;
        sendBuf.count = realSendCount;

        SendBytes(sendBuf);
    }

    /// <summary>
    /// A throw here, such as from a closed socket, is logged and routed to OnDisconnected.
    /// </summary>
    private void SendBytes(SendBuf sendBuf)
    {
        try
        {
            socket.BeginSend(sendBuf.buf, sendBuf.offset, sendBuf.count, SocketFlags.None, OnSent, sendBuf);
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("Socket =====   send bytes ({0}) time:{1}", ex.Message, DateTime.Now);
            OnDisconnected();
        }
    }

    /// <summary>
    /// EndSend can report fewer bytes than requested; the remainder is sent from the advanced
    /// offset with the same SendBuf. Example: count 100 with 60 sent gives offset 60 and count 40,
    /// then a resend.
    /// </summary>
    private void OnSent(IAsyncResult ar)
    {
        try
        {
            SendBuf sendBuf = ar.AsyncState as SendBuf;
            int count = socket.EndSend(ar);

            // data not all sent
            if (count < sendBuf.count)
            {
                sendBuf.offset += count;
                sendBuf.count -= count;
                SendBytes(sendBuf);
            }
            else
            {
                if (sendBuf.sender != null)
                    LSProtocolAdapter.PutSender(sendBuf.sender);
                lock (sendBufPool)
                {
                    sendBufPool.Put(sendBuf);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("Socket =====   on sent ({0})  time:{1}", ex.Message, DateTime.Now);
            OnDisconnected();
        }
    }

    public void ClearLSProtocol()
    {
        if(this.lsprotocolAdapter!=null)
            this.lsprotocolAdapter.Clear();
    }
}
