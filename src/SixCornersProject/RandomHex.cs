using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SixCornersProject.SixMap;
using UnityEngine;

namespace SixCornersProject
{
    public class RandomHex : MonoBehaviour
    {
        public GameObject Hex_Light;
        
        //判断是不是对手
        public bool bo_Opponent;
        public GameObject BtnCtrl;
        
        //是否校验完成
        public bool bo_CheckOver
        {
            // Both tiles must report bo_checkover; style 0 sets the hidden second tile's flag to
            // true, so the single tile decides alone.
            get
            {
                if (mHex[0].bo_checkover && mHex[1].bo_checkover)
                {
                    return true;
                }

                return false;
            }
            
        }

        /// <summary>
        /// 1 for style 0 and 2 for the paired styles; Appear and CheckFit use it to decide whether
        /// the second tile counts.
        /// </summary>
        public int CurrentNum;
        public int CurrentStyle;
        public Hexagon[] mHex;
        //start position
        public Vector3 StartPos;

        private float end;

        /// <summary>
        /// Scales every layout offset in Appear; for example, ratio 0.5 with Clearance 2 puts style
        /// 1 tiles 0.5 left and right of StartPos.
        /// </summary>
        public float ratio = 1;

        private void Awake()
        {
            // Captured once here and used as the reset position and layout centre in OnEnable,
            // WaitToAppear and Appear.
            StartPos = transform.position;
        }

        private void OnEnable()
        {
            // Turned back on because WaitToAppear disables it while waiting, and deactivating the
            // object stops that coroutine before it re-enables it.
            BtnCtrl.GetComponent<Collider>().enabled = true;
            
            // Both tiles get a reference back to this piece each time it is enabled.
            mHex[0].rh = this;
            mHex[1].rh = this;
            
            if (!bo_Opponent)
            {
                UIEvents.UICtrl = this;
            }
            
            //游戏是否是新的
            if (GameManager.isNew)
            {
                // A new game begins with a single tile numbered 1, provided 1 is below
                // GameManager.MaxNum.
                Appear(0, 1);
            }
            else
            {
                // In Classic with a saved piece, the stored style and numbers are restored instead
                // of rolling a new one.
                if (GameManager.CurrentScene == GameManager.SceneName.Classic &&
                    BelviniaSixCornersHelp.HasKey("ClassicStyle"))
                {
                    transform.eulerAngles = Vector3.zero;
                    transform.position = StartPos;
                    StartCoroutine(MyFunction.DelayDo(() =>
                    {
                        // AllowStyle is refreshed first because Appear reads its count to choose
                        // between CheckFit and a play-once discard animation.
                        CheckAllowStyle();
                        Appear(BelviniaSixCornersHelp.GetInt("ClassicStyle"),
                            BelviniaSixCornersHelp.GetInt("ClassicNum0"),
                            BelviniaSixCornersHelp.GetInt("ClassicNum1"));
                    }, 0.1f));
                }
                else
                {
                    transform.eulerAngles = Vector3.zero;
                    transform.position = StartPos;
                    Init();

                    CheckStyle();
                }
            }

            
        }

        private void OnDisable()
        {
            // Resets the discard visuals, stops any tween on this object and empties chooseMap;
            // unlike ClearChooseMap, the maps' Bo_choose flags are left as they are.
            RubbishInit();

            iTween.Stop(this.gameObject);

            chooseMap.Clear();

            gameObject.SetActive(false);
        }

        private void ClearChooseMap()
        {
            //清除所有选中的map
            if (chooseMap.Count > 0)
            {
                // Each selected map is unmarked before the list is emptied, so no Map keeps
                // Bo_choose set once the piece changes.
                foreach (Map map in chooseMap)
                {
                    map.Bo_choose = false;
                }

                chooseMap.Clear();
            }
        }

