/*
 * A gift offer view that fades in a dark backdrop. When clicked, it starts an in-app purchase
 * whose callbacks either grant the rewards or report failure.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using TJ.DevKit;


namespace BubbleGo
{
    public class NewGiftView : View<NewGiftView>
    {
        public Image bgImage;
        public override void EXStart()
        {
            base.EXStart();
            StartCoroutine(MoveIn());
        }

        public override void OnCurrentViewESC()
        {
            ViewRoot.Main.RemoveCurrentView();
        }

        public void Close()
        {
            ViewRoot.Main.RemoveCurrentView();
        }

        private IEnumerator MoveIn()
        {
            // The backdrop starts clear and, after one frame, fades to 75 percent opaque black
            // over 0.6 s.
            bgImage.color = Color.clear;
            yield return 1;
            bgImage.DOColor(new Color(0f, 0f, 0f, 0.75f), 0.6f);
        }

        public void OnClick()
        {
            // ProtectImage.Add(true) is balanced by ProtectImage.Sub in both callbacks, so it
            // stays in effect only while the purchase is pending.
            ProtectImage.Add(true);
            TJIap.Param iapParam = new TJIap.Param()
            {
                product =
                    {
                        price = 3,name = "新手礼包",description = "新手礼包"
                    }
                };
            iapParam.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
            {
                ProtectImage.Sub();
                GameData.NoAds = true;
                TJAds.freeAd = false;
                Prop.ChangeCount(PropType.刷新顺序, 5);
                Prop.ChangeCount(PropType.震荡消除, 5);
                Prop.ChangeCount(PropType.炸弹消除, 5);
                Prop.ChangeCount(PropType.Laser, 5);
                GameData.NewGiftFlag = true;
                ViewRoot.Main.RemoveCurrentView();
                View<SelectLevelView>.Current.Refresh();
                TJAPP.ShowMessage("新手礼包购买成功!");
                TGAnalyzeEventHelp.AnalyzeEvent("LB_xs");
            });
            iapParam.cbi.Add(TJ.DevKit.EventType.不发奖励, () =>
            {
                ProtectImage.Sub();
                TJAPP.ShowMessage("购买失败");
            });
            TJIap.Purchase(iapParam);
            LORMEMEX.T0D("Special Pack", TJIAP.GetPrice(TJIAP.PurchaseType.新手礼包));
        }
    }
}
