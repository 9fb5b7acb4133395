/*
 * Drives a pop-up menu panel. Switch flips a private open flag, and Refresh plays the matching
 * coroutine: Open scales the plate in and then each button in turn, while Close hides everything
 * at once. Refresh stops any running animation coroutine first, so two coroutines never drive the
 * panel together. Any pointer click on this object forces the menu closed. The two tip images
 * appear only while GameData.NewGoodFlag and GameData.EnterShopFlag are both false, and Refresh
 * also hides tip1 while the menu is open. The other public handlers open the shop, the leaderboard
 * or the previous view, and pass fixed keys to LORMEMEX and TGAnalyzeEventHelp.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BubbleGo
{
    public class MenuPlate : EXMonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Set in EXAwake to the most recently awakened MenuPlate; nothing here clears it.
        /// </summary>
        public static MenuPlate Instance;
        public RectTransform buttonContext;
        public RectTransform plate;
        public Image shopButtonImage;
        public Image tip1;
        public Image tip2;
        /// <summary>
        /// True while the menu is open; it starts false, so the Refresh in EXStart plays Close and
        /// the menu begins hidden.
        /// </summary>
        private bool state;
        /// <summary>
        /// Handle of the running Open or Close coroutine, kept so that Refresh can stop it before
        /// starting the next one.
        /// </summary>
        private Coroutine animCoroutine;

        public GameObject bgGO;

        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public override void EXStart()
        {
            base.EXStart();
            Refresh();
            RefreshTip();
        }

        //开关
        public void Switch()
        {
            state = !state;
            Refresh();

            LORMEMEX.HolaT06("i_menu");
            LORMEMEX.Event("YX_CD");
        }

        //商店
        public void Shop()
        {
            // While the shop is locked, a right-side prompt (dir 2) above the shop button shows
            // the stars still needed as 9 minus GameData.StarCount, so 6 stars gives 3. Otherwise
            // the shop view opens only when TJCfgHelp.TJCfgCanShowPay allows it. The AnalyzeEvent
            // call runs in every case.
            if (GameData.ShopLocked)
            {
                PromptBox.Create(shopButtonImage.transform.position, string.Format(LanguageManager.Get("Collect {0} more stars to unlock"), 9 - GameData.StarCount), "<color=#FF6767>" + LanguageManager.Get("Store") + "</color>", "hlddd/未标题-2-恢复的_0006_图层-35.png", 2);
            }
            else if (TJCfgHelp.TJCfgCanShowPay())
            {
                ViewRoot.Main.OpenView(ShopView.Info);
            }
            TGAnalyzeEventHelp.AnalyzeEvent("shop");
        }

        //FB邀请
        public void FBInvite()
        {
            LORMEMEX.HolaT06("m_fb");
            LORMEMEX.HolaT0L();

            LORMEMEX.Event("YX_FX");
            LORMEMEX.Event("CD_FX");
        }

        //排行榜
        public void GameCenter()
        {
            TJGame.ShowLeaderboard();
            LORMEMEX.HolaT06("m_rank");
        }

        //提示信号
        public void RefreshTip()
        {
            // Both tips are shown only while neither flag is set; once either flag is true, both
            // stay hidden.
            if (!GameData.NewGoodFlag && !GameData.EnterShopFlag)
            {
                tip1.gameObject.SetActive(true);
                tip2.gameObject.SetActive(true);
            }
            else
            {
                tip1.gameObject.SetActive(false);
                tip2.gameObject.SetActive(false);
            }
        }

        public void Refresh()
        {
            // Stopping the previous coroutine means a still-running Open cannot carry on and
            // finish its sequence after the menu has been switched closed.
            if (animCoroutine != null)
            {
                StopCoroutine(animCoroutine);
            }

            if (state)
            {
                animCoroutine = StartCoroutine(Open());
                // tip1 is hidden while the menu is open and shown again on close, but only when
                // the flags allow tips at all, so a tip hidden by RefreshTip is never brought back
                // here.
                if (!GameData.NewGoodFlag && !GameData.EnterShopFlag)
                {
                    tip1.gameObject.SetActive(false);
                }
            }
            else
            {
                animCoroutine = StartCoroutine(Close());
                if (!GameData.NewGoodFlag && !GameData.EnterShopFlag)
                {
                    tip1.gameObject.SetActive(true);
                }
            }
        }

        private bool opening;
        private bool closing;

        private IEnumerator Open()
        {
            opening = true;
            bgGO.SetActive(true);
            plate.gameObject.SetActive(true);
            // The plate and every button start at zero scale so they can grow in. Each child of
            // buttonContext needs at least one child of its own, because GetChild(0) throws
            // otherwise.
            plate.localScale = Vector3.zero;
            foreach (Transform c in buttonContext)
            {
                c.GetChild(0).localScale = Vector3.zero;
            }
            // Total time is 0.2 s for the plate, 0.05 s per button, then 0.1 s; with four buttons
            // that is 0.2 + 4 × 0.05 + 0.1 = 0.5 s. Each button's 0.1 s tween overlaps the start
            // of the next button.
            plate.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.2f);
            foreach (Transform c in buttonContext)
            {
                c.GetChild(0).DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack);
                yield return new WaitForSeconds(0.05f);
            }
            yield return new WaitForSeconds(0.1f);
            opening = false;
        }

        private IEnumerator Close()
        {
            closing = true;
            bgGO.SetActive(false);
            plate.gameObject.SetActive(false);
            // Yielding a plain integer makes Unity resume the coroutine after one frame.
            yield return 1;
            closing = false;
        }

        public void ReturnLastView()
        {
            ViewTransition.Cover(() =>
            {
                Debug.Log("当前场景名字:" + ViewRoot.Main.CurrentViewName);
                // Instantiated views carry Unity's "(Clone)" suffix, so both forms of the name are
                // checked. From the level selection view this loads the main scene; from any other
                // view it steps back one view.
                if (ViewRoot.Main.CurrentViewName == "SelectLevelView(Clone)" || ViewRoot.Main.CurrentViewName == "SelectLevelView")
                {
                    Debug.Log("跳转到主场景");
                   UnityEngine.SceneManagement.SceneManager.LoadScene(UIMain.GameScreenNameEnum.MainScene.ToString());
                }
    else
                {
                    Debug.Log("跳转到主上一页");
                    ViewRoot.Main.ReturnLastView(1);  
                }
            }, 0f);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Any click on this object closes the menu, even when it is already closed, which
            // restarts the Close coroutine.
            state = false;
            Refresh();

            TGAnalyzeEventHelp.AnalyzeEvent("menu_button");
        }
    }
}