        public void Initial()
        {
            // Both flags are set true before each tile's CheckTarget runs, so bo_CheckOver
            // afterwards depends only on what those calls leave; sound 8 plays only when both stay
            // true.
            mHex[0].bo_checkover = true;
            mHex[1].bo_checkover = true;

            mHex[1].CheckTarget();
            mHex[0].CheckTarget();

            if (bo_CheckOver)
            {
                MusicCtrl.Instance.Play(8);
            }
            
            // Tutorial stage 4 is closed here, and WaitToAppear then advances the stage.
            if (GameManager.isNew && TeachCtrl.Stage == 4)
            {
                TeachCtrl.instance.Close();
            }

            if (GameManager.SceneList.Contains(GameManager.SceneName.Battle))
            {
                BattleCtrl.Instance.StopReadTime();
            }

            StartCoroutine(WaitToAppear());
        }

        IEnumerator WaitToAppear()
        {
            end = 0;

            // BtnCtrl's collider stays off from here until the last line, covering both the wait
            // and the spawn of the next piece.
            BtnCtrl.GetComponent<Collider>().enabled = false;
            mHex[0].transform.localScale = Vector3.zero;
            mHex[1].transform.localScale = Vector3.zero;
            transform.eulerAngles = Vector3.zero;
            transform.position = StartPos;

            
            // Polls every 0.2 s until both tiles finish their checks, giving up once end reaches
            // 2, which is roughly ten waits or two seconds.
            while (!bo_CheckOver && end < 2)
            {
                end += 0.2f;
                yield return new WaitForSeconds(0.2f);
            }

            // In the tutorial the stage is advanced first and the new stage fixes the next piece.
            // Stage 1 gives one tile numbered 1, stage 3 a style 2 pair numbered 2 and 1, and
            // stage 7 a random style. Stages without a case, such as 4 or 6, show no piece here.
            if (GameManager.isNew)
            {
                TeachCtrl.Stage++;
                GameEventManager.TriggerCheckTeach();
                
                mHex[0].transform.localScale = Vector3.zero;
                mHex[1].transform.localScale = Vector3.zero;
                transform.eulerAngles = Vector3.zero;
                transform.position = StartPos;
                
                switch (TeachCtrl.Stage)
                {
                    case 1:
                        Appear(0, 1);
                        break;
                    case 2:
                        Appear(0, 2);
                        break;
                    case 3:

                        Appear(2, 2, 1);

                        break;
                    case 5:
                        Appear(3, 1, 2);
                        break;
                    case 7:
                        CheckAllowStyle();
                        // Random.Range with ints excludes the upper bound, so this picks a style
                        // from 0 to 3.
                        Appear(Random.Range(0, 4));
                        break;
                    default:
                        break;
                }
            }
            else
            {
                CheckStyle();
            }

            BtnCtrl.GetComponent<Collider>().enabled = true;
        }

        //转动方法
        public void Rotation()
        {
            // A rotation only starts when no iTween is running on this object, so calls made
            // during the 0.15 s turn are ignored.
            if (iTween.Count(this.gameObject) == 0)
            {
                //添加旋转次数
                GameEggsCtrl.instance.AddRotationNum();

                MusicCtrl.Instance.Play(7);

                // Tutorial stage 3 moves on to 4 and still turns. At stage 4 the rotation is
                // counted and its sound plays, but the return skips the turn.
                if (GameManager.isNew && TeachCtrl.Stage == 3)
                {
                    TeachCtrl.Stage++;
                    GameEventManager.TriggerCheckTeach();
                }
                else if (GameManager.isNew && TeachCtrl.Stage == 4)
                {
                    return;
                }

                // Each call turns this object a further 180 degrees about z from its current
                // angle, for example from 0 to -180, over 0.15 s.
                iTween.RotateTo(this.gameObject,
                    iTween.Hash("rotation", new Vector3(0, 0, transform.eulerAngles.z - 180), "time", 0.15f,
                        "easetype", iTween.EaseType.linear));
            }
        }

