/*
 * Runs one round of a rotating-wheel bubble shooter as a scene singleton: EXAwake chooses the
 * level data, theme and colour list, and EXStart either lays out the wheel or restores a saved
 * snapshot, then starts a tutorial or the intro spin. Pointer down and up aim and fire the Cannon,
 * and each shot or punishment bead that reaches the wheel comes back through OnBeadCollideWheel.
 * That method appends, clears or applies the special bead and then calls CheckState, which updates
 * progress, stars, cannon colours and bead exhaustion. EXFixedUpdate measures how close each
 * danger bead is to the walls, and that check, skull hits and settlement end the round. Static
 * fields (LevelID, the snapshot, counters) carry state across the destroy-and-recreate cycle that
 * restarts, next level and time reversal go through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace BubbleGo
{
    /// <summary>
    /// Receives pointer down/up over its own graphic and keeps the round's shared flags (gameOver,
    /// spinning, laserMode, isShot) that the wheel, cannon and views check through Instance.
    /// </summary>
    public class GameControl : EXMonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Entry taken from GameData.LevelDatas or GameData.Infinites in EXAwake; later code writes
        /// highScore, numStar and typeList on it.
        /// </summary>
        public LevelData selectLevel;
        public bool laserMode;
        /// <summary>
        /// Highest cleared percentage (0-100) reached this round; CheckProgress only ever raises
        /// it, and CheckState uses it to pick 1 or 2 stars.
        /// </summary>
        public int progress;
        /// <summary>
        /// Wheel bead count at round start, used as the denominator for progress; a time-reversal
        /// restore sets it back to the value saved in NearGameEnd.
        /// </summary>
        int totalBead;
        public int score;
        /// <summary>
        /// Assigned in EXAwake, so it points at the newest GameControl after each reload.
        /// </summary>
        public static GameControl Instance = null;
        public RectTransform flyPathContent;
        public Transform starTargets;
        public static ThemeType themeType;

        /// <summary>
        /// Cleared when a bead reaches the wheel; shotReady stays false while it is true.
        /// </summary>
        public bool isShot = false;
        public bool isInfinity = false;

        public enum GameOverType
        {
            none, wall, skull, success,
        }
        public enum ThemeType
        {
            day, night,
        }
        /// <summary>
        /// True only when no shot is in flight and the cannon reports ready; aiming and firing both
        /// check it together with gameOver.
        /// </summary>
        public bool shotReady
        {
            get
            {
                return !isShot && Cannon.Instance.ready;
            }
        }

        /// <summary>
        /// Half the width of unCollisionRect, set in EXAwake; EXFixedUpdate divides the side-wall
        /// distance by it.
        /// </summary>
        public float wallCollisionRadius = 0;
        public Transform leftWall;    //左墙
        public Transform rightWall;    //右墙
        public Transform topWall;    //墙顶
        public Transform BottomWall;    //墙底
        /// <summary>
        /// Area inside the four walls shrunk by the bead collision radius; a bead whose wheel
        /// position falls outside it is dropped instead of kept.
        /// </summary>
        public Rect unCollisionRect;
        #region init

        public const float wallWidth = 1f;
        public static int ADTimeReversalCount = 0;
        static int SuccessCount = 0;
        static int FailCount = 0;
        static int GameOverShowAdCount = 0;
        static int GameCount = 0;
        static int GameEndCount = 0;
        /// <summary>
        /// One-based level index; a negative value asks EXAwake to start infinite mode with index
        /// -LevelID, and EXAwake flips it positive.
        /// </summary>
        public static int LevelID = 1;
        public int adReviveCount;

        /// <summary>
        /// Unscaled start time, so the 120 second check in EXUpdate ignores Time.timeScale.
        /// </summary>
        float startTimePoint;
        int startScore;
        /// <summary>
        /// Holds the scaled start time from EXStart until EXOnDestroy replaces it with the elapsed
        /// seconds.
        /// </summary>
        float gameTime;
        /// <summary>
        /// Reports how the round ended when the object is destroyed, only outside infinite mode;
        /// gameOverType still at none means the player left before any ending, and counters above
        /// level 5 are raised per outcome.
        /// </summary>
        public override void EXOnDestroy()
        {
            base.EXOnDestroy();
            if (!isInfinity)
            {
                switch (gameOverType)
                {
                    case GameOverType.none:
                        LORMEMEX.FailLevel("level" + LevelID, "秒退");
                        break;
                    case GameOverType.wall:
                        if (LevelID > 5) { FailCount++; GameCount++; }
                        GameData.GameFailCount++;
                        LORMEMEX.FailLevel("level" + LevelID, "撞墙");
                        break;
                    case GameOverType.skull:
                        if (LevelID > 5) { FailCount++; GameCount++; }
                        GameData.GameFailCount++;
                        LORMEMEX.FailLevel("level" + LevelID, "撞鬼");
                        break;
                    case GameOverType.success:
                        if (LevelID > 5) { SuccessCount++; GameCount++; }
                        LORMEMEX.FinishLevel("level" + LevelID);
                        break;
                    default:
                        break;
                }
                // Fires only when this loss is the very first counted failure, because
                // GameData.GameFailCount was just raised to 1 above.
                if (GameData.GameFailCount == 1 && (gameOverType == GameOverType.wall || gameOverType == GameOverType.skull)) { LORMEMEX.HolaT0O("first_lost"); }
                GameEnd();
                // Start time minus now gives the elapsed seconds, truncated to int for the report
                // below.
                gameTime = Time.time - gameTime;
                LORMEMEX.HolaT09(LevelID, gameOverType == GameOverType.success ? 1 : 0, gameOverType == GameOverType.success ? BeadWheel.Instance.StarCount : 0, score, (int)gameTime);
            }
        }
        /// <summary>
        /// Counts every finished round from level 5 on, whatever the outcome; a round left with
        /// gameOverType none is not counted.
        /// </summary>
        void GameEnd()
        {
            if (!isInfinity)
                switch (gameOverType)
                {
                    case GameOverType.none:
                        break;
                    case GameOverType.wall:
                        if (LevelID >= 5) GameEndCount++;
                        break;
                    case GameOverType.skull:
                        if (LevelID >= 5) GameEndCount++;
                        break;
                    case GameOverType.success:
                        if (LevelID >= 5) GameEndCount++;
                        break;
                    default:
                        break;
                }
        }

        /// <summary>
        /// Must run before EXStart: it fixes the collision rectangle, picks the level and fills its
        /// colour list, which the cannon and wheel setup in EXStart read.
        /// </summary>
        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
            startTimePoint = Time.unscaledTime;
            // The left and bottom edges move in by half of radius+1 and the size shrinks by the
            // full radius+1, so the rect stays centred. For walls at x -300 and 300 and a radius
            // of 49, x is -275 and width is 550.
            unCollisionRect = new Rect(
                leftWall.localPosition.x + (Bead.CollisionRadius + 1) / 2,
                BottomWall.localPosition.y + (Bead.CollisionRadius + 1) / 2,
                rightWall.localPosition.x - leftWall.localPosition.x - Bead.CollisionRadius - 1,
                topWall.localPosition.y - BottomWall.localPosition.y - Bead.CollisionRadius - 1
                );
            // With the 550 wide example the side-wall limit is 275.
            wallCollisionRadius = unCollisionRect.width / 2;
            // Example: LevelID -3 starts infinite level 3 using GameData.Infinites[2]; the sign is
            // flipped back in CheckState before the round is rebuilt.
            if (LevelID < 0)
            {
                themeType = ThemeType.day;
                isInfinity = true;
                LevelID = -LevelID;
                selectLevel = GameData.Infinites[LevelID - 1];
            }
            else
            {
                // Levels 1-28 are day, 29-72 night, 73-103 day, 104-147 night, repeating every 75
                // levels; for level 29, (29+2)%75 is 31, which is above 30.
                if ((LevelID + 2) % 75 > 30)
                    themeType = ThemeType.night;
                else
                    themeType = ThemeType.day;
                selectLevel = GameData.LevelDatas[LevelID - 1];
            }
            // Kept from before play; DoGameOver writes the new high score back into selectLevel.
            startScore = selectLevel.highScore;
            // Every forced starting colour must be in typeList before the list is topped up below.
            foreach (int item in selectLevel.startingNewBubbles)
            {
                if (!selectLevel.typeList.Contains((BeadType)item)) selectLevel.typeList.Add((BeadType)item);
            }
            //设置随机气泡的种类
            int startType = 0;
            // Adds BeadType values 1 to 34 in order, skipping ones already present, until
            // numColours is reached. For numColours 4 and typeList {3}, it adds 1, 2 and 4 and
            // stops at i 5.
            for (int i = 1; i < 35; i++)
            {
                if (selectLevel.typeList.Count >= selectLevel.numColours)
                {
                    break;
                }
                if (!selectLevel.typeList.Contains((BeadType)(startType + i)))
                    selectLevel.typeList.Add((BeadType)(startType + i));
            }

            AnotherBeadWheel.Instance.Reset();
            if (!isInfinity) LORMEMEX.StartLevel("level" + LevelID);
        }

        /// <summary>
        /// Static so it survives the reload triggered by TimeReversal; EXStart reads it once and
        /// clears it.
        /// </summary>
        static bool isTimeReversal = false;
        /// <summary>
        /// Either restores the NearGameEnd snapshot or builds the level fresh, then draws, runs a
        /// first CheckState and sets the star display.
        /// </summary>
        public override void EXStart()
        {
            base.EXStart();
            if (isTimeReversal)
            {
                isTimeReversal = false;
                int i;
                // The wheel, rotation and cannon come back exactly as saved, and no intro spin or
                // tutorial runs on this path.
                foreach (var item in LastBeads)
                {
                    BeadWheel.Instance.AddBead(item.Key, item.Value);
                }
                BeadWheel.Instance.rotateAnimation.transform.rotation = LastRotation;
                BeadWheel.Instance.transform.localScale = Vector3.one;
                //progress
                totalBead = LastBeadCount;
                i = 0;
                // LastCannon is loaded into slots 0, 1, 2 in order, so the bead saved as cb goes
                // back into slot 0.
                foreach (var item in LastCannon)
                {
                    Cannon.Instance.Load(i++, item);
                }
                Cannon.Instance.CheckState();
            }
            else
            {
                // A fixed layout wins; an empty layout falls back to random rings, numLayers deep.
                if (selectLevel.layout.Count > 0)
                {
                    foreach (var item in selectLevel.layout)
                    {
                        BeadWheel.Instance.AddBead(new Point(item.Key), (BeadType)item.Value);
                    }
                }
                else
                {
                    BeadWheel.Instance.RandomLoad(selectLevel.numLayers);
                }
                // Runs before totalBead is read, but the beads are already on the wheel, so the
                // count is the full layout.
                CheckTeaching();
                //progress
                totalBead = BeadWheel.Instance.beadCount;
                Cannon.Instance.Init(selectLevel);
            }
            AnotherCamera.Instance.Draw();
            // Gives the first pass over chips, stars and cannon colours on the fresh board.
            CheckState(true);
            // Star[0] shows the stored infinite star count; -1 is passed for normal levels.
            if (isInfinity) Mtest.Instance.Star[0].SetNum(selectLevel.numStar);
            else
                Mtest.Instance.Star[0].SetNum(-1);

            gameTime = Time.time;
            Debug.Log("---------GameControl------Start--------------");
        }

        /// <summary>
        /// Levels listed below open the tutorial view with a zero-based teachId, and wheel
        /// collision stays off until TeachingEnd. Any other level, or infinite mode, starts the
        /// intro spin at once.
        /// </summary>
        void CheckTeaching()
        {
            int bubbleType = 0;
            string titleStr = null;
            PropType propType = PropType.None;
            if (!isInfinity)
                switch (LevelID)
                {
                    case 1:
                        bubbleType = 1;
                        titleStr = "Click to launch";
                        break;
                    case 3:
                        bubbleType = 2;
                        titleStr = "Match 3 Bubble of the\nsame color to pop";
                        break;
                    case 5:
                        bubbleType = 3;
                        titleStr = "Rotation";
                        propType = PropType.Spin;
                        break;
                    case 7:
                        bubbleType = 4;
                        titleStr = "Refresh";
                        propType = PropType.刷新顺序;
                        break;
                    case 9:
                        bubbleType = 5;
                        titleStr = "Laser";
                        propType = PropType.Laser;
                        break;
                    case 12:
                        bubbleType = 6;
                        titleStr = "Bubble Bomb";
                        propType = PropType.炸弹消除;
                        break;
                    case 15:
                        bubbleType = 7;
                        titleStr = "Bubble Repellent";
                        propType = PropType.震荡消除;
                        break;
                    case 23:
                        bubbleType = 8;
                        titleStr = "Stone";
                        break;
                    case 30:
                        bubbleType = 9;
                        titleStr = "Break ice cubes";
                        break;
                    case 53:
                        bubbleType = 10;
                        titleStr = "Be careful";
                        break;
                    case 93:
                        bubbleType = 11;
                        titleStr = "Green ice cubes";
                        break;
                    case 153:
                        bubbleType = 12;
                        titleStr = "Zombie";
                        break;
                    case 233:
                        bubbleType = 13;
                        titleStr = "Bomb";
                        break;
                    case 333:
                        bubbleType = 14;
                        titleStr = "Black hole";
                        break;
                    case 483:
                        bubbleType = 15;
                        titleStr = "Snowball";
                        break;
                    case 683:
                        bubbleType = 16;
                        titleStr = "Gear";
                        break;
                    case 933:
                        bubbleType = 17;
                        titleStr = "Meteor";
                        break;
                    default:
                        break;
                }
            // bubbleType 0 means no tutorial for this level.
            if (bubbleType != 0)
            {
                BeadWheel.Instance.Collision = false;
                ViewRoot.Main.OpenView(View<TeachGameView>.Info);
                View<TeachGameView>.Current.teachId = bubbleType - 1;
                View<TeachGameView>.Current.propType = propType;
                View<TeachGameView>.Current.titleText.text = LanguageManager.Get(titleStr);
            }
            else
            {
                StartCoroutine(startSpin());
            }
        }

        /// <summary>
        /// The only way, after a tutorial, to turn wheel collision back on and run the intro spin.
        /// </summary>
        public void TeachingEnd()
        {
            BeadWheel.Instance.Collision = true;
            StartCoroutine(startSpin());
        }

        /// <summary>
        /// The wheel is hidden at scale zero, then after 0.2 s grows to full size over 1.6 s while
        /// spun at -1220 with drag 0.7. spinning stays true until the grow finishes, which blocks
        /// input and danger checks. ProtectImage.Add here is paired with the Sub at the end.
        /// </summary>
        IEnumerator startSpin()
        {
            ProtectImage.Add(false);
            spinning = true;
            BeadWheel.Instance.transform.localScale = Vector3.zero;
            yield return new WaitForSeconds(.2f);
            if (isInfinity)
                View<GameView>.Current.SetInfinityStar();
            BeadWheel.Instance.transform.DOScale(Vector3.one, 1.6f).SetEase(Ease.InOutSine).OnComplete(
                () =>
                {
                    spinning = false;
                    BeadWheel.Instance.Collision = true;
                }
                );
            BeadWheel.Instance.rotateAnimation.angularDrag = 0.7f;
            BeadWheel.Instance.rotateAnimation.angularVelocity = -1220;
            // Collision is switched off after the tween is created and back on only in its
            // OnComplete, so beads cannot hit the wheel while it grows.
            BeadWheel.Instance.Collision = false;
            ProtectImage.Sub();
        }
        #endregion

        /// <summary>
        /// While the pointer is held, moves the laser or arrow tip toward the pointer in game
        /// units, relative to the cannon.
        /// </summary>
        public override void EXUpdate()
        {
            base.EXUpdate();
            if (onPointer && Input.GetMouseButton(0))
            {
                if (shotReady && !gameOver)
                {
                    // Screen to game coordinates: a pointer at screen centre maps to (0,0), and
                    // one at the right edge maps to x = GameResolution.x / 2; the cannon's local
                    // position is then subtracted.
                    Vector2 pos = new Vector2((Input.mousePosition.x / Screen.width - .5f) * ViewRoot.GameResolution.x, (Input.mousePosition.y / Screen.height - .5f) * ViewRoot.GameResolution.y)
                        - (Vector2)Cannon.Instance.transform.localPosition;
                    if (laserMode)
                        LaserTip.Instance.Set(pos);
                    else
                        ArrowTip.Instance.Set(pos);
                }
            }
            // Set once, 120 unscaled seconds after EXAwake.
            if (Time.unscaledTime - startTimePoint > 120 && !hasADLaser)
            {
                hasADLaser = true;
            }
        }
        bool hasADLaser = false;
        PropButton adLaser;
        /// <summary>
        /// Creates the ad laser button only once; repeated calls do nothing while it exists.
        /// </summary>
        public void AddADLaser()
        {
            if (adLaser == null)
            {
                adLaser = PrefabManager.New("PropButton.prefab").GetComponent<PropButton>();
                adLaser.transform.SetParent(View<GameView>.Current.propContent, false);
                adLaser.propType = PropType.ADLaser;
            }
        }
        public void RemoveADLaser()
        {
            if (adLaser != null)
            {
                GameObject.Destroy(adLaser.gameObject);
            }
        }

        /// <summary>
        /// Skipped while spinning or after game over. For each danger bead, a ratio from 0 to 1 of
        /// how far it reaches toward the top wall (only when above the wheel centre) and toward the
        /// nearer side wall. The larger ratio becomes its dangerRatio, and the first bead to reach
        /// 1 ends the round.
        /// </summary>
        public override void EXFixedUpdate()
        {
            base.EXFixedUpdate();
            if (spinning) return;
            //dangerCheck
            if (gameOver) return;
            foreach (var bead in BeadWheel.Instance.dangerBeads)
            {
                Vector3 p = bead.trulyPos;
                float angle = 0;
                float clamp01 = 0;
                //player
                if (p.y > 0)
                {
                    angle = Vector2.Angle(Vector2.up, p) * Mathf.Deg2Rad;
                    // The projection onto the up axis plus half a radius, divided by the distance
                    // from the wheel centre to the top of unCollisionRect plus half a radius.
                    clamp01 = Mathf.Clamp01(Mathf.Cos(angle) * (p.magnitude + Bead.CollisionRadius / 2) / (unCollisionRect.height / 2 - BeadWheel.Instance.transform.localPosition.y + Bead.CollisionRadius / 2));
                }
                Vector2 wDir;
                // The sign of x picks the wall to measure against, so only the nearer side counts.
                if (p.x < 0) wDir = Vector2.left;
                else wDir = Vector2.right;
                angle = Vector2.Angle(wDir, p) * Mathf.Deg2Rad;
                // Example: with wallCollisionRadius 275, a bead whose x projection plus half
                // radius is 220 gives 0.8; at 275 or more it gives 1 and triggers CollideGameOver.
                clamp01 = Mathf.Max(clamp01, Mathf.Clamp01(Mathf.Cos(angle) * (p.magnitude + Bead.CollisionRadius / 2) / wallCollisionRadius));
                bead.dangerRatio = clamp01;
                if (clamp01 >= 1)
                {
                    CollideGameOver(bead, p);
                    // Returning here leaves the remaining beads with last frame's dangerRatio.
                    return;
                }
            }
        }
        public bool gameOver;
        public GameOverType gameOverType = GameOverType.none;
        /// <summary>
        /// Ends the round as a wall hit. It ignores calls while spinning or already over, spawns
        /// the screen effect and a spark at the hit point, and opens the failure view after 2 s.
        /// The ProtectImage.Add is released in that same delayed call.
        /// </summary>
        public void CollideGameOver(Bead b, Vector3 pos)
        {
            if (spinning) return;
            if (gameOver) return;
            ProtectImage.Add(false);
            gameOver = true;
            gameOverType = GameOverType.wall;
            GameObject go = PrefabManager.New("ScreenEffect");
            go.transform.SetParent(ViewRoot.Main.transform, false);
            go = PrefabManager.New("ImpactSpark");
            go.transform.SetParent(transform, false);
            // pos is relative to the wheel, so the wheel's local position is added; Vector3.back
            // puts the spark in front.
            go.transform.localPosition = BeadWheel.Instance.transform.localPosition + pos + Vector3.back;
            // Spark angle by quadrant: upper right 110, lower right 70, and the left side mirrored
            // to -110 and -70.
            if (pos.x > 0)
            {
                if (pos.y > 0)
                    go.transform.eulerAngles = new Vector3(0, 0, 110);
                else
                    go.transform.eulerAngles = new Vector3(0, 0, 70);
            }
            else
            {
                if (pos.y > 0)
                    go.transform.eulerAngles = new Vector3(0, 0, -110);
                else
                    go.transform.eulerAngles = new Vector3(0, 0, -70);
            }
            Destroy(go, 5);
            b.DoDanger();
            DoGameOver();
            Timer.DelayToDo(this, () =>
            {
                ViewRoot.Main.OpenView(View<GameFailedView>.Info);
                ProtectImage.Sub();
            }, 2f);
            // 游戏失败
            SoundManager.Play("new/gameover2.ogg");
            GameData.FailCount++;
        }
        /// <summary>
        /// Shared by every ending: disables the wheel, clears the aim tip and keeps the higher of
        /// score and the stored high score.
        /// </summary>
        public void DoGameOver()
        {
            BeadWheel.Instance.enable = false;
            if (laserMode)
                LaserTip.Instance.Set(Vector3.zero);
            else
                ArrowTip.Instance.Set(Vector3.zero);
            if (score > selectLevel.highScore)
                selectLevel.highScore = score;
        }

        /// <summary>
        /// 闯关结算
        /// </summary>
        public void OnGameSettlement()
        {
            gameOver = true;
            gameOverType = GameOverType.success;
            int newStar = 0;
            int barStar = BeadWheel.Instance.StarCount;
            if (!isInfinity)
            {
                if (selectLevel.numStar < barStar)
                {
                    newStar = barStar - selectLevel.numStar;
                    selectLevel.numStar = barStar;
                }
                if (LevelID < GameData.LevelDatas.Count && GameData.CanUnlockLevel(LevelID))
                {
                    GameData.LevelDatas[LevelID].locked = false;
                }
                GameData.SaveLevelRecord();
            }
            Mtest.Instance.SetSuccess();
            Cannon.Instance.transform.DOLocalMoveY(Cannon.Instance.transform.localPosition.y - 500, .8f);
            if (barStar == 3)
            {
                ViewRoot.Main.OpenView(View<GameSettlement2View>.Info);
                View<GameSettlement2View>.Current.Settlement(newStar);
            }
            else
            {
                ViewRoot.Main.OpenView(View<GameSettlementView>.Info);
                View<GameSettlementView>.Current.Settlement(newStar);
                BeadWheel.Instance.DoStarUp();
            }
        }

        /// <summary>
        /// 子弹用完
        /// </summary>
        public void OnBeadExhaust()
        {
            if (gameOver) return;
            if (beadFilling) return;
            StartCoroutine(BeadExhaust());
        }
        bool beadFilling;
        /// <summary>
        /// 枪管填充
        /// </summary>
        /// <returns></returns>
        IEnumerator BeadExhaust()
        {
            beadFilling = true;
            List<float> angles = new List<float>();
            int n = selectLevel.numPunishmentBubbles * 2;
            for (int i = 0; i < n; i++)
            {
                angles.Add(180f / n * i);
            }
            for (int i = 0; i < selectLevel.numPunishmentBubbles; i++)
            {
                Bead bead = Bead.Create(BeadType.None);
                bead.isBeadPunish = true;
                bead.transform.SetParent(transform, false);
                int randomIndex = Random.Range(0, angles.Count);
                bead.transform.localPosition = Quaternion.Euler(new Vector3(0, 0, angles[randomIndex])) * Vector3.right * 1000;
                // Velocity is 0.9 times the vector to the wheel, so a bead starting farther away
                // moves faster.
                bead.rb2d.velocity = (BeadWheel.Instance.transform.position - bead.transform.position) * 0.9f;
                angles.RemoveAt(randomIndex);
                yield return 1;
            }
            Cannon.Instance.FillDepot();
            Cannon.Instance.CheckState();
            beadFilling = false;
        }
        AudioSource laserAS;
        /// <summary>
        /// 开启激光模式
        /// </summary>
        public bool OpenLaserMode()
        {
            if (laserMode) return false;
            laserMode = true;
            View<GameView>.Current.OpenLaserMode();
            SoundManager.Play("laser_activate1.wav");
            if (laserAS == null)
            {
                laserAS = gameObject.AddComponent<AudioSource>();
                laserAS.clip = SoundManager.Load("laser_hum2.wav");
                laserAS.volume = 0;
                laserAS.loop = true;
                laserAS.Play();
            }
            RemoveADLaser();
            return true;
        }

        /// <summary>
        /// 关闭激光模式
        /// </summary>
        public void CloseLaserMode()
        {
            laserMode = false;
            View<GameView>.Current.CloseLaserMode();
        }

        /// <summary>
        /// 看广告开启激光模式
        /// </summary>
        public void ADLaserMode()
        {
            if (!laserMode)
            {
                TJAds.Param param = new TJAds.Param();
                param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                {
                    Debug.Log("激励曝光");
                    OpenLaserMode();
                });
                param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
                {
                    Debug.Log("无激励");
                    TJApp.ShowToast("暂无广告，请稍后尝试");
                });
                param.extraAd = false;
                TJAds.ShowReward(param);
            }
        }

        public bool spinning;
        /// <summary>
        ///  旋转
        /// </summary>
        /// <returns></returns>
        public bool DoSpin()
        {
            if (beadFilling)
            {
                Debug.Log("beadFilling");
                return false;
            }
            if (spinning)
            {
                Debug.Log("spinning");
                return false;
            }
            spinning = true;

            SpinEffect se = SpinEffect.Create();
            se.transform.SetParent(transform, false);
            se.transform.localPosition = BeadWheel.Instance.transform.localPosition;

            BeadWheel.Instance.rotateAnimation.angularDrag = 0f;
            BeadWheel.Instance.rotateAnimation.angularVelocity = -1000f;

            Timer.DelayToDo(this, () =>
            {
                BeadWheel.Instance.SpinClear();
            }, 0.5f);

            Timer.DelayToDo(this, () =>
            {
                BeadWheel.Instance.rotateAnimation.angularDrag = .5f;
            }, 1f);

            Timer.DelayToDo(this, () =>
            {
                se.Remove();
                spinning = false;
                CheckState();
                OnClearEnd();
            }, 2f);

            DOTween.Sequence()
                .Append(BeadWheel.Instance.transform.DOScale(Vector3.one * 1.3f, .4f))
                .AppendInterval(.6f)
                .Append(BeadWheel.Instance.transform.DOScale(Vector3.one, .9f));

            SoundManager.Play("spin2.wav");

            return true;
        }

        /// <summary>
        /// Set only by a press accepted while playing and not spinning; OnPointerUp ignores
        /// releases without it.
        /// </summary>
        bool onPointer;
        /// <summary>
        /// Counts laser releases made before the beam reached 95% of its maximum length; on the
        /// third, a hint is shown and the count resets.
        /// </summary>
        int fastShotCount;
        public void OnPointerDown(PointerEventData eventData)
        {
            if (gameOver) return;
            if (spinning) return;
            onPointer = true;
            // The laser hum is audible only while the pointer is held.
            if (laserAS != null) laserAS.volume = (float)SoundManager.SoundValue;
            if ((PromptBox.Instance != null) && PromptBox.Instance.touchClose)
                PromptBox.Instance.DoOut();
        }

        /// <summary>
        /// Fires only when the release point is more than 10 units above the cannon; a lower
        /// release clears the aim tip without shooting.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (spinning) return;
            if (!onPointer) return;
            Vector2 pos = new Vector2((Input.mousePosition.x / Screen.width - .5f) * ViewRoot.GameResolution.x, (Input.mousePosition.y / Screen.height - .5f) * ViewRoot.GameResolution.y);
            if (shotReady && !gameOver)
            {
                Vector2 shot = pos - (Vector2)Cannon.Instance.transform.localPosition;
                if (laserMode)
                {
                    if (LaserTip.Instance.currentLength / LaserTip.Instance.maxLength < 0.95f)
                    {
                        fastShotCount++;
                    }
                    LaserTip.Instance.Set(Vector3.zero);
                }
                else
                    ArrowTip.Instance.Set(Vector3.zero);
                if (shot.y > 10)
                {
                    Cannon.Instance.Shot(shot);
                }
                if (fastShotCount > 2)
                {
                    fastShotCount = 0;
                    // Places the hint 240 units up and 165 right of this object, in game units
                    // converted to world units.
                    PromptBox.Create(Instance.transform.position + ((Vector3.up * 240 + Vector3.right * 165) / ViewRoot.WorldScale),
                        LanguageManager.Get("Slide down to shoot"), null, "hlddd/未标题-2-恢复的_0005_图层-38.png", 1);
                }
            }
            onPointer = false;
            if (laserAS != null) laserAS.volume = 0;
        }

        /// <summary>
        /// Example: totalBead 40 with 10 beads left gives p 25, shown as 75; with 13 left, 32.5
        /// truncates to 32, giving 68. The view gets the current value, while progress keeps the
        /// highest.
        /// </summary>
        void CheckProgress()
        {
            int p = (int)(100f * BeadWheel.Instance.beadCount / totalBead);
            p = Mathf.Clamp(100 - p, 0, 100);
            if (p > progress) progress = p;
            View<GameView>.Current.SetProgress(p);
        }

        /// <summary>
        /// One-shot callback chain: OnClearEnd runs it and clears it, and CheckState adds a
        /// ClearChip call for each detected group.
        /// </summary>
        public System.Action onClearEnd = null;
        public void OnClearEnd()
        {
            if (onClearEnd != null)
            {
                onClearEnd();
                onClearEnd = null;
            }
            CheckProgress();
        }

        /// <summary>
        /// Punishment beads pass false, which skips chip detection. Detected chips are only queued
        /// and are removed when OnClearEnd runs next.
        /// </summary>
        public void CheckState(bool isBeadShot = true)
        {
            if (isBeadShot)
            {
                var chips = BeadWheel.Instance.CheckChip();
                if (chips.Count > 0)
                {
                    foreach (var item in chips)
                    {
                        // Adds the chip sizes on top of the count set by CheckClear, for the combo
                        // check below.
                        clearCount += item.Count;
                    }
                    onClearEnd += () => BeadWheel.Instance.ClearChip(chips);
                }
            }
            BeadWheel.Instance.CheckState();
            CheckProgress();

            // In infinite mode, extra stars beyond Star[0] are removed while beads remain. An
            // empty wheel wins: the star count rises and is saved, and the wheel is spun up and
            // shrunk. Then this GameControl is replaced by a fresh one at sibling index 1.
            if (isInfinity)
            {
                if (BeadWheel.Instance.beadCount > 0)
                {
                    for (int i = 1; i < Mtest.Instance.Star.Length; i++)
                    {
                        if (Mtest.Instance.Star[i] != null)
                            GameObject.Destroy(Mtest.Instance.Star[i].gameObject);
                    }
                }
                else
                {
                    gameOver = true;
                    selectLevel.numStar++;
                    GameData.SaveInfinityRecord();

                    BeadWheel.Instance.enable = false;
                    BeadWheel.Instance.rotateAnimation.angularVelocity *= 100;
                    View<GameView>.Current.infinityStar.DoMove();
                    BeadWheel.Instance.transform.DOScale(Vector3.zero, .7f).OnComplete(
                        () =>
                        {
                            // Flips LevelID back to negative so the new instance's EXAwake enters
                            // infinite mode with the same index.
                            LevelID = -LevelID;
                            GameObject.Destroy(gameObject);
                            var go = PrefabManager.New("GameControl");
                            go.transform.SetParent(View<GameView>.Current.transform, false);
                            go.transform.SetSiblingIndex(1);
                            View<GameView>.Current.CloseLaserMode();
                        }
                        );
                }
            }
            else
            {
                // An empty wheel gives 3 stars; otherwise progress below 50 gives 1 and 50 or more
                // gives 2.
                int star = 0;
                if (BeadWheel.Instance.beadCount > 0)
                {
                    if (progress < 50)
                        star = 1;
                    else
                        star = 2;
                }
                else star = 3;
                BeadWheel.Instance.SetStar(star);
            }
            // Any cannon bead whose colour is no longer on the wheel falls out and is replaced in
            // the same slot with a colour that still exists; rangeClear beads are kept. The check
            // is skipped when no normal colours remain.
            if (BeadWheel.Instance.existNormalTypes.Count > 0)
                for (int i = 0; i < Cannon.Instance.beads.Count; i++)
                {
                    if (!BeadWheel.Instance.existNormalTypes.Contains(Cannon.Instance.beads[i].beadType) && Cannon.Instance.beads[i].beadType != BeadType.rangeClear)
                    {
                        Cannon.Instance.beads[i].DropOut();
                        Cannon.Instance.Remove(i);
                        Cannon.Instance.Load(i, BeadWheel.Instance.RandomExistNormalTypes);
                    }
                }
            if (Cannon.Instance.beads.Count < 1) OnBeadExhaust();
            //连击
            if (clearCount > 12) PrefabManager.New("ScorePrompt");
            // Uses the layer of the last bead that hit the wheel, recorded in OnBeadCollideWheel.
            if (collideBeadLayer == 9)
            {
                BeadWheel.Instance.FindNextSpread();
            }
        }

        public int clearCount;
        /// <summary>
        /// Resets clearCount, then finds the connected same-colour group at the bead's point. With
        /// 3 or more it removes them, adds one point each, breaks nearby ice and pops them,
        /// returning true. A group of 2 returns false and the caller installs the bead instead.
        /// </summary>
        public bool CheckClear(Bead go)
        {
            clearCount = 0;
            List<Bead> beads = BeadWheel.Instance.Points2Beads(BeadWheel.Instance.FindSame(go.point), false);
            clearCount += beads.Count;
            if (beads.Count > 2)
            {
                foreach (var item in beads)
                {
                    BeadWheel.Instance.RemoveBead(item.point);
                }
                AddScore(beads.Count);
                //破冰球附近气泡
                BeadWheel.Instance.BreakNearIce();
                BeadWheel.Instance.PopClear(beads);
                return true;
            }
            return false;
        }
        public void AddScore(int s)
        {
            score += s;
        }

        #region 游戏结束

        bool showVideoFlag = false;

        /// <summary>
        /// Tries each revive route in order and uses the first that applies: free on the very first
        /// counted failure, then an owned Spin prop, then one rewarded ad per round if ads are
        /// allowed, then a purchase. showVideoFlag stops a second ad request while one is pending.
        /// </summary>
        public void DoRevive()//复活
        {
            if(GameData.FailCount == 1)
            {
                ToRevive(true);
                return;
            }
            if (Prop.GetCount(PropType.Spin) > 0)
            {
                ToRevive(false);
                return;
            }
            bool flag = adReviveCount < 1;
            if (!TJCfg.adOpen && !TJCfgHelp.TJCfgCanShowAD())
                flag = false;
            if (flag && !showVideoFlag)
            {
                showVideoFlag = true;
                TJAds.Param param = new TJAds.Param();
                param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                {
                    Debug.Log("激励曝光");
                    adReviveCount++;
                    ToRevive(true);
                    showVideoFlag = false;
                    TGAnalyzeEventHelp.AnalyzeEvent("restart_zq_ad");
                });
                param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
                {
                    Debug.Log("无激励");
                    showVideoFlag = false;
                    TJApp.ShowToast("暂无广告，请稍后尝试");
                });
                param.extraAd = false;
                TJAds.ShowReward(param);
                return;
            }
            ProtectImage.Add(true);
            TJIap.Param param2 = new TJIap.Param
            {
                product =
                {
                    price = 1f,
                    name = "1个超级旋风",
                    description = "1个超级旋风"
                }
            };
            param2.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
            {
                ProtectImage.Sub();
                Prop.ChangeCount(PropType.Spin, 1);
                ToRevive();
                LORMEMEX.T0H(TJIAP.GetPID(TJIAP.PurchaseType._1个超级旋风), PropType.Spin, 1, LevelID);
                LORMEMEX.Bonus("CJXZ-1B", 1f, 1);
                LORMEMEX.Bonus("DJ_CJXF", 1f, 1);
                LORMEMEX.Bonus("CJXZ_1", 1f, 1);
                GameData.TotalCharge += TJIAP.GetPrice(TJIAP.PurchaseType._1个超级旋风);
                // Once total purchases reach 2, NoAds is set and kept.
                if (GameData.TotalCharge >= 2 && !GameData.NoAds)
                {
                    GameData.NoAds = true;
                    TJAds.freeAd = false;
                    TJAPP.ShowMessage("移除广告!");
                }
                TGAnalyzeEventHelp.AnalyzeEvent("CJXZ_ZQ");
            });
            param2.cbi.Add(TJ.DevKit.EventType.不发奖励, () =>
            {
                ProtectImage.Sub();
                TJAPP.ShowMessage("购买失败");
            });
            TJIap.Purchase(param2);
            LORMEMEX.T0D("Super Rotation+1", TJIAP.GetPrice(TJIAP.PurchaseType._1个超级旋风));
        }

        /// <summary>
        /// Re-enables the wheel and cannon, then tries DoSpin. If the spin starts, a Spin prop is
        /// charged unless free, the game resumes and the failure view is removed. If DoSpin
        /// refuses, the round ends again.
        /// </summary>
        private void ToRevive(bool free = false)
        {
            BeadWheel.Instance.enable = true;
            Cannon.Instance.ready = true;
            if (DoSpin())
            {
                if (!free)
                {
                    Prop.ChangeCount(PropType.Spin, -1);
                    TGAnalyzeEventHelp.AnalyzeEvent("CJXZ_1");
                }
                gameOver = false;
                Cannon.Instance.ready = false;
                ViewRoot.Main.RemoveCurrentView();
                Cannon.Instance.CheckState();
            }
            else
            {
                Debug.Log("!Cannon.Instance.ready = " + !Cannon.Instance.ready + "  beadFilling = " + beadFilling);
                DoGameOver();
            }
        }
        #endregion

        /// <summary>
        /// 撞墙反馈
        /// </summary>
        public void OnWallCollider() { }

        /// <summary>
        /// 撞鬼反馈
        /// </summary>
        /// <param name="b"></param>
        public void OnSkullCollider(Bead b)
        {
            if (gameOver) return;
            gameOver = true;
            gameOverType = GameOverType.skull;
            GameObject go = PrefabManager.New("SkullEffect");
            go.transform.SetParent(transform, false);
            go.transform.position = b.transform.position;
            go.transform.DOScale(Vector3.one * 8, SkullTime);
            go.transform.DORotateQuaternion(Quaternion.Euler(0, 0, 270 * (Random.Range(0, 2) * 2 - 1)), SkullTime);
            CanvasGroup cg = go.AddComponent<CanvasGroup>();
            cg.DOFade(0, SkullTime);
            Destroy(go, SkullTime);
            DoGameOver();

            ProtectImage.Add(false);
            Timer.DelayToDo(() =>
            {
                ProtectImage.Sub();
            },2f);

            Timer.DelayToDo(this, () =>
            {
                ViewRoot.Main.OpenView(View<GameFailedView>.Info);
            }, 2f);
            // 游戏失败
            SoundManager.Play("gong.mp3");
        }

        /// <summary>
        /// Duration in seconds of the skull effect's grow, turn and fade, and of its lifetime.
        /// </summary>
        public const float SkullTime = 4;
        /// <summary>
        /// 撞僵尸反馈
        /// </summary>
        /// <param name="b"></param>
        public void OnZombieCollider(Bead b)
        {
            b.beadType = BeadType.zombie;
            b.Refresh();
        }
        /// <summary>
        /// Last collision details; CheckState reads collideBeadLayer after OnBeadCollideWheel.
        /// </summary>
        BeadType collideBeadType;
        int collideBeadLayer;
        /// <summary>
        /// 撞球反馈
        /// </summary>
        /// <param name="collideBead"></param>
        /// <param name="wheelBead"></param>
        public void OnBeadCollideWheel(Bead collideBead, Bead wheelBead)
        {
            isShot = false;
            collideBeadLayer = collideBead.layer;
            collideBeadType = collideBead.beadType;
            if (BeadWheel.Instance.HasBead(collideBead.point) || !collideBead.enable) return;
            if (spinning)
            {
                if (!collideBead.isBeadGround)
                {
                    collideBead.DropOut();
                    return;
                }
            }
            else if (collideBead.isBeadGround)
            {
                Cannon.Instance.StopMove();
                Vector2 dir = (Vector2)(transform.position + collideBead.transform.position) / 2 - (Vector2)BeadWheel.Instance.transform.position;
                CollideGameOver(wheelBead, dir.normalized * transform.localPosition.magnitude);
            }
            else
            {
                // Punishment beads are appended with PunishAppend, never trigger colour clears,
                // and skip chip detection in CheckState.
                bool close = collideBead.isBeadPunish;
                if (gameOver)
                {
                    collideBead.DropOut();
                    return;
                }
                // A rangeClear shot clears around its own hit point; a hit on a bomb clears around
                // the bomb instead. In both cases the shot bead drops.
                if (collideBead.beadType == BeadType.rangeClear)
                {
                    BeadWheel.Instance.RangeClear(BeadWheel.Instance.Pos2Point(collideBead.transform.position));
                    collideBead.DropOut();
                    GameObject go = PrefabManager.New("RangeClearEffect");
                    go.transform.SetParent(transform, false);
                    go.transform.position = collideBead.transform.position;
                }
                else if (wheelBead.beadType == BeadType.bomb)
                {
                    BeadWheel.Instance.RangeClear(BeadWheel.Instance.Pos2Point(wheelBead.transform.position));
                    collideBead.DropOut();
                    GameObject go = PrefabManager.New("RangeClearEffect");
                    go.transform.SetParent(transform, false);
                    go.transform.position = wheelBead.transform.position;
                }
                else if (wheelBead.beadType == BeadType.black_hole)
                {
                    collideBead.FadeTo(wheelBead.localPos);
                }
                else
                {
                    if (close)
                        BeadWheel.Instance.PunishAppend(collideBead);
                    else
                        BeadWheel.Instance.ShotAppend(collideBead);
                    // A bead that lands outside the inner rectangle is taken back off the wheel,
                    // and its colour returns to cannon slot 0 with no state check.
                    if (!unCollisionRect.Contains(transform.localPosition + (Vector3)collideBead.trulyPos))
                    {
                        BeadWheel.Instance.RemoveAndDrop(collideBead.point);
                        Cannon.Instance.Load(0, collideBead.beadType);
                        Cannon.Instance.CheckState();
                        return;
                    }
                    if (close)
                    {
                        collideBead.InstallIn();
                    }
                    else
                    {
                        // On a successful match, Load(-1, BeadType.None) is followed by a cannon
                        // state check; otherwise the bead stays installed on the wheel.
                        if (CheckClear(collideBead))
                        {
                            Cannon.Instance.Load(-1, BeadType.None);
                            Cannon.Instance.CheckState();
                        }
                        else
                        {
                            collideBead.InstallIn();
                        }
                        // An iced target only loses its ice; a skull target without ice ends the
                        // round.
                        if (wheelBead.ice)
                        {
                            wheelBead.BreakIce();
                        }
                        else
                        {
                            if (wheelBead.beadType == BeadType.skull)
                            {
                                OnSkullCollider(wheelBead);
                            }
                        }
                    }
                    if (wheelBead.beadType == BeadType.zombie)
                    {
                        // Zombie conversion applies only if the shot bead is still on the wheel
                        // after the match check.
                        if (BeadWheel.Instance.HasBead(collideBead.point))
                        {
                            OnZombieCollider(collideBead);
                        }
                    }
                }
                CheckState(!close);
                SoundManager.Play("thump2.wav");
            }
        }

        /// <summary>
        /// Puts a rangeClear bead into cannon slot 0 and holds ProtectImage for 0.5 s.
        /// </summary>
        public void AddRangeClearBead()
        {
            Cannon.Instance.Load(0, BeadType.rangeClear);
            ProtectImage.Add(false);
            Timer.DelayToDo(
                () =>
                {
                    ProtectImage.Sub();
                }
                , .5f);
        }
        /// <summary>
        /// 刷新顺序
        /// </summary>
        public void ReloadCannon()
        {
            foreach (var item in Cannon.Instance.beads)
            {
                item.DropOut();
            }
            Cannon.Instance.beads.Clear();
            Cannon.Instance.FillDepot();
            ProtectImage.Add(false);
            Timer.DelayToDo(
                () =>
                {
                    ProtectImage.Sub();
                }
                , .5f);
        }
        /// <summary>
        /// 震荡消除
        /// </summary>
        public void ShakeClear()
        {
            if (BeadWheel.Instance.beadCount > 0)
            {
                BeadWheel.Instance.ShakeClear();
                ProtectImage.Add(false);
                Timer.DelayToDo(
                    () =>
                    {
                        ProtectImage.Sub();
                    }
                    , 1.5f);
            }
        }

        /// <summary>
        /// Static snapshot written by NearGameEnd and read by EXStart after TimeReversal.
        /// </summary>
        static int LastBeadCount;
        static Quaternion LastRotation;
        static Dictionary<Point, BeadType> LastBeads;
        static List<BeadType> LastCannon;
        /// <summary>
        /// Records the given wheel beads, the starting bead total, the wheel content rotation and
        /// the cannon queue, with cb first and then the current cannon beads by trulyType.
        /// </summary>
        public void NearGameEnd(Dictionary<Point, BeadType> beads, BeadType cb)
        {
            LastBeads = beads;
            LastBeadCount = totalBead;
            LastRotation = BeadWheel.Instance.beadContent.rotation;
            LastCannon = new List<BeadType>();
            LastCannon.Add(cb);
            foreach (var item in Cannon.Instance.beads)
            {
                LastCannon.Add(item.trulyType);
            }
        }

        /// <summary>
        /// Sets isTimeReversal inside the transition cover, then reloads the game view so the new
        /// instance's EXStart restores the NearGameEnd snapshot.
        /// </summary>
        public void TimeReversal()
        {
            ViewTransition.Cover(() =>
            {
                isTimeReversal = true;
                ViewRoot.Main.ReturnTo(View<GameView>.Info);
                ViewRoot.Main.RefreshCurrentView();
            }, 0);
        }

        public void ChangeShotBead()
        {
            Cannon.Instance.ChangeTop();
        }

        /// <summary>
        /// Because LevelID is one-based, LevelDatas[LevelID] is the next level. It advances only if
        /// that level exists and is unlocked; otherwise it returns to level select.
        /// </summary>
        public void NextLevel()
        {
            ViewTransition.Cover(() =>
            {
                if (LevelID < GameData.LevelDatas.Count && GameData.LevelDatas[LevelID].locked == false)
                {
                    LevelID++;
                    ViewRoot.Main.ReturnTo(View<GameView>.Info);
                    ViewRoot.Main.RefreshCurrentView();
                    LORMEMEX.HolaT0R("end_next");
                }
                else
                {
                    ViewRoot.Main.ReturnTo(View<SelectLevelView>.Info);
                    LORMEMEX.HolaT0R("end_back");
                }
            }, 0);
        }

        /// <summary>
        /// Reloads the game view with the same LevelID, so EXAwake rebuilds the same level.
        /// </summary>
        public void RestartLevel()
        {
            ViewTransition.Cover(() =>
            {
                ViewRoot.Main.ReturnTo(View<GameView>.Info);
                ViewRoot.Main.RefreshCurrentView();
            }, 0);
            LORMEMEX.HolaT0R("end_restrat");
        }

        public void QuitLevel()
        {
            ViewTransition.Cover(() =>
            {
                ViewRoot.Main.ReturnTo(View<SelectLevelView>.Info);
            }, 0);
            LORMEMEX.HolaT0R("end_back");
        }


        public void FBShare()
        {
        }
    }
}
