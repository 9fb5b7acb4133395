// Scene "MainScene": UIMain with its four local game buttons, the local and online scroll views, the
// BtnMenuItem prefab and the six local sprites, and the FirstStart consent panel.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class MainMenu
    {
        public static void Build()
        {
            Transform canvas = Scenes.Build.Canvas();
            var main = Scenes.Build.UI("UIMain", canvas, typeof(UIMain)).GetComponent<UIMain>();

            GameObject local = Scenes.Build.UI("LocalScrollView", main.transform, typeof(ScrollRect));
            Transform localContent = Scenes.Build.UI("Content", local.transform).transform;
            main.Btn_BecueTogether = LocalButton("Btn_BecueTogether", localContent, "一起来烧烤");
            main.Btn_SixCorn = LocalButton("Btn_SixCorn", localContent, "六角拼拼");
            main.Btn_SpinJum = LocalButton("Btn_SpinJum", localContent, "旋转球球");
            main.Btn_TurkeyHome = LocalButton("Btn_TurkeyHome", localContent, "土耳其方块");

            GameObject online = Scenes.Build.UI("OnlineScrollView", main.transform, typeof(ScrollRect));
            GameObject onlineContent = Scenes.Build.UI("Content", online.transform);
            local.GetComponent<ScrollRect>().content = (RectTransform)localContent;
            online.GetComponent<ScrollRect>().content = (RectTransform)onlineContent.transform;

            Scenes.Build.Set(main, "BtnMenuItem", MenuItemPrefab());
            Scenes.Build.Set(main, "OnlineScrollViewContent", onlineContent);
            Scenes.Build.Set(main, "OnlineScrollView", online);
            Scenes.Build.Set(main, "LocalScollViw", local);
            Scenes.Build.Set(main, "SpriteBubbleGo", Scenes.Build.Art("Menu/BubbleGo"));
            Scenes.Build.Set(main, "SpriteTurkey", Scenes.Build.Art("Menu/Turkey"));
            Scenes.Build.Set(main, "SpriteSixCon", Scenes.Build.Art("Menu/SixCorners"));
            Scenes.Build.Set(main, "SpriteJump", Scenes.Build.Art("Menu/Jump"));
            Scenes.Build.Set(main, "SpriteSpin", Scenes.Build.Art("Menu/Spin"));
            Scenes.Build.Set(main, "SpriteTother", Scenes.Build.Art("Menu/Together"));

            var consent = Scenes.Build.Image("FirstStart", canvas).gameObject.AddComponent<FirstStart>();
            Scenes.Build.Text("Title", consent.transform, "用户协议和隐私政策");
            consent.hasRead = Scenes.Build.UI("HasRead", consent.transform, typeof(Toggle)).GetComponent<Toggle>();
            Scenes.Build.Button("BtnStart", consent.transform, consent, "FirstStartGame");
            Scenes.Build.Button("BtnAgreement", consent.transform, consent, "yhxy");
            Scenes.Build.Button("BtnPrivacy", consent.transform, consent, "yszc");
        }

        static Button LocalButton(string name, Transform parent, string title)
        {
            Button button = Scenes.Build.Button(name, parent);
            Scenes.Build.Text("Name", button.transform, title);
            return button;
        }

        /// <summary>The BtnMenuItem prefab: Image, Button and BtnMenuItemSet with its child texts and images.</summary>
        static GameObject MenuItemPrefab()
        {
            return Resources.BuildAsset(() =>
            {
                Button button = Scenes.Build.Button("BtnMenuItem", null);
                var set = button.gameObject.AddComponent<BtnMenuItemSet>();
                Scenes.Build.Set(set, "Name", Scenes.Build.Text("Name", button.transform));
                Scenes.Build.Set(set, "State", Scenes.Build.Image("State", button.transform));
                Scenes.Build.Set(set, "Tag", Scenes.Build.Text("Tag", button.transform));
                Scenes.Build.Set(set, "Des", Scenes.Build.Text("Des", button.transform));
                Scenes.Build.Set(set, "Icon", Scenes.Build.Image("Icon", button.transform));
                Scenes.Build.Set(set, "States", new[] { Scenes.Build.Art("Menu/State0"), Scenes.Build.Art("Menu/StateNew"), Scenes.Build.Art("Menu/StateHot") });
                Scenes.Build.Set(set, "SpriteBackGround", new[] { Scenes.Build.Art("Menu/Back0"), Scenes.Build.Art("Menu/Back1"), Scenes.Build.Art("Menu/Back2"), Scenes.Build.Art("Menu/Back3") });
                return button.gameObject;
            });
        }
    }
}
