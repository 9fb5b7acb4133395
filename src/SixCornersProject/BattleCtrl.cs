/*
 * Runs the two-sided PK battle. It builds the map, sets both health totals, and after a
 * half-second delay flips a coin for who moves first. Setting bo_MyTurn while bo_Start is true
 * restarts the ReadTime coroutine. ReadTime gives the side to move a 15-second countdown and lets
 * BP act on the opponent's turn. On timeout it takes a fifth of InitHP from that side and calls
 * ChangeTurn, which sets bo_MyTurn again. The P1Hp and P2Hp setters redraw the health bars and
 * call GameOver when a total reaches zero. GameOver clears bo_Start so no further turns start,
 * then opens the Finish scene a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SixCornersProject
{
	public class BattleCtrl : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to the most recently awakened instance.
        /// </summary>
        public static BattleCtrl Instance;
        public Transform Player1;
        public Transform Player2;
		public Image P1HeadIm;
        public TextMesh T_P1hp;
        public TextMesh T_P2hp;

        /// <summary>
        /// Element 0 is the bar that jumps to the new health at once, and element 1 is the trailing
        /// bar that CheckHP tweens toward it, so each array needs at least two entries.
        /// </summary>
        public tk2dClippedSprite[] HpClipped1;
        public tk2dClippedSprite[] HpClipped2;

        //玩家生命值
        public int p1hp;
        public int p2hp;

        /// <summary>
        /// Incremented by each ChangeTurn during a match and reset to 0 in Initial.
        /// </summary>
        public static int TurnNum = 0;
        public bool bo_turn = true;
        /// <summary>
        /// True only between Begin and GameOver or OnDisable; while false, health reaching zero
        /// ends nothing and turn changes start no timer.
        /// </summary>
        public static bool bo_Start = false;

        public int P1Hp
        {
            get
            {
               
                return p1hp;
            }
            set
            {
                // Health is floored at 0, so damage larger than the remaining total never leaves a
                // negative value.
                p1hp = Mathf.Max(value, 0);
                T_P1hp.text = p1hp.ToString();
                // The front bar's width is the health fraction, anchored at the left: 60 of 100
                // gives a width of 0.6.
                HpClipped1[0].ClipRect = new Rect(0, 0, (float)p1hp / (float)InitHP, 1);
                // Cancelling before re-invoking means several hits within 0.3 s start only one
                // trailing-bar tween, using the latest values.
                CancelInvoke("CheckHP");
                Invoke("CheckHP",0.3f);
                if (p1hp == 0 && bo_Start)
                {
                    GameOver(false);
                }
            }
        }

        public int P2Hp
        {
            get
            {
                return p2hp;
            }
            set
            {
                p2hp = Mathf.Max(value, 0);
                T_P2hp.text = p2hp.ToString();
                // Player 2's bar is anchored on the right, so its left edge moves instead: 60 of
                // 100 gives x = 1 - 0.6 = 0.4.
                HpClipped2[0].ClipRect = new Rect(1f - (float)p2hp / (float)InitHP, 0, 1, 1);
                CancelInvoke("CheckHP");
                Invoke("CheckHP", 0.3f);
                if (p2hp == 0 && bo_Start)
                {
                    GameOver(true);
                }
            }
        }

        /// <summary>
        /// Each trailing bar is tweened over 0.5 s only when it differs from its front bar, and
        /// iTween calls CheckHp1 or CheckHp2 by name with each intermediate value.
        /// </summary>
        private void CheckHP()
        {
            if (HpClipped1[1].ClipRect.width != HpClipped1[0].ClipRect.width)
            {
                iTween.ValueTo(this.gameObject, iTween.Hash("from", HpClipped1[1].ClipRect.width,
                                                       "to", HpClipped1[0].ClipRect.width,
                                                       "time", 0.5f,
                                                       "onupdate", "CheckHp1"
                                                       ));
            }
            if (HpClipped2[1].ClipRect.x != HpClipped2[0].ClipRect.x)
            {
                iTween.ValueTo(this.gameObject, iTween.Hash("from", HpClipped2[1].ClipRect.x,
                                                       "to", HpClipped2[0].ClipRect.x,
                                                       "time", 0.5f,
                                                       "onupdate", "CheckHp2"
                                                       ));
            }
        }
        private void CheckHp1(float value)
        {
            HpClipped1[1].ClipRect = new Rect(0, 0, value, 1);
        }
        private void CheckHp2(float value)
        {
            HpClipped2[1].ClipRect = new Rect(value, 0, 1, 1);
        }

        public BattlePlayer BP;

        public bool bo_MyTurn
        {
            get
            {
                return bo_turn;
            }
            set
            {
                // The timer restarts even when the value is unchanged, but only during a match,
                // which is why Begin sets bo_Start before assigning this.
                bo_turn = value;
                if(bo_Start)
                {
                    StopCoroutine("ReadTime");
                    StartCoroutine("ReadTime");
                }

            }
        }

        public static float InitReadTime = 15f;
        public TextMesh TLCT;
        public RandomHex rh;
        public RandomHex rh2;
        public GameObject HexCircle;
        public GameObject HexCircle2;
        public Transform MapCollection;

        public static float LeftConnectTime;

        public float lefttime;
        public float LeftTime
        {
            get
            {
                return lefttime;
            }
            set
            {
                lefttime = value;
                T_lefttime.text = ((int)lefttime).ToString("00");
            }
        }
        public TextMesh T_lefttime;

        /// <summary>
        /// Seconds since the last ChangeTurn; Update ends the match as a win once it reaches 20.
        /// </summary>
        private float SuccessTime = 0;
        public static int InitHP = 100;
        public TextMesh NeedGold;
        public void StopReadTime() {
            StopCoroutine("ReadTime");
        }
        /// <summary>
        /// Per turn, it hides the player's buttons and shrinks the timer label. After 0.6 s it
        /// resets the countdown to InitReadTime and moves the label to the mover's side, then grows
        /// it back. It waits 1 s more, then counts down by frame time.
        /// </summary>
        private IEnumerator ReadTime()
        {
            rh.BtnCtrl.SetActive(false);
            iTween.ScaleTo(T_lefttime.gameObject, iTween.Hash("y", 0,
                                                     "time", 0.5f,
                                                     "easetype", iTween.EaseType.easeInBack
                                                     ));
            yield return new WaitForSeconds(0.6f);
            LeftTime = InitReadTime;
            if (bo_MyTurn)
            {
                T_lefttime.transform.position = new Vector3(-2.3f, -3.73f);
                rh.BtnCtrl.SetActive(true);
            }
            else
            {
                T_lefttime.transform.position = new Vector3(2.7f, 3.73f);
                // On the opponent's turn BP is told to act, and the player's buttons stay hidden.
                BP.Action();
            }
            iTween.ScaleTo(T_lefttime.gameObject, iTween.Hash("y", 1,
                                                     "time", 0.5f,
                                                     "easetype", iTween.EaseType.easeOutBack
                                                     ));
            yield return new WaitForSeconds(1f);
            // Any earlier assignment to bo_MyTurn during a match stops and restarts this
            // coroutine, so the timeout branch below runs only when the side to move lets the time
            // run out.
            while (LeftTime > 0)
            {
                LeftTime -= Time.deltaTime;
                yield return 1;
            }
            if (bo_MyTurn)
            {
                UIEvents.Instance.Cancel();
                UIEvents.UICtrl.CheckStyle(true);
                MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.UI_Back, false);
                // The timeout penalty is InitHP / 5, 20 points with the default 100; if that
                // empties a total, the setter calls GameOver, which clears bo_Start so the
                // ChangeTurn below does nothing.
                P1Hp -= InitHP / 5;
                Shake(Player1);
            }
            else
            {
                BattlePlayer.Instance.Battlerh.CheckStyle(true);
                MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.UI_Back, false);
                P2Hp -= InitHP / 5;
                Shake(Player2);
            }
            GameManager.Instance.Tips.SetText(10, 0, 0);
            ChangeTurn();
        }

        private void Awake()
        {
            Instance = this;
        }

        void OnEnable()
        {
            GameEventManager.GameOver += new GameEventManager.GameEvent(Finish);
            GameManager.Instance.CreatMap(new Vector3(0, 0), rh, MapCollection, false);
            Initial();
        }

        void OnDisable()
        {
            MusicCtrl.Instance.StopBGM();
            // Removing a new delegate for the same method detaches the handler added in OnEnable,
            // because delegate removal compares target and method.
            GameEventManager.GameOver -= new GameEventManager.GameEvent(Finish);
            // The timer label is squashed to zero height and the match state cleared, so a later
            // OnEnable starts from scratch.
            DateSetting.SetLocalScaleY(T_lefttime.transform, 0);
            SuccessTime = 0;
            bo_Start = false;
        }



        private void Initial()
        {
            //createBG
            TurnNum = 0;
            CreatBG();
            BelviniaSixCornersHelp.SetInt("PKPunish", -30);
            LeftConnectTime = 60f;
            P1HeadIm.color = Color.white;
            GameManager.CurrentScore = 0;
            GameManager.OpponentScore = 0;
            GameManager.BuyRubbishNum = 0;
            // With BuyRubbishNum reset to 0, the first price shown is 2^0 = 1.
            NeedGold.text = "消耗" + Mathf.Pow(2, GameManager.BuyRubbishNum).ToString();
            // Health is reset before Begin sets bo_Start, so these setters cannot trigger
            // GameOver.
            P1Hp = InitHP;
            P2Hp = InitHP;
            BP.Init();
            PlayerInit();
            Invoke("Begin", 0.5f);
        }

        private void Begin()
        {
            // bo_Start must be true before bo_MyTurn is assigned, or the setter would not start
            // ReadTime.
            bo_Start = true;
            if (Random.value < 0.5f)
            {
                bo_MyTurn = true;
                GameManager.Instance.Tips.SetText(12, 0, 0);
            }
            else
            {
                bo_MyTurn = false;
                GameManager.Instance.Tips.SetText(11, 0, 0);
            }
        }

        private void PlayerInit()
        {
            rh.BtnCtrl.SetActive(false);
            DateSetting.SetPositionZ(rh.transform, 0);
            rh.gameObject.SetActive(true);
        }

        private void Finish()
        {

        }

        public void GameOver(bool success)
        {
            LORMEMEX.AnalyzeEventEnd("PK_mode");
            bo_Start = false;

            rh.BtnCtrl.SetActive(false);
            StopCoroutine("ReadTime");
            BattleBoard.bo_success = success;
            if (success)
            {
                // Integer Random.Range excludes its upper bound, so a win stores 20 to 29 while a
                // loss stores -30.
                BelviniaSixCornersHelp.SetInt("PKPunish", Random.Range(20, 30));
            }
            else
            {
                BelviniaSixCornersHelp.SetInt("PKPunish", -30);
            }
            // The Finish scene opens 1 s after the match ends.
            StartCoroutine(MyFunction.DelayDo(() =>
            {
                GameManager.Instance.OpenScene(GameManager.SceneName.Finish);
            }, 1f));
        }

        void Update()
        {
            // S and D end the match immediately as a win or a loss.
            if (Input.GetKeyDown(KeyCode.S))
            {
                GameOver(true);
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                GameOver(false);
            }


            if (bo_Start)
            {
                // ChangeTurn resets SuccessTime, so this win fires only after 20 s with no turn
                // change.
                if (SuccessTime < 20)
                {
                    SuccessTime += Time.deltaTime;
                }
                else
                {
                    GameManager.Instance.Tips.SetText(13, 0, 0);
                    SuccessTime = 0;
                    GameOver(true);
                }
            }
            HexCircle.transform.Rotate(0, 0, -90f * Time.deltaTime);
            HexCircle2.transform.Rotate(0, 0, -90f * Time.deltaTime);
        }

        //UI抖动，晃动
        public void Shake(Transform p)
        {
            // A shake starts only when no iTween is running on that object, so rapid hits do not
            // stack shakes.
            if (iTween.Count(p.gameObject) ==0)
            {
                iTween.ShakePosition(p.gameObject, new Vector3(0.15f, 0.15f), 0.2f);
            }
        }

        public void ChangeTurn()
        { 
            // Outside a match this does nothing, so the turn cannot flip after GameOver.
            if (bo_Start)
            {
                TurnNum++;
                SuccessTime = 0;
                bo_MyTurn = !bo_MyTurn;
            }
        }

        private void CreatBG()
        {
            Instantiate(Resources.Load(BelviniaSixCornersHelp.ResourcesName + "BG/BG" + GameManager.SkinID), transform.position, Quaternion.identity);
        }

        void Btn_Rubbish()
        {
            LORMEMEX.Event("Next");
            // Presses are ignored while UIEvents.bo_move is set.
            if (UIEvents.bo_move)
            {
                return;
            }
            // The price doubles with BuyRubbishNum and is capped at 512: 3 gives 8, 9 gives 512,
            // and 10 gives 1024, capped to 512.
            int needcoin = (int)Mathf.Pow(2, GameManager.BuyRubbishNum);
            if(needcoin >= 512) { needcoin = 512; }
            if (GameManager.CoinNum >= needcoin)
            {
                GameEggsCtrl.instance.AddRubbishNum();
                GameManager.CoinNum -= needcoin;
                TJApp.ShowToast("消耗" + needcoin + "金币");
                // The label is recomputed from BuyRubbishNum after AddRubbishNum runs, with the
                // same 512 cap.
                if (Mathf.Pow(2, GameManager.BuyRubbishNum) < 512)
                {
                    NeedGold.text = "消耗" + Mathf.Pow(2, GameManager.BuyRubbishNum).ToString();
                }
                else
                {
                    NeedGold.text = "消耗" + ((int)512).ToString();
                }
                UIEvents.UICtrl.CheckStyle(true);
            }
            else
            {
                GameManager.Instance.Tips.SetText(4, 0, 0);
            }
        }

        void Btn_Back()
        {
            GameManager.Instance.ChangeTo(GameManager.SceneName.Title);
        }
        private void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
        }
    }
}
