/*
 * Shows a purchase dialog for one booster and offers two ways to get it: three units bought with
 * gems, or one unit granted after a rewarded ad, with at most three ad grants per booster per day
 * counted in PlayerPrefs. init must run before the dialog is shown. It wires the buttons, fills
 * the texts and icon from the current skin, and registers actions that pause the time-based engine
 * timer when the show finishes and resume it once the dialog is hidden. Both paths refresh the gem
 * and booster displays, then close the dialog, and every exit sets Time.timeScale back to 1.
 */
using System;
using UnityEngine;
using BubbleGo;
using UnityEngine.UI;

namespace Turkey
{
    public class DialogBuyBoosters : Dialog
    {
        public Text txtBuyBoosterTitle;
        public Image imgBoosterSunny;
        public Text txtBtnBuyBoosterCost;
        public Text txtBuyBoostersBoosterDefinition;
        public Button btnBuyBooster;
        public Button watchAdForBooster;

        /// <summary>
        /// One per-second Every is created for whichever booster the dialog opened with, and all
        /// three are cleared when the dialog finishes hiding.
        /// </summary>
        Every checkBlowingBoosterRefresh = null;
        Every checkCleanColorsBoosterRefresh = null;
        Every checkSmasherBoosterRefresh = null;
        BoosterName boosterName;
        public void init(BoosterName boosterName)
        {
            TJSDKBridge.Event("show_buy_prop_" + (int)boosterName, null, null);
            // The booster must exist in BoosterList, because Find returns null otherwise and the
            // cost lookup below throws.
            Booster currentBooster = GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(delegate (Booster name)
            {
                return name.BoosterName == boosterName;
            });
            // Clearing old listeners keeps a reused dialog from buying the previous booster, or
            // from buying twice on one click.
            this.btnBuyBooster.onClick.RemoveAllListeners();
            this.btnBuyBooster.onClick.AddListener(delegate
            {
                BuyGameBooster_Clicked(boosterName, 3);
            });
            this.watchAdForBooster.onClick.AddListener(delegate
            {
                WathcAdForGameBooster_Clicked(boosterName, 1);
            });
            this.txtBuyBoosterTitle.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey(SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBoosterName(boosterName));
            this.imgBoosterSunny.sprite = SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBoosterIcon(boosterName, SkinBoosterIconType.SUNNY);
            // The price shown is for three units, matching the quantity the buy button passes, so
            // a RefreshCost of 10 reads 30.
            this.txtBtnBuyBoosterCost.text = ((currentBooster.RefreshCost * 3)).ToString();
            this.txtBuyBoostersBoosterDefinition.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey(SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBoosterDesc(boosterName));
            // The key combines the booster name and the day of year, for example
            // CountOfWatchAdForGetCleanColor_45, so the count starts again each new day. The ad
            // button is activated only below three views and only when some ad source exists.
            if (PlayerPrefs.GetInt("CountOfWatchAdForGet" + boosterName.ToString() + "_" + DateTime.Now.DayOfYear, 0) < 3)
            {
                if (TJSDKBridge.HasChannelAD() || TJSDKBridge.HasSelfAD())
                {
                    watchAdForBooster.gameObject.SetActive(true);
                }
            }
            this.boosterName = boosterName;
            if (boosterName == BoosterName.BlowingBrick)
            {
                checkBlowingBoosterRefresh = new Every(1f);
                checkBlowingBoosterRefresh.IsTriggered = true;
            }
            else if (boosterName == BoosterName.CleanColor)
            {
                checkCleanColorsBoosterRefresh = new Every(1f);
                checkCleanColorsBoosterRefresh.IsTriggered = true;
            }
            else if (boosterName == BoosterName.CleanBoard)
            {
                checkSmasherBoosterRefresh = new Every(1f);
                checkSmasherBoosterRefresh.IsTriggered = true;
            }

            this.SetOnStartEndAction(delegate ()
            {
                SingletonManager.Instance.GameEngineTimeBased.PauseTimer();
            });

            this.SetOnHideCompleteAction(delegate ()
            {
                Debug.Log("Dialog Buy Bossters SetOnHideCompleteAction: Main null? " + (SingletonManager.Instance.Main == null) + " HasDialogShowing " + UILoader.Instance.HasDialogShowing());

                if (checkBlowingBoosterRefresh != null)
                {
                    checkBlowingBoosterRefresh = null;
                }

                if (checkCleanColorsBoosterRefresh != null)
                {
                    checkCleanColorsBoosterRefresh = null;
                }

                if (checkSmasherBoosterRefresh != null)
                {
                    checkSmasherBoosterRefresh = null;
                }

                SingletonManager.Instance.GameEngineTimeBased.ResumeTimer();
            });
        }
        /// <summary>
        /// Requires Gems of at least RefreshCost times howMany. With RefreshCost 10 and howMany 3,
        /// a player holding 25 gems gets a message and nothing is bought, while 30 or more goes
        /// through.
        /// </summary>
        public void BuyGameBooster_Clicked(BoosterName boosterName, int howMany)
        {
            Booster b = GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(delegate (Booster name)
            {
                return name.BoosterName == boosterName;
            });

            if (GameData.SingleInstance.CurrentUserPref.Gems < b.RefreshCost * howMany)
            {
                SingletonManager.Instance.CanvasManager.ShowGameMessage("钻石不足");
                return;
            }
            TJSDKBridge.Event("diamond_buy_prop_" + (int)boosterName, null, null);

            BoosterManager.SingleInstance.BuyBooster(boosterName, howMany, b.RefreshCost * howMany);
            GUIManager.SingleInstance.WriteBoostersGemsToGUI();
            // A failure while refreshing the start screen is swallowed, so the dialog still
            // closes.
            try
            {
                SingletonManager.Instance.CanvasManager.WriteBoostersGemsToStartModal();
            }
            catch (System.Exception)
            { }
            this.Hide();
        }
        /// <summary>
        /// Registers three callbacks before showing the ad, then freezes game time while it plays.
        /// The grant callback gives howMany units at zero cost and raises today's counter, and
        /// every outcome sets timeScale back to 1.
        /// </summary>
        public void WathcAdForGameBooster_Clicked(BoosterName boosterName, int howMany)
        {
            TJAds.Param param = new TJAds.Param();
            param.cbi.Add(TJ.DevKit.EventType.发放奖励, () => {
                Debug.Log("发放奖励");
                BoosterManager.SingleInstance.BuyBooster(boosterName, howMany, 0);
                GUIManager.SingleInstance.WriteBoostersGemsToGUI();
                try
                {
                    SingletonManager.Instance.CanvasManager.WriteBoostersGemsToStartModal();
                }
                catch (System.Exception)
                { }
                this.Hide();
                Time.timeScale = 1;

                TJSDKBridge.Event("ads_buy_prop_" + (int)boosterName, null, null);
                // Reads, increments and writes the same key that init checks. After the third
                // grant the count is 3, and init no longer activates the ad button that day.
                var count = PlayerPrefs.GetInt("CountOfWatchAdForGet" + boosterName.ToString() + "_" + DateTime.Now.DayOfYear, 0);
                count++;
                PlayerPrefs.SetInt("CountOfWatchAdForGet" + boosterName.ToString() + "_" + DateTime.Now.DayOfYear, count);
                PlayerPrefs.Save();
            });
            param.cbi.Add(TJ.DevKit.EventType.没有广告, () => {
                Debug.Log("没有广告");
                TJApp.ShowToast("广告播放失败");

                Time.timeScale = 1;
            });
            param.cbi.Add(TJ.DevKit.EventType.关闭, () => {
                Time.timeScale = 1;
            });
            TJAds.ShowReward(param);
            Time.timeScale = 0;
        }

        public override void Hide()
        {
            Time.timeScale = 1;
            base.Hide();
        }
    }
}
