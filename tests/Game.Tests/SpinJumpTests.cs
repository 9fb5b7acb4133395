// SpinJump: entering from the menu, spinning the tower, the ball's bounces, floors, combos and danger
// pieces, death with revive and restart, leaving; the choose scene's shop, ads for gold, gift codes;
// and the rules they rest on (gift codes, the daily ad count, gold from score).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SpinJump;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test drives the SpinJump scenes frame by frame through StandInEngine and checks the
    /// outcome in the static game state (GameManager.Score, Gold, Sphere.Bo_alive), in the UI and
    /// in PlayerPrefs.
    /// </summary>
    public class SpinJumpTests : EngineTest
    {
        // The launcher reads the SDK settings before any game starts.
        public SpinJumpTests() { TJCfg.WaitForData(() => { }); }

        /// <summary>The choose scene, which leaves for the game scene on the next frame.</summary>
        void Enter()
        {
            Load("SpinJumpChooseScene");
            // Without this step the choose scene would still be active, and the Ball and Tower
            // lookups would fail.
            StandInEngine.Step();
        }

        /// <summary>
        /// Steps at most seconds * 60 frames and stops as soon as done() holds. For example, the
        /// default 3 seconds allows 180 steps. The last assert makes a wait that runs out fail the
        /// test rather than return quietly.
        /// </summary>
        static void RunUntil(Func<bool> done, float seconds = 3f)
        {
            // done() is tested before each step, so a condition that already holds costs no frame.
            for (int i = 0; i < seconds * 60 && !done(); i++) StandInEngine.Step();
            Assert.True(done());
        }

        /// <summary>
        /// Both lookups go by object name on every call, so they follow whichever game scene is
        /// loaded at the time.
        /// </summary>
        static Transform Ball { get { return Find("Sphere").transform; } }
        static Transform Tower { get { return Find("Cylinder").transform; } }

        static Transform PieceUnderBall()
        {
            // Picks the MeshCollider under the current board whose closest point lies nearest the
            // ball, which is the piece the ball will land on next. First() throws if the board has
            // no colliders.
            return GameCtrl.CurrentBoard.GetComponentsInChildren<MeshCollider>()
                .OrderBy(c => (c.ClosestPoint(Ball.position) - Ball.position).magnitude).First().transform;
        }

        static string TextOf(string path) { return Find(path).GetComponent<Text>().text; }

        [Fact]
        public void TheMenuButtonAndMenuIdFiveLeadToTheGameScene()
        {
            Load("MainScene");
            // The local route: clicking the menu button switches to the game scene after a single
            // step, and the record label starts at zero.
            Host.Player.Click("Canvas/UIMain/LocalScrollView/Content/Btn_SpinJum");
            StandInEngine.Step();
            Assert.Equal("SpinJumGameScene", ActiveScene);
            Assert.Equal("最佳：0", TextOf("MainCanvas/Game/Record"));

            // Restart and DefaultConfig give the online route a fresh engine with the default
            // settings.
            Restart();
            DefaultConfig();
            Load("MainScene");
            // The online route passes through LoadingScreen first. One second of running reaches
            // the game scene and logs the level-start event.
            Host.Player.Click("Canvas/UIMain/OnlineScrollView/Content/BtnMenuItem(Clone)[3]");
            Assert.Equal("LoadingScreen", ActiveScene);
            StandInEngine.Run(1f);
            Assert.Equal("SpinJumGameScene", ActiveScene);
            Assert.True(Logged("GSA.LevelStart SpinGameLevel"));
        }

        [Fact]
        public void DraggingTurnsTheTowerWhichKeepsTurningAfterRelease()
        {
            Enter();
            // A flick: the finger lifts while it moves (the host's drag rests a frame first).
            GameObject touch = Host.Player.Find("MainCanvas/Game/Touch");
            // A single PointerEventData serves both down and up, and the events go straight to the
            // Touch object's handlers.
            var data = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(touch, data, ExecuteEvents.pointerDownHandler);
            // Five steps move the mouse x through 25.6, 51.2, 76.8, 102.4 and 128 pixels, so the
            // pointer is still moving when it is released.
            for (int i = 1; i <= 5; i++) { Input.mousePosition = new Vector3(128f * i / 5, 0f, 0f); StandInEngine.Step(); }
            ExecuteEvents.Execute(touch, data, ExecuteEvents.pointerUpHandler);
            StandInEngine.Step();
            float released = Tower.eulerAngles.y;
            // The angle just after release must lie between 250 and 292.5 degrees.
            Assert.InRange(released, 250f, 292.5f);
            StandInEngine.Run(0.5f);
            float settled = Tower.eulerAngles.y;
            // Half a second after release the tower has turned more than 10 degrees further down:
            // it keeps its momentum.
            Assert.True(settled < released - 10f);
            StandInEngine.Run(0.5f);
            // After another half second the angle holds to three decimals, so the spin has come to
            // a stop.
            Assert.Equal(settled, Tower.eulerAngles.y, 3);

            // A flick the other way across 0 degrees keeps that way after release, slowing down.
            Tower.eulerAngles = new Vector3(Tower.eulerAngles.x, 300f, Tower.eulerAngles.z);
            ExecuteEvents.Execute(touch, data, ExecuteEvents.pointerDownHandler);
            // Now x runs 102.4 down to 0, the opposite direction, starting from 300 degrees.
            for (int i = 4; i >= 0; i--) { Input.mousePosition = new Vector3(128f * i / 5, 0f, 0f); StandInEngine.Step(); }
            ExecuteEvents.Execute(touch, data, ExecuteEvents.pointerUpHandler);
            // An angle of 1 to 20 means the turn went upward through 360 and wrapped to 0.
            Assert.InRange(Tower.eulerAngles.y, 1f, 20f);
            for (int i = 0; i < 18; i++)
            {
                float before = Tower.eulerAngles.y;
                StandInEngine.Step();
                // Mathf.Repeat wraps each frame's change into 0..360, so a step across the wrap
                // still reads small. For example, 359 to 3 gives Repeat(-356, 360) = 4. Each of
                // the 18 frames must move forward by at most 14 degrees, which means no reversal
                // and no jump.
                Assert.InRange(Mathf.Repeat(Tower.eulerAngles.y - before, 360f), 0f, 14f);
            }
        }

        [Fact]
        public void TheBallBouncesAndPassingFloorsScoresAndAComboOfThreeBreaksABoard()
        {
            Enter();
            StandInEngine.Run(2f);
            // After two seconds the ball is still between 1.9 and 4 with no score, so it bounces
            // on the first board rather than falling.
            Assert.InRange(Ball.position.y, 1.9f, 4f);
            Assert.Equal(0, GameManager.Score);

            // Turning the tower to 180 degrees lets the ball drop a floor. The test then waits for
            // the first point.
            DateSetting.SetEulerAnglesY(Tower, 180);
            RunUntil(() => GameManager.Score > 0);
            Assert.Equal(1, GameManager.Score);
            Assert.Equal("1", TextOf("MainCanvas/Game/Score"));
            // Once a floor has been passed, the record label is hidden during play.
            Assert.False(Shown("MainCanvas/Game/Record"));

            Board smashed = GameCtrl.BoardList[2];
            DateSetting.SetEulerAnglesY(GameCtrl.BoardList[0].transform, 0);
            DateSetting.SetEulerAnglesY(GameCtrl.BoardList[1].transform, 0);
            // Boards 0 and 1 are set back to 0 degrees and board 2 to 180, so the next drops
            // happen in a row without a landing between them.
            DateSetting.SetEulerAnglesY(smashed.transform, 180);
            // The wait ends at a total score of 9, written as the sum the combo passes build on
            // top of the first point.
            RunUntil(() => GameManager.Score == 1 + 2 + 3 + 3);
            Assert.Null(smashed.transform.parent);
            // The broken board is detached from its parent and every collider on it is disabled,
            // so the ball can't land on it.
            Assert.All(smashed.GetComponentsInChildren<MeshCollider>(), c => Assert.False(c.enabled));
            Assert.Equal(0, Sphere.Combo);
            Assert.True(Sphere.Bo_alive);
            // The combo counter is back at 0 and the board list holds five entries again.
            Assert.Equal(5, GameCtrl.BoardList.Count);
        }

        [Fact]
        public void ADangerPieceEndsTheRunThenReviveBringsTheBallBackOnceAndRestartBeginsAgain()
        {
            Enter();
            StandInEngine.Run(0.5f);
            // A score of 25 is above the threshold of 20 that makes the revive button reachable at
            // the end of this test.
            GameManager.Score = 25;
            // Tagging the piece nearest the ball as Danger makes its next landing fatal.
            Transform danger = PieceUnderBall();
            danger.tag = "Danger";
            RunUntil(() => !Sphere.Bo_alive);
            Assert.True(Logged("ADS.ShowNormal"));
            // The death shows the normal ad and saves 25 as the record.
            Assert.Equal(25, PlayerPrefs.GetInt("SpinJumpScoreRecord"));
            StandInEngine.Run(0.3f);
            Assert.Equal(Vector3.one, Find("MainCanvas/Game/BlackMask/Revive").transform.localScale);
            Assert.False(Shown("MainCanvas/Game/BlackMask/Restart"));
            StandInEngine.Run(1f);
            // The revive button is at full scale by 0.3 seconds while restart is still hidden.
            // Restart reaches full scale one second later.
            Assert.Equal(Vector3.one, Find("MainCanvas/Game/BlackMask/Restart").transform.localScale);

            Host.Player.Click("MainCanvas/Game/BlackMask/Revive");
            Assert.True(Logged("ADS.ShowReward"));
            Assert.True(Sphere.Bo_alive);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Shown("MainCanvas/Game/BlackMask"));
            // Revive shows the reward ad, resumes time at scale 1, hides the mask and removes the
            // Danger tag from the fatal piece, so the ball does not die on it again at once.
            Assert.Equal("Untagged", danger.tag);
            StandInEngine.Run(1f);
            Assert.True(Sphere.Bo_alive);

            PieceUnderBall().tag = "Danger";
            RunUntil(() => !Sphere.Bo_alive);
            StandInEngine.Run(0.3f);
            // The second death in the same run offers no revive: one revive per run.
            Assert.False(Shown("MainCanvas/Game/BlackMask/Revive"));
            Assert.Equal(Vector3.one, Find("MainCanvas/Game/BlackMask/Restart").transform.localScale);

            // After a wait on the game-over screen, the dead ball has gained no speed to drop through floors with.
            StandInEngine.Run(10f);
            Host.Player.Click("MainCanvas/Game/BlackMask/Restart");
            Assert.True(Sphere.Bo_alive);
            Assert.Equal(0, GameManager.Score);
            Assert.False(Shown("MainCanvas/Game/BlackMask"));
            Assert.InRange(Ball.position.y, 3.5f, 4f);
            // Restart resets the score, puts the ball back at a height of 3.5 to 4 and rebuilds
            // the tower with five children. The saved record of 25 stays.
            Assert.Equal(5, Tower.childCount);
            Assert.Equal(25, PlayerPrefs.GetInt("SpinJumpScoreRecord"));
            StandInEngine.Run(1f);
            // A second of play after the restart scores nothing, so the ball has passed no floor.
            Assert.Equal(0, GameManager.Score);

            // Below score 20 the revive is scaled to nothing, so the pointer can't reach it.
            PieceUnderBall().tag = "Danger";
            RunUntil(() => !Sphere.Bo_alive);
            StandInEngine.Run(0.3f);
            // With a score of 0, clicking revive makes the host's click throw ArgumentException.
            Assert.Throws<ArgumentException>(() => Host.Player.Click("MainCanvas/Game/BlackMask/Revive"));
        }

        [Fact]
        public void HomeAndEscapeGoBackToTheMenuAndAGameEnteredAfterADeathPlays()
        {
            Enter();
            PieceUnderBall().tag = "Danger";
            RunUntil(() => !Sphere.Bo_alive);
            Host.Player.Click("MainCanvas/Game/Home");
            // Home works from the game-over state and returns to the menu.
            Assert.Equal("MainScene", ActiveScene);

            Enter();
            StandInEngine.Run(2f);
            Assert.True(Sphere.Bo_alive);
            // The next entry plays normally: the ball is alive and bouncing, so the previous death
            // does not carry over.
            Assert.InRange(Ball.position.y, 1.9f, 4f);

            Host.Player.Key(KeyCode.Escape);
            Assert.Equal("MainScene", ActiveScene);

            Restart();
            // With shield set in the config, and the settings read again, Escape in the game
            // requests a quit instead of going back to the menu.
            Config("{ \"shield\": true }");
            TJCfg.WaitForData(() => { });
            Enter();
            Host.Player.Key(KeyCode.Escape);
            Assert.True(StandInEngine.QuitRequested);
        }

        [Fact]
        public void TheShopSellsASkinForSixtyGoldSelectsOwnedOnesAndTheBallWearsIt()
        {
            Load("SpinJumpChooseScene");
            ChooseScene choose = ChooseScene.instance;
            // Gold is set before ShowShop so that the shop starts with 100 gold.
            GameManager.Gold = 100;
            choose.ShowShop();
            Assert.Equal(16, choose.skinList.Count);
            Func<int, SkinItem> item = i => choose.skinList[i].GetComponent<SkinItem>();

            item(3).BuySkin();
            // Skin 3 costs 60 (100 to 40). Ownership is stored as SpinJumpskin3 = 1, the lock is
            // hidden and the selection moves from skin 0 to skin 3.
            Assert.Equal(40, GameManager.Gold);
            Assert.Equal(1, PlayerPrefs.GetInt("SpinJumpskin3"));
            Assert.False(item(3).lockImage.gameObject.activeSelf);
            Assert.True(item(3).selectImage.gameObject.activeSelf);
            Assert.False(item(0).selectImage.gameObject.activeSelf);

            item(4).BuySkin();
            Assert.Equal(40, GameManager.Gold);
            // With 40 gold, skin 4 can't be bought: gold and its stored flag are unchanged.
            Assert.Equal(0, PlayerPrefs.GetInt("SpinJumpskin4"));
            item(0).BuySkin();
            Assert.Equal(0, GameManager.CurrentBall);
            item(3).BuySkin();
            Assert.Equal(40, GameManager.Gold);
            // BuySkin on an owned skin only selects it: skin 0 and then skin 3 cost nothing, and
            // CurrentBall follows.
            Assert.Equal(3, GameManager.CurrentBall);

            StandInEngine.Step();
            Assert.False(Shown("Sphere/JumpEffect"));
            // After one frame the ball shows skin 3's look: no JumpEffect and the trail disabled.
            Assert.False(Find("Sphere/Skin").GetComponent<TrailRenderer>().enabled);
        }

        [Fact]
        public void EachAdGivesTenGoldUpToTenADay()
        {
            Load("SpinJumpChooseScene");
            ChooseScene choose = ChooseScene.instance;
            choose.ShowShop();
            // Each WatchAds is followed by a step. Ten ads give 10 gold each, 100 in all.
            for (int i = 0; i < 10; i++) { choose.WatchAds(); StandInEngine.Step(); }
            Assert.Equal(100, GameManager.Gold);
            Assert.Equal(10, PlayerPrefs.GetInt("SpinJumpADTimes"));
            Assert.False(choose.watchAdsGO.activeSelf);
            choose.WatchAds();
            StandInEngine.Step();
            // After the tenth ad the button is hidden, and an eleventh call adds nothing.
            Assert.Equal(100, GameManager.Gold);
        }

        GiftPackage OpenGift()
        {
            Load("SpinJumpChooseScene");
            ChooseScene.instance.ShowShop();
            // Transform.Find also reaches inactive children, which GameObject.Find does not, so
            // the hidden Gift panel can be found and shown.
            GameObject panel = ChooseScene.instance.transform.Find("Gift").gameObject;
            panel.SetActive(true);
            return panel.GetComponent<GiftPackage>();
        }

        static void Redeem(GiftPackage gift, string code)
        {
            gift.inputField.text = code;
            // CheckPassword is called directly with the field already filled, with no click.
            gift.CheckPassword();
        }

        [Fact]
        public void AGiftCodeGivesTenGoldAndItsSkinOncePerPrefixAndAWrongOneNothing()
        {
            GiftPackage gift = OpenGift();
            Redeem(gift, "AHLQQ12");
            // The A prefix gives 10 gold and unlocks skin 8, with the success prompt in the info
            // panel.
            Assert.Equal(10, GameManager.Gold);
            Assert.Equal(1, PlayerPrefs.GetInt("SpinJumpskin8"));
            Assert.False(ChooseScene.instance.skinList[8].GetComponent<SkinItem>().lockImage.gameObject.activeSelf);
            Assert.True(gift.infoPanel.activeSelf);
            Assert.Equal("恭喜，兑换成功", gift.promptText.text);

            Redeem(gift, "AHLQQ99");
            Assert.Equal(10, GameManager.Gold);
            // A second code with the same A prefix adds nothing and shows the already-redeemed
            // prompt.
            Assert.Equal("你已经兑换过了！", gift.promptText.text);

            Redeem(gift, "BHLQQ7");
            Assert.Equal(20, GameManager.Gold);
            // A different prefix, B, pays again: gold rises to 20 and skin 15 unlocks.
            Assert.Equal(1, PlayerPrefs.GetInt("SpinJumpskin15"));

            Redeem(gift, "XHLQQ1");
            Assert.Equal(20, GameManager.Gold);
            // An unknown prefix, X, changes nothing and shows the wrong-code prompt.
            Assert.Equal("兑换码错误！", gift.promptText.text);
        }

        [Fact]
        public void TheRateButtonOpensTheStorePage()
        {
            Enter();
            // RatePanel is reached through its parent's Transform.Find and activated by hand
            // before the click.
            GameObject panel = Find("MainCanvas/Game").transform.Find("RatePanel").gameObject;
            panel.SetActive(true);
            Host.Player.Click("MainCanvas/Game/RatePanel/OK");
            Assert.True(Logged("RateApp.RateGame"));
            Assert.False(panel.activeSelf);
            // Confirming logs the rate call, closes the panel and stores "false" under
            // SpinJumpisgame.
            Assert.Equal("false", PlayerPrefs.GetString("SpinJumpisgame"));
        }

        [Fact]
        public void AGiftCodeNeedsANumberFromOneTo9999AfterItsPrefix()
        {
            GiftPackage gift = OpenGift();
            Redeem(gift, "CHLQQ");
            Assert.Equal("兑换码错误！", gift.promptText.text);
            Redeem(gift, "CHLQQ0");
            // A prefix with no number, with 0 or with -5 is rejected: no gold, no skin 2 and no
            // info panel.
            Redeem(gift, "CHLQQ-5");
            Assert.Equal(0, GameManager.Gold);
            Assert.Equal(0, PlayerPrefs.GetInt("SpinJumpskin2"));
            Assert.False(gift.infoPanel.activeSelf);
        }

        [Fact]
        public void TheAdCountStartsAgainOnANewDayOnly()
        {
            PlayerPrefs.SetInt("SpinJumpADTimes", 10);
            // Today's day d becomes d % 28 + 1, which is always another day from 1 to 28. For
            // example, 5 gives 6 and 28 gives 1. This makes the load see a new day.
            PlayerPrefs.SetString("SpinJumpDay", (DateTime.Now.Day % 28 + 1).ToString());
            Load("SpinJumpChooseScene");
            Assert.Equal(0, GameManager.ADTimes);
            // On a new day the count resets to 0 and today's day is stored.
            Assert.Equal(DateTime.Now.Day.ToString(), PlayerPrefs.GetString("SpinJumpDay"));

            Restart();
            // The day stored by the first load is today's. PlayerPrefs survive Restart, so a count
            // of 7 is kept.
            PlayerPrefs.SetInt("SpinJumpADTimes", 7);
            Load("SpinJumpChooseScene");
            Assert.Equal(7, GameManager.ADTimes);
        }

        [Fact]
        public void EveryTwentyPointsPassedGiveOneGoldOnce()
        {
            Enter();
            // GameStartEvent comes first so that score changes count toward gold.
            GameCtrl.GameStartEvent();
            GameManager.Score = 19;
            Assert.Equal(0, GameManager.Gold);
            GameManager.Score = 22;
            // The Score setter pays when a multiple of 20 is passed: 19 gives 0, 22 passes 20 and
            // gives 1.
            Assert.Equal(1, GameManager.Gold);
            GameManager.Score = 22;
            // Setting 22 again passes nothing new, so no gold is added.
            Assert.Equal(1, GameManager.Gold);
            GameManager.Score = 61;
            // Going from 22 to 61 passes 40 and 60, which makes 3 in all, and the gold label
            // follows.
            Assert.Equal(3, GameManager.Gold);
            Assert.Equal("3", TextOf("MainCanvas/Game/Gold"));
        }
    }
}
