// BecueTogether: entering from the menu, throwing knives at the plates, stages and the boss, the
// unlocked skin, game over with the Finish screen, restart and home, the knife shop and settings,
// and the hit, level-data and saving rules they rest on.
using System.Linq;
using BecueTogether;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BecueTogetherTests : EngineTest
    {
        const string Scene = "BecueTogetherGameScene";

        /// <summary>Loads the game, lets the title open, and starts with the first throw at a free angle.</summary>
        void Start()
        {
            Load(Scene);
            StandInEngine.Run(0.5f);
            StopAtFreeAngle();
            Host.Player.Click("MainCanvas/Title/BtnStart");
            // Score then reads 1, counting that first throw.
            StandInEngine.Run(0.3f);
        }

        /// <summary>Stops the plate at the first angle that the game's own hit check finds free.</summary>
        static float StopAtFreeAngle()
        {
            Transform plate = GameCtrl.CurrentCircle.transform;
            plate.DOKill();
            // Tries 0, 10, …, 350 in turn, and each try turns the plate before CheckHitPos(20) is
            // asked. The plate is left at the first angle that passes, and First throws if none of
            // the 36 does.
            float z = Enumerable.Range(0, 36).Select(i => i * 10f).First(a => { plate.SetEulerAnglesZ(a); return GameCtrl.CurrentCircle.CheckHitPos(20); });
            plate.SetEulerAnglesZ(z);
            return z;
        }

        /// <summary>Stops the plate at an angle (a free one by default) and throws.</summary>
        static void Throw(float? angle = null)
        {
            float z = StopAtFreeAngle();
            // The free search always runs, which also stops the plate; a given angle then replaces
            // the one found, so two Throw(z) calls with one z put both knives at the same spot.
            GameCtrl.CurrentCircle.transform.SetEulerAnglesZ(angle ?? z);
            Host.Player.Click("MainCanvas/Game/Shoot");
            StandInEngine.Run(0.3f);
        }

        /// <summary>
        /// Counts every Image under the HUD's knife group, including one on the group itself, to
        /// compare with KnifeCount.
        /// </summary>
        static int KnivesShown { get { return Find("MainCanvas/Game/UIKnifeGroup").GetComponentsInChildren<Image>().Length; } }

        [Fact]
        public void TheLocalMenuButtonEntersTheGameAtItsTitle()
        {
            Load("MainScene");
            // The menu is loaded once to set the offline flag, then loaded again after Restart
            // before its BecueTogether button is clicked.
            Application.offline = true;
            Restart();
            Load("MainScene");
            Host.Player.Click("Canvas/UIMain/LocalScrollView/Content/Btn_BecueTogether");
            Assert.Equal(Scene, ActiveScene);
            Assert.True(Shown("MainCanvas/Title/BtnStart"));
        }

        [Fact]
        public void AKnifeSticksAndTheHudCountGoesDownAndATomatoGivesGold()
        {
            Start();
            Assert.Equal(1, GameManager.Score);
            int left = GameCtrl.KnifeCount;
            Assert.Equal(left, KnivesShown);

            // Hiding the plate's own tomatoes leaves the added one as the only tomato. At local
            // angle -z on a plate turned to z, its world angle is z + (-z) = 0, where this test
            // expects the throw at z to reach it.
            foreach (var t in GameCtrl.CurrentCircle.TomatoList) t.gameObject.SetActive(false);
            var tomato = Object.Instantiate(GameCtrl.instance.Pref_Tomato, GameCtrl.CurrentCircle.transform);
            GameCtrl.CurrentCircle.TomatoList.Add(tomato);
            float z = StopAtFreeAngle();
            tomato.transform.localEulerAngles = new Vector3(0, 0, -z);
            int gold = GameManager.Gold;
            Throw(z);
            Assert.Equal(2, GameManager.Score);
            Assert.Equal(left - 1, GameCtrl.KnifeCount);
            Assert.Equal(left - 1, KnivesShown);
            // The tomato adds one gold, so if gold was 5 before, the Gold text must now read 6.
            Assert.Equal(gold + 1, GameManager.Gold);
            Assert.Equal((gold + 1).ToString(), Find("MainCanvas/Game/Gold").GetComponent<Text>().text);
        }

        [Fact]
        public void UsingUpThePlatesKnivesAdvancesAndTheFifthPlateIsTheBoss()
        {
            Start();
            for (int plate = 1; plate <= 4; plate++)
            {
                Assert.Equal(plate, GameManager.CurrentLv);
                Assert.False(GameCtrl.Bo_Boss);
                while (GameCtrl.KnifeCount > 0) Throw();
                // Each of the first four plates is cleared by throwing until KnifeCount is 0; the
                // fourth gets 2.5 s instead of 1 s before the boss plate is checked.
                StandInEngine.Run(plate == 4 ? 2.5f : 1f);
            }
            Assert.Equal(5, GameManager.CurrentLv);
            Assert.True(GameCtrl.Bo_Boss);
            Assert.True(Shown("MainCanvas/Game/BossProgress"));
            while (GameCtrl.KnifeCount > 0) Throw(180);
            StandInEngine.Run(3f);
            // Beating the boss moves to stage 2 and starts again at level 1.
            Assert.Equal(2, GameManager.CurrentStage);
            Assert.Equal(1, GameManager.CurrentLv);
        }

        [Fact]
        public void TheSecondStagesBossUnlocksAKnifeSkinAfterATap()
        {
            Start();
            // The knife in hand is removed and the game is set to stage 2, level 4, so the plate
            // built next is a boss plate; the level-table test likewise expects Bo_Boss after
            // level 4.
            Object.Destroy(GameCtrl.CurrentKnife.gameObject);
            GameManager.CurrentStage = 2;
            GameManager.CurrentLv = 4;
            GameCtrl.instance.CreatCircle();
            StandInEngine.Run(0.5f);
            while (GameCtrl.KnifeCount > 0) Throw(180);
            StandInEngine.Run(3f);
            // The skin key is saved as soon as the boss falls, but the stage moves from 2 to 3
            // only after a tap at screen point (360, 640).
            Assert.True(BelviniaBecueTogetherHelp.HasKey("Knife1"));
            Assert.Equal(2, GameManager.CurrentStage);
            Host.Player.Tap(360, 640);
            StandInEngine.Run(1f);
            Assert.Equal(3, GameManager.CurrentStage);
        }

        [Fact]
        public void HittingAStuckKnifeEndsTheRunWithTheFinishScreenAndRecord()
        {
            Start();
            // Two throws at one angle: the second meets the knife the first left there, which ends
            // the run and logs an ad call.
            float z = StopAtFreeAngle();
            Throw(z);
            Throw(z);
            Assert.False(GameCtrl.Bo_GameStart);
            Assert.True(Logged("ADS.ShowNormal"));
            StandInEngine.Run(1f);
            // After 1 s the Finish screen shows score 2, and the saved record is 2 as well.
            Assert.True(Shown("MainCanvas/Finish/Finish/Top/Score"));
            Assert.Equal("2", Find("MainCanvas/Finish/Finish/Top/Score").GetComponent<Text>().text);
            Assert.Equal("分数 2", Find("MainCanvas/Finish/Finish/Top/RecordScore").GetComponent<Text>().text);
            Assert.Equal(2, PlayerPrefs.GetInt("BecueTogetherRecordScore"));
        }

        [Fact]
        public void RestartHomeAndBackToTheMenuLeaveTheFinishScreen()
        {
            Start();
            // The argument is read before Throw searches for a free angle. The plate therefore
            // returns to where Start's knife went in, and this throw ends the run.
            Throw(GameCtrl.CurrentCircle.transform.eulerAngles.z);
            StandInEngine.Run(1f);
            Host.Player.Click("MainCanvas/Finish/Finish/Bottom/BtnRestart");
            StandInEngine.Run(1f);
            Assert.Equal(BecueTogether.SceneManager.SceneName.Game, BecueTogether.SceneManager.CurrentScene);
            Assert.True(GameCtrl.Bo_GameStart);
            // A restart makes no opening throw, so Score is 0 here rather than 1 as after Start.
            Assert.Equal(0, GameManager.Score);

            // Two throws at the current angle end this run, as in the record test, so that Home
            // can be reached from the Finish screen.
            Throw(GameCtrl.CurrentCircle.transform.eulerAngles.z);
            Throw(GameCtrl.CurrentCircle.transform.eulerAngles.z);
            StandInEngine.Run(1f);
            Host.Player.Click("MainCanvas/Finish/Finish/Bottom/BtnHome");
            StandInEngine.Run(1f);
            Assert.Equal(BecueTogether.SceneManager.SceneName.Title, BecueTogether.SceneManager.CurrentScene);

            // As in Start, the plate is stopped at a free angle before BtnStart is clicked.
            StopAtFreeAngle();
            Host.Player.Click("MainCanvas/Title/BtnStart");
            StandInEngine.Run(0.3f);
            Throw(GameCtrl.CurrentCircle.transform.eulerAngles.z);
            StandInEngine.Run(1f);
            // The change to MainScene is asserted right after the click, with no run of the clock.
            Host.Player.Click("MainCanvas/Finish/Finish/Bottom/Btn_BackGameMain");
            Assert.Equal("MainScene", ActiveScene);
        }

        [Fact]
        public void TheShopPagesSellsAKnifeFor300GoldAndTheChosenSkinIsThrown()
        {
            Load(Scene);
            StandInEngine.Run(0.5f);
            Host.Player.Click("MainCanvas/Title/BtnKnifeShop");
            StandInEngine.Run(0.5f);
            const string list = "MainCanvas/KnifeShop/KnifeCollection";

            // 100 gold is short of the 300 price.
            GameManager.Gold = 100;
            // The later -720 drag landing on page 1 shows one page is 720 wide. This drag of -4500
            // is 6.25 widths and is expected to land on page 6.
            Host.Player.Drag(list, -4500f, 0f);
            StandInEngine.Run(0.5f);
            Assert.Equal(6, KnifeShopScene.CurrentPage);
            Host.Player.Click("MainCanvas/KnifeShop/Btn_BuyKnife");
            // A failed buy shows a TomatoTip clone and neither saves the knife nor selects it.
            Assert.NotNull(Find("MainCanvas/KnifeShop/TomatoTip(Clone)"));
            Assert.False(BelviniaBecueTogetherHelp.HasKey("Knife6"));
            Assert.Equal(0, GameManager.KnifeID);

            GameManager.Gold = 350;
            Host.Player.Click("MainCanvas/KnifeShop/Btn_BuyKnife");
            Assert.True(BelviniaBecueTogetherHelp.HasKey("Knife6"));
            // 350 - 300 leaves 50, and the bought knife 6 becomes the chosen one.
            Assert.Equal(50, GameManager.Gold);
            Assert.Equal(6, GameManager.KnifeID);

            Host.Player.Drag(list, 4500f, 0f);
            StandInEngine.Run(0.5f);
            // Paging back to page 0 selects its knife 0, and page 1 holds an unowned knife so 0
            // stays. A further -3600 (five pages, to page 6) selects 6 again.
            Assert.Equal(0, GameManager.KnifeID);
            Host.Player.Drag(list, -720f, 0f);
            StandInEngine.Run(0.5f);
            Assert.Equal(1, KnifeShopScene.CurrentPage);
            Assert.Equal(0, GameManager.KnifeID);
            Host.Player.Drag(list, -3600f, 0f);
            StandInEngine.Run(0.5f);
            Assert.Equal(6, GameManager.KnifeID);

            Host.Player.Click("MainCanvas/KnifeShop/BtnClose");
            StandInEngine.Run(0.5f);
            StopAtFreeAngle();
            Host.Player.Click("MainCanvas/Title/BtnStart");
            StandInEngine.Run(0.3f);
            Throw();
            // The thrown knife, last in the plate's list, carries the knife-006 sprite of the
            // chosen skin.
            Assert.Same(SpriteManager.Load("KnifeSkin/knife-006.png"), GameCtrl.CurrentCircle.KnifeList.Last().KnifeImg.sprite);
        }

        [Fact]
        public void ScreenShakeAndSoundSwitchesPersistAcrossRuns()
        {
            Load(Scene);
            StandInEngine.Run(0.5f);
            Host.Player.Click("MainCanvas/Title/BtnSetting");
            StandInEngine.Run(0.5f);
            Host.Player.Click("MainCanvas/Setting/BtnScreenShake");
            Host.Player.Click("MainCanvas/Setting/BtnSound");
            // One click on each switch turns it off.
            Assert.True(Shown("MainCanvas/Setting/BtnSound/SoundOff"));

            Restart();
            Load(Scene);
            StandInEngine.Run(0.5f);
            Assert.False(SettingScene.Bo_ScreenShake);
            // Only the sound button was clicked, yet both the sound and music switches load off
            // after the restart.
            Assert.False(AudioManager.SoundSwitch);
            Assert.False(AudioManager.MusicSwitch);
            Host.Player.Click("MainCanvas/Title/BtnSetting");
            StandInEngine.Run(0.5f);
            Assert.True(Shown("MainCanvas/Setting/BtnScreenShake/ShakeOff"));
        }

        [Fact]
        public void HitChecksCompareAnglesWithWrapAroundAndTheBossWindow()
        {
            Start();
            Circle circle = GameCtrl.CurrentCircle;
            circle.transform.DOKill();
            foreach (var k in circle.KnifeList) Object.Destroy(k.gameObject);
            circle.KnifeList.Clear();
            // One step lets the destroyed knives go before the single stuck knife at local 350 is
            // added.
            StandInEngine.Step();
            var stuck = Object.Instantiate(GameCtrl.instance.Pref_Knife, circle.transform);
            stuck.transform.localEulerAngles = new Vector3(0, 0, 350);
            circle.KnifeList.Add(stuck);

            // With the plate at 20 the stuck knife is at 350 + 20 = 370, or 10 after wrapping: a
            // check of 8 passes and one of 15 fails. At plate angle 5 it sits at 355, 5 short of
            // 0, and a check of 8 fails.
            circle.transform.SetEulerAnglesZ(20);
            Assert.True(circle.CheckHitPos(8));
            Assert.False(circle.CheckHitPos(15));
            circle.transform.SetEulerAnglesZ(5);
            Assert.False(circle.CheckHitPos(8));

            circle.transform.SetEulerAnglesZ(155);
            // The boss window starts between 155 and 156 and has ended by 205.
            Assert.False(circle.CheckBossHit());
            circle.transform.SetEulerAnglesZ(156);
            Assert.True(circle.CheckBossHit());
            circle.transform.SetEulerAnglesZ(205);
            Assert.False(circle.CheckBossHit());
        }

        [Fact]
        public void LevelsPastTheLastWrapIntoTheLastFiveOfTheTable()
        {
            Start();
            GameManager.CurrentStage = 11;
            GameManager.CurrentLv = 0;
            GameCtrl.instance.CreatCircle();
            // Stage 11 runs past the table, and its plate is expected to take the knife count of
            // entry 46, one of the last five.
            Assert.Equal(DataManager._GameLvData.LvDataList[46].KnifeCount, GameCtrl.KnifeCount);
            GameManager.CurrentLv = 4;
            GameCtrl.instance.CreatCircle();
            Assert.True(GameCtrl.Bo_Boss);
        }

        [Fact]
        public void GoldAndRecordsAreSavedAndOnlyRaised()
        {
            Start();
            // Lowering the score to 3 keeps the record at 7, and gold 12 and the record both
            // survive Restart.
            GameManager.Score = 7;
            GameManager.Score = 3;
            GameManager.Gold = 12;
            Restart();
            Assert.Equal(7, GameManager.RecordScore);
            Assert.Equal(12, GameManager.Gold);
        }
    }
}
