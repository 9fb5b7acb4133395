/*
 * Holds the tutorial cannon's queue of beads, with beads[0] as the next shot. A load goes through
 * GetBead, which spawns a bead below the cannon and marks it new, and then through CheckState.
 * CheckState stops running tweens and lays the queue out again, each bead sliding left and
 * shrinking by its index, with new beads starting 300 units under their slot. Shot hands the front
 * bead to TeachGameControl and lays out the rest.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace BubbleGo
{
    public class TeachCannon : EXMonoBehaviour
    {
        public static TeachCannon Instance;
        public List<TeachBead> beads = new List<TeachBead>();
        /// <summary>
        /// Size that FillDepot fills up to and isFull compares against; Init replaces it with the
        /// level's value.
        /// </summary>
        int punishmentUpperLimit = 6;
        float posOffset = 44f;
        List<TeachBead> newBeads = new List<TeachBead>();
        Coroutine posCoroutine;
        const float posAnimTime = 0.5f;
        BeadType lastBeadType;
        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public bool isFull
        {
            get { return beads.Count >= punishmentUpperLimit; }
        }
        public void Init(LevelData ld)
        {
            punishmentUpperLimit = ld.punishmentUpperLimit;
            if (ld.startingNewBubbles.Count > 0)
            {
                foreach (int i in ld.startingNewBubbles)
                {
                    Load(-1, (BeadType)i);
                }
            }
            else
            {
                FillDepot();
            }
            CheckState();
        }
        /// <summary>
        /// Adds random types with enum values 1 to 6 until the queue reaches the limit; a queue
        /// already at or past the limit gets none.
        /// </summary>
        public void FillDepot()
        {
            for (int i = punishmentUpperLimit - beads.Count; i > 0; i--)
            {
                beads.Add(GetBead((BeadType)(1 + Random.Range(0, 6))));
            }
            CheckState();
        }
        //设置位置更新
        public void CheckState()
        {
            if (beads.Count > 0)
            {
                if (posCoroutine != null)
                    StopCoroutine(posCoroutine);
                StopMove();
                posCoroutine = StartCoroutine(CheckPosition());
            }

            CheckTopEffect();

        }

        /// <summary>
        /// Slot i sits i × 44 units to the left, shortened by the factor 1 - 0.325 i / (max(6, n) -
        /// 1), and is scaled by 1 - 0.65 i / (max(6, n) - 1). With 6 beads, slot 1 is 41.1 units
        /// left at scale 0.87, and slot 5 is 148.5 left at scale 0.35. The tweens run by
        /// themselves; the coroutine only waits out their 0.5 s.
        /// </summary>
        IEnumerator CheckPosition()
        {
            Vector3[] offsetX = new Vector3[beads.Count];

            if (beads.Count > 1)
            {
                for (int i = 0; i < beads.Count; i++)
                {
                    offsetX[i] = Vector3.left * i * posOffset * (1 - 0.325f / (Mathf.Max(6, beads.Count) - 1) * i);
                }
            }
            else
            {
                offsetX[0] = Vector3.zero;
            }

            // Beads created since the last layout jump to 300 units below their own slot so they
            // rise into place, and then the list is emptied.
            foreach (TeachBead b in newBeads)
            {
                if (beads.Contains(b))
                {
                    b.transform.localPosition = offsetX[beads.IndexOf(b)] + Vector3.down * 300;
                }
            }
            newBeads.Clear();
            if (beads.Count > 1)
            {
                for (int i = 0; i < beads.Count; i++)
                {
                    beads[i].transform.DOScale(Vector3.one * (1 - 0.65f / (Mathf.Max(6, beads.Count) - 1) * i), posAnimTime);
                    beads[i].transform.DOLocalMove(offsetX[i], posAnimTime);
                }
            }
            else
            {
                beads[0].transform.DOScale(Vector3.one, posAnimTime);
                beads[0].transform.DOLocalMove(offsetX[0], posAnimTime);
            }
            yield return new WaitForSeconds(posAnimTime);
        }

        /// <summary>
        /// DOKill(false) stops tweens where they are without completing them, so the next layout
        /// starts from the current positions.
        /// </summary>
        public void StopMove()
        {
            foreach (TeachBead b in beads)
            {
                b.transform.DOKill(false);
            }
        }

        /// <summary>
        /// BeadType.None repeats the last type created. The bead is parked below the cannon and
        /// listed in newBeads for the next layout, but it is not added to beads; callers do that.
        /// </summary>
        public TeachBead GetBead(BeadType bt)
        {
            if (bt == BeadType.None)
            {
                bt = lastBeadType;
            }

            TeachBead go = TeachBead.Create(bt);
            go.transform.SetParent(this.transform, false);
            go.transform.localPosition = Vector3.down * 300;
            newBeads.Add(go);
            lastBeadType = go.beadType;
            go.isBeadGround = true;
            return go;

        }

        /// <summary>
        /// Only the front bead can show the effect image, and only when it is a rangeClear bead.
        /// </summary>
        void CheckTopEffect()
        {

            for (int i = 0; i < beads.Count; i++)
            {
                if (i == 0 && (beads[i].beadType == BeadType.rangeClear))
                {
                    beads[i].CheckEffectImage(true);
                    continue;
                }
                beads[i].CheckEffectImage(false);
            }
        }

        /// <summary>
        /// A negative pos appends; otherwise the bead is inserted so it ends up at index pos.
        /// </summary>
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
        /// <summary>
        /// Only takes the bead out of the queue; it is not destroyed and the queue is not laid out
        /// again.
        /// </summary>
        public void Remove(int pos)
        {
            beads.RemoveAt(pos);
        }

        /// <summary>
        /// Needs a non-empty queue. The bead moves under TeachGameControl, keeping its world
        /// position, and is launched with dir scaled to length 9 × 0.7 = 6.3.
        /// </summary>
        public void Shot(Vector2 dir)
        {
            TeachBead go = beads[0];
            beads.RemoveAt(0);
            go.transform.SetParent(TeachGameControl.Instance.transform);
            go.Shot(dir.normalized * 9 * 0.7f);
            go.CheckEffectImage(false);
            CheckState();
        }

    }
}
