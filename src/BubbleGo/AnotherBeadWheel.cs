/*
 * Keeps a dictionary of AnotherBead copies keyed by point key and parents each one under this
 * object at the position BeadWheel.Key2Pos gives for that key. Adding or removing a bead asks
 * AnotherCamera to draw, while RemoveBead and BreakIce ignore keys that are not present.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BubbleGo
{
    public class AnotherBeadWheel : EXMonoBehaviour
    {
        public static AnotherBeadWheel Instance;

        public Dictionary<string, AnotherBead> beads = new Dictionary<string, AnotherBead>();

        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public override void EXStart()
        {
            base.EXStart();
        }

        public void Reset()
        {
            // Destroys every copy before clearing, so no object outlives its dictionary entry.
            foreach (KeyValuePair<string, AnotherBead> bead in beads)
            {
                Object.Destroy(bead.Value.gameObject);
            }
            beads.Clear();
        }

        public AnotherBead AddBead(Point p, Bead bead)
        {
            AnotherBead anotherBead = AnotherBead.Create(bead);
            // worldPositionStays false keeps the prefab's local layout relative to the wheel.
            anotherBead.transform.SetParent(base.transform, worldPositionStays: false);
            anotherBead.point = p;
            anotherBead.transform.localPosition = BeadWheel.Key2Pos(anotherBead.point.key);
            // A duplicate key replaces the entry without destroying the earlier object.
            beads[anotherBead.point.key] = anotherBead;
            AnotherCamera.Instance.Draw();
            return anotherBead;
        }

        public AnotherBead AddBead(int x, int y, Bead bead)
        {
            return AddBead(new Point(x, y), bead);
        }

        public void RemoveBead(Point p)
        {
            if (beads.ContainsKey(p.key))
            {
                Object.Destroy(beads[p.key].gameObject);
                beads.Remove(p.key);
                AnotherCamera.Instance.Draw();
            }
        }

        public void BreakIce(Point p)
        {
            if (beads.ContainsKey(p.key))
            {
                beads[p.key].BreakIce();
            }
        }
    }
}
