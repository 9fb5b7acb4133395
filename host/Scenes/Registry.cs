// Registers every scene builder under its scene name (the build order) and the prefab builders.
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
    public static class Registry
    {
        public static void RegisterAll()
        {
            SceneManager.RegisterBuilder("Luncher", Launcher.Build);
            SceneManager.RegisterBuilder("MainScene", MainMenu.Build);
            SceneManager.RegisterBuilder("LoadingScreen", Loading.Build);
            SceneManager.RegisterBuilder("BecueTogetherGameScene", BecueTogetherScene.Build);
            SceneManager.RegisterBuilder("SixCornersGameScene", SixCorners.Build);
            SixCornersPrefabs.Register();
            SceneManager.RegisterBuilder("SpinJumpChooseScene", SpinJumpScenes.Choose);
            SceneManager.RegisterBuilder("SpinJumGameScene", SpinJumpScenes.Game);
            UnityEngine.Resources.RegisterPrefab("SpinJumpSkins/skin", SpinJumpScenes.Skin);
            TurkeyScenes.Register();
            SceneManager.RegisterBuilder("BuggleGoScene", BubbleGoScene.Build);
            BubbleGoPrefabs.Register();
        }
    }
}
