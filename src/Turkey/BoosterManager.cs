/*
 * Keeps the player's booster stock in GameData.CurrentGameBoosters and writes it through IOManager
 * after every change. FirstLoadBoosterCreate builds the starting list, which must exist before the
 * use, buy and unlock methods look boosters up by BoosterName. UseBooster spends one, stamps its
 * use time, bumps a per-booster usage counter in the user prefs and sends an analytics event.
 * BuyBooster adds stock and charges gems, and TrackBoosterRefill gives an empty booster one charge
 * back once its timer has run out. The private constructor makes the shared instance the only one.
 */
using System;
using System.Collections.Generic;
using Turkey;
using UnityEngine.Analytics;

namespace Turkey
{
    public sealed class BoosterManager
    {
        static BoosterManager _singleInstance = null;
        static readonly object padlock = new object();

        /// <summary>
        /// Locks on every read so two threads asking at the same moment cannot each create an
        /// instance.
        /// </summary>
        public static BoosterManager SingleInstance
        {
            get
            {
                lock(padlock)
                {
                    if (_singleInstance == null)
                    {
                        _singleInstance = new BoosterManager();
                    }

                    return _singleInstance;
                }
            }
        }

        private BoosterManager() { }

        /// <summary>
        /// Builds the first-run list with 2 BlowingBrick and 1 each of CleanColor and CleanBoard,
        /// stored in that order, and replaces whatever CurrentGameBoosters held before.
        /// </summary>
        public void FirstLoadBoosterCreate()
        {
            List<Booster> boosterList = new List<Booster>();
            Booster smasher = new Booster();
            Booster squirrel = new Booster();
            Booster charger = new Booster();

            // DateTime.MinValue marks each booster as never used.
            smasher.LastUsed = squirrel.LastUsed = charger.LastUsed = DateTime.MinValue;
            squirrel.Count = 2;
            smasher.Count = charger.Count = 1;

            // Refill times are in seconds: 10800 is 3 hours for CleanBoard, 1800 is 30 minutes for
            // CleanColor and 600 is 10 minutes for BlowingBrick.
            smasher.RefreshSeconds = 10800; //units.seconds
            smasher.RefreshCost = 40;

            charger.RefreshSeconds = 1800; //units.seconds
            charger.RefreshCost = 30;

            squirrel.RefreshSeconds = 600; //units.seconds
            squirrel.RefreshCost = 20;

            smasher.BoosterName = BoosterName.CleanBoard;
            squirrel.BoosterName = BoosterName.BlowingBrick;
            charger.BoosterName = BoosterName.CleanColor;

            boosterList.Add(squirrel);
            boosterList.Add(charger);
            boosterList.Add(smasher);
            GameData.SingleInstance.CurrentGameBoosters = new GameBoosters();
            GameData.SingleInstance.CurrentGameBoosters.BoosterList = boosterList;

            // The defaults go through RefreshGameBoosterStaticData and its return value replaces
            // them, so that result, not the literals above, is what gets saved.
            GameData.SingleInstance.CurrentGameBoosters = IOManager.SingleInstance.RefreshGameBoosterStaticData(GameData.SingleInstance.CurrentGameBoosters);

            IOManager.SingleInstance.SaveGameBooster(GameData.SingleInstance.CurrentGameBoosters);
        }

        /// <summary>
        /// Spends one of the named booster, which must be in the list, since Find returns null for
        /// a missing name. The stock change is saved and the GUI redrawn before the usage counter
        /// and analytics steps run.
        /// </summary>
        public void UseBooster(BoosterName boosterName)
        {
            Booster booster = GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(name => name.BoosterName == boosterName);

            booster.Count = booster.Count - 1;
            booster.LastUsed = DateTime.Now;

            IOManager.SingleInstance.SaveGameBooster(GameData.SingleInstance.CurrentGameBoosters);
            GUIManager.SingleInstance.WriteBoostersGemsToGUI();

            // Each booster name bumps its own UserPref counter and sends its own event tagged with
            // the current level as a string; any other name is spent and saved but not counted.
            if (boosterName == BoosterName.CleanBoard)
            {
                GameData.SingleInstance.CurrentUserPref.BoosterSmasherUsedTimes += 1;
                IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);

                Analytics.CustomEvent("BstSmasher", new Dictionary<string, object>
                {
                    { "levelno", GameData.SingleInstance.CurrentLevel.ToString() }
                });
            }
            else if (boosterName == BoosterName.CleanColor)
            {
                GameData.SingleInstance.CurrentUserPref.BoosterCollectorUsedTimes += 1;
                IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);

                Analytics.CustomEvent("BstSquirrel", new Dictionary<string, object>
                {
                    { "levelno", GameData.SingleInstance.CurrentLevel.ToString() }
                });
            }
            else if (boosterName == BoosterName.BlowingBrick)
            {
                GameData.SingleInstance.CurrentUserPref.BoosterChargerUsedTimes += 1;
                IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);

                Analytics.CustomEvent("BstCharger", new Dictionary<string, object>
                {
                    { "levelno", GameData.SingleInstance.CurrentLevel.ToString() }
                });
            }
        }

        /// <summary>
        /// Adds amount to the booster's count and saves it, then charges gemToSpend through
        /// FinancialHelper under the Booster sink and redraws the booster and gem display.
        /// </summary>
        public void BuyBooster(BoosterName boosterName, int amount, int gemToSpend)
        {
            GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(name => name.BoosterName == boosterName).Count += amount;

            IOManager.SingleInstance.SaveGameBooster(GameData.SingleInstance.CurrentGameBoosters);
            FinancialHelper.SingleInstance.UsePlayerGems(gemToSpend, GemSinkSources.Booster);
            GUIManager.SingleInstance.WriteBoostersGemsToGUI();
        }

        /// <summary>
        /// Only sets Unlocked and saves; the GUI is not redrawn here.
        /// </summary>
        public void UnlockBooster(BoosterName boosterName)
        {
            GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(name => name.BoosterName == boosterName).Unlocked = true;
            IOManager.SingleInstance.SaveGameBooster(GameData.SingleInstance.CurrentGameBoosters);
        }

        /// <summary>
        /// Gives each booster at zero count exactly one charge once SecondsToRefill returns 0;
        /// boosters still waiting or with stock left are carried over unchanged. A null, missing or
        /// empty list does nothing.
        /// </summary>
        public void TrackBoosterRefill(GameBoosters gameBoosters)
        {
            bool isPlayerHaveEmptyBooster = false;
            GameBoosters updatedGameBoosters = new GameBoosters();
            updatedGameBoosters.BoosterList = new List<Booster>();
            
            if (gameBoosters != null && gameBoosters.BoosterList != null && gameBoosters.BoosterList.Count != 0)
            {
                foreach (Booster booster in gameBoosters.BoosterList)
                {
                    if (booster.Count == 0 && booster.SecondsToRefill() == 0)
                    {
                        booster.Count = 1;
                        isPlayerHaveEmptyBooster = true;
                    }
                    updatedGameBoosters.BoosterList.Add(booster);
                }

                // CurrentGameBoosters is replaced and saved only if at least one booster was
                // refilled; for example, BlowingBrick at 0 with its timer done becomes 1 and
                // triggers the save.
                if (isPlayerHaveEmptyBooster)
                {
                    GameData.SingleInstance.CurrentGameBoosters = updatedGameBoosters;
                    IOManager.SingleInstance.SaveGameBooster(GameData.SingleInstance.CurrentGameBoosters);
                }
            }
        }
    }
}
