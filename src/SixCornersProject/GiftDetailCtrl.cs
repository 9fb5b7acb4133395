/*
 * Fills the daily-gift popup's coin count and tip line from the static GameManager.DailyGiftNum
 * and leftTime. Awake stores the instance and looks up both TextMesh labels by path under the
 * UICamera object. Because the labels and RefreshTips2 are static, other code can refresh the text
 * without a reference. Before Awake has run, the null checks make the call do nothing.
 */
using UnityEngine;

namespace SixCornersProject
{
    /// <summary>
    /// 每日礼物弹出界面逻辑
    /// </summary>
    public class GiftDetailCtrl : MonoBehaviour
    {
        private static TextMesh coinNum_t;
        private static TextMesh tips_t;
        public static string coinNum_text;
        public static string tips_text;
        public static string leftTime;//距离下次领取的剩余时间
        /// <summary>
        /// Eight rewards indexed by DailyGiftNum; for example, DailyGiftNum 2 shows "X 20", and 8
        /// or more means today's gifts are used up.
        /// </summary>
        private  static int[] coin_list = new int[] { 10, 15, 20, 25, 35, 45, 65, 85 };
        private static GiftDetailCtrl _instance;
        public static GiftDetailCtrl instance
        {
            get { return _instance; }
        }
        void Awake()
        {
            _instance = this;
            Transform Root = GameObject.Find("UICamera").transform;
            // The paths must match the scene hierarchy; if Find returns null, GetComponent throws.
            coinNum_t = Root.GetComponent<Transform>().Find("GiftDetail/Canvas/Tips/coin/num_t").GetComponent<TextMesh>();
            tips_t = Root.GetComponent<Transform>().Find("GiftDetail/Canvas/Tips/tip_t").GetComponent<TextMesh>();
        }

        /// <summary>
        /// 初始化设置文本
        /// </summary>
        void OnEnable()
        {
            RefreshTips2();
        }

        public static  void RefreshTips2()
        {
            if (coinNum_t)
            {
                // The range check keeps the index within coin_list's 0..7.
                if (GameManager.DailyGiftNum < 8 && GameManager.DailyGiftNum >= 0)
                {
                    coinNum_t.text = "X " + coin_list[GameManager.DailyGiftNum];
                }
                else
                {
                    coinNum_t.text = "X 0";
                }

            }

            if (tips_t)
            {
                if (GameManager.DailyGiftNum >= 8 && tips_t)
                {
                    tips_t.text = "明天继续送金币!不见不散哦!";
                }
                else
                {
                    // These two leftTime values mean the gift can be collected now; any other
                    // value is shown as minutes remaining, followed by the next reward from
                    // coin_list.
                    if(leftTime.Equals("免费金币")||leftTime.Equals("00:00"))
                    {
                        tips_t.text = "点击领取免费金币";
                    }
                    else
                    {
                        tips_t.text = leftTime + "分钟之后可领取" + coin_list[GameManager.DailyGiftNum] + "金币";
                    }
                }
            }
        }

    }
}
