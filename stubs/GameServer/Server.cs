// The stand-in game server: listens on 127.0.0.1, keeps each account's roles in memory and runs
// one ClientSession per connection. Usable in-process (tests: port 0 picks a free port).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace StandInServer
{
    public class Server
    {
        public readonly World World;
        public readonly GameProtocolType Protocol;
        /// <summary>Where the log goes (every message received, a line per message sent).</summary>
        public Action<string> Log = Console.WriteLine;

        private readonly TcpListener m_listener;
        private readonly Dictionary<string, List<RoleInfo>> m_accounts = new Dictionary<string, List<RoleInfo>>();
        private readonly List<ClientSession> m_sessions = new List<ClientSession>();
        private readonly Dictionary<string, string> m_inWorld = new Dictionary<string, string>();
        private long m_nextGuid = 100001;
        private int m_nextSession = 1;

        public Server(int port, GameProtocolType protocol, string worldPath = null)
        {
            Protocol = protocol;
            World = new World(worldPath ?? Path.Combine(AppContext.BaseDirectory, "world.json"));
            m_listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            m_listener.Start();
            Thread accept = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" };
            accept.Start();
            Log(string.Format("stand-in game server on 127.0.0.1:{0} ({1})", Port, Protocol));
        }

        public void Stop()
        {
            m_listener.Stop();
            foreach (ClientSession s in Sessions())
                s.Drop();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    Socket socket = m_listener.AcceptSocket();
                    ClientSession session;
                    lock (m_sessions)
                    {
                        session = new ClientSession(this, socket, m_nextSession++, CreateWire());
                        m_sessions.Add(session);
                    }
                    new Thread(session.Run) { IsBackground = true, Name = "GameServer client" }.Start();
                }
            }
            catch (SocketException)
            {
                // Stop() closed the listener.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private IServerWire CreateWire()
        {
            if (Protocol == GameProtocolType.LSProtocol)
                return new LSServerWire();
            return new ProtobufServerWire();
        }

        public List<ClientSession> Sessions()
        {
            lock (m_sessions)
                return new List<ClientSession>(m_sessions);
        }

        internal void Remove(ClientSession session)
        {
            lock (m_sessions)
                m_sessions.Remove(session);
        }

        /// <summary>The account's roles (created empty on first use); lock the list to use it.</summary>
        public List<RoleInfo> Roles(string account)
        {
            lock (m_accounts)
            {
                List<RoleInfo> roles;
                if (!m_accounts.TryGetValue(account ?? string.Empty, out roles))
                {
                    roles = new List<RoleInfo>();
                    m_accounts[account ?? string.Empty] = roles;
                }
                return roles;
            }
        }

        /// <summary>The role stays in the world after its connection closed, until the account logs in again.</summary>
        internal void KeepInWorld(string account, string roleName)
        {
            lock (m_inWorld)
                m_inWorld[account ?? string.Empty] = roleName;
        }

        /// <summary>The role the account left in the world (then forgotten), or null.</summary>
        internal string TakeInWorld(string account)
        {
            lock (m_inWorld)
            {
                string role;
                if (m_inWorld.TryGetValue(account ?? string.Empty, out role))
                    m_inWorld.Remove(account ?? string.Empty);
                return role;
            }
        }

        public long NextGuid()
        {
            return Interlocked.Increment(ref m_nextGuid);
        }

        /// <summary>Runs GM text on every connected client, as if each had sent it.</summary>
        public void RunGm(string text)
        {
            foreach (ClientSession s in Sessions())
                s.RunGm(text);
        }
    }
}
