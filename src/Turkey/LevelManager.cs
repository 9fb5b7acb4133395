/*
 * Chooses, builds and resets levels by keeping the shared GameData state in step with the level
 * lists that IOManager loads. Level lookups store the loaded list in GameData and fall back to the
 * last list entry when no level matches. LoadLevelData turns the chosen level into weighted colour
 * and brick lists and asks the game engine to create the starting rows. LoadScene, ResetScene and
 * LoadSavedGame create, clear or restore the per-game fields in GameData, and CheckLevelUp needs
 * GameData.LevelItems and CurrentLevelItem to have been set by an earlier level load. The tutorial
 * methods switch the tutorial canvas, its animation object and the game timer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

namespace Turkey
{
    /// <summary>
    /// Singleton: the private constructor means the only instance is the one SingleInstance creates
    /// on first use.
    /// </summary>
    public sealed class LevelManager
    {
        private LevelManager() { }

        /// <summary>
        /// Locking on padlock stops two threads that reach SingleInstance at the same moment from
        /// each creating an instance.
        /// </summary>
        private static readonly object padlock = new object();
        private static LevelManager _singleInstance = null;

        public static LevelManager SingleInstance
        {
            get
            {
                lock (padlock)
                {
                    if (_singleInstance == null)
                        _singleInstance = new LevelManager();

                    return _singleInstance;
                }
            }
        }

        /// <summary>
        /// Stores the level list in GameData and logs one line per level with the sum of its brick
        /// probabilities, for example "Level: 3 Prob Sum:100". If no UserPref is stored, it first
        /// saves one with LevelToLoad 1.
        /// </summary>
        private void TestLevelDataIntegrity()
        {
            UserPref userPref = IOManager.SingleInstance.GetUserPref();
            if (userPref == null)
            {
                userPref = new UserPref();
                userPref.LevelToLoad = 1;
                IOManager.SingleInstance.SaveUserPref(userPref);
            }

            Levels levels = IOManager.SingleInstance.GetLevels();

            GameData.SingleInstance.LevelItems = levels;
            string debugInfo = string.Empty;
            foreach (LevelItem levelItem in levels.LevelListItem)
            {
                debugInfo += "Level: " + levelItem.LevelNo + " Prob Sum:";
                int probSum = 0;
                foreach (Brick brick in levelItem.BrickList)
                {
                    probSum += brick.Probability;
                }
                debugInfo += probSum + "\n";
            }
            Debug.Log(debugInfo);
        }

        /// <summary>
        /// Also refreshes GameData.LevelItems, which CheckLevelUp searches later.
        /// </summary>
        public LevelItem GetLevelItemToLoad()
        {
            UserPref userPref = GameData.SingleInstance.CurrentUserPref;

            Levels levels = IOManager.SingleInstance.GetLevels();
            GameData.SingleInstance.LevelItems = levels;
            LevelItem levelItem = new LevelItem();

            // In tutorial mode the first entry marked TutorialLevel 1 is played, whatever level is
            // saved.
            if (GameData.SingleInstance.TutorialMode)
            {
                levelItem = levels.LevelListItem.Find(i => i.TutorialLevel == 1);
            }
            else
            {
                levelItem = levels.LevelListItem.Find(i => i.LevelNo == userPref.LevelToLoad && i.TutorialLevel != 1);
                // A CurrentLevel above zero replaces the saved choice. For example, LevelToLoad 2
                // with CurrentLevel 5 loads level 5, while CurrentLevel 0 keeps level 2.
                if (GameData.SingleInstance.CurrentLevel > 0)
                {
                    levelItem = levels.LevelListItem.Find(i => i.LevelNo == GameData.SingleInstance.CurrentLevel && i.TutorialLevel != 1);
                }
            }

            // When nothing matches, the last entry in the list is played, so a level number past
            // the end gives the final level.
            if (levelItem == null)
            {
                return levels.LevelListItem[levels.LevelListItem.Count - 1];
            }

            return levelItem;
        }

        /// <summary>
        /// Returns the challenge level with the given number, or the last challenge level if none
        /// matches. It also stores the challenge list in GameData.ChLevelItems and saves a UserPref
        /// with LevelToLoad 1 if none exists.
        /// </summary>
        public ChLevelItem GetChLevelItemToLoad(int chLevelNo)
        {
            UserPref userPref = IOManager.SingleInstance.GetUserPref();
            if (userPref == null)
            {
                userPref = new UserPref();
                userPref.LevelToLoad = 1;
                IOManager.SingleInstance.SaveUserPref(userPref);
            }

            ChLevels chlevels = IOManager.SingleInstance.GetChLevels();
            GameData.SingleInstance.ChLevelItems = chlevels;
            ChLevelItem chlevelItem = new ChLevelItem();
            
            chlevelItem = chlevels.LevelListItem.Find(i => i.LevelNo == chLevelNo);        
            

            if (chlevelItem == null)
            {
                return chlevels.LevelListItem[chlevels.LevelListItem.Count - 1];
            }
            return chlevelItem;
        }


        /// <summary>
        /// Targets are keyed by colour id. Because Dictionary.Add is used, two targets with the
        /// same ColorId in one level throw an ArgumentException.
        /// </summary>
        public void LoadLevelTargetData(LevelItem levelItem)
        {
            GameData.SingleInstance.CurrentLevelTargetItemList = new Dictionary<int, TargetItem>();
            foreach (TargetItem ti in levelItem.TargetList)
            {
                GameData.SingleInstance.CurrentLevelTargetItemList.Add(ti.ColorId, ti);
            }
            GameData.SingleInstance.TargetMoves = levelItem.TargetMoveCount;
        }

        /// <summary>
        /// Makes levelItem the current level, builds the weighted colour and brick lists that
        /// GameData holds for it, and creates its starting rows. CheckLevelUp also calls this for
        /// the next level.
        /// </summary>
        public void LoadLevelData(LevelItem levelItem)
        {
            GameData.SingleInstance.CurrentLevelItem = levelItem;
            GameData.SingleInstance.CurrentLevel = levelItem.LevelNo;
            //Color probability table building
            if (levelItem.ColorList.Count > 0)
            {
                //Fill color probability table based on current level setup of that level
                GameData.SingleInstance.CurrentLevelColorProbabilityTable = new List<int>();
                // Each colour id is added as many times as its Probability, so a uniform random
                // index picks colours in proportion to their weights. For example, colour 0 with
                // weight 3 and colour 2 with weight 1 give [0,0,0,2], so colour 0 comes up three
                // times in four.
                foreach (ColorItem colorItem in levelItem.ColorList)
                {
                    for (int i = 0; i < colorItem.Probability; i++)
                    {
                        GameData.SingleInstance.CurrentLevelColorProbabilityTable.Add(colorItem.ColorId);
                    }
                }
            }
            else if (GameData.SingleInstance.CurrentLevelColorProbabilityTable == null || GameData.SingleInstance.CurrentLevelColorProbabilityTable.Count == 0)
            {
                //Use default color probabilities - uses generated color probability table and fills default probabilities
                GameData.SingleInstance.CurrentLevelColorProbabilityTable = new List<int>();
                // This runs only when the level lists no colours and no table exists yet. Colours
                // 0 to 4 then get 20 entries each, a 100-entry table with equal chances; a table
                // left from an earlier level is kept as it is.
                int totalProb = 20;
                for (int i = 0; i < 5; i++)
                {
                    for (int j = 1; j <= totalProb; j++)
                    {
                        GameData.SingleInstance.CurrentLevelColorProbabilityTable.Add(i);
                    }
                }
            }

            //Brick probability table building
            if (levelItem.BrickList.Count > 0)
            {
                // The last valid index of the colour table, the inclusive upper bound of the random
                // colour draw below.
                int maxColorIndex = GameData.SingleInstance.CurrentLevelColorProbabilityTable.Count - 1;
                GameData.SingleInstance.CurrentLevelBrickSet = new List<Brick>();
                // Each brick is added as many times as its Probability, weighting the brick set
                // the same way as the colours. Bricks whose type is not the enum's default value
                // get a colour drawn from the colour table, and bricks of the default type keep
                // their configured ColorId.
                foreach (Brick brick in levelItem.BrickList)
                {
                    for (int i = 0; i < brick.Probability; i++)
                    {
                        if (brick.BrickType != default(BrickTypeEnum))
                        {
                            int randomIndex = Random.Range(0, maxColorIndex + 1);
                            int colorIdToCelivev = GameData.SingleInstance.CurrentLevelColorProbabilityTable[randomIndex];
                            brick.ColorId = colorIdToCelivev;
                        }
                        GameData.SingleInstance.CurrentLevelBrickSet.Add(brick);
                    }
                }
            }



            int rowNo = 0;
            // Setup rows are read from last to first, so the last BrickSetup entry becomes row 0.
            // With three entries, entry 2 becomes row 0, entry 1 row 1 and entry 0 row 2. Each
            // entry's comma-separated IndexValues are split and passed to CreateRow.
            for (int i = levelItem.BrickSetup.Count - 1; i >= 0; i--)
            {
                SingletonManager.Instance.Main.gameEngine.CreateRow(levelItem.BrickSetup[i].IndexValues.Split(new char[]{','}), rowNo);
                rowNo++;

            }


        }


        /// <summary>
        /// Sets up per-game state for a normal game: mode, an empty feature list, the score
        /// display, a new board matrix, boosters and gems, empty danger-zone lists, the alarm
        /// switched off and the piggy-bank timer set to now.
        /// </summary>
        public void LoadScene()
        {

            GameData.SingleInstance.GameMode = GameModeEnum.Normal;

            GameData.SingleInstance.CurrentLevelBrickFeatureList = new Dictionary<string, BrickFeature>();
            // A challenge whose scoreToBeat is -1 or lower has no score to show, so the high score
            // is shown instead, together with the challenge target when challenge mode is on.
            if (GameData.SingleInstance.CurrentChallengeData != null && GameData.SingleInstance.CurrentChallengeData.scoreToBeat > -1)
            {
                GUIManager.SingleInstance.WriteChallengedScoreToGamePlayGUI(GameData.SingleInstance.CurrentChallengeData.scoreToBeat);
            }
            else
            {
                if (GameData.SingleInstance.GameMode == GameModeEnum.Normal)
                {
                    if (GameData.SingleInstance.GameChallengeMode)
                    {
                        GUIManager.SingleInstance.ArrangeChallengeTarget();
                    }
                    GUIManager.SingleInstance.WriteHighScoreToGamePlayGUI(GameData.SingleInstance.CurrentUserPref.UserHighScore);
                }
                else if (GameData.SingleInstance.GameMode == GameModeEnum.Timed)
                {
                    GUIManager.SingleInstance.WriteTimeRemaningToGUI(Constants.GamePlayTimeForTimeMode);

                }

            }


            // The board matrix is sized from Constants, and a new int array starts with every cell
            // at zero.
            GameData.SingleInstance.boardMatrix = new int[Constants.boardHeight, Constants.boardWidth];

            GUIManager.SingleInstance.WriteBoostersGemsToGUI();

            GameData.SingleInstance.DangerZoneList = new List<int>();
            GameData.SingleInstance.DangerZoneAnimationList = new Dictionary<int, string>();
            GameData.SingleInstance.BoardAlarmActive = false;

            #region Initialization for Piggy Bank

            GameData.SingleInstance.lastRewardAdWatchedTime_PiggyBank = System.DateTime.Now;

            #endregion
        }

        /// <summary>
        /// Clears every per-game field in GameData and GameLogic, empties the animation list and
        /// removes all Brick-tagged objects. DestroyImmediate removes them at once rather than at
        /// the end of the frame, so a later FindGameObjectsWithTag("Brick") in the same frame does
        /// not return them.
        /// </summary>
        public void ResetScene()
        {
            UnityEngine.Debug.Log("Reset Scene Called");
            GameData.SingleInstance.CurrentLevelBrickSet = null;
            GameData.SingleInstance.CurrentLevelItem = null;
            GameData.SingleInstance.CurrentScore = 0;
            GameData.SingleInstance.ShamanPowerActive = false;
            GameData.SingleInstance.CurrentGameExtraTimeGiven = false;
            GameData.SingleInstance.TargetMoves = 0;
            GameData.SingleInstance.CurrentBonusMultiplier = 0;
            GameData.SingleInstance.DangerZoneList = null;
            GameData.SingleInstance.DangerZoneAnimationList = null;
            GameData.SingleInstance.BoardAlarmActive = false;
            GameData.SingleInstance.brickIdCounter = 0;
            GameData.SingleInstance.CurrentLevelBrickFeatureList = new Dictionary<string, BrickFeature>();
            GameLogic.SingleInstance.levelOver = null;
            GameLogic.SingleInstance.isRevival = null;



            AnimTimingManager.SingleInstance.resetAnimList();
            GameObject[] gameobjs = GameObject.FindGameObjectsWithTag("Brick");
            foreach (GameObject gameobj in gameobjs)
            {
                Object.DestroyImmediate(gameobj);
            }


            GameData.SingleInstance.boardMatrix = new int[Constants.boardHeight, Constants.boardWidth];

            GameData.SingleInstance.CurrentLevelTargetItemList = new Dictionary<int, TargetItem>();

            GameData.SingleInstance.RevivalsUsedInThisGame = 0;

            GameData.SingleInstance.CurrentGameExtraRevivalPresented = false;
            GameData.SingleInstance.currentPresentObject = null;

            #region Initialization for Piggy Bank

            GameData.SingleInstance.lastRewardAdWatchedTime_PiggyBank = System.DateTime.Now;

            #endregion

            // Every reset starts a game with a fresh GUID; LoadSavedGame also gives a restored
            // game a new id.
            GameData.SingleInstance.CurrentGameId = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Levels up once the score reaches TargetLevelUpScore, equality included; for example, a
        /// target of 500 with a score of 500 levels up. The next level is the one numbered one
        /// higher in GameData.LevelItems, and LoadLevelData also creates that level's BrickSetup
        /// rows.
        /// </summary>
        public void CheckLevelUp()
        {
            if (GameData.SingleInstance.CurrentLevelItem.TargetLevelUpScore <= GameData.SingleInstance.CurrentScore)
            {
                UnityEngine.Debug.Log("LEVEL UP!! : " + (GameData.SingleInstance.CurrentLevelItem.LevelNo + 1));

                LevelItem levelItemNext = GameData.SingleInstance.LevelItems.LevelListItem.Find(i => i.LevelNo == (GameData.SingleInstance.CurrentLevelItem.LevelNo + 1));
                // With no higher-numbered level, the last list entry is loaded again and no
                // analytics event is sent.
                if (levelItemNext == null)
                {
                    levelItemNext = GameData.SingleInstance.LevelItems.LevelListItem[GameData.SingleInstance.LevelItems.LevelListItem.Count - 1];
                }
                else
                {
                    // Sends an analytics event named "Level Up" with the new level number as its
                    // only segment.
                    string eventName = "Level Up";
                    Dictionary<string, object> segments = new Dictionary<string, object>();
                    segments.Add("LevelNo", levelItemNext.LevelNo);
                    UnityEngine.Analytics.Analytics.CustomEvent(eventName, segments);
                }


                LoadLevelData(levelItemNext);
                GUIManager.SingleInstance.WriteLevelUpToGUI();



            }
        }

        #region Tutorial Control

        /// <summary>
        /// The second step only shows the GUIManager modal that follows the player's first action.
        /// </summary>
        public void ShowTutorialSecondStep()
        {
            UnityEngine.Debug.Log("ShowTutorialSecondStep called");

            GUIManager.SingleInstance.ShowTutorial1stStepModalAfterAction();
        }

        /// <summary>
        /// The third step pauses the timer of the time-based engine; EndTutorialLogically resumes
        /// it.
        /// </summary>
        public void ShowTutorialThirdStep()
        {
            UnityEngine.Debug.Log("ShowTutorialThirdStep called");

            SingletonManager.Instance.GameEngineTimeBased.PauseTimer();
        }

        /// <summary>
        /// Ends the tutorial: stops iTween on the continue button, hides the tutorial canvas,
        /// removes the animation and resumes the timer. It then clears tutorial mode and saves
        /// TutorialPlayed so the choice persists, before logging that the tutorial was played.
        /// </summary>
        public void EndTutorialLogically()
        {
            iTween.Stop(SingletonManager.Instance.Main.btnTutorialModalContinue);
            SingletonManager.Instance.Main.CanvasTutorial.SetActive(false);
            DestroyTutorialAnimation();
            SingletonManager.Instance.GameEngineTimeBased.ResumeTimer();

            // Verify common scripts returning to bricks

            GameObject[] gameobjs = GameObject.FindGameObjectsWithTag("Brick");
            // Adds TBDragToMoveCustom only to bricks that lack it, so no brick ends up with two
            // copies of the component.
            foreach (GameObject gameobj in gameobjs)
            {
                if (gameobj.GetComponent<TBDragToMoveCustom>() == null)
                {
                    gameobj.AddComponent<TBDragToMoveCustom>();
                }
            }

            GameData.SingleInstance.TutorialMode = false;
            GameData.SingleInstance.CurrentUserPref.TutorialPlayed = true;
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);

            GameLog.SingleInstance.LogTutorialPlayed();
        }

        /// <summary>
        /// Removing any earlier animation first keeps at most one object named
        /// "TutorialAnimObject". That name is what DestroyTutorialAnimation searches for.
        /// </summary>
        public void StartTutorialAnimation()
        {
            UnityEngine.Debug.Log("StartTutorialAnimation called");
            DestroyTutorialAnimation();
            GameObject tutAnimObj = Object.Instantiate(SingletonManager.Instance.Main.AnimTutorial, new Vector3(5.219543f, 0.06089391f, -4f), Quaternion.Euler(0, 0, 25));
            tutAnimObj.name = "TutorialAnimObject";
        }

        public void DestroyTutorialAnimation()
        {
            UnityEngine.Debug.Log("DestroyTutorialAnimation called");

            // GameObject.Find returns null when no active object has this name, so calling this
            // with no animation present does nothing.
            GameObject tutAnimObj = GameObject.Find("TutorialAnimObject");
            if (tutAnimObj != null)
            {
                Object.Destroy(tutAnimObj);
            }
        }

        #endregion

        #region Game engine control
        /// <summary>
        /// Copies SavedGameInProgress into GameData, which needs that saved game to be set
        /// beforehand. Brick features are deserialized with UtilitySlidey, and the game gets a new
        /// id.
        /// </summary>
        public void LoadSavedGame()
        {
            GameData.SingleInstance.boardMatrix = GameData.SingleInstance.SavedGameInProgress.boardMatrix;
            GameData.SingleInstance.brickIdCounter = GameData.SingleInstance.SavedGameInProgress.BrickIdCounter;
            GameData.SingleInstance.CurrentLevelBrickFeatureList = UtilitySlidey.DeSerializeBrickFeature(GameData.SingleInstance.SavedGameInProgress.CurrentLevelBrickFeatureList);
            GameData.SingleInstance.CurrentLevel = GameData.SingleInstance.SavedGameInProgress.CurrentLevelNo;
            GameData.SingleInstance.CurrentScore = GameData.SingleInstance.SavedGameInProgress.CurrentScore;

            GameData.SingleInstance.RevivalsUsedInThisGame = GameData.SingleInstance.SavedGameInProgress.RevivalsUsedInThisGame;

            // On a dictionary, FirstOrDefault returns a default pair whose Value is null when no
            // feature matches. The saved present object is therefore restored only if some brick
            // has the Present type.
            if (GameData.SingleInstance.CurrentLevelBrickFeatureList.FirstOrDefault(aa => aa.Value.BrickType == BrickTypeEnum.Present).Value != null)
            {
                GameData.SingleInstance.currentPresentObject = GameData.SingleInstance.SavedGameInProgress.presentObject;
            }
            else
            {
                GameData.SingleInstance.currentPresentObject = null;
            }

            GameData.SingleInstance.CurrentGameId = System.Guid.NewGuid().ToString();

        }



        #endregion
    }

    /// <summary>
    /// Serializable per-level record holding the level number, its high score and its star count.
    /// </summary>
    [System.Serializable]
    public class LevelMapItem
    {
        public int LevelNo;
        public int HighScore;
        public int StarCount;
    }

    /// <summary>
    /// XML root element "levels". With [XmlElement] on the list, each LevelItem is written as a
    /// repeated "LevelListItem" child directly under the root, with no wrapping list element.
    /// </summary>
    [XmlRoot("levels")]
    public class Levels
    {
        [XmlElement]
        public System.Collections.Generic.List<LevelItem> LevelListItem
        {
            get;
            set;
        }
    }
}
