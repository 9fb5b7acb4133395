/*
 * Shows banner, interstitial and rewarded ads, and freezes or restores the game around them. The
 * banner and interstitial calls are skipped when GameData.NoAds is set. PauseGame keeps the saved
 * time scale and volume in static fields between its pause and resume calls.
 */
using System;
using UnityEngine;
using BubbleGo.MiniJSON;

using TJ.Unity;
using BubbleGo;
using TJAPI;

namespace BubbleGo {
    public class TJAD_OL : MonoBehaviour
    {
        void Awake()
        {
            var platform = Application.platform;
        }


        bool isHome = false;
        DateTime pauseTime;

        static bool IsGamePause = false;
        static float TimeScale;
        static float SoundVolume;

        public static void BannerAD(Action<bool> act = null)
        {
            if (!GameData.NoAds)
                TJAds.ShowBanner(new TJAds.Param() { place = TJAds.Place.复活 });
        }

        public static void InsertAD(Action<bool> act = null)
        {
            if (!GameData.NoAds)
                TJAds.ShowNormal(new TJAds.Param());
        }


        /// <summary>
        /// This ad is shown whether or not NoAds is set. act is invoked without a null check when
        /// the reward event fires, so it must not be null.
        /// </summary>
        public static void RewardAD(Action<bool> act = null)
        {
            TJAds.Param p = new TJAds.Param();
            p.cbi.Add(TJ.DevKit.EventType.发放奖励, () => act(true));
            // TJAPP.ShowMessage shows a toast only on Android.
            p.cbi.Add(TJ.DevKit.EventType.没有广告, () => TJAPP.ShowMessage("暂无广告，请稍后尝试"));
            p.extraAd = false;
            TJAds.ShowReward(p);
        }

        public static void AwakenAD()
        {
            Debug.Log("AwakenAD InsertAD start");
        }

        public static void PauseGame(bool pause)
        {
            if (pause)
            {
                // The flag turns repeated pauses into no-ops, so the saved scale and volume are
                // not overwritten with zeros and ProtectImage gets one Add for each Sub.
                if (IsGamePause == false)
                {
                    IsGamePause = true;
                    ProtectImage.Add(false);
                    TimeScale = Time.timeScale;
                    Time.timeScale = 0;
                    SoundVolume = AudioListener.volume;
                    AudioListener.volume = 0;
                }
            }
            else
            {
                if (IsGamePause)
                {
                    // Example: a timeScale of 1 and a volume of 0.8 go to 0 and 0 on pause, and
                    // back to 1 and 0.8 here.
                    IsGamePause = false;
                    ProtectImage.Sub();
                    Time.timeScale = TimeScale;
                    AudioListener.volume = SoundVolume;
                }
            }
        }
    }
}
