// Stand-in for what Unity renders: renderers, materials, shaders, textures, cameras and the old
// GUITexture/GUIText. They keep what the code sets and reads (colour, shader, enabled, pixel inset)
// and draw nothing; the camera does the real projection math.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        internal Shader() { }
        /// <summary>
        /// This always gives a new Shader named as asked, even for a name that matches no shader,
        /// unlike Unity, which returns null then.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object
    {
        public int width = 1, height = 1;
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        Color32[] pixels = new Color32[1];

        internal Texture2D() { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height;
            pixels = new Color32[width * height];
        }

        /// <summary>Nothing is drawn here, so what is read from the screen is blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>A real PNG of the texture's pixels (8-bit RGBA).</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new System.IO.MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) { var p = pixels[y * width + x]; raw.Write(new[] { p.r, p.g, p.b, p.a }, 0, 4); }
            }
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new System.IO.MemoryStream();
            WriteInt(header, width); WriteInt(header, height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            var z = new System.IO.MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(System.IO.Stream s, int v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

        static void Chunk(System.IO.Stream s, string type, byte[] data)
        {
            WriteInt(s, data.Length);
            var body = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
            data.CopyTo(body, 4);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(s, (int)~crc);
        }
    }

    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        internal Material() { name = "Default-Material"; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source)
        {
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            name = source.name;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }

        public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : Color.white;
        public void SetColor(string property, Color value) => colors[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out var f) ? f : 0;
        public void SetFloat(string property, float value) => floats[property] = value;
    }

    public class Renderer : Component
    {
        internal bool isEnabled = true;
        Material shared;
        bool owned;

        public bool enabled { get => isEnabled; set => isEnabled = value; }
        /// <summary>
        /// Visible here means only enabled and active, with no camera or culling involved. Unity
        /// counts a renderer as visible only when some camera sees it.
        /// </summary>
        public bool isVisible => isEnabled && gameObject.activeInHierarchy;

        /// <summary>The renderer's own copy of its material, made on first use, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!owned)
                {
                    shared = shared == null ? new Material() : new Material(shared) { name = shared.name + " (Instance)" };
                    owned = true;
                }
                return shared;
            }
            set { shared = value; owned = false; }
        }
        public Material sharedMaterial { get => shared; set { shared = value; owned = false; } }
        public Material[] sharedMaterials
        {
            get => extra == null ? new[] { shared } : new[] { shared }.Concat(extra).ToArray();
            set { shared = value.FirstOrDefault(); extra = value.Skip(1).ToArray(); owned = false; }
        }
        public Material[] materials { get => new[] { material }.Concat(extra ?? new Material[0]).ToArray(); set => sharedMaterials = value; }
        internal Material[] extra;
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5;
        public float startWidth;
        public void Clear() { }
    }

    public class GUIElement : Behaviour { }

    public class GUITexture : GUIElement
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
        public Texture texture;
    }

    public class GUIText : GUIElement
    {
        public string text = "";
        public int fontSize;
        public Color color = Color.white;
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        public bool orthographic;
        public float orthographicSize = 5;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public float depth;
        public int cullingMask = -1;
        public float[] layerCullDistances = new float[32];
        public Rect rect = new Rect(0, 0, 1, 1);
        /// <summary>
        /// The projection methods below never read this matrix; they use fieldOfView,
        /// orthographicSize and the screen aspect. In Unity, a projection matrix that has been set
        /// overrides those.
        /// </summary>
        public Matrix4x4 projectionMatrix;

        public static Camera main =>
            Engine.SceneComponents().OfType<Camera>().FirstOrDefault(c => c.isEnabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera");
        /// <summary>
        /// This is always the main camera here, unlike Unity, where it is the camera rendering at
        /// that moment and null at other times.
        /// </summary>
        public static Camera current => main;
        public static Camera[] allCameras =>
            Engine.SceneComponents().OfType<Camera>().Where(c => c.isEnabled && c.gameObject.activeInHierarchy).ToArray();

        public float aspect => (float)pixelWidth / pixelHeight;
        /// <summary>
        /// Width and height are the whole screen whatever rect says, unlike Unity, which scales
        /// them by the camera's viewport rect.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public void ResetProjectionMatrix() { }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float halfH = orthographic ? orthographicSize : Math.Max(local.z, 1e-6f) * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float halfW = halfH * aspect;
            return new Vector3(0.5f + local.x / halfW / 2, 0.5f + local.y / halfH / 2, local.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
    }

    public struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };

        public float this[int row, int column]
        {
            get => System.Runtime.CompilerServices.Unsafe.Add(ref m00, row * 4 + column);
            set => System.Runtime.CompilerServices.Unsafe.Add(ref m00, row * 4 + column) = value;
        }

        public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(
            m00 * p.x + m01 * p.y + m02 * p.z + m03,
            m10 * p.x + m11 * p.y + m12 * p.z + m13,
            m20 * p.x + m21 * p.y + m22 * p.z + m23);

        public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar) => new Matrix4x4
        {
            m00 = 2 / (right - left), m03 = -(right + left) / (right - left),
            m11 = 2 / (top - bottom), m13 = -(top + bottom) / (top - bottom),
            m22 = -2 / (zFar - zNear), m23 = -(zFar + zNear) / (zFar - zNear), m33 = 1
        };
    }

    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        /// <summary>The clip last asked for with Play or CrossFade.</summary>
        public string playing { get; private set; }
        public string[] clips = new string[0];

        /// <summary>
        /// This stays true until Stop, however long the clip would run, unlike Unity, where a clip
        /// that does not loop ends by itself.
        /// </summary>
        public bool isPlaying => playing != null;
        public bool Play() => Play(clips.FirstOrDefault());
        public bool Play(string animation)
        {
            playing = animation;
            return animation != null;
        }
        public void CrossFade(string animation) => playing = animation;
        public void CrossFade(string animation, float fadeLength) => playing = animation;
        public void Stop() => playing = null;
        public System.Collections.IEnumerator GetEnumerator() => clips.GetEnumerator();
    }

    /// <summary>Blank assets for paths that have no file: art and sound are never loaded here.</summary>
    internal static class Placeholder
    {
        internal static Object Make(string path, Type type)
        {
            // An untyped load can only be told by its folder: sound lives under Audio/.
            if (type == null && path.StartsWith("Audio/")) type = typeof(AudioClip);
            if (type == null || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
            var o = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
            o.name = path;
            return o;
        }
    }
}

namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite() { }
        public Texture2D texture { get; internal set; }
        /// <summary>
        /// This is always a 1 by 1 rectangle at the origin, unlike Unity, which gives the sprite's
        /// rectangle in its texture's pixels.
        /// </summary>
        public Rect rect => new Rect(0, 0, 1, 1);
    }
}
