// Scene "BuggleGoScene": the camera and event system, the canvas with ViewRoot (the parent of the
// views) and InitView (the loading screen that brings in "BubbleGo/RM" and opens StartView), the
// bead wheel's mirror (AnotherBeadWheel, AnotherCamera), the ad helpers (WatchAdReward,
// BannerControl), the SDK scripts (TJAPP, TJGame, LORMEMEX) and the inactive "tjsdk" object.
using System.Linq;
using BubbleGo;
using UnityEngine;
using UnityEngine.UI;
using B = Host.Scenes.Build;

namespace Host.Scenes
{
    public static class BubbleGoScene
    {
        public static void Build()
        {
            Transform canvas = B.Canvas();
            canvas.localScale = Vector3.one / ViewRoot.WorldScale;
            B.UI("ViewRoot", canvas, typeof(ViewRoot));
            var init = B.UI("InitView", canvas, typeof(InitView)).GetComponent<InitView>();
            init.tjsdk = B.Object("tjsdk", null);
            init.tjsdk.SetActive(false);
            init.bg = B.UI("bg", init.transform);
            init.bg.SetActive(false);
            init.content = B.UI("content", init.transform).transform;
            init.progressSlider = B.UI("progress", init.transform, typeof(Slider)).GetComponent<Slider>();
            init.progressText = B.Text("progressText", init.transform);
            init.leftClouds = new RectTransform[0];
            init.rightClouds = new RectTransform[0];
            init.BeadSprites = Enumerable.Range(1, 6).Select(i => B.Art("hlddd/day/bubble_" + i)).ToArray();
            init.beadPrefab = BubbleGoPrefabs.Asset(() => B.Image("Bead", null).gameObject);
            init.beadContent = B.UI("beadContent", init.transform).GetComponent<RectTransform>();
            var reward = B.UI("WatchAdReward", canvas, typeof(WatchAdReward)).GetComponent<WatchAdReward>();
            reward.WatchAdRewardPanel = B.UI("Panel", reward.transform);
            reward.GetRewardBtn = B.Button("GetReward", reward.transform, reward, "GetReward").gameObject;
            var banner = B.UI("BannerControl", canvas, typeof(BannerControl)).GetComponent<BannerControl>();
            banner.BannerCloseBtn = B.Button("Close", banner.transform, banner, "CloseBanner").gameObject;
            B.UI("AnotherBeadWheel", null, typeof(AnotherBeadWheel));
            B.Object("AnotherCamera", null, typeof(Camera), typeof(AnotherCamera));
            B.Object("TJ", null, typeof(TJAPP), typeof(TJGame), typeof(LORMEMEX));
        }
    }
}
