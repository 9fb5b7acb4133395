/*
 * Runs the game-over sequence. On enable it shows an ad through TJAds, hides the cover, board and
 * title text, and starts the Appear coroutine. Appear fades the cover in, stretches the board and
 * fades the title in, then calls ShowBoard, which reveals the share panel in a Classic session or
 * the battle board otherwise, and then reverses all three tweens. The completion of the last text
 * fade sets the static animFinished flag, and OnEnable and OnDisable clear it again. The rest are
 * button handlers for restarting, leaving, sound and the rate prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SixCornersProject.SixMap;

namespace SixCornersProject
{
    public class FinishCtrl : MonoBehaviour
    {
        /// <summary>
        /// Static, so it is shared by every instance and can be polled without a reference; it is
        /// true only from the end of the closing text fade until the next enable or disable.
        /// </summary>
        public static bool animFinished;    //游戏结束动画播放完毕

        public GameObject board;

        public TextMesh tm;

        public GameObject cover;    //用以渐变背景

        int showcount;

        public ShareCtrl ShareTexture;

        public GameObject BattleBoard;

        List<Map> MapList = new List<Map>();
        void OnEnable()
        {
            TJAds.ShowNormal(new TJAds.Param());
            BelviniaSixCornersHelp.DeleteKey("adtimes");

            animFinished = false;
            if (GameManager.SceneList.Contains(GameManager.SceneName.Classic))
                MusicCtrl.Instance.Play(0, false);
            // The second argument also stops tweens on children, so an enable that interrupts the
            // animation does not fight the reset values set below.
            iTween.Stop(gameObject, true);
            cover.GetComponent<Renderer>().material.color = new Color(0, 0, 0, 0);
            // A Y scale of 0 is the start point for the ScaleTo to .46 in Appear.
            board.transform.SetLocalScaleY(0);
            tm.color = new Color(1, 1, 1, 0);
            StartCoroutine(Appear());
        }

        void OnDisable()
        {
            animFinished = false;
        }

        IEnumerator Appear()
        {
            tm.text = "游 戏 结 束"; //The Game is Over

            iTween.FadeTo(cover, 1, 1);

            iTween.ScaleTo(board, iTween.Hash("y", .46f, "time", 1f, "easetype", iTween.EaseType.linear));
            // The board tween keeps running through this .3 s wait while the share panel is
            // attached.
            yield return new WaitForSeconds(.3f);

            if (GameManager.SceneList.Contains(GameManager.SceneName.Classic))
            {
                ShareTexture.gameObject.SetActive(true);
                // Reparenting keeps the world position, so local Z is zeroed afterwards to put the
                // panel in this object's plane.
                ShareTexture.transform.parent = transform;
                ShareTexture.transform.SetLocalPositionZ(0);
            }

            // iTween delivers each tweened value (0 to 1) to TextFade by method name on this
            // object, so renaming TextFade silently stops the fade.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1.3f, "easetype", iTween.EaseType.linear,
                "onupdate", "TextFade"));

            // The text fade started at 0.3 s ends at 1.6 s, so the closing tweens begin at about
            // 1.8 s, after the title is fully shown.
            yield return new WaitForSeconds(1.5f);

            ShowBoard();

            iTween.FadeTo(cover, 0, .5f);
            iTween.ScaleTo(board, iTween.Hash("y", 0, "time", .5f, "easetype", iTween.EaseType.linear));
            // AnimComplete, and so animFinished, fires only when this 0.5 s fade-out ends.
            iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", .5f, "easetype", iTween.EaseType.linear,
                "onupdate", "TextFade",
            "oncomplete", "AnimComplete"));
        }

        void ShowBoard()
        {
            if (GameManager.SceneList.Contains(GameManager.SceneName.Classic))
            {
                ShareTexture.Appear();
            }
            else
            {
                BattleBoard.SetActive(true);
            }
            showcount++;
            // showcount counts calls modulo 4 and returns to 0 on the fourth ShowBoard.
            if (showcount == 4)
            {
                showcount = 0;
            }
        }

        private void TextFade(float value)
        {
            // Only the alpha changes; the tint is a fixed light grey, unlike the white that
            // OnEnable sets.
            tm.color = new Color(.8f, .8f, .8f, value);
        }

        private void AnimComplete()
        {
            animFinished = true;
        }

        void ReStart()
        {
            LORMEMEX.Event("restart");
            // Closes only the Finish scene and raises the restart event, whereas Btn_Again
            // switches to the Title scene.
            GameManager.Instance.CloseScene(GameManager.SceneName.Finish);
            GameEventManager.TriggerGameRestart();
        }

        void Btn_Again()
        {
            LORMEMEX.Event("restart");
            // The flag is set before ChangeTo so it is already in place when the Title scene is
            // entered.
            TitleCtrl.bo_Matching = true;
            GameManager.Instance.ChangeTo(GameManager.SceneName.Title);
        }

        void Btn_Back()
        {
            UIMain.EnterGameScreen(UIMain.GameScreenNameEnum.MainScene.ToString());
        }

        void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
        }

        void Btn_Close()
        {
            ShareTexture.rateGo.SetActive(false);
        }

        void Btn_Rate()
        {
            RateApp.RateGame();
            ShareTexture.rateGo.SetActive(false);
            BelviniaSixCornersHelp.SetString("isgame", "false");
            // WaitRateStart runs only while the stored RateState is 0.
            if (BelviniaSixCornersHelp.GetInt("RateState") == 0)
                GameAddSet.instance.WaitRateStart();
        }
    }

}
