/*
 * Runs a four-stage online reward timer. The player waits 5, 10, 15 and then 25 minutes, and can
 * claim gems at the end of each stage; after the last stage the chain stays closed until a later
 * calendar day. timeType holds the stage length in minutes and is also the gem count granted, and
 * timer holds the seconds left. Both are saved as "minutes-seconds" under OnLineTime, or as "0"
 * once the day's chain is finished. Update counts down and fills one quarter of the ring per
 * stage, OpenRewardBtn shows the claim buttons when time runs out, and a single or ad-doubled
 * claim moves on to the next stage.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TJ.DevKit;

namespace Turkey
{
    /// <summary>
    /// 在线奖励
    /// </summary>
    public class TurkeyOnlineReward : MonoBehaviour
    {
        /// <summary>
        /// Its child named "Bg" is found in Awake and is the part scaled by the open and close
        /// tweens.
        /// </summary>
        public Transform OnlinePanel;//在线奖励面板
        Transform onlineBg;

        public Image timerImg;//计时器图片
        public Image[] usableImgs;//可领取的节点图片
        public Text timerTxt;//计时时间
        public Text timerTxt2;//计时时间
        public Button rewardBtn;//领取按钮
        public Button doubleBtn;//双倍按钮
        Image currentUsableImg;//当前可用节点图片引用
        public Text tipsTxt;
        public GameObject diamondObj;
        public Text diamondTxt;

        string OnLineDate;//最后一次在线奖励日期
        /// <summary>
        /// Holds "stage-seconds", or "0" when today's chain is complete; it is only written to
        /// PlayerPrefs in OnApplicationQuit.
        /// </summary>
        string timerDataStr;//计时器时间类型
        string[] timerData;
        float timer;//计时器时间
        /// <summary>
        /// One of 5, 10, 15 or 25; any other value, such as 0 on a day whose chain is done, matches
        /// no switch case below.
        /// </summary>
        int timeType;//计时类型
        bool isTimer;//是否启用计时
        int tempMinute;
        int tempSecond;
        /// <summary>
        /// Holds realtimeSinceStartup at the last disable, and 0 before the first one.
        /// </summary>
        float exitTime;//退出时间
        float exitDeltaTime;//退出时间戳
        Sequence tipsSequence;//提示动曲

        void Awake()
        {
            // Find returns null if there is no child named "Bg", and the open and close tweens
            // would then fail.
            onlineBg = OnlinePanel.Find("Bg").transform;

            rewardBtn.onClick.AddListener(RewardBtnClick);
            doubleBtn.onClick.AddListener(RewardDoubleBtnClick);

            // Unity calls Awake before the first OnEnable, so the saved timer is loaded before
            // OnEnable subtracts the time spent away.
            Init();
        }

        void OnEnable()
        {
            //当前时间戳 - 登出的时间戳 = 退出到打开程序之间的时间
            exitDeltaTime = Time.realtimeSinceStartup - exitTime;
            Debug.Log("界面离开时间戳：" + exitDeltaTime);
            // Time spent disabled is applied in one step. With 120 s left, 200 s away opens the
            // claim button, while 50 s away leaves 70 s. On the first enable exitTime is still 0,
            // so all time since startup is subtracted. With timer at 0 after expiry, every enable
            // takes the first branch.
            if(exitDeltaTime >= timer)
            {
                //到达1次时间
                OpenRewardBtn();
            }
            else
            {
                timer -= exitDeltaTime;
            }
        }

        void OnDisable()
        {
            exitTime = Time.realtimeSinceStartup;
        }

        void Start()
        {

        }

        void Update()
        {
            if (isTimer)
            {
                // Counts down only while isTimer is true; OpenRewardBtn and a finished chain leave
                // it false.
                timer -= Time.deltaTime;
                if(timer >= 0)
                {
                    // The cast applies before the division: 125.7 s becomes 125, which shows as
                    // 02:05.
                    tempMinute = (int)timer / 60;
                    tempSecond = (int)timer % 60;
                    timerTxt.text = string.Format("{0:d2}:{1:d2}", tempMinute, tempSecond);
                    timerTxt2.text = timerTxt.text;
                    // Each stage fills its own quarter of the ring. For stage 10 with 300 of 600 s
                    // left: (1 - 0.5) * 0.25 + 0.25 = 0.375.
                    switch (timeType)
                    {
                        case 5:
                            timerImg.fillAmount = (1 - timer / (timeType * 60)) * 0.25f;
                            break;
                        case 10:
                            timerImg.fillAmount = (1 - timer / (timeType * 60)) * 0.25f + 0.25f;
                            break;
                        case 15:
                            timerImg.fillAmount = (1 - timer / (timeType * 60)) * 0.25f + 0.5f;
                            break;
                        case 25:
                            timerImg.fillAmount = (1 - timer / (timeType * 60)) * 0.25f + 0.75f;
                            break;
                    }
                }
                else
                {
                    // Reached on the first frame after the timer drops below zero.
                    OpenRewardBtn();
                }
                
            }
        }

        /// <summary>
        /// 启用时间
        /// </summary>
        void Init()
        {
            // A missing key starts stage 5 with 300 s; a malformed value makes int.Parse or
            // float.Parse throw.
            timerDataStr = PlayerPrefs.GetString("OnLineTime", "5-300");
            // "0" means the four stages were all claimed on the last completion day.
            if (timerDataStr != "0")
            {
                timerData = timerDataStr.Split(new char[] { '-' });
                timeType = int.Parse(timerData[0]);
                timer = float.Parse(timerData[1]);
                isTimer = true;
            }
            else
            {
                // A missing date key falls back to a stored date in the past, so the chain
                // restarts.
                OnLineDate = PlayerPrefs.GetString("OnLineDate", "2008,8,8");
                string[] timerDateStrs = OnLineDate.Split(new char[] { ',' });
                int year = int.Parse(timerDateStrs[0]);
                int month = int.Parse(timerDateStrs[1]);
                int day = int.Parse(timerDateStrs[2]);
                // Only a later calendar day (result > 0) restarts at stage 5. On the same day
                // isTimer stays false and timeType stays 0, so the panel shows no stage.
                int result = System.DateTime.Now.Date.CompareTo(new System.DateTime(year, month, day));
                if(result > 0)
                {
                    timerDataStr = "5-300";
                    timerData = timerDataStr.Split(new char[] { '-' });
                    timeType = int.Parse(timerData[0]);
                    timer = float.Parse(timerData[1]);
                    isTimer = true;
                }
            }
            UpdatePanel();
        }

        /// <summary>
        /// 更新界面显示
        /// </summary>
        void UpdatePanel()
        {
            // Uses the same fill formula as Update. The label text is fixed per stage and is set
            // separately from the amount a claim grants.
            switch (timeType)
            {
                case 5:
                    timerImg.fillAmount = (1 - timer / (timeType * 60)) * 0.25f;
                    diamondTxt.text = "x" + 5;
                    break;
                case 10:
                    timerImg.fillAmount = (1 - timer / (timeType * 60)) * 0.25f + 0.25f;
                    diamondTxt.text = "x" + 15;
                    break;
                case 15:
                    timerImg.fillAmount = (1 - timer / (timeType * 60)) * 0.25f + 0.5f;
                    diamondTxt.text = "x" + 25;
                    break;
                case 25:
                    timerImg.fillAmount = (1 - timer / (timeType * 60)) * 0.25f + 0.75f;
                    diamondTxt.text = "x" + 50;
                    break;
            }
        }

        /// <summary>
        /// 打开在线奖励
        /// </summary>
        public void OnLineRewardBtn()
        {
            UpdatePanel();
            // Opens from zero scale with an overshooting 0.5 s tween.
            onlineBg.localScale = Vector3.zero;
            OnlinePanel.gameObject.SetActive(true);
            onlineBg.DOScale(1, 0.5f).SetEase(Ease.OutBack).OnComplete(delegate
            {

            });
        }

        /// <summary>
        /// 关闭在线奖励
        /// </summary>
        public void OnLineCloseClick()
        {
            Debug.Log("关闭在线奖励");
            // The panel stays active until the 0.3 s shrink finishes.
            onlineBg.DOScale(0, 0.3f).SetEase(Ease.OutQuad).OnComplete(delegate
            {
                OnlinePanel.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// 开启领取按钮
        /// </summary>
        void OpenRewardBtn()
        {
            // Stops the countdown. Setting timer to 0 also makes the saved value on quit
            // "stage-0", so the claim reopens on the next launch.
            isTimer = false;
            timer = 0;
            timerTxt.text = "";
            timerTxt2.text = "";
            // Hides the previous stage's marker before the current stage's marker is shown.
            if (currentUsableImg != null)
            {
                currentUsableImg.gameObject.SetActive(false);
            }
            // Maps stage to marker index (5→0, 10→1, 15→2, 25→3), so usableImgs needs at least
            // four entries.
            switch (timeType)
            {
                case 5:
                    rewardBtn.gameObject.SetActive(true);
                    usableImgs[0].gameObject.SetActive(true);
                    currentUsableImg = usableImgs[0];
                    break;
                case 10:
                    rewardBtn.gameObject.SetActive(true);
                    usableImgs[1].gameObject.SetActive(true);
                    currentUsableImg = usableImgs[1];
                    break;
                case 15:
                    rewardBtn.gameObject.SetActive(true);
                    usableImgs[2].gameObject.SetActive(true);
                    currentUsableImg = usableImgs[2];
                    break;
                case 25:
                    rewardBtn.gameObject.SetActive(true);
                    usableImgs[3].gameObject.SetActive(true);
                    currentUsableImg = usableImgs[3];
                    break;
            }
            // The double button is shown only when either ad source reports an ad.
            if(TJSDKBridge.HasSelfAD() || TJSDKBridge.HasChannelAD())
            {
                doubleBtn.gameObject.SetActive(true);
            }
            else
            {
                doubleBtn.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 领取奖励
        /// </summary>
        void RewardBtnClick()
        {
            // The message and the gem grant take timeType before it is advanced, so both name the
            // stage being claimed.
            int reward = timeType;
            ShowTips("恭喜你获得" + timeType + "钻石");
            TJSDKBridge.Event("online_reward_single", "diamond", timeType.ToString());
            // Each stage sets the next stage and its length in seconds, which is minutes times 60:
            // 10→600, 15→900, 25→1500. Stage 25 instead marks the chain done and saves today's
            // date at once, while OnLineTime is only saved on quit.
            switch (timeType)
            {
                case 5:
                    rewardBtn.gameObject.SetActive(false);
                    doubleBtn.gameObject.SetActive(false);

                    timeType = 10;
                    timer = 600.0f;
                    isTimer = true;
                    timerDataStr = timeType + "-" + timer;
                    break;
                case 10:
                    rewardBtn.gameObject.SetActive(false);
                    doubleBtn.gameObject.SetActive(false);
                    timeType = 15;
                    timer = 900.0f;
                    isTimer = true;
                    timerDataStr = timeType + "-" + timer;
                    break;
                case 15:
                    rewardBtn.gameObject.SetActive(false);
                    doubleBtn.gameObject.SetActive(false);
                    timeType = 25;
                    timer = 1500.0f;
                    isTimer = true;
                    timerDataStr = timeType + "-" + timer;
                    break;
                case 25:
                    rewardBtn.gameObject.SetActive(false);
                    doubleBtn.gameObject.SetActive(false);
                    diamondObj.SetActive(false);
                    timerDataStr = "0";
                    OnLineDate = System.DateTime.Now.Year + "," + System.DateTime.Now.Month + "," + System.DateTime.Now.Day;
                    PlayerPrefs.SetString("OnLineDate", OnLineDate);
                    break;
            }
            // Grants the stage being claimed, so claiming stage 15 adds 15 gems.
            FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(reward, GemEarnedSources.DailyReward);
            GUIManager.SingleInstance.WriteBoostersGemsToGUI();
            if (currentUsableImg != null)
            {
                currentUsableImg.gameObject.SetActive(false);
            }
            // Shows the new stage at the start of its quarter: stage 10 with the full 600 s gives
            // a fill of 0.25.
            UpdatePanel();
        }

        /// <summary>
        /// 双倍领取奖励
        /// </summary>
        void RewardDoubleBtnClick()
        {
            // All state changes happen inside the ad callback, so nothing changes unless the ad
            // reports a reward.
            TJAds.Param param = new TJAds.Param();
            // 设置奖励视频播放完成
            param.cbi.Add(TJ.DevKit.EventType.发放奖励, () => {
                Debug.Log("双倍在线奖励奖励");
                // Read before the switch changes timeType, so the doubled grant matches the
                // claimed stage.
                int reward = timeType;
                ShowTips("恭喜你获得" + timeType + "钻石");
                TJSDKBridge.Event("online_reward_double", "diamond", timeType.ToString());
                switch (timeType)
                {
                    case 5:
                        rewardBtn.gameObject.SetActive(false);
                        doubleBtn.gameObject.SetActive(false);

                        timeType = 10;
                        timer = 600.0f;
                        isTimer = true;
                        timerDataStr = timeType + "-" + timer;
                        break;
                    case 10:
                        rewardBtn.gameObject.SetActive(false);
                        doubleBtn.gameObject.SetActive(false);
                        timeType = 15;
                        timer = 900.0f;
                        isTimer = true;
                        timerDataStr = timeType + "-" + timer;
                        break;
                    case 15:
                        rewardBtn.gameObject.SetActive(false);
                        doubleBtn.gameObject.SetActive(false);
                        timeType = 25;
                        timer = 1500.0f;
                        isTimer = true;
                        timerDataStr = timeType + "-" + timer;
                        break;
                    case 25:
                        rewardBtn.gameObject.SetActive(false);
                        doubleBtn.gameObject.SetActive(false);
                        diamondObj.SetActive(false);
                        timerDataStr = "0";
                        OnLineDate = System.DateTime.Now.Year + "," + System.DateTime.Now.Month + "," + System.DateTime.Now.Day;
                        PlayerPrefs.SetString("OnLineDate", OnLineDate);
                        break;
                }
                // Stage 25 claimed this way adds 50 gems.
                FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(reward * 2, GemEarnedSources.DailyReward);
                GUIManager.SingleInstance.WriteBoostersGemsToGUI();
                if (currentUsableImg != null)
                {
                    currentUsableImg.gameObject.SetActive(false);
                }
                UpdatePanel();
            });
            // 设置没有广告
            param.cbi.Add(TJ.DevKit.EventType.没有广告, () => {
                TJApp.ShowToast("暂无广告，请稍后尝试");
            });
            // 播放广告
            TJAds.ShowReward(param);
        }

        /// <summary>
        /// 显示提示
        /// </summary>
        /// <param name="content"></param>
        void ShowTips(string content)
        {
            // A tip requested while the previous one is still playing is dropped, not queued.
            if (tipsSequence != null && tipsSequence.IsPlaying())
                return;
            tipsTxt.text = content;
            tipsTxt.gameObject.SetActive(true);
            // Restores full alpha, because the previous run faded the text to 0.
            tipsTxt.color = new Color32(52, 80, 102, 255);
            // Built only once, with auto-kill off so Restart can replay it: a 1 s hold, a 1 s
            // fade, then the text is hidden.
            if (tipsSequence == null)
            {
                tipsSequence = DOTween.Sequence();
                tipsSequence.SetAutoKill(false);
                tipsSequence.AppendInterval(1);
                tipsSequence.Append(tipsTxt.DOFade(0, 1).OnComplete(delegate
                {
                    tipsTxt.gameObject.SetActive(false);
                }));
            }
            tipsSequence.Restart(false);
        }

        /// <summary>
        /// 退出游戏时保存在线奖励数据
        /// </summary>
        public void OnApplicationQuit()
        {
            // Saves the live countdown, so stage 10 with 432.5 s left is stored as "10-432.5". The
            // value "0" is kept, so Init's date check decides when the chain reopens.
            if(timerDataStr != "0")
            {
                timerDataStr = timeType + "-" + timer;
            }
            PlayerPrefs.SetString("OnLineTime", timerDataStr);
        }
    }
}
