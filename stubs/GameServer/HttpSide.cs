// The stand-in game server's HTTP side: the updater's and the activity check's remote files.
// Serves a folder (GET only) on 127.0.0.1. Each folder under patches/ and subassets/ is served as
// <name>.zip, listed with its size in patches/Patches.xml or subassets/SubAssets.xml; both are
// built in memory when it starts (packversion: the highest number in the folder names, "0-2" or "2").
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace StandInServer
{
    public class HttpSide
    {
        /// <summary>Where the log goes (a line per request).</summary>
        public Action<string> Log = Console.WriteLine;

        private readonly string m_root;
        private readonly TcpListener m_listener;
        private readonly Dictionary<string, byte[]> m_built = new Dictionary<string, byte[]>(StringComparer.Ordinal);

        /// <summary>Port 0 picks a free port; the root defaults to the www folder next to the program.</summary>
        public HttpSide(int port, string root = null)
        {
            m_root = Path.GetFullPath(root ?? Path.Combine(AppContext.BaseDirectory, "www"));
            m_listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
        }

        public string Url
        {
            get { return "http://127.0.0.1:" + Port; }
        }

        public void Start()
        {
            Pack("patches", "Patches.xml");
            Pack("subassets", "SubAssets.xml");
            m_listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer http" }.Start();
            Log(string.Format("stand-in HTTP side on {0}/ serving {1}", Url, m_root));
        }

        public void Stop()
        {
            m_listener.Stop();
        }

        private void Pack(string folder, string listName)
        {
            string dir = Path.Combine(m_root, folder);
            if (!Directory.Exists(dir))
                return;
            StringBuilder files = new StringBuilder();
            int packVersion = 0;
            string[] subs = Directory.GetDirectories(dir);
            Array.Sort(subs, StringComparer.Ordinal);
            foreach (string sub in subs)
            {
                string name = Path.GetFileName(sub);
                MemoryStream zip = new MemoryStream();
                ZipFile.CreateFromDirectory(sub, zip);
                byte[] bytes = zip.ToArray();
                m_built[folder + "/" + name + ".zip"] = bytes;
                packVersion = Math.Max(packVersion, int.Parse(name.Substring(name.LastIndexOf('-') + 1)));
                files.AppendFormat("  <File name=\"{0}.zip\" crc=\"{1}\" size=\"{2}\" />\n", name, Convert.ToHexString(MD5.HashData(bytes)), bytes.Length);
            }
            m_built[folder + "/" + listName] = Encoding.UTF8.GetBytes(string.Format("<Patches packversion=\"{0}\">\n{1}</Patches>\n", packVersion, files));
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = m_listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => Serve(client));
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

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
                    string line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                    {
                    }
                    string path = request.Length > 1 ? Uri.UnescapeDataString(request[1].Split('?')[0]).TrimStart('/') : string.Empty;
                    byte[] body = request[0] == "GET" ? Find(path) : null;
                    Log(string.Format("http {0} {1}", body == null ? 404 : 200, request.Length > 1 ? request[1] : string.Empty));
                    string status = body == null ? "404 Not Found" : "200 OK";
                    body = body ?? Encoding.ASCII.GetBytes("not found");
                    byte[] head = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0}\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n", status, body.Length));
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
            }
            catch (IOException)
            {
                // The client went away.
            }
        }

        private byte[] Find(string path)
        {
            byte[] built;
            if (m_built.TryGetValue(path, out built))
                return built;
            string file = Path.GetFullPath(Path.Combine(m_root, path));
            if (!file.StartsWith(m_root + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(file))
                return null;
            return File.ReadAllBytes(file);
        }
    }
}