        //初始化地图
        private void Init()
        {
            AllowStyle.Clear();

            // Both branches run the same scan over all GameManager.Length * 2 - 1 rows.
            if (!bo_Opponent)
            {
                for (int i = 0; i < GameManager.Length * 2 - 1; i++)
                {
                    for (int j = 0; j < GameManager.MapArray[i].Length; j++)
                    {
                        // The break only leaves the inner loop, but once four styles are held
                        // every later row breaks at its first cell, so no further CheckEmpty runs.
                        if(AllowStyle.Count == 4){break;}

                        GameManager.MapArray[i][j].CheckEmpty(this);
                    }
                }
            }
            else
            {
                for (int i = 0; i < GameManager.Length * 2 - 1; i++)
                {
                    for (int j = 0; j < GameManager.MapArray[i].Length; j++)
                    {
                        if(AllowStyle.Count == 4){break;}

                        GameManager.MapArray[i][j].CheckEmpty(this);
                    }
                }
            }

            // An empty AllowStyle means no style fits anywhere: the tiles are hidden and
            // selections cleared, and only Classic raises game over here.
            if (AllowStyle.Count <= 0)
            {
                mHex[0].transform.localScale = Vector3.zero;
                mHex[1].transform.localScale = Vector3.zero;
                //结束游戏

                ClearChooseMap();

                if (GameManager.CurrentScene == GameManager.SceneName.Classic)
                {
                    GameEventManager.TriggerGameOver();
                }
            }
        }

        #region CheckMap

        public List<Map> chooseMap = new List<Map>();
        public List<int> AllowStyle = new List<int>();
        private List<Map> MapList = new List<Map>();

        //随机出现一个东西
        public void CheckStyle(bool bo_rub = false)
        {
            // Tutorial stage 5 skips the scan and forces a style 2 pair numbered 3 and 3 when 3 is
            // below MaxNum, which lights Hex_Light in Appear.
            if (GameManager.isNew && TeachCtrl.Stage == 5)
            {
                TeachCtrl.Stage++;
                GameEventManager.TriggerCheckTeach();
                Appear(2, 3, 3);
                return;
            }

            // The resurrection retry passes bo_rub as true, so it does not change the battle turn
            // a second time.
            if (GameManager.SceneList.Contains(GameManager.SceneName.Battle) && !bo_rub)
            {
                BattleCtrl.Instance.ChangeTurn();
            }

            CheckAllowStyle();

            if (AllowStyle.Count > 0)
            {
                Appear(AllowStyle[Random.Range(0, AllowStyle.Count)]);
            }
            else
            {
                mHex[0].transform.localScale = Vector3.zero;
                mHex[1].transform.localScale = Vector3.zero;

                ClearChooseMap();

                if (GameManager.CurrentScene == GameManager.SceneName.Classic)
                {
                    GameEventManager.TriggerGameOver();
                }
                else
                {
                    // Outside Classic the game revives instead. Every cell is gathered, then 19
                    // distinct cells are cleared at random, each removed from the list so none is
                    // picked twice; the board must hold at least 19 cells.
                    MapList.Clear();
                    //将地图保存到List
                    for (int i = 0; i < GameManager.Length * 2 - 1; i++)
                    {
                        for (int j = 0; j < GameManager.MapArray[i].Length; j++)
                        {
                            MapList.Add(GameManager.MapArray[i][j]);
                        }
                    }

                    for (int i = 0; i < 19; i++)
                    {
                        int ran = Random.Range(0, MapList.Count);

                        MapList[ran].Clear();

                        MapList.RemoveAt(ran);
                    }

                    GameEventManager.TriggerResurrection();

                    // The retry goes through MyFunction.DelayDo with a 0.2 delay and bo_rub true,
                    // so it scans the cleared board.
                    StartCoroutine(MyFunction.DelayDo(() =>
                    {
                        CheckStyle(true);
                    }, 0.2f));
                }
            }
        }

