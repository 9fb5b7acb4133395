/*
 * Turkey's small services: the sound triggers, the localized texts, rank and XP, presents, the
 * game log, the level-up gem reward and the SDK bridge onto the root TJAds/TJGsa wrappers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Turkey
{
    /// <summary>The game's sound effects, each played by name through SoundManager.</summary>
    public class SoundTrigger : MonoBehaviour
    {
        private static SoundTrigger instance;

        /// <summary>
        /// The first read looks for a SoundTrigger in the scene and, if none is found, makes a new
        /// object to hold one. Later reads return the cached one until Unity destroys it, at which
        /// point it compares equal to null and the search runs again.
        /// </summary>
        public static SoundTrigger Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<SoundTrigger>();
                    if (instance == null)
                    {
                        var go = new GameObject("SoundTrigger");
                        instance = go.AddComponent<SoundTrigger>();
                    }
                }
                return instance;
            }
        }

        public void PlayButtonClick() { SoundManager.PlaySFX("ButtonClick"); }
        /// <summary>
        /// The eat and row-destroy sounds are looked up from the current skin, so they change with
        /// the skin; the other sounds are fixed names.
        /// </summary>
        public void PlayBlockEat() { SoundManager.PlaySFX(SingletonManager.Instance.SkinManager.GetCurrentSkin().GetSFX(SkinSFX_Type.MONSTER_EAT)); }
        public void PlayBlowingBooster() { SoundManager.PlaySFX("BlowingBooster"); }
        public void PlayBlowingBurn() { SoundManager.PlaySFX("BlowingBurn"); }
        public void PlayBoardMonsterTeethClose() { SoundManager.PlaySFX("BoardMonsterTeethClose"); }
        public void PlayCollectorBlockEat() { SoundManager.PlaySFX("CollectorBlockEat"); }
        public void PlayCollectorJump() { SoundManager.PlaySFX("CollectorJump"); }
        public void PlayColloectorEffect() { SoundManager.PlaySFX("CollectorEffect"); }
        public void PlayGemsEarned() { SoundManager.PlaySFX("GemsEarned"); }
        public void PlayMonsterTeethClose() { SoundManager.PlaySFX("MonsterTeethClose"); }
        public void PlayRefillBoosterClingEffect() { SoundManager.PlaySFX("RefillBoosterCling"); }
        public void PlayShamanPower() { SoundManager.PlaySFX("ShamanPower"); }
        public void PlaySmasherBooster() { SoundManager.PlaySFX("SmasherBooster"); }
        public void PlaySmasherBoosterHit() { SoundManager.PlaySFX("SmasherBoosterHit"); }
        public void PlayRowDestroy() { SoundManager.PlaySFX(SingletonManager.Instance.SkinManager.GetCurrentSkin().GetSFX(SkinSFX_Type.ROW_DESTROY)); }
    }

    /// <summary>Texts by key, read from the tab-separated file Resources Turkey/Localization.</summary>
    public class LocalizationService : BubbleGo.MonoSingleton<LocalizationService>
    {
        private Dictionary<string, string> texts;

        public string GetTextByKey(string key)
        {
            // The file is read on the first lookup only; later calls use the filled dictionary.
            if (texts == null)
            {
                texts = new Dictionary<string, string>();
                foreach (string line in Resources.Load<TextAsset>("Turkey/Localization").text.Split('\n'))
                {
                    // Trimming the carriage return lets files with Windows line endings work. A
                    // line is only kept when it has exactly two tab-separated fields, so blank
                    // lines and lines with extra tabs are dropped. A repeated key keeps the later
                    // line's text.
                    string[] kv = line.TrimEnd('\r').Split('\t');
                    if (kv.Length == 2) texts[kv[0]] = kv[1];
                }
            }
            string text;
            // A missing key comes back as the key itself, so an untranslated key shows as its raw
            // name. A null key returns null before the lookup, which would throw on a null key.
            return key != null && texts.TryGetValue(key, out text) ? text : key;
        }
    }

    /// <summary>The player's rank and XP; each rank needs the XP that Constants.XpRankMapping gives it.</summary>
    public class RankUtility
    {
        public static readonly RankUtility Instance = new RankUtility();

        public int getCurrentXP() { return GameData.SingleInstance.CurrentUserPref.CurrentXP; }

        public int getCurrentRank() { return GameData.SingleInstance.CurrentUserPref.ShamanRank; }

        public float CalculateXpPercentInCurrentRank(int rank, int xp)
        {
            // The share of the rank's XP requirement, clamped to 0..1. For example, with a
            // requirement of 200, an XP of 50 gives 0.25 and an XP of 300 gives 1.
            return Mathf.Clamp01((float)xp / Constants.XpRankMapping[rank]);
        }
    }

    /// <summary>Presents: the time of the last rewarded video and the present records.</summary>
    public class PresentUtility
    {
        public static readonly PresentUtility Instance = new PresentUtility();

        public void TrackVideoWatchForPresent()
        {
            // Uses local clock time.
            GameData.SingleInstance.lastRewardAdWatchedTime_PiggyBank = DateTime.Now;
        }

        public void SaveRecordsForPiggyBank(PresentObject presentObject, bool reset)
        {
            // With reset the time goes back to DateTime.MinValue, the earliest possible value, so
            // any elapsed-time check sees the longest possible wait. Without reset the call leaves
            // the time unchanged.
            if (reset) GameData.SingleInstance.lastRewardAdWatchedTime_PiggyBank = DateTime.MinValue;
        }
    }

    /// <summary>The game's analytics log.</summary>
    public class GameLog
    {
        public static readonly GameLog SingleInstance = new GameLog();

        public void LogTutorialPlayed() { TJSDKBridge.Event("tutorial_played"); }
        public void LogTutorialAnimationAcknowledged() { TJSDKBridge.Event("tutorial_animation_acknowledged"); }
        public void LogTutorialFirstActionComplete() { TJSDKBridge.Event("tutorial_first_action_complete"); }
        /// <summary>
        /// The event carries a single key-value pair; here only the level goes into it.
        /// </summary>
        public void LogExtraTimeVideo(int rank, int level) { TJSDKBridge.Event("extra_time_video", "level", level.ToString()); }
        public void LogGamePlayEnd(bool challenge, int score) { TJSDKBridge.Event("game_end", "score", score.ToString()); }
        public void LogTimedGamePlayEnd(bool challenge, int score) { TJSDKBridge.Event("timed_game_end", "score", score.ToString()); }
    }

    /// <summary>The gems a level-up earns.</summary>
    public class ScoreManager
    {
        public static readonly ScoreManager SingleInstance = new ScoreManager();

        public void SetEarnedGemForLevelUp(int gems)
        {
            // The gems are credited first, and then the holder animation pops with the same
            // amount.
            FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(gems, GemEarnedSources.BonusBlock);
            GUIManager.SingleInstance.PopGemHolderAnimation(gems);
        }
    }

    /// <summary>Turkey's bridge to the SDK, through the root TJAds and TJGsa wrappers.</summary>
    public static class TJSDKBridge
    {
        /// <summary>
        /// At most one key-value pair is attached. With no key only the id is sent, while a key
        /// with a null value is still added.
        /// </summary>
        public static void Event(string id, string key = null, string value = null)
        {
            var param = new TJGsa.Param { id = id };
            if (key != null) param.dic[key] = value;
            TJGsa.Event(param);
        }

        public static void ShowBanner() { TJAds.ShowBanner(); }

        /// <summary>
        /// A channel ad counts as present when the channel tag is among TJAds.tags.
        /// </summary>
        public static bool HasChannelAD() { return TJAds.tags.Contains(TJAds.Tag.channel); }

        /// <summary>
        /// Reports whether a rewarded ad is ready to show right now.
        /// </summary>
        public static bool HasSelfAD() { return TJAds.RewardReady(); }

        /// <summary>
        /// The level number, as text, becomes the id of the level event; LevelFinish does the same.
        /// </summary>
        public static void LevelStart(int level) { TJGsa.LevelStart(new TJGsa.Param { id = level.ToString() }); }

        public static void LevelFinish(int level) { TJGsa.LevelFinish(new TJGsa.Param { id = level.ToString() }); }
    }
}
