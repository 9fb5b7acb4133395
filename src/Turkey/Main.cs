/*
 * The play core's scene objects: Main holds the scene references the other scripts read and the
 * board engine; GameEngineTimeBased keeps the timed mode's clock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Turkey
{
    /// <summary>
    /// The level scene's root script: it starts the game (a saved one or the level to load), plays
    /// the queued animations and boosters, and after each move lets bricks fall, clears full rows
    /// with score, raises a new row (also whenever the bottom row is empty), checks the level-up
    /// and the end of room, and saves the game. Escape opens the pause menu.
    /// </summary>
    public class Main : MonoBehaviour
    {
        /// <summary>True while no drag, fall or animation is running on the board.</summary>
        public bool GameIdle = true;
        public gameEngine gameEngine = new gameEngine();
        public Transform Board;
        /// <summary>Points for each cell of a cleared row, times the rows cleared so far in the move.</summary>
        public int ScorePerCell = 10;
        public int ReviveGemCost = 30;
        public float StepSeconds = 0.1f;
        bool animating;

        public GameObject CanvasTutorial, CanvasTutorialSecondStep, pnlTutorial1, pnlTutorial2, pnlTutorialExplanation, pnlTutorialAction;
        public GameObject pnlTutorial1TopCurtain, pnlTutorial1BottomCurtain, pnlTutorial1ImgLogo, pnlTutorial1TxtTutorialTop;
        public GameObject btnTutorialModalContinue, btnTutorialModalContinueText, AnimTutorial;
        public GameObject imgGameOverDangerTeethTop, imgGameOverDangerTeethBottom;
        public GameObject txtBlowingBoosterCount, txtCleanColorsBoosterCount, txtSmashBlocksBoosterCount;
        public GameObject imgCleanColorIcon, imgSmashBlocksIcon;
        public GameObject CreatedHighlighter, FingerGesturesScript, phShamanEffectOnBlock;
        public GameObject prefabEffectUI_Press_02, prefabPresentIcon, prefabComboTimeIcon;
        public Transform Effect_ElectricGroundBlowing, Effect_Thunder;
        public List<Transform> DangerZoneBrickEffect;
        public List<Sprite> InGameBackgroundList;

        void Start()
        {
            LevelManager levels = LevelManager.SingleInstance;
            GameInProgress saved = GameData.SingleInstance.SavedGameInProgress ?? IOManager.SingleInstance.LoadGameInProgress();
            levels.ResetScene();
            levels.LoadScene();
            LevelItem level = levels.GetLevelItemToLoad();
            if (saved != null)
            {
                GameData.SingleInstance.SavedGameInProgress = saved;
                levels.LoadSavedGame();
                GameData.SingleInstance.SavedGameInProgress = null;
                level = GameData.SingleInstance.LevelItems.LevelListItem.Find(l => l.LevelNo == GameData.SingleInstance.CurrentLevel) ?? level;
                levels.LoadLevelData(new LevelItem { LevelNo = level.LevelNo, TargetLevelUpScore = level.TargetLevelUpScore, BrickList = level.BrickList, ColorList = level.ColorList, TargetList = level.TargetList, BrickSetup = new List<BrickLine>() });
                int[,] board = GameData.SingleInstance.boardMatrix;
                for (int i = 0; i < board.GetLength(0); i++)
                    for (int j = 0; j < board.GetLength(1); j++)
                        if (board[i, j] != 0 && (j == 0 || board[i, j - 1] != board[i, j])) gameEngine.SpawnBrick(board[i, j], i, j);
            }
            else
            {
                levels.LoadLevelData(level);
            }
            BoosterManager.SingleInstance.TrackBoosterRefill(GameData.SingleInstance.CurrentGameBoosters);
            SingletonManager.Instance.BackButtonAction.SetDefaultAction(() => GUIEventListener.Instance.PauseGame(null));
            GUIManager.SingleInstance.WriteCurrentLevelOnUI();
            GUIManager.SingleInstance.writeCurrentScoreToGUI();
            UpdateDominantColor();
            GUIManager.SingleInstance.ShowLevelStartModal();
        }

        void Update()
        {
            if (!GameData.SingleInstance.GameCanRun) return;
            AnimManager.SingleInstance.ProcessAnimList();
            bool inProgress = AnimTimingManager.SingleInstance.AnimationInProgress();
            // When a booster's animation ends, the board settles as after a move; an empty bottom
            // row (an empty board at the start or after a revive) lets a new row rise.
            if (GameIdle && !inProgress)
            {
                GameLogic.SingleInstance.CheckNthRow(0);
                if (animating || GameLogic.SingleInstance.AllowCreateRow) StartCoroutine(Settle());
            }
            // Play resumed at the end of room with no revive (the back key on the offer): game over.
            else if (!inProgress && GameLogic.SingleInstance.levelOver != null) EndOfRoom();
            animating = inProgress;
            if (GameData.SingleInstance.GameMode == GameModeEnum.Timed && GameIdle && SingletonManager.Instance.GameEngineTimeBased.RemainingTime <= 0)
            {
                GameIdle = false;
                if (!GameData.SingleInstance.CurrentGameExtraTimeGiven) GUIManager.SingleInstance.ShowExtraTimeProposal();
                else GUIManager.SingleInstance.ShowGameOverFull();
            }
        }

        /// <summary>Sent by TBDragToMoveCustom after a brick has been moved on the board.</summary>
        void OnBrickMoved()
        {
            StartCoroutine(Settle());
        }

        IEnumerator Settle()
        {
            GameIdle = false;
            yield return FallAndClear();
            GameLogic.SingleInstance.CheckNthRow(0);
            if (GameLogic.SingleInstance.AllowCreateRow)
            {
                GameLogic.SingleInstance.AllowCreateRow = false;
                RaiseRows();
                yield return new WaitForSeconds(StepSeconds);
                yield return FallAndClear();
            }
            UpdateDominantColor();
            if (GameLogic.SingleInstance.CheckLevelOver() != null)
            {
                EndOfRoom();
                yield break;
            }
            LevelManager.SingleInstance.CheckLevelUp();
            GameLogic.SingleInstance.ManageDangerZone();
            BoosterManager.SingleInstance.TrackBoosterRefill(GameData.SingleInstance.CurrentGameBoosters);
            IOManager.SingleInstance.SaveGameProgress();
            GameIdle = true;
        }

        /// <summary>Lets bricks fall while they can and clears full rows, until the board rests.</summary>
        IEnumerator FallAndClear()
        {
            while (true)
            {
                while (FallOnce()) yield return new WaitForSeconds(StepSeconds);
                if (!ClearFullRows()) yield break;
                yield return new WaitForSeconds(StepSeconds);
            }
        }

        bool FallOnce()
        {
            int[,] board = GameData.SingleInstance.boardMatrix;
            bool moved = false;
            for (int i = 1; i < board.GetLength(0); i++)
                for (int j = 0; j < board.GetLength(1); j++)
                {
                    int id = board[i, j];
                    if (id == 0 || (j > 0 && board[i, j - 1] == id)) continue;
                    int width = id % 4 == 0 ? 4 : id % 4;
                    bool free = true;
                    for (int k = j; k < j + width; k++) free &= board[i - 1, k] == 0;
                    if (!free) continue;
                    for (int k = j; k < j + width; k++) { board[i - 1, k] = id; board[i, k] = 0; }
                    GameObject brick = GameObject.Find(id.ToString());
                    if (brick != null) brick.transform.localPosition += Vector3.down;
                    moved = true;
                }
            return moved;
        }

        /// <summary>Removes every full row; each scores more than the one before it in the move.</summary>
        bool ClearFullRows()
        {
            int[,] board = GameData.SingleInstance.boardMatrix;
            bool cleared = false;
            for (int i = 0; i < board.GetLength(0); i++)
            {
                bool full = true;
                for (int j = 0; j < board.GetLength(1); j++) full &= board[i, j] != 0;
                if (!full) continue;
                var ids = new HashSet<int>();
                for (int j = 0; j < board.GetLength(1); j++) { ids.Add(board[i, j]); board[i, j] = 0; }
                foreach (int id in ids)
                {
                    GameData.SingleInstance.CurrentLevelBrickFeatureList.Remove(id.ToString());
                    GameObject brick = GameObject.Find(id.ToString());
                    if (brick != null) DestroyImmediate(brick);
                }
                GameData.SingleInstance.CurrentBonusMultiplier++;
                GameData.SingleInstance.CurrentScore += ScorePerCell * board.GetLength(1) * GameData.SingleInstance.ScoreConstantOneUnit * GameData.SingleInstance.CurrentBonusMultiplier;
                GUIManager.SingleInstance.writeCurrentScoreToGUI();
                SingletonManager.Instance.SoundTrigger.PlayRowDestroy();
                cleared = true;
            }
            return cleared;
        }

        /// <summary>Moves every brick up a row and brings in a new row at the bottom.</summary>
        void RaiseRows()
        {
            int[,] board = GameData.SingleInstance.boardMatrix;
            for (int i = board.GetLength(0) - 1; i > 0; i--)
                for (int j = 0; j < board.GetLength(1); j++) board[i, j] = board[i - 1, j];
            for (int j = 0; j < board.GetLength(1); j++) board[0, j] = 0;
            foreach (GameObject brick in GameObject.FindGameObjectsWithTag("Brick")) brick.transform.localPosition += Vector3.up;
            gameEngine.CreateRandomRow();
        }

        /// <summary>The colour with the most normal brick cells is the one the clean-colour booster takes.</summary>
        void UpdateDominantColor()
        {
            int[] cells = new int[Constants.colorList.Count];
            foreach (int id in GameData.SingleInstance.boardMatrix)
            {
                BrickFeature feature;
                if (id != 0 && GameData.SingleInstance.CurrentLevelBrickFeatureList.TryGetValue(id.ToString(), out feature) && feature.BrickType == BrickTypeEnum.Normal) cells[feature.BrickColorId]++;
            }
            int max = 0;
            for (int c = 1; c < cells.Length; c++) if (cells[c] > cells[max]) max = c;
            GameData.SingleInstance.CurrentDominantBrickColor = Constants.colorList[max];
            GUIManager.SingleInstance.ChangeBoosterBackgroundDominantColor(max);
        }

        /// <summary>No room left: a revive is offered while the game allows one, else the game is over.</summary>
        void EndOfRoom()
        {
            if (GameLogic.SingleInstance.CanReviveInThisGame())
            {
                GUIManager.SingleInstance.FindAndAnimateCrashedBlocksForRevival();
            }
            else GameOver();
        }

        void GameOver()
        {
            IOManager.SingleInstance.ResetGameInProgress();
            if (TurkeyAdsManager.Instance != null) TurkeyAdsManager.Instance.EnableCommentPanel();
            GUIManager.SingleInstance.FindAndAnimateCrashedBlocksOnGameOver();
            StartCoroutine(SaveHighScore());
        }

        /// <summary>
        /// Once play stops (the result screen has rated the score against the best before this
        /// game), a better score becomes the best and is saved.
        /// </summary>
        IEnumerator SaveHighScore()
        {
            while (GameData.SingleInstance.GameCanRun) yield return null;
            UserPref pref = GameData.SingleInstance.CurrentUserPref;
            if (GameData.SingleInstance.CurrentScore > pref.UserHighScore) pref.UserHighScore = GameData.SingleInstance.CurrentScore;
            IOManager.SingleInstance.SaveUserPref(pref);
        }

        public void ReviveWithGems()
        {
            if (GameData.SingleInstance.CurrentUserPref.Gems < ReviveGemCost)
            {
                SingletonManager.Instance.CanvasManager.ShowBuyGemModal();
                return;
            }
            FinancialHelper.SingleInstance.UsePlayerGems(ReviveGemCost, GemSinkSources.Booster);
            Revive();
        }

        public void ReviveWithAd()
        {
            TJAds.Param param = new TJAds.Param();
            param.cbi.Add(TJ.DevKit.EventType.发放奖励, Revive);
            TJAds.ShowReward(param);
        }

        /// <summary>The game goes on from the cleared board.</summary>
        void Revive()
        {
            GameData.SingleInstance.RevivalsUsedInThisGame++;
            GameLogic.SingleInstance.levelOver = null;
            GUIManager.SingleInstance.HideRevivalPopupAndContinueGameFlow();
            SingletonManager.Instance.BackButtonAction.DeleteOverrideAction();
            GUIManager.SingleInstance.WriteBoostersGemsToGUI();
            GameIdle = true;
        }

        public void DeclineRevive()
        {
            GUIManager.SingleInstance.CancelRevivalOption();
            GameOver();
        }
    }

    /// <summary>The timed mode's clock: it runs down from the mode's play time unless paused.</summary>
    public class GameEngineTimeBased : MonoBehaviour
    {
        public float RemainingTime = Constants.GamePlayTimeForTimeMode;
        public float MidBoardCounter;
        bool paused;

        public void PauseTimer() { paused = true; }

        public void ResumeTimer() { paused = false; }

        public void AddTime(float seconds) { RemainingTime += seconds; }

        public void ClearMidBoardCounter() { MidBoardCounter = 0; }

        void Update()
        {
            if (paused || GameData.SingleInstance.GameMode != GameModeEnum.Timed || !GameData.SingleInstance.GameCanRun) return;
            MidBoardCounter += Time.deltaTime;
            RemainingTime = Mathf.Max(0, RemainingTime - Time.deltaTime);
        }
    }

    /// <summary>The shaman's rank display.</summary>
    public class ShamanRanking : MonoBehaviour
    {
        public GameObject phShamanEffect;
    }
}
