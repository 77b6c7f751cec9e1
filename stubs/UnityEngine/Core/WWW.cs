// Engine stand-in: WWW over real HTTP through .NET; file:// URLs read files, and a folder is an asset bundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        readonly List<Tuple<string, byte[], string, string>> m_Files = new List<Tuple<string, byte[], string, string>>();
        readonly string m_Boundary = "----form" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            m_Files.Add(Tuple.Create(fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                var h = new Dictionary<string, string>();
                h["Content-Type"] = m_Files.Count > 0 ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                if (m_Files.Count == 0)
                {
                    var parts = new List<string>();
                    foreach (var f in m_Fields) parts.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value));
                    return Encoding.UTF8.GetBytes(string.Join("&", parts));
                }
                var ms = new MemoryStream();
                void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in m_Fields)
                    Write("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                foreach (var f in m_Files)
                {
                    Write("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
                    ms.Write(f.Item2, 0, f.Item2.Length);
                    Write("\r\n");
                }
                Write("--" + m_Boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        AssetBundle m_Bundle;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || !url.Contains("://"))
            {
                string path = LocalPath(url);
                // A missing file leaves the bytes empty and sets no error, whereas Unity's WWW
                // reports an error for it.
                if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                m_Done = true;
                return;
            }
            Task.Run(() => Fetch(url, postData, headers));
        }

        internal static string LocalPath(string url)
        {
            return url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
        }

        async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    if (headers == null || !headers.ContainsKey("Content-Type"))
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (var h in headers)
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                        {
                            req.Content.Headers.Remove(h.Key);
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                using (HttpResponseMessage resp = await s_Client.SendAsync(req).ConfigureAwait(false))
                {
                    m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var rh = new Dictionary<string, string>();
                    foreach (var h in resp.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    foreach (var h in resp.Content.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    // No STATUS entry with the status line is added, unlike Unity's WWW, whose
                    // headers carry one.
                    responseHeaders = rh;
                    if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { m_Error = e.InnerException?.Message ?? e.Message; }
            m_Done = true;
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Done; } }
        public override bool keepWaiting { get { return !m_Done; } }
        /// <summary>
        /// Only 0 or 1 here; Unity reports the fraction downloaded so far.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        public string text { get { byte[] b = bytes; return Encoding.UTF8.GetString(b); } }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public AssetBundle assetBundle { get { return m_Bundle ?? (m_Bundle = AssetBundle.FromUrl(url)); } }
        /// <summary>
        /// A blank clip named after the URL's file, whatever the bytes hold; Unity decodes the
        /// downloaded audio.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD = false, bool stream = false) { return (AudioClip)Placeholder.Make(Path.GetFileNameWithoutExtension(url), typeof(AudioClip)); }
        public AudioClip GetAudioClipCompressed(bool threeD, AudioType audioType) { return GetAudioClip(threeD); }
        /// <summary>
        /// Does nothing, so a running request still finishes; Unity's Dispose aborts it.
        /// </summary>
        public void Dispose() { }
    }
}
