/*
 * Drives the settlement screen that also offers a revive. EXStart picks a reliveStep from the Spin
 * count, GameControl.ADTimeReversalCount and what TJCfgHelp allows, and sets the revive icon and
 * text to match. TimeReversal later acts on that stored step. Settlement and SettlementAnimation
 * fill the texts and run the staged reveal also used by GameSettlement2View. Each button handler
 * forwards to GameControl.Instance and then logs an analytics event. EXAwake must run first so the
 * jingle source exists when Settlement plays it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TJ;
using TJSDK;
using EventType = TJ.DevKit.EventType;

namespace BubbleGo
{
    public class GameSettlementView : View<GameSettlementView>
    {
        public Text settlementTitleText;
        public Text settlementProgressText;
        public Text settlementScoreText;
        public Text settlementHighScoreText;
        public Text settlementAddStarText;
        public Text settlementAddPropText;
        public Text settlementShareText;
        public Text timeReversalInfoText;

        public GameObject settlementTitle;
        public GameObject settlementScores;
        public GameObject settlementIcons;
        public GameObject settlementFoeward;
        public GameObject settlementShare;
        public GameObject settlementPlate;
        public GameObject settlementNext;
        public GameObject settlementRestart;

        public Image settlementBG;

        public Image lightImage;

        public Image settlementTimeReversal;

        /// <summary>
        /// Hidden by EXStart whenever reliveStep ends up as 4, meaning no revive route is offered.
        /// </summary>
        [Header("支付和广告相关的提示和按键")]
        public GameObject PayAndAdGameObject;

        AudioSource AS;

        public override void EXAwake()
        {
            base.EXAwake();

            AS = gameObject.AddComponent<AudioSource>();
            AS.clip = SoundManager.Load("new/levelcompleted2.ogg");
            AS.volume = 0.7f;
        }

        /// <summary>
        /// Revive route chosen in EXStart: 1 spends an owned Spin, 2 watches a rewarded ad (with a
        /// purchase fallback), 3 buys, and 4 offers nothing. It stays 0 until EXStart runs, and
        /// TimeReversal does nothing for 0 or 4.
        /// </summary>
        int reliveStep;

        public override void EXStart()
        {
            base.EXStart();
            timeReversalInfoText.text = LanguageManager.Get("Use Super Rotation to take you back!");
            // An owned Spin always takes priority, whatever the ad and pay settings are.
            if (Prop.GetCount(PropType.Spin) > 0)
            {
                reliveStep = 1;
                settlementTimeReversal.sprite = SpriteManager.Load(Prop.NormalIconPath(PropType.Spin));
            }
            else if (GameControl.ADTimeReversalCount > 0)
            {
                // Reached when no Spin is owned but ADTimeReversalCount is above 0, which the ad
                // reward callback raises. The ad route is skipped here, leaving only purchase or
                // nothing.
                if (TJCfgHelp.TJCfgCanShowPay())
                {
                    reliveStep = 3;
                    timeReversalInfoText.text = "1元";
                    settlementTimeReversal.sprite = SpriteManager.Load(Prop.NormalIconPath(PropType.Spin));
                }
                else
                {
                    reliveStep = 4;
                    PayAndAdGameObject.SetActive(false);
                }
            }
            else if (TJCfgHelp.TJCfgCanShowAD())
            {
                // Only reached with a count of 0 and ads allowed. For example, 0 Spins, a count of
                // 0 and ads on gives step 2 with the ad icon.
                reliveStep = 2;
                settlementTimeReversal.sprite = SpriteManager.Load(Prop.ADIconPath(PropType.Spin));
            }
            else if (TJCfgHelp.TJCfgCanShowPay())
            {
                reliveStep = 3;
                timeReversalInfoText.text = "1元";
                settlementTimeReversal.sprite = SpriteManager.Load(Prop.NormalIconPath(PropType.Spin));
            }
            else
            {
                // No route is available, so the pay and ad prompt is hidden.
                reliveStep = 4;
                PayAndAdGameObject.SetActive(false);
            }
            Debug.Log("Prop.GetCount(Prop.PropType.Spin) = " + Prop.GetCount(PropType.Spin));
            Debug.Log("GameControl.ADTimeReversalCount = " + GameControl.ADTimeReversalCount);
            Debug.Log("reliveStep = " + reliveStep);
            Debug.Log("----------GameSettlementView-----EXStart-----------------------");
            // Same rule as the other settlement view: the ad is shown from level 5 unless NoAds is
            // set, and the event is logged from level 5 regardless.
            if (GameControl.LevelID >= 5)
            {
                Debug.Log("----LevelID--ShowInsert--------------");
                if (!GameData.NoAds)
                    TJAds.ShowNormal(new TJAds.Param());
                TGAnalyzeEventHelp.AnalyzeEvent("game_over");
            }

        }
        


        /// <summary>
        /// Unlike GameSettlement2View, no prop is rolled here; addStar is only shown.
        /// </summary>
        public void Settlement(int addStar)
        {
            settlementAddStarText.text = "+" + addStar;
            settlementTitleText.text = string.Format(LanguageManager.Get("Level {0} Passed!"),GameControl.LevelID);
            settlementShareText.text = string.Format(LanguageManager.Get("Yo~ I Passed level {0} in Bubble go！"), GameControl.LevelID);
            settlementScoreText.text = GameControl.Instance.score.ToString();
            settlementHighScoreText.text = GameControl.Instance.selectLevel.highScore.ToString();
            settlementProgressText.text = GameControl.Instance.progress + "％";
            StartCoroutine(SettlementAnimation());

            if (SoundManager.SoundState)
                AS.Play();
        }

        /// <summary>
        /// Captures the laid-out positions before hiding the panels, waits 3.5 s, then reveals them
        /// in steps until about 5.3 s.
        /// </summary>
        private IEnumerator SettlementAnimation()
        {
            Vector3 settlementFoewardPos = settlementFoeward.transform.localPosition;
            Vector3 settlementSharePos = settlementShare.transform.localPosition;
            Vector3 settlementPlatePos = settlementPlate.transform.localPosition;
            Vector3 settlementNextPos = settlementNext.transform.localPosition;
            Vector3 settlementRestartPos = settlementRestart.transform.localPosition;

            settlementTitle.transform.localScale = Vector3.zero;
            settlementScores.transform.localScale = Vector3.zero;
            settlementIcons.transform.localScale = Vector3.zero;

            settlementFoeward.transform.localPosition = Vector3.down * ViewRoot.GameResolution.y;
            settlementNext.transform.localPosition = Vector3.down * ViewRoot.GameResolution.y;
            settlementRestart.transform.localPosition = Vector3.down * ViewRoot.GameResolution.y;
            settlementShare.transform.localPosition = Vector3.down * ViewRoot.GameResolution.y;
            settlementPlate.transform.localPosition = Vector3.down * ViewRoot.GameResolution.y;

            lightImage.color = new Color(1, 1, 1, 0);
            settlementBG.color = Color.clear;
            lightImage.gameObject.GetComponent<RotateAnimation>().angularVelocity = -20;
            yield return new WaitForSeconds(3.5f);

            // Keeps starTargets at the same world position while moving it under this view.
            GameControl.Instance.starTargets.SetParent(transform, true);

            settlementBG.DOColor(new Color(0, 0, 0, 0.5f), 1.5f);
            lightImage.DOColor(Color.white, 1.5f);

            settlementTitle.transform.DOScale(Vector3.one, 0.3f);
            yield return new WaitForSeconds(0.3f);
            settlementPlate.transform.DOLocalMove(settlementPlatePos, 0.3f);

            yield return new WaitForSeconds(0.3f);
            settlementScores.transform.DOScale(Vector3.one, 0.3f);
            yield return new WaitForSeconds(0.3f);

            settlementIcons.transform.DOScale(Vector3.one, 0.3f);
            yield return new WaitForSeconds(0.3f);

            settlementFoeward.transform.DOLocalMove(settlementFoewardPos, 0.3f);
            settlementNext.transform.DOLocalMove(settlementNextPos, 0.3f);
            settlementRestart.transform.DOLocalMove(settlementRestartPos, 0.3f);
            yield return new WaitForSeconds(0.3f);
            settlementShare.transform.DOLocalMove(settlementSharePos, 0.3f);
        }

        /// <summary>
        /// Each handler makes its GameControl call before logging its event name.
        /// </summary>
        public void NextLevel()
        {
            GameControl.Instance.NextLevel();
            TGAnalyzeEventHelp.AnalyzeEvent("next");
        }

        public void RestartLevel()
        {
            GameControl.Instance.RestartLevel();
            TGAnalyzeEventHelp.AnalyzeEvent("Again");
        }

        public void QuitLevel()
        {
            GameControl.Instance.QuitLevel();
            TGAnalyzeEventHelp.AnalyzeEvent("back");
        }

        public void FBShare()
        {
            GameControl.Instance.FBShare();
            TGAnalyzeEventHelp.AnalyzeEvent("share");
        }

        /// <summary>
        /// Acts on the reliveStep fixed in EXStart, so later changes to props or config do not
        /// change which route runs. Steps 2 and 3 still recheck TJCfgHelp at tap time.
        /// </summary>
        public void TimeReversal()
        {
            switch (reliveStep)
            {
                case 1:
                    // Step 1 is only chosen when EXStart saw at least one Spin. One Spin is spent
                    // before GameControl reverses.
                    Prop.ChangeCount(PropType.Spin, -1);
                    GameControl.Instance.TimeReversal();
                    break;
                case 2:
                    // Ad availability is checked again at tap time. If ads are now off but pay is
                    // allowed, the purchase below runs instead; if neither is allowed, the tap
                    // does nothing.
                    if (TJCfgHelp.TJCfgCanShowAD())
                    {
                        TJAds.Param param = new TJAds.Param();
                        param.cbi.Add(EventType.发放奖励, () =>
                        {
                            Debug.Log("激励曝光");
                            // Raising the count makes later EXStart calls skip the ad route for as
                            // long as the count stays above 0.
                            GameControl.ADTimeReversalCount++;
                            GameControl.Instance.TimeReversal();
                            TGAnalyzeEventHelp.AnalyzeEvent("restart_bmx_ad");
                        });
                        // With no ad available, only a message is shown and no revive happens.
                        param.cbi.Add(EventType.没有广告, () =>
                        {
                            Debug.Log("无激励");
                            TJAPP.ShowMessage("暂无广告，请稍后尝试");
                        });
                        param.extraAd = false;
                        TJAds.ShowReward(param);
                    }
                    else if (TJCfgHelp.TJCfgCanShowPay())
                    {
                        // The Add here is matched by one Sub in the reward callback and one in the
                        // no-reward callback, so either outcome undoes it once.
                        ProtectImage.Add(true);
                        TJIap.Param param = new TJIap.Param();
                        param.product.price = 1.0f;
                        param.product.name = "1个超级旋风";
                        param.product.description = "1个超级旋风";
                        param.cbi.Add(EventType.发放奖励, () =>
                        {
                            ProtectImage.Sub();
                            GameControl.Instance.TimeReversal();
                            // This fallback reward only reverses and calls LORMEMEX.T0E. It leaves
                            // GameData.NoAds and TJAds.freeAd as they are, unlike step 3.
                            LORMEMEX.T0E();
                        });
                        param.cbi.Add(EventType.不发奖励, () =>
                        {
                            ProtectImage.Sub();
                        });

                        TJIap.Purchase(param);
                    }
                    break;
                case 3:
                    // The pay config is checked again, so if payment was turned off after EXStart
                    // the tap does nothing.
                    if (TJCfgHelp.TJCfgCanShowPay())
                    {

                        ProtectImage.Add(true);
                        TJIap.Param param = new TJIap.Param();
                        param.product.price = 1.0f;
                        param.product.name = "1个超级旋风";
                        param.product.description = "1个超级旋风";
                        param.cbi.Add(EventType.发放奖励, () =>
                        {
                            ProtectImage.Sub();
                            // A successful purchase sets GameData.NoAds, which makes the NoAds
                            // checks in these views skip their interstitial and banner calls. It
                            // also clears TJAds.freeAd before reversing.
                            GameData.NoAds = true;
                            TJAds.freeAd = false;
                            GameControl.Instance.TimeReversal();
                            TJAPP.ShowMessage("1个超级旋风购买成功!");
                            TGAnalyzeEventHelp.AnalyzeEvent("CJXZ_JX");
                        });
                        param.cbi.Add(EventType.不发奖励, () =>
                        {
                            // On failure the Add is undone and a message is shown; no revive
                            // happens.
                            ProtectImage.Sub();
                            TJAPP.ShowMessage("购买失败");
                        });

                        TJIap.Purchase(param);

                    }
                    break;
                default:
                    break;

            }
        }
    }
}
