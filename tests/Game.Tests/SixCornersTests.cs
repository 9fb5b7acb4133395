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
    public class SixCornersTests : EngineTest
    {
        const string Classic = "UICamera/Classic/";

        public SixCornersTests() { FreshStatics(); }

        /// <summary>The game's static state as a new start of the program has it.</summary>
        static void FreshStatics()
        {
            foreach (var f in typeof(GameEventManager).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
            GameManager.SceneList.Clear();
            GameManager.maxnum = GameManager.currentscore = GameManager.currentstarnum = GameManager.opponentscore = 0;
            GameManager.SkinID = GameManager.skintrialid = 0;
            DataManager.Names.Clear(); DataManager.Sensitive.Clear(); DataManager.CPList.Clear(); DataManager.BPList.Clear();
            TeachCtrl.Stage = 0;
            TitleCtrl.bo_Matching = false;
            UIEvents.bo_move = false; UIEvents.bo_Set = true;
            BattleCtrl.bo_Start = false; BattleCtrl.TurnNum = 0;
            DailyGift.bo_get = DailyGift.bo_readtime = false;
            GameEggsCtrl.SevenList.Clear();
        }

        /// <summary>Enters the game as a player who has done the tutorial, unless new.</summary>
        void Enter(bool newPlayer = false)
        {
            if (!newPlayer) PlayerPrefs.SetInt("SixCornersNewPlayer000", 1);
            Load("SixCornersGameScene");
            StandInEngine.Run(1f);
        }

        static RandomHex Piece { get { return ClassicCtrl.Instance.rh; } }
        static Map Cell(int row, int col) { return GameManager.MapArray[row][col]; }

        /// <summary>Drags the piece so that its tile lands on the cell, as a finger would.</summary>
        static void DragTo(Map cell, int tile = 0, string control = Classic + "HexCtrl")
        {
            RandomHex rh = UIEvents.UICtrl;
            Vector3 d = cell.Pos - rh.mHex[tile].transform.position;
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
            FreshStatics();
            Application.offline = false;
            Menu("{\"gameState\":\"on\",\"smallIcon\":[{\"id\":\"3\",\"name\":\"Six\",\"type\":\"base\",\"state\":\"0\",\"sort\":\"1\",\"tag\":\"\",\"des\":\"\",\"icon\":\"\"}],\"bigIcon\":[]}");
            Load("MainScene");
            Host.Player.Click("Canvas/UIMain/OnlineScrollView/Content/BtnMenuItem(Clone)");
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
            Host.Player.Click(Classic + "HexCtrl");
            StandInEngine.Run(0.5f);
            Assert.True(Piece.mHex[0].transform.position.x > Piece.mHex[1].transform.position.x);

            Cell(3, 3).Num = 5;
            DragTo(Cell(3, 3), 1);
            Assert.Equal(Piece.StartPos, Piece.transform.position);
            Assert.Equal(5, Cell(3, 3).Num);
            Assert.Equal(0, Cell(3, 4).Num);

            DragTo(Cell(3, 5), 0);
            Assert.Equal(1, Cell(3, 5).Num);
            Assert.Equal(2, Cell(3, 4).Num);
            StandInEngine.Run(1f);
            Assert.Equal(Piece.StartPos, Piece.transform.position);
            Assert.True(Shown(Classic + "Hex/Hex0"));
        }

        [Fact]
        public void EqualNumbersMergeUpTheChainWithScoreAndCombo()
        {
            Enter();
            Cell(3, 3).Num = 1; Cell(3, 4).Num = 1;
            Cell(4, 1).Num = 2; Cell(4, 2).Num = 2;
            Piece.Appear(0, 1);
            DragTo(Cell(3, 2));
            StandInEngine.Run(0.8f);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<AddScore>(), a => a.ComboSp.enabled);
            StandInEngine.Run(1f);
            Assert.Equal(3, Cell(3, 2).Num);
            Assert.All(new[] { Cell(3, 3), Cell(3, 4), Cell(4, 1), Cell(4, 2) }, c => Assert.Equal(0, c.Num));
            // Two 1s at combo 1, then two 2s at combo 2.
            Assert.Equal(1 * 1 * 2 + 2 * 2 * 2, GameManager.CurrentScore);
            Assert.Equal("10", Find(Classic + "Score").GetComponent<TextMesh>().text);
            Assert.DoesNotContain(Logs, l => l.StartsWith("Exception"));
        }

        /// <summary>Numbers 1 to 6 with no two neighbours equal, so nothing merges and nothing fits.</summary>
        static void FillBoard()
        {
            var cells = GameManager.MapArray.SelectMany(r => r).ToList();
            foreach (var c in cells)
            {
                var near = cells.Where(o => o != c && (o.Pos - c.Pos).magnitude < 1f).Select(o => o.Num).ToList();
                c.Num = Enumerable.Range(1, 6).First(n => !near.Contains(n));
            }
        }

        [Fact]
        public void NoPlaceLeftEndsTheGameWithTheRecordAndRestartClearsTheBoard()
        {
            PlayerPrefs.SetInt("SixCornersClassicScore", 120);
            Enter();
            Assert.Equal(120, GameManager.CurrentScore);
            FillBoard();
            Host.Player.Click(Classic + "Btn_Rubbish");
            StandInEngine.Run(2f);
            Assert.True(Shown("UICamera/Finish/Share"));
            Assert.Equal("游 戏 结 束", Find("UICamera/Finish/Text").GetComponent<TextMesh>().text);
            Assert.Equal(120, GameManager.ClassicRecord);
            Assert.True(ShareCtrl.bo_NewRecord);
            Assert.Equal(0, PlayerPrefs.GetInt("SixCornersClassicScore", -1));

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
            Assert.True(Shown(Classic + "Teach"));
            Assert.False(Shown(Classic + "Btn_Rubbish"));
            Assert.False(Cell(0, 0).GetComponent<Collider>().enabled);
            DragTo(Cell(3, 3));
            StandInEngine.Run(1f);
            DragTo(Cell(3, 4));
            StandInEngine.Run(1f);
            DragTo(Cell(4, 3));
            StandInEngine.Run(1f);
            Assert.Equal(3, TeachCtrl.Stage);
            Host.Player.Click(Classic + "HexCtrl");
            StandInEngine.Run(0.5f);
            Assert.Equal("", Find(Classic + "Teach/Text").GetComponent<TextMesh>().text);
            DragTo(Cell(4, 2));
            StandInEngine.Run(1.5f);
            Assert.Equal(3, Cell(3, 2).Num);
            Host.Player.Click(Classic + "Btn_Rubbish");
            StandInEngine.Run(0.5f);
            Assert.Equal("发光的六边形为合成点", Find(Classic + "Teach/Text").GetComponent<TextMesh>().text);
            DragTo(Cell(3, 1));
            StandInEngine.Run(1.5f);
            Assert.Equal(4, Cell(3, 1).Num);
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
            Host.Player.Click(Classic + "Btn_Rubbish");
            StandInEngine.Run(2f);
            Host.Player.Click("UICamera/Finish/Btn_Again");
            StandInEngine.Run(1f);
        }

        /// <summary>The title screen, the matching closed.</summary>
        void ToTitle()
        {
            ToTitleMatching();
            Host.Player.Click("UICamera/Title/Matching/Btn_Cancel");
            StandInEngine.Run(1f);
            Assert.False(Shown("UICamera/Title/Matching"));
        }

        [Fact]
        public void PKMatchesTheAIWhoseTurnsAndTimeoutsCostHPUntilOneLoses()
        {
            ToTitleMatching();
            Assert.True(Shown("UICamera/Title/Matching"));
            StandInEngine.Run(13f);
            Assert.Equal(new[] { GameManager.SceneName.Battle }, GameManager.SceneList);
            var battle = BattleCtrl.Instance;
            Assert.Equal(100, battle.P2Hp);
            int aiTurns = 0;
            bool aiPlaced = false;
            for (int i = 0; i < 400 && !Shown("UICamera/Finish"); i++)
            {
                bool myTurn = battle.bo_MyTurn;
                StandInEngine.Run(0.5f);
                if (!myTurn && battle.bo_MyTurn) aiTurns++;
                aiPlaced |= GameManager.MapArray.SelectMany(r => r).Any(c => c.Num > 0);
            }
            Assert.True(aiTurns > 0 && aiPlaced);
            Assert.Equal(0, battle.P1Hp);
            Assert.Equal("0", battle.T_P1hp.text);
            StandInEngine.Run(2f);
            Assert.True(Shown("UICamera/Finish/BattleBoard/Board1/Fail"));
            int change = int.Parse(Find("UICamera/Finish/BattleBoard/Board1/Score").GetComponent<TextMesh>().text);
            Assert.InRange(change, -25, -16);
            Assert.Equal(1000 + change, GameManager.PKScore);
            Assert.Equal(0, GameManager.PKWinCount);

            Host.Player.Click("UICamera/Finish/Btn_Again");
            StandInEngine.Run(13f);
            Assert.Equal(new[] { GameManager.SceneName.Battle }, GameManager.SceneList);
            Host.Player.Key(KeyCode.S);
            StandInEngine.Run(3f);
            Assert.True(Shown("UICamera/Finish/BattleBoard/Board1/Success"));
            Assert.Equal(1, GameManager.PKWinCount);
            Assert.DoesNotContain(Logs, l => l.StartsWith("Exception"));
        }
    }
}
