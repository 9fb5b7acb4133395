// The launcher and the main menu: start, consent, the menu lists, entering a game, back and quit,
// and the config rules they rest on.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LauncherTests : EngineTest
    {
        /// <summary>
        /// Menu data with three smallIcon entries: two of type base, with sort 2 and 1, and one of
        /// type big. The ICON marker in the Grill entry is replaced by a file URI in the tests that
        /// use it.
        /// </summary>
        const string TwoGames = "{\"gameState\":\"on\",\"smallIcon\":["
            + "{\"id\":\"3\",\"name\":\"Six\",\"type\":\"base\",\"state\":\"1\",\"sort\":\"2\",\"tag\":\"puzzle\",\"des\":\"d3\",\"icon\":\"\"},"
            + "{\"id\":\"6\",\"name\":\"Grill\",\"type\":\"base\",\"state\":\"0\",\"sort\":\"1\",\"tag\":\"casual\",\"des\":\"d6\",\"icon\":\"ICON\"},"
            + "{\"id\":\"5\",\"name\":\"Big\",\"type\":\"big\",\"state\":\"0\",\"sort\":\"0\",\"tag\":\"\",\"des\":\"\",\"icon\":\"\"}],\"bigIcon\":[]}";

        [Fact]
        public void StartGoesToTheMenuOnlineAndToJumpGameOfflineOrShielded()
        {
            Load("Luncher");
            // One more frame after Load lets the launcher's own scene switch happen, so MainScene
            // is expected to be active before any banner.
            StandInEngine.Step();
            Assert.Equal("MainScene", ActiveScene);
            Assert.False(Logged("place=334"));
            // The banner for place 334 is expected only after two more seconds of frames, not in
            // the first frames.
            StandInEngine.Run(2f);
            Assert.True(Logged("ADS.ShowBanner place=334"));

            // Restart keeps the save folder and the settings file, so only the offline flag
            // differs from the first run.
            Restart();
            Application.offline = true;
            Load("Luncher");
            StandInEngine.Step();
            Assert.Equal("Luncher", ActiveScene);
            // Offline, the launcher tries JumpGame, which can't be loaded here, so the scene stays
            // Luncher and both the failure and the no-net event are logged.
            Assert.True(Logged("Scene 'JumpGame' couldn't be loaded"));
            Assert.True(Logged("GSA.EventEnd LunchNoNetEnterJumpGame"));

            Restart();
            Application.offline = false;
            // With shield on and the network up, the launcher logs the online JumpGame event
            // rather than the no-net one.
            Config("{ \"shield\": true }");
            Load("Luncher");
            StandInEngine.Step();
            Assert.Equal("Luncher", ActiveScene);
            Assert.True(Logged("GSA.EventEnd LunchEnterJumpGame"));
        }

        [Fact]
        public void ConsentNeedsTheToggleAndIsRemembered()
        {
            Load("MainScene");
            // Pressing start without ticking HasRead must show the toast and keep the consent
            // panel.
            Host.Player.Click("Canvas/FirstStart/BtnStart");
            Assert.True(Logged("ShowToast = 需要先同意用户协议和隐私政策"));
            Assert.True(Shown("Canvas/FirstStart"));

            Host.Player.Click("Canvas/FirstStart/HasRead");
            Host.Player.Click("Canvas/FirstStart/BtnStart");
            Assert.False(Shown("Canvas/FirstStart"));

            // Restart keeps the save folder, so the accepted consent is read back and the panel
            // stays hidden.
            Restart();
            Load("MainScene");
            Assert.False(Shown("Canvas/FirstStart"));
        }

        [Fact]
        public void TheOnlineMenuBuildsOneButtonPerBaseEntryInSortOrder()
        {
            // Writes a small file named icon.png into the test folder and puts its file URI in
            // place of ICON, so Grill's icon is read from disk; the size asserts below check what
            // was loaded.
            string png = Path.Combine(Folder, "icon.png");
            File.WriteAllBytes(png, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 64, 0, 0, 0, 32, 8, 6, 0, 0 });
            Menu(TwoGames.Replace("ICON", new System.Uri(png).AbsoluteUri));
            Load("MainScene");
            StandInEngine.Step();
            // A menu that parses shows only the online list.
            Assert.False(Shown("Canvas/UIMain/LocalScrollView"));
            var items = Find("Canvas/UIMain/OnlineScrollView/Content").GetComponentsInChildren<BtnMenuItemSet>();
            // Big is of type big and gets no button, and Grill (sort 1) comes before Six (sort 2).
            Assert.Equal(2, items.Length);
            Assert.Equal("Grill", items[0].transform.Find("Name").GetComponent<Text>().text);
            Assert.Equal("casual", items[0].transform.Find("Tag").GetComponent<Text>().text);
            Assert.Equal("d6", items[0].transform.Find("Des").GetComponent<Text>().text);
            // Six, the entry with state 1, is expected to show the StateNew sprite.
            Assert.Equal("StateNew", items[1].transform.Find("State").GetComponent<Image>().sprite.name);
            Assert.Equal("Back2", items[0].GetComponent<Image>().sprite.name);
            Sprite icon = items[0].transform.Find("Icon").GetComponent<Image>().sprite;
            Assert.Equal(64, icon.texture.width);
            Assert.Equal(32, icon.texture.height);
            // Six has an empty icon URL and keeps the local SixCorners sprite.
            Assert.Equal("SixCorners", items[1].transform.Find("Icon").GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void AFailedIconDownloadFallsBackToTheLocalSprite()
        {
            // The URI names a file that is never written, so the download fails and Grill is
            // expected to show the Together sprite.
            Menu(TwoGames.Replace("ICON", new System.Uri(Path.Combine(Folder, "missing.png")).AbsoluteUri));
            Load("MainScene");
            StandInEngine.Step();
            var grill = Find("Canvas/UIMain/OnlineScrollView/Content").GetComponentsInChildren<BtnMenuItemSet>()[0];
            Assert.Equal("Together", grill.transform.Find("Icon").GetComponent<Image>().sprite.name);
        }

        /// <summary>
        /// The cases are null, run offline; an empty menu; a gameState other than plain on; and a
        /// menu with no icon lists.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("{\"gameState\":\"on,off\",\"smallIcon\":[],\"bigIcon\":[]}")]
        [InlineData("{\"gameState\":\"on\"}")]
        public void TheLocalListShowsOfflineOrWhenTheMenuIsEmptyOffOrBroken(string menu)
        {
            if (menu == null) Application.offline = true; else Menu(menu);
            Load("MainScene");
            Assert.True(Shown("Canvas/UIMain/LocalScrollView/Content/Btn_SixCorn"));
            Assert.False(Shown("Canvas/UIMain/OnlineScrollView"));
        }

        [Fact]
        public void EnteringAGameGoesThroughTheLoadingScreenAndLogsTheEvents()
        {
            // Uses the settings the host ships, whose menu is expected to put BecueTogether at
            // clone index 1.
            DefaultConfig();
            Load("MainScene");
            Host.Player.Click("Canvas/UIMain/OnlineScrollView/Content/BtnMenuItem(Clone)[1]");
            Assert.Equal("LoadingScreen", ActiveScene);
            // Both events are logged at the click, before the loading screen hands over.
            Assert.True(Logged("GSA.Event BecueTogetherGameScene"));
            Assert.True(Logged("GSA.LevelStart TogetherGameLevel"));
            // One second of frames lets the loading screen finish.
            StandInEngine.Run(1f);
            Assert.Equal("BecueTogetherGameScene", ActiveScene);
        }

        [Fact]
        public void EscapeQuitsFromTheMenuAndInBecueTogetherReturnsToItWhenAdsAreOpen()
        {
            Load("MainScene");
            // Escape in the menu asks the player to quit.
            Host.Player.Key(KeyCode.Escape);
            Assert.True(StandInEngine.QuitRequested);

            Restart();
            // With the constructor's settings (shield off), escape in BecueTogether goes back to
            // the menu.
            Load("BecueTogetherGameScene");
            Host.Player.Key(KeyCode.Escape);
            Assert.Equal("MainScene", ActiveScene);

            Restart();
            // With shield on, the same key quits instead.
            Config("{ \"shield\": true }");
            TJCfg.WaitForData(() => { });
            Load("BecueTogetherGameScene");
            Host.Player.Key(KeyCode.Escape);
            Assert.True(StandInEngine.QuitRequested);
        }

        /// <summary>
        /// Field names match the online param keys a and b that GetOnlineParam fills.
        /// </summary>
        class Params { public string a; public string b; }

        [Fact]
        public void OnlineParamsKeepTheLastRepeatedKeyAndFallBackOnABadItem()
        {
            // Key a appears twice, and the later value 3 wins.
            TJCfg.onlineParam = "[{\"key\":\"a\",\"value\":\"1\"},{\"key\":\"b\",\"value\":\"2\"},{\"key\":\"a\",\"value\":\"3\"}]";
            Params p = TJCfg.GetOnlineParam<Params>();
            Assert.Equal("3", p.a);
            Assert.Equal("2", p.b);

            // The second item has no key, so a is expected to stay null and an exception to be
            // logged rather than thrown.
            TJCfg.onlineParam = "[{\"key\":\"a\",\"value\":\"1\"},{\"value\":\"2\"}]";
            Assert.Null(TJCfg.GetOnlineParam<Params>().a);
            Assert.Contains(Logs, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void ModulesAreOnUnlessExactlyOff()
        {
            // Only the exact lowercase off turns a module off: OFF leaves wugan on, and a name
            // with no module counts as on too.
            TJCfg.SetModuleState("hutui", "off");
            TJCfg.SetModuleState("wugan", "OFF");
            Assert.False(TJCfg.GetModuleState(TJCfg.ModuleType.hutui));
            Assert.True(TJCfg.GetModuleState(TJCfg.ModuleType.wugan));
            Assert.True(TJCfg.GetModuleState("unknown"));
        }

        [Fact]
        public void AdsNeedAnAdTagAndPayNeedsTheHuaweiChannel()
        {
            // The constructor's settings have channel test and no ad setting, so both checks are
            // false.
            Assert.False(TJCfgHelp.TJCfgCanShowAD());
            Assert.False(TJCfgHelp.TJCfgCanShowPay());
            // Rewriting the settings file is enough, because the pay check reads the channel again
            // and allows huawei.
            Config("{ \"channel\": \"huawei\" }");
            Assert.True(TJCfgHelp.TJCfgCanShowPay());
        }

        [Fact]
        public void MenuItemSpritesFallBackToTheFirstPastTheEnd()
        {
            Load("MainScene");
            // Reads UIMain's non-public BtnMenuItem prefab by reflection and makes a loose copy,
            // so SetState and SetBackGroundImage can be called directly.
            var item = Object.Instantiate((GameObject)typeof(UIMain).GetField("BtnMenuItem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(Object.FindObjectOfType<UIMain>())).GetComponent<BtnMenuItemSet>();
            Image state = item.transform.Find("State").GetComponent<Image>();
            // The State image starts disabled, so the asserts can see whether SetState turns it
            // on.
            state.enabled = false;
            // Index 5 gives the State0 sprite and leaves the image disabled, while index 2 enables
            // it.
            item.SetState(5);
            Assert.Equal("State0", state.sprite.name);
            Assert.False(state.enabled);
            item.SetState(2);
            Assert.True(state.enabled);
            // Background index 4 is expected to give Back0.
            item.SetBackGroundImage(4);
            Assert.Equal("Back0", item.GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void PurchaseCallbacksKeyedByEitherDevKitReachTheSameEvent()
        {
            var param = new TJIap.Param();
            var got = new List<string>();
            // The two keys come from different DevKit namespaces but share the member name 发放奖励.
            param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () => got.Add("velmenex"));
            param.cbi.Add(TJ.DevKit.EventType.发放奖励, () => got.Add("tj"));
            // The store answer is replaced with one that reports a reward at once, and Dispose
            // puts the real answer back.
            TJ.IAP.Api.Answer = p => p.cbi.Run(TJ.EventType.Reward);
            TJIap.Purchase(param);
            // Both callbacks run, in the order they were added.
            Assert.Equal(new[] { "velmenex", "tj" }, got);
        }
    }
}
