/*
 * Holds the game's shared runtime state in one lazily created GameData object: the board, score,
 * level, booster stock, user preferences, modes and session flags. The first read of
 * SingleInstance builds the object under a lock and runs init, which loads preferences and
 * boosters through IOManager. When nothing is stored, init saves a default preference record or
 * has BoosterManager create the first booster set. Other code reads and writes most fields
 * directly, but the user name setter also writes the name through to the saved preferences.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Newtonsoft.Json;

namespace Turkey
{
    /// <summary>
    /// Serializable wrapper around the booster list; init gets it from IOManager and stores it as
    /// CurrentGameBoosters.
    /// </summary>
    [Serializable]
    public class GameBoosters
    {
        public List<Booster> BoosterList;
    }

    public sealed class GameData
    {
        public int[,] boardMatrix;
        public int brickIdCounter;
        public int CurrentScore;
        public int CurrentLevel;
        public LevelItem CurrentLevelItem;
        public Levels LevelItems;
        public int CurrentBonusMultiplier;
        public bool CurrentGameExtraTimeGiven;
        public Dictionary<int, TargetItem> CurrentLevelTargetItemList;
        public int TargetMoves;
        public List<Brick> CurrentLevelBrickSet;
        public List<int> CurrentLevelColorProbabilityTable;
        public Dictionary<string, BrickFeature> CurrentLevelBrickFeatureList;
        public int brickIdCounter_LastSave;
        public UserPref CurrentUserPref;
        private GameBoosters _currentGameBoosters;
        public Color CurrentDominantBrickColor;
        public List<Brick> nextBrickList;
        public ArrayList nextBrickTransformList;
        public SceneCommand CurrentSceneCommand;
        public GameModeEnum GameMode;
        public ChallengeData CurrentChallengeData;
        public GameInProgress SavedGameInProgress;
        public bool GameChallengeMode;
        public int GameChallengeLevel;
        public bool BoardAlarmActive;
        public List<int> DangerZoneList;
        public Dictionary<int, string> DangerZoneAnimationList;
        public bool GameCanRun;
        public bool TutorialMode;
        public bool GameOverActive;
        public string CurrentUserGSId;
        public string CurrentUserGSFacebookId;
        private string _currentUserGSName;
        public string RedirectedFrom;
        public Every checkInGameBoosterRefreshTime;

        /// <summary>
        /// Starts at DateTime.MinValue, so it compares earlier than any real time until a value is
        /// assigned.
        /// </summary>
        public DateTime lastRewardAdWatchedTime_PiggyBank = DateTime.MinValue;

        public double LastTimePlayedInDays;
        public string BuyGemOpenedSource;
        public string BuyPackOpenedSource;
        public int GameNoOfSession;
        public bool ShamanPowerActive = false;
        public bool fingerMode;
        public bool FinancialSandBox = false;
        public string CurrentGameId = String.Empty;
        public int saveCount = 0;
        public bool IsAmazon = false;

        #region iOS 在线系统新增属性
        public ChLevelItem Current_Ch_LevelItem;
        public ChLevels ChLevelItems;
        #endregion

        public int ScoreConstantOneUnit = 1;
        public int RevivalsUsedInThisGame;
        public bool CurrentGameExtraRevivalPresented;
        public List<int> CalculatedScoreIntervalList;
        public PresentObject currentPresentObject;

        public List<bool> CanGivePresentInInterval;
        #region 单例实现
        private static GameData _singleInstance = null;
        /// <summary>
        /// Lock object for singleton creation, so two threads reading SingleInstance at once cannot
        /// each build an instance.
        /// </summary>
        private static readonly object padlock = new object();

        private GameData()
        {

        }

        public static GameData SingleInstance
        {
            get
            {
                lock (padlock)
                {
                    if (_singleInstance == null)
                    {
                        // The instance is stored before init runs. Monitor locks are reentrant, so
                        // code called from init that reads SingleInstance on the same thread gets
                        // this partly initialised object rather than deadlocking or building a
                        // second one.
                        _singleInstance = new GameData();
                        _singleInstance.init();
                    }
                    return _singleInstance;
                }
            }
        }

        private void init()
        {
            CurrentUserPref = IOManager.SingleInstance.GetUserPref();
            // A missing stored preference is replaced by a fresh one at level 1 with high score 0,
            // and it is saved at once so later loads find it.
            if (CurrentUserPref == null)
            {
                CurrentUserPref = new UserPref();
                CurrentUserPref.LevelToLoad = 1;
                CurrentUserPref.UserHighScore = 0;
                IOManager.SingleInstance.SaveUserPref(CurrentUserPref);
            }
            CurrentGameBoosters = IOManager.SingleInstance.GetGameBooster();
            // The null check runs first, so a missing booster record short-circuits before
            // BoosterList is read; an empty list also triggers creation of the first-load
            // boosters.
            if (CurrentGameBoosters == null || CurrentGameBoosters.BoosterList.Count == 0)
            {
                BoosterManager.SingleInstance.FirstLoadBoosterCreate();
            }
        }
        #endregion

        #region 默认属性
        public GameBoosters CurrentGameBoosters
        {
            get
            {
                return _currentGameBoosters;
            }
            set
            {
                _currentGameBoosters = value;
            }
        }

        public string CurrentUserGSName
        {
            get
            {
                return _currentUserGSName;
            }
            // Each assignment copies the name into CurrentUserPref and saves the preferences, so
            // the name persists without a separate save; because the constructor is private,
            // GameData.SingleInstance here is this same object.
            set
            {
                _currentUserGSName = value;
                GameData.SingleInstance.CurrentUserPref.UserGSName = _currentUserGSName;
                IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
            }
        }

        #endregion
    }
}
