// Stand-in for the Unity engine: quality and render settings, which keep the values set on them.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int level { get; private set; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }
}
