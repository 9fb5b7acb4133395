/*
 * Adjusts the camera and the positions of UI elements when the screen is at least twice as tall as
 * it is wide. Start always sets the camera size, and on such screens it also moves the elements of
 * whichever scene is active, chosen by scene name. Fix and LevelUpChange are public entry points
 * for other code, and both do nothing unless IsIphoneX is true. Each layout step reads a
 * RectTransform's anchoredPosition, overwrites one or both axes with a fixed value, and writes it
 * back, so unchanged axes are kept and repeated calls do not accumulate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

namespace Turkey
{
    public class IphoneXFixer : MonoBehaviour
    {
        public GameObject LcPnlBeatScore;
        public GameObject LcPnlScore;
        public GameObject LcPnlPause;
        public GameObject LcPnlPiggyBank;
        public GameObject LcPnlPresentPanel;
        public GameObject LcImgTopLineBackground;
        public GameObject LcPnlBottomMenu;
        public GameObject LcImgBottomLineBackground;
        public GameObject LcBtnGameoverFullShare;
        public GameObject LcBtnGameOverFullHome;
        public GameObject LcPnlXpRankCircle;
        public GameObject LcPnlGameOverLogo;
        public GameObject LcImgBgGroundShapesContainer;
        public GameObject LcGO_PnlShaman;
        public GameObject LcGO_ImgShadow;
        public GameObject LcGO_PnlPiggyBankIcon;
        public GameObject LcGO_BtnGameOverFullHome2;
        public GameObject LcGO_BtnGameOverFullLeaderBoard;
        public GameObject LcGO_txtCurrentGameScoreDefinition;
        public GameObject LcGO_txtCurrentGameScore;
        public GameObject LcGO_txtGameOverFullHighscore;
        public GameObject LcGO_btnGameOverFullReplay;
        /// <summary>
        /// Top-line sprites indexed by background: entries 0 to 4 match the backgrounds named bg_1
        /// to bg_5 in LevelUpChange, so the list needs at least five entries.
        /// </summary>
        public List<Sprite> LcImgTopLineSpriteList;
        public GameObject HomeImgTopLine;
        public GameObject HomePnlSpecialOfferChest;
        public GameObject HomePnlRewarded;
        public GameObject HomePnlPiggyBank;
        public GameObject HomePnlRankCircle;
        public GameObject HomePnlShaman;
        public GameObject StBtnFacebookLogout;
        public GameObject StBtnBackButton;

        /// <summary>
        /// These two tutorial panels are alternatives: FixForLevelCommon hides the normal one and
        /// shows this one.
        /// </summary>
        public GameObject pnlTutorialSecondStep_iphoneX;
        public GameObject pnlTutorialSecondStep;


        void Start()
        {
            // The camera size is set before the check, so every screen starts at 8.8 and only tall
            // screens are raised to 10.8, which makes the camera show more of the world.
            Camera.main.orthographicSize = 8.8f;
            if (IsIphoneX())
            {
                Camera.main.orthographicSize = 10.8f;




                // The active scene's name picks which layout to apply; any other scene gets only
                // the camera change.
                string currentScreenName = SceneManager.GetActiveScene().name;

                if (currentScreenName == "TurkeyLevelCommonScene")
                {
                    FixForLevelCommon();
                }
                else if (currentScreenName == TurkeyScreenName.Home)
                {
                    FixForHome();
                }
                else if (currentScreenName == "Settings")
                {
                    FixForSettings();
                }
            }
        }

        /// <summary>
        /// Start never calls this, so the game-over layout is applied only when other code calls
        /// it. Because every value written is absolute, calling it more than once gives the same
        /// layout.
        /// </summary>
        public void Fix()
        {
            if (IsIphoneX())
            {
                FixForGameOver();
            }
        }

        /// <summary>
        /// Every referenced field must be assigned in the inspector, because a missing one throws
        /// at GetComponent and stops the remaining moves. Only the y value of each element changes,
        /// so horizontal placement stays as authored.
        /// </summary>
        private void FixForLevelCommon()
        {
            Vector3 newPos = Vector3.zero;

            newPos = LcPnlPause.GetComponent<RectTransform>().anchoredPosition;
            newPos.y = -184;
            LcPnlPause.GetComponent<RectTransform>().anchoredPosition = newPos;

            newPos = LcPnlScore.GetComponent<RectTransform>().anchoredPosition;
            newPos.y = -120;
            LcPnlScore.GetComponent<RectTransform>().anchoredPosition = newPos;

            newPos = LcPnlBeatScore.GetComponent<RectTransform>().anchoredPosition;
            newPos.y = -184;
            LcPnlBeatScore.GetComponent<RectTransform>().anchoredPosition = newPos;

            newPos = LcPnlPiggyBank.GetComponent<RectTransform>().anchoredPosition;
            newPos.y = -300;
            LcPnlPiggyBank.GetComponent<RectTransform>().anchoredPosition = newPos;

            newPos = LcPnlPresentPanel.GetComponent<RectTransform>().anchoredPosition;
            newPos.y = -300;
            LcPnlPresentPanel.GetComponent<RectTransform>().anchoredPosition = newPos;

            // On tall screens the top and bottom line images are switched on here; LevelUpChange
            // later swaps the top one's sprite to match the background.
            LcImgTopLineBackground.SetActive(true);

            newPos = LcPnlBottomMenu.GetComponent<RectTransform>().anchoredPosition;
            newPos.y = 116;
            LcPnlBottomMenu.GetComponent<RectTransform>().anchoredPosition = newPos;

            LcImgBottomLineBackground.SetActive(true);

            newPos = LcImgBgGroundShapesContainer.GetComponent<RectTransform>().anchoredPosition;
            newPos.y = 322;
            LcImgBgGroundShapesContainer.GetComponent<RectTransform>().anchoredPosition = newPos;

            // The normal tutorial panel is swapped for the tall-screen version rather than
            // repositioned.
            pnlTutorialSecondStep.SetActive(false);
            pnlTutorialSecondStep_iphoneX.SetActive(true);
        }

        private void FixForGameOver()
        {
            Vector3 pos = Vector3.zero;
            pos = LcBtnGameoverFullShare.GetComponent<RectTransform>().anchoredPosition;
            pos.x = -53.68f;
            pos.y = 18.5f;
            LcBtnGameoverFullShare.GetComponent<RectTransform>().anchoredPosition = pos;

            pos = LcBtnGameOverFullHome.GetComponent<RectTransform>().anchoredPosition;
            pos.y = -75f;
            LcBtnGameOverFullHome.GetComponent<RectTransform>().anchoredPosition = pos;


            // This is the only reference in this method that is checked for null; every other one
            // must be assigned.
            if (LcPnlXpRankCircle != null)
            {
                pos = LcPnlXpRankCircle.GetComponent<RectTransform>().anchoredPosition;
                LcPnlXpRankCircle.GetComponent<RectTransform>().anchoredPosition = pos;
            }

            pos = LcPnlGameOverLogo.GetComponent<RectTransform>().anchoredPosition;
            pos.y = -89;
            LcPnlGameOverLogo.GetComponent<RectTransform>().anchoredPosition = pos;

            // Both axes are overwritten for this element and most of the ones that follow, unlike
            // the level layout, which sets only y.
            pos = LcGO_PnlShaman.GetComponent<RectTransform>().anchoredPosition;
            pos.x = 83.2f;
            pos.y = 317.6f;
            LcGO_PnlShaman.GetComponent<RectTransform>().anchoredPosition = pos;

            pos = LcGO_ImgShadow.GetComponent<RectTransform>().anchoredPosition;
            pos.x = 81;
            pos.y = 157;
            LcGO_ImgShadow.GetComponent<RectTransform>().anchoredPosition = pos;

            pos = LcGO_PnlPiggyBankIcon.GetComponent<RectTransform>().anchoredPosition;
            pos.x = -247.8f;
            pos.y = -81.8f;
            LcGO_PnlPiggyBankIcon.GetComponent<RectTransform>().anchoredPosition = pos;

            pos = LcGO_BtnGameOverFullHome2.GetComponent<RectTransform>().anchoredPosition;
            pos.x = -253;
            pos.y = -383.08f;
            LcGO_BtnGameOverFullHome2.GetComponent<RectTransform>().anchoredPosition = pos;

            pos = LcGO_BtnGameOverFullLeaderBoard.GetComponent<RectTransform>().anchoredPosition;
            pos.x = -250f;
            pos.y = -233f;
            LcGO_BtnGameOverFullLeaderBoard.GetComponent<RectTransform>().anchoredPosition = pos;

            pos = LcGO_txtCurrentGameScoreDefinition.GetComponent<RectTransform>().anchoredPosition;
            pos.x = -44f;
            pos.y = 62f;
            LcGO_txtCurrentGameScoreDefinition.GetComponent<RectTransform>().anchoredPosition = pos;

            pos = LcGO_txtCurrentGameScore.GetComponent<RectTransform>().anchoredPosition;
            pos.x = 137f;
            pos.y = 75.09f;
            LcGO_txtCurrentGameScore.GetComponent<RectTransform>().anchoredPosition = pos;

            // Only the width changes to 247; the height from sizeDelta is kept.
            Vector2 size = LcGO_txtCurrentGameScore.GetComponent<RectTransform>().sizeDelta;
            size.x = 247;
            LcGO_txtCurrentGameScore.GetComponent<RectTransform>().sizeDelta = size;

            pos = LcGO_txtGameOverFullHighscore.GetComponent<RectTransform>().anchoredPosition;
            pos.x = 95.95f;
            pos.y = -125.7f;
            LcGO_txtGameOverFullHighscore.GetComponent<RectTransform>().anchoredPosition = pos;

            pos = LcGO_btnGameOverFullReplay.GetComponent<RectTransform>().anchoredPosition;
            pos.x = 84f;
            pos.y = -279f;
            LcGO_btnGameOverFullReplay.GetComponent<RectTransform>().anchoredPosition = pos;
        }

        private void FixForHome()
        {
            Vector3 newPos = Vector3.zero;

            // Like the other layout methods, this one needs all of its referenced fields assigned
            // and keeps any axis it does not overwrite.
            newPos = HomeImgTopLine.GetComponent<RectTransform>().anchoredPosition;
            newPos.y = -125;
            HomeImgTopLine.GetComponent<RectTransform>().anchoredPosition = newPos;


            newPos = HomePnlRewarded.GetComponent<RectTransform>().anchoredPosition;
            newPos.x = 96f;
            newPos.y = -339;
            HomePnlRewarded.GetComponent<RectTransform>().anchoredPosition = newPos;

            newPos = HomePnlSpecialOfferChest.GetComponent<RectTransform>().anchoredPosition;
            newPos.x = 96f;
            newPos.y = -339;
            HomePnlSpecialOfferChest.GetComponent<RectTransform>().anchoredPosition = newPos;



            newPos = HomePnlPiggyBank.GetComponent<RectTransform>().anchoredPosition;
            newPos.x = 96f;
            newPos.y = -145f;
            HomePnlPiggyBank.GetComponent<RectTransform>().anchoredPosition = newPos;

            // Only x is set here, so the rank circle keeps its authored vertical position.
            newPos = HomePnlRankCircle.GetComponent<RectTransform>().anchoredPosition;
            newPos.x = -130;
            HomePnlRankCircle.GetComponent<RectTransform>().anchoredPosition = newPos;

            newPos = HomePnlShaman.GetComponent<RectTransform>().anchoredPosition;
            newPos.x = 148f;
            newPos.y = 39f;
            HomePnlShaman.GetComponent<RectTransform>().anchoredPosition = newPos;

        }

        private void FixForSettings()
        {
            Vector3 newPos = Vector3.zero;

            // Both buttons get the same y of -80, so they stay level with each other.
            newPos = StBtnBackButton.GetComponent<RectTransform>().anchoredPosition;
            newPos.y = -80;
            StBtnBackButton.GetComponent<RectTransform>().anchoredPosition = newPos;

            newPos = StBtnFacebookLogout.GetComponent<RectTransform>().anchoredPosition;
            newPos.y = -80;
            StBtnFacebookLogout.GetComponent<RectTransform>().anchoredPosition = newPos;

        }

        /// <summary>
        /// Picks the top-line sprite that matches the current background by reading the sprite name
        /// from SingletonManager.Instance.CanvasManager.imgBgFon. For example, bg_3 selects index
        /// 2. A name outside bg_1 to bg_5 matches no case and leaves the sprite unchanged.
        /// </summary>
        public void LevelUpChange()
        {
            if (IsIphoneX())
            {
                switch (SingletonManager.Instance.CanvasManager.imgBgFon.GetComponent<Image>().sprite.name)
                {
                    case "bg_1" :
                        LcImgTopLineBackground.GetComponent<Image>().sprite = LcImgTopLineSpriteList[0];
                        break;

                    case "bg_2" :
                        LcImgTopLineBackground.GetComponent<Image>().sprite = LcImgTopLineSpriteList[1];
                        break;

                    case "bg_3" :
                        LcImgTopLineBackground.GetComponent<Image>().sprite = LcImgTopLineSpriteList[2];
                        break;

                    case "bg_4" :
                        LcImgTopLineBackground.GetComponent<Image>().sprite = LcImgTopLineSpriteList[3];
                        break;

                    case "bg_5" :
                        LcImgTopLineBackground.GetComponent<Image>().sprite = LcImgTopLineSpriteList[4];
                        break;
                }
            }
        }

        public bool IsIphoneX()
        {
            bool isIphoneX = false;
            // Both sizes are cast to float so the ratio is not cut off by integer division. For
            // example, 2436/1125 is about 2.17, which counts as tall, while 1920/1080 is about
            // 1.78, which does not. An exact 2:1 screen such as 2160/1080 counts because the test
            // is greater than or equal.
            if ((float)Screen.height / (float)Screen.width >= 2f)
            {
                isIphoneX = true;
            }

            return isIphoneX;
        }
    }
}
