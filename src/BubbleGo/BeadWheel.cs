/*
 * Keeps the wheel's hexagonal bead grid: a dictionary maps each occupied point key to its Bead,
 * and adds, appends and removals go through it, with removals mirrored to AnotherBeadWheel.
 * Key2Pos and Pos2Key convert between keys and local positions, and temporary children of
 * beadContent convert world positions so the content's rotation is included. Beads hitting the
 * wheel snap to the nearest free cell and set its spin. Flood fills find same-coloured groups and
 * detached clusters, which are dropped, often across frames in coroutines that finish by calling
 * back into GameControl. CheckState rebuilds the type lists and danger list from the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;

namespace BubbleGo
{
    public class BeadWheel : EXMonoBehaviour
    {
        //存储小球
        Dictionary<string, Bead> beads = new Dictionary<string, Bead>();
        /// <summary>
        /// Rebuilt by CheckState: beads whose outer edge lies beyond GameControl's wall collision
        /// radius; each one is told to show a warning.
        /// </summary>
        public List<Bead> dangerBeads = new List<Bead>();
        /// <summary>
        /// Seeded from the level's type list in EXAwake, then rebuilt from the grid in CheckState:
        /// every trulyType currently on the wheel, without duplicates.
        /// </summary>
        public List<BeadType> existTypes = new List<BeadType>();
        /// <summary>
        /// Colour types only; ShakeClear and Cannon.GetBead read these lists, so they are only as
        /// current as the last CheckState.
        /// </summary>
        public List<BeadType> existNormalTypes = new List<BeadType>();

        //单例
        public static BeadWheel Instance;

        public Rigidbody2D rb2d;
        public RectTransform beadContent;
        public RotateAnimation rotateAnimation;
        public Collider2D centerCollider;
        public Image centerImage;
        public RectTransform starContent;
        public Transform starTargets;

        /// <summary>
        /// Delay between pop steps in DoPopClear, recomputed per step and clamped to 0.01–0.05
        /// seconds.
        /// </summary>
        private float cd = 0.01f;

        /// <summary>
        /// One x unit moves 19.8 horizontally and one y unit 34.1 vertically; same-row neighbours
        /// are two x units apart, so 39.6, and diagonal neighbours are one unit in each axis.
        /// </summary>
        public const float Width = 19.8f;//按直径计算
        public const float Height = 34.1f;//按直径计算
        public const float Ratio = 2.2f;

        private Vector3 startPos;

        /// <summary>
        /// Filled by FindSame with ice beads bordering the matched group and read by BreakNearIce,
        /// so the two must be called in that order.
        /// </summary>
        private List<Point> nearIce = new List<Point>();

        private List<DG.Tweening.Tween> starTweens = new List<DG.Tweening.Tween>();

        private int sliceCount;
        GameObject beadSlice;//扇形切片

        public override void EXAwake()
        {
            base.EXAwake();

            Instance = this;
            foreach (var type in GameControl.Instance.selectLevel.typeList)
            {
                existTypes.Add(type);
                // Enum values ordered before BombNormal count as normal colours; everything from
                // BombNormal upward is kept only in existTypes.
                if (type < BeadType.BombNormal)
                    existNormalTypes.Add(type);
            }
        }

        public override void EXStart()
        {
            base.EXStart();

            startPos = transform.localPosition;
        }

        public bool enable
        {
            get { return enabled; }
            set
            {
                // Turning the component off also stops the wheel's spin; ShotAppend and
                // OnCenterCollision ignore hits while it is off.
                enabled = value;
                if (!enabled)
                    rotateAnimation.angularVelocity = 0;
            }
        }

        public bool Collision
        {
            get { return centerCollider.enabled; }
            set { centerCollider.enabled = value; }
        }

        //生成小球
        public static Vector2 Key2Pos(string key)
        {
            Point p = new Point(key);
            // Example: key "1|1" gives (19.8, 34.1) and "2|0" gives (39.6, 0).
            return Vector3.right * p.x * Width + Vector3.up * p.y * Height;
        }

        //定位小球
        public static string Pos2Key(Vector2 pos)
        {
            // Rounds y to the nearest row, half away from zero. Example (25, 40): 40/34.1 is
            // 1.173, plus 0.5 truncates to row 1.
            int h = (int)(pos.y / Height + (pos.y > 0 ? 0.5f : -0.5f));
            // Even rows use 0.5 so x rounds to the nearest even column. Positive odd rows give 0,
            // so x truncates and 1 is added. In C# -1 % 2 is -1, so negative odd rows give 1.0 and
            // 1 is subtracted.
            float xOffset = 0.5f - h % 2 / 2.0f;
            int w = (int)(pos.x / Width / 2 + (pos.x > 0 ? xOffset : -xOffset)) * 2;
            // Continuing (25, 40): 25/19.8/2 is 0.631, truncated to 0, then plus 1 gives "1|1".
            // For (19.8, -34.1): row -1, (int)(0.5 + 1.0) * 2 is 2, minus 1 gives "1|-1".
            w = (pos.x > 0 ? w + h % 2 : w - h % 2);
            return w + "|" + h;
        }

        //随机化新生成的小球（0到10个小球）
        public void RandomLoad(int size)
        {
            // Each pass lays one hexagonal ring of radius i, from ring 2 up to size; rings 0 and 1
            // stay empty. Example size 2: the first loop adds (±4,0) and (±3,±1), the second adds
            // (-2,±2), (0,±2) and (2,±2), which is 12 beads.
            for (int i = 2; i < size + 1; i++)
            {

                // Walks the left and right sides of the ring: the bead's grid x is this loop's y,
                // starting at 2i and moving in by one as the row grows. The sign flips in the
                // inner loops run twice, so x and y return to their positive values before the
                // next step.
                for (int x = 0, y = i * 2; x < i; x++, y--)
                {
                    int yc = 1;
                    if (y != 0)
                        yc = 2;
                    for (int yi = 0; yi < yc; yi++)
                    {
                        int xc = 1;
                        if (x != 0)
                            xc = 2;
                        for (int xi = 0; xi < xc; xi++)
                        {
                            AddBead(y, x, BeadType.random);
                            x = -x;
                        }
                        x = Mathf.Abs(x);
                        y = -y;
                    }
                }

                // Adds the top and bottom rows at heights ±i with x from -i to i in steps of 2. i
                // is negated twice per step and restored by Mathf.Abs, so the outer ring counter
                // is unchanged.
                for (int x = 0; x < i + 1; i = Mathf.Abs(i), x++)
                {
                    int yc = 1;
                    if (i != 0)
                        yc = 2;
                    for (int yi = 0; yi < yc; yi++)
                    {
                        AddBead(x * 2 - Mathf.Abs(i), i, BeadType.random);
                        i = -i;
                    }
                }
            }
            return;
        }

        //随机找一个存在的颜色
        public BeadType RandomExistNormalTypes
        {
            get
            {
                // Random.Range with ints excludes the upper bound, so any index in the list can be
                // returned.
                return existNormalTypes[UnityEngine.Random.Range(0, existNormalTypes.Count)];
            }
        }

        //检查游戏现场
        public void CheckState()
        {
            List<Point> shouldClear = new List<Point>();
            foreach (var bead in beads)
            {
                if (!bead.Value.hasNormalType)
                {
                    shouldClear.Add(bead.Value.point);
                }
            }
            // When no bead on the grid has a normal type, every remaining bead is dropped. An
            // empty grid matches with zero on both sides and nothing happens.
            if (beads.Count == shouldClear.Count)
            {
                foreach (var pos in shouldClear)
                {
                    RemoveAndDrop(pos);
                }
            }

            // Angular drag follows the level's low-friction flag, 0.45 instead of 0.75, and is
            // reapplied on each check.
            if (GameControl.Instance.selectLevel.lowFriction)
                rotateAnimation.angularDrag = 0.45f;
            else
                rotateAnimation.angularDrag = 0.75f;

            dangerBeads.Clear();
            existTypes.Clear();
            existNormalTypes.Clear();
            foreach (var bead in beads)
            {
                if (!existTypes.Contains(bead.Value.trulyType))
                    existTypes.Add(bead.Value.trulyType);
                if (bead.Value.hasNormalType && !existNormalTypes.Contains(bead.Value.beadType))
                    existNormalTypes.Add(bead.Value.beadType);
                // A bead counts as dangerous once its rotated distance from the centre plus half
                // the collision radius passes the wall radius.
                if (bead.Value.trulyPos.magnitude + Bead.CollisionRadius / 2 > GameControl.Instance.wallCollisionRadius)
                    dangerBeads.Add(bead.Value);
            }

            foreach (var bead in dangerBeads)
            {
                bead.DoWarning();
            }
        }

        //使用EXObject的Parent管理小球
        private void SetParent(Bead go)
        {
            go.transform.SetParent(beadContent, false);
        }

        public int beadCount { get { return beads.Count; } }

        //是否存在
        public bool HasBead(Point p)
        {
            return beads.ContainsKey(p.key);
        }

        //从字典中获取
        public Bead GetBead(Point p)
        {
            // A missing point is logged and returns null, so callers either check HasBead first or
            // must handle null.
            if (HasBead(p))
                return beads[p.key];
            else
            {
                Debug.Log("p = " + p.key);
                return null;
            }
        }

        //获取本身
        public Bead GetBeadAndRemove(Point p)
        {
            Bead bead = GetBead(p);
            RemoveBead(p);
            return bead;
        }

        //添加Bead-- 点坐标，颜色，随机染色（无参）
        public Bead AddBead(Point p, BeadType bt = BeadType.None)
        {
            // An occupied point is logged as an error and returns null; the existing bead is left
            // untouched.
            if (!HasBead(p))
            {
                var bead = Bead.Create(bt);
                bead.transform.SetParent(beadContent, false);

                //为其坐标赋值并赋以正确的位置
                bead.point = p;
                // The bead is placed at its grid position and registered in the dictionary before
                // InstallIn runs, so InstallIn sees the bead already on the wheel.
                bead.transform.localPosition = Key2Pos(bead.point.key);

                //存储入字典
                beads[p.key] = bead;
                bead.InstallIn();
                return bead;
            }
            else
            {
                Debug.LogError("Add Bead Error = " + p);
                return null;
            }
        }

        //点位的坐标
        public Bead AddBead(int x, int y, BeadType bt = BeadType.None)
        {
            return AddBead(new Point(x, y), bt);
        }

        //移除小球-- 坐标
        public void RemoveBead(Point point)
        {
            // Only detaches the bead: it leaves the dictionary, stops warning, shows its colour
            // image and is disabled. Dropping or destroying it is left to callers such as
            // RemoveAndDrop, CheckChip and RangeClear.
            if (HasBead(point))
            {
                Bead bead = GetBead(point);
                beads.Remove(point.key);
                bead.EndWarning();
                bead.beadImage.gameObject.SetActive(true);//显示颜色
                bead.enable = false;

                // Keeps the mirrored wheel in step with this one.
                AnotherBeadWheel.Instance.RemoveBead(point);
            }
        }

        //移除并下落- 坐标
        public void RemoveAndDrop(Point point)
        {
            if (HasBead(point))
            {
                Bead bead = GetBead(point);
                RemoveBead(point);
                bead.DropOut();
            }
        }

        //点转球，两个参数，是否是从字典中取出的bool值
        public List<Bead> Points2Beads(List<Point> ps, bool remove = false)
        {
            List<Bead> list = new List<Bead>();
            foreach (var p in ps)
            {
                if (HasBead(p))
                {
                    // With remove set, each found bead is also taken off the grid. Points without
                    // a bead are skipped, so the result can be shorter than ps.
                    if (remove)
                        list.Add(GetBeadAndRemove(p));
                    else
                        list.Add(GetBead(p));
                }
            }
            return list;
        }

        //增发球体
        public void ShotAppend(Bead go)
        {
            // Both values are computed before AppendBead reparents the bead. The angle is between
            // the bead's last velocity and the line from the bead to the wheel centre.
            Point point = Pos2PointByLast(go.transform.position);
            float angle = VectorAngle(go.lastVelocity, transform.position - go.transform.position);

            if (enable && AppendBead(go, point))
            {
                //球数刷新转速
                float levelRotate = Mathf.Max(1.0f, (3735 - 15 * beads.Count) / 26.0f);
                // A hit aimed at the centre, angle 0, adds no spin, while a 90° glancing hit gives
                // the full levelRotate. The sign of the angle sets the direction.
                rotateAnimation.angularVelocity = Mathf.Sin(angle * Mathf.Deg2Rad) * levelRotate;
            }
        }

        //惩罚球
        public void PunishAppend(Bead go)
        {
            Point point = Pos2PointByLast(go.transform.position);
            AppendBead(go, point);
        }

        //格式球 ，小球，点，颜色
        public bool AppendBead(Bead go, Point p)
        {
            if (!HasBead(p))
            {
                // SetParent with worldPositionStays false would move the bead, so its world
                // position is saved and restored. The bead is not snapped to its cell position
                // here and InstallIn is not called.
                Vector2 pos = go.transform.position;
                //推入
                go.transform.SetParent(beadContent, false);
                go.transform.position = pos;
                go.point = p;
                beads[go.point.key] = go;

                // Stops the physics body so the bead stays where it joined.
                go.rb2d.velocity = Vector2.zero;

                return true;
            }
            else
            {
                Debug.LogError("Append Bead Error = " + p);
                return false;
            }

        }

        public Vector3 Point2Pos(Point p)
        {
            // A throwaway child of beadContent converts local to world, so the content's current
            // rotation and scale apply. Destroy takes effect at the end of the frame.
            GameObject go = new GameObject();
            go.transform.SetParent(beadContent.transform, false);
            go.transform.localPosition = Key2Pos(p.key);
            Vector3 worldPos = go.transform.position;
            GameObject.Destroy(go);
            return worldPos;
        }

        public Point Pos2Point(Vector3 pos)
        {
            GameObject go = new GameObject();
            go.transform.SetParent(beadContent.transform, false);
            go.transform.position = pos;
            Point point = new Point(Pos2Key(go.transform.localPosition));
            GameObject.Destroy(go);
            return point;
        }

        public Point Pos2PointByLast(Vector3 pos)
        {
            return FindLastEmpty(Pos2Point(pos));
        }

        public Vector3 Point2TrulyLocalPos(Point p)
        {
            // Rotates the unrotated cell offset by beadContent's world z angle only, which gives
            // the cell's position as it currently appears around the centre.
            return Quaternion.Euler(new Vector3(0, 0, beadContent.transform.eulerAngles.z)) * Key2Pos(p.key);
        }

        //清理队列（一个颜色）
        public void PopClear(List<Bead> bs)
        {
            StartCoroutine(DoPopClear(bs));
        }

        private IEnumerator DoPopClear(List<Bead> bs)
        {
            for (int i = 0; i < bs.Count; ++i)
            {
                bs[i].DropOut();
                // The delay falls as more beads pop. i=0 gives 0.16, clamped to 0.05; i=2 gives
                // 0.16 / 8 * 2 = 0.04; i=14 gives about 0.0103; from i=15 (about 0.0097) it stays
                // at the 0.01 floor.
                cd = Mathf.Clamp((0.16f / ((i + 1.5f) * i + 1)) * Mathf.Max(1, i), 0.01f, 0.05f);
                // Once the floor is reached, each step drops two extra beads, so three pop per
                // tick. The shared index moves ahead, and the loop stops early at the end of the
                // list.
                if (cd == 0.01f)
                {
                    for (int j = 2; j > 0; j--)
                    {
                        if (++i >= bs.Count)
                            break;
                        else
                            bs[i].DropOut();
                    }
                }
                SoundManager.Play("new/bubblepop.ogg");
                yield return new WaitForSeconds(cd);
            }


            // Reported only after every bead in the list has dropped.
            GameControl.Instance.OnClearEnd();
        }

        private static float VectorAngle(Vector2 from, Vector2 to)
        {
            // Vector2.one in either argument short-circuits to no angle, which ShotAppend turns
            // into no spin.
            if (from == Vector2.one || to == Vector2.one)
                return 0;
            float angle = Vector2.Angle(from, to);
            // Vector2 arguments convert to Vector3 with z 0, so the cross product's z gives the
            // turn direction: positive when to lies counterclockwise of from.
            float normal = Vector3.Cross(from, to).z;
            return normal > 0 ? angle : -angle;
        }

        public void OnCenterCollision()
        {
            if (!enable)
                return;
            //标记pos-type
            var go = ColliderMessage.TriggerCollider2D.gameObject.GetComponent<Bead>();
            // Beads already on the wheel are ignored. Penalty beads join the grid; any other bead
            // reaching the centre ends the game.
            if (go != null && !go.inWheel)
            {
                if (go.isBeadPunish)
                {
                    PunishAppend(go);
                    go.InstallIn();
                }
                else
                {
                    // The grid's point-to-type state is copied before DoOverAnimation starts
                    // removing beads on the next frame.
                    Dictionary<Point, BeadType> dic = new Dictionary<Point, BeadType>();
                    foreach (var bead in beads)
                    {
                        dic[bead.Value.point] = bead.Value.trulyType;
                    }
                    GameControl.Instance.NearGameEnd(dic, go.beadType);

                    StartCoroutine(DoOverAnimation(go));

                    CenterBreakup();

                    GameControl.Instance.OnGameSettlement();
                    GameControl.Instance.isShot = false;

                    go.DropOut();

                    SoundManager.Play("41348__datasoundsample__glass-shatter.wav");
                }

            }
            // Played for every trigger while enabled, including ones that are ignored because the
            // bead is already in the wheel.
            SoundManager.Play("thump2.wav");
        }

        public void DoStarUp()
        {
            starTargets.DOLocalMoveY(92f, 2.5f);
        }

        //心碎动效
        private void CenterBreakup()
        {
            centerImage.enabled = false;
        }


        private IEnumerator DoOverAnimation(Bead b)
        {
            // Yielding a plain value waits one frame, so the settlement calls made after
            // StartCoroutine in OnCenterCollision run before any bead is removed.
            yield return 1;
            if (beads.Count > 0)
            {
                List<Point>[] clearqueue;
                // One bucket per height 0–10, so every bead's height must be in that range or
                // indexing fails.
                clearqueue = new List<Point>[11];
                for (int i = 0; i < clearqueue.Length; i++)
                {
                    clearqueue[i] = new List<Point>();
                }
                foreach (var bead in beads)
                {
                    clearqueue[bead.Value.point.height].Add(bead.Value.point);
                }
                // Heights 0 and 1 are never cleared here. The others are removed ring by ring, 0.1
                // seconds apart, stopping early once the grid is empty.
                for (int i = 2; i < clearqueue.Length; i++)
                {
                    if (beads.Count <= 0)
                        break;
                    foreach (var p in clearqueue[i])
                    {
                        RemoveAndDrop(p);
                    }
                    yield return new WaitForSeconds(0.1f);
                }
                GameControl.Instance.DoGameOver();

            }
            else
            {
                GameControl.Instance.DoGameOver();
            }
        }

        //点周围点的集合
        public static void GetAllDir(Point p, Action<Point> a)
        {
            // The six hex neighbours: two columns left and right in the same row, and one column
            // over on the rows above and below. A null callback does nothing.
            if (a != null)
            {
                a(new Point(p.x + 2, p.y));
                a(new Point(p.x - 2, p.y));
                a(new Point(p.x + 1, p.y + 1));
                a(new Point(p.x + 1, p.y - 1));
                a(new Point(p.x - 1, p.y + 1));
                a(new Point(p.x - 1, p.y - 1));
            }
        }

        //球周的冰块
        public void BreakNearIce()
        {
            // Uses the ice list from the most recent FindSame; each point is expected to still
            // hold a bead.
            foreach (var p in nearIce)
            {
                var bead = GetBead(p);
                bead.BreakIce();
            }
        }

        //寻找周围近似颜色
        public List<Point> FindSame(Point point)
        {
            nearIce.Clear();
            List<Point> list = new List<Point>();
            if (HasBead(point))
            {
                Queue<Point> tempNext = new Queue<Point>();

                List<Point> tempOld = new List<Point>();

                // Breadth-first flood fill over beads with the same beadType as the start. The
                // start itself is included, and an empty start point gives an empty list.
                BeadType color = beads[point.key].beadType;
                tempNext.Enqueue(point);

                while (tempNext.Count > 0)
                {
                    Point temp = tempNext.Dequeue();
                    if (tempOld.IndexOf(temp) < 0)
                    {
                        tempOld.Add(temp);
                        if (beads.ContainsKey(temp.key))
                        {
                            // Ice beads are recorded but neither matched nor expanded through, so
                            // ice splits a colour group.
                            if (beads[temp.key].ice)
                            {
                                nearIce.Add(temp);
                            }
                            else if (beads[temp.key].beadType == color)
                            {
                                list.Add(temp);
                                // Neighbours are queued without checks; the visited list and the
                                // dictionary lookup filter them when they are dequeued.
                                GetAllDir(temp, p0 => { tempNext.Enqueue(p0); });
                            }
                        }

                    }

                }

            }
            return list;
        }

        private void FindClip(List<Point> bs, Point point)
        {
            if (HasBead(point) && !bs.Contains(point))
            {
                bs.Add(point);
                // Recursive depth-first fill over occupied cells, so the recursion depth grows
                // with the cluster size.
                GetAllDir(point, p => { FindClip(bs, p); });
            }
        }

        //寻找最后的不存在点，哪儿空了返回哪个点
        private Point FindLastEmpty(Point p0)
        {
            Queue<Point> next = new Queue<Point>();
            List<Point> old = new List<Point>();

            next.Enqueue(p0);
            while (next.Count > 0)
            {
                Point n = next.Dequeue();
                if (!old.Contains(n))
                {
                    old.Add(n);

                    // Breadth-first search outward through occupied cells. Cells with height 1 or
                    // less count as filled even when empty, so the first empty cell with height 2
                    // or more is returned.
                    if (n.height <= 1 || HasBead(n))
                    {
                        GetAllDir(n, po =>
                        {
                            next.Enqueue(po);
                        });
                    }
                    else
                    {
                        return n;
                    }
                }

            }
            // Reached only if the queue runs dry, in which case the starting point is returned
            // unchanged.
            return p0;
        }

        public List<List<Bead>> CheckChip()
        {
            List<List<Bead>> list = new List<List<Bead>>();
            List<Point> points = new List<Point>();
            foreach (var b in beads)
            {
                points.Add(b.Value.point);

            }
            // Splits all beads into connected clusters. points[0] always holds a bead, so each
            // pass removes at least one point and the loop ends.
            while (points.Count > 0)
            {
                List<Point> clips = new List<Point>();
                FindClip(clips, points[0]);
            
                bool sub = true;
                foreach (var p in clips)
                {

                    points.Remove(p);
                    // A cluster touching any height-2 cell stays on the wheel; every other cluster
                    // is removed from the grid here and returned for ClearChip to drop.
                    if (p.height == 2)
                    {
                        sub = false;
                    }
                }
                if (sub)
                    list.Add(Points2Beads(clips, true));
            }
            return list;
        }

        public void ClearChip(List<List<Bead>> chips)
        {
            foreach (var chip in chips)
            {
                foreach (var bead in chip)
                {
                    // Null entries are skipped.
                    if (bead != null) bead.DropOut();
                }
            }
        }

        public int StarCount
        { get { return Mtest.Instance.achievenum; } }

        public void SetStar(int n)
        {
            // Stars from index n upward go back to their matching GameView slot with zero local
            // offset.
            for (int j = n; j < Mtest.Instance.Star.Length; j++)
            {
                var rect = Mtest.Instance.Star[j].GetComponent<RectTransform>();
                Mtest.Instance.Star[j].transform.SetParent(View<GameView>.Current.starPos[j], true);
                Mtest.Instance.Star[j].transform.localPosition = Vector3.zero;
            }

            // Moves only the stars between the current count and n. Example: achievenum 1 and n 3
            // move stars 1 and 2, each with a sound. An n at or below achievenum moves none.
            for (int i = Mtest.Instance.achievenum; i < n; ++i)
            {
                Mtest.Instance.MoveStar(i);
                SoundManager.Play("powerup2.wav", 1.0f);
            }
        }

        /// <summary>
        /// 黑球方法
        /// </summary>
        /// <param name="p"></param>
        public void RangeClear(Point p)
        {
            List<Bead> clears = new List<Bead>();
            foreach (var b in beads)
            {
                // Selects beads whose difference from p, as computed by Point's subtraction
                // operator, is at most 2.
                if (b.Value.point - p <= 2)
                {
                    clears.Add(b.Value);
                }
            }
            // Beads leave the grid at once but drop only after a one-frame wait in DoRangeClear,
            // which then reports the clear to GameControl.
            foreach (var c in clears)
            {
                RemoveBead(c.point);
            }
            StartCoroutine(DoRangeClear(clears));
        }

        private IEnumerator DoRangeClear(List<Bead> clears)
        {
            yield return 1;
            foreach (var c in clears)
            {
                c.DropOut();
            }
            GameControl.Instance.OnClearEnd();
        }

        /// <summary>
        /// 库存球——消除下部分
        /// </summary>
        public void SpinClear()
        {
            var clears = new List<Point>();
            foreach (var bead in beads.Values)
            {
                // Only beads with height above 7 are dropped; nothing waits and GameControl is not
                // notified here.
                if (bead.point.height > 7)
                {
                    clears.Add(bead.point);
                }
            }
            foreach (var p in clears)
            {
                RemoveAndDrop(p);
            }
        }

        public void ShakeClear()
        {
            //特效预制
            GameObject go = PrefabManager.New("ShakeClearEffect");
            //父级
            go.transform.SetParent(GameControl.Instance.transform, false);
            //居中定位
            go.transform.position = transform.position;

            var list = new List<BeadType>();
            foreach (var ex in existTypes)
            {
                // A random type at or above BombNormal is preferred; only when none exists is any
                // existing type chosen.
                if (ex >= BeadType.BombNormal)
                    list.Add(ex);
            }
            BeadType type;
            if (list.Count > 0)
                type = list[UnityEngine.Random.Range(0, list.Count)];
            else
                type = existTypes[UnityEngine.Random.Range(0, existTypes.Count)];

            List<Point>[] queue;
            // Matching beads are bucketed by height 0–10, which requires heights in that range.
            queue = new List<Point>[11];
            for (int i = 0; i < queue.Length; i++)
            {
                queue[i] = new List<Point>();
            }
            foreach (var bead in beads)
            {
                if (bead.Value.trulyType == type)
                {
                    queue[bead.Value.point.height].Add(bead.Value.point);
                }
            }
            StartCoroutine(DoShakeClear(queue, type));
        }

        private IEnumerator DoShakeClear(List<Point>[] clearqueue, BeadType type)
        {
            // Ice types have their ice broken and stay on the wheel; any other type is removed and
            // dropped. Buckets are processed from height 0 outward.
            if (type == BeadType.icebox || type == BeadType.icebox_spread)
            {
                foreach (var ps in clearqueue)
                {
                    foreach (var p in ps)
                    {
                        var bead = GetBead(p);
                        bead.BreakIce();
                    }
                    // The wait runs for empty buckets too, so the effect always takes 11 × 0.08 =
                    // 0.88 seconds.
                    yield return new WaitForSeconds(0.08f);
                }
            }
            else
            {
                foreach (var ps in clearqueue)
                {
                    foreach (var p in ps)
                    {
                        RemoveAndDrop(p);
                    }
                    yield return new WaitForSeconds(0.08f);
                }
            }

            // Runs after all buckets, then the clear is reported.
            GameControl.Instance.CheckState(true);
            GameControl.Instance.OnClearEnd();
        }

        public void FindNextSpread()
        {
            List<Bead> spreadBeads = new List<Bead>();
            foreach (var bead in beads)
            {
                var one = bead.Value;
                if (one.spread)
                {
                    // Each spreading bead is listed at most once, as soon as one normal-type
                    // neighbour is found.
                    bool next = false;
                    GetAllDir(one.point, p =>
                    {
                        if (!next && beads.ContainsKey(p.key) && beads[p.key].isNormalType)
                        {
                            spreadBeads.Add(one);
                            next = true;
                        }
                    });
                }
            }
            if (spreadBeads.Count > 0)
            {
                // One random candidate spreads into one random normal-type neighbour. The options
                // list cannot be empty because the candidate qualified by having such a neighbour.
                var bead = spreadBeads[UnityEngine.Random.Range(0, spreadBeads.Count)];
                List<Bead> options = new List<Bead>();
                GetAllDir(bead.point, p =>
                {
                    if (beads.ContainsKey(p.key) && beads[p.key].isNormalType)
                    {
                        options.Add(beads[p.key]);
                    }
                });
                bead = options[UnityEngine.Random.Range(0, options.Count)];
                // The neighbour becomes ice and spreading itself, so it can spread further next
                // time.
                bead.ice = true;
                bead.spread = true;
                bead.Refresh();
                // The mirrored wheel's copy and the other camera are refreshed so both views show
                // the new ice.
                if (AnotherBeadWheel.Instance.beads.ContainsKey(bead.point.key))
                    AnotherBeadWheel.Instance.beads[bead.point.key].Refresh();
                AnotherCamera.Instance.Draw();

            }
        }
    }
}
