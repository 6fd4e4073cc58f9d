// Stand-in for Unity's WWW, WWWForm, AssetBundle, AssetBundleManifest, Hash128 and AsyncOperation.
// Requests run synchronously when the WWW is made (file:// reads, http(s) through HttpClient, or all
// http(s) sent to the server named by the WWW_SERVER environment variable, keeping the original
// host in the Host header). The stand-in's asset bundle format is a zip with one entry per asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal bool m_Done;

        public bool isDone { get { return m_Done; } }
        internal void Complete() { m_Done = true; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public struct Hash128 : IEquatable<Hash128>
    {
        private readonly ulong m_Hi;
        private readonly ulong m_Lo;

        private Hash128(ulong hi, ulong lo)
        {
            m_Hi = hi;
            m_Lo = lo;
        }

        public bool isValid { get { return m_Hi != 0 || m_Lo != 0; } }

        public static Hash128 Parse(string hashString)
        {
            if (hashString == null) return default(Hash128);
            string s = hashString.Trim();
            if (s.Length != 32) return default(Hash128);
            try
            {
                return new Hash128(Convert.ToUInt64(s.Substring(0, 16), 16), Convert.ToUInt64(s.Substring(16), 16));
            }
            catch (FormatException)
            {
                return default(Hash128);
            }
        }

        public override string ToString() { return m_Hi.ToString("x16") + m_Lo.ToString("x16"); }
        public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
        public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
        public bool Equals(Hash128 o) { return m_Hi == o.m_Hi && m_Lo == o.m_Lo; }
        public override bool Equals(object o) { return o is Hash128 h && Equals(h); }
        public override int GetHashCode() { return HashCode.Combine(m_Hi, m_Lo); }
    }

    public class AssetBundleManifest : Object
    {
        private readonly Dictionary<string, Hash128> m_Hashes = new Dictionary<string, Hash128>();

        internal AssetBundleManifest(string text)
        {
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim('\r', ' ');
                int tab = line.IndexOf('\t');
                if (tab <= 0) continue;
                string bundle = line.Substring(0, tab).Trim();
                m_Hashes[bundle] = Hash128.Parse(line.Substring(tab + 1));
            }
        }

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            return assetBundleName != null && m_Hashes.TryGetValue(assetBundleName, out Hash128 h) ? h : default(Hash128);
        }
    }

    public class AssetBundle : Object
    {
        internal static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
        private readonly Dictionary<string, KeyValuePair<string, byte[]>> m_Entries = new Dictionary<string, KeyValuePair<string, byte[]>>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> m_Scenes = new List<string>();
        private readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        private AssetBundle()
        {
        }

        public bool isStreamedSceneAssetBundle { get { return m_Scenes.Count > 0; } }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() { return s_Loaded.ToArray(); }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            // The bundle is opened synchronously and the request is already done when returned,
            // unlike Unity, where loading finishes on a later frame.
            AssetBundleCreateRequest r = new AssetBundleCreateRequest { assetBundle = Open(binary, "") };
            r.Complete();
            return r;
        }

        internal static AssetBundle Open(byte[] data, string name)
        {
            if (data == null || data.Length < 4 || data[0] != 'P' || data[1] != 'K') return null;
            AssetBundle ab = new AssetBundle();
            ab.name = name ?? "";
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        if (e.Name.EndsWith(".unity", StringComparison.OrdinalIgnoreCase))
                        {
                            ab.m_Scenes.Add(e.FullName);
                            continue;
                        }
                        using (Stream s = e.Open())
                        {
                            MemoryStream ms = new MemoryStream();
                            s.CopyTo(ms);
                            ab.m_Entries[Path.GetFileNameWithoutExtension(e.Name)] = new KeyValuePair<string, byte[]>(e.FullName, ms.ToArray());
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
                return null;
            }
            s_Loaded.Add(ab);
            return ab;
        }

        private static string Key(string assetName) { return Path.GetFileNameWithoutExtension(assetName); }

        public Object LoadAsset(string assetName)
        {
            if (m_Destroyed || assetName == null) return null;
            string key = Key(assetName);
            if (m_Assets.TryGetValue(key, out Object cached) && IsAlive(cached)) return cached;
            if (!m_Entries.TryGetValue(key, out var entry)) return null;
            Object asset = MakeAsset(key, entry.Key, entry.Value);
            if (asset != null) m_Assets[key] = asset;
            return asset;
        }

        public T LoadAsset<T>(string assetName) where T : Object { return LoadAsset(assetName) as T; }

        private static Object MakeAsset(string key, string fullName, byte[] bytes)
        {
            string ext = Path.GetExtension(fullName).ToLowerInvariant();
            switch (ext)
            {
                case ".png":
                case ".jpg":
                case ".jpeg":
                    Texture2D tex = new Texture2D(2, 2);
                    tex.LoadImage(bytes);
                    tex.name = key;
                    return tex;
                case ".wav":
                case ".ogg":
                case ".mp3":
                    return new AudioClip(key, bytes, ext);
                case ".txt":
                case ".xml":
                case ".json":
                case ".bytes":
                case ".csv":
                    return new TextAsset(bytes) { name = key };
                case ".prefab":
                    return Host.Prefab(key);
                case "":
                    if (key.Equals("assetbundlemanifest", StringComparison.OrdinalIgnoreCase))
                    {
                        return new AssetBundleManifest(TextAsset.Decode(bytes)) { name = "AssetBundleManifest" };
                    }
                    return null;
                default:
                    return null;
            }
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            s_Loaded.Remove(this);
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in m_Assets.Values)
                {
                    if (!(o is GameObject)) o.m_Destroyed = true;
                }
            }
            m_Assets.Clear();
            m_Destroyed = true;
        }

    }

    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (var f in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(30) };
        private byte[] m_Bytes = new byte[0];
        private string m_Error;
        private AssetBundle m_Bundle;
        private bool m_BundleLoaded;

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return m_Error == null ? 1f : 0f; } }
        public string error { get { return m_Error; } }
        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return TextAsset.Decode(m_Bytes); } }
        /// <summary>
        /// Because keepWaiting is always false and isDone always true, a coroutine that yields this
        /// object resumes at once, unlike Unity, which waits until the download ends.
        /// </summary>
        public override bool keepWaiting { get { return false; } }

        public WWW(string url)
        {
            this.url = url;
            Perform(HttpMethod.Get, null, null);
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Perform(HttpMethod.Post, form.data, form.headers);
        }

        private WWW()
        {
        }

        public Texture2D texture
        {
            get
            {
                if (m_Error != null) return null;
                Texture2D t = new Texture2D(2, 2);
                if (!t.LoadImage(m_Bytes))
                {
                    t = new Texture2D(8, 8);
                }
                return t;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!m_BundleLoaded)
                {
                    m_BundleLoaded = true;
                    if (m_Error == null) m_Bundle = AssetBundle.Open(m_Bytes, LastSegment(url));
                }
                return m_Bundle;
            }
        }

        public static string EscapeURL(string s)
        {
            return s == null ? null : System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8);
        }

        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc)
        {
            // The crc argument is ignored, so no checksum check happens, unlike Unity, which
            // rejects a bundle whose CRC does not match.
            return Cached(url, hash.ToString(), hash.isValid);
        }

        private static WWW Cached(string url, string key, bool useCache)
        {
            string file = Path.Combine(Application.persistentDataPath, "UnityCache", LastSegment(url) + "_" + key);
            if (useCache && File.Exists(file))
            {
                WWW hit = new WWW { url = url };
                hit.m_Bytes = File.ReadAllBytes(file);
                return hit;
            }
            // A cache miss downloads through the ordinary constructor, so the request runs
            // synchronously here, unlike Unity, which downloads in the background.
            WWW w = new WWW(url);
            if (useCache && w.m_Error == null && w.assetBundle != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, w.m_Bytes);
            }
            return w;
        }

        private static string LastSegment(string u)
        {
            if (u == null) return "";
            int q = u.IndexOfAny(new[] { '?', '#' });
            if (q >= 0) u = u.Substring(0, q);
            return u.Substring(u.LastIndexOf('/') + 1);
        }

        internal static string FilePath(string u)
        {
            string p = u.Substring("file://".Length);
            if (p.Length >= 3 && p[0] == '/' && p[2] == ':') return p.Substring(1);
            while (p.StartsWith("//")) p = p.Substring(1);
            return p;
        }

        private void Perform(HttpMethod method, byte[] body, Dictionary<string, string> headers)
        {
            try
            {
                if (url == null) throw new ArgumentNullException("url");
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    m_Bytes = File.ReadAllBytes(FilePath(url));
                    return;
                }
                if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    m_Bytes = File.ReadAllBytes(url);
                    return;
                }
                Uri original = new Uri(url);
                Uri target = original;
                string server = Environment.GetEnvironmentVariable("WWW_SERVER");
                if (!string.IsNullOrEmpty(server))
                {
                    target = new Uri(server.TrimEnd('/') + original.PathAndQuery);
                }
                using (HttpRequestMessage req = new HttpRequestMessage(method, target))
                {
                    if (target != original) req.Headers.Host = original.Authority;
                    if (body != null)
                    {
                        req.Content = new ByteArrayContent(body);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    if (headers != null)
                    {
                        foreach (var h in headers)
                        {
                            if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && req.Content != null)
                            {
                                req.Content.Headers.Remove("Content-Type");
                                req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                            else
                            {
                                req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                        }
                    }
                    using (HttpResponseMessage resp = s_Client.Send(req))
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            resp.Content.ReadAsStream().CopyTo(ms);
                            m_Bytes = ms.ToArray();
                        }
                        if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
                m_Bytes = new byte[0];
            }
        }
    }
}
