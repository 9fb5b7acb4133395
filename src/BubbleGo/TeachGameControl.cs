/*
 * Drives the tutorial scene: EXStart builds the wheel from the level layout or from RandomLoad,
 * loads the cannon, then plays one scripted demo chosen by the view's propType. OnBeadCollideWheel
 * handles each shot that hits the wheel, attaching, clearing or triggering special beads through
 * TeachBeadWheel and TeachCannon, and it ends with CheckState. Work that must wait for a clear
 * animation is queued on onClearEnd, which OnClearEnd runs once and then empties.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo
{
    public class TeachGameControl : EXMonoBehaviour
    {
        public const float ViewScale = 0.7f;
        /// <summary>
        /// 静态变量为游戏显示的唯一入口
        /// </summary>
        public static TeachGameControl Instance;
        public RectTransform flyPathContent;
        public LevelData selectLevel;
        public Transform touchPos;//获取位置坐标点
        /// <summary>
        /// Type and layer of the last colliding bead, stored before any checks; CheckState reads
        /// the layer to decide whether ice spreads.
        /// </summary>
        BeadType collideBeadType;
        int collideBeadLayer;
        public System.Action onClearEnd;
        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public override void EXStart()
        {
            base.EXStart();
            if (selectLevel.layout.Count > 0)
            {
                foreach (KeyValuePair<string, int> kv in selectLevel.layout)
                {
                    TeachBeadWheel.Instance.AddBead(new Point(kv.Key), (BeadType)kv.Value);
                }
            }
            else
            {
                TeachBeadWheel.Instance.RandomLoad(selectLevel.numLayers);
            }
            TeachCannon.Instance.Init(selectLevel);

            // The Spin, 刷新顺序 and 震荡消除 demos start their own coroutines; 暂无 and ADLaser play
            // nothing, and every other prop, Laser included, plays the aimed shot.
            switch (View<TeachGameView>.Current.propType)
            {
                case PropType.Spin:
                    StartCoroutine(DoSpinAnim());
                    break;
                case PropType.刷新顺序:
                    StartCoroutine(DoReloadAnim());
                    break;
                case PropType.震荡消除:
                    StartCoroutine(DoShakeAnim());
                    break;
                case PropType.暂无:
                    break;
                case PropType.ADLaser:
                    break;
                default:
                    StartCoroutine(DoShotAnim());
                    break;
            }
        }

        IEnumerator DoShakeAnim()
        {
            CheckState();
            yield return new WaitForSeconds(1.2f);
            TeachBeadWheel.Instance.ShakeClear();
        }
        /// <summary>
        /// Empties the cannon, loads bubble_3 and then bubble_2, and after 0.5 s fires the front
        /// one, bubble_3, in the shot demo.
        /// </summary>
        IEnumerator DoReloadAnim()
        {
            yield return new WaitForSeconds(0.9f);
            ReloadCannon();
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(DoShotAnim());
        }
        void ReloadCannon()
        {
            foreach (TeachBead go in TeachCannon.Instance.beads)
            {
                go.DropOut();
            }
            TeachCannon.Instance.beads.Clear();
            TeachCannon.Instance.Load(-1, BeadType.bubble_3);
            TeachCannon.Instance.Load(-1, BeadType.bubble_2);
        }
        IEnumerator DoSpinAnim()
        {
            yield return new WaitForSeconds(1f);
            DoSpin();
        }

        /// <summary>
        /// For 33 frames the aim tip follows touchPos, and then it is cleared with Vector2.zero.
        /// The shot fires only when the final direction points more than 10 units upward in local
        /// space.
        /// </summary>
        IEnumerator DoShotAnim()
        {
            yield return new WaitForSeconds(0.9f);

            bool laserMode = View<TeachGameView>.Current.propType == PropType.Laser;


            Vector2 dir = touchPos.transform.localPosition - TeachCannon.Instance.transform.localPosition;
            for (int i = 0; i < 33; i++)
            {
                dir = touchPos.transform.localPosition - TeachCannon.Instance.transform.localPosition;
                if (laserMode)
                {
                    TeachLaserTip.Instance.Set(dir);
                }
                else
                {
                    TeachArrowTip.Instance.Set(dir);
                }
                yield return 1;
            }
            if (laserMode)
            {
                TeachLaserTip.Instance.Set(Vector2.zero);
            }
            else
            {
                TeachArrowTip.Instance.Set(Vector2.zero);
            }
            if (dir.y > 10)
            {
                TeachCannon.Instance.Shot(dir);
            }
        }

        //使用加速炸弹
        public bool DoSpin()
        {
            // Timeline from the call: drag 0 and spin -1000 at once, SpinClear at 0.5 s, drag 0.5
            // at 1 s, and at 2 s the effect is removed and CheckState and OnClearEnd run. The
            // wheel scales to 1.3 over 0.4 s, holds for 0.6 s and returns over 0.9 s, 1.9 s in
            // all. It always returns true.
            SpinEffect spinEffect = SpinEffect.Create();
            spinEffect.transform.SetParent(this.transform, false);
            spinEffect.transform.localPosition = TeachBeadWheel.Instance.transform.localPosition;

            TeachBeadWheel.Instance.rotateAnimation.angularDrag = 0;
            TeachBeadWheel.Instance.rotateAnimation.angularVelocity = -1000f;
            Timer.DelayToDo(this, () =>
            {
                TeachBeadWheel.Instance.SpinClear();
            }, 0.5f);
            Timer.DelayToDo(this, () =>
            {
                TeachBeadWheel.Instance.rotateAnimation.angularDrag = 0.5f;
            }, 1f);
            Timer.DelayToDo(this, () =>
            {
                spinEffect.Remove();
                CheckState();
                OnClearEnd();
            }, 2f);
            DOTween.Sequence().Append(TeachBeadWheel.Instance.transform.DOScale(Vector3.one * 1.3f, 0.4f)).AppendInterval(0.6f).Append(TeachBeadWheel.Instance.transform.DOScale(Vector3.one, 0.9f));

            SoundManager.Play("spin2.wav", 1f);
            return true;
        }
        public void OnBeadCollideWheel(TeachBead collideBead, TeachBead wheelBead)
        {
            // Type and layer are stored before the early return, so even an ignored collision
            // changes what the next CheckState reads. The collision is ignored when the shot
            // bead's point is already on the wheel or the bead is disabled, and then neither
            // CheckState nor the sound runs.
            collideBeadLayer = collideBead.layer;
            collideBeadType = collideBead.beadType;
            if (TeachBeadWheel.Instance.HasBead(collideBead.point) || !collideBead.enable)
            {
                return;
            }
            // A rangeClear shot clears around its own position and a hit on a bomb clears around
            // the bomb; in both cases the shot bead drops instead of attaching.
            if (collideBead.beadType == BeadType.rangeClear)
            {
                TeachBeadWheel.Instance.RangeClear(TeachBeadWheel.Instance.Pos2Point(collideBead.transform.position));
                collideBead.DropOut();
                {
                    GameObject go = PrefabManager.New("RangeClearEffect");
                    go.transform.SetParent(this.transform, false);
                    go.transform.position = collideBead.transform.position;
                }
            }
            else if (wheelBead.beadType == BeadType.bomb)
            {
                TeachBeadWheel.Instance.RangeClear(TeachBeadWheel.Instance.Pos2Point(wheelBead.transform.position));
                collideBead.DropOut();
                {
                    GameObject go = PrefabManager.New("RangeClearEffect");
                    go.transform.SetParent(this.transform, false);
                    go.transform.position = wheelBead.transform.position;
                }
            }
            else
            {
                // After attaching, a match of 3 or more pops, and the cannon gets a bead of the
                // shot's type back at the end of its queue; without a match the bead settles in
                // through InstallIn.
                TeachBeadWheel.Instance.ShotAppend(collideBead);
                if (CheckClear(collideBead))
                {
                    TeachCannon.Instance.Load(-1, collideBeadType);
                    TeachCannon.Instance.CheckState();
                }
                else
                {
                    collideBead.InstallIn();
                }

                // Ice on the hit bead breaks whether or not anything cleared, and the skull effect
                // plays only for a hit bead without ice.
                if (wheelBead.ice)
                {
                    wheelBead.BreakIce();
                }
                else if (wheelBead.beadType == BeadType.skull)
                {
                    OnSkullCollider(wheelBead);
                }
                if (wheelBead.beadType == BeadType.zombie)
                {
                    // The zombie spreads to the shot bead once it sits in the tutorial wheel.
                    if (TeachBeadWheel.Instance.HasBead(collideBead.point))
                    {
                        OnZombieCollider(collideBead);
                    }
                }
            }

            CheckState();
            SoundManager.Play("thump2.wav", 1f);
        }
        /// <summary>
        /// Each handler runs once: the delegate is set to null right after the call, so the next
        /// clear starts with an empty queue, and a handler added during the call is dropped too.
        /// </summary>
        public void OnClearEnd()
        {
            if (onClearEnd != null)
            {
                onClearEnd();
                onClearEnd = null;
            }
        }


        /// <summary>
        /// Loose groups are unregistered now but drop only at the next OnClearEnd, after the
        /// running clear animation. Once the wheel's type lists are rebuilt, each cannon bead whose
        /// type is gone from the wheel, rangeClear aside, is dropped and replaced at the same index
        /// by a random type still on the wheel, so the loop index stays valid.
        /// </summary>
        public void CheckState()
        {
            List<List<TeachBead>> chips = TeachBeadWheel.Instance.CheckChip();
            if (chips.Count > 0)
            {
                onClearEnd += () =>
                {
                    TeachBeadWheel.Instance.ClearChip(chips);
                };
            }
            TeachBeadWheel.Instance.CheckState();
            if (TeachBeadWheel.Instance.existNormalTypes.Count > 0)
            {
                for (int i = 0; i < TeachCannon.Instance.beads.Count; i++)
                {
                    if (!TeachBeadWheel.Instance.existNormalTypes.Contains(TeachCannon.Instance.beads[i].beadType) && TeachCannon.Instance.beads[i].beadType != BeadType.rangeClear)
                    {

                        TeachCannon.Instance.beads[i].DropOut();
                        TeachCannon.Instance.Remove(i);
                        TeachCannon.Instance.Load(i, TeachBeadWheel.Instance.RandomExistNormalTypes);
                    }
                }
            }

            // Ice spreads only when the last colliding bead was on the Spread layer.
            if (collideBeadLayer == (int)DropLayer.Spread)
            {
                TeachBeadWheel.Instance.FindNextSpread();
            }
        }
        /// <summary>
        /// The skull effect grows to 8 times its size, turns 270 degrees in a random direction and
        /// fades, all over 4 s, and is destroyed at 4 s. Range(0, 2) gives 0 or 1, which maps to a
        /// direction of -1 or 1.
        /// </summary>
        public void OnSkullCollider(TeachBead b)
        {
            GameObject go = PrefabManager.New("SkullEffect");
            go.transform.SetParent(this.transform, false);
            go.transform.position = b.transform.position;
            go.transform.DOScale(Vector3.one * 8, 4);
            go.transform.DORotateQuaternion(Quaternion.Euler(0, 0, 270 * (Random.Range(0, 2) * 2 - 1)), 4);
            go.AddComponent<CanvasGroup>().DOFade(0, 4);
            Destroy(go, 4);
        }

        public void OnZombieCollider(TeachBead b)
        {
            b.beadType = BeadType.zombie;
            b.Refresh();
        }

        /// <summary>
        /// A match needs at least 3 beads of the shot's type joined without ice between them, so
        /// attaching to two touching beads of the same type clears all three. Matched beads are
        /// unregistered at once, ice next to the group breaks, and PopClear drops them over time;
        /// fewer than 3 leaves the wheel unchanged.
        /// </summary>
        public bool CheckClear(TeachBead go)
        {
            List<TeachBead> waitClear = TeachBeadWheel.Instance.Points2Beads(TeachBeadWheel.Instance.FindSame(go.point));
            if (waitClear.Count > 2)
            {
                foreach (TeachBead bead in waitClear)
                {
                    TeachBeadWheel.Instance.RemoveBead(bead.point);
                }
                TeachBeadWheel.Instance.BreakNearIce();
                TeachBeadWheel.Instance.PopClear(waitClear);

                return true;
            }
            return false;
        }
    }
}
