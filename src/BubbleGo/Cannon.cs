/*
 * Holds the queue of beads waiting to be fired, with beads[0] as the next shot. The queue is
 * filled from the level's starting list or topped up to the penalty limit. Each change runs
 * CheckState, which restarts a coroutine that tweens beads into a shrinking row and sets ready
 * only when the animation ends. Shot fires only while ready, and ChangeTop swaps the first two
 * beads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

namespace BubbleGo
{
    public class Cannon : EXMonoBehaviour
    {
        public List<Bead> beads = new List<Bead>();

        private int punishmentUpperLimit = 6;//惩罚球上限默认为6，实例方法中赋值，默认对待无需修改

        public bool isFull
        {
            // The same limit is the size FillDepot tops the queue up to.
            get { return beads.Count >= punishmentUpperLimit; }
        }

        /// <summary>
        /// Base spacing between queued beads, shrunk further for each slot along the row.
        /// </summary>
        private float posOffset = 44;

        public static Cannon Instance;
        public bool ready;

        private Coroutine posCoroutine; //协程数据
        private const float posAnimTime = 0.5f; //协程数据-时间（共参数）

        /// <summary>
        /// Beads created by GetBead that have not been laid out yet; CheckPosition starts them 300
        /// units below their slot and then clears the list.
        /// </summary>
        List<Bead> newBeads = new List<Bead>(); //List-新增球名单

        BeadType lastBeadType;

        /// <summary>
        /// Contents the awake.
        /// </summary>
        public override void EXAwake()
        {

            base.EXAwake();

            Instance = this;
        }

        /// <summary>
        /// Contents the start.
        /// </summary>
        public override void EXStart()
        {
            base.EXStart();
        }

        /// <summary>
        /// Init the specified ld.
        /// </summary>
        /// <param name="ld">Ld.</param>
        public void Init(LevelData ld)
        {
            punishmentUpperLimit = ld.punishmentUpperLimit;
            // Each Load restarts the layout coroutine; the final CheckState leaves only the last
            // one running.
            if (ld.startingNewBubbles.Count > 0)
            {
                foreach (var bead in ld.startingNewBubbles)
                {
                    Load(-1, (BeadType)bead);
                }
            }
            else
            {
                FillDepot();
            }
            CheckState();
        }

        public void Shot(Vector2 dir)
        {
            // Clearing ready at once blocks a second shot until the new layout finishes. With an
            // empty queue ready stays false, so beads[0] is never read.
            if (!ready) return;
            ready = false;
            GameControl.Instance.isShot = true;
            var bead = beads[0];
            beads.RemoveAt(0);
            bead.transform.SetParent(GameControl.Instance.transform);
            // The direction is normalized and scaled to a launch speed of 9.
            bead.Shot(dir.normalized * 9);
            bead.CheckEffectImage(false);
            if (GameControl.Instance.laserMode)
                SoundManager.Play("laser_shoot.wav");
            else
                SoundManager.Play("shoot.wav");
            CheckState();
            LORMEMEX.Use("GK_FS", 0, 1);
        }

        public void Remove(Bead b)
        {
            beads.Remove(b);
        }

        public void Remove(int pos)
        {
            beads.RemoveAt(pos);
        }

        public void Load(int pos, BeadType bt)
        {
            if (pos < 0)
            {
                beads.Add(GetBead(bt));
            }
            else
            {
                beads.Insert(pos, GetBead(bt));
            }
            CheckState();
        }

        public void FillDepot()
        {
            // Adds beads until the count reaches punishmentUpperLimit; nothing is added if it is
            // already at or above the limit.
            for (int i = punishmentUpperLimit - beads.Count; i > 0; --i)
            {
                beads.Add(GetBead());
            }
            CheckState();
        }

        /// <summary>
        /// 检查炮台状态
        /// </summary>
        public void CheckState()
        {
            if (GameControl.Instance.gameOver) return;
            if (beads.Count > 0)
            {
                // Running tweens and any earlier layout coroutine are stopped so only the latest
                // order is animated.
                ready = false;

                if (posCoroutine != null)
                    StopCoroutine(posCoroutine);

                StopMove();
                //协程
                posCoroutine = StartCoroutine(CheckPosition());
            }
            CheckTopEffect();
        }

        /// <summary>
        /// 检查坐标
        /// </summary>
        /// <returns>The position.</returns>
        private IEnumerator CheckPosition()
        {
            Vector3[] pos = new Vector3[beads.Count];
            if (beads.Count > 1)
            {
                for (int i = 0; i < beads.Count; ++i)
                {
                    // Spacing shrinks along the row. With 6 or fewer beads the divisor is 5: slot
                    // 1 sits 44 × 0.935 ≈ 41.1 left, slot 2 about 76.6, and slot 5 220 × 0.675 =
                    // 148.5.
                    pos[i] = Vector3.left * i * posOffset * (1 - 0.325f / (Mathf.Max(6, beads.Count) - 1) * i);
                }
            }
            else
            {
                pos[0] = Vector3.zero;
            }

            foreach (var bead in newBeads)
            {
                if (beads.Contains(bead))
                    bead.transform.localPosition = pos[beads.IndexOf(bead)] + Vector3.down * 300;
            }
            newBeads.Clear();

            //移动和变大
            if (beads.Count > 1)
            {
                for (int i = 0; i < beads.Count; ++i)
                {
                    // Scale falls linearly per slot: with the divisor 5, slot 5 is 1 - 0.65 =
                    // 0.35. Longer queues use a larger divisor, so they shrink more gradually.
                    beads[i].transform.DOScale(Vector3.one * (1 - 0.65f / (Mathf.Max(6, beads.Count) - 1) * i), posAnimTime);
                    beads[i].transform.DOLocalMove(pos[i], posAnimTime);
                }
            }
            else
            {
                beads[0].transform.DOScale(Vector3.one, posAnimTime);
                beads[0].transform.DOLocalMove(pos[0], posAnimTime);
            }


            yield return new WaitForSeconds(posAnimTime);

            // Only reached if CheckState did not restart the coroutine during the 0.5 seconds.
            ready = true;
        }

        #region Bead
        public Bead GetBead(BeadType bt = BeadType.None)
        {
            // When the wheel lists no normal types, an unspecified type falls back to the last
            // type this cannon created.
            if (bt == BeadType.None && BeadWheel.Instance.existNormalTypes.Count <= 0)
            {
                bt = lastBeadType;
            }
            var bead = Bead.Create(bt);
            bead.transform.SetParent(transform, false);
            bead.transform.localPosition = Vector3.down * 300;
            newBeads.Add(bead);
            // Records the created bead's actual type, so a random pick is what the fallback
            // reuses.
            lastBeadType = bead.beadType;
            bead.isBeadGround = true;
            return bead;
        }
        #endregion

        public void StopMove()
        {
            foreach (var bead in beads)
                bead.transform.DOKill();
        }

        public bool ChangeTop()
        {
            if (GameControl.Instance.gameOver) return false;
            // Needs at least two beads; the first two swap places and the layout is rerun.
            if (beads.Count > 1)
            {
                var bead = beads[1];
                beads.RemoveAt(1);
                beads.Insert(0, bead);
                CheckState();
                return true;
            }
            return false;
        }

        #region Bead特效
        /// <summary>
        /// 检查顶部特殊球
        /// </summary>
        private void CheckTopEffect()
        {
            for (int i = 0; i < beads.Count; i++)
            {
                // Only the head of the queue shows the effect image, and only for rangeClear
                // beads; the effect is switched off on every other bead.
                if (i == 0 && beads[i].beadType == BeadType.rangeClear)
                    beads[i].CheckEffectImage(true);
                else
                    beads[i].CheckEffectImage(false);
            }
        }
        #endregion

    }
}
