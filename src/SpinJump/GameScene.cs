/*
 * Runs the play screen: turns horizontal drags into rotation of the tower cylinder and reacts to
 * game start and game over. On game over it shows the mask and, based on GameAddSet.adsState and
 * whether a revive is allowed, animates the revive and restart buttons. Revive pauses time and
 * then either revives at once or goes through a rewarded ad with outcome callbacks. Restart raises
 * GameRestartEvent before GameCtrl.GameInit so the old boards go first, then unpauses.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace SpinJump
{
    public class GameScene : SceneCtrl
    {

        public Camera UICamera;
        /// <summary>
        /// Static, so it counts game overs across scene loads; nothing here resets it.
        /// </summary>
        public static int DiedCount;


        public GameObject BlackMask; //一进去就有了此遮罩,但false,为了防止一开始能滑玩

        public GameObject RecordText;
        public GameObject ratePanel;
        public GameObject ScoreText;
        public Button rateCloseBtn;
        public Button rateOkBtn;

        public Transform ReviveTran;
        public Transform RestartTran;

        public CanvasGroup noAdCG;


        void OnEnable()
        {
            GameCtrl.GameOverEvent += GameOver;
            GameCtrl.GameStartEvent += GameStart;
        }

        void OnDisable()
        {
            GameCtrl.GameOverEvent -= GameOver;
            GameCtrl.GameStartEvent -= GameStart;
        }



        #region  控制器代码

        float StartX;
        float StartAngleY;
        float AngleSpeed;
        bool fingerdown = false;
        void Update()
        {

            if (fingerdown)
            {
                if (!Sphere.Bo_alive)
                {
                    return; //死了
                }

                // Each world unit of finger movement seen by UICamera turns the cylinder 68
                // degrees against the drag, measured from the angle saved in PointDown.
                float DX = UICamera.ScreenToWorldPoint(Input.mousePosition).x - StartX;
                float Angle = GameCtrl.instance.Cylinder.eulerAngles.y;
                float TempAngle = StartAngleY - DX * 68;

                // Both angles are wrapped into 0..360 so their difference can be wrapped to
                // -180..180; e.g. current 350 and target 10 give 20, not -340. That per-frame
                // difference is kept as AngleSpeed for the coast after release.
                Angle %= 360;
                Angle += Angle < 0 ? 360 : 0;
                TempAngle %= 360;
                TempAngle += TempAngle < 0 ? 360 : 0;

                AngleSpeed = TempAngle - Angle;
                AngleSpeed %= 360;
                AngleSpeed -= AngleSpeed > 180 ? 360 : 0;
                AngleSpeed += AngleSpeed < -180 ? 360 : 0;

                DateSetting.SetEulerAnglesY(GameCtrl.instance.Cylinder, TempAngle);
            }


            // Back key: restarts first when dead, then leaves through UIMain.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debug.Log("退出游戏");
                if (!Sphere.Bo_alive)
                {
                    Debug.Log("是否还活着:" + Sphere.Bo_alive);
                    Restart();
                }

                UIMain.QuitGameOrEnterMainGameScreen();

            }

        }

        void GameStart()
        {
            RecordText.SetActive(false);
            ScoreText.gameObject.SetActive(true);
        }

        void GameOver()
        {
            Debug.Log("游戏结束");
            TJAds.ShowNormal();
            fingerdown = false;
            ScoreText.gameObject.SetActive(false);

            ReviveTran.DOKill();
            RestartTran.DOKill();
            RestartTran.localScale = Vector3.zero;
            // The mask button is disabled exactly when a revive offer appears (revive unused,
            // score at least 20, state not 审核) and enabled otherwise.
            BlackMask.GetComponent<Button>().enabled = !(GameCtrl.Bo_revive && GameManager.Score >= 20 && GameAddSet.adsState != AdsState.审核);

            DiedCount++;

            AdsState adsState = GameAddSet.adsState;
            switch (adsState)
            {
                case AdsState.审核:
                    ReviveTran.localScale = Vector3.zero;
                    RestartTran.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
                    break;
                case AdsState.不审核_测试:
                case AdsState.不审核_真实:
                    // With a revive offer, the restart button appears one second after the revive
                    // button.
                    if (GameCtrl.Bo_revive && GameManager.Score >= 20)
                    {
                        ReviveTran.DOScale(Vector3.one, 0.2f).ChangeStartValue(Vector3.zero).SetEase(Ease.OutBack); //有看广告选择
                        RestartTran.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetDelay(1); //关闭广告选择后弹出
                    }
                    else
                    {
                        ReviveTran.localScale = Vector3.zero;
                        RestartTran.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
                    }
                    break;
                default:
                    break;
            }


            BlackMask.SetActive(true);
        }
        public void Revive()
        {
            // Time stays stopped until the 审核 branch or the reward callback sets it back to 1; the
            // no-ad paths leave it at 0.
            Time.timeScale = 0;

            AdsState adsState = GameAddSet.adsState;
            switch (adsState)
            {
                case AdsState.审核:
                    Time.timeScale = 1;
                    GameCtrl.Bo_revive = false;
                    RecordText.SetActive(false);
                    ScoreText.gameObject.SetActive(true);
                    BlackMask.SetActive(false);
                    // GameReviveEvent is invoked directly, so a subscriber must exist.
                    GameCtrl.GameReviveEvent();
                    break;
                case AdsState.不审核_测试:
                case AdsState.不审核_真实:
                    // Callbacks keyed by ad outcome; only the reward outcome clears Bo_revive, so
                    // a declined or missing ad leaves the revive available.
                    TJAds.Param param = new TJAds.Param();
                    param.cbi.Add(TJ.DevKit.EventType.发放奖励,() => {
                        Time.timeScale = 1;
                        GameCtrl.Bo_revive = false;
                        RecordText.SetActive(false);
                        ScoreText.gameObject.SetActive(true);
                        BlackMask.SetActive(false);
                        GameCtrl.GameReviveEvent();
                    });
                    param.cbi.Add(TJ.DevKit.EventType.不发奖励, () => 
                    {
                        StartCoroutine(ShowNoAd());
                    });
                    param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
                    {
                        StartCoroutine(ShowNoAd());
                    });

                    TJAds.ShowReward(param);
                    break;
                default:
                    break;
            }
        }

        IEnumerator ShowNoAd()
        {
            noAdCG.DOKill();
            noAdCG.alpha = 0;
            noAdCG.gameObject.SetActive(true);
            noAdCG.gameObject.transform.SetAsLastSibling(); //在保证不更改depth的情况下置于最上层
            // SetUpdate(true) and WaitForSecondsRealtime keep the fade and the wait running while
            // Time.timeScale is 0 from Revive.
            noAdCG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);

            yield return new WaitForSecondsRealtime(1.5f);

            noAdCG.gameObject.SetActive(false);
        }

        public void Restart()
        {
            // Boards destroy themselves on this event before GameInit builds new ones; it throws
            // if nothing subscribed.
            GameCtrl.GameRestartEvent();
            GameCtrl.instance.GameInit();
            BlackMask.SetActive(false);
            Time.timeScale = 1;
        }


        public void ChangeScene()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(UIMain.GameScreenNameEnum.MainScene.ToString());
        }




        public void PointDown()
        {
            fingerdown = true;
            // Saves the start angle and finger x, so Update rotates by the total drag rather than
            // by per-frame steps.
            StartAngleY = GameCtrl.instance.Cylinder.transform.eulerAngles.y;
            StartX = UICamera.ScreenToWorldPoint(Input.mousePosition).x;
        }

        public void PointUp()
        {
            fingerdown = false;
            if (!Sphere.Bo_alive)
            {
                return; //死了
            }
            // After release, AngleSpeed eases from the last per-frame delta to 0 over 0.3 seconds,
            // and each update adds it to the cylinder's angle so the tower coasts; a new touch
            // stops the additions.
            DOTween.To(() => AngleSpeed, x => AngleSpeed = x, 0, 0.3f) //惯性减速
            .OnUpdate(() =>
            {
                if (!fingerdown)
                {
                    DateSetting.SetEulerAnglesY(GameCtrl.instance.Cylinder, GameCtrl.instance.Cylinder.eulerAngles.y + AngleSpeed);
                }
            });


        }

        public void Drag()
        {
        }
        #endregion


        #region Rate

        public void RateClick()
        {
            RateApp.RateGame();
            ratePanel.SetActive(false);
            PlayerPrefs.SetString("SpinJumpisgame", "false");
            PlayerPrefs.GetInt("SpinJumpRateState");
        }

        public void CloseRateClick()
        {
            ratePanel.SetActive(false);
        }

        #endregion Rate


        public void CloseWatch()
        {
            ReviveTran.localScale = Vector3.zero;
        }
    }
}
