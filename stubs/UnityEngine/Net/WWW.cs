// Stand-in for UnityEngine.WWW (engine stand-in): plain paths and file:// read from disk, http(s):// through
// HttpClient; done on a later frame than the one it was made in; yieldable (a CustomYieldInstruction).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly int m_frame;
        readonly Task<(byte[] bytes, string error)> m_task;

        public WWW(string url)
        {
            this.url = url;
            m_frame = Time.frameCount;
            m_task = url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
                ? Fetch(url) : Task.FromResult(Read(url));
        }

        static (byte[], string) Read(string url)
        {
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
            if (path.StartsWith("/") && path.Length > 2 && path[2] == ':') path = path.Substring(1); // file:///C:/...
            try { return (File.ReadAllBytes(path), null); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            { return (null, "Couldn't open file " + path); }
        }

        static async Task<(byte[], string)> Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage r = await s_http.GetAsync(url).ConfigureAwait(false))
                {
                    byte[] body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    return r.IsSuccessStatusCode ? (body, null) : (body, (int)r.StatusCode + " " + r.ReasonPhrase);
                }
            }
            catch (Exception e) { return (null, e is TaskCanceledException ? "Request timeout" : e.Message); }
        }

        public string url { get; }
        public bool isDone { get { return m_task.IsCompleted && Time.frameCount > m_frame; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? m_task.Result.error : null; } }
        public byte[] bytes { get { return isDone ? m_task.Result.bytes ?? new byte[0] : new byte[0]; } }
        public string text
        {
            get
            {
                byte[] b = bytes;
                int bom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, bom, b.Length - bom);
            }
        }
        /// <summary>
        /// Dispose does nothing in this stub, so an HTTP request already started runs on to its
        /// end. In Unity, disposing a WWW aborts a download in progress and frees it.
        /// </summary>
        public void Dispose() { }
    }
}
