/*
 * Drives the level-passed screen. EXAwake prepares the jingle and, from level 5 up, shows an
 * interstitial and logs "game_over". Settlement is then called with the stars earned. It may grant
 * one random prop, fills the texts from GameControl, and starts the jingle together with
 * SettlementAnimation. The coroutine hides every panel, waits 3.5 s, then brings the panels back
 * one after another. The four button handlers pass straight through to GameControl.Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TJ;
using TJSDK;

namespace BubbleGo
{
    public class GameSettlement2View : View<GameSettlement2View>
    {
        public Text settlementTitleText;
        public Text settlementProgressText;
        public Text settlementScoreText;
        public Text settlementHighScoreText;
        public Text settlementAddStarText;
        public Text settlementAddPropText;
        public Text settlementShareText;

        public GameObject settlementTitle;
        public GameObject settlementScores;
        public GameObject settlementIcons;
        public GameObject settlementFoeward;
        public GameObject settlementShare;
        public GameObject settlementPlate;
        public GameObject settlementNext;
        public GameObject settlementRestart;


        public Image settlementBG;
        public Image lightImage;
        public Image settlementAddPropImage;

        /// <summary>
        /// Created in EXAwake rather than set in the inspector, so Settlement relies on EXAwake
        /// having run first.
        /// </summary>
        AudioSource AS;

        public override void EXAwake()
        {
            base.EXAwake();
            AS = gameObject.AddComponent<AudioSource>();
            AS.clip = SoundManager.Load("new/levelcompleted2.ogg");
            AS.volume = 0.7f;

            Debug.Log("---------GameSettlement2View---------------------EXAwake---------------");
            // Levels below 5 skip both the ad and the event. From level 5 up the event is logged
            // even when GameData.NoAds suppresses the ad.
            if (GameControl.LevelID >= 5)
            {
                Debug.Log("----LevelID--ShowInsert--------------");
                if (!GameData.NoAds)
                    TJAds.ShowNormal(new TJAds.Param());
                TGAnalyzeEventHelp.AnalyzeEvent("game_over");
            }

        }


        /// <summary>
        /// addStar is only displayed and used as the gate for the prop roll; 0 shows "+0" and never
        /// grants a prop.
        /// </summary>
        public void Settlement(int addStar)
        {
            settlementAddStarText.text = "+" + addStar;
            GameParamAbt param = HolaAbtConfig<GameParamAbt>.Get("Ngame_start");
            Debug.Log("获得奖励的期望:" + param.WinerGift);
            // Random.Range with int bounds returns 0 to 99, so a WinerGift of 30 passes on 30 of
            // 100 values, a 30% chance. A value of 0 never passes and 100 or more always does.
            if (addStar > 0 && UnityEngine.Random.Range(0, 100) < param.WinerGift)
            {
                

                PropType type = PropType.Spin;
                // The weights are listed in the same order as the cases. A result of 0 picks Laser
                // and 1 to 3 pick the next three props. Any other result falls to Spin, the type
                // the fifth weight belongs to.
                switch (MyTool.MyRandom(new float[] { param.Laser_p, param.BubbleBomb_p, param.Refresh_p, param.BubbleRepellent_p, param.SuperRotation_p })) {
                    case 0:
                        type = PropType.Laser;
                        break;
                    case 1:
                        type = PropType.炸弹消除;
                        break;
                    case 2:
                        type = PropType.刷新顺序;
                        break;
                    case 3:
                        type = PropType.震荡消除;
                        break;
                    default:
                        type = PropType.Spin;
                        break;
                }

                // The prop count is raised before anything is shown. The prop text and icon are
                // only set on this branch, so without a reward they keep what they held before.
                Prop.ChangeCount(type, 1);
                settlementAddPropText.text = "+1";
                settlementAddPropImage.sprite = SpriteManager.Load(Prop.NormalIconPath(type));
                LORMEMEX.T0H("star_3", type, 1, GameControl.LevelID);
            }

            settlementTitleText.text = string.Format(LanguageManager.Get("Level {0} Passed!"), GameControl.LevelID);
            settlementShareText.text = string.Format(LanguageManager.Get("Yo~ I Passed level {0} in Bubble go！"), GameControl.LevelID);
            settlementScoreText.text = GameControl.Instance.score.ToString();
            settlementHighScoreText.text = GameControl.Instance.selectLevel.highScore.ToString();
            settlementProgressText.text = GameControl.Instance.progress + "％";
            // The coroutine and the jingle start together, so the sound plays during the 3.5 s
            // while the panels are still hidden.
            StartCoroutine(SettlementAnimation());


            if (SoundManager.SoundState)
                AS.Play();
        }

        private IEnumerator SettlementAnimation()
        {
            // The laid-out positions are read before the panels are moved off screen. Read
            // afterwards, every slide-in would target the off-screen spot.
            Vector3 settlementFoewardPos = settlementFoeward.transform.localPosition;
            Vector3 settlementSharePos = settlementShare.transform.localPosition;
            Vector3 settlementPlatePos = settlementPlate.transform.localPosition;
            Vector3 settlementNextPos = settlementNext.transform.localPosition;
            Vector3 settlementRestartPos = settlementRestart.transform.localPosition;

            settlementTitle.transform.localScale = Vector3.zero;
            settlementScores.transform.localScale = Vector3.zero;
            settlementIcons.transform.localScale = Vector3.zero;

            // Moving down by the full game height puts each panel one screen below its place, out
            // of view until it slides back.
            settlementFoeward.transform.localPosition = Vector3.down * ViewRoot.GameResolution.y;
            settlementNext.transform.localPosition = Vector3.down * ViewRoot.GameResolution.y;
            settlementRestart.transform.localPosition = Vector3.down * ViewRoot.GameResolution.y;
            settlementShare.transform.localPosition = Vector3.down * ViewRoot.GameResolution.y;
            settlementPlate.transform.localPosition = Vector3.down * ViewRoot.GameResolution.y;

            // The light and the background start fully transparent and both fade in over 1.5 s
            // once the wait ends.
            lightImage.color = new Color(1, 1, 1, 0);
            settlementBG.color = Color.clear;
            lightImage.gameObject.GetComponent<RotateAnimation>().angularVelocity = -20;
            yield return new WaitForSeconds(3.5f);

            // worldPositionStays is true, so starTargets keeps its on-screen place while becoming
            // a child of this view.
            GameControl.Instance.starTargets.SetParent(transform, true);
            settlementBG.DOColor(new Color(0, 0, 0, 0.5f), 1.5f);
            lightImage.DOColor(Color.white, 1.5f);

            // Timeline from the coroutine's start: title at 3.5 s, plate 3.8 s, scores 4.1 s,
            // icons 4.4 s, the three buttons 4.7 s and share 5.0 s. Each tween lasts 0.3 s, so the
            // screen settles at about 5.3 s.
            settlementTitle.transform.DOScale(Vector3.one, 0.3f);
            yield return new WaitForSeconds(0.3f);
            settlementPlate.transform.DOLocalMove(settlementPlatePos, 0.3f);

            yield return new WaitForSeconds(0.3f);
            settlementScores.transform.DOScale(Vector3.one, 0.3f);
            yield return new WaitForSeconds(0.3f);

            settlementIcons.transform.DOScale(Vector3.one, 0.3f);
            yield return new WaitForSeconds(0.3f);

            settlementFoeward.transform.DOLocalMove(settlementFoewardPos, 0.3f);
            settlementNext.transform.DOLocalMove(settlementNextPos, 0.3f);
            settlementRestart.transform.DOLocalMove(settlementRestartPos, 0.3f);
            yield return new WaitForSeconds(0.3f);
            settlementShare.transform.DOLocalMove(settlementSharePos, 0.3f);
        }

        public void NextLevel()
        {
            GameControl.Instance.NextLevel();
        }

        public void RestartLevel()
        {
            GameControl.Instance.RestartLevel();
        }

        public void QuitLevel()
        {
            GameControl.Instance.QuitLevel();
        }

        public void FBShare()
        {
            GameControl.Instance.FBShare();
        }

    }
}
