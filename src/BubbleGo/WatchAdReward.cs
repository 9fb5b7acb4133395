/*
 * Shows a rewarded ad and, in its reward callback, increments a persisted counter. For the first
 * five rewards it grants one random prop; after that it only shows a message and hides the panel
 * and the button. The panel and button appear only when TJCfgHelp.TJCfgCanShowAD() returns true,
 * and Awake sets instance for use by other scripts.
 */
using UnityEngine;

namespace BubbleGo
{
    public class WatchAdReward : MonoBehaviour
    {
        public static WatchAdReward instance;
        public GameObject WatchAdRewardPanel;
        public GameObject GetRewardBtn;

        public static int WatchAdRewardCount
        {
            // Stored under "WatchAdRewardCount" through BelviniaBubbleGoPlayerprefsHelp, so it
            // persists between sessions; nothing here resets it.
            get { return BelviniaBubbleGoPlayerprefsHelp.GetInt("WatchAdRewardCount", 0); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetInt("WatchAdRewardCount", value); }
        }
        void Awake()
        {
            instance = this;
        }
        private void Start()
        {
        }
        // Update is called once per frame
        void Update()
        {

        }
        public void GetRewardBtnShow()
        {
            GetRewardBtn.SetActive(TJCfgHelp.TJCfgCanShowAD());
        }
        public void GetRewardBtnHide()
        {
            GetRewardBtn.SetActive(false);
        }
        public void WatchAdRewardPanelShow()
        {
            WatchAdRewardPanel.SetActive(TJCfgHelp.TJCfgCanShowAD());
        }
        public void WatchAdRewardPanelHide()
        {
            WatchAdRewardPanel.SetActive(false);
        }
        public void GetReward()
        {
            TJAds.Param param = new TJAds.Param();
            param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
            {

                // 奖励
                WatchAdReward.WatchAdRewardCount++;

                // Incremented before this check, so rewards 1 to 5 grant a prop and the sixth and
                // later ones do not.
                if (WatchAdReward.WatchAdRewardCount <= 5)
                {
                    // The int overload of Random.Range excludes its maximum, so n is 0 to 9.
                    // Values 0-2, 3-5 and 6-8 each give 30%, and only n = 9 reaches Laser, which
                    // gives 10%.
                    int n = Random.Range(0, 10);
                    if (n >= 0 && n <= 2 )
                    {
                        Prop.ChangeCount(PropType.震荡消除, 1);
                        TJAPP.ShowMessage("1个震荡消抽奖获得");
                        Debug.Log("1个震荡消抽奖获得");
                    }
                    if (n >= 3 && n <= 5)
                    {
                        Prop.ChangeCount(PropType.刷新顺序, 1);
                        TJAPP.ShowMessage("1个更换弹夹抽奖获得");
                        Debug.Log("1个更换弹夹抽奖获得");
                    }
                    if (n >= 6 && n <= 8)
                    {
                        Prop.ChangeCount(PropType.炸弹消除, 1);
                        TJAPP.ShowMessage("1个炸弹消除抽奖获得");
                        Debug.Log("1个炸弹消除抽奖获得");
                    }
                    if (n >= 9 && n <= 10)
                    {
                        Prop.ChangeCount(PropType.Laser, 1);
                        TJAPP.ShowMessage("1个引导线抽奖获得");
                        Debug.Log("1个引导线抽奖获得");
                    }

                }
                else
                {
                    TJAPP.ShowMessage("抽奖机会已经用完");
                    WatchAdRewardPanelHide();
                    GetRewardBtnHide();
                  
                }
            });
            // With no ad available, only a toast is shown and the counter is not changed.
            param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
            {
                TJApp.ShowToast("暂无广告，请稍后尝试");
            });
            param.extraAd = false;
            TJAds.ShowReward(param);
        }
    }
}
