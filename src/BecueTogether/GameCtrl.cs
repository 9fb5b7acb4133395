/*
 * Runs a round of a knife-throwing game in which each circle is built from level data and spun by
 * a chain of rotation tweens, while player knives are spawned one at a time for Knife to throw and
 * check. CreatCircle picks the level data through InitLvData, places preset knives and random
 * tomatoes, then starts the spin and the first knife. Knife reports hits back through KnifeCount,
 * LvSuccess and GameOver. LvSuccess schedules the next circle and adds boss-intro and stage-clear
 * animations at certain levels, while GameOver ends the round and opens the finish scene. Much of
 * the state is static (current knife, circle, boss flag, knife count) so Knife can reach it
 * directly.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace BecueTogether
{
    public class GameCtrl : MonoBehaviour
    {
        public static GameCtrl instance;

        public GameObject BossCircleObj;
        /// <summary>
        /// Indexed by BossID % 100 when a hit effect is tinted.
        /// </summary>
        public Color[] HitEFColorArray;//受击特效

        public SpriteRenderer SRWhite;
        public ParticleSystem PSExplodeEF;
        public Animation ExplodeEF;
        public Animation HitKnifeEF;

        public Animation BossUIAnim, BossUIAnim2;

        public Knife Pref_Knife;
        public Circle Pref_Circle;
        public Tomato Pref_Tomato;

        /// <summary>
        /// While this is false, knife-to-knife contact is ignored and any knife that lands is
        /// treated as a miss.
        /// </summary>
        public static bool Bo_GameStart = false;

        public static Knife CurrentKnife;
        public static Circle CurrentCircle;
        /// <summary>
        /// World Y of the circle centre; knife and tomato positions are offsets from it, e.g.
        /// preset knives sit at 1.5 - 1.7 = -0.2.
        /// </summary>
        public static float _CircleHeight = 1.5f;
        public static float _KnifeHeight = -4;

        public static int _knifecount; //剩余刀数
        /// <summary>
        /// Every assignment, including the decrement after each hit, refreshes the knife UI through
        /// GameScene.instance, so that object must exist.
        /// </summary>
        public static int KnifeCount
        {
            get { return _knifecount; }
            set
            {
                _knifecount = value;
                GameScene.instance.CheckKnifeUI();
            }
        }

        /// <summary>
        /// Either 1 or -1; it multiplies every tween angle, so one roll per normal level reverses
        /// the whole rotation pattern.
        /// </summary>
        private int Clockwise = 1;//顺逆时针
        private int LvKnifeCount;//当前关卡的目标刀数
        /// <summary>
        /// x is a difficulty index and y is an entry in that difficulty's anim or knife list,
        /// stored as floats and cast back to int when read.
        /// </summary>
        private Vector2 LvAnimData, LvKnifeData;
        private int TomatoCount;

        public static int MaxLevel = 50;
        public static int MaxStage = 9;

        private int CircleAnimID;

        public static bool Bo_Boss;
        public static int BossID;
        public int GMKnifeCount = 7;//演示关卡的目标刀数
        public int GMBossID = -1;
        public Transform Anim_light, Anim_taptip;
        public Image Anim_knife;
        public Vector2 GMAnimID = Vector2.zero;
        public Vector2 GMKnifeID = Vector2.zero;

        public bool Test;//启用演示关卡

        private void Awake()
        {
            instance = this;
        }

        private void OnEnable()
        {
            GameInit();
            CreatCircle();
        }

        private void Update()
        {
            // Speed 0 is set at the end of NewKnifeAnim to hold the stage-clear animation; a tap
            // resumes it and builds the next circle 0.4 s later.
            if (BossUIAnim2["BossSuccess"].speed == 0 && Input.GetMouseButtonDown(0))
            {
                BossUIAnim2["BossSuccess"].speed = 1;
                StartCoroutine(MyFunction.DelayDo(() =>
                {
                    CreatCircle();
                }, 0.4f));
            }
            Anim_light.Rotate(new Vector3(0, 0, -60) * Time.deltaTime);
        }

        void GameInit()
        {
            // CurrentLv starts at 0 because CreatCircle reads level data before incrementing it,
            // so the first circle uses level 1.
            GameManager.CurrentLv = 0;
            GameManager.CurrentStage = 1;
            GameManager.Score = 0;
            GameManager.Bo_ResurrectChance = false;
        }

        void GameStart()
        {
            Bo_GameStart = true;
            CreatKnife();
        }

        public void GameRestart()
        {
            GameInit();
            CreatCircle();
        }

        /// <summary>
        /// Stops the circle's rotation tweens and gives it a short bounce, flashes a white overlay
        /// and plays the hit effect at the impact point, then opens the finish scene after 0.5 s.
        /// </summary>
        public void GameOver(Vector3 _v)
        {
            Debug.Log("游戏结束");

            TJAds.ShowNormal();
            Bo_GameStart = false;
            CurrentCircle.transform.DOKill();
            CurrentCircle.transform.SetLocalPositionY(_CircleHeight + 0.25f);
            CurrentCircle.transform.DOLocalMoveY(_CircleHeight, 0.25f).SetEase(Ease.OutBack);

            SRWhite.gameObject.SetActive(true);
            // The overlay starts at alpha 120 of 255 and fades to 0 over 0.5 s before it is
            // hidden.
            SRWhite.color = new Color32(255, 255, 255, 120);
            SRWhite.DOFade(0, 0.5f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                SRWhite.gameObject.SetActive(false);
            });

            // The effect keeps its own depth and is raised 0.8 above the point where the knife
            // broke.
            _v.z = HitKnifeEF.transform.position.z;
            _v.y += 0.8f;
            HitKnifeEF.transform.position = _v;
            HitKnifeEF.Play();
            StartCoroutine(MyFunction.DelayDo(() =>
            {
                SceneManager.instance.OpenScene(SceneManager.SceneName.Finish);
            }, 0.5f));
        }

        public void GameRecovery()
        {
            if (CurrentCircle != null)
            {
                Destroy(CurrentCircle.gameObject);
            }
            if (CurrentKnife != null)
            {
                Destroy(CurrentKnife.gameObject);
            }
        }

        /// <summary>
        /// GameOver killed the circle's tweens, so the rotation chain must be restarted along with
        /// a fresh knife.
        /// </summary>
        public void Resurrect()
        {
            Bo_GameStart = true;
            CreatKnife();
            StartCircleAnim();
        }

        public void LvSuccess()
        {
            CurrentCircle.LvSuccess();
            PSExplodeEF.startColor = new Color32(255, 207, 133, 255);
            PSExplodeEF.Play();
            ExplodeEF.Play();
            StartCoroutine(MyFunction.DelayDo(() =>
            {
                // CurrentLv has already been incremented for the circle just cleared, so 4 means
                // the fourth circle of the stage; the boss intro plays and the fifth circle is
                // created about 1.42 s later.
                if (GameManager.CurrentLv == 4)
                {
                    BossUIAnim.Play();
                    AudioManager.PlaySound(5);
                    StartCoroutine(MyFunction.DelayDo(() =>
                    {
                        CreatCircle();
                    }, 1.4166666f));
                }
                else if (GameManager.CurrentLv == 5)
                {
                    // Resets the reward display to zero scale so NewKnifeAnim can scale it up.
                    Anim_light.localScale = Vector3.zero;
                    Anim_taptip.localScale = Vector3.zero;
                    Anim_knife.transform.localScale = Vector3.zero;
                    BossCircleObj.SetActive(false);
                    GameScene.instance.UIKnifeGroup.gameObject.SetActive(false);
                    GameScene.instance.BossProgress.SetActive(false);
                    BossUIAnim2.Play();
                    AudioManager.PlaySound(6);
                    // On an even stage up to 10 whose reward key is unset, e.g. stage 4 with key
                    // "Knife2", the new-knife animation runs and waits for a tap; otherwise the
                    // next circle follows after 1.8 s.
                    if (GameManager.CurrentStage <= 10 && GameManager.CurrentStage % 2 == 0 && !BelviniaBecueTogetherHelp.HasKey("Knife" + GameManager.CurrentStage / 2))
                    {
                        StartCoroutine(NewKnifeAnim());
                    }
                    else
                    {
                        StartCoroutine(MyFunction.DelayDo(() =>
                        {
                            CreatCircle();
                        }, 1.8f));
                    }
                }
                else
                {
                    CreatCircle();
                }
            }, 0.5f));
        }

        IEnumerator NewKnifeAnim()
        {
            // Writing the key makes the HasKey check in LvSuccess pass from then on, so each
            // reward animation plays once.
            BelviniaBecueTogetherHelp.SetInt("Knife" + GameManager.CurrentStage / 2, 0);
            // The skin index is padded to three digits, e.g. stage 4 gives knife-002.png.
            Anim_knife.sprite = SpriteManager.Load(string.Format("KnifeSkin/knife-{0}.png", (GameManager.CurrentStage / 2).ToString("000")));
            Anim_knife.SetNativeSize();
            yield return new WaitForSeconds(0.5f);
            Anim_light.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
            Anim_knife.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.7f);
            Anim_taptip.DOScale(Vector3.one * 0.01f, 0.2f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.2f);
            // Freezes the stage-clear animation, and Update waits for the next tap to resume it.
            BossUIAnim2["BossSuccess"].speed = 0;
        }

        public void CreatCircle()//创建圆盘
        {
            // This must run before CurrentLv++ because level data is looked up with CurrentLv + 1.
            InitLvData();
            Bo_GameStart = false;
            if (CurrentCircle != null)
            {
                Destroy(CurrentCircle.gameObject);
            }
            KnifeCount = LvKnifeCount;
            CurrentCircle = Instantiate(Pref_Circle, new Vector3(0, _CircleHeight, 0), Quaternion.identity, transform);
            GameManager.CurrentLv++;

            for (int i = 0; i < CurrentKnifeData.Length; i++)
            {
                // Each preset knife is placed by turning the circle to the stored angle and
                // spawning the knife at a fixed point below the centre as the circle's child, so
                // the knife keeps that angle as the circle turns.
                CurrentCircle.transform.SetEulerAnglesZ(CurrentKnifeData[i]);
                Knife _knife = Instantiate(Pref_Knife, new Vector3(0, _CircleHeight - 1.7f, 0), Quaternion.identity, CurrentCircle.transform);
                _knife.GetComponent<Animation>().Stop();
                // Marked as already stuck so its trigger never breaks it; a thrown knife that
                // touches it breaks instead.
                _knife.ShootOver = true;
                CurrentCircle.KnifeList.Add(_knife);
            }

            if (!Bo_Boss)
            {
                // Range(0, 100) yields 0 to 99, so tomato counts 0, 1, 2, 3 and 4 have chances of
                // 30, 25, 20, 15 and 10 percent.
                int i = UnityEngine.Random.Range(0, 100);
                if (i < 30)
                {
                    TomatoCount = 0;
                }
                else if (i < 55)
                {
                    TomatoCount = 1;
                }
                else if (i < 75)
                {
                    TomatoCount = 2;
                }
                else if (i < 90)
                {
                    TomatoCount = 3;
                }
                else
                {
                    TomatoCount = 4;
                }
                for (int j = 0; j < TomatoCount; j++)
                {
                    CurrentCircle.transform.SetEulerAnglesZ(UnityEngine.Random.Range(0, 360));
                    // A tomato is placed only where CheckTomatoPos allows, so fewer than
                    // TomatoCount may appear.
                    if (CurrentCircle.CheckTomatoPos())
                    {
                        Tomato _tomato = Instantiate(Pref_Tomato, new Vector3(0, _CircleHeight - 2.1f, 0), Quaternion.identity, CurrentCircle.transform);
                        _tomato.transform.SetLocalPositionZ(-0.21f);
                        _tomato.transform.SetLocalScaleY(-1);
                        CurrentCircle.TomatoList.Add(_tomato);
                    }
                }
            }
            CurrentCircle.SetSprite();

            CurrentCircle.transform.SetEulerAnglesZ(UnityEngine.Random.Range(0, 360));
            // The pop-in runs from half to full scale over 0.3 s; the rotation and the first
            // throwable knife start as soon as it begins, not when it ends.
            CurrentCircle.transform.DOScale(Vector3.one, 0.3f).ChangeStartValue(Vector3.one * 0.5f).SetEase(Ease.OutBack).OnStart(() =>
            {
                CircleAnimID = 0;
                StartCircleAnim();
                GameStart();
            });
        }

        public void CreatKnife()//创建刀
        {
            CurrentKnife = Instantiate(Pref_Knife, new Vector3(0, _KnifeHeight, 0), Quaternion.identity, transform);
        }

        public void Shoot()//投掷
        {
            if (!CurrentKnife)
            {
                return;
            }
            // Random.Range(1, 3) gives 1 or 2, so the clip id is 11 or 12.
            AudioManager.PlaySound((int)(10 + Mathf.Repeat(0 + Random.Range(1, 3), 3)));
            CurrentKnife.Shoot();
            // Clearing the reference blocks further throws until a hit creates the next knife.
            CurrentKnife = null;
        }

        GameLvData.LvData CurrentLvData
        {
            get
            {
                // With five levels per stage, stage 2 and CurrentLv 1 give id 7. Ids above
                // MaxLevel map into the last five: 53 gives 45 + 3 = 48 and 55 gives 50, so later
                // stages repeat levels 46 to 50. The id is used as the list index directly, so the
                // list needs entries up to MaxLevel.
                int _id = (GameManager.CurrentStage - 1) * 5 + (GameManager.CurrentLv + 1);
                if (_id > MaxLevel)
                {
                    if (_id % 5 == 0)
                    {
                        _id = MaxLevel;
                    }
                    else
                    {
                        _id = MaxLevel - 5 + _id % 5;
                    }
                    return DataManager._GameLvData.LvDataList[_id];
                }
                else
                {
                    return DataManager._GameLvData.LvDataList[_id];
                }
            }
        }
        GameLvData.AnimData CurrentAnimData
        {
            get
            {
                if (Bo_Boss)
                {
                    return CurrentBossData.Anim;
                }
                return DataManager._GameLvData.DifficultyManager[(int)LvAnimData.x].AnimList[(int)LvAnimData.y];
            }
        }
        int[] CurrentKnifeData
        {
            get
            {
                if (Bo_Boss)
                {
                    return CurrentBossData.Knife.data;
                }
                return DataManager._GameLvData.DifficultyManager[(int)LvKnifeData.x].KnifeList[(int)LvKnifeData.y].data;
            }
        }
        GameLvData.BossData.Boss CurrentBossData
        {
            get
            {
                // BossID / 100 picks the boss group and BossID % 100 picks the boss in it; the ids
                // rolled in InitLvData stay below 100, so 7 is boss 7 of group 0.
                return DataManager._GameLvData.BossManager[BossID / 100].BossList[BossID % 100];
            }
        }

        void InitLvData()
        {
            //数据初始化
            if (Test)
            {
                Bo_Boss = GMBossID >= 0;
                BossID = GMBossID;
            }
            else
            {
                Bo_Boss = CurrentLvData.IsBoss;
                switch (GameManager.CurrentStage)
                {
                    // The int Random.Range excludes its upper bound, so stage 1 picks 0, 1 or 2;
                    // stages past 10 reuse the stage 10 range.
                    case 1: BossID = Random.Range(0, 3); break;
                    case 2: BossID = Random.Range(2, 4); break;
                    case 3: BossID = Random.Range(4, 6); break;
                    case 4: BossID = Random.Range(5, 8); break;
                    case 5: BossID = Random.Range(6, 9); break;
                    case 6: BossID = Random.Range(7, 10); break;
                    case 7: BossID = Random.Range(8, 11); break;
                    case 8: BossID = Random.Range(9, 12); break;
                    case 9: BossID = Random.Range(10, 14); break;
                    case 10: BossID = Random.Range(11, 15); break;
                    default: BossID = Random.Range(11, 15); break;
                }
            }
            if (Bo_Boss && (GameManager.CurrentStage == 7 || GameManager.CurrentStage == 8))
            {
                BossCircleObj.GetComponent<SpriteRenderer>().sprite = SpriteManager.Load("Glass.png");
            }
            else
            {
                BossCircleObj.GetComponent<SpriteRenderer>().sprite = SpriteManager.Load("CommonGlass.png");
            }
            BossCircleObj.SetActive(Bo_Boss);

            // Boss levels take their knife count and layout from the boss entry and skip the
            // difficulty and direction rolls, so Clockwise keeps its previous value.
            if (Bo_Boss)
            {
                LvKnifeCount = CurrentBossData.KnifeCount;
                return;
            }

            // This is a weighted roll in which each difficulty up to the level's own counts once
            // per knife layout it has. With counts 3, 5 and 2 and Difficulty 2, allcount is 10; a
            // roll of 4 passes the running total 3 but not 8, so difficulty 1 is chosen.
            int allcount = 0;
            for (int i = 0; i <= CurrentLvData.Difficulty; i++)//判断当前随机范围
            {
                allcount += DataManager.LvKnifeDataCount[i];
            }
            int _diff = UnityEngine.Random.Range(0, allcount);
            allcount = 0;
            for (int i = 0; i <= CurrentLvData.Difficulty; i++)//随机难度
            {
                allcount += DataManager.LvKnifeDataCount[i];
                if (_diff < allcount)
                {
                    _diff = i;
                    break;
                }
            }
            // A roll of 0 or 1 becomes -1 or 1.
            Clockwise = -1 + UnityEngine.Random.Range(0, 2) * 2;//顺逆时针

            // In test mode the rolls above still run, but the GM values replace their results.
            if (Test)
            {
                LvKnifeCount = GMKnifeCount;
                LvAnimData = GMAnimID;
                LvKnifeData = GMKnifeID;
            }
            else
            {
                LvKnifeCount = CurrentLvData.KnifeCount;
                LvKnifeData.x = _diff;
                LvKnifeData.y = UnityEngine.Random.Range(0, DataManager._GameLvData.DifficultyManager[(int)LvKnifeData.x].KnifeList.Count);
                // The anim difficulty is what remains of the level's difficulty, so a harder knife
                // layout pairs with an easier spin: Difficulty 2 with knife difficulty 1 leaves
                // anim difficulty 1.
                LvAnimData.x = CurrentLvData.Difficulty - LvKnifeData.x;
                LvAnimData.y = UnityEngine.Random.Range(0, DataManager._GameLvData.DifficultyManager[(int)LvAnimData.x].AnimList.Count);
            }
        }

        /// <summary>
        /// Runs one step of the spin, and on completion advances to the next step (wrapping to 0 at
        /// the end) and calls itself again. The chain ends only when the circle's tweens are killed
        /// or the circle is destroyed, and an empty list leaves the circle still.
        /// </summary>
        void StartCircleAnim()
        {
            if (CurrentAnimData.animlist.Count == 0)
            {
                return;
            }
            GameLvData.AnimData.Anim _anim = CurrentAnimData.animlist[CircleAnimID];
            // FastBeyond360 lets a step turn past a full circle instead of taking the shortest
            // way.
            CurrentCircle.transform.DORotate(new Vector3(0, 0, CurrentCircle.transform.eulerAngles.z + _anim.angle * Clockwise), _anim.angletime, RotateMode.FastBeyond360).SetEase(_anim.animease).OnComplete(() =>
            {
                CircleAnimID++;
                if (CircleAnimID >= CurrentAnimData.animlist.Count)
                {
                    CircleAnimID = 0;
                }
                StartCircleAnim();
            });
        }
    }
}
