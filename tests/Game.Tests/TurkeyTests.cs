// Turkey: entering from the menu, the level loader's routes, the 7-day sign-in, the online reward,
// buying boosters, redeem codes, the rate prompt and the saves; the board jobs of a single game
// (drag, falls, full rows with score, the rising row, level-up, the boosters, revive and game over,
// the saved game); and the rules they rest on.
using System;
using System.Linq;
using System.Reflection;
using Turkey;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test runs the Turkey scenes on the stepped engine. State that should outlive a restart
    /// lives in PlayerPrefs and in files, which RestartTurkey leaves in place.
    /// </summary>
    public class TurkeyTests : EngineTest
    {
        /// <summary>
        /// Every test starts from cleared Turkey statics, as after a fresh launch.
        /// </summary>
        public TurkeyTests() { ForgetTurkey(); }

        /// <summary>A new process forgets Turkey's singletons, as a restart of the player does.</summary>
        static void ForgetTurkey()
        {
            // Takes each non-const, non-readonly static field in a Turkey type that either holds
            // that type or has "instance" in its name, and sets it to null. Open generic types are
            // skipped because their static fields can't be set without type arguments.
            foreach (Type t in typeof(GameData).Assembly.GetTypes().Where(t => t.Namespace != null && t.Namespace.StartsWith("Turkey") && !t.ContainsGenericParameters))
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                    if (!f.IsLiteral && !f.IsInitOnly && (f.FieldType == t || f.Name.ToLower().Contains("instance"))) f.SetValue(null, null);
            // The closed generic singleton bases are not among GetTypes(), which lists only
            // definitions, so they are cleared by name. Every non-public static field on them is
            // reset.
            foreach (Type t in new[] { typeof(BubbleGo.MonoSingleton<LocalizationService>), typeof(Turkey.antilunchbox.Singleton<Turkey.SoundManager>) })
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null);
            // Clearing the event drops handlers added before the restart.
            Turkey.SoundManager.DestorySoundManagerEvent = null;
        }

        void RestartTurkey() { Restart(); ForgetTurkey(); }

        /// <summary>
        /// This is the live matrix, indexed [row, column], with row 0 at the bottom (10 rows by 8
        /// columns after ClearBoard).
        /// </summary>
        static int[,] Board { get { return GameData.SingleInstance.boardMatrix; } }

        /// <summary>From the menu into a single game, the sign-in closed and the level started.</summary>
        void Play()
        {
            Load("TurkeyHome");
            StandInEngine.Run(1.5f);
            // The sign-in opens about a second after the scene loads (see the sign-in tests), so
            // it is closed, if shown, before pressing Start.
            if (Shown("Canvas/QianDao/qiandaoPanel")) Host.Player.Click("Canvas/QianDao/qiandaoPanel/Bg/BtnClose");
            Host.Player.Click("Canvas/pnlLevelStart/BtnStart");
            StandInEngine.Run(0.5f);
        }

        /// <summary>Clears the board and its bricks, then places bricks of the given widths in row 0.</summary>
        static int[] Place(int row, params (int col, int width, int color)[] bricks)
        {
            // Creates one Normal brick per tuple in the given row and returns the new ids in tuple
            // order. Nothing is cleared here.
            return bricks.Select(b => SingletonManager.Instance.Main.gameEngine.CreateBrick(row, b.col, b.width, BrickTypeEnum.Normal, b.color)).ToArray();
        }

        static void ClearBoard()
        {
            // DestroyImmediate takes the objects away at once, so tag searches later in the same
            // frame no longer see them.
            foreach (var go in GameObject.FindGameObjectsWithTag("Brick")) UnityEngine.Object.DestroyImmediate(go);
            GameData.SingleInstance.boardMatrix = new int[10, 8];
            // The feature map is keyed by id string and read back by colour in the colour booster
            // test, so it is emptied together with the matrix.
            GameData.SingleInstance.CurrentLevelBrickFeatureList.Clear();
        }

        [Fact]
        public void DraggingABrickMovesItAlongItsRowWithinTheFreeSpace()
        {
            Play();
            ClearBoard();
            int[] ids = Place(0, (0, 2, 0), (5, 1, 1));
            // The drag covers five cells (80 pixels per cell, as in the one-cell drags), but only
            // columns 2 to 4 are free before the brick at 5. The width-2 brick therefore stops at
            // columns 3 and 4.
            Host.Player.Drag("Board/" + ids[0], 80 * 5, 0);
            StandInEngine.Run(1f);
            // The brick went right by the three free cells (a new row then rises, and a row that it
            // completes may clear under it, so its row is not fixed).
            Assert.Contains(Enumerable.Range(0, 10), i => Board[i, 3] == ids[0] && Board[i, 4] == ids[0] && Board[i, 2] != ids[0]);
        }

        static int Gems { get { return GameData.SingleInstance.CurrentUserPref.Gems; } }
        static Booster Stock(BoosterName name) { return GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(b => b.BoosterName == name); }
        static string Text(string path) { return Find(path).GetComponent<Text>().text; }

        [Fact]
        public void TheMenuEntersASingleGameAndTheLoaderRoutesHome()
        {
            Load("MainScene");
            // onClick is invoked directly, without a pointer click.
            Find("Canvas/UIMain").GetComponent<UIMain>().Btn_TurkeyHome.onClick.Invoke();
            StandInEngine.Run(2f);
            Assert.Equal("TurkeyLevelCommonScene", ActiveScene);
            // The loader ends in the level scene with a single-game command, and bricks are
            // present.
            Assert.Equal(SceneCommandEnum.LoadGameSingle, GameData.SingleInstance.CurrentSceneCommand.Command);
            Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Brick"));

            RestartTurkey();
            DefaultConfig();
            Load("MainScene");
            // The online list's fifth item (index 4) reaches the same scene within five seconds.
            Host.Player.Click("Canvas/UIMain/OnlineScrollView/Content/BtnMenuItem(Clone)[4]");
            StandInEngine.Run(5f);
            Assert.Equal("TurkeyLevelCommonScene", ActiveScene);

            GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadHomeScene);
            Load("TurkeyLevelLoader");
            StandInEngine.Run(1f);
            Assert.Equal("MainScene", ActiveScene);
            // A home command sent through the loader returns to MainScene, and the command is
            // cleared to null once it has been used.
            Assert.Null(GameData.SingleInstance.CurrentSceneCommand);
        }

        [Fact]
        public void TheSignInOpensAfterASecondAndGivesTheDaysRewardOnce()
        {
            Load("TurkeyLevelCommonScene");
            StandInEngine.Run(0.5f);
            // At 0.5 seconds the panel is still hidden. By 1.7 seconds day 1 can be claimed.
            Assert.False(Shown("Canvas/QianDao/qiandaoPanel"));
            StandInEngine.Run(1.2f);
            Assert.True(Shown("Canvas/QianDao/qiandaoPanel/Bg/Day1/Usable"));
            Host.Player.Click("Canvas/QianDao/qiandaoPanel/Bg/BtnSingle");
            Assert.Equal(20, Gems);
            Assert.True(Shown("Canvas/QianDao/qiandaoPanel/Bg/Day1/Had"));
            Host.Player.Click("Canvas/QianDao/qiandaoPanel/Bg/BtnSingle");
            // A second claim on the same day adds nothing and shows the already-signed tip.
            Assert.Equal(20, Gems);
            Assert.Equal("今天已签到", Text("Canvas/QianDao/tipsTxt"));

            RestartTurkey();
            Load("TurkeyLevelCommonScene");
            StandInEngine.Run(2f);
            // After a restart on the same day the panel stays closed.
            Assert.False(Shown("Canvas/QianDao/qiandaoPanel"));
        }

        [Fact]
        public void TheOnlineRewardGivesItsStageAfterItsMinutes()
        {
            Play();
            StandInEngine.Run(4 * 60f);
            // The first stage is not ready after four minutes but can be claimed after five.
            Assert.False(Shown("Canvas/OnlineReward/OnlinePanel/Bg/rewardBtn"));
            StandInEngine.Run(60f);
            Host.Player.Click("Canvas/OnlineReward/BtnOnline");
            StandInEngine.Run(0.6f);
            int before = Gems;
            Host.Player.Click("Canvas/OnlineReward/OnlinePanel/Bg/rewardBtn");
            Assert.Equal(before + 5, Gems);
            // A claim gives 5 gems, and the timer starts again near ten minutes, which shows as
            // "09:5x".
            Assert.StartsWith("09:5", Text("Canvas/OnlineReward/timerTxt"));
        }

        [Fact]
        public void BoostersAreBoughtForGemsWhenThereAreEnoughOrByAdsUpToThreeADay()
        {
            Play();
            var blowing = Stock(BoosterName.BlowingBrick);
            blowing.Count = 0;
            Host.Player.Click("Canvas/btnBoosterBlowing");
            StandInEngine.Step();
            Host.Player.Click("CanvasDialogs(Clone)/pnlBuyBoosterOverlay(Clone)/Bg/btnBuyBooster");
            // A fresh profile has no gems, so buying shows the not-enough message and the stock
            // stays at 0.
            Assert.Equal("钻石不足", Text("Canvas/pnlGameMessage/txtMessage"));
            Assert.Equal(0, blowing.Count);

            GameData.SingleInstance.CurrentUserPref.Gems = 100;
            Host.Player.Click("CanvasDialogs(Clone)/pnlBuyBoosterOverlay(Clone)/Bg/btnBuyBooster");
            Assert.Equal(3, blowing.Count);
            // With 100 gems a purchase adds 3 and costs 3 * RefreshCost.
            Assert.Equal(100 - 3 * blowing.RefreshCost, Gems);

            for (int i = 0; i < 3; i++)
            {
                Stock(BoosterName.CleanColor).Count = 0;
                Host.Player.Click("Canvas/btnBoosterCleanColor");
                StandInEngine.Step();
                Host.Player.Click("CanvasDialogs(Clone)/pnlBuyBoosterOverlay(Clone)/Bg/watchAdForBooster");
                StandInEngine.Step();
                Assert.Equal(1, Stock(BoosterName.CleanColor).Count);
                // An ad gives one booster and restores time scale 1. Stock is reset to 0 on each
                // pass so that the overlay opens again.
                Assert.Equal(1f, Time.timeScale);
                Stock(BoosterName.CleanColor).Count = 0;
            }
            Host.Player.Click("Canvas/btnBoosterCleanColor");
            StandInEngine.Step();
            Assert.True(Shown("CanvasDialogs(Clone)/pnlBuyBoosterOverlay(Clone)/Bg/btnBuyBooster"));
            // After three ads in a day only the gem button is offered.
            Assert.False(Shown("CanvasDialogs(Clone)/pnlBuyBoosterOverlay(Clone)/Bg/watchAdForBooster"));
        }

        [Fact]
        public void RedeemCodesGiveGemsOncePerPrefix()
        {
            Play();
            Host.Player.Click("Canvas/AdsManager/BtnOpenRedeem");
            Host.Player.Type("Canvas/AdsManager/redeemPanel/Bg/redeemInput", "BTEQ000123");
            Host.Player.Click("Canvas/AdsManager/redeemPanel/Bg/BtnRedeem");
            // The first BTEQ code gives 100 gems and writes the REDEEM record shown.
            Assert.Equal(100, Gems);
            Assert.Equal("nyn", PlayerPrefs.GetString("REDEEM"));
            StandInEngine.Run(2.5f);
            Host.Player.Type("Canvas/AdsManager/redeemPanel/Bg/redeemInput", "BTEQ000124");
            Host.Player.Click("Canvas/AdsManager/redeemPanel/Bg/BtnRedeem");
            Assert.Equal(100, Gems);
            // Another code with the same prefix is refused with the invalid-code tip.
            Assert.Equal("无效的兑换码", Text("Canvas/AdsManager/tipsTxt"));
            StandInEngine.Run(2.5f);
            Host.Player.Type("Canvas/AdsManager/redeemPanel/Bg/redeemInput", "XTEQ00012");
            Host.Player.Click("Canvas/AdsManager/redeemPanel/Bg/BtnRedeem");
            // A code with an unknown prefix gives nothing.
            Assert.Equal(100, Gems);
        }

        [Fact]
        public void SavesSurviveARestart()
        {
            Play();
            FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(70, GemEarnedSources.DailyReward);
            BoosterManager.SingleInstance.BuyBooster(BoosterName.CleanBoard, 2, 0);
            RestartTurkey();
            Assert.Equal(70, Gems);
            // The gems and the booster stock are read back from disk after the restart. The
            // starting stock plus the two bought make 3.
            Assert.Equal(3, Stock(BoosterName.CleanBoard).Count);
        }

        /// <summary>Row 0 full but for column 7, and a single brick above it at column 6 to drag there.</summary>
        int AlmostFullRow()
        {
            Play();
            ClearBoard();
            // Columns 0-3 and 4-6 fill row 0, leaving only column 7 empty.
            Place(0, (0, 4, 0), (4, 3, 1));
            return Place(1, (6, 1, 2))[0];
        }

        [Fact]
        public void AFullRowClearsWithScoreAndANewRowRises()
        {
            int single = AlmostFullRow();
            Host.Player.Drag("Board/" + single, 80, 0);
            StandInEngine.Run(2f);
            // One cleared row scores 80. The dragged single is gone, row 1 is empty, a new row
            // stands in row 0 and the game is idle again.
            Assert.Equal(80, GameData.SingleInstance.CurrentScore);
            Assert.Equal("80", Text("Canvas/txtCurrentScore"));
            Assert.False(Shown("Board/" + single));
            Assert.All(Enumerable.Range(0, 8), j => Assert.Equal(0, Board[1, j]));
            Assert.Contains(Enumerable.Range(0, 8), j => Board[0, j] != 0);
            Assert.True(SingletonManager.Instance.Main.GameIdle);
        }

        [Fact]
        public void TheBlowingBoosterRemovesABrickAndUsesItsStock()
        {
            Play();
            ClearBoard();
            int target = Place(0, (2, 2, 0))[0];
            Host.Player.Click("Canvas/btnBoosterBlowing");
            StandInEngine.Run(6f);
            // With one brick on the board, six seconds after the tap that brick is gone from scene
            // and matrix, and the stock has dropped from 2 to 1.
            Assert.Equal(1, Stock(BoosterName.BlowingBrick).Count);
            Assert.False(Shown("Board/" + target));
            Assert.DoesNotContain(target, Board.Cast<int>());
        }

        [Fact]
        public void TheCleanColorBoosterRemovesTheColourWithMostCells()
        {
            Play();
            ClearBoard();
            // The brick set is narrowed to single colour-2 bricks, so rising rows cannot add
            // colour 1.
            GameData.SingleInstance.CurrentLevelBrickSet = new System.Collections.Generic.List<Brick> { new Brick { BrickType = BrickTypeEnum.Normal, BrickLength = 1, ColorId = 2 } };
            // Colour 1 covers 3 + 2 + 4 = 9 cells and colour 2 covers 2, so colour 1 is the one
            // with the most cells.
            Place(0, (0, 3, 1), (4, 2, 1), (7, 1, 2));
            Place(1, (0, 4, 1));
            int moved = Place(2, (5, 1, 2))[0];
            Host.Player.Drag("Board/" + moved, 80, 0);
            StandInEngine.Run(2f);
            Host.Player.Click("Canvas/btnBoosterCleanColor");
            StandInEngine.Run(8f);
            Assert.Equal(0, Stock(BoosterName.CleanColor).Count);
            // Colours are read through the feature map for every id still on the board, and none
            // may be colour 1.
            var colours = Board.Cast<int>().Where(id => id != 0).Select(id => GameData.SingleInstance.CurrentLevelBrickFeatureList[id.ToString()].BrickColorId).ToList();
            Assert.DoesNotContain(1, colours);
        }

        [Fact]
        public void TheCleanBoardBoosterSmashesTheWideBricks()
        {
            Play();
            ClearBoard();
            int wide = Place(0, (0, 4, 3))[0];
            Host.Player.Click("Canvas/btnBoosterSmashBlocks");
            StandInEngine.Run(8f);
            Assert.Equal(0, Stock(BoosterName.CleanBoard).Count);
            Assert.DoesNotContain(wide, Board.Cast<int>());
            // The width-4 brick is gone, yet columns 0 to 3 are all filled: it was replaced by
            // pieces with new ids.
            Assert.All(Enumerable.Range(0, 4), j => Assert.NotEqual(0, Board[0, j]));
            // Its bricks stand outside Board and are dragged like any other.
            int piece = Board[0, 3];
            // The highest piece id is the bound that new-row ids must exceed.
            int pieces = Enumerable.Range(0, 4).Max(j => Board[0, j]);
            float x = Find(piece.ToString()).transform.position.x;
            Host.Player.Drag(piece.ToString(), 80, 0);
            // Checked as the finger lifts: the row that the move allows rises at once, and a full row
            // that it may make clears later.
            Assert.Equal(x + 1, Find(piece.ToString()).transform.position.x);
            // The new row's bricks are numbered after the pieces, so that no id repeats.
            Assert.All(Enumerable.Range(0, 8).Where(j => Board[0, j] != 0), j => Assert.True(Board[0, j] > pieces));
        }

        /// <summary>Rows of wide bricks up to row 8, so that the next rising row leaves no room; drags a brick.</summary>
        static void FillAndMove()
        {
            ClearBoard();
            // Rows 0 to 8 are each filled through column 6 with column 7 empty. The single at
            // column 5 of row 9 is dragged to 6, which creates no full row and triggers the rising
            // row.
            for (int r = 0; r < 9; r++) Place(r, (0, 4, 0), (4, 3, 1));
            Host.Player.Drag("Board/" + Place(9, (5, 1, 1))[0], 80, 0);
            StandInEngine.Run(5f);
        }

        [Fact]
        public void NoRoomOffersTwoRevivesByAdOrGemsThenTheGameIsOver()
        {
            Play();
            FillAndMove();
            Assert.True(Shown("Canvas/pnlRevivalOffer"));
            // When the offer appears the board is empty.
            Assert.DoesNotContain(Board.Cast<int>(), id => id != 0);
            Host.Player.Click("Canvas/pnlRevivalOffer/BtnReviveAd");
            StandInEngine.Run(1f);
            Assert.False(Shown("Canvas/pnlRevivalOffer"));
            // Reviving by ad closes the offer, lets the game run again, raises a new row and
            // returns to idle.
            Assert.True(GameData.SingleInstance.GameCanRun);
            Assert.Contains(Enumerable.Range(0, 8), j => Board[0, j] != 0);
            Assert.True(SingletonManager.Instance.Main.GameIdle);

            FillAndMove();
            Host.Player.Click("Canvas/pnlRevivalOffer/BtnReviveGems");
            // Without enough gems the gem revive leaves the offer open.
            Assert.True(Shown("Canvas/pnlRevivalOffer"));
            GameData.SingleInstance.CurrentUserPref.Gems = 40;
            Host.Player.Click("Canvas/pnlRevivalOffer/BtnReviveGems");
            // With 40 gems it costs 30, leaving 10, and two revivals have now been used.
            Assert.Equal(10, Gems);
            Assert.Equal(2, GameData.SingleInstance.RevivalsUsedInThisGame);

            GameData.SingleInstance.CurrentScore = 50;
            GameData.SingleInstance.CurrentUserPref.UserHighScore = 40;
            FillAndMove();
            StandInEngine.Run(2f);
            // A third loss offers no revive and goes straight to game over.
            Assert.False(Shown("Canvas/pnlRevivalOffer"));
            Assert.True(Shown("Canvas/CanvasGameOver"));
            Assert.Equal("50", Text("Canvas/CanvasGameOver/txtScore"));
            // Rated against the high score held before the game, which it beats; then saved.
            Assert.StartsWith("新的最高分！", Text("Canvas/CanvasGameOver/txtMessage"));
            // The score of 50 beats the stored 40, so the new-best message shows and 50 is saved.
            Assert.Equal(50, IOManager.SingleInstance.GetUserPref().UserHighScore);
            Assert.True(Shown("Canvas/AdsManager/commitPanel"));
            Host.Player.Click("Canvas/AdsManager/commitPanel/Bg/BtnCommit");
            Assert.True(Logged("RateApp.RateGame"));
            // Commit logs the rate call and stores Comment = 1.
            Assert.Equal(1, PlayerPrefs.GetInt("Comment"));
        }

        [Fact]
        public void TheGameInProgressIsSavedAndRestoredOnTheNextStart()
        {
            int single = AlmostFullRow();
            Host.Player.Drag("Board/" + single, 80, 0);
            StandInEngine.Run(2f);
            // Clone keeps a copy, since Board returns the live matrix, which the restart replaces.
            int[,] saved = (int[,])Board.Clone();
            int bricks = GameObject.FindGameObjectsWithTag("Brick").Length;

            RestartTurkey();
            Play();
            Assert.Equal(saved, Board);
            Assert.Equal(80, GameData.SingleInstance.CurrentScore);
            Assert.Equal(bricks, GameObject.FindGameObjectsWithTag("Brick").Length);
            // Play after the restart restores the matrix, the score of 80 and the same number of
            // bricks from the save file.
            Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/savedGameData.gd"));
        }

        [Fact]
        public void EscapePausesAndResumesRestartBeginsANewGameAndHomeLeaves()
        {
            int single = AlmostFullRow();
            GameData.SingleInstance.CurrentScore = 30;
            Host.Player.Drag("Board/" + single, 80, 0);
            StandInEngine.Run(2f);
            Host.Player.Key(KeyCode.Escape);
            // Escape pauses the game and opens the pause menu. A second Escape after the wait
            // closes it and resumes.
            Assert.False(GameData.SingleInstance.GameCanRun);
            Assert.True(Shown("CanvasDialogs(Clone)/CanvasPauseMenu(Clone)"));
            System.Threading.Thread.Sleep(600); // the back key acts once in half a second
            Host.Player.Key(KeyCode.Escape);
            StandInEngine.Run(1f);
            Assert.True(GameData.SingleInstance.GameCanRun);
            Assert.False(Shown("CanvasDialogs(Clone)/CanvasPauseMenu(Clone)"));

            Host.Player.Click("Canvas/btnPause");
            Host.Player.Click("CanvasDialogs(Clone)/CanvasPauseMenu(Clone)/Bg/BtnRestart");
            StandInEngine.Run(1f);
            Assert.Equal("TurkeyLevelCommonScene", ActiveScene);
            // Restart reloads the level scene with the score at 0, and Start lets the game run.
            Assert.Equal(0, GameData.SingleInstance.CurrentScore);
            Host.Player.Click("Canvas/pnlLevelStart/BtnStart");
            Assert.True(GameData.SingleInstance.GameCanRun);
            // The new game goes on at level 2, which has no setup rows: a row rises on the empty board.
            StandInEngine.Run(1f);
            Assert.Contains(Enumerable.Range(0, 8), j => Board[0, j] != 0);

            Host.Player.Click("Canvas/btnPause");
            Host.Player.Click("CanvasDialogs(Clone)/CanvasPauseMenu(Clone)/Bg/BtnHome");
            StandInEngine.Run(1f);
            // Home from the pause menu returns to MainScene.
            Assert.Equal("MainScene", ActiveScene);
        }

        // ---- The rules ----

        [Fact]
        public void BoosterStockIsUsedAndAnEmptyBoosterRefillsOnceItsTimeHasRun()
        {
            Play();
            BoosterManager.SingleInstance.UseBooster(BoosterName.BlowingBrick);
            BoosterManager.SingleInstance.UseBooster(BoosterName.BlowingBrick);
            var blowing = Stock(BoosterName.BlowingBrick);
            // Two uses empty the starting stock of 2. The refill period is 600 seconds.
            Assert.Equal(0, blowing.Count);
            Assert.Equal(600, blowing.RefreshSeconds);
            BoosterManager.SingleInstance.TrackBoosterRefill(GameData.SingleInstance.CurrentGameBoosters);
            // Right after use the refill time has not passed, so tracking adds nothing.
            Assert.Equal(0, Stock(BoosterName.BlowingBrick).Count);

            // A LastUsed time 601 seconds back is past the 600-second refresh. It is saved so that
            // the next launch reads it.
            Stock(BoosterName.BlowingBrick).LastUsed = DateTime.Now.AddSeconds(-601);
            IOManager.SingleInstance.SaveGameBooster(GameData.SingleInstance.CurrentGameBoosters);
            RestartTurkey();
            Play();
            // The next launch refills the empty booster to 1.
            Assert.Equal(1, Stock(BoosterName.BlowingBrick).Count);
        }

        [Fact]
        public void TheSignInCountsDaysAndStartsAgainAfterTheSeventh()
        {
            DateTime yesterday = DateTime.Now.AddDays(-1);
            PlayerPrefs.SetString("QianDao", "1,1,0,0,0,0,0");
            PlayerPrefs.SetString("QianDaoTime", yesterday.Year + "," + yesterday.Month + "," + yesterday.Day);
            Load("TurkeyLevelCommonScene");
            StandInEngine.Run(2f);
            // Two days taken and the last sign-in yesterday make day 3 the one to claim.
            Assert.True(Shown("Canvas/QianDao/qiandaoPanel/Bg/Day3/Usable"));
            Host.Player.Click("Canvas/QianDao/qiandaoPanel/Bg/BtnSingle");
            Assert.Equal(40, Gems);
            Assert.Equal(4, Stock(BoosterName.BlowingBrick).Count);
            // Day 3 gives 40 gems and raises BlowingBrick from 2 to 4, and its flag is stored.
            Assert.Equal("1,1,1,0,0,0,0", PlayerPrefs.GetString("QianDao"));

            // A week finished today starts again tomorrow, not on a restart the same day.
            RestartTurkey();
            PlayerPrefs.SetString("QianDao", "1,1,1,1,1,1,1");
            Load("TurkeyLevelCommonScene");
            StandInEngine.Run(2f);
            // The claim stored today as the sign-in time, so a full week with today's time opens
            // nothing.
            Assert.False(Shown("Canvas/QianDao/qiandaoPanel"));
            RestartTurkey();
            PlayerPrefs.SetString("QianDao", "1,1,1,1,1,1,1");
            PlayerPrefs.SetString("QianDaoTime", yesterday.Year + "," + yesterday.Month + "," + yesterday.Day);
            Load("TurkeyLevelCommonScene");
            StandInEngine.Run(2f);
            // A full week whose last sign-in was yesterday starts again at day 1.
            Assert.True(Shown("Canvas/QianDao/qiandaoPanel/Bg/Day1/Usable"));
        }

        [Fact]
        public void TheOnlineRewardGoesThroughItsStagesThenWaitsForTheNextDay()
        {
            PlayerPrefs.SetString("OnLineTime", "25-1");
            Play();
            Host.Player.Click("Canvas/OnlineReward/BtnOnline");
            StandInEngine.Run(0.6f);
            Host.Player.Click("Canvas/OnlineReward/OnlinePanel/Bg/rewardBtn");
            // The prepared record makes the next stage claimable at once. It pays 25, and the
            // diamond is then hidden.
            Assert.Equal(25, Gems);
            Assert.False(Shown("Canvas/OnlineReward/OnlinePanel/Bg/diamond"));
            StandInEngine.CallMessage(Find("Canvas/OnlineReward").GetComponent<TurkeyOnlineReward>(), "OnApplicationQuit", null);
            // The quit message is sent by hand, and the online time is stored as "0".
            Assert.Equal("0", PlayerPrefs.GetString("OnLineTime"));

            RestartTurkey();
            Play();
            StandInEngine.Run(400f);
            Assert.False(Shown("Canvas/OnlineReward/OnlinePanel/Bg/rewardBtn"));
            // After that, 400 seconds of play make no stage claimable, and the gems stay at 25.
            Assert.Equal(25, Gems);
        }

        [Fact]
        public void LevelDataLoadsTheChosenLevelItsWeightedTablesAndItsRows()
        {
            Play();
            GameData.SingleInstance.CurrentLevel = 3;
            LevelItem third = LevelManager.SingleInstance.GetLevelItemToLoad();
            Assert.Equal(3, third.LevelNo);
            Assert.Equal(600, third.TargetLevelUpScore);
            GameData.SingleInstance.CurrentLevel = 99;
            // A level beyond the last one loads level 5.
            Assert.Equal(5, LevelManager.SingleInstance.GetLevelItemToLoad().LevelNo);

            ClearBoard();
            LevelManager.SingleInstance.LoadLevelData(third);
            Assert.Equal(100, GameData.SingleInstance.CurrentLevelColorProbabilityTable.Count);
            Assert.Equal(20, GameData.SingleInstance.CurrentLevelColorProbabilityTable.Count(c => c == 4));
            // Level 3's colour table has 100 entries, 20 of them colour 4, and its brick set holds
            // (6 + 6 + 5 + 3) * 5 + 5 = 105 bricks.
            Assert.Equal((6 + 6 + 5 + 3) * 5 + 5, GameData.SingleInstance.CurrentLevelBrickSet.Count);
            // Only the first level, which starts a game, has setup rows: a level-up leaves the board as it is.
            Assert.DoesNotContain(Board.Cast<int>(), id => id != 0);
            LevelManager.SingleInstance.LoadLevelData(GameData.SingleInstance.LevelItems.LevelListItem[0]);
            // The rows "0,1,0,2,0,0,1,0" (row 0) and "2,0,1,0,3,0,0,0" (row 1): widths from the id.
            int[] widths = { Board[0, 1] % 4, Board[0, 3] % 4, Board[0, 6] % 4, Board[1, 0] % 4, Board[1, 2] % 4, Board[1, 4] % 4 };
            // Width is read as id % 4. The width-2 brick at column 3 also holds column 4, and
            // empty cells stay 0.
            Assert.Equal(new[] { 1, 2, 1, 2, 1, 3 }, widths);
            Assert.Equal(Board[0, 3], Board[0, 4]);
            Assert.Equal(0, Board[0, 0]);
        }

        [Fact]
        public void MoveSpaceCountsTheFreeCellsOnEachSideAndTheDragMovesTheIdOnTheBoard()
        {
            Play();
            ClearBoard();
            int[] ids = Place(0, (1, 3, 0), (6, 1, 1));
            // Returns [free on the left, free on the right]. The width-3 brick at columns 1-3 has
            // column 0 on the left and columns 4-5 on the right, so [1, 2]. The single at 6 has
            // columns 4-5 on the left and 7 on the right, so [2, 1].
            Assert.Equal(new[] { 1, 2 }, FingerManager.SingleInstance.getMoveSpace(ids[0]));
            Assert.Equal(new[] { 2, 1 }, FingerManager.SingleInstance.getMoveSpace(ids[1]));
            // An id that is not on the board throws UnityException.
            Assert.Throws<UnityException>(() => FingerManager.SingleInstance.getMoveSpace(999));
            Assert.Equal(ids, FingerManager.SingleInstance.getMovableBlocks());

            // A move from x = 1 to x = 3 shifts the brick two cells, from columns 1-3 to 3-5.
            GameLogic.SingleInstance.ObjectDragged(ids[0], new Vector3(1, 0, 0), new Vector3(3, 0, 0));
            Assert.Equal(new[] { 0, 0, 0, ids[0], ids[0], ids[0], ids[1], 0 }, Enumerable.Range(0, 8).Select(j => Board[0, j]));
            // A move allows a new row, which a real drag's settle raises; here no row may come
            // between, so that the drag below meets the moved id.
            GameLogic.SingleInstance.AllowCreateRow = false;
            Host.Player.Drag("Board/" + ids[1], -80 * 3, 0);
            StandInEngine.Run(1f);
            // The single at column 6 now touches the brick at 3-5, so a three-cell drag left
            // leaves it in column 6, whatever row it ends up in.
            Assert.Contains(Enumerable.Range(0, 10), i => Board[i, 6] == ids[1]);
        }

        [Fact]
        public void RowsClearedInOneMoveScoreMoreEachAndTheLevelRisesAtItsScore()
        {
            Play();
            ClearBoard();
            Place(0, (0, 4, 0), (4, 3, 1));
            Place(1, (0, 4, 2), (4, 3, 3));
            // The moved brick is two cells wide, so it can't drop into the one-cell gap of the new row.
            int[] column = Place(2, (7, 1, 4), (5, 2, 4));
            Place(3, (7, 1, 4));
            Host.Player.Drag("Board/" + column[1], -80, 0);
            StandInEngine.Run(2f);
            // Two rows in one move score 80 + 160 = 240: the second row is worth double. This
            // passes level 1's target, giving level 2 and a reward of 5 gems.
            Assert.Equal(80 + 160, GameData.SingleInstance.CurrentScore);
            Assert.Equal(2, GameData.SingleInstance.CurrentLevel);
            Assert.Equal("2", Text("Canvas/txtCurrentLevel"));
            Assert.Equal(5, Gems);
            // The next level writes no rows over the board: each brick on it is one under Board.
            var names = Find("Board").transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n);
            // Board's children are exactly the ids in the matrix, so level 2 added no setup
            // bricks.
            Assert.Equal(Board.Cast<int>().Where(id => id != 0).Distinct().Select(id => id.ToString()).OrderBy(n => n), names);
            Assert.Equal(300, GameData.SingleInstance.CurrentLevelItem.TargetLevelUpScore);

            GameData.SingleInstance.CurrentScore = 299;
            LevelManager.SingleInstance.CheckLevelUp();
            Assert.Equal(2, GameData.SingleInstance.CurrentLevel);
            GameData.SingleInstance.CurrentScore = 300;
            LevelManager.SingleInstance.CheckLevelUp();
            // CheckLevelUp compares the score with 300 inclusively: 299 stays at level 2, 300
            // reaches level 3.
            Assert.Equal(3, GameData.SingleInstance.CurrentLevel);
        }

        [Fact]
        public void TheSavedGameIsNotWrittenOnceTheLevelIsOverAndABrokenFileIsIgnored()
        {
            Play();
            Assert.True(IOManager.SingleInstance.SaveGameProgress());
            GameLogic.SingleInstance.levelOver = false;
            // With levelOver set to false, SaveGameProgress reports false.
            Assert.False(IOManager.SingleInstance.SaveGameProgress());
            System.IO.File.WriteAllText(Application.persistentDataPath + "/savedGameData.gd", "broken");
            // An unreadable save file makes LoadGameInProgress return null instead of throwing.
            Assert.Null(IOManager.SingleInstance.LoadGameInProgress());
        }
    }
}
