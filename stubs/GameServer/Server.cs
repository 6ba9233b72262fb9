// The stand-in game server: listens on 127.0.0.1, keeps each account's roles (in memory, and in
// the state file when one is given) and runs one ClientSession per connection. Usable in-process
// (tests: port 0 picks a free port).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

namespace StandInServer
{
    public class Server
    {
        public readonly World World;
        public readonly GameProtocolType Protocol;
        /// <summary>Where the log goes (every message received, a line per message sent).</summary>
        public Action<string> Log = Console.WriteLine;
        /// <summary>Where the accounts' roles are kept across runs (null: in memory only).</summary>
        public string StatePath;

        private readonly TcpListener m_listener;
        private readonly Dictionary<string, List<RoleInfo>> m_accounts = new Dictionary<string, List<RoleInfo>>();
        private readonly List<ClientSession> m_sessions = new List<ClientSession>();
        private readonly Dictionary<string, string> m_inWorld = new Dictionary<string, string>();
        private static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { IncludeFields = true };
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
            Load();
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
            catch (InvalidOperationException)
            {
                // Disposed, or stopped before this thread began to accept ("not listening").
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

        /// <summary>
        /// Sets (a role name) or clears (null) the account's role in the world; returns the one it
        /// had. Kept in the state file, so a restarted server still has it.
        /// </summary>
        internal string InWorld(string account, string roleName)
        {
            string old;
            lock (m_inWorld)
            {
                m_inWorld.TryGetValue(account ?? string.Empty, out old);
                if (roleName == null)
                    m_inWorld.Remove(account ?? string.Empty);
                else
                    m_inWorld[account ?? string.Empty] = roleName;
            }
            Save();
            return old;
        }

        /// <summary>Writes the accounts' roles and the roles in the world to StatePath (if set).</summary>
        internal void Save()
        {
            if (StatePath == null)
                return;
            lock (m_accounts)
                lock (m_inWorld)
                    File.WriteAllText(StatePath, JsonSerializer.Serialize(new State { Accounts = m_accounts, InWorld = m_inWorld }, s_json));
        }

        private void Load()
        {
            if (StatePath == null || !File.Exists(StatePath))
                return;
            State state = JsonSerializer.Deserialize<State>(File.ReadAllText(StatePath), s_json);
            foreach (KeyValuePair<string, List<RoleInfo>> a in state.Accounts)
                m_accounts[a.Key] = a.Value;
            foreach (KeyValuePair<string, string> w in state.InWorld)
                m_inWorld[w.Key] = w.Value;
            m_nextGuid = Math.Max(m_nextGuid, m_accounts.Values.SelectMany(r => r).Select(r => r.RoleGuid).DefaultIfEmpty(0).Max());
        }

        private class State
        {
            public Dictionary<string, List<RoleInfo>> Accounts = new Dictionary<string, List<RoleInfo>>();
            public Dictionary<string, string> InWorld = new Dictionary<string, string>();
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
