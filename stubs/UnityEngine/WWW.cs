// Stand-in of the Unity engine for running the game's scripts outside the engine: WWW and AssetBundle.
// A local file (a path or file:// URL) is read, and an http URL on this machine (127.0.0.1) is downloaded;
// any other URL ends at once with an error, as with no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class WWW : YieldInstruction, IDisposable
    {
        private byte[] m_Bytes;
        private string m_Error;
        private AssetBundle m_Bundle;
        private Texture2D m_Texture;

        public WWW(string url) { InitWWW(url, null, null); }
        public WWW(string url, byte[] postData) { InitWWW(url, postData, null); }
        public WWW(string url, WWWForm form) { InitWWW(url, form == null ? null : form.data, null); }
        /// <summary>
        /// The headers are dropped and are never sent, while Unity's WWW sends them with the
        /// request.
        /// </summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { InitWWW(url, postData, null); }

        public void InitWWW(string url) { InitWWW(url, null, null); }
        public void InitWWW(string url, byte[] postData, string[] iHeaders)
        {
            this.url = url;
            m_Bytes = null;
            m_Error = null;
            m_Bundle = null;
            m_Texture = null;
            responseHeaders = new Dictionary<string, string>();
            string path = url ?? "";
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = path.Substring(7);
            Uri uri;
            // A request with post data is never sent, even to this machine: its URL falls through
            // to the no-network error below, where Unity's WWW would post it.
            if (Uri.TryCreate(path, UriKind.Absolute, out uri) && uri.Scheme == "http" && uri.IsLoopback && postData == null) { Download(uri); return; }
            if (path.Contains("://")) { m_Error = "Could not resolve host: no network in this build"; return; }
            // The art's asset bundles are not in this build: a missing bundle is a blank placeholder,
            // whose assets come from Resources (see AssetBundle).
            if (path.EndsWith(".unity3d", StringComparison.OrdinalIgnoreCase) && !File.Exists(path)) { m_Bytes = new byte[0]; return; }
            try { m_Bytes = File.ReadAllBytes(path); }
            catch (Exception e) { m_Error = "Couldn't open file " + path + ": " + e.Message; }
        }

        private void Download(Uri uri)
        {
            try
            {
                using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
                using (System.Net.Http.HttpResponseMessage response = client.GetAsync(uri).Result)
                {
                    if (response.IsSuccessStatusCode) m_Bytes = response.Content.ReadAsByteArrayAsync().Result;
                    else m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { m_Error = e.GetBaseException().Message; }
        }

        public string url { get; private set; }
        /// <summary>
        /// The whole load happens inside the constructor, so isDone and progress are final at once,
        /// unlike Unity, where they change while the request runs.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public float uploadProgress { get { return 1f; } }
        public int bytesDownloaded { get { return m_Bytes == null ? 0 : m_Bytes.Length; } }
        public string error { get { return m_Error; } }
        public Dictionary<string, string> responseHeaders { get; private set; }
        public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }
        public string text { get { return m_Bytes == null ? "" : Encoding.UTF8.GetString(m_Bytes); } }
        public int threadPriority { get; set; }
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null) { m_Texture = new Texture2D(2, 2); if (m_Bytes != null) m_Texture.LoadImage(m_Bytes); }
                return m_Texture;
            }
        }
        public Texture2D textureNonReadable { get { return texture; } }
        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && m_Bytes != null && m_Error == null) m_Bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(url) };
                return m_Bundle;
            }
        }
        public void LoadImageIntoTexture(Texture2D tex) { if (tex != null && m_Bytes != null) tex.LoadImage(m_Bytes); }
        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s ?? ""); }
        /// <summary>
        /// The version is ignored and nothing is cached, unlike Unity, which caches bundles by
        /// version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
    }

    public sealed class WWWForm
    {
        private readonly List<string> m_Fields = new List<string>();
        public void AddField(string fieldName, string value) { m_Fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddField(fieldName, Convert.ToBase64String(contents)); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields)); } }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
    }

    // A bundle's assets, by name: the file of that name under Resources (a prefab file, say), else a blank
    // placeholder of the asked type (as Resources gives when it has no file).
    public sealed class AssetBundle : Object
    {
        public Object mainAsset { get { return null; } }
        public Object Load(string name) { return Load(name, typeof(Object)); }
        public Object Load(string name, Type type) { return Resources.Load(Resources.PathOfName(name) ?? name, type); }
        public Object LoadAsset(string name, Type type) { return Load(name, type); }
        public T LoadAsset<T>(string name) where T : Object { return (T)Load(name, typeof(T)); }
        /// <summary>
        /// Always true here, where Unity answers false for a name the bundle lacks.
        /// </summary>
        public bool Contains(string name) { return true; }
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(); }
        public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle { name = Path.GetFileNameWithoutExtension(path) } : null; }
    }
}
