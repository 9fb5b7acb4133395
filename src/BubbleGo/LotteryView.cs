/*
 * Runs the daily lucky-wheel dialog. Refresh shows the wheel when a daily gift is available;
 * otherwise it shows a countdown plus an ad or pay offer chosen from GameData and TJCfgHelp.
 * LuckDraw spins the wheel, DragLerp eases its drag each frame and ticks on each 45° sector, and
 * GetGift awards a prop by sector once the wheel nearly stops, then closes the view a second
 * later. ADDailyGift grants another spin, and Shop either prompts about the star lock or swaps to
 * the shop view.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo
{
    public class LotteryView : View<LotteryView>
    {
        public RotateAnimation luckWheel;

        public GameObject wheelGO;
        public GameObject tipGO;
        public GameObject shopButtonGO;
        public GameObject adButtonGO;
        public Transform titleGO;
        public Image bgImage;
        public Text timeText;
        public Text timeUnitText;
        public Text infoText;

        [Header("支付和广告的背景框")] public Image BackgroundBoxImage;

        /// <summary>
        /// Index of the 45° sector under the wheel's z angle, 0 to 7, compared each frame to detect
        /// a sector change.
        /// </summary>
        private int spinScale;
        
        public override void EXStart()
        {
            base.EXStart();
            Refresh();
            StartCoroutine(MoveIn());
            //每日转盘游戏的默认值生成
            luckWheel.transform.rotation = Quaternion.Euler(
                0, 0, (float) UnityEngine.Random.Range(0, 260));
            // The start angle is a whole number from 0 to 259 degrees; for example, 100° gives
            // sector 2.
            spinScale = (int) (luckWheel.transform.eulerAngles.z / 45F);
        }

        private IEnumerator MoveIn()
        {
            // Starts transparent and fades to 75% black over 0.6 seconds one frame later.
            bgImage.color = Color.clear;
            yield return 1;
            bgImage.DOColor(new Color(0, 0, 0, 0.75f), 0.6f);
        }

        private void Refresh()
        {
            // Calls the base Refresh before laying out this view's own state.
            base.Refresh();
            if (GameData.HasDailyGift)
            {
                titleGO.localPosition = new Vector3(0, 355f, 0);
                timeText.gameObject.SetActive(false);
                wheelGO.SetActive(true);
                tipGO.SetActive(false);
            }
            else
            {
                titleGO.localPosition = new Vector3(0, 413f, 0);
                // DailyGiftTime is split on colons and needs at least three parts; the largest
                // nonzero unit is shown with leading zeros trimmed, so "00:05:30" shows 5 with 分钟.
                string[] times = GameData.DailyGiftTime.Split(':');
                if (times[0] != "00")
                {
                    timeText.text = times[0].TrimStart('0');
                    timeUnitText.text = "小时";
                }
                else if (times[1] != "00")
                {
                    timeText.text = times[1].TrimStart('0');
                    timeUnitText.text = "分钟";
                }
                else
                {
                    timeText.text = times[2].TrimStart('0');
                    timeUnitText.text = "秒";
                }
                wheelGO.SetActive(false);
                tipGO.SetActive(true);

                // While an ad chance remains, the ad is offered if ads may be shown, otherwise
                // payment, otherwise the whole offer box is hidden.
                if (GameData.HasADDailyGift)//有广告机会
                {
                    if (TJCfgHelp.TJCfgCanShowAD())
                    {
                        //有广告、显示广告
                        shopButtonGO.SetActive(false);
                        adButtonGO.SetActive(true);
                        infoText.text = LanguageManager.Get("Watch video and play spin again");
                    }
                    else if (TJCfgHelp.TJCfgCanShowPay())
                    {
                        //没有广告但是有支付、显示支付
                        shopButtonGO.SetActive(true);
                        adButtonGO.SetActive(false);
                        infoText.text = LanguageManager.Get("I do not want to wait, I want to pay.");
                    }
                    else
                    {
                        shopButtonGO.SetActive(false);
                        adButtonGO.SetActive(false);
                        infoText.gameObject.SetActive(false);
                        BackgroundBoxImage.enabled = false;
                    }
                }
                else
                {
                    //用完广告机会了
                    if (TJCfgHelp.TJCfgCanShowPay())
                    {
                        //有支付、显示支付
                        shopButtonGO.SetActive(true);
                        adButtonGO.SetActive(false);
                        infoText.text = LanguageManager.Get("I do not want to wait, I want to pay.");
                    }
                    else
                    {
                        //无支付、不显示、存粹为了留出空间
                        shopButtonGO.SetActive(false);
                        adButtonGO.SetActive(false);
                        infoText.gameObject.SetActive(false);
                        BackgroundBoxImage.enabled = false;
                    }
                }
            }
        }

        public void LuckDraw()
        {
            // Ignored while the wheel still turns or when no gift is available, so repeated taps
            // start only one spin.
            if (luckWheel.angularVelocity == 0 && GameData.HasDailyGift)
            {
                GameData.LuckDrawCount++;
                luckWheel.angularVelocity = UnityEngine.Random.Range(-1500, -2500);
                StartCoroutine(DragLerp());
                TGAnalyzeEventHelp.AnalyzeEvent("roll");
            }
        }

        private IEnumerator DragLerp()
        {
            // Polls once per frame for at most 9999 frames; if the speed is still 1 or more by
            // then, no gift is awarded.
            for (int i = 0; i < 9999; i++)
            {
                yield return 1;

                if (Mathf.Abs(luckWheel.angularVelocity) < 1)
                {
                    luckWheel.angularVelocity = 0;
                    GetGift();
                    break;
                }

                int currentScale = (int) (luckWheel.transform.eulerAngles.z / 45F);

                if (spinScale != currentScale)
                {
                    spinScale = currentScale;
                    SoundManager.Play("new/click2.ogg", 1f);
                }

                // Each frame moves the drag 8% of the way toward 0.7, slowing the wheel more and
                // more.
                luckWheel.angularDrag = Mathf.Lerp(luckWheel.angularDrag, 0.7f, 0.08f);
               
            }
        }

        private void GetGift()
        {
            // Nothing is awarded and the view stays open if GameData.GetDailyGift returns false.
            if (GameData.GetDailyGift())
            {
                // The final angle lies in [0, 360), so the sector is 0 to 7: sectors 0, 2 and 5
                // add one 炸弹消除, 1, 4 and 6 one 刷新顺序, and 3 and 7 one Laser; for example, 200°
                // gives sector 4.
                switch ((int) Mathf.Abs(luckWheel.transform.eulerAngles.z / 45F))
                {
                    // 炸弹
                    case 0:
                    case 2:
                    case 5:
                        Prop.ChangeCount(PropType.炸弹消除, 1);
                        LORMEMEX.T0H("d_bb", PropType.炸弹消除, 1, GameControl.LevelID);
                        break;
                    case 1:
                    case 4:
                    case 6:
                        Prop.ChangeCount(PropType.刷新顺序, 1);
                        LORMEMEX.T0H("d_rf", PropType.刷新顺序, 1, GameControl.LevelID);
                        break;
                    case 3:
                    case 7:
                        Prop.ChangeCount(PropType.Laser, 1);
                        LORMEMEX.T0H("d_laser", PropType.Laser, 1, GameControl.LevelID);
                        break;
                   
                }
                InfoBar.RefreshAll();
                if (View<SelectLevelView>.Current != null)
                {
                    View<SelectLevelView>.Current.Refresh();
                }
                SoundManager.Play("new/compliment.ogg", 1f);
                // The view closes one second after the award, and an interstitial then runs unless
                // NoAds is set.
                Timer.DelayToDo(this, () =>
                {
                    ViewRoot.Main.RemoveCurrentView();
                    Debug.Log("tetris_daily");
                    if (!GameData.NoAds)
                    {
                        TJAds.ShowNormal(new TJAds.Param());
                    }
                    LORMEMEX.HolaT0P("prize_ad");
                }, 1f);
            }
        }

        public void ADDailyGift()
        {
            // On iPhone nothing is granted and only the analytics event below is sent; Android
            // grants through the rewarded ad's reward callback, and any other platform grants at
            // once.
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    TJAds.Param param = new TJAds.Param();
                    param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                    {
                        if (GameData.GetADDailyGift())
                        {
                            Debug.Log("激励曝光");
                            GameData.DailyGiftDate=new DateTime();
                            // Refresh re-reads HasDailyGift to decide whether the wheel shows
                            // again.
                            Refresh();
                        
                        }
                    });
                    param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
                    {
                        Debug.Log("无激励");
                        TJAPP.ShowMessage("暂无广告，请稍后尝试");
                    });
                    param.extraAd = false;
                    TJAds.ShowReward(param);
                }
                else
                {
                    if (GameData.GetADDailyGift())
                    {
                        Debug.Log("激励曝光");
                        GameData.DailyGiftDate=new DateTime();
                        Refresh();
                    }
                }
            }
            TGAnalyzeEventHelp.AnalyzeEvent("AD_roll");
        }

        public void Shop()
        {
            if (GameData.ShopLocked)
            {
                // A locked shop shows a tap-to-close prompt offset by (165, 90) over WorldScale,
                // stating the stars still missing out of 9; with 6 stars it asks for 3 more.
                PromptBox.Create(
                    transform.position + (Vector3.up * 90 + Vector3.right * 165) / ViewRoot.WorldScale,
                    string.Format(LanguageManager.Get("Collect {0} more stars\nto unlock"), 9 - GameData.StarCount),
                    "<color=#FF6767>" + LanguageManager.Get("Store") + "</color>",
                    "hlddd/未标题-2-恢复的_0006_图层-35.png").touchClose = true;
                //商店未解锁弹出小框
                return;
            }

            // The wheel closes either way, but the shop opens only if payment may be shown.
            ViewRoot.Main.RemoveCurrentView();
            if(TJCfgHelp.TJCfgCanShowPay()){
                ViewRoot.Main.OpenView(View<ShopView>.Info);
            }
        }

        public void Close()
        {
            ViewRoot.Main.RemoveCurrentView();
        }

        /// <summary>
        /// Escape closes the dialog just as Close does.
        /// </summary>
        public override void OnCurrentViewESC()
        {
            ViewRoot.Main.RemoveCurrentView();
        }
    }
}
