// Stand-in for the Unity engine: 3D text, GUI text, trails and render textures,
// which keep the values set on them and do no drawing; the immediate-mode GUI draws nothing.
namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2 }

    public class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = Color.white;
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class GUIText : Behaviour
    {
        public string text;
    }

    public class TrailRenderer : Renderer { }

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
