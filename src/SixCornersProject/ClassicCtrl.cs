/*
 * Controls the classic single-player mode. On enable it shows a banner unless ads are off and
 * subscribes to the GameOver, GameRestart and Resurrection events. It then either starts a new
 * game with fixed counters or restores the counters saved under the Classic keys. GameOver credits
 * stars, updates the record and resets the saved keys, while GameFinish either offers a 5-second
 * revive board or opens the Finish scene. Btn_Resurrection plays a reward ad whose reward clears
 * 19 random cells and fires the Resurrection event. That event's handler saves the current
 * counters so a reload continues the game. Btn_Rubbish spends the rubbish counter, and CheckRBicon
 * shows whether any remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SixCornersProject.SixMap;
using VELMENEX.DevKit;
using UnityEngine.UI;
using EventType = VELMENEX.DevKit.EventType;

namespace SixCornersProject
{
    public class ClassicCtrl : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake.
        /// </summary>
        public static ClassicCtrl Instance;
        public RandomHex rh;
        public GameObject HexCircle;
        
        public Transform MapCollection;
        public TeachCtrl Teach;
        public GameObject StarEx;
        //垃圾
        public GameObject RBAnim;
        public tk2dSprite RBicon;
        public GameObject[] RBObj;

        /// <summary>
        /// True when OnEnable restores a saved game rather than starting a new one.
        /// </summary>
        public static bool bo_readRecord;
        public static bool bo_Resurrection;
        public GameObject removeAD;
        //复活倒计时
        public GameObject ResurrectionBoard;
        public TextMesh TRt;
        public TextMesh TRB;
        /// <summary>
        /// Seconds left on the revive countdown, from 5 down to 0.
        /// </summary>
        private float Rt;
        public Image Circle;

        /// <summary>
        /// Scratch list of every map cell, rebuilt on each revive reward.
        /// </summary>
        private List<Map> MapList = new List<Map>();

        private void Awake()
        {
            Debug.Log("-ClassicCtrl--Awake------");
            Instance = this;
        }

        public void RemoveAD()
        {
        }

        void OnEnable()
        {
            // The bottom banner is shown only when ads are not switched off, and OnDisable removes
            // it under the same check.
            if (!GameManager.IsNoAd)
            {
                TJAds.ShowBanner(new TJAds.Param() { place = TJAds.Place.经典场景底部 });

            }
            MusicCtrl.Instance.PlayBGM(0);
            GameEventManager.GameOver += new GameEventManager.GameEvent(GameOver);
            GameEventManager.GameRestart += new GameEventManager.GameEvent(GameRestart);
            GameEventManager.Resurrection += new GameEventManager.GameEvent(Resurrection);
            //1.读取记录 ，2.新开始游戏
            if (GameManager.isNew)
            {
                // A new game starts with 1 rubbish and MaxNum 4, unlike the 3 and 3 used by
                // Initial's defaults and GameRestart. It marks a revive as available by storing
                // Resurrection = 1.
                GameManager.RubbishNum = 1;
                GameManager.MaxNum = 4;
                BelviniaSixCornersHelp.SetInt("Resurrection", 1);
                bo_readRecord = false;
                GameManager.BuyRubbishNum = 0;
                GameManager.CurrentStarNum = 0;
                GameManager.CurrentScore = 0;
                BelviniaSixCornersHelp.SetString("ClassicAccountID", GameManager.LocalAccountID);

            }
            else
            {
                bo_readRecord = true;
            }
            GameManager.Instance.CreatMap(new Vector3(0, 1.5f), rh, MapCollection, false);
            CreatBG();
            // Only a restored game reloads the counters, because a new game has just set them
            // above.
            if (bo_readRecord)
            {
                Initial();
            }
            else
            {
                CheckRBicon();
            }
            DateSetting.SetPositionZ(rh.transform, 0);
            rh.gameObject.SetActive(true);
        }

        void OnDisable()
        {
            if (!GameManager.IsNoAd)
            {
                TJAds.RemoveBanner();
            }
            MusicCtrl.Instance.StopBGM();
            GameEventManager.GameOver -= new GameEventManager.GameEvent(GameOver);
            GameEventManager.GameRestart -= new GameEventManager.GameEvent(GameRestart);
            GameEventManager.Resurrection -= new GameEventManager.GameEvent(Resurrection);
        }
        void Start()
        {
            // Only a new player gets the tutorial, started 0.1 s later through Invoke.
            if (GameManager.isNew)
            {
                Invoke("StartTeach", 0.1f);
            }
        }

        private void StartTeach()
        {
            Teach.gameObject.SetActive(true);
            GameEventManager.TriggerCheckTeach();
        }

        private void Initial()
        {
            // When nothing was saved, each key falls back to the same values GameRestart uses.
            GameManager.BuyRubbishNum = BelviniaSixCornersHelp.GetInt("ClassicBuyRubbishNum", 0);
            GameManager.MaxNum = BelviniaSixCornersHelp.GetInt("ClassicMaxNum", 3);
            GameManager.CurrentStarNum = BelviniaSixCornersHelp.GetInt("CurrentStarNum", 0);
            GameManager.CurrentScore = BelviniaSixCornersHelp.GetInt("ClassicScore", 0);
            GameManager.RubbishNum = BelviniaSixCornersHelp.GetInt("ClassicRubbishNum", 3);
            CheckRBicon();
        }

        private void GameFinish()
        {
            // bo_Resurrection is cleared in GameOver after GameFinish runs, so the revive board is
            // shown only when the flag was set for this game over.
            if (bo_Resurrection)
            {
                StartCoroutine("ResurrectionReadTime");
                // The board shows the gap to ClassicRecord, so a record of 500 and a score of 420
                // reads as 80 points short; a score equal to or above the record gets a general
                // prompt instead.
                if (GameManager.ClassicRecord > GameManager.CurrentScore)
                {
                    TRB.text = "距离最佳得分还差" + (GameManager.ClassicRecord - GameManager.CurrentScore).ToString() + "分";
                }
                else
                {
                    TRB.text = "想要获得更高的分数吗？";
                }
                ResurrectionBoard.transform.localScale = Vector3.one;
                ResurrectionBoard.SetActive(true);
                iTween.ScaleFrom(ResurrectionBoard, iTween.Hash("scale", Vector3.one * 0.1f,
                                                "time", 0.5f,
                                               "easetype", iTween.EaseType.easeOutBack));
            }
            else
            {
                GameManager.Instance.OpenScene(GameManager.SceneName.Finish);
            }

            LORMEMEX.AnalyzeEventEnd("normal_mode");
        }

        /// <summary>
        /// Restarts the revive countdown only while the board is still showing.
        /// </summary>
        void LsCallBack()
        {
            if (ResurrectionBoard.activeSelf)
            {
                StartCoroutine("ResurrectionReadTime");
            }
        }

        /// <summary>
        /// Counts 5 s down by frame time, clamped at 0. The ring fill is Rt / 5 and the label
        /// rounds up, so 3.2 s shows 4 with a 0.64 fill. At zero it opens Finish, then 1.5 s later
        /// hides the board and resets the ring and label for next time.
        /// </summary>
        IEnumerator ResurrectionReadTime()
        {
            Rt = 5f;
            while (Rt > 0)
            {
                Rt = Mathf.Clamp((Rt -= Time.deltaTime), 0, 5);
                Circle.fillAmount = Rt / 5f;
                TRt.text = Mathf.Ceil(Rt).ToString();
                yield return 1;
            }
            GameManager.Instance.OpenScene(GameManager.SceneName.Finish);
            //复活按钮关闭
            yield return new WaitForSeconds(1.5f);

            ResurrectionBoard.SetActive(false);
            Circle.fillAmount = 1f;
            TRt.text = "5";
        }

        public void GameOver()
        {
            // Stars are credited before LastStarNum is zeroed below. LastStarNum holds the count
            // already credited before a revive: 5 stars at the first game over add 5, and ending
            // on 8 after the revive adds only 8 - 5 = 3.
            int NewStarNum = GameManager.ClassisStarNum + GameManager.CurrentStarNum - BelviniaSixCornersHelp.GetInt("LastStarNum");
            GameFinish();
            bo_Resurrection = false;
            GameManager.ClassisStarNum = NewStarNum;
            // Only a strictly higher score sets a new record, and ShareCtrl.bo_NewRecord reports
            // which case happened.
            if (GameManager.CurrentScore > GameManager.ClassicRecord)
            {
                GameManager.ClassicRecord = GameManager.CurrentScore;
                ShareCtrl.bo_NewRecord = true;
            }
            else
            {
                ShareCtrl.bo_NewRecord = false;
            }
            // The saved state returns to the defaults with Resurrection = 1, so the next run
            // starts fresh and may revive again.
            BelviniaSixCornersHelp.SetInt("ClassicBuyRubbishNum", 0);
            BelviniaSixCornersHelp.SetInt("ClassicMaxNum", 3);
            BelviniaSixCornersHelp.SetInt("CurrentStarNum", 0);
            BelviniaSixCornersHelp.SetInt("ClassicScore", 0);
            BelviniaSixCornersHelp.SetInt("ClassicRubbishNum", 3);
            BelviniaSixCornersHelp.SetInt("Resurrection", 1);
            BelviniaSixCornersHelp.SetInt("LastStarNum", 0);
        }

        private void GameRestart()
        {
            GameManager.BuyRubbishNum = 0;
            GameManager.MaxNum = 3;
            GameManager.CurrentStarNum = 0;
            GameManager.CurrentScore = 0;
            GameManager.RubbishNum = 3;
            CheckRBicon();
            StartCoroutine(MyFunction.DelayDo(() =>
            {
                rh.CheckStyle(false);
            }, 0.1f));
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.S))
            {
                GameOver();
            }
            HexCircle.transform.Rotate(0, 0, -90f * Time.deltaTime);
        }

        private void CreatBG()
        {
            Instantiate(Resources.Load(BelviniaSixCornersHelp.ResourcesName + "BG/BG" + GameManager.SkinID), transform.position, Quaternion.identity);
        }

        private void Resurrection()
        {
            // Storing 0 uses up this game's revive. The counters are then saved so a restored game
            // resumes from here, with LastStarNum marking the stars GameOver has already credited.
            BelviniaSixCornersHelp.SetInt("Resurrection", 0);

            BelviniaSixCornersHelp.SetInt("ClassicBuyRubbishNum", GameManager.BuyRubbishNum);
            BelviniaSixCornersHelp.SetInt("ClassicMaxNum", GameManager.MaxNum);
            BelviniaSixCornersHelp.SetInt("LastStarNum", GameManager.CurrentStarNum);
            BelviniaSixCornersHelp.SetInt("CurrentStarNum", GameManager.CurrentStarNum);
            BelviniaSixCornersHelp.SetInt("ClassicScore", GameManager.CurrentScore);
            BelviniaSixCornersHelp.SetInt("ClassicRubbishNum", GameManager.RubbishNum);
            StartCoroutine(MyFunction.DelayDo(() =>
            {
                rh.CheckStyle(false);
            }, 0.2f));
        }

        private void Btn_Resurrection()
        {
            TJAds.Param param = new TJAds.Param();
            param.cbi.Add(EventType.发放奖励, () =>
            {
                MapList.Clear();
                // Rows run from 0 to 2 * Length - 2, each with its own length, so the list ends up
                // holding every cell of the hex map.
                for (int i = 0; i < GameManager.Length * 2 - 1; i++)
                {
                    for (int j = 0; j < GameManager.MapArray[i].Length; j++)
                    {
                        MapList.Add(GameManager.MapArray[i][j]);
                    }
                }
                // Each chosen cell is removed from the list, so 19 different cells are cleared;
                // the map must hold at least 19 cells.
                for (int k = 0; k < 19; k++)
                {
                    int r = UnityEngine.Random.Range(0, MapList.Count);
                    MapList[r].Clear();
                    MapList.RemoveAt(r);
                }
                // The countdown stops and the board resets before the event fires, so the revive
                // does not also open Finish.
                StopCoroutine("ResurrectionReadTime");
                ResurrectionBoard.SetActive(false);
                Circle.fillAmount = 1f;
                TRt.text = "5";
                GameEventManager.TriggerResurrection();
            });
            // Declining the reward, or having no ad, shows a tip and restarts the countdown.
            param.cbi.Add(EventType.不发奖励, () =>
            {
                GameManager.Instance.Tips.SetText(25, 0, 0);
                StartCoroutine("ResurrectionReadTime");
            });
            param.cbi.Add(EventType.没有广告, () =>
            {
                GameManager.Instance.Tips.SetText(25, 0, 0);
                StartCoroutine("ResurrectionReadTime");
            });
            if (TJAds.RewardReady())
            {
                TJAds.ShowReward(param);
            }
            else
            {
                // With no reward ad ready, the countdown is stopped and started again from 5 s.
                GameManager.Instance.Tips.SetText(25, 0, 0);
                StopCoroutine("ResurrectionReadTime");
                StartCoroutine("ResurrectionReadTime");
            }
        }

        private void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
        }

        private void Btn_Rubbish()
        {
            LORMEMEX.Event("Next");
            // Presses are ignored while UIEvents.bo_move is set.
            if (UIEvents.bo_move)
            {
                return;
            }
            // A new player only spends remaining rubbish, and no refill is offered.
            if (GameManager.isNew)
            {

                if (GameManager.RubbishNum > 0)
                {
                    GameManager.RubbishNum--;
                    UIEvents.UICtrl.CheckStyle(false);
                }
            }
            else
            {
                if (GameManager.RubbishNum > 0)
                {
                    Debug.Log("----BuyRubbishNum> 0:" + GameManager.BuyRubbishNum);
                    GameManager.RubbishNum--;
                    UIEvents.UICtrl.CheckStyle(false);
                }
                else
                {
                    Debug.Log("----BuyRubbishNum<=0:" + GameManager.BuyRubbishNum);
                    //调用广告
                    switch(Application.platform)
                    {
                        // At zero the refill depends on the platform: iPhone gets nothing, Android
                        // gets 5 after a rewarded ad if one is ready, and other platforms get 5
                        // directly.
                        case RuntimePlatform.IPhonePlayer:
                            break;
                        case RuntimePlatform.Android:
                            TJAds.Param param = new TJAds.Param();
                            param.cbi.Add(EventType.发放奖励, () =>
                            {
                                GameManager.RubbishNum = 5;
                                CheckRBicon();
                            });
                            param.cbi.Add(EventType.不发奖励, () =>
                            {
                            });
                            param.cbi.Add(EventType.没有广告, () =>
                            {
                                TJApp.ShowToast("暂无广告");
                            });
                            if (TJAds.RewardReady())
                            {
                                TJAds.ShowReward(param);
                            }
                            break;
                        default:
                            GameManager.RubbishNum = 5;
                            CheckRBicon();
                            break;
                    }
                    
                }
                CheckRBicon();
            }
            CheckRBicon();
        }

        /// <summary>
        /// Hides every RBObj entry, then shows entry 0 with sprite 1 when any rubbish remains, or
        /// entry 2 when none does. RBObj therefore needs at least three entries.
        /// </summary>
        public void CheckRBicon()
        {
            RBAnim.SetActive(true);
            RBicon.gameObject.SetActive(false);
            foreach (GameObject go in RBObj)//先关闭所有得obj
            {
                go.SetActive(false);
            }
            Debug.Log("--GameManager.RubbishNum:----" + GameManager.RubbishNum);
            if (GameManager.RubbishNum > 0)
            {
                RBObj[0].SetActive(true);
                RBicon.spriteId = 1;
            }
            else
            {
                RBObj[2].SetActive(true);
            }
        }

        void Btn_Back()
        {
            // The main scene is selected by its enum name passed as a string.
            UIMain.EnterGameScreen(UIMain.GameScreenNameEnum.MainScene.ToString());
        }

        public void OpenStarE()
        {
            StarEx.SetActive(true);
        }

        private void CloseStarE()
        {
            StarEx.SetActive(false);
        }
    }

}
