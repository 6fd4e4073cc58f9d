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
    }

    public class Renderer : Component
    {
        [SerializeField] private Material[] m_SharedMaterials = new Material[0];
        [NonSerialized] private Material[] m_Instances;
        [NonSerialized] internal bool m_Visible;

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

        public Material material
        {
            get
            {
                if (m_SharedMaterials.Length == 0) m_SharedMaterials = new Material[] { new Material("Default-Material") };
                return Instance(0);
            }
            set { sharedMaterial = value; }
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
        public void SetPosition(int index, Vector3 position)
        {
            // Nothing is drawn, and nothing reads the points back.
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Shader : Object
    {
        private Shader(string name) { this.name = name; }
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, where Find returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader(name); }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            name = shader != null ? shader.name : "";
        }

        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        internal override Object CloneAsset() { return new Material(this); }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetTexture(string propertyName, Texture value) { m_Textures[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return m_Textures.TryGetValue(propertyName, out Texture t) ? t : null; }
        public void SetColor(string propertyName, Color value) { m_Colors[propertyName] = value; }
        public Color GetColor(string propertyName) { return m_Colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null) throw new ArgumentNullException("mat");
            m_Textures.Clear();
            m_Colors.Clear();
            foreach (var kv in mat.m_Textures) m_Textures[kv.Key] = kv.Value;
            foreach (var kv in mat.m_Colors) m_Colors[kv.Key] = kv.Value;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool LoadImage(byte[] data) { return LoadImage(data, false); }

        /// <summary>
        /// Only the width and height are read from a PNG or JPEG header and markNonReadable is
        /// ignored; no pixels are decoded, unlike Unity, which loads the image data into the
        /// texture.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (!ImageSize(data, out int w, out int h)) return false;
            width = w;
            height = h;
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

        public void ReadPixels(Rect source, int destX, int destY)
        {
            // The stand-in has no frame buffer, and nothing reads the pixels back.
        }

        /// <summary>
        /// Does nothing here; Unity uploads the texture's pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        private Sprite()
        {
        }

        /// <summary>
        /// The rect and pivot are ignored here, while Unity stores them on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite
            {
                name = texture != null ? texture.name : ""
            };
        }
    }

    public struct WebCamDevice
    {
        public string name { get; }
    }

    public class WebCamTexture : Texture
    {
        /// <summary>
        /// Settable and empty by default here, unlike Unity, where the list is read-only and names
        /// the cameras actually attached.
        /// </summary>
        public static WebCamDevice[] devices { get; set; } = new WebCamDevice[0];

        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            width = 16;
            height = 16;
        }

        public void Play()
        {
            // The texture takes exactly the requested size here, while Unity reports the
            // resolution the camera actually delivers, which can differ from the request.
            width = requestedWidth;
            height = requestedHeight;
        }

        public void Stop() { }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        internal AudioClip(string name, byte[] data, string ext)
        {
            this.name = name;
            // Only WAV data gets a length; OGG, MP3 and unreadable data leave it at 0, where Unity
            // reports the real duration.
            if (data != null && data.Length > 44 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF")
            {
                // WAV: walk the chunks for "fmt " (byte rate) and "data".
                int pos = 12;
                int byteRate = 0;
                while (pos + 8 <= data.Length)
                {
                    string id = Encoding.ASCII.GetString(data, pos, 4);
                    int size = BitConverter.ToInt32(data, pos + 4);
                    if (id == "fmt " && pos + 20 <= data.Length)
                    {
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
            AudioClip c = new AudioClip(name, null, null);
            c.length = frequency > 0 ? lengthSamples / (float)frequency : 0f;
            return c;
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        public bool loop;
        public float volume = 1f;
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

        public void Stop() { m_Playing = false; }

        private void OnEnable()
        {
            // Any assigned clip starts playing when the component is enabled; Unity does so only
            // when playOnAwake is set, which it is by default.
            if (m_Clip != null) Play();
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

        private void Sort() { m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }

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
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public string text { get { return Decode(m_Bytes); } }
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
        AudioSource = 1,
        Direct = 2
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public VideoSource source = VideoSource.VideoClip;
        public string url;
        public VideoAudioOutputMode audioOutputMode = VideoAudioOutputMode.Direct;

        public event EventHandler prepareCompleted;

        public bool isPrepared { get; private set; }
        public Texture texture { get; private set; }

        // Preparation completes on the next frame.
        public void Prepare()
        {
            if (isPrepared) return;
            Runtime.OnNextFrame(() =>
            {
                if (m_Destroyed || isPrepared) return;
                isPrepared = true;
                // The texture is always 1280 by 720 and named after the url; no video is opened,
                // while Unity sizes the texture from the actual video.
                texture = new Texture2D(1280, 720) { name = url ?? "" };
                prepareCompleted?.Invoke(this);
            });
        }

        public void Play()
        {
            // Playback never starts here; the call only prepares the player, unlike Unity, which
            // begins playing once preparation ends.
            if (!isPrepared) Prepare();
        }

        public void Pause() { }
    }
}
