/*
 * Shop popup. On enable the board pops in and, after 1.5 s, the second gift button appears.
 * Btn_Buy reads the pack price from the pressed item's name, logs an analytics event and starts a
 * TJIap purchase. Its callbacks credit coins when the reward is granted and show a tip otherwise.
 * A stored string flag per pack decides whether that pack still pays double.
 */
using System.Collections;
using UnityEngine;

namespace SixCornersProject
{
    public class ShopCtrl : MonoBehaviour
    {
        public static ShopCtrl Instance;

        public GameObject board;
        public GameObject tip;
        public DailyGift[] Bt_Gift;

        private int state = -1;

        void Awake()
        {
            Instance = this;
        }

        void OnEnable()
        {
            iTween.ScaleTo(board, iTween.Hash("scale", Vector3.one, "time", .5f, "easetype", iTween.EaseType.easeOutBack));
            // Started by name, so StopCoroutine("Adv_Btn") can stop it.
            StartCoroutine("Adv_Btn");
        }

        IEnumerator Adv_Btn()
        {
            yield return new WaitForSeconds(1.5f);
            Bt_Gift[1].gameObject.SetActive(true);
        }

        void OnDisable()
        {
            tip.SetActive(false);
            // Resetting the scale to zero makes the next OnEnable tween start from nothing.
            board.transform.localScale = Vector3.zero;
        }

        void Btn_Buy(tk2dUIItem ui)
        {
            // ui.name must parse as an integer; int.Parse throws otherwise, and any value other
            // than 6, 12, 18, 30 or 98 logs nothing and grants 0 coins.
            switch (int.Parse(ui.name))
            {
                case 6:
                    LORMEMEX.Event("6_yuan");
                    break;
                case 12:
                    LORMEMEX.Event("12_yuan");
                    break;
                case 18:
                    LORMEMEX.Event("18_yuan");
                    break;
                case 30:
                    LORMEMEX.Event("30_yuan");
                    break;
                case 98:
                    LORMEMEX.Event("98_yuan");
                    break;
            }
            int BuyGold = 0;
            TJIap.Param iapPara = new TJIap.Param();
            switch (int.Parse(ui.name))
            {
                case 6: BuyGold = 600;
                    break;
                case 12: BuyGold = 1500;
                    break;
                case 18: BuyGold = 2500;
                    break;
                case 30: BuyGold = 4000;
                    break;
                case 98: BuyGold = 13500;
                    break;
            }
            // Reward callback, for example for pack "12" bought for the first time: its key is not
            // yet "true", so t = 2, the flag is stored, and 1500 × 2 = 3000 coins are added; later
            // purchases add 1500.
            iapPara.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
    {
        int t;
        if (IsFirst(ui.name + "游戏币"))
        {
            t = 1;
        }
        else
        {
            t = 2;
            SetFirst(ui.name + "游戏币");
        }
        switch (int.Parse(ui.name))
        {
            case 6: BuyGold = 600;
                break;
            case 12: BuyGold = 1500;
                break;
            case 18: BuyGold = 2500;
                break;
            case 30: BuyGold = 4000;
                break;
            case 98: BuyGold = 13500;
                break;
        }
        // The credited amount is shown through tip 1 with the same BuyGold × t value.
        GameManager.CoinNum += BuyGold * t;
        GameManager.Instance.Tips.SetText(1, BuyGold * t, 0);
    });
            iapPara.cbi.Add(TJ.DevKit.EventType.不发奖励, () =>
    {
        // When no reward is granted, tip 25 is shown and no coins are added.
        GameManager.Instance.Tips.SetText(25, 0, 0);
    });
            TJIap.Purchase(iapPara);
            Debug.Log(ui.name + "游戏币");
        }

        void SetFirst(string str)
        {
            BelviniaSixCornersHelp.SetString(str, "true");
        }

        bool IsFirst(string str)
        {
            // Returns true only once the flag holds "true", which means after the pack's first
            // rewarded purchase.
            return BelviniaSixCornersHelp.GetString(str).Equals("true");
        }

        void Close()
        {
            GameManager.Instance.CloseScene(GameManager.SceneName.Shop);
        }

        public void OpenTip(int state)
        {
            tip.SetActive(true);
            // Stores the caller's value in the field, which starts at -1.
            this.state = state;
        }

        void Yes()
        {
        }

        void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
        }
    }
}