        /// <summary>
        /// Runs the same scan as Init, without the empty-board handling; callers read AllowStyle
        /// afterwards.
        /// </summary>
        public void CheckAllowStyle()
        {
            AllowStyle.Clear();

            if (!bo_Opponent)
            {
                for (int i = 0; i < GameManager.Length * 2 - 1; i++)
                {
                    for (int j = 0; j < GameManager.MapArray[i].Length; j++)
                    {
                        if(AllowStyle.Count == 4){break;}

                        GameManager.MapArray[i][j].CheckEmpty(this);
                    }
                }
            }
            else
            {
                for (int i = 0; i < GameManager.Length * 2 - 1; i++)
                {
                    for (int j = 0; j < GameManager.MapArray[i].Length; j++)
                    {
                        if(AllowStyle.Count == 4){break;}

                        GameManager.MapArray[i][j].CheckEmpty(this);
                    }
                }
            }
        }

        #endregion

        //出现样式
        public void Appear(int style, int Num0 = -1, int Num1 = -1)
        {
            // Both tiles shrink to zero here and are scaled back up by iTween at the end, so each
            // new piece pops in.
            mHex[0].transform.localScale = Vector3.zero;
            mHex[1].transform.localScale = Vector3.zero;

            ClearChooseMap();

            // A requested number is used only when it is not -1 and is below GameManager.MaxNum;
            // otherwise one is rolled.
            if (Num0 != -1 && Num0 < GameManager.MaxNum)
            {
                mHex[0].Num = Num0;
            }
            else
            {
                // In Classic with MaxNum above 7, a 7 appears with chance Lerp(0.05, 0.03,
                // score/5000 clamped), so score 2500 gives 0.04; otherwise the roll is 1 to 6.
                // With a lower MaxNum the roll is 1 to MaxNum - 1. Outside Classic the range grows
                // with BattleCtrl.TurnNum: 1 to 5 up to turn 10, 1 to 6 up to turn 20, then 1 to
                // 7.
                if (GameManager.SceneList.Contains(GameManager.SceneName.Classic))
                {
                    if (GameManager.MaxNum > 7)
                    {
                        if (Random.value < Mathf.Lerp(0.05f, 0.03f, Mathf.Clamp(GameManager.CurrentScore / 5000.0F, 0f ,1f)))
                        {
                            mHex[0].Num = 7;
                        }
                        else
                        {
                            mHex[0].Num = Random.Range(1, 7);
                        }
                    }
                    else
                    {
                        mHex[0].Num = Random.Range(1,GameManager.MaxNum);
                    }
                }
                else
                {
                    if(BattleCtrl.TurnNum <= 10)
                    {
                        mHex[0].Num = Random.Range(1, 6);
                    }
                    else if(BattleCtrl.TurnNum <= 20)
                    {
                        mHex[0].Num = Random.Range(1, 7);
                    }
                    else
                    {
                        mHex[0].Num = Random.Range(1, 8);
                    }
                }
            }

            // The second tile is rolled by the same rules, independently of the first.
            if (Num1 != -1 && Num1 < GameManager.MaxNum)
            {
                mHex[1].Num = Num1;
            }
            else
            {
                if (GameManager.SceneList.Contains(GameManager.SceneName.Classic))
                {
                    if (GameManager.MaxNum > 7)
                    {
                        if (Random.value < Mathf.Lerp(0.05f, 0.03f, Mathf.Clamp(GameManager.CurrentScore / 5000.0F, 0f ,1f)))
                        {
                            mHex[1].Num = 7;
                        }
                        else
                        {
                            mHex[1].Num = Random.Range(1, 7);
                        }
                    }
                    else
                    {
                        mHex[1].Num = Random.Range(1, GameManager.MaxNum);
                    }
                }
                else
                {
                    if (BattleCtrl.TurnNum <= 10)
                    {
                        mHex[1].Num = Random.Range(1, 6);
                    }
                    else if (BattleCtrl.TurnNum <= 20)
                    {
                        mHex[1].Num = Random.Range(1, 7);
                    }
                    else
                    {
                        mHex[1].Num = Random.Range(1, 8);
                    }
                }
            }

            // The saved numbers are the rolled ones, so for style 0 ClassicNum1 can hold a value
            // that the switch below overrides to 0, and a restore resets it to 0 again.
            if (GameManager.CurrentScene == GameManager.SceneName.Classic)
            {
                BelviniaSixCornersHelp.SetInt("ClassicStyle", style);
                BelviniaSixCornersHelp.SetInt("ClassicNum0", mHex[0].Num);
                BelviniaSixCornersHelp.SetInt("ClassicNum1", mHex[1].Num);
            }

            CurrentStyle = style;
            switch (style)
            {
                // Style 0 hides the second tile and marks it checked with number 0, so
                // bo_CheckOver and CheckFit look only at the first.
                case 0:
                    mHex[0].transform.position = StartPos;

                    mHex[0].gameObject.SetActive(true);
                    mHex[1].gameObject.SetActive(false);
                    mHex[1].bo_checkover = true;
                    mHex[1].Num = 0;

                    CurrentNum = 1;

                    break;
                case 1:
                    // Style 1 puts the tiles Clearance/2 left and right of StartPos. Styles 2 and
                    // 3 put them a quarter Clearance to each side and 1.71 times that vertically:
                    // style 2 with the first tile up-left, style 3 with it down-left.
                    mHex[0].transform.position = StartPos + new Vector3(-GameManager.Clearance / 2, 0, 0) * ratio;
                    mHex[1].transform.position = StartPos + new Vector3(GameManager.Clearance / 2, 0, 0) * ratio;

                    mHex[0].gameObject.SetActive(true);
                    mHex[1].gameObject.SetActive(true);

                    CurrentNum = 2;

                    break;
                case 2:
                    mHex[0].transform.position = StartPos + new Vector3(-GameManager.Clearance / 4,
                                                     GameManager.Clearance / 4 * 1.71f, 0) * ratio;
                    mHex[1].transform.position = StartPos + new Vector3(GameManager.Clearance / 4,
                                                     -GameManager.Clearance / 4 * 1.71f, 0) * ratio;

                    mHex[0].gameObject.SetActive(true);
                    mHex[1].gameObject.SetActive(true);

                    CurrentNum = 2;

                    break;
                case 3:
                    mHex[0].transform.position = StartPos + new Vector3(-GameManager.Clearance / 4,
                                                     -GameManager.Clearance / 4 * 1.71f, 0) * ratio;
                    mHex[1].transform.position = StartPos + new Vector3(GameManager.Clearance / 4,
                                                     GameManager.Clearance / 4 * 1.71f, 0) * ratio;

                    mHex[0].gameObject.SetActive(true);
                    mHex[1].gameObject.SetActive(true);

                    CurrentNum = 2;
                    break;
            }

            // A pair with equal numbers lights Hex_Light and clears bo_Compose on the second tile,
            // leaving it set only on the first.
            mHex[0].bo_Compose = true;
            mHex[1].bo_Compose = true;

            if (mHex[0].Num == mHex[1].Num && CurrentNum == 2)
            {
                Hex_Light.SetActive(true);
                mHex[1].bo_Compose = false;
            }
            else
            {
                Hex_Light.SetActive(false);
            }

            iTween.ScaleTo(mHex[0].gameObject, iTween.Hash("scale", Vector3.one, "time", 0.15f, "easetype", iTween.EaseType.easeOutBack));

            // The second tile is only scaled up for paired styles, so in style 0 it stays at zero
            // scale.
            if (CurrentNum == 2)
            {
                iTween.ScaleTo(mHex[1].gameObject, iTween.Hash("scale", Vector3.one, "time", 0.15f, "easetype", iTween.EaseType.easeOutBack));
            }

            // CheckFit only runs when the latest scan found at most two styles; with more, the
            // discard animation is set to play once. The opponent piece applies this to
            // BattleCtrl.Instance.rh and its AllowStyle rather than to itself.
            if (!bo_Opponent)
            {
                if (AllowStyle.Count <= 2)
                {
                    CheckFit();
                }
                else
                {
                    RubbishAnim.GetComponent<Animation>().wrapMode = WrapMode.Once;
                }
            }
            else
            {
                if (BattleCtrl.Instance.rh.AllowStyle.Count <= 2)
                {
                    BattleCtrl.Instance.rh.CheckFit();
                }
                else
                {
                    BattleCtrl.Instance.rh.RubbishAnim.GetComponent<Animation>().wrapMode = WrapMode.Once;
                }
            }
        }

