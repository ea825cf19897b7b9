// Stand-in for the Unity engine: WWW (files from disk, a relative path under Application.dataPath; http only to the loopback address) and Ping.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWW : IDisposable
    {
        static readonly HttpClient s_http = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
        readonly string m_url;
        readonly CancellationTokenSource m_cts = new CancellationTokenSource();
        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;
        Texture2D m_texture;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            m_url = url ?? "";
            if (m_url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || m_url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                // Only a loopback host is fetched. Any other http or https host finishes at once
                // with an error, unlike Unity, which sends the request.
                if (!Uri.TryCreate(m_url, UriKind.Absolute, out var uri)) Finish(null, "Malformed URL");
                else if (!uri.IsLoopback) Finish(null, "Cannot resolve destination host");
                else Task.Run(() => Fetch(postData));
            }
            else if (m_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) ReadFile(Uri.UnescapeDataString(m_url.Substring(7)));
            else if (m_url.Contains("://")) Finish(null, "Unsupported URL");
            else ReadFile(Path.IsPathRooted(m_url) ? m_url : Path.Combine(Application.dataPath ?? "", m_url));
        }

        void ReadFile(string path)
        {
            int q = path.IndexOf('?');
            if (q >= 0) path = path.Substring(0, q);
            try { Finish(File.ReadAllBytes(path), null); }
            catch (Exception) { Finish(null, "Couldn't open file " + path); }
        }

        async Task Fetch(byte[] postData)
        {
            try
            {
                HttpResponseMessage resp;
                if (postData == null) resp = await s_http.GetAsync(m_url, m_cts.Token);
                else
                {
                    var content = new ByteArrayContent(postData);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    resp = await s_http.PostAsync(m_url, content, m_cts.Token);
                }
                var body = await resp.Content.ReadAsByteArrayAsync();
                Finish(body, resp.IsSuccessStatusCode ? null : (int)resp.StatusCode + " " + resp.ReasonPhrase);
            }
            catch (Exception e) { Finish(null, e is OperationCanceledException ? "Request aborted" : e.Message); }
        }

        void Finish(byte[] bytes, string error)
        {
            m_bytes = bytes ?? new byte[0];
            m_error = error;
            m_done = true;
        }

        public string url { get { return m_url; } }
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// Progress jumps from 0 to 1 at completion, unlike Unity, which reports partial progress.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0f; } }
        public string error { get { return m_done ? m_error : null; } }
        public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
        public string text
        {
            get
            {
                var b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        /// <summary>
        /// Always a blank 2x2 texture, whatever bytes arrived, unlike Unity, which decodes image
        /// data into it.
        /// </summary>
        public Texture2D texture { get { return m_texture ?? (m_texture = new Texture2D(2, 2)); } }

        public void Dispose() { m_cts.Cancel(); }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            var b = e.GetBytes(s);
            return Encoding.ASCII.GetString(WebUtility.UrlEncodeToBytes(b, 0, b.Length));
        }
        public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
        public static string UnEscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            var b = e.GetBytes(s);
            return e.GetString(WebUtility.UrlDecodeToBytes(b, 0, b.Length));
        }
    }

    public partial class Ping
    {
        readonly string m_ip;
        readonly bool m_done;

        public Ping(string address)
        {
            m_ip = address;
            // Only these loopback spellings ever finish, and they report time 0. Every other
            // address stays not done at -1 and is never pinged, unlike Unity.
            m_done = address == "127.0.0.1" || address == "localhost" || address == "::1";
        }
        public bool isDone { get { return m_done; } }
        public int time { get { return m_done ? 0 : -1; } }
        public string ip { get { return m_ip; } }
        public void DestroyPing() { }
    }
}
