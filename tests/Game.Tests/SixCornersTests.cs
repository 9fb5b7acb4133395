// The SixCorners jobs as a player runs them from the menu and the game's screens, and the rules
// under them: the board's fit and merge chain, scoring, the AI's move, redeem codes, the gift clock.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using SixCornersProject;
using SixCornersProject.SixMap;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Every test starts with FreshStatics, because the game keeps much of its state in static
    /// fields that outlive a scene load and a Restart. The assembly attribute runs tests one at a
    /// time, so no other test touches these statics meanwhile.
    /// </summary>
    public class SixCornersTests : EngineTest
    {
        /// <summary>
        /// Path prefix of the Classic mode's objects under the UI camera.
        /// </summary>
        const string Classic = "UICamera/Classic/";

        public SixCornersTests() { FreshStatics(); }

        /// <summary>The game's static state as a new start of the program has it.</summary>
        static void FreshStatics()
        {
            // Nulls every static delegate field of GameEventManager, so handlers added by objects
            // of an earlier run no longer fire.
            foreach (var f in typeof(GameEventManager).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
            GameManager.SceneList.Clear();
            // The chained assignment sets all four values to 0.
            GameManager.maxnum = GameManager.currentscore = GameManager.currentstarnum = GameManager.opponentscore = 0;
            GameManager.SkinID = GameManager.skintrialid = 0;
            DataManager.Names.Clear(); DataManager.Sensitive.Clear(); DataManager.CPList.Clear(); DataManager.BPList.Clear();
            TeachCtrl.Stage = 0;
            TitleCtrl.bo_Matching = false;
            UIEvents.bo_move = false; UIEvents.bo_Set = true;
            BattleCtrl.bo_Start = false; BattleCtrl.TurnNum = 0;
            DailyGift.bo_get = DailyGift.bo_readtime = false;
            // The daily gift count starts at 1, and the title gift test expects it to step from 1
            // to 2.
            GameManager.DailyGiftNum = 1; GameManager.DailyGiftTime = 0;
            GameEggsCtrl.SevenList.Clear();
        }

        /// <summary>Enters the game as a player who has done the tutorial, unless new.</summary>
        void Enter(bool newPlayer = false)
        {
            // The key ending in 000 marks the tutorial as done for account id 000; the account
            // test sets the same kind of key for 777.
            if (!newPlayer) PlayerPrefs.SetInt("SixCornersNewPlayer000", 1);
            Load("SixCornersGameScene");
            // One second of frames lets the scene start and the first piece appear.
            StandInEngine.Run(1f);
        }

        /// <summary>
        /// The piece the Classic controller currently offers; tests call Appear on it with a style
        /// first and then the tiles' numbers.
        /// </summary>
        static RandomHex Piece { get { return ClassicCtrl.Instance.rh; } }
        /// <summary>
        /// MapArray is indexed by row, then by column within the row.
        /// </summary>
        static Map Cell(int row, int col) { return GameManager.MapArray[row][col]; }

        /// <summary>Drags the piece so that its tile lands on the cell, as a finger would.</summary>
        static void DragTo(Map cell, int tile = 0, string control = Classic + "HexCtrl")
        {
            // Reads the piece the drag control moves rather than Piece, so the same helper also
            // works for the Battle control.
            RandomHex rh = UIEvents.UICtrl;
            Vector3 d = cell.Pos - rh.mHex[tile].transform.position;
            // The world offset is multiplied by 100 before it goes to Drag: a cell 1.2 units right
            // of and 0.5 below the tile gives a drag of 120 and -50.
            Host.Player.Drag(control, d.x * 100f, d.y * 100f);
        }

        static string Tip { get { return GameManager.Instance.Tips.t.text; } }

        [Fact]
        public void TheMenuEntersClassicDirectlyAndThroughTheLoadingScreen()
        {
            Application.offline = true;
            Load("MainScene");
            Host.Player.Click("Canvas/UIMain/LocalScrollView/Content/Btn_SixCorn");
            StandInEngine.Run(1f);
            Assert.Equal("SixCornersGameScene", ActiveScene);
            Assert.True(Shown(Classic + "Hex/Hex0"));
            Assert.Equal(new[] { GameManager.SceneName.Classic }, GameManager.SceneList);

            Restart();
            // FreshStatics runs again so the second run starts without the first run's SceneList
            // entry.
            FreshStatics();
            Application.offline = false;
            DefaultConfig();
            Load("MainScene");
            // The shipped menu is expected to list SixCorners as clone 2, which goes through the
            // loading screen; three seconds cover the loading and the scene start.
            Host.Player.Click("Canvas/UIMain/OnlineScrollView/Content/BtnMenuItem(Clone)[2]");
            Assert.Equal("LoadingScreen", ActiveScene);
            StandInEngine.Run(3f);
            Assert.Equal("SixCornersGameScene", ActiveScene);
            Assert.True(Shown(Classic + "Hex"));
        }

        [Fact]
        public void APieceRotatesOnATapIsPlacedOnAFitAndGoesBackFromABadPlace()
        {
            Enter();
            Piece.Appear(1, 1, 2);
            // A tap without a drag rotates the piece, and after half a second tile 0 is expected
            // to sit right of tile 1.
            Host.Player.Click(Classic + "HexCtrl");
            StandInEngine.Run(0.5f);
            Assert.True(Piece.mHex[0].transform.position.x > Piece.mHex[1].transform.position.x);

            // A 5 where tile 1 would land makes the drop fail, so the piece returns to StartPos
            // and the board keeps its 5 and its empty neighbour.
            Cell(3, 3).Num = 5;
            DragTo(Cell(3, 3), 1);
            Assert.Equal(Piece.StartPos, Piece.transform.position);
            Assert.Equal(5, Cell(3, 3).Num);
            Assert.Equal(0, Cell(3, 4).Num);

            Assert.Contains("Hex0 <1>\n", Host.Player.Tree(Classic + "Hex"));
            // Dropping tile 0 on (3,5) puts tile 1 on (3,4), to its left after the rotation.
            DragTo(Cell(3, 5), 0);
            Assert.Equal(1, Cell(3, 5).Num);
            Assert.Equal(2, Cell(3, 4).Num);
            // Takes the lines of the board's object tree that show a number other than 0 and cuts
            // each to the number from a fixed offset. In tree order they are the 5 set above, then
            // the new 2 and 1.
            Assert.Equal(new[] { "<5>", "<2>", "<1>" }, Host.Player.Tree(Classic + "MapCollection").Split('\n').Where(l => l.Contains('<') && !l.EndsWith("<0>")).Select(l => l.Trim().Substring(11)));
            // After a second, a fresh piece waits at StartPos.
            StandInEngine.Run(1f);
            Assert.Equal(Piece.StartPos, Piece.transform.position);
            Assert.True(Shown(Classic + "Hex/Hex0"));
        }

        [Fact]
        public void EqualNumbersMergeUpTheChainWithScoreAndCombo()
        {
            Enter();
            // Two 1s beside the drop cell and two 2s next to it in the next row: a 1 placed at
            // (3,2) makes three 1s, which become a 2 there, which then makes three 2s.
            Cell(3, 3).Num = 1; Cell(3, 4).Num = 1;
            Cell(4, 1).Num = 2; Cell(4, 2).Num = 2;
            Piece.Appear(0, 1);
            DragTo(Cell(3, 2));
            StandInEngine.Run(0.8f);
            // Partway through, at least one score popup is expected to show the combo sprite.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<AddScore>(), a => a.ComboSp.enabled);
            StandInEngine.Run(1f);
            Assert.Equal(3, Cell(3, 2).Num);
            Assert.All(new[] { Cell(3, 3), Cell(3, 4), Cell(4, 1), Cell(4, 2) }, c => Assert.Equal(0, c.Num));
            // Two 1s at combo 1, then two 2s at combo 2.
            Assert.Equal(1 * 1 * 2 + 2 * 2 * 2, GameManager.CurrentScore);
            // The score label shows the same 10.
            Assert.Equal("10", Find(Classic + "Score").GetComponent<TextMesh>().text);
            Assert.DoesNotContain(Logs, l => l.StartsWith("Exception"));
        }

        /// <summary>Numbers 1 to 6 with no two neighbours equal, so nothing merges and nothing fits.</summary>
        static void FillBoard()
        {
            // Flattens the board in row order, so each cell's pick sees the numbers already given
            // to earlier cells.
            var cells = GameManager.MapArray.SelectMany(r => r).ToList();
            foreach (var c in cells)
            {
                // Cells closer than one world unit to c count as its neighbours; a neighbour still
                // at 0 adds 0, which never blocks a pick.
                var near = cells.Where(o => o != c && (o.Pos - c.Pos).magnitude < 1f).Select(o => o.Num).ToList();
                // Takes the smallest of 1 to 6 that no neighbour holds: on an empty board the
                // first cell's neighbours all hold 0, so it gets 1, and any later neighbour of it
                // gets 2 or more.
                c.Num = Enumerable.Range(1, 6).First(n => !near.Contains(n));
            }
        }

        [Fact]
        public void TenPairsDraggedOntoTheBoardAreEachPlaced()
        {
            Enter();
            // A diagonal pair: its tiles' targets settle a frame after the finger's last move.
            foreach (var cell in new[] { Cell(1, 0), Cell(1, 1), Cell(2, 0), Cell(2, 1), Cell(2, 2), Cell(3, 0), Cell(3, 1), Cell(4, 0), Cell(4, 1), Cell(4, 2) })
            {
                // Clears every cell first, so each pair lands on an empty board.
                foreach (var c in GameManager.MapArray.SelectMany(r => r)) c.Clear();
                Piece.Appear(3, 1, 2);
                DragTo(cell);
                // Tile 0 carries its 1 onto the target cell, and exactly one cell must hold the 2.
                Assert.Equal(1, cell.Num);
                Assert.Single(GameManager.MapArray.SelectMany(r => r), c => c.Num == 2);
                // One second lets the next piece appear before the next drop.
                StandInEngine.Run(1f);
            }
        }

        [Fact]
        public void TheLastDropOnTheBoardEndsTheGameWithTheRecordAndRestartClearsTheBoard()
        {
            // The saved score and highest number are read back on entering, as the score of 120
            // shows.
            PlayerPrefs.SetInt("SixCornersClassicScore", 120);
            PlayerPrefs.SetInt("SixCornersClassicMaxNum", 7);
            Enter();
            Assert.Equal(120, GameManager.CurrentScore);
            // Fills every cell with no equal neighbours and then empties one, so the single drop
            // there fills the board without a merge.
            FillBoard();
            // The cell below the board's middle, where the buttons' colliders once stood.
            int n = Cell(5, 2).Num;
            Cell(5, 2).Clear();
            // Style 0 carries the number the cell had, which by FillBoard's rule matches none of
            // its neighbours.
            Piece.Appear(0, n);
            DragTo(Cell(5, 2));
            Assert.Equal(n, Cell(5, 2).Num);
            StandInEngine.Run(2f);
            Assert.True(Shown("UICamera/Finish/Share"));
            Assert.Equal("游 戏 结 束", Find("UICamera/Finish/Text").GetComponent<TextMesh>().text);
            // The score of 120 becomes the record, both labels show it, and the saved running
            // score is reset to 0.
            Assert.Equal(120, GameManager.ClassicRecord);
            Assert.Equal("120", Text("UICamera/Finish/Score"));
            Assert.Equal("120", Text("UICamera/Finish/Record"));
            Assert.True(ShareCtrl.bo_NewRecord);
            Assert.Equal(0, PlayerPrefs.GetInt("SixCornersClassicScore", -1));

            // ReStart hides Finish, zeroes the score and the board, and offers a new piece.
            Host.Player.Click("UICamera/Finish/ReStart");
            StandInEngine.Run(1f);
            Assert.False(Shown("UICamera/Finish"));
            Assert.Equal(0, GameManager.CurrentScore);
            Assert.All(GameManager.MapArray.SelectMany(r => r), c => Assert.Equal(0, c.Num));
            Assert.True(Shown(Classic + "Hex/Hex0"));
        }

        [Fact]
        public void ANewPlayerIsTaughtCellByCellAndGets100Coins()
        {
            Enter(newPlayer: true);
            // A new player gets the tutorial: the rubbish button is hidden and (0,0) takes no
            // input.
            Assert.True(Shown(Classic + "Teach"));
            Assert.False(Shown(Classic + "Btn_Rubbish"));
            Assert.False(Cell(0, 0).GetComponent<Collider>().enabled);
            // Each of the three drops is one tutorial step, and the stage is expected to reach 3
            // after them.
            DragTo(Cell(3, 3));
            StandInEngine.Run(1f);
            DragTo(Cell(3, 4));
            StandInEngine.Run(1f);
            DragTo(Cell(4, 3));
            StandInEngine.Run(1f);
            Assert.Equal(3, TeachCtrl.Stage);
            // The tap step takes no drag: the pair stays for the tap.
            DragTo(Cell(4, 2), 1);
            StandInEngine.Run(1f);
            Assert.Equal(3, TeachCtrl.Stage);
            Assert.True(Cell(4, 2).Bo_Empty);
            // The tap rotates the pair and clears the hint text.
            Host.Player.Click(Classic + "HexCtrl");
            StandInEngine.Run(0.5f);
            Assert.Equal("", Find(Classic + "Teach/Text").GetComponent<TextMesh>().text);
            // This drop on (4,2) is expected to merge into a 3 at (3,2).
            DragTo(Cell(4, 2));
            StandInEngine.Run(1.5f);
            Assert.Equal(3, Cell(3, 2).Num);
            // The rubbish button is a tutorial step here: pressing it shows the merge-point hint,
            // and the next drop makes a 4 at (3,1).
            Host.Player.Click(Classic + "Btn_Rubbish");
            StandInEngine.Run(0.5f);
            Assert.Equal("发光的六边形为合成点", Find(Classic + "Teach/Text").GetComponent<TextMesh>().text);
            DragTo(Cell(3, 1));
            StandInEngine.Run(1.5f);
            Assert.Equal(4, Cell(3, 1).Num);
            // Finishing ends new-player mode, pays 100 coins, hides the tutorial, turns input on
            // (0,0) back on and shows the back button.
            Assert.False(GameManager.isNew);
            Assert.Equal(100, GameManager.CoinNum);
            Assert.StartsWith("恭喜你完成新手教程", Tip);
            Assert.False(Shown(Classic + "Teach"));
            Assert.True(Cell(0, 0).GetComponent<Collider>().enabled);
            Assert.True(Shown(Classic + "Btn_Back"));
        }

        /// <summary>Ends a Classic game and takes the Finish screen's "again": the title, matching.</summary>
        void ToTitleMatching()
        {
            Enter();
            FillBoard();
            // The filled board leaves the piece nowhere to go, so after the rubbish press the
            // Finish screen is expected within two seconds; Btn_Again there leads to the title
            // with matching open.
            Host.Player.Click(Classic + "Btn_Rubbish");
            StandInEngine.Run(2f);
            Host.Player.Click("UICamera/Finish/Btn_Again");
            StandInEngine.Run(1f);
        }

        /// <summary>The title screen, the matching closed.</summary>
        void ToTitle()
        {
            ToTitleMatching();
            // Cancel closes the matching panel and leaves the title screen.
            Host.Player.Click("UICamera/Title/Matching/Btn_Cancel");
            StandInEngine.Run(1f);
            Assert.False(Shown("UICamera/Title/Matching"));
        }

        [Fact]
        public void PKMatchesTheAIWhoseTurnsAndTimeoutsCostHPUntilOneLoses()
        {
            ToTitleMatching();
            Assert.True(Shown("UICamera/Title/Matching"));
            // Thirteen seconds of matching end in a battle against the AI.
            StandInEngine.Run(13f);
            Assert.Equal(new[] { GameManager.SceneName.Battle }, GameManager.SceneList);
            var battle = BattleCtrl.Instance;
            Assert.Equal(100, battle.P2Hp);
            int aiTurns = 0;
            bool aiPlaced = false;
            // Runs up to 400 half-second steps, 200 seconds in all, until Finish shows; the player
            // never moves, so each of the player's turns runs out.
            for (int i = 0; i < 400 && !Shown("UICamera/Finish"); i++)
            {
                bool myTurn = battle.bo_MyTurn;
                StandInEngine.Run(0.5f);
                // An AI turn is counted when the turn flag flips back to the player.
                if (!myTurn && battle.bo_MyTurn) aiTurns++;
                // Any non-zero cell shows that the AI has placed a tile.
                aiPlaced |= GameManager.MapArray.SelectMany(r => r).Any(c => c.Num > 0);
            }
            Assert.True(aiTurns > 0 && aiPlaced);
            // The timeouts bring the player down to 0 HP.
            Assert.Equal(0, battle.P1Hp);
            Assert.Equal("0", battle.T_P1hp.text);
            StandInEngine.Run(2f);
            Assert.True(Shown("UICamera/Finish/BattleBoard/Board1/Fail"));
            int change = int.Parse(Find("UICamera/Finish/BattleBoard/Board1/Score").GetComponent<TextMesh>().text);
            // The PK score starts at 1000, and the loss is expected to take between 16 and 25
            // points.
            Assert.InRange(change, -25, -16);
            Assert.Equal(1000 + change, GameManager.PKScore);
            Assert.Equal(0, GameManager.PKWinCount);

            Host.Player.Click("UICamera/Finish/Btn_Again");
            StandInEngine.Run(13f);
            Assert.Equal(new[] { GameManager.SceneName.Battle }, GameManager.SceneList);
            // Pressing S in a second battle is expected to end it as a win for the player.
            Host.Player.Key(KeyCode.S);
            StandInEngine.Run(3f);
            Assert.True(Shown("UICamera/Finish/BattleBoard/Board1/Success"));
            Assert.Equal(1, GameManager.PKWinCount);
            Assert.DoesNotContain(Logs, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void InPKATileDropsOnTheCentreCell()
        {
            ToTitleMatching();
            StandInEngine.Run(13f);
            while (!Shown("UICamera/Battle/HexCtrl")) StandInEngine.Step();
            foreach (var c in GameManager.MapArray.SelectMany(r => r)) c.Clear();
            // Clears the board and gives the battle piece a single 2.
            BattleCtrl.Instance.rh.Appear(0, 2);
            DragTo(Cell(3, 3), 0, "UICamera/Battle/HexCtrl");
            Assert.Equal(2, Cell(3, 3).Num);
        }

        static string Text(string path) { return Find(path).GetComponent<TextMesh>().text; }

        [Fact]
        public void TheRankListsPutThePlayerAmongTheTableRows()
        {
            // A saved rank of 3 and a record of 399500 put the player third in the Classic list.
            PlayerPrefs.SetInt("SixCornersClassicRank", 3);
            PlayerPrefs.SetInt("SixCornersClassicRecord", 399500);
            ToTitle();
            Host.Player.Click("UICamera/Title/Btn_Rank");
            StandInEngine.Run(1.5f);
            var rows = Find("UICamera/Rank/List/ClassicContent").GetComponentsInChildren<RankPlayer>();
            Assert.Equal(50, rows.Length);
            // Row 0 is the table's first entry, row 2 is the player under the default name, and
            // row 3 is a table row again.
            Assert.Equal(new[] { "1", "阿花001", "400000" }, new[] { rows[0].rank.text, rows[0].name.text, rows[0].score.text });
            Assert.Equal(new[] { "3", "拼拼酱", "399500" }, new[] { rows[2].rank.text, rows[2].name.text, rows[2].score.text });
            Assert.Equal("小鱼儿003", rows[3].name.text);
            Assert.Equal("3", Text("UICamera/Rank/MyRank"));

            // Btn_showB switches to the battle list and hides the Classic one.
            Host.Player.Click("UICamera/Rank/Btn_showB");
            StandInEngine.Run(1.5f);
            Assert.False(Shown("UICamera/Rank/List/ClassicContent"));
            rows = Find("UICamera/Rank/List/BattleContent").GetComponentsInChildren<RankPlayer>();
            Assert.Equal(50, rows.Length);
            Assert.Equal("2600", rows[0].score.text);
            // With no saved PK rank, the player's rank reads 488 and the score shows its starting
            // value of 1000.
            Assert.Equal("488", Text("UICamera/Rank/MyRank"));
            Assert.Equal("1000", Text("UICamera/Rank/MyScore"));
        }

        [Fact]
        public void SkinsAreBoughtWithEnoughCoinsOnlyAndSelected()
        {
            ToTitle();
            Host.Player.Click("UICamera/Title/Btn_Skin");
            StandInEngine.Run(1f);
            // Skin 1 is not owned and costs 600.
            Host.Player.Click("UICamera/Skin/1");
            Assert.Equal("购买", Text("UICamera/Skin/Btn_Skin/Text"));
            Assert.Equal("600", Text("UICamera/Skin/Btn_Skin/NeedGold"));
            // With 0 coins, the buy button opens the shop instead, and nothing else changes.
            Host.Player.Click("UICamera/Skin/Btn_Skin");
            Assert.True(Shown("UICamera/Shop"));
            Assert.Equal(0, GameManager.SkinID);
            Assert.Equal(1, GameManager.MySkinList);
            Host.Player.Click("UICamera/Shop/Board/Btn_Close");

            // With 700 coins, buying takes 600 and leaves 100, selects skin 1, and MySkinList
            // grows from 1 to 3.
            GameManager.CoinNum = 700;
            Host.Player.Click("UICamera/Skin/Btn_Skin");
            Assert.Equal(100, GameManager.CoinNum);
            Assert.Equal(1, GameManager.SkinID);
            Assert.Equal(3, GameManager.MySkinList);
            Assert.Equal("已选择", Text("UICamera/Skin/Btn_Skin/Text"));

            // Choosing skin 0, which is owned, costs nothing.
            Host.Player.Click("UICamera/Skin/0");
            Host.Player.Click("UICamera/Skin/Btn_Skin");
            Assert.Equal(0, GameManager.SkinID);
            Assert.Equal(100, GameManager.CoinNum);
            Assert.Equal(1, PlayerPrefs.GetInt("SixCornersMySelectSkin"));
        }

        [Fact]
        public void TheShopsPurchaseAnswersUnpaidAndItsFreeCoinsComeFiveTimesADay()
        {
            ToTitle();
            Host.Player.Click("UICamera/Title/Btn_Shop");
            StandInEngine.Run(2f);
            // Item 6 goes through the purchase call, which answers unpaid, so there are no coins
            // and the tip reports that the payment failed.
            Host.Player.Click("UICamera/Shop/Board/6");
            Assert.True(Logged("IAP.Purchase"));
            Assert.Equal(0, GameManager.CoinNum);
            Assert.Equal("支付失败！", Tip);

            // Six claims of Gift0: five pay 50 each, 250 in all, and the sixth only shows the
            // come-back-tomorrow tip.
            for (int i = 0; i < 6; i++) Host.Player.Click("UICamera/Shop/Board/Gift0");
            Assert.Equal(250, GameManager.CoinNum);
            Assert.Equal("明天继续领取金币！不见不散哦！", Tip);
        }

        [Fact]
        public void TheTitlesGiftIsDueWhenItShowsAndGivesTheCoinsItAnnounces()
        {
            ToTitle();
            // The label reading 免费金币, not a countdown, marks the gift as due.
            Assert.Equal("免费金币", Text("UICamera/Title/Gift/LeftTime"));
            Host.Player.Click("UICamera/Title/Gift");
            // The claim gives 10 coins and moves DailyGiftNum from the 1 that FreshStatics sets to
            // 2.
            Assert.Equal(10, GameManager.CoinNum);
            Assert.Equal("恭喜您获得了10金币！", Tip);
            Assert.Equal(2, GameManager.DailyGiftNum);
        }

        [Fact]
        public void TheFreeCoinsComeBackADayAfterTheFirstClaim()
        {
            // With five claims used and the first claim 23 hours ago, the day isn't over, so Gift0
            // pays nothing.
            PlayerPrefs.SetInt("SixCornersfreecointime", 5);
            PlayerPrefs.SetString("SixCornersfreecoinstarttime", DateTime.Now.AddHours(-23).Ticks.ToString());
            ToTitle();
            Host.Player.Click("UICamera/Title/Btn_Shop");
            Host.Player.Click("UICamera/Shop/Board/Gift0");
            Assert.Equal(0, GameManager.CoinNum);
            Host.Player.Click("UICamera/Shop/Board/Btn_Close");

            // Moving the first claim back a day and a second lets the claim pay 50 and restarts
            // the count at 1.
            PlayerPrefs.SetString("SixCornersfreecoinstarttime", DateTime.Now.AddHours(-24).AddSeconds(-1).Ticks.ToString());
            Host.Player.Click("UICamera/Title/Btn_Shop");
            Host.Player.Click("UICamera/Shop/Board/Gift0");
            Assert.Equal(50, GameManager.CoinNum);
            Assert.Equal(1, PlayerPrefs.GetInt("SixCornersfreecointime"));
        }

        [Fact]
        public void ARedeemCodeGivesItsRewardOnceAndAWrongOneIsRefused()
        {
            ToTitle();
            Host.Player.Click("UICamera/Title/Btn_Exchange");
            // Typing the code redeems it at once: 500 coins, plus 8 bins on top of the 3 a new
            // game has.
            Host.Player.Type("UICamera/Exchange/Input", "liubian0042");
            Assert.Equal(500, GameManager.CoinNum);
            Assert.Equal(3 + 8, GameManager.RubbishNum);
            Assert.Equal("恭喜您获得了500金币,8垃圾桶！", Tip);
            StandInEngine.Run(2.5f);
            // After 2.5 seconds the same code is refused and pays nothing.
            Host.Player.Type("UICamera/Exchange/Input", "liubian0042");
            Assert.Equal(500, GameManager.CoinNum);
            Assert.Equal("兑换码错误！", Tip);
        }

        [Fact]
        public void TheProfileKeepsAnEditedNameAgeAndGenderButRefusesSensitiveWords()
        {
            ToTitle();
            Host.Player.Click("UICamera/Title/Btn_Data");
            StandInEngine.Run(1f);
            Host.Player.Click("UICamera/DataScene/Board2/CommonMode/Btn_Edit");
            // A name with a sensitive word is refused, and the field goes back to the default
            // name.
            Host.Player.Type("UICamera/DataScene/Board2/NameMask/EditorName", "官方小王");
            Assert.Equal("您输入的内容含有敏感词汇", Tip);
            Assert.Equal("拼拼酱", Find("UICamera/DataScene/Board2/NameMask/EditorName").GetComponent<UnityEngine.UI.InputField>().text);
            Host.Player.Type("UICamera/DataScene/Board2/NameMask/EditorName", "小王");
            Host.Player.Type("UICamera/DataScene/Board2/EditorAge", "20");
            // Btn_Gender sets the gender to 1, and Btn_Check saves the name, age and gender.
            Host.Player.Click("UICamera/DataScene/Board2/Btn_Gender");
            Host.Player.Click("UICamera/DataScene/Board2/EditorMode/Btn_Check");
            Assert.Equal("小王", GameManager.MyName);
            Assert.Equal(20, GameManager.MyAge);
            Assert.Equal(1, GameManager.MyGender);
            Assert.Equal("小王", Text("UICamera/DataScene/Board2/CommonMode/Name"));
            // The saved name is checked as the exact string stored under SixCornersMyName.
            Assert.Equal("23567 29579", PlayerPrefs.GetString("SixCornersMyName"));
        }

        [Fact]
        public void TheSoundTogglesAndTheBackButtonsReturnToTheMenu()
        {
            Enter();
            // Turning sound off saves volume 0 and shows sprite 7; a second click restores volume
            // 1.
            Host.Player.Click(Classic + "Btn_Sound");
            Assert.Equal(0f, PlayerPrefs.GetFloat("SixCornersvolume", 1f));
            Assert.Equal(7, Find(Classic + "Btn_Sound").GetComponent<tk2dSprite>().spriteId);
            Host.Player.Click(Classic + "Btn_Sound");
            Assert.Equal(1f, PlayerPrefs.GetFloat("SixCornersvolume", 0f));
            Host.Player.Click(Classic + "Btn_Back");
            StandInEngine.Run(1f);
            Assert.Equal("MainScene", ActiveScene);

            Restart();
            FreshStatics();
            ToTitle();
            // The title's back button also returns to the menu, and so does Escape in Classic
            // below.
            Host.Player.Click("UICamera/Title/Btn_BackGameMain");
            StandInEngine.Run(0.5f);
            Assert.Equal("MainScene", ActiveScene);

            Restart();
            FreshStatics();
            Enter();
            Host.Player.Key(KeyCode.Escape);
            StandInEngine.Run(0.5f);
            Assert.Equal("MainScene", ActiveScene);
        }

        static int[] Allowed()
        {
            // CheckAllowStyle recomputes AllowStyle from the board, and the result is sorted so
            // that its order doesn't matter.
            Piece.CheckAllowStyle();
            return Piece.AllowStyle.OrderBy(x => x).ToArray();
        }

        [Fact]
        public void AStyleFitsOnlyWhereItsCellsAreEmptyAlongItsAxis()
        {
            Enter();
            FillBoard();
            // One empty cell on a full board allows only style 0, a single tile.
            Cell(3, 2).Clear();
            Assert.Equal(new[] { 0 }, Allowed());
            // Two empty cells side by side in row 3 also allow style 1.
            Cell(3, 3).Clear();
            Assert.Equal(new[] { 0, 1 }, Allowed());
            // An empty pair at (3,2) and (4,2) allows style 2 instead, and one at (3,2) and (4,1)
            // allows style 3.
            Cell(3, 3).Num = 1; Cell(4, 2).Clear();
            Assert.Equal(new[] { 0, 2 }, Allowed());
            Cell(4, 2).Num = 1; Cell(4, 1).Clear();
            Assert.Equal(new[] { 0, 3 }, Allowed());
            FillBoard();
            // (6,3) and (5,4) allow style 3 only from (6,3) with direction 1 or from (5,4) with
            // direction -1, and style 2 doesn't fit at (6,3).
            Cell(6, 3).Clear(); Cell(5, 4).Clear();
            Assert.Equal(new[] { 0, 3 }, Allowed());
            Assert.True(Cell(6, 3).FitStyle(3, 1) && !Cell(6, 3).FitStyle(3, -1) && Cell(5, 4).FitStyle(3, -1));
            Assert.False(Cell(6, 3).FitStyle(2));
        }

        [Fact]
        public void ACellIsGoodWhereATileWouldMakeThreeAndBadWhereItWouldLeaveAPair()
        {
            Enter();
            // A pair of 2s at (3,3) and (3,4), plus a lone 2 in the corner.
            Cell(3, 3).Num = 2; Cell(3, 4).Num = 2; Cell(0, 0).Num = 2;
            var good = new System.Collections.Generic.List<Map>();
            var bad = new System.Collections.Generic.List<Map>();
            foreach (var c in GameManager.MapArray.SelectMany(r => r)) c.CheckFitNum(2, 0, 0, good, bad);
            // The two touching cells have 8 other neighbours between them (6 + 6, minus each other
            // and the 2 they share), and each of these is good at level 3.
            Assert.Equal(8, good.Count);
            Assert.Contains(Cell(2, 3), good);
            Assert.All(good, c => Assert.Equal(3, c.FitLevel0));
            // The corner 2's three neighbours are bad, because a 2 there would only make a pair.
            Assert.Equal(new[] { Cell(0, 1), Cell(1, 0), Cell(1, 1) }, bad.OrderBy(c => c.Vertical).ThenBy(c => c.Horizontal));
            good.Clear(); bad.Clear();
            // Called with a trailing 1, the check puts its level in FitLevel1, and (0,1) counts as
            // good.
            Cell(0, 1).CheckFitNum(2, 0, 1, good, bad, 1);
            Assert.Equal(new[] { Cell(0, 1) }, good);
            Assert.Equal(3, Cell(0, 1).FitLevel1);
            good.Clear();
            // (6,0), away from all the 2s, gets no good entry.
            Cell(6, 0).CheckFitNum(2, 0, 0, good, bad);
            Assert.Empty(good);
        }

        [Fact]
        public void SevensMakeAStarWhoseFirstSevenIsExplainedAndThreeStarsClear()
        {
            // The saved highest number, 6, is below the 8 this chain reaches.
            PlayerPrefs.SetInt("SixCornersClassicMaxNum", 6);
            Enter();
            // Pairs of 5, 6, 7 and 8 around (3,2), so a 5 dropped there climbs through each pair
            // in turn.
            Cell(3, 3).Num = 5; Cell(3, 4).Num = 5;
            Cell(4, 2).Num = 6; Cell(4, 3).Num = 6;
            Cell(2, 1).Num = 7; Cell(2, 2).Num = 7;
            Cell(3, 1).Num = 8; Cell(4, 1).Num = 8;
            Piece.Appear(0, 5);
            DragTo(Cell(3, 2));
            StandInEngine.Run(2.5f);
            Assert.All(GameManager.MapArray.SelectMany(r => r), c => Assert.Equal(0, c.Num));
            // Each step scores number × 2 × combo: 10 + 24 + 42 + 64 = 140.
            Assert.Equal(5 * 2 * 1 + 6 * 2 * 2 + 7 * 2 * 3 + 8 * 2 * 4, GameManager.CurrentScore);
            // The chain leaves one star and an empty board, and MaxNum becomes 8.
            Assert.Equal(1, GameManager.CurrentStarNum);
            Assert.Equal(8, GameManager.MaxNum);
            // The first seven brings up StarEx, and the new-player key moves to 2.
            Assert.True(Shown(Classic + "StarEx"));
            Assert.Equal(2, PlayerPrefs.GetInt("SixCornersNewPlayer000"));
        }

        [Fact]
        public void TheSavedClassicBoardComesBackForTheSameAccountOnly()
        {
            // The Classic board is saved for account 000, the same account Enter marks as taught.
            PlayerPrefs.SetString("SixCornersClassicAccountID", "000");
            Enter();
            // A 4 placed by hand comes back after a restart, and its cell takes no input.
            Cell(2, 2).Num = 4;
            Restart();
            FreshStatics();
            Enter();
            Assert.Equal(4, Cell(2, 2).Num);
            Assert.False(Cell(2, 2).GetComponent<Collider>().enabled);

            // Switching the local account to 777, marked as taught so no tutorial starts, brings
            // back an empty board.
            PlayerPrefs.SetString("SixCornersLocalAccountID", "777");
            PlayerPrefs.SetInt("SixCornersNewPlayer777", 1);
            Restart();
            FreshStatics();
            Enter();
            Assert.Equal(0, Cell(2, 2).Num);
        }

        [Fact]
        public void TheAIDropsItsTileWhereItMerges()
        {
            PlayerPrefs.SetInt("SixCornersPKRank", 100);
            ToTitleMatching();
            StandInEngine.Run(13f);
            var battle = BattleCtrl.Instance;
            while (!battle.bo_MyTurn) StandInEngine.Step();
            while (battle.bo_MyTurn) StandInEngine.Step();
            int hp = battle.P1Hp;
            foreach (var c in GameManager.MapArray.SelectMany(r => r)) c.Clear();
            // A pair of 2s and a lone 1 elsewhere, with a single 2 for the AI.
            Cell(3, 3).Num = 2; Cell(3, 4).Num = 2; Cell(0, 0).Num = 1;
            BattlePlayer.Instance.Battlerh.Appear(0, 2);
            StandInEngine.Run(6f);
            // Within six seconds the AI's 2 has merged the pair: the pair is gone, one 3 is on the
            // board, and the player has lost 4 HP, 2 × 2.
            Assert.Equal(0, Cell(3, 3).Num + Cell(3, 4).Num);
            Assert.Equal(1, GameManager.MapArray.SelectMany(r => r).Count(c => c.Num == 3));
            Assert.Equal(hp - 2 * 2, battle.P1Hp);
        }

        [Fact]
        public void RedeemCodesNeedTheirFormAndRange()
        {
            ToTitle();
            Host.Player.Click("UICamera/Title/Btn_Exchange");
            // The codes 0000 and 5001 lie outside the accepted range and pay nothing.
            Host.Player.Type("UICamera/Exchange/Input", "liubian0000");
            Host.Player.Type("UICamera/Exchange/Input", "liubian5001");
            Assert.Equal(0, GameManager.CoinNum);
            // Letters after the prefix are refused with the wrong-code tip.
            Host.Player.Type("UICamera/Exchange/Input", "liubianabcd");
            Assert.Equal("兑换码错误！", Tip);
            // A code with the other prefix pays 666.
            Host.Player.Type("UICamera/Exchange/Input", "Hexagon5000");
            Assert.Equal(666, GameManager.CoinNum);
            // A six-digit code logs 校验错误 and pays nothing.
            Host.Player.Type("UICamera/Exchange/Input", "185470");
            Assert.True(Logged("校验错误"));
            Assert.Equal(666, GameManager.CoinNum);
        }
    }
}
