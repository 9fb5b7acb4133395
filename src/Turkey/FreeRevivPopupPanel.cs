/*
 * Shows a popup that offers one free booster in return for a rewarded ad. It picks at random among
 * the three boosters the player has none of and shows the matching panel. When the ad SDK reports
 * the reward, it credits that booster, shows its message and closes the popup.
 * InitiatePresentPopup must run before the ad button is used, because it sets
 * currentPresentObject, which AddToPlayerBalance reads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Turkey
{
    public class FreeRevivPopupPanel : Dialog
    {
        public GameObject pnlBoosterCharger;
        public GameObject pnlBoosterCollector;
        public GameObject pnlBoosterSmasher;

        /// <summary>
        /// The booster chosen by InitiatePresentPopup and read by AddToPlayerBalance; it stays null
        /// until the popup has been initiated.
        /// </summary>
        private PresentObject currentPresentObject;

        public void InitiatePresentPopup()
        {
            TJSDKBridge.Event("show_free_revive");
            List<Booster> boosterList = GameData.SingleInstance.CurrentGameBoosters.BoosterList;
            Booster blasterBooster = boosterList.Find((Booster boosterType) => { return boosterType.BoosterName == BoosterName.BlowingBrick; });
            Booster collectorBooster = boosterList.Find((Booster boosterType) => { return boosterType.BoosterName == BoosterName.CleanColor; });
            Booster smasherBooster = boosterList.Find((Booster boosterType) => { return boosterType.BoosterName == BoosterName.CleanBoard; });

            // Only boosters whose stored count is zero become candidates, so the gift is never one
            // of these three boosters the player already holds.
            List<BoosterName> boosterAvailableList = new List<BoosterName>();
            if (blasterBooster.Count == 0)
            {
                boosterAvailableList.Add(BoosterName.BlowingBrick);
            }

            if (collectorBooster.Count == 0)
            {
                boosterAvailableList.Add(BoosterName.CleanColor);
            }

            if (smasherBooster.Count == 0)
            {
                boosterAvailableList.Add(BoosterName.CleanBoard);
            }

            currentPresentObject = new PresentObject();
            // Random.Range with int arguments excludes the upper bound, so with two candidates,
            // say CleanColor and CleanBoard, the index is 0 or 1.
            currentPresentObject.BoosterType = boosterAvailableList[Random.Range(0, boosterAvailableList.Count)];

            // All panels are hidden first, so a panel left active by an earlier showing cannot
            // stay visible beside the new one.
            pnlBoosterCharger.SetActive(false);
            pnlBoosterSmasher.SetActive(false);
            pnlBoosterCollector.SetActive(false);

            switch (currentPresentObject.BoosterType.Value)
            {
                case BoosterName.BlowingBrick:
                    pnlBoosterCharger.SetActive(true);
                    break;
                case BoosterName.CleanColor:
                    pnlBoosterCollector.SetActive(true);
                    break;
                case BoosterName.CleanBoard:
                    pnlBoosterSmasher.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Credits the chosen booster through BoosterManager, shows the continue message tied to
        /// that booster, then closes the popup.
        /// </summary>
        public void AddToPlayerBalance()
        {
            BoosterManager.SingleInstance.BuyBooster(currentPresentObject.BoosterType.Value, 1, 0);
            switch (currentPresentObject.BoosterType.Value)
            {
                case BoosterName.BlowingBrick:
                    GUIEventListener.Instance.GameMessageImageContinue_Clicked("Blowing");
                    break;
                case BoosterName.CleanColor:
                    GUIEventListener.Instance.GameMessageImageContinue_Clicked("Collector");
                    break;
                case BoosterName.CleanBoard:
                    GUIEventListener.Instance.GameMessageImageContinue_Clicked("Smasher");
                    break;
            }
            BtnClosePopup_Clicked();
        }

        public void BtnClosePopup_Clicked()
        {
            SoundTrigger.Instance.PlayButtonClick();
            Hide();
        }

        public void Btn_ShowRewarded()
        {
            SoundTrigger.Instance.PlayButtonClick();
            // The video watch is tracked when the button is pressed, before the ad result is
            // known, so it runs whether or not the reward is later granted.
            PresentUtility.Instance.TrackVideoWatchForPresent();
            TJAds.Param ps = new TJAds.Param();
            // Callbacks are keyed by SDK event type: the reward event logs, records an analytics
            // event and credits the booster; the no-ad event shows a failure toast; the close
            // event does nothing.
            ps.cbi.Add(TJ.DevKit.EventType.发放奖励, delegate ()
            {
                Debug.Log("发放奖励");
                TJSDKBridge.Event("ads_free_revive");
                AddToPlayerBalance();
            });
            ps.cbi.Add(TJ.DevKit.EventType.没有广告, delegate ()
            {
                Debug.Log("没有广告");
                TJApp.ShowToast("广告播放失败");
            });
            ps.cbi.Add(TJ.DevKit.EventType.关闭, delegate ()
            {

            });
            TJAds.ShowReward(ps);
        }
    }
}