        /// <summary>
        /// Filled by each Map's CheckFitNum in CheckFit; only whether target ends up empty is read
        /// here.
        /// </summary>
        public List<Map> target = new List<Map>();
        public List<Map> targetbad = new List<Map>();

        public void CheckFit()
        {
            target.Clear();
            targetbad.Clear();

            for (int i = 0; i < GameManager.Length * 2 - 1; i++)
            {
                for (int j = 0; j < GameManager.MapArray[i].Length; j++)
                {
                    // For a pair, both numbers are tested on each cell, and the extra argument 1
                    // is passed only when the two numbers are equal.
                    if (CurrentNum == 2)
                    {
                        if (mHex[0].Num == mHex[1].Num)
                        {
                            GameManager.MapArray[i][j].CheckFitNum(mHex[0].Num, CurrentStyle, 0, target, targetbad, 1);
                            GameManager.MapArray[i][j].CheckFitNum(mHex[1].Num, CurrentStyle, 1, target, targetbad, 1);
                        }
                        else
                        {
                            GameManager.MapArray[i][j].CheckFitNum(mHex[0].Num, CurrentStyle, 0, target, targetbad);
                            GameManager.MapArray[i][j].CheckFitNum(mHex[1].Num, CurrentStyle, 1, target, targetbad);
                        }
                    }
                    else
                    {
                        GameManager.MapArray[i][j].CheckFitNum(mHex[0].Num, CurrentStyle, 0, target, targetbad);
                    }
                }
            }
            
            // When no cell fits, the discard animation loops, in Classic only while
            // GameManager.RubbishNum is above 0. Any fit sets it back to play once.
            if (target.Count == 0)
            {
                //加一个弃用动画
                if (GameManager.SceneList.Contains(GameManager.SceneName.Classic))
                {
                    if (GameManager.RubbishNum > 0)
                    {
                        RubbishAnim.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                        
                        RubbishAnim.GetComponent<Animation>().Play();
                    }
                }
                else
                {
                    RubbishAnim.GetComponent<Animation>().wrapMode = WrapMode.Loop;

                    RubbishAnim.GetComponent<Animation>().Play();
                }
            }
            else
            {
                RubbishAnim.GetComponent<Animation>().wrapMode = WrapMode.Once;
            }
        }

        public GameObject RubbishAnim;

        public GameObject rubbish1;
        public GameObject rubbish2;

        public void RubbishInit()
        {
            // Stops the discard animation and returns both rubbish objects to fixed local poses:
            // rubbish1 is raised 0.3 on z, and both are turned 90 degrees about x at unit scale.
            RubbishAnim.GetComponent<Animation>().Stop();

            rubbish1.transform.localPosition = new Vector3(0, 0, 0.3f);
            rubbish1.transform.localEulerAngles = new Vector3(90, 0, 0);
            rubbish1.transform.localScale = Vector3.one;

            rubbish2.transform.localPosition = Vector3.zero;
            rubbish2.transform.localEulerAngles = new Vector3(90, 0, 0);
            rubbish2.transform.localScale = Vector3.one;
        }
    }
}
