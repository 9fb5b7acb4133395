// Stand-in for the Unity engine: 3D text, trails, particles, legacy Animation and render textures,
// which keep the values set on them and do no drawing; the immediate-mode GUI draws nothing.
namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = Color.white;
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class TrailRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] bool m_Playing;
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public bool isPlaying { get { return m_Playing; } }
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
    }

    /// <summary>Legacy animation: remembers the clip played, its wrap mode and whether it plays.</summary>
    public class Animation : Behaviour
    {
        [SerializeField] string m_Clip = "";
        [SerializeField] bool m_Playing;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get { return m_Playing; } }
        public bool Play() { m_Playing = true; return true; }
        public bool Play(string animation) { m_Clip = animation; m_Playing = true; return true; }
        public bool IsPlaying(string name) { return m_Playing && m_Clip == name; }
        public void Stop() { m_Playing = false; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public static class GUI
    {
        public static string TextField(Rect position, string text) { return text; }
    }
}
