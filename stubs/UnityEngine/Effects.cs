// Stand-in for the Unity engine: particle systems, trails and GUI text, which keep the values set on
// them (playing or not, colour, text) and draw nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] Color m_StartColor = Color.white;
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class TrailRenderer : Renderer { }

    public class GUIText : Behaviour
    {
        public string text;
    }
}
