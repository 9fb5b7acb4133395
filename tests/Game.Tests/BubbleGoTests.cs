// The BubbleGo jobs as a player runs them from the menu, the start screen, the level map and a level,
// and the rules under them: the level data, the map's star locks, the saved records. Level 2's data
// holds a fixed ring (two colour-1 beads at the bottom, ten colour-2 beads) and a fixed cannon
// (1, 2, 1, 2, 2, 2).
using System.IO;
using System.Linq;
using BubbleGo;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class BubbleGoTests : EngineTest
    {
        /// <summary>
        /// Scene path prefix of the level map view; Level and the click targets below append child
        /// names to it, and TrimEnd('/') turns it into the view's own path.
        /// </summary>
        const string Map = "Canvas/ViewRoot/SelectLevelView(Clone)/";
        const string Game = "Canvas/ViewRoot/GameView(Clone)/";

        /// <summary>
        /// The fields reset here are static, so they keep their values from one test to the next in
        /// the same process. Setting them again makes each test start at level 1 with the map
        /// scrolled to its start.
        /// </summary>
        public BubbleGoTests()
        {
            EXMonoBehaviour.Preloading = false;
            SelectLevelView.slidePosition = Vector2.zero;
            GameControl.LevelID = 1;
        }

        /// <summary>A record of the first levels' stars (unlocked), as the game saves it in plain form.</summary>
        void Record(params int[] stars)
        {
            // The record file's folder may not exist yet in a new data path, and WriteAllText does
            // not create folders.
            Directory.CreateDirectory(Application.persistentDataPath);
            // Each star count becomes one unlocked entry, with its index as id and 100 points per
            // star. For example, Record(3, 1, 0) writes ids 0, 1 and 2 with 3, 1 and 0 stars and
            // high scores 300, 100 and 0.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "LevelRecord"),
                "[" + string.Join(",", stars.Select((s, i) => "{\"id\":" + i + ",\"numStar\":" + s + ",\"highScore\":" + s * 100 + ",\"locked\":false}")) + "]");
        }

        void Enter()
        {
            // The five seconds cover the scene start and the map appearing, so the callers can
            // find the level buttons and menu plate at once.
            Load("BuggleGoScene");
            StandInEngine.Run(5f);
        }

        /// <summary>
        /// Passing true also finds inactive buttons. The higher floors' buttons stay inactive until
        /// the map is dragged up to them, so without it First would throw for those ids.
        /// </summary>
        static LevelButton Level(int id) { return Find(Map + "levelContext").GetComponentsInChildren<LevelButton>(true).First(b => b.id == id); }

        static void Press(GameObject target)
        {
            var data = new PointerEventData(EventSystem.current);
            // ExecuteHierarchy sends the click to the first handler found walking up from the
            // target. The one Step after it lets the handler's work run before the caller checks
            // the result.
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
            StandInEngine.Step();
        }

        [Fact]
        public void TheMenuEntersANewPlayerStraightIntoLevelOneWithItsTutorial()
        {
            // The default config and the launcher scene give the main menu's list of games. The
            // click on its sixth entry enters BubbleGo with no saved record.
            DefaultConfig();
            Load("Luncher");
            StandInEngine.Run(1f);
            Host.Player.Click("Canvas/UIMain/OnlineScrollView/Content/BtnMenuItem(Clone)[5]");
            StandInEngine.Run(5f);
            Assert.Equal("BuggleGoScene", ActiveScene);
            // With no record, the start screen is skipped and the game opens level 1 with six
            // beads in the cannon and the tutorial panel over it.
            Assert.False(Shown("Canvas/InitView"));
            Assert.Equal(1, GameControl.LevelID);
            Assert.Equal(6, Cannon.Instance.beads.Count);
            Assert.Equal("Click to launch", Find("Canvas/ViewRoot/TeachGameView(Clone)/titleText").GetComponent<UnityEngine.UI.Text>().text);
            // The tutorial controller is kept here, so the check after five more seconds can show
            // it has been replaced by a new instance.
            var demo = TeachGameControl.Instance;
            Assert.True(TeachCannon.Instance.beads.Count > 0);
            StandInEngine.Run(5f);
            Assert.NotSame(demo, TeachGameControl.Instance);
            Assert.True(Logged("GSA.Event start"));
        }

        [Fact]
        public void TheMapShowsStarsAndLocksAndALevelButtonOpensTheGame()
        {
            // The three records give 4 stars in all. The next lock needs 17, so the message asks
            // for 13 more (17 − 4).
            Record(3, 1, 0);
            Enter();
            Assert.True(Shown(Map + "levelContext"));
            Assert.True(Level(2).starImage.All(i => i.gameObject.activeSelf));
            Assert.DoesNotContain(Level(3).starImage, i => i.gameObject.activeSelf);
            Assert.Equal("Collect 13 more stars to unlock", Find(Map + "unlockInfoText").GetComponent<UnityEngine.UI.Text>().text);
            // Level 4 has no record, so pressing it must leave the game view closed. Level 2 is
            // unlocked and opens the game.
            Press(Level(4).gameObject);
            StandInEngine.Run(1f);
            Assert.False(Shown("Canvas/ViewRoot/GameView(Clone)"));
            Press(Level(2).gameObject);
            StandInEngine.Run(1.5f);
            Assert.True(Shown("Canvas/ViewRoot/GameView(Clone)/GameControl(Clone)"));
            Assert.Equal(2, GameControl.LevelID);
            // Escape leads back to the map, where a level pressed while the clouds still part opens, and
            // the view stack keeps one entry per view in the history.
            Host.Player.Key(KeyCode.Escape);
            // The 0.6 seconds let the view change back to the map finish before it is checked.
            StandInEngine.Run(0.6f);
            Assert.True(Shown(Map + "levelContext"));
            Press(Level(2).gameObject);
            StandInEngine.Run(2f);
            Assert.True(Shown("Canvas/ViewRoot/GameView(Clone)/GameControl(Clone)"));
            // Two trips into the game and one back must leave the history and the open views the
            // same size, so no view is pushed twice or left behind.
            Assert.Equal(ViewRoot.Main.Histroy.Count, ViewRoot.Main.Views.Count);
        }

        [Fact]
        public void DraggingTheMapShowsTheHigherLevels()
        {
            Record(3, 1, 0);
            Enter();
            // Level 11 sits on the next floor up and stays inactive while the map is at its start.
            // A drag of 1500 pixels downward scrolls the map up to it.
            Assert.False(Level(11).gameObject.activeSelf);
            Host.Player.Drag(Map.TrimEnd('/'), 0, -1500);
            StandInEngine.Run(0.5f);
            Assert.True(Level(11).gameObject.activeSelf);
        }

        [Fact]
        public void TheEndlessButtonsLockUntilTheirStars()
        {
            // Thirty-two levels at 3 stars plus one at 2 give 98 stars, one short of 33 full
            // levels. The first endless button must then only open a prompt.
            Record(Enumerable.Repeat(3, 32).Concat(new[] { 2 }).ToArray());
            Enter();
            Host.Player.Click(Map + "Endless1");
            StandInEngine.Run(1.5f);
            Assert.NotNull(PromptBox.Instance);
            Assert.False(Shown("Canvas/ViewRoot/GameView(Clone)"));
            // The second record, 33 levels at 3 stars, totals 99. After a restart reloads it, the
            // same button opens an endless game.
            Record(Enumerable.Repeat(3, 33).ToArray());
            Restart();
            Enter();
            Host.Player.Click(Map + "Endless1");
            StandInEngine.Run(1.5f);
            Assert.True(GameControl.Instance.isInfinity);
        }

        [Fact]
        public void TheSoundButtonTogglesAndIsRemembered()
        {
            Record(3, 1);
            Enter();
            Host.Player.Click(Map + "MenuPlate(Clone)/buttonContext/Sound/Button");
            // One click turns the sound off. After a restart, the button still shows its override
            // sprite and the preference holds 0, where the default read here is 1.
            Assert.False(BubbleGo.SoundManager.SoundState);
            Restart();
            Enter();
            var image = Find(Map + "MenuPlate(Clone)/buttonContext/Sound/Button").GetComponent<UnityEngine.UI.Image>();
            Assert.NotNull(image.overrideSprite);
            Assert.Equal(0, PlayerPrefs.GetInt("BubbleGoSoundState", 1));
        }

        [Fact]
        public void EscapeAndTheMenuReturnLeadBackToTheMainScene()
        {
            Record(3, 1);
            Enter();
            // Escape on the map leaves BubbleGo. The second half enters again and checks that the
            // menu plate's Return button leads to the same scene.
            Host.Player.Key(KeyCode.Escape);
            StandInEngine.Run(0.5f);
            Assert.Equal("MainScene", ActiveScene);
            Enter();
            Host.Player.Click(Map + "MenuPlate(Clone)/Return");
            StandInEngine.Run(1f);
            Assert.Equal("MainScene", ActiveScene);
        }

        [Fact]
        public void LevelDataIsReadFromTheLevelsFile()
        {
            // These counts come from the levels file loaded at scene start. With no record saved,
            // both endless entries are locked.
            Enter();
            Assert.Equal(66, GameData.LevelDatas.Count);
            Assert.Equal(17, GameData.TeachLevels.Count);
            Assert.Equal(3, GameData.LevelDatas[0].numColours);
            Assert.Equal(6, GameData.LevelDatas[0].punishmentUpperLimit);
            Assert.Equal(2, GameData.Infinites.Count);
            Assert.True(GameData.Infinites.All(i => i.locked));
        }

        [Fact]
        public void StarLocksFollowTheFloorsStars()
        {
            // Eleven levels at 1 star give 11 stars against a first lock of 17, so LockData reads
            // as floor 1 with 6 short, and only level 11 is barred. Raising levels 1 to 3 to 3
            // stars adds 6, for 17: floor 1 opens and floor 2 is short 47 − 17 = 30.
            Record(Enumerable.Repeat(1, 11).ToArray());
            Enter();
            Assert.Equal(new Vector2(1, 6), GameData.LockData);
            Assert.True(GameData.CanUnlockLevel(10));
            Assert.False(GameData.CanUnlockLevel(11));
            GameData.LevelDatas[0].numStar = 3;
            GameData.LevelDatas[1].numStar = 3;
            GameData.LevelDatas[2].numStar = 3;
            Assert.Equal(new Vector2(2, 47 - 17), GameData.LockData);
            Assert.True(GameData.CanUnlockLevel(11));
        }

        [Fact]
        public void RecordsAreSavedEncodedAndReadBack()
        {
            Record(2, 3);
            Enter();
            // The changes here are made in memory only. The saves must write them, and Init must
            // read them back after they are zeroed again.
            GameData.LevelDatas[2].numStar = 1;
            GameData.LevelDatas[2].highScore = 777;
            GameData.LevelDatas[2].locked = false;
            GameData.SaveLevelRecord();
            GameData.Infinites[0].numStar = 4;
            GameData.SaveInfinityRecord();
            string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "LevelRecord"));
            // The plain record written by Record holds braces. Their absence shows the save wrote
            // an encoded form, not plain JSON.
            Assert.DoesNotContain("{", saved);
            GameData.LevelDatas[2].numStar = 0;
            GameData.Infinites[0].numStar = 0;
            GameData.Init();
            Assert.Equal(2, GameData.LevelDatas[0].numStar);
            Assert.Equal(1, GameData.LevelDatas[2].numStar);
            Assert.Equal(777, GameData.LevelDatas[2].highScore);
            Assert.False(GameData.LevelDatas[2].locked);
            // Level index 3 was never unlocked in either record, so it must come back locked after
            // the reload.
            Assert.True(GameData.LevelDatas[3].locked);
            Assert.Equal(4, GameData.Infinites[0].numStar);
        }


        /// <summary>Enters level 2 from the map with the first levels unlocked, the wheel held still.</summary>
        void Level2(int unlocked = 2) { Play(2, unlocked); }

        /// <summary>Enters a level from the map with the first levels unlocked (level 2 without stars), the
        /// wheel held still.</summary>
        void Play(int level, int unlocked)
        {
            // Unlike Record, this writes the first `unlocked` levels with 3 stars each, except
            // index 1 with none. For example, Play(4, 4) writes 3, 0, 3, 3 stars for ids 0 to 3.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "LevelRecord"),
                "[" + string.Join(",", Enumerable.Range(0, unlocked).Select(i => "{\"id\":" + i + ",\"numStar\":" + (i == 1 ? 0 : 3) + ",\"highScore\":0,\"locked\":false}")) + "]");
            Load("BuggleGoScene");
            StandInEngine.Run(5f);
            // Up the map to the level's floor: 2000 map units, 1.35 a dragged pixel.
            if (level > 11) Host.Player.Drag(Map.TrimEnd('/'), 0, -(level - 1) / 11 * 1480);
            // Inactive buttons are included, as in Level.
            var button = Find("Canvas/ViewRoot/SelectLevelView(Clone)/levelContext").GetComponentsInChildren<LevelButton>(true).First(b => b.id == level);
            ExecuteEvents.ExecuteHierarchy(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            StandInEngine.Run(4f);
            // Stopping the wheel and zeroing its rotation fixes where the ring's beads lie, so a
            // shot at a set screen point hits the same bead every run.
            BeadWheel.Instance.rotateAnimation.angularVelocity = 0;
            BeadWheel.Instance.rotateAnimation.transform.rotation = Quaternion.identity;
        }

        /// <summary>Pointer down on the play field, then up at a screen point: the aim and the shot.</summary>
        static void Shoot(float x, float y)
        {
            // The aim is read from the mouse position, so it must be set before the pointer events
            // are sent.
            Input.mousePosition = new Vector3(x, y, 0);
            GameObject field = GameControl.Instance.gameObject;
            ExecuteEvents.ExecuteHierarchy(field, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
            // The Step between down and up lets the aim take effect before the release fires.
            StandInEngine.Step();
            ExecuteEvents.ExecuteHierarchy(field, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
            // Two seconds give the shot bead time to fly, land and let any match pop before the
            // caller checks.
            StandInEngine.Run(2f);
        }

        [Fact]
        public void AShotBeadJoinsItsColourAndThreePopWithScore()
        {
            Level2();
            Assert.Equal(12, BeadWheel.Instance.beadCount);
            Assert.Equal(BeadType.bubble_1, Cannon.Instance.beads[0].beadType);
            // Straight up, the first colour-1 bead lands on the two colour-1 beads at the bottom
            // of the ring. All three pop, so the count drops from 12 to 10 and the score is 3.
            Shoot(360, 900);
            Assert.Equal(10, BeadWheel.Instance.beadCount);
            Assert.Equal(3, GameControl.Instance.score);
            // The colour-1 bead left in the cannon has no match on the wheel now: it turns into colour 2.
            Assert.All(Cannon.Instance.beads, b => Assert.Equal(BeadType.bubble_2, b.beadType));
            Assert.DoesNotContain(BeadWheel.Instance.beadContent.GetComponentsInChildren<Bead>(), b => b.inWheel && b.beadType == BeadType.bubble_1);
        }

        [Fact]
        public void AShotAtTheSideBouncesOffTheWall()
        {
            Level2();
            // The point is far right and low, so the bead leaves with a positive x speed. After
            // half a second its last velocity has a negative x, which shows it bounced off the
            // right wall.
            Input.mousePosition = new Vector3(720, 500, 0);
            GameObject field = GameControl.Instance.gameObject;
            ExecuteEvents.ExecuteHierarchy(field, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
            StandInEngine.Step();
            ExecuteEvents.ExecuteHierarchy(field, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
            // Only the bead in flight has isBeadAir set, which is why the search takes the first
            // match.
            var bead = GameControl.Instance.GetComponentsInChildren<Bead>().First(b => b.isBeadAir);
            Assert.True(bead.rb2d.velocity.x > 0);
            StandInEngine.Run(0.5f);
            Assert.True(bead.lastVelocity.x < 0);
        }

        [Fact]
        public void TheSwapButtonPutsTheNextBeadFirst()
        {
            // Eight unlocked levels are used here; the cannon still begins with level 2's colour-1
            // bead and then colour 2, and the swap reverses those two.
            Level2(8);
            Host.Player.Click(Game + "changeBeadGO/ChangeShotBead");
            Assert.Equal(BeadType.bubble_2, Cannon.Instance.beads[0].beadType);
            Assert.Equal(BeadType.bubble_1, Cannon.Instance.beads[1].beadType);
        }

        [Fact]
        public void HittingTheCentreWinsSavesTheStarsAndUnlocksTheNextLevel()
        {
            Level2();
            // The first shot pops the colour-1 beads and clears the way. The second one reaches
            // the centre and wins.
            Shoot(360, 900);
            Shoot(360, 900);
            StandInEngine.Run(5f);
            Assert.True(Shown("Canvas/ViewRoot/GameSettlementView(Clone)"));
            Assert.Equal("Level 2 Passed!", Find("Canvas/ViewRoot/GameSettlementView(Clone)/settlementTitleText").GetComponent<UnityEngine.UI.Text>().text);
            // Level 2 is index 1. One star is saved and index 2, level 3, is unlocked, and the
            // Init call shows both were written to the record.
            Assert.Equal(1, GameData.LevelDatas[1].numStar);
            Assert.False(GameData.LevelDatas[2].locked);
            GameData.Init();
            Assert.Equal(1, GameData.LevelDatas[1].numStar);
            Assert.False(GameData.LevelDatas[2].locked);
            Host.Player.Click("Canvas/ViewRoot/GameSettlementView(Clone)/NextLevel");
            StandInEngine.Run(2f);
            Assert.Equal(3, GameControl.LevelID);
            Assert.True(Shown(Game + "GameControl(Clone)"));
        }
    
        [Fact]
        public void AWinOpensTheNextLevelWhenNoFloorIsShortOfStars()
        {
            // All 57 levels are unlocked with their stars, so no floor is short and LockData is
            // zero. The win must then open index 57, the next level.
            Play(57, 57);
            Assert.Equal(Vector2.zero, GameData.LockData);
            // The ring is random: it drops, so the shot reaches the centre.
            foreach (var bead in BeadWheel.Instance.beadContent.GetComponentsInChildren<Bead>()) BeadWheel.Instance.RemoveAndDrop(bead.point);
            Shoot(360, 900);
            StandInEngine.Run(5f);
            Assert.Equal(GameControl.GameOverType.success, GameControl.Instance.gameOverType);
            Assert.False(GameData.LevelDatas[57].locked);
        }

        [Fact]
        public void TheSkullEndsTheRunAndReviveGoesByAdThenPropThenUnpaid()
        {
            // Level 4: a skull at the bottom of the ring, the cannon all colour 2. A skull does not count
            // as the first fail (only a wall hit does), so the free revive does not apply.
            Play(4, 4);
            // The loop runs three fails to try each way of reviving in turn. The first revive uses
            // the ad, raising adReviveCount to 1. The second has no ad left and uses the one Spin
            // prop granted just before. The third has neither, so it is answered as an unpaid
            // purchase and the failed view stays open.
            const string Failed = "Canvas/ViewRoot/GameFailedView(Clone)/";
            for (int fail = 1; fail <= 3; fail++)
            {
                // The first run ends by a shot at the skull; later ones as that collision does.
                if (fail == 1) Shoot(360, 900);
                else GameControl.Instance.OnSkullCollider(BeadWheel.Instance.beadContent.GetComponentsInChildren<Bead>().First(b => b.beadType == BeadType.skull));
                // The view opens 2 s after the skull; its Revive pops in 0.8 s later.
                StandInEngine.Run(3f);
                // Each pass must end by the skull, whether a shot hit it or OnSkullCollider was
                // called directly.
                Assert.Equal(GameControl.GameOverType.skull, GameControl.Instance.gameOverType);
                Assert.Equal("You Hit The Trap.", Find(Failed + "infoText").GetComponent<UnityEngine.UI.Text>().text);
                if (fail == 2) Prop.ChangeCount(PropType.Spin, 1);
                Host.Player.Click(Failed + "plateGO/Revive");
                StandInEngine.Run(3f);
                Assert.Equal(fail == 3, GameControl.Instance.gameOver);
                Assert.Equal(fail == 3, Shown(Failed.TrimEnd('/')));
                // Spin stays at 0 in every pass because the granted one is spent on the second
                // revive. adReviveCount stays at 1 once the first ad revive has set it.
                Assert.Equal(0, Prop.GetCount(PropType.Spin));
                Assert.Equal(1, GameControl.Instance.adReviveCount);
            }
            Assert.True(Logged("IAP.Purchase"));
            // After the last failed revive, GameOut leads back to the level map.
            Host.Player.Click(Failed + "plateGO/GameOut");
            StandInEngine.Run(2f);
            Assert.True(Shown(Map + "levelContext"));
        }
    
        /// <summary>The map of a player with nine stars (the shop and the wheel open), on the channel
        /// where the store shows.</summary>
        void ShopPlayer()
        {
            // The config turns off the shield and sets the channel on which the store shows.
            // Restart applies it before the record is written.
            Config("{ \"shield\": false, \"channel\": \"huawei\" }");
            Restart();
            // Three levels at 3 stars make the nine stars that open the shop and the wheel.
            Record(3, 3, 3);
            Enter();
        }

        /// <summary>
        /// The three prop types the lottery and the starter pack can grant are summed here. A test
        /// can then check that one gift arrived without knowing which.
        /// </summary>
        static int Gifts { get { return Prop.GetCount(PropType.炸弹消除) + Prop.GetCount(PropType.刷新顺序) + Prop.GetCount(PropType.Laser); } }

        [Fact]
        public void AMapWithNineStarsShowsTheWheelWhichDrawsOnceADayAndGrantsItsGift()
        {
            ShopPlayer();
            // Entering with this config must log no exception, must close the banner, and must
            // show both the lottery hint and the starter pack icon.
            Assert.False(Logged("Exception"));
            Assert.True(Logged("close banner"));
            Assert.True(Shown(Map + "lotteryTip"));
            Assert.True(Shown(Map + "newGiftIcon/Special"));
            Host.Player.Click(Map + "Lottery");
            Host.Player.Click("Canvas/ViewRoot/LotteryView(Clone)/LuckDraw");
            // The draw runs for 12 seconds, which includes the wheel's spin and the closing of the
            // view.
            StandInEngine.Run(12f);
            Assert.Equal(1, Gifts);
            Assert.False(Shown("Canvas/ViewRoot/LotteryView(Clone)"));
            Assert.False(GameData.HasDailyGift);
            // The daily gift is used up. A second visit hides the wheel and shows a wait in one of
            // the three time units, and pressing draw again grants nothing: the gift count stays 1
            // and the draw count 1.
            Host.Player.Click(Map + "Lottery");
            Assert.False(Shown("Canvas/ViewRoot/LotteryView(Clone)/wheelGO"));
            Assert.Contains(Find("Canvas/ViewRoot/LotteryView(Clone)/timeUnitText").GetComponent<UnityEngine.UI.Text>().text, new[] { "小时", "分钟", "秒" });
            Host.Player.Click("Canvas/ViewRoot/LotteryView(Clone)/LuckDraw");
            StandInEngine.Run(12f);
            Assert.Equal(1, Gifts);
            Assert.Equal(1, GameData.LuckDrawCount);
        }

        [Fact]
        public void TheStarterPackAndTheShopAnswerUnpaidAndGrantNothing()
        {
            ShopPlayer();
            Host.Player.Click(Map + "newGiftIcon/Special");
            // With no answer set, the purchase is logged by name and price but not paid. The flag,
            // the props and the ad setting stay as they were.
            Host.Player.Click("Canvas/ViewRoot/NewGiftView(Clone)/OnClick");
            Assert.True(Logged("IAP.Purchase 新手礼包 3"));
            Assert.False(GameData.NewGiftFlag);
            Host.Player.Click("Canvas/ViewRoot/NewGiftView(Clone)/Close");
            Host.Player.Click(Map + "MenuPlate(Clone)/buttonContext/Shop/Button");
            Host.Player.Click("Canvas/ViewRoot/ShopView(Clone)/Products/content/豪华礼包");
            Assert.True(Logged("IAP.Purchase 豪华礼包 25"));
            Assert.Equal(0, Gifts + Prop.GetCount(PropType.震荡消除) + Prop.GetCount(PropType.Spin));
            Assert.False(GameData.NoAds);
        }

        [Fact]
        public void APaidStarterPackGrantsItsPropsAndLeavesTheViewStack()
        {
            ShopPlayer();
            // The answer runs the purchase callback with a reward event, so the pack is granted as
            // if paid.
            TJ.IAP.Api.Answer = p => p.cbi.Run(TJ.EventType.Reward);
            Host.Player.Click(Map + "newGiftIcon/Special");
            Host.Player.Click("Canvas/ViewRoot/NewGiftView(Clone)/OnClick");
            Assert.Equal(5, Prop.GetCount(PropType.Laser));
            Assert.True(GameData.NewGiftFlag);
            // After the grant, the pack's view must have closed and left the map as the current
            // view.
            Assert.IsType<SelectLevelView>(ViewRoot.Main.CurrentView);
        }
    
        static void UseProp(PropType type)
        {
            // The prop buttons are siblings of the play field under its parent, so the search
            // starts from the parent.
            var button = GameControl.Instance.transform.parent.GetComponentsInChildren<PropButton>().First(b => b.propType == type);
            ExecuteEvents.ExecuteHierarchy(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            StandInEngine.Run(2f);
        }

        [Fact]
        public void ThePropsActAndUseTheirCountsAndWithNoneLeftTheShopOpens()
        {
            Config("{ \"shield\": false, \"channel\": \"huawei\" }");
            Restart();
            // Restart clears any earlier counts. One of each of the four props is then granted
            // before the level opens.
            foreach (var type in new[] { PropType.炸弹消除, PropType.刷新顺序, PropType.震荡消除, PropType.Laser }) Prop.ChangeCount(type, 1);
            Play(2, 15);
            UseProp(PropType.炸弹消除);
            // The first prop puts a rangeClear bead at the front, raising the cannon from 6 to 7.
            // The second brings it back to 6 with no rangeClear bead. The third removes beads from
            // the wheel.
            Assert.Equal(BeadType.rangeClear, Cannon.Instance.beads[0].beadType);
            Assert.Equal(7, Cannon.Instance.beads.Count);
            UseProp(PropType.刷新顺序);
            Assert.Equal(6, Cannon.Instance.beads.Count);
            Assert.DoesNotContain(Cannon.Instance.beads, b => b.beadType == BeadType.rangeClear);
            UseProp(PropType.震荡消除);
            Assert.True(BeadWheel.Instance.beadCount < 12);
            UseProp(PropType.Laser);
            Assert.True(GameControl.Instance.laserMode);
            // Dragged and held toward the right wall, the laser line bends there and at the top: three
            // segments, and the shot follows it.
            int beads = Cannon.Instance.beads.Count;
            // The drag aims at the right side and fires on release, so one bead leaves the cannon.
            // The laser line shows three segments with a length, one for each bend.
            Host.Player.Drag(Game + "GameControl(Clone)", 700, 700);
            Assert.Equal(3, LaserTip.Instance.laserParts.Count(p => p.maxLength > 0));
            Assert.Equal(beads - 1, Cannon.Instance.beads.Count);
            StandInEngine.Run(2f);
            // All four props are now spent, so the next use of one opens the shop instead of
            // acting.
            Assert.Equal(0, Gifts + Prop.GetCount(PropType.震荡消除));
            Assert.False(Shown("Canvas/ViewRoot/ShopView(Clone)"));
            UseProp(PropType.刷新顺序);
            Assert.True(Shown("Canvas/ViewRoot/ShopView(Clone)"));
        }
    
        [Fact]
        public void AfterAWinRestartPlaysTheLevelAgainAndQuitGoesToTheMap()
        {
            Level2();
            Shoot(360, 900);
            Shoot(360, 900);
            StandInEngine.Run(5f);
            // The won game's controller is kept, so the test can show that Restart builds a new
            // one with level 2's full ring of 12.
            var won = GameControl.Instance;
            Host.Player.Click("Canvas/ViewRoot/GameSettlementView(Clone)/RestartLevel");
            StandInEngine.Run(4f);
            Assert.NotSame(won, GameControl.Instance);
            Assert.Equal(2, GameControl.LevelID);
            Assert.Equal(12, BeadWheel.Instance.beadCount);
            Assert.False(Shown("Canvas/ViewRoot/GameSettlementView(Clone)"));
            // The new wheel must be stopped and zeroed again, as in Play, so the two shots at the
            // same point win once more.
            BeadWheel.Instance.rotateAnimation.angularVelocity = 0;
            BeadWheel.Instance.rotateAnimation.transform.rotation = Quaternion.identity;
            Shoot(360, 900);
            Shoot(360, 900);
            StandInEngine.Run(5f);
            // Quit after the second win must close the game view and show the map.
            Host.Player.Click("Canvas/ViewRoot/GameSettlementView(Clone)/QuitLevel");
            StandInEngine.Run(2f);
            Assert.True(Shown(Map + "levelContext"));
            Assert.False(Shown(Game.TrimEnd('/')));
        }
    
        [Fact]
        public void BeadsCutOffFromTheInnerRingDropAndALinkKeepsThem()
        {
            Level2();
            // A colour-2 bead at (0, −4) touches nothing, so it is the single cut-off group. A
            // colour-1 bead at (1, −3) then links it back, and no group is left to drop.
            BeadWheel.Instance.AddBead(0, -4, BeadType.bubble_2);
            var chips = BeadWheel.Instance.CheckChip();
            Assert.Single(chips);
            Assert.Equal(new Point(0, -4), chips[0].Single().point);
            BeadWheel.Instance.AddBead(1, -3, BeadType.bubble_1);
            Assert.Empty(BeadWheel.Instance.CheckChip());
        }

        [Fact]
        public void StarsFollowTheShareOfTheWheelCleared()
        {
            Level2();
            // The 12 ring positions are written as "x|y" keys that the Point constructor takes.
            var ring = new[] { "4|0", "-4|0", "3|1", "3|-1", "-3|1", "-3|-1", "2|2", "-2|2", "2|-2", "-2|-2", "0|2", "0|-2" };
            // Removing 5 of 12 beads earns 1 star. The sixth removal makes 6 of 12, so progress is
            // 50 and 2 stars are earned. Clearing all 12 earns 3.
            foreach (string key in ring.Take(5)) BeadWheel.Instance.RemoveBead(new Point(key));
            GameControl.Instance.CheckState();
            Assert.Equal(1, Mtest.Instance.achievenum);
            BeadWheel.Instance.RemoveBead(new Point(ring[5]));
            GameControl.Instance.CheckState();
            Assert.Equal(50, GameControl.Instance.progress);
            Assert.Equal(2, Mtest.Instance.achievenum);
            foreach (string key in ring.Skip(6)) BeadWheel.Instance.RemoveBead(new Point(key));
            GameControl.Instance.CheckState();
            Assert.Equal(3, Mtest.Instance.achievenum);
        }
    
        [Fact]
        public void ABeadAtTheWallEndsTheRunAndTheFirstFailRevivesFree()
        {
            Level2();
            // The player is aiming when the run ends: lifting the finger then fires nothing.
            Input.mousePosition = new Vector3(360, 900, 0);
            GameObject field = GameControl.Instance.gameObject;
            ExecuteEvents.ExecuteHierarchy(field, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
            // A bead placed at (18, 0) lies at the wall, and this CheckState ends the run as a
            // wall loss.
            BeadWheel.Instance.AddBead(18, 0, BeadType.bubble_2);
            BeadWheel.Instance.CheckState();
            StandInEngine.Run(3f);
            int queued = Cannon.Instance.beads.Count;
            ExecuteEvents.ExecuteHierarchy(field, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
            Assert.Equal(queued, Cannon.Instance.beads.Count);
            Assert.Equal(GameControl.GameOverType.wall, GameControl.Instance.gameOverType);
            Assert.Equal("You Hit The Wall.", Find("Canvas/ViewRoot/GameFailedView(Clone)/infoText").GetComponent<UnityEngine.UI.Text>().text);
            // This is the first fail, so the Revive click brings the game back without an ad.
            // adReviveCount stays 0 and no rewarded ad is logged.
            Assert.Equal(1, GameData.FailCount);
            Host.Player.Click("Canvas/ViewRoot/GameFailedView(Clone)/plateGO/Revive");
            Assert.False(GameControl.Instance.gameOver);
            Assert.Equal(0, GameControl.Instance.adReviveCount);
            Assert.False(Logged("ADS.ShowReward"));
        }
    
        [Fact]
        public void AnEndlessBoardClearedEarnsAStarAndANewBoard()
        {
            // Thirty-three levels at 3 stars open the first endless mode, as in the lock test.
            Record(Enumerable.Repeat(3, 33).ToArray());
            Enter();
            Host.Player.Click(Map + "Endless1");
            StandInEngine.Run(4f);
            var first = GameControl.Instance;
            Assert.True(first.isInfinity);
            // The beads are copied into a list before removal, so the loop does not walk the
            // children while they are being removed.
            foreach (var bead in BeadWheel.Instance.beadContent.GetComponentsInChildren<Bead>().Where(b => b.inWheel).ToList())
                BeadWheel.Instance.RemoveBead(bead.point);
            first.CheckState();
            StandInEngine.Run(2f);
            // A cleared endless board earns one star and builds a new controller, still endless
            // and with beads on the wheel. Zeroing the star and reloading shows the star was
            // saved.
            Assert.Equal(1, GameData.Infinites[0].numStar);
            Assert.NotSame(first, GameControl.Instance);
            Assert.True(GameControl.Instance.isInfinity);
            Assert.True(BeadWheel.Instance.beadCount > 0);
            GameData.Infinites[0].numStar = 0;
            GameData.Init();
            Assert.Equal(1, GameData.Infinites[0].numStar);
        }
    
        [Fact]
        public void AnEmptyCannonBringsPunishmentBeadsAndRefills()
        {
            Level2();
            // Each bead is removed from the cannon's list and destroyed, so the empty cannon is
            // what CheckState(false) sees.
            foreach (var bead in Cannon.Instance.beads.ToList()) { Cannon.Instance.Remove(bead); Object.Destroy(bead.gameObject); }
            GameControl.Instance.CheckState(false);
            StandInEngine.Run(4f);
            // The empty cannon adds 3 punishment beads to the wheel, 12 + 3 = 15, and fills the
            // cannon again to 6.
            Assert.Equal(12 + 3, BeadWheel.Instance.beadCount);
            Assert.Equal(6, Cannon.Instance.beads.Count);
        }
    }
}
