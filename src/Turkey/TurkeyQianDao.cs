/*
 * Runs a seven-day sign-in calendar with one claim per calendar day, where GetReward maps each day
 * index 0-6 to a fixed gem amount and an optional booster. The per-day flags in qiandaodata and
 * the last claim date are saved to PlayerPrefs as comma-separated strings. QianDaoInit loads them,
 * resets a fully claimed week, and points qiandaoIndex at the day after the last claimed one.
 * Awake then waits one second and opens the panel if today is unclaimed. The single button, the
 * ad-doubled button and the day tiles all check IsCanQianDao first; a claim that goes through
 * marks the day, saves and advances qiandaoIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Turkey
{
    /// <summary>
    /// 签到系统
    /// </summary>
    public class TurkeyQianDao : MonoBehaviour
    {
        public Transform qiandaoPanel;
        public Text tipsTxt;

        #region 签到数据

        //脚本中可以编辑数据
        public int[] qiandaodata = new int[7];
        //实际构造签到数据的字符串
        [HideInInspector]
        public string qiandaodataStr;
        //记录签到时间
        string qiandaoTimeStr;
        //当前签到天数
        int qiandaoIndex;
        #endregion

        /// <summary>
        /// These arrays and qiandaoUsableObjs are indexed by day 0-6, so each needs at least seven
        /// entries.
        /// </summary>
        public GameObject[] qiandaoHadItems;//已签到图片
        public GameObject[] qiandaoCoinItems;//钻石标签
        /// <summary>
        /// 可签到标识
        /// </summary>
        public GameObject[] qiandaoUsableObjs;//可签到的节点
        public Transform qiandaoBg;//背景
        public GameObject qiandaoDoubleBtn;//双倍按钮
        int tempMinute;
        int tempSecond;
        /// <summary>
        /// The one-second delay started from Awake before the automatic open.
        /// </summary>
        Sequence activeSequence;//激活签到面板动画
        Sequence tipsSequence;//提示动曲

        void Awake()
        {
            // Loading comes first so the delayed check reads the stored claim date.
            QianDaoInit();
            ActiveQianDaoPanel();
        }

        void Start()
        {

        }

        /// <summary>
        /// 签到按钮
        /// </summary>
        public void QiandaoBtnClick()
        {
            if (TJSDKBridge.HasSelfAD() || TJSDKBridge.HasChannelAD())
            {
                qiandaoDoubleBtn.SetActive(true);
            }
            else
            {
                qiandaoDoubleBtn.SetActive(false);
            }
            qiandaoBg.localScale = Vector3.zero;
            qiandaoPanel.gameObject.SetActive(true);
            qiandaoBg.DOScale(1, 0.5f).SetEase(Ease.OutBack).OnComplete(delegate
            {
                // After the seventh claim in a session qiandaoIndex is 7, so no tile is
                // highlighted; otherwise only today's tile is shown as claimable, and only if
                // today is unclaimed.
                if(qiandaoIndex <= 6)
                {
                    if (IsCanQianDao())
                    {
                        for (int i = 0; i < qiandaoUsableObjs.Length; i++)
                        {
                            if (i == qiandaoIndex)
                            {
                                qiandaoUsableObjs[i].gameObject.SetActive(true);
                            }
                            else
                            {
                                qiandaoUsableObjs[i].gameObject.SetActive(false);
                            }
                        }
                        qiandaoUsableObjs[qiandaoIndex].gameObject.SetActive(true);
                    }
                }
            });
        }

        /// <summary>
        /// 激活签到面板
        /// </summary>
        void ActiveQianDaoPanel()
        {
            Debug.Log("检测今天是否签到");
            // The one-second delay uses a DOTween sequence rather than the coroutine below.
            activeSequence = DOTween.Sequence();
            activeSequence.AppendInterval(1);
            activeSequence.OnComplete(delegate
            {
                if (IsCanQianDao())
                {
                    QiandaoBtnClick();
                }
            });
        }

        IEnumerator OldActiveQianDaoPanel()
        {
            yield return new WaitForSeconds(1.0f);
        }

        /// <summary>
        /// 签到关闭按钮
        /// </summary>
        public void QianDaoCloseClick()
        {
            Debug.Log("关闭签到");
            qiandaoBg.DOScale(0, 0.3f).SetEase(Ease.OutQuad).OnComplete(delegate
            {
                qiandaoPanel.gameObject.SetActive(false);
            });
        }

        public void QianDaoSingleBtnClick()
        {
            if(IsCanQianDao() == false)
            {
                ShowTips("今天已签到");
                Debug.Log("今天已签到");
                return;
            }
            // Once all seven days are claimed, qiandaoIndex is 7 and nothing is granted until
            // QianDaoInit resets the week on the next load.
            if(qiandaoIndex <= 6)
            {
                // The array holds gem count, booster id and booster count, and an id of 0 means no
                // booster. Index 2 gives 40 gems plus 2 of booster 1.
                int[] rewardFlag = GetReward(qiandaoIndex);
                FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(rewardFlag[0], GemEarnedSources.DailyReward);
                if (rewardFlag[1] != 0)
                {
                    BoosterManager.SingleInstance.BuyBooster((BoosterName)rewardFlag[1], rewardFlag[2], 0);
                }
                GUIManager.SingleInstance.WriteBoostersGemsToGUI();
                TJSDKBridge.Event("signIn_single", "day", (qiandaoIndex+1).ToString());

                qiandaoUsableObjs[qiandaoIndex].gameObject.SetActive(false);
                qiandaodata[qiandaoIndex] = 1;
                qiandaoHadItems[qiandaoIndex].SetActive(true);
                // The save also stamps today's date, which makes IsCanQianDao false for the rest
                // of the day.
                SaveQiandaoData();
                qiandaoIndex++;
            }
        }

        public void QianDaoDoubleBtnClick()
        {
            if (IsCanQianDao() == false)
            {
                ShowTips("今天已签到");
                Debug.Log("今天已签到");
                return;
            }
            Debug.Log("看广告获取");
            if (qiandaoIndex <= 6)
            {
                // iPhone does nothing. Android grants the doubled reward from the ad callback.
                // Other platforms mark the day claimed but grant no gems or boosters.
                RuntimePlatform platform = Application.platform;
                switch (platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        break;
                    case RuntimePlatform.Android:
                        TJAds.Param param = new TJAds.Param();
                        // 设置奖励视频播放完成
                        param.cbi.Add(TJ.DevKit.EventType.发放奖励, () => {
                            Debug.Log("双倍签到奖励");
                            // qiandaoIndex is read when the callback runs, not when the ad was
                            // requested. Index 4 doubled gives 300 gems and 4 of booster 2.
                            int[] rewardFlag = GetReward(qiandaoIndex);
                            FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(rewardFlag[0] * 2, GemEarnedSources.DailyReward);
                            if (rewardFlag[1] != 0)
                            {
                                BoosterManager.SingleInstance.BuyBooster((BoosterName)rewardFlag[1], rewardFlag[2] * 2, 0);
                            }
                            GUIManager.SingleInstance.WriteBoostersGemsToGUI();
                            TJSDKBridge.Event("signIn_double", "day", (qiandaoIndex+1).ToString());

                            qiandaoUsableObjs[qiandaoIndex].gameObject.SetActive(false);
                            qiandaodata[qiandaoIndex] = 1;
                            qiandaoHadItems[qiandaoIndex].SetActive(true);
                            // Only the doubled path hides the day's gem label.
                            qiandaoCoinItems[qiandaoIndex].SetActive(false);
                            SaveQiandaoData();
                            qiandaoIndex++;
                        });
                        // 设置没有广告
                        param.cbi.Add(TJ.DevKit.EventType.没有广告, () => {
                            TJApp.ShowToast("暂无广告，请稍后尝试");
                        });
                        // 播放广告
                        TJAds.ShowReward(param);
                        break;
                    default:
                        Debug.Log("编辑器双倍签到奖励");
                        qiandaoUsableObjs[qiandaoIndex].gameObject.SetActive(false);
                        qiandaodata[qiandaoIndex] = 1;
                        qiandaoHadItems[qiandaoIndex].SetActive(true);
                        SaveQiandaoData();
                        qiandaoIndex++;
                        break;
                }
            }
        }

        /// <summary>
        /// 7天签到按钮
        /// </summary>
        /// <param name="btn"></param>
        public void QianDaoItemClick(Transform btn)
        {
            if (IsCanQianDao() == false)
            {
                ShowTips("今天已签到");
                Debug.Log("今天已签到");
                return;
            }
            // Tile objects must be named "1" to "7": "3" maps to index 2, and any other name makes
            // int.Parse throw or the index fall outside the seven days.
            int index = int.Parse(btn.name) - 1;
            // A tile is claimable only when its day is unclaimed and the previous day is claimed;
            // the first tile needs no previous day.
            if(qiandaodata[index] == 0)//未签到
            {
                if(index > 0)//当前不是第一次签到
                {
                    if(qiandaodata[index-1] != 0)//上天签到过
                    {
                        //可签到节点隐去
                        qiandaoUsableObjs[index].gameObject.SetActive(false);
                        qiandaodata[index] = 1;
                        GiveDayReward(index);
                        qiandaoHadItems[index].SetActive(true);
                        SaveQiandaoData();
                        qiandaoIndex++;
                    }
                }
                else//第一次签到
                {
                    qiandaoUsableObjs[index].gameObject.SetActive(false);
                    qiandaodata[index] = 1;
                    GiveDayReward(index);
                    qiandaoHadItems[index].SetActive(true);
                    SaveQiandaoData();
                    qiandaoIndex++;
                }
            }
        }

        /// <summary>
        /// A day tile's claim: the day's gems and booster, as the claim button grants them.
        /// </summary>
        void GiveDayReward(int day)
        {
            int[] rewardFlag = GetReward(day);
            FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(rewardFlag[0], GemEarnedSources.DailyReward);
            if (rewardFlag[1] != 0)
            {
                BoosterManager.SingleInstance.BuyBooster((BoosterName)rewardFlag[1], rewardFlag[2], 0);
            }
            GUIManager.SingleInstance.WriteBoostersGemsToGUI();
        }

        /// <summary>
        /// 获取奖励物品类型和数量
        /// </summary>
        /// <returns></returns>
        int[] GetReward(int id)
        {
            // Ids outside 0-6 return all zeros, which grants nothing.
            switch (id)
            {
                case 0:
                    return new int[]{ 20, 0, 0 };
                case 1:
                    return new int[] { 40, 0, 0 };
                case 2:
                    return new int[] { 40, 1, 2 };
                case 3:
                    return new int[] { 120, 0, 0 };
                case 4:
                    return new int[] { 150, 2, 2 };
                case 5:
                    return new int[] { 250, 0, 0 };
                case 6:
                    return new int[] { 300, 3, 2 };
            }
            return new int[] { 0, 0, 0 };
        }

        /// <summary>
        /// 判断是否可以签到
        /// </summary>
        /// <returns></returns>
        bool IsCanQianDao()
        {
            // "-" is the marker for no claim ever saved.
            if (qiandaoTimeStr == "-")
            {
                return true;
            }
            // Compares year, then month, then day, each against the stored number. A stored day of
            // 12 with today being the 13th of the same month and year returns true, and the same
            // day returns false.
            string[] tempTimeStr = qiandaoTimeStr.Split(new char[] { ',' });
            int tempYear = int.Parse(tempTimeStr[0]);
            int tempMonth = int.Parse(tempTimeStr[1]);
            int tempDay = int.Parse(tempTimeStr[2]);
            if (System.DateTime.Now.Year > tempYear)
            {
                return true;
            }
            if(System.DateTime.Now.Month > tempMonth)
            {
                return true;
            }
            if(System.DateTime.Now.Day > tempDay)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 签到保存数据
        /// </summary>
        void SaveQiandaoData()
        {
            // Builds a string like "1,1,0,0,0,0,0" with no trailing comma, which is the form
            // QianDaoInit splits.
            qiandaodataStr = "";
            for (int i = 0; i < qiandaodata.Length; i++)
            {
                if(i != qiandaodata.Length-1)
                {
                    qiandaodataStr = qiandaodataStr + qiandaodata[i] + ",";
                }
                else
                {
                    qiandaodataStr += qiandaodata[i];
                }
            }
            // Month and day are stored without zero padding, which suits the int.Parse in
            // IsCanQianDao.
            qiandaoTimeStr = System.DateTime.Now.Year + "," + System.DateTime.Now.Month + "," + System.DateTime.Now.Day;
            PlayerPrefs.SetString("QianDao", qiandaodataStr);
            PlayerPrefs.SetString("QianDaoTime", qiandaoTimeStr);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 签到初始化数据
        /// </summary>
        void QianDaoInit()
        {
            if (PlayerPrefs.HasKey("QianDao"))
            {
                qiandaodataStr = PlayerPrefs.GetString("QianDao");
                //记录上一次签到时间
                qiandaoTimeStr = PlayerPrefs.GetString("QianDaoTime");
            }
            else
            {
                qiandaodataStr = "0,0,0,0,0,0,0";
                qiandaoTimeStr = "-";
            }
            // A full week clears the flags but keeps the last claim date, so a week finished today
            // cannot restart until a later day.
            if(qiandaodataStr == "1,1,1,1,1,1,1")//已完成一轮签到
            {
                qiandaodataStr = "0,0,0,0,0,0,0";
                qiandaoTimeStr = PlayerPrefs.GetString("QianDaoTime", "-");
            }
            // Ends one past the last claimed flag: "1,1,0,0,0,0,0" gives 2 and all zeros give 0.
            // The stored string needs at least seven parts.
            qiandaoIndex = -1;
            string[] dataStr = qiandaodataStr.Split(new char[] { ',' });
            for (int i = 0; i < qiandaodata.Length; i++)
            {
                qiandaodata[i] = int.Parse(dataStr[i]);
                if (qiandaodata[i] == 0)
                {
                    qiandaoHadItems[i].SetActive(false);
                }
                else
                {
                    qiandaoIndex = i;
                    qiandaoHadItems[i].SetActive(true);
                }
            }
            if(qiandaoIndex == -1)
            {
                qiandaoIndex = 0;
            }
            else
            {
                qiandaoIndex += 1;
            }
        }

        /// <summary>
        /// 显示提示
        /// </summary>
        /// <param name="content"></param>
        void ShowTips(string content)
        {
            // Same one-at-a-time tip sequence as the online reward panel, using white text.
            if (tipsSequence != null && tipsSequence.IsPlaying())
                return;
            tipsTxt.text = content;
            tipsTxt.gameObject.SetActive(true);
            tipsTxt.color = new Color32(255, 255, 255, 255);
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
    }
}
