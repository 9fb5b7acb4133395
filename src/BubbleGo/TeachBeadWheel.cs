/*
 * Keeps the tutorial wheel's beads in a dictionary keyed by Point.key, places them under
 * beadContent and spins them through rotateAnimation. A shot bead enters through ShotAppend, which
 * moves it to the first free point a breadth-first search finds and sets spin from the impact
 * angle. TeachGameControl then uses FindSame and PopClear for matches, CheckChip and ClearChip for
 * groups with no bead at height 2, and CheckState to rebuild existTypes and existNormalTypes.
 * Taking a bead out of the dictionary and dropping it on screen are separate steps, and the drop
 * often happens later in a coroutine. nearIce is shared state that FindSame fills and BreakNearIce
 * reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BubbleGo
{
    public class TeachBeadWheel : EXMonoBehaviour
    {
        /// <summary>
        /// Set in EXAwake and used by TeachGameControl and TeachCannon to reach the wheel; if a
        /// second wheel wakes, it overwrites this reference.
        /// </summary>
        public static TeachBeadWheel Instance;
        /// <summary>
        /// Every lookup, insert and removal here goes through Point.key, so a bead's point field
        /// must match the key it is stored under.
        /// </summary>
        Dictionary<string, TeachBead> beads = new Dictionary<string, TeachBead>();
        public RectTransform beadContent;
        public RotateAnimation rotateAnimation;
        /// <summary>
        /// Distinct trulyType values on the wheel, rebuilt by CheckState; ShakeClear picks its
        /// target type from this list.
        /// </summary>
        public List<BeadType> existTypes = new List<BeadType>();
        /// <summary>
        /// Distinct beadType values of beads with hasNormalType set, rebuilt by CheckState;
        /// replacement cannon beads are drawn from this list.
        /// </summary>
        public List<BeadType> existNormalTypes = new List<BeadType>();
        /// <summary>
        /// Iced beads met by the last FindSame call, so BreakNearIce must run after the FindSame
        /// whose neighbours it should break.
        /// </summary>
        List<Point> nearIce = new List<Point>();
        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        /// <summary>
        /// Setting true only stores the flag in Behaviour.enabled; setting false also stops the
        /// spin at once, and while false ShotAppend attaches nothing.
        /// </summary>
        public bool enable
        {
            get { return enabled; }
            set
            {
                if (enabled = value)
                {
                    return;
                }
                else
                {
                    rotateAnimation.angularVelocity = 0;
                }
            }
        }

        /// <summary>
        /// Fills hexagonal rings h = 2 up to size in doubled-column coordinates, ring h holding 6h
        /// bubble_1 beads; nothing is placed below ring 2. For h = 2 the first loop adds (±4,0) and
        /// (±3,±1), and the second adds rows y = ±2 at x = -2, 0 and 2, twelve points in all.
        /// </summary>
        public void RandomLoad(int size)
        {
            //加载层数
            for (int h = 2; h < size + 1; h++)
            {
                // The first loop walks the side edges: for row offset _w from 0 to h-1, dx = 2h -
                // _w and beads go to (±dx, ±_w), with only one pair on row 0.
                int _w = 0;//宽
                int dx = h * 2;//弧度
                while (_w < h)
                {
                    int c1 = 1;
                    if (dx != 0)
                    {
                        c1 = 2;

                    }
                    for (int n = 0; n < c1; n++)
                    {
                        int c2 = 1;
                        if (_w != 0)
                        {
                            c2 = 2;
                        }
                        for (int c = 0; c < c2; c++)
                        {
                            int x = dx; int y = _w;
                            AddBead(x, y, BeadType.bubble_1);
                            _w = -_w;//取反
                        }
                        _w = Mathf.Abs(_w);
                        dx = -dx;//取反
                    }
                    dx = Mathf.Abs(dx);
                    _w++;
                    dx--;
                }
                // The second loop fills the rows y = ±h at x = -h, -h+2, up to h. h is negated
                // inside the pair loop and ends positive, and the Abs in the header keeps the
                // outer ring counter positive.
                for (int _h = 0; _h < h + 1; _h++, h = Mathf.Abs(h))
                {
                    int c1 = 1;

                    if (h != 0)
                    {
                        c1 = 2;
                    }

                    for (int n = 0; n < c1; n++)
                    {
                        int x = _h * 2 - Mathf.Abs(h); int y = h;
                        AddBead(x, y, BeadType.bubble_1);
                        h = -h;//取反
                    }
                }
            }
        }

        public int beadCount { get { return beads.Count; } }

        public bool HasBead(Point p)
        {
            return beads.ContainsKey(p.key);
        }
        /// <summary>
        /// Returns null for an empty point and logs its key, so callers that use the result
        /// directly, like BreakNearIce and DoShakeClear, need a bead at that point.
        /// </summary>
        public TeachBead GetBead(Point p)
        {
            if (HasBead(p))
            {
                return beads[p.key];
            }
            else
            {
                Debug.Log("p = " + p.key);
                return null;
            }

        }

        /// <summary>
        /// Looks the bead up before removing it, so it returns the bead that held the point, or
        /// null if the point was empty.
        /// </summary>
        public TeachBead GetBeadAndRemove(Point p)
        {
            TeachBead tb = GetBead(p);
            RemoveBead(p);
            return tb;
        }

        /// <summary>
        /// Creates and places a bead only on an empty point; on an occupied point it logs an error
        /// and returns null, leaving the existing bead alone. The dictionary entry is written
        /// before InstallIn is called.
        /// </summary>
        public TeachBead AddBead(Point p, BeadType bt)
        {
            if (!HasBead(p))
            {
                TeachBead bead = TeachBead.Create(bt);
                bead.transform.SetParent(beadContent, false);
                bead.point = p;
                bead.transform.localPosition = BeadWheel.Key2Pos(bead.point.key);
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

        public TeachBead AddBead(int x, int y, BeadType bt)
        {
            return AddBead(new Point(x, y), bt);
        }

        /// <summary>
        /// Only unregisters the bead and reactivates its beadImage object; the bead stays in the
        /// scene until a caller drops it, as RemoveAndDrop and PopClear do.
        /// </summary>
        public void RemoveBead(Point point)
        {
            if (HasBead(point))
            {
                TeachBead beadImage = GetBead(point);
                beads.Remove(point.key);
                beadImage.beadImage.gameObject.SetActive(true);
            }
        }
        public void RemoveAndDrop(Point point)
        {
            if (HasBead(point))
            {
                TeachBead bead = GetBead(point);
                RemoveBead(point);
                bead.DropOut();
            }
        }

        /// <summary>
        /// Points without a bead are skipped, so the list can be shorter than ps; with remove set,
        /// each bead found also leaves the dictionary.
        /// </summary>
        public List<TeachBead> Points2Beads(List<Point> ps, bool remove = false)
        {
            List<TeachBead> list = new List<TeachBead>();
            foreach (Point p in ps)
            {
                if (HasBead(p))
                {
                    if (remove)
                    {
                        list.Add(GetBeadAndRemove(p));
                    }
                    else
                    {
                        list.Add(GetBead(p));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Converts through a temporary GameObject under beadContent so the wheel's current
        /// rotation and scale apply, then destroys it once the world position is read.
        /// </summary>
        public Vector3 Point2Pos(Point p)
        {
            GameObject gameObject = new GameObject();
            gameObject.transform.SetParent(beadContent.transform, false);
            gameObject.transform.localPosition = BeadWheel.Key2Pos(p.key);
            Vector3 v = gameObject.transform.position;
            Destroy(gameObject);
            return v;
        }

        /// <summary>
        /// The reverse of Point2Pos: the temporary object takes the world position, and its local
        /// position under beadContent becomes a key through BeadWheel.Pos2Key.
        /// </summary>
        public Point Pos2Point(Vector3 pos)
        {
            GameObject gameObject = new GameObject();
            gameObject.transform.SetParent(beadContent.transform, false);
            gameObject.transform.position = pos;
            Point p = new Point(BeadWheel.Pos2Key(gameObject.transform.localPosition));
            Destroy(gameObject);
            return p;
        }

        /// <summary>
        /// Breadth-first search from p0 over BeadWheel.GetAllDir neighbours for the first point
        /// with no bead and a height of at least 2; collider holds the visited points. If the queue
        /// runs empty first, p0 is returned even when it is occupied.
        /// </summary>
        Point FindLastEmpty(Point p0)
        {
            Queue<Point> tempNext = new Queue<Point>();
            List<Point> collider = new List<Point>();
            tempNext.Enqueue(p0);

            while (tempNext.Count > 0)
            {
                Point p = tempNext.Dequeue();
                if (!collider.Contains(p))
                {
                    collider.Add(p);
                    if (!HasBead(p) && p.height >= 2)
                    {
                        return p;
                    }
                    else
                    {
                        BeadWheel.GetAllDir(p, (Point po) => { tempNext.Enqueue(po); });
                    }
                }
            }
            return p0;
        }
        public Point Pos2PointByLast(Vector3 pos)
        {
            return FindLastEmpty(Pos2Point(pos));
        }

        /// <summary>
        /// Rotates the wheel-local position by the content's world z angle only, so the offset
        /// follows the spin without scale or translation.
        /// </summary>
        public Vector3 Point2TrulyLocalPos(Point p)
        {
            return Quaternion.Euler(new Vector3(0, 0, beadContent.transform.eulerAngles.z)) * BeadWheel.Key2Pos(p.key);
        }

        /// <summary>
        /// Signed angle in degrees: Vector2.Angle gives 0 to 180, and the z of the cross product
        /// sets the sign, positive when to is counterclockwise of from. If either argument equals
        /// Vector2.one, the result is 0.
        /// </summary>
        static float VectorAngle(Vector2 from, Vector2 to)
        {
            if (from == Vector2.one || to == Vector2.one)
            {
                return 0;
            }
            float angle = Vector2.Angle(from, to);
            float dot = Vector3.Cross(from, to).z;
            return dot > 0 ? angle : -angle;
        }
        public void ShotAppend(TeachBead go)
        {
            Point p;
            //get near point
            p = Pos2PointByLast(go.transform.position);
            // Compares the shot's last velocity with the direction from the bead to the wheel
            // centre, so a head-on hit gives about 0 and a glancing one about ±90 degrees.
            float angle = VectorAngle(go.lastVelocity, this.transform.position - go.transform.position);
            // enable is tested first, so while it is false AppendBead never runs and the bead
            // stays unattached.
            if (enable && AppendBead(go, p))
            {
                // Speed falls as the bead count grows: 100 beads give (3735 - 1500) / 26 ≈ 86, and
                // from 249 beads the numerator is 0 or less, so the floor of 1 applies. sin(angle)
                // makes a head-on shot add no spin and a 90 degree graze the full speed, and the
                // new value replaces the current spin.
                float speed = Mathf.Max(1, (3735 - 15 * beads.Count) / 26f);
                rotateAnimation.angularVelocity = Mathf.Sin(angle * Mathf.Deg2Rad) * speed;
            }
        }

        /// <summary>
        /// Keeps the bead's world position while moving it under beadContent, registers it at p and
        /// stops its Rigidbody2D. It does not call InstallIn; OnBeadCollideWheel does that when
        /// nothing clears. An occupied p logs an error and returns false.
        /// </summary>
        public bool AppendBead(TeachBead go, Point p)
        {
            if (!HasBead(p))
            {
                Vector2 vec = go.transform.position;
                go.transform.SetParent(beadContent, false);
                go.transform.position = vec;
                go.point = p;
                beads[go.point.key] = go;
                go.rb2d.velocity = Vector2.zero;
                return true;
            }
            else
            {
                Debug.LogError("Append Bead Error = " + p);
                return false;
            }

        }


        /// <summary>
        /// Picks evenly from existNormalTypes, since the int Random.Range excludes the upper bound;
        /// the list must not be empty, which TeachGameControl.CheckState checks first.
        /// </summary>
        public BeadType RandomExistNormalTypes
        { get { return existNormalTypes[UnityEngine.Random.Range(0, existNormalTypes.Count)]; } }

        /// <summary>
        /// If no bead on the wheel has a normal type, all of them are dropped; an empty wheel
        /// passes the test but has nothing to drop. angularDrag is then reset to 0.75, and both
        /// type lists are rebuilt from the beads left, existTypes by trulyType and existNormalTypes
        /// by beadType.
        /// </summary>
        public void CheckState()
        {
            List<Point> brokePoints = new List<Point>();
            foreach (KeyValuePair<string, TeachBead> kv in beads)
            {
                if (!kv.Value.hasNormalType)
                {
                    brokePoints.Add(kv.Value.point);
                }
            }

            if (beads.Count == brokePoints.Count)
            {
                foreach (Point p in brokePoints)
                {
                    RemoveAndDrop(p);
                }
            }

            rotateAnimation.angularDrag = 0.75f;

            existTypes.Clear();
            existNormalTypes.Clear();
            foreach (KeyValuePair<string, TeachBead> kv in beads)
            {
                if (!existTypes.Contains(kv.Value.trulyType))
                {
                    existTypes.Add(kv.Value.trulyType);
                }
                if (kv.Value.hasNormalType && !existNormalTypes.Contains(kv.Value.beadType))
                {
                    existNormalTypes.Add(kv.Value.beadType);
                }

            }
        }

        /// <summary>
        /// Splits the wheel into connected groups with FindClip, each time starting from the first
        /// key not yet grouped. A group with no point at height 2 is unregistered through
        /// Points2Beads(points, true) and returned, and it stays in the scene until ClearChip drops
        /// it; groups that touch height 2 are left alone.
        /// </summary>
        public List<List<TeachBead>> CheckChip()
        {
            List<List<TeachBead>> list = new List<List<TeachBead>>();
            List<Point> keys = new List<Point>();
            //获取所有的key
            foreach (KeyValuePair<string, TeachBead> kv in beads)
            {
                keys.Add(kv.Value.point);
            }
            while (keys.Count > 0)
            {
                List<Point> points = new List<Point>();
                FindClip(points, keys[0]);
                bool haveRoot = false;
                //判断是否需要掉落
                foreach (Point p in points)
                {
                    keys.Remove(p);
                    if (p.height == 2)
                    {
                        haveRoot = true;
                    }
                }

                if (haveRoot == false)
                {
                    list.Add(Points2Beads(points, true));
                }

            }

            return list;
        }

        /// <summary>
        /// Recursive flood fill over occupied neighbours; bs also serves as the visited set, and
        /// the recursion depth grows with the group size.
        /// </summary>
        void FindClip(List<Point> bs, Point point)
        {
            if (HasBead(point) && !bs.Contains(point))
            {
                bs.Add(point);
                BeadWheel.GetAllDir(point, (Point p) => { FindClip(bs, p); });
            }
        }

        /// <summary>
        /// Takes every bead whose point minus p, as Point's operator defines it, is at most 2. It
        /// unregisters them at once so later checks no longer see them, and drops them one frame
        /// later.
        /// </summary>
        public void RangeClear(Point p)
        {
            List<TeachBead> clears = new List<TeachBead>();
            foreach (KeyValuePair<string, TeachBead> kv in beads)
            {
                if (kv.Value.point - p <= 2)
                {
                    clears.Add(kv.Value);
                }
            }
            foreach (TeachBead c in clears)
            {
                RemoveBead(c.point);
            }
            StartCoroutine(DoRangeClear(clears));
        }

        IEnumerator DoRangeClear(List<TeachBead> clears)
        {
            // Waiting one frame lets the caller of RangeClear return before the drops and
            // OnClearEnd run.
            yield return 1;
            foreach (TeachBead c in clears)
            {
                c.DropOut();
            }
            TeachGameControl.Instance.OnClearEnd();
        }



        //震荡消除
        public void ShakeClear()
        {
            // Spawns the shake effect at the wheel, picks one type and clears every bead of it in
            // order of height. Types whose enum value comes after bubble_6 are preferred;
            // otherwise any type on the wheel may be chosen, which needs existTypes to be
            // non-empty.
            GameObject gameObject = PrefabManager.New("ShakeClearEffect");
            gameObject.transform.SetParent(TeachGameControl.Instance.transform, false);
            gameObject.transform.position = this.transform.position;

            BeadType type;
            List<BeadType> normalTypes = new List<BeadType>();
            foreach (BeadType bt in existTypes)
            {
                if (bt > BeadType.bubble_6)
                {
                    normalTypes.Add(bt);
                }
            }
            //判断可选类型
            if (normalTypes.Count > 0)
            {
                type = normalTypes[Random.Range(0, normalTypes.Count)];
            }
            else
            {
                type = existTypes[UnityEngine.Random.Range(0, existTypes.Count)];
            }

            // One bucket for each height from 0 to 10; a bead with a height outside that range
            // would index past the array.
            List<Point>[] clearqueue = new List<Point>[11];
            for (int i = 0; i < clearqueue.Length; i++)
            {
                clearqueue[i] = new List<Point>();
            }
            foreach (KeyValuePair<string, TeachBead> kv in beads)
            {
                if (kv.Value.trulyType == type)
                {
                    clearqueue[kv.Value.point.height].Add(kv.Value.point);
                }
            }

            StartCoroutine(DoShakeClear(clearqueue, type));
        }
        /// <summary>
        /// Handles one bucket every 0.08 s, empty ones included, so the sweep always takes 11 ×
        /// 0.08 = 0.88 s. Ice box types only lose their ice and stay on the wheel, while other
        /// types are removed and dropped. Afterwards the control's CheckState queues any loose
        /// groups and OnClearEnd drops them with any other queued work.
        /// </summary>
        IEnumerator DoShakeClear(List<Point>[] clearqueue, BeadType type)
        {
            if (type == BeadType.icebox || type == BeadType.icebox_spread)
            {
                for (int i = 0; i < clearqueue.Length; i++)
                {
                    foreach (Point p in clearqueue[i])
                    {
                        GetBead(p).BreakIce();
                    }
                    yield return new WaitForSeconds(0.08f);
                }
            }
            else
            {
                for (int i = 0; i < clearqueue.Length; i++)
                {
                    foreach (Point p in clearqueue[i])
                    {
                        RemoveAndDrop(p);
                    }
                    yield return new WaitForSeconds(0.08f);
                }
            }
            TeachGameControl.Instance.CheckState();
            TeachGameControl.Instance.OnClearEnd();

        }

        /// <summary>
        /// Drops beads that CheckChip has already unregistered, skipping null entries.
        /// </summary>
        public void ClearChip(List<List<TeachBead>> chips)
        {
            foreach (List<TeachBead> chip in chips)
            {
                foreach (TeachBead go in chip)
                {
                    if (go != null)
                    {
                        go.DropOut();
                    }
                }
            }
        }

        /// <summary>
        /// Ice spreads by one bead per call. Among beads marked spread that touch at least one
        /// normal-type neighbour, one is picked at random, and one of its normal-type neighbours
        /// becomes iced and spreading. next stops a source bead from being listed twice, and with
        /// no candidate nothing changes.
        /// </summary>
        public void FindNextSpread()
        {
            List<TeachBead> spreadBeads = new List<TeachBead>();

            foreach (KeyValuePair<string, TeachBead> kv in beads)
            {
                TeachBead bead = kv.Value;
                if (bead.spread)
                {
                    bool next = false;
                    BeadWheel.GetAllDir(bead.point, (Point p) =>
                    {
                        if (!next && beads.ContainsKey(p.key) && beads[p.key].isNormalType)
                        {
                            spreadBeads.Add(bead);
                            next = true;
                        }
                    });

                }
            }
            if (spreadBeads.Count > 0)
            {
                TeachBead bead = spreadBeads[UnityEngine.Random.Range(0, spreadBeads.Count)];
                List<TeachBead> options = new List<TeachBead>();

                BeadWheel.GetAllDir(bead.point, (Point p) =>
                {
                    if (beads.ContainsKey(p.key) && beads[p.key].isNormalType)
                    {
                        options.Add(beads[p.key]);
                    }
                });

                // options cannot be empty here, because the chosen bead was listed only because
                // such a neighbour exists.
                TeachBead op = options[Random.Range(0, options.Count)];
                //添加冰块
                op.ice = true;
                op.spread = true;
                op.Refresh();
            }
        }

        /// <summary>
        /// Breadth-first search from point through beads with the same beadType as the starting
        /// bead. Iced beads stop the search: they go into nearIce instead of the result, and their
        /// neighbours are not queued, while empty points are skipped. An empty start returns an
        /// empty list, and an iced start returns nothing and only lands in nearIce.
        /// </summary>
        public List<Point> FindSame(Point point)
        {
            nearIce.Clear();
            List<Point> points = new List<Point>();
            if (HasBead(point))
            {
                Queue<Point> tempNext = new Queue<Point>();
                List<Point> collider = new List<Point>();
                BeadType bt = beads[point.key].beadType;
                tempNext.Enqueue(point);
                while (tempNext.Count > 0)
                {
                    Point p = tempNext.Dequeue();
                    if (collider.IndexOf(p) < 0)
                    {
                        collider.Add(p);
                        if (beads.ContainsKey(p.key))
                        {
                            if (beads[p.key].ice)
                            {
                                nearIce.Add(p);
                            }
                            else
                            {
                                if (beads[p.key].beadType == bt)
                                {
                                    points.Add(p);
                                    BeadWheel.GetAllDir(p, (Point p0) => { tempNext.Enqueue(p0); });
                                }
                            }

                        }
                    }
                }
            }
            return points;
        }

        public void BreakNearIce()
        {
            foreach (Point p in nearIce)
            {
                GetBead(p).BreakIce();
            }
        }


        /// <summary>
        /// Pause after each pop step in DoPopClear, set again on every step.
        /// </summary>
        float cd = 0.01f;
        public void PopClear(List<TeachBead> bs)
        {
            StartCoroutine(DoPopClear(bs));
        }

        /// <summary>
        /// The pause shrinks as the chain goes on: i = 0 gives 0.16, clamped to 0.05; i = 1 gives
        /// 0.16 / 3.5 ≈ 0.046; i = 4 gives 0.16 × 4 / 23 ≈ 0.028; from i = 15 it falls below 0.01
        /// and clamps there. At that floor each step drops two extra beads, so long chains pop in
        /// threes with one sound per step, and OnClearEnd runs after the last bead.
        /// </summary>
        IEnumerator DoPopClear(List<TeachBead> bs)
        {
            for (int i = 0; i < bs.Count; i++)
            {
                bs[i].DropOut();
                cd = Mathf.Clamp(0.16f / ((i + 1.5f) * i + 1f) * Mathf.Max(1, i), 0.01f, 0.05f);
                // The exact comparison works because Clamp returns the minimum itself when the
                // value falls below it.
                if (cd == 0.01f)
                {
                    for (int g = 2; g > 0; g--)
                    {
                        i++;
                        if (i >= bs.Count)
                        {
                            break;
                        }
                        bs[i].DropOut();
                    }
                }
                SoundManager.Play("new/bubblepop.ogg", 1f);
                yield return new WaitForSeconds(cd);
            }
            TeachGameControl.Instance.OnClearEnd();
        }

        /// <summary>
        /// Removes and drops every bead with a height above 7 and leaves the lower heights in
        /// place.
        /// </summary>
        public void SpinClear()
        {
            List<Point> list = new List<Point>();
            foreach (TeachBead go in beads.Values)
            {
                if (go.point.height > 7)
                {
                    list.Add(go.point);
                }
            }
            foreach (Point p in list)
            {
                RemoveAndDrop(p);
            }
        }


    }
}
