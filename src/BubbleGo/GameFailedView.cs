/*
 * Shows the game-over panel. EXStart refreshes the contents, starts the slide-in animation and,
 * from level 5 on, shows an interstitial ad unless ads were removed. Refresh picks the failure
 * message from GameControl's game-over type and decides which revive price and ad hints appear,
 * based on the fail count, the spin props left, the remaining ad revives and whether paying or ads
 * are allowed. Revive, GameOut and the escape handler are the exits: the first revives in place,
 * and the other two cover the screen and return to level selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

namespace BubbleGo
{
    public class GameFailedView : View<GameFailedView>
    {
        public Image bgImage;
        public GameObject aiyoGO;
        public GameObject infoGO;
        public GameObject plateGO;
        public GameObject noAdInfo;
        public GameObject noAdPrice;
        public Text infoText;
        public Text revivePriceText;
        public Image reviveImage;

        [Header("支付广告相关按钮和提示")]
        public GameObject PayAndADGameObject;
        public override void EXStart()
        {
            base.EXStart();
            // Refresh runs first, so the panel contents are set before the animation scales them
            // in.
            Refresh();
            StartCoroutine(moveIn());
            Debug.Log("--------GameFailedView--------EXStart------------------");
            
                // The interstitial plays from level 5 on and is skipped when NoAds is set.
                if (GameControl.LevelID >= 5)
                {
                    Debug.Log("----LevelID--ShowInsert--------------");
                    if (!GameData.NoAds)
                    {
                        TJAds.ShowNormal(new TJAds.Param());
                    }
                }
        }
        public override void Refresh()
        {
            base.Refresh();

            // Only wall and skull set the message; any other type leaves the text as it was.
            switch (GameControl.Instance.gameOverType)
            {
                case GameControl.GameOverType.wall:
                    infoText.text = LanguageManager.Get("You Hit The Wall.");
                    break;
                case GameControl.GameOverType.skull:
                    infoText.text = LanguageManager.Get("You Hit The Trap.");
                    break;
            }
            // All revive price and no-ad hints start hidden, and the branches below only turn some
            // of them back on.
            revivePriceText.gameObject.SetActive(false);
            noAdInfo.SetActive(false);
            noAdPrice.SetActive(false);
            // On the first failure, or while a spin prop is still owned, every hint stays hidden.
            if (GameData.FailCount != 1)//也不是第一次失败就进入复活操作
            {
                if (Prop.GetCount(PropType.Spin) <= 0)
                {
                    // With ad revives left, the price shows when paying is allowed, with the no-ad
                    // hint only if ads may show; otherwise the pay and ad block and the plate
                    // image are hidden.
                    if (GameControl.Instance.adReviveCount > 0)//如果还有广告复活次数
                    {
                        if (TJCfgHelp.TJCfgCanShowPay())
                        {
                            revivePriceText.gameObject.SetActive(true);
                            noAdInfo.SetActive(TJCfgHelp.TJCfgCanShowAD());
                            noAdPrice.SetActive(true);
                        }
                        else
                        {
                            PayAndADGameObject.SetActive(false);
                            plateGO.GetComponent<Image>().enabled = false;
                        }
                    }
                    else
                    {
                        // With no ad revives left, ads come first: the revive icon becomes the
                        // spin ad icon; failing that, the price shows without the no-ad hint;
                        // failing both, the block is hidden.
                        if (TJCfgHelp.TJCfgCanShowAD())
                        {
                            reviveImage.sprite = SpriteManager.Load(Prop.ADIconPath(PropType.Spin));
                        }
                        else if (TJCfgHelp.TJCfgCanShowPay())
                        {
                            revivePriceText.gameObject.SetActive(true);
                            noAdInfo.SetActive(false);
                            noAdPrice.SetActive(true);
                        }
                        else
                        {
                            PayAndADGameObject.SetActive(false);
                            plateGO.GetComponent<Image>().enabled = false;
                        }   
                    }
                }
            }
        }
        IEnumerator moveIn()
        {
            // The end position is kept before the plate moves one screen width to the left, so the
            // plate can slide back to it.
            Vector2 target = (Vector2)plateGO.transform.localPosition;
            bgImage.color = Color.clear;
            aiyoGO.transform.localScale = Vector3.zero;
            infoGO.transform.localScale = Vector3.zero;
            foreach (Transform item in plateGO.transform)
            {
                item.localScale = Vector3.zero;
            }
            plateGO.transform.localPosition += Vector3.left * ViewRoot.GameResolution.x;
            bgImage.DOColor(new Color(0, 0, 0, 0.5f), 1.5f);
            plateGO.transform.DOLocalMove(target, 0.3f);
            yield return new WaitForSeconds(0.2f);
            aiyoGO.transform.DOScale(Vector3.one, 0.2f);
            yield return new WaitForSeconds(0.2f);
            infoGO.transform.DOScale(Vector3.one, 0.2f);
            // Each child of the plate pops in 0.2 s after the one before it.
            foreach (Transform item in plateGO.transform)
            {
                yield return new WaitForSeconds(0.2f);
                item.transform.DOScale(Vector3.one, 0.2f);
            }

            // On the first failure a hand tip points at the plate's second child, so the plate
            // needs at least two children.
            if (GameData.FailCount == 1)
            {
                HandTip.Create(plateGO.transform.GetChild(1).position, 296, 120, 3);
            }
        }
        public void Revive()
        {
            // Bars and prop buttons refresh after the revive, so any counts it changed show at
            // once.
            GameControl.Instance.DoRevive();
            InfoBar.RefreshAll();
            PropButton.RefreshAll();
            LORMEMEX.HolaT0R("end_SR");

        }
        public void GameOut()
        {
            ViewTransition.Cover(() => { ViewRoot.Main.ReturnTo(View<SelectLevelView>.Info); });
        LORMEMEX.HolaT0R("end_back");
    }
        public override void OnCurrentViewESC()
        {
            // Does the same as GameOut, but without the LORMEMEX.HolaT0R call.
            ViewTransition.Cover(() => { ViewRoot.Main.ReturnTo(View<SelectLevelView>.Info); });
        }
    }
}
