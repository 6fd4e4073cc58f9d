// Stand-in for Unity's rendering and media classes: Camera (projection maths), Renderer,
// MeshRenderer, LineRenderer, TextMesh, Material, Shader, Texture/Texture2D (image size read from
// PNG/JPEG headers), Sprite, WebCamTexture, AudioClip/AudioSource, AnimationCurve, TextAsset, and
// UnityEngine.Video's VideoPlayer. Nothing is drawn or heard; state and timing are real.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Runtime.s_Cameras)
                {
                    if (!c.m_Destroyed && c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        private void HalfExtents(float z, out float halfW, out float halfH)
        {
            halfH = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            halfW = halfH * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            HalfExtents(local.z, out float hw, out float hh);
            if (hw == 0f || hh == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (2f * hw), 0.5f + local.y / (2f * hh), local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            HalfExtents(position.z, out float hw, out float hh);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_RendererEnabled = true;
        [SerializeField] private Material[] m_SharedMaterials = new Material[0];
        [NonSerialized] private Material[] m_Instances;
        [NonSerialized] internal bool m_Visible;

        public bool enabled
        {
            get { return m_RendererEnabled; }
            set { m_RendererEnabled = value; }
        }

        internal override bool SelfEnabled { get { return m_RendererEnabled; } }
        public bool isVisible { get { return m_Visible; } }

        public Material sharedMaterial
        {
            get { return m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null; }
            set
            {
                if (m_SharedMaterials.Length == 0) m_SharedMaterials = new Material[1];
                m_SharedMaterials[0] = value;
                if (m_Instances != null && m_Instances.Length > 0) m_Instances[0] = null;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_SharedMaterials.Clone(); }
            set { m_SharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instances = null; }
        }

        public Material material
        {
            get
            {
                if (m_SharedMaterials.Length == 0) m_SharedMaterials = new Material[] { new Material("Default-Material") };
                return Instance(0);
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                Material[] r = new Material[m_SharedMaterials.Length];
                for (int i = 0; i < r.Length; i++) r[i] = Instance(i);
                return r;
            }
            set { sharedMaterials = value; }
        }

        // Per-renderer copy of a shared material, made on first access as Unity does.
        private Material Instance(int i)
        {
            if (m_Instances == null || m_Instances.Length != m_SharedMaterials.Length) m_Instances = new Material[m_SharedMaterials.Length];
            if (m_Instances[i] == null && m_SharedMaterials[i] != null)
            {
                m_Instances[i] = new Material(m_SharedMaterials[i]) { name = m_SharedMaterials[i].name + " (Instance)" };
                m_SharedMaterials[i] = m_Instances[i];
            }
            return m_Instances[i];
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private List<Vector3> m_Positions = new List<Vector3>();

        public bool useWorldSpace = true;

        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
                if (m_Positions.Count > value) m_Positions.RemoveRange(value, m_Positions.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0) return;
            if (index >= m_Positions.Count) positionCount = Mathf.Max(index + 1, 2);
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index) { return index >= 0 && index < m_Positions.Count ? m_Positions[index] : Vector3.zero; }

        public void SetPositions(Vector3[] positions)
        {
            m_Positions.Clear();
            m_Positions.AddRange(positions);
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }

    public class Shader : Object
    {
        private Shader(string name) { this.name = name; }
        public static Shader Find(string name) { return new Shader(name); }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            CopyPropertiesFromMaterial(source);
        }

        internal override Object CloneAsset() { return new Material(this); }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetTexture(string propertyName, Texture value) { m_Textures[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return m_Textures.TryGetValue(propertyName, out Texture t) ? t : null; }
        public void SetColor(string propertyName, Color value) { m_Colors[propertyName] = value; }
        public Color GetColor(string propertyName) { return m_Colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
        public float GetFloat(string propertyName) { return m_Floats.TryGetValue(propertyName, out float f) ? f : 0f; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null) throw new ArgumentNullException("mat");
            m_Textures.Clear();
            m_Colors.Clear();
            m_Floats.Clear();
            foreach (var kv in mat.m_Textures) m_Textures[kv.Key] = kv.Value;
            foreach (var kv in mat.m_Colors) m_Colors[kv.Key] = kv.Value;
            foreach (var kv in mat.m_Floats) m_Floats[kv.Key] = kv.Value;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private byte[] m_Raw;
        private Color32[] m_Pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // The encoded image bytes last loaded into this texture.
        public byte[] GetRawTextureData() { return m_Raw ?? new byte[0]; }

        public bool LoadImage(byte[] data) { return LoadImage(data, false); }

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (!ImageSize(data, out int w, out int h)) return false;
            width = w;
            height = h;
            m_Raw = (byte[])data.Clone();
            m_Pixels = null;
            return true;
        }

        internal static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 24) return false;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    byte m = d[i + 1];
                    if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7) || m == 0xFF)
                    {
                        i += m == 0xFF ? 1 : 2;
                        continue;
                    }
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        private Color32[] Pixels
        {
            get
            {
                if (m_Pixels == null || m_Pixels.Length != width * height) m_Pixels = new Color32[Math.Max(0, width * height)];
                return m_Pixels;
            }
        }

        public Color GetPixel(int x, int y)
        {
            return x >= 0 && y >= 0 && x < width && y < height ? (Color)Pixels[y * width + x] : Color.clear;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            // The stand-in has no frame buffer: the read area becomes opaque black.
            Color32[] px = Pixels;
            for (int y = Math.Max(0, destY); y < Math.Min(height, destY + (int)source.height); y++)
            {
                for (int x = Math.Max(0, destX); x < Math.Min(width, destX + (int)source.width); x++) px[y * width + x] = new Color32(0, 0, 0, 255);
            }
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                name = texture != null ? texture.name : ""
            };
        }
    }

    public struct WebCamDevice
    {
        public WebCamDevice(string name, bool isFrontFacing)
        {
            this.name = name;
            this.isFrontFacing = isFrontFacing;
        }

        public string name { get; }
        public bool isFrontFacing { get; }
    }

    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices { get; set; } = new WebCamDevice[0];

        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public bool isPlaying { get; private set; }

        public WebCamTexture() : this("", 640, 480) { }
        public WebCamTexture(string deviceName) : this(deviceName, 640, 480) { }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            this.deviceName = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            width = 16;
            height = 16;
        }

        public void Play()
        {
            isPlaying = true;
            width = requestedWidth;
            height = requestedHeight;
        }

        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public int samples { get { return (int)(length * frequency); } }

        internal AudioClip(string name, byte[] data, string ext)
        {
            this.name = name;
            if (data != null && data.Length > 44 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF")
            {
                // WAV: walk the chunks for "fmt " (channels, rate, byte rate) and "data".
                int pos = 12;
                int byteRate = 0;
                while (pos + 8 <= data.Length)
                {
                    string id = Encoding.ASCII.GetString(data, pos, 4);
                    int size = BitConverter.ToInt32(data, pos + 4);
                    if (id == "fmt " && pos + 20 <= data.Length)
                    {
                        channels = BitConverter.ToInt16(data, pos + 10);
                        frequency = BitConverter.ToInt32(data, pos + 12);
                        byteRate = BitConverter.ToInt32(data, pos + 16);
                    }
                    else if (id == "data")
                    {
                        if (byteRate > 0) length = Math.Min(size, data.Length - pos - 8) / (float)byteRate;
                        break;
                    }
                    pos += 8 + size + (size & 1);
                }
            }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip(name, null, null) { channels = channels, frequency = frequency };
            c.length = frequency > 0 ? lengthSamples / (float)frequency : 0f;
            return c;
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float volume = 1f;
        public float pitch = 1f;
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private double m_StartedAt;

        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (value != m_Clip) m_Playing = false;
                m_Clip = value;
            }
        }

        // Plays until Stop; a clip of known length that does not loop ends after that many seconds.
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Clip == null) return false;
                if (!loop && m_Clip.length > 0f && Time.s_Time - m_StartedAt >= m_Clip.length) m_Playing = false;
                return m_Playing;
            }
        }

        public void Play()
        {
            if (m_Clip == null) return;
            m_Playing = true;
            m_StartedAt = Time.s_Time;
        }

        public void Pause() { m_Playing = false; }
        public void Stop() { m_Playing = false; }

        private void OnEnable()
        {
            if (playOnAwake && m_Clip != null) Play();
        }

        private void OnDisable() { Stop(); }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        private readonly List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys)
        {
            if (keys != null) m_Keys.AddRange(keys);
            Sort();
        }

        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys.Clear();
                if (value != null) m_Keys.AddRange(value);
                Sort();
            }
        }

        public int length { get { return m_Keys.Count; } }

        private void Sort() { m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }

        public int AddKey(Keyframe key)
        {
            foreach (Keyframe k in m_Keys) if (k.time == key.time) return -1;
            m_Keys.Add(key);
            Sort();
            return m_Keys.IndexOf(key);
        }

        // Adds a key with smooth tangents: the slope between its neighbours.
        public int AddKey(float time, float value)
        {
            int i = AddKey(new Keyframe(time, value));
            if (i < 0) return i;
            if (i > 0 && i < m_Keys.Count - 1)
            {
                Keyframe p = m_Keys[i - 1], n = m_Keys[i + 1];
                float s = (n.value - p.value) / (n.time - p.time);
                m_Keys[i] = new Keyframe(time, value, s, s);
            }
            return i;
        }

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (n == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            int i = 0;
            while (i < n - 2 && time >= m_Keys[i + 1].time) i++;
            Keyframe a = m_Keys[i], b = m_Keys[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float s = (time - a.time) / dt;
            float s2 = s * s, s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float s = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, s), new Keyframe(timeEnd, valueEnd, s, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public string text { get { return Decode(m_Bytes); } }
        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
        public override string ToString() { return text; }

        internal static string Decode(byte[] b)
        {
            string s = Encoding.UTF8.GetString(b ?? new byte[0]);
            return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
        }
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1
    }

    public enum VideoAudioOutputMode
    {
        None = 0,
        AudioSource = 1,
        Direct = 2,
        APIOnly = 3
    }

    public class VideoClip : Object
    {
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public VideoSource source = VideoSource.VideoClip;
        public string url;
        public VideoClip clip;
        public VideoAudioOutputMode audioOutputMode = VideoAudioOutputMode.Direct;
        public bool playOnAwake = true;
        public bool isLooping;

        public event EventHandler prepareCompleted;

        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public Texture texture { get; private set; }

        // Preparation completes on the next frame.
        public void Prepare()
        {
            if (isPrepared) return;
            Runtime.OnNextFrame(() =>
            {
                if (m_Destroyed || isPrepared) return;
                isPrepared = true;
                texture = new Texture2D(1280, 720) { name = url ?? (clip != null ? clip.name : "") };
                prepareCompleted?.Invoke(this);
            });
        }

        public void Play()
        {
            isPlaying = true;
            if (!isPrepared) Prepare();
        }

        public void Pause() { isPlaying = false; }

        public void Stop()
        {
            isPlaying = false;
            isPrepared = false;
            texture = null;
        }
    }
}
