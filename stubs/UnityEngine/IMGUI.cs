// Stand-in for Unity's immediate-mode GUI types (GUIContent, GUIStyle, Event, GUILayoutUtility).
// The stand-in engine runs no GUI passes: these keep their values and draw nothing.
namespace UnityEngine
{
    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, Used }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyle
    {
        public string name;
        public GUIStyle(string name) { this.name = name; }
        public static implicit operator GUIStyle(string name) { return new GUIStyle(name); }
        public void Draw(Rect position, string text, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { }
        public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { }
    }

    public class Event
    {
        /// <summary>
        /// Never null in this stub, which starts it as a Layout event, whereas Unity's
        /// Event.current is null outside GUI event handling.
        /// </summary>
        public static Event current { get; set; } = new Event { type = EventType.Layout };
        public EventType type;
        public Vector2 mousePosition;
        public int clickCount;
        public void Use() { type = EventType.Used; }
    }

    public static class GUILayoutUtility
    {
        /// <summary>
        /// This stub always returns a zero-size rect at the origin, unlike Unity, which reserves
        /// and returns a layout rect sized for the content.
        /// </summary>
        public static Rect GetRect(GUIContent content, GUIStyle style) { return new Rect(0, 0, 0, 0); }
    }
}
