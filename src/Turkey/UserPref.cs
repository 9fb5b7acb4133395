/*
 * Holds the player's saved preferences, progress counters, and offer and reward state as one
 * [Serializable] object of public fields, so the whole profile is written and read as a unit. The
 * defaults set here are what a fresh profile starts with. DateTime fields start at
 * DateTime.MinValue, and toggles such as sound, music and rate asking start on. A few int fields
 * start at -1 or 1 instead of 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Turkey
{
    [Serializable]
    public class UserPref
    {
        // Game Related
        public int LevelToLoad ;

        public int UserHighScore;
        public bool UserHighScoreSentToServer ;
        /// <summary>
        /// DateTime.MinValue is earlier than any real date, so any comparison with a real time
        /// treats it as long past.
        /// </summary>
        public DateTime UserHighScoreLastBeaten = DateTime.MinValue;
        public int UserTimedHighScore ;
        public int UserMoveBasedHighScore;

        public bool SoundFXOn = true;
        public bool MusicOn = true;

        public int Gems;
        public bool FacebookConnected;
        public string UserFacebookId; 
        public string UserGSName;

        // Xp-Rank System related
        public int ShamanRank = 1;
        public int CurrentXP;

        public int ShamanMaskIndex;
        /// <summary>
        /// Starts with index 0 already unlocked. This matches the default ShamanMaskIndex of 0, so
        /// the default selection is always in the list on a new profile.
        /// </summary>
        public List<int> ShamanMaskIndexesUnlocked = new List<int>()
        {
            0
        };

        public bool ShamanUnlockedInGame;
        public int MaskWindowShownCount;

        // Main Buttons Related
        public bool TutorialPlayed;

        public bool GameEndShown;

        public bool BoosterSmasherShown;
        public bool BoosterCollectorShown;

        // Welcome Booster Suggestion
        public DateTime DateBoosterSuggestionLastShown = DateTime.MinValue;
        public int BoosterSmasherUsedTimes;
        public int BoosterCollectorUsedTimes;
        public int BoosterChargerUsedTimes;

        public bool BonusInfoShown;
        public bool WelcomeGiftGiven;
        public int GameCenterAutoConnectStatus;

        /// <summary>
        /// Starts at -1 so that an untouched value differs from day 0.
        /// </summary>
        public int DR_LastDayGiven = -1;
        public DateTime DR_LastRewardDate = DateTime.MinValue;
        public bool DR_ChargerGiven;
        public bool DR_CollectorGiven;
        public bool DR_SmasherGiven;

        // rate us and daily count
        public DateTime FirstGameOpen = DateTime.MinValue;
        public DateTime LastTimeGameOpened = DateTime.MinValue;
        public int Count_HomeScreenLoad;
        public int Count_TotalGameStart;
        public int Count_TotalGameEnd;
        public int Avg_Score; // count of all scores / total game start
        public DateTime RateAppLastShowed = DateTime.MinValue;
        public bool RateAskingAllowed = true;

        // Welcome Offer
        public DateTime WelcomeOfferStartDate = DateTime.MinValue;
        public DateTime WelcomeOfferEndDate = DateTime.MinValue;
        public bool WelcomeOfferCountDownStarted;
        /// <summary>
        /// Unlike the flag above it, this one starts true on a new profile.
        /// </summary>
        public bool WelcomeOfferCountDownEnded = true;
        public DateTime WelcomeOfferPopupLastShown = DateTime.MinValue;
        /// <summary>
        /// Starts as the string "None" rather than null, so comparisons against it need no null
        /// check.
        /// </summary>
        public string ActiveOfferPack = "None";
        public int WelcomeOfferPackNo;

        // stat
        public int GemSpent;

        // ads
        public bool RemoveAdsPurchased;
        public DateTime WatchRewardedLastTime = DateTime.MinValue;
        public bool WatchRewardedInGame;

        //IsGDPRArea => 0 = false, 1 = true, -1 =kontrol edilmedi
        public int isGDPRArea = -1;
        public int consentGiven = -1; //1 = onaylandı , 0 = onaylanmadı , -1 = gösterilmedi
        public int tutorialRevivalCount;

        //piggyBank
        public int PiggyBankAmount;
        public DateTime PiggyBankOfferEndDate = DateTime.MinValue;

        public int cancelledGemRevivalCount;
        public DateTime lastRewardDay_PiggyBank = DateTime.MinValue;
        public int amountLastRewardDay_PiggyBank;

        //present
        public int tutorialPresentBlockCount;
        public DateTime WatchRewardedAdLastTimeForPresent = DateTime.MinValue;
        public DateTime LastDisplayDay_PresentPopup = DateTime.MinValue;


        //skin
        public int selectedSkinIndex;
        public bool changeSkinButtonClicked;
    }
}
