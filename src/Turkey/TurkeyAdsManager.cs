/*
 * Manages ads, a rate-the-app prompt, redeem codes, a fading tip label and analytics events, and
 * other code reaches it through the static Instance set in Awake. Awake loads the redeem flags
 * from the PlayerPrefs key "REDEEM" as one character per code family, and the comment flag from
 * the key "Comment"; RedeemCode and CommentToChannel write them back. Each ad-showing method and
 * each rating path first checks isOpenAd and returns when it is false. Panels open by scaling
 * their background up from zero with a DOTween tween, and close by scaling it to zero before
 * deactivating. The static Level and Event methods only wrap TJGsa calls and need no instance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections;

namespace Turkey
{
    public class TurkeyAdsManager : MonoBehaviour
    {
        public bool isOpenComment = true;

        public Text tipsTxt;

        public static TurkeyAdsManager Instance;
        public RectTransform commitPanel;
        public RectTransform commitBg;
        public bool isOpenAd;
        public RectTransform redeemPanel;
        public RectTransform redeemBg;
        public InputField redeemInput;
        private string redeemFile = "";
        /// <summary>
        /// Holds one-character strings, "n" or "y", one per code family; indexes 0, 1 and 2 match
        /// the prefixes ATEQ, BTEQ and CTEQ in RedeemCode, which writes exactly three entries back.
        /// </summary>
        private string[] redeemType;

        /// <summary>
        /// Stays 0 until CommentToChannel runs, then becomes 1 and is persisted, so
        /// EnableCommentPanel no longer opens the panel in this or later sessions.
        /// </summary>
        private int isCommented = 0;

        /// <summary>
        /// Counts eligible EnableCommentPanel calls; it is not persisted.
        /// </summary>
        private int gameTimes = 0;

        /// <summary>
        /// Handle of the running banner loop, or null when no loop runs; CloseBanner relies on it
        /// to stop the loop.
        /// </summary>
        Coroutine bannerCoroutine = null;

        /// <summary>
        /// Created lazily by ShowTips on first use and kept alive so it can be restarted for every
        /// later tip.
        /// </summary>
        private Sequence tipsSequence;
        private void Awake()
        {
            Instance = this;
            if (PlayerPrefs.HasKey("REDEEM"))
            {
                redeemFile = PlayerPrefs.GetString("REDEEM");
            }

            else
            {
                // With no saved value, "nnn" marks all three code families as not yet redeemed.
                redeemFile = "nnn";
            }
            // Splits the saved string into single characters, so "yny" becomes "y", "n", "y".
            redeemType = new string[redeemFile.Length];
            for (int i = 0; i < redeemType.Length; i++)
            {
                redeemType[i] = redeemFile.Substring(i, 1);
            }

            if (PlayerPrefs.HasKey("Comment"))
            {
                isCommented = PlayerPrefs.GetInt("Comment");
            }
        }
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
        /// <summary>
        /// Opens the rate panel only when the channel is not "4399", comments and ads are both
        /// enabled, and the player has not rated yet.
        /// </summary>
        public void EnableCommentPanel()
        {
            if (TJApp.channel == "4399")
            {
                //游戏平台不需要评论
                return;
            }
            if (isOpenComment == false)
            {
                return;
            }

            if (isOpenAd == false)
            {
                return;
            }

            if (isCommented == 0)
            {

                gameTimes++;

                // After the increment gameTimes is at least 1, so every eligible call opens the
                // panel and resets the counter to 0.
                if (gameTimes >= 1)
                {
                    CommitMainBtnClick();

                    gameTimes = 0;
                }
            }
        }
        private void CommitMainBtnClick()
        {
            // Resets the scale before activating, so each open animates from zero even after an
            // earlier close.
            commitBg.localScale = Vector3.zero;
            commitPanel.gameObject.SetActive(true);
            commitBg.DOScale(1, 0.3f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
            });
        }
        public void CommitBtnClick()
        {
            CommentToChannel();
        }
        public void CommitPanelCloseClick()
        {
            // Deactivation waits for OnComplete so the panel stays visible during the 0.3 s
            // shrink.
            commitBg.DOScale(0, 0.3f).SetEase(Ease.InBounce).OnComplete(() =>
            {
                commitPanel.gameObject.SetActive(false);
            });
        }
        public void CommentToChannel()
        {
            if (isOpenAd == false)
            {
                return;
            }
            RateApp.RateGame();
            // Persisting 1 here is what permanently disables the prompt in EnableCommentPanel.
            isCommented = 1;
            PlayerPrefs.SetInt("Comment", isCommented);
            Debug.Log("好评奖励 200金币 10生命");
        }

        public bool RedeemCode(string codeStr)
        {
            // A valid code is a 4-letter prefix followed by 6 digits, for example "BTEQ000042".
            if (codeStr.Length != 10)
            {
                ShowTips("无效的兑换码");
                return false;
            }
            string prefix = codeStr.Substring(0, 4);
            string tempNum = codeStr.Substring(4, 6);
            int tempNumInt;
            // TryParse accepts a sign, so "-12345" parses to -12345 and is then rejected by the
            // range check below.
            if (!int.TryParse(tempNum, out tempNumInt))
            {
                ShowTips("无效的兑换码");
                return false;
            }
            int num = int.Parse(tempNum);
            // Each prefix grants gems once. For "ATEQ000123", num is 123, which lies in 1..999999,
            // so if redeemType[0] is "n" the player gets 50 gems and the flag becomes "y". A
            // second ATEQ code then fails and shows the invalid tip.
            switch (prefix)
            {
                case "ATEQ":
                    if (num >= 1 && num <= 999999 && redeemType[0] == "n")
                    {
                        ShowTips("恭喜获得50钻石");
                        FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(50, GemEarnedSources.DailyReward);
                        GUIManager.SingleInstance.WriteBoostersGemsToGUI();
                        redeemType[0] = "y";
                        // Saves all three flags concatenated, for example "ynn", which is the
                        // format Awake reads back.
                        PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                        return true;
                    }
                    else
                    {
                        ShowTips("无效的兑换码");
                    }
                    break;
                case "BTEQ":
                    if (num >= 1 && num <= 999999 && redeemType[1] == "n")
                    {
                        ShowTips("恭喜获得100钻石");
                        FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(100, GemEarnedSources.DailyReward);
                        GUIManager.SingleInstance.WriteBoostersGemsToGUI();
                        redeemType[1] = "y";
                        PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                        return true;
                    }
                    else
                    {
                        ShowTips("无效的兑换码");
                    }
                    break;
                case "CTEQ":
                    if (num >= 1 && num <= 999999 && redeemType[2] == "n")
                    {
                        ShowTips("恭喜获得150钻石");
                        FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(150, GemEarnedSources.DailyReward);
                        GUIManager.SingleInstance.WriteBoostersGemsToGUI();
                        redeemType[2] = "y";
                        PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                        return true;
                    }
                    else
                    {
                        ShowTips("无效的兑换码");
                    }
                    break;
                default:
                    ShowTips("无效的兑换码");
                    return false;
            }
            // Reached when a known prefix fails its check; the invalid tip has already been shown.
            return false;
        }

        public void RedeemOpenBtnClick()
        {
            // Clears the previous entry each time the panel opens.
            redeemInput.text = "";
            redeemBg.localScale = Vector3.zero;
            redeemPanel.gameObject.SetActive(true);
            redeemBg.DOScale(1, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
            });
        }
        public void RedeemBtnClick()
        {
            // The boolean result is only logged; the player sees feedback through the tips
            // RedeemCode shows.
            Debug.Log(RedeemCode(redeemInput.text));
        }
        public void RedeemPanelCloseClick()
        {
            redeemBg.DOScale(0, 0.3f).SetEase(Ease.OutCirc).OnComplete(() =>
            {
                redeemPanel.gameObject.SetActive(false);
            });
        }

        public void ShowInsert()
        {
            if (isOpenAd == false)
            {
                return;
            }
            Debug.Log("打开插屏");
            // Requests an interstitial with default parameters.
            TJAds.ShowNormal(new TJAds.Param{});
        }

        public void ShowIncent(Action act = null)
        {
            if (isOpenAd == false)
            {
                return;
            }
            {
                // The reward callback invokes act when one was passed.
                TJAds.Param p = new TJAds.Param() { };
                p.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                {
                    act?.Invoke();
                });
                p.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
                {
                    // When no ad is available, only a toast is shown and act is not invoked.
                    TJApp.ShowToast("暂无广告，请稍后尝试");
                });
                TJAds.ShowReward(p);
            }
        }

        public void ShowBanner()
        {
            if (isOpenAd == false)
            {
                return;
            }

            // Stopping any existing loop first keeps repeated ShowBanner calls from running
            // parallel loops.
            CloseBanner();

            bannerCoroutine = StartCoroutine(IeShowBanner());
        }

        /// <summary>
        /// Stops only the repeat loop and makes no TJAds call.
        /// </summary>
        public void CloseBanner()
        {
            if (bannerCoroutine != null)
            {
                StopCoroutine(bannerCoroutine);
                bannerCoroutine = null;
            }
        }

        /// <summary>
        /// Shows the bottom banner 3 s after starting and then every 63 s (60 s wait plus 3 s
        /// wait), for example at 3 s, 66 s and 129 s, until CloseBanner stops it.
        /// </summary>
        IEnumerator IeShowBanner()
        {
            while (true)
            {
                Debug.Log("打开横幅广告");
                yield return new UnityEngine.WaitForSeconds(3f);
                TJAds.ShowBanner(new TJAds.Param()
                {
                    place = TJAds.Place.底
                });
                yield return new UnityEngine.WaitForSeconds(60f);
            }
        }
        /// <summary>
        /// The static Level methods pass the level id to the matching TJGsa call.
        /// </summary>
        public static void LevelStart(string level_id)
        {
            TJGsa.LevelStart(new TJGsa.Param()
            {
                id = level_id
            });
        }
        public static void LevelFinish(string level_id)
        {
            TJGsa.LevelFinish(new TJGsa.Param()
            {
                id = level_id
            });
        }

        public static void LevelFail(string level_id)
        {
            TJGsa.LevelFail(new TJGsa.Param()
            {
                id = level_id
            });
        }
        //埋点
        public static void Event(string id, string dic = "", string value = "")
        {
            // When dic is empty only id is sent; otherwise a single key dic mapped to value is
            // added.
            TJGsa.Param d = new TJGsa.Param();
            d.id = id;
            if (dic != "")
            {
                d.dic[dic] = value;
            }
            TJGsa.Event(d);
        }

        private void ShowTips(string content)
        {
            // A new tip is dropped, not queued, while the previous one is still holding or fading.
            if (tipsSequence != null && tipsSequence.IsPlaying())
            {
                return;
            }
            tipsTxt.text = content;
            tipsTxt.gameObject.SetActive(true);
            // Restores full opacity because the previous run faded alpha to 0.
            tipsTxt.color = new Color32(255, 255, 255, 255);

            if (tipsSequence == null)
            {
                tipsSequence = DOTween.Sequence();
                // Auto-kill is off so Restart can replay the same sequence: a 1 s hold, a 1 s
                // fade, then the label is hidden.
                tipsSequence.SetAutoKill(false);
                tipsSequence.AppendInterval(1f);
                tipsSequence.Append(tipsTxt.DOFade(0, 1f).OnComplete(() =>
                {
                    tipsTxt.gameObject.SetActive(false);
                }));
            }
            tipsSequence.Restart(false);
        }
    }
}
