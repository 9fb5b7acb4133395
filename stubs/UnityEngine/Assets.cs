// Stand-in for the Unity engine: art and sound assets (blank: they keep their size and name only),
// renderers, camera, audio and animation, which keep the values set on them and do no work.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Takes the size from a PNG (or JPEG) header; true when the data is an image.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = ReadBigEndian(data, 16); height = ReadBigEndian(data, 20);
                return true;
            }
            for (int i = 2; i + 9 < data.Length && data[0] == 0xFF && data[1] == 0xD8;)
            {
                if (data[i] != 0xFF) return false;
                int marker = data[i + 1], length = data[i + 2] << 8 | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    height = data[i + 5] << 8 | data[i + 6]; width = data[i + 7] << 8 | data[i + 8];
                    return true;
                }
                i += 2 + length;
            }
            return false;
        }
        static int ReadBigEndian(byte[] d, int at) { return d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3]; }
        public void Apply() { }
        /// <summary>
        /// Copies nothing; Unity reads screen pixels into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        /// <summary>
        /// Returns an empty array; Unity returns the texture encoded as PNG.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }
    }

    public class AudioClip : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader of that name, where Unity returns null when no shader has the
        /// name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int globalMaximumLOD { get; set; } = int.MaxValue;
    }
    public class Material : Object
    {
        public Material() { }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetColor(string name, Color value) { values[name] = value; if (name == "_Color") color = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
    }
    public class Font : Object
    {
        public void RequestCharactersInTexture(string characters) { }
    }
    public class Mesh : Object { public Bounds bounds { get; set; } }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();
    }
    public class MeshRenderer : Renderer { }
    /// <summary>
    /// mesh and sharedMesh are one object here; Unity's mesh getter gives an instance copy of the
    /// shared mesh.
    /// </summary>
    public class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }


    /// <summary>A simple screen/world mapping: orthographic, centred on the camera, with orthographicSize.</summary>
    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefaultMain(); } }
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }
        public void Render() { }

        /// <summary>
        /// Ignores the camera's rotation and perspective, which Unity's mapping applies.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float unit = Screen.height / (2f * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3((s.x - Screen.width / 2f) / unit + c.x, (s.y - Screen.height / 2f) / unit + c.y, s.z + c.z);
        }
    }

    static class CameraLookup
    {
        internal static Camera FirstOrDefaultMain(this Camera[] cameras)
        {
            foreach (var c in cameras) if (c.enabled && c.CompareTag("MainCamera")) return c;
            return null;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Stays true until Stop, as no time passes; in Unity it turns false when a non-looping
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }
}
