// Scene "Luncher" (the first): an object with Luncher. Scene "LoadingScreen": LoadingScreen.
using UnityEngine;

namespace Host.Scenes
{
    public static class Launcher
    {
        public static void Build() { Scenes.Build.Object("Luncher", null, typeof(Luncher)); }
    }

    public static class Loading
    {
        public static void Build()
        {
            var canvas = Scenes.Build.Canvas();
            Scenes.Build.UI("LoadingScreen", canvas, typeof(LoadingScreen));
        }
    }
}
