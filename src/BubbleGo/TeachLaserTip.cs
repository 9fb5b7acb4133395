/*
 * Draws an aiming guide for the tutorial cannon as a chain of reflected laser segments. For each
 * laser part, Set traces the shot from the cannon: three parallel rays (the centre and one ball
 * radius to either side) find the nearest wall on layer 29, the hit point is pulled back, and the
 * direction is reflected. Set then finds the first segment whose rays hit layer 8 and ends the
 * chain's total length there. Each frame, EXLateUpdate moves currentLength toward that total and
 * lays out the parts so the visible laser is exactly that long.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


namespace BubbleGo
{
    public class TeachLaserTip : EXMonoBehaviour
    {
        public static TeachLaserTip Instance;

        const float laserWidth = 24;
        /// <summary>
        /// The list runs in reverse: the last element is the segment leaving the cannon and index 0
        /// is the farthest one. Index 0 is also reused in EXLateUpdate as the partially drawn tip.
        /// </summary>
        public List<LaserPart> laserParts = new List<LaserPart>();
        public CanvasGroup canvasGroup;
        public float maxLength;
        public float currentLength;

        Vector2 Dir = Vector2.zero;
        List<float> lengths = new List<float>();
        List<Vector2> points = new List<Vector2>();
        List<Vector2> dirs = new List<Vector2>();
        Tween cgTween;

        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public override void EXStart()
        {
            base.EXStart();

            transform.localPosition = TeachCannon.Instance.transform.localPosition;
        }

        public void Set(Vector2 dir)
        {
            // Tracing uses a ball radius of 70% of Bead.ShotRadius.
            float shotRadius = Bead.ShotRadius * 0.7f;
            Dir = dir;
            transform.localPosition = TeachCannon.Instance.transform.localPosition;
            // Only directions that point up by more than 10 units draw a guide; anything else,
            // including zero, goes to the fade-out branch.
            if (dir != Vector2.zero && Dir.y > 10)
            {
                // Aiming again cancels a running fade-out and restores full opacity.
                if (cgTween != null)
                {
                    cgTween.Kill();
                    cgTween = null;
                }
                canvasGroup.alpha = 1;
                lengths.Clear();

                points.Clear();
                dirs.Clear();
                Vector2 startPoint = transform.position;
                for (int i = 0; i < laserParts.Count; i++)
                {
                    points.Add(startPoint);
                    dirs.Add(dir);
                    // Each offset is one traced radius perpendicular to dir, converted from UI to
                    // world units by dividing by ViewRoot.WorldScale.
                    Vector2 leftOffset = Quaternion.Euler(0, 0, 90) * dir.normalized * shotRadius / ViewRoot.WorldScale;
                    Vector2 rightOffset = Quaternion.Euler(0, 0, -90) * dir.normalized * shotRadius / ViewRoot.WorldScale;
                    Vector2 tempVec = Vector2.zero;
                    Vector2 leftPoint = startPoint + leftOffset;
                    Vector2 rightPoint = startPoint + rightOffset;
                    RaycastHit2D centerHit = Physics2D.Raycast(startPoint, dir, 100, 1 << 29);
                    RaycastHit2D leftHit = Physics2D.Raycast(startPoint + leftOffset, dir + leftOffset, 100, 1 << 29);
                    RaycastHit2D rightHit = Physics2D.Raycast(startPoint + rightOffset, dir + rightOffset, 100, 1 << 29);

                    bool hasHit = false;
                    float disMin = 999;
                    float disLeft = 999;
                    float disRight = 999;
                    if (centerHit) { hasHit = true; disMin = Vector2.Distance(centerHit.point, startPoint); }
                    if (leftHit) { hasHit = true; disLeft = Vector2.Distance(leftHit.point, leftPoint); }
                    if (rightHit) { hasHit = true; disRight = Vector2.Distance(rightHit.point, rightPoint); }
                    // When a side ray hits nearer than both the centre ray and the other side ray,
                    // its hit point is shifted back across the path by the opposite offset, so the
                    // recorded point lies on the centre line.
                    if (disLeft < disMin && disLeft < disRight)
                    {
                        centerHit = leftHit;
                        tempVec = rightOffset;
                    }
                    else if (disRight < disMin && disRight < disLeft)
                    {
                        centerHit = rightHit;
                        tempVec = leftOffset;
                    }

                    // With no wall ahead the trace stops; points and dirs already hold this start,
                    // so they can end up one entry longer than lengths.
                    if (!hasHit)
                    {
                        break;
                    }


                    Vector2 lastPoint = startPoint;

                    startPoint = centerHit.point + tempVec;
                    Vector2 normal = C2N(centerHit.collider);
                    float a = Vector2.Angle(dir, normal);

                    float cos = Mathf.Cos(a * Mathf.Deg2Rad);
                    float tan = Mathf.Tan(a * Mathf.Deg2Rad);
                    // With a as the angle between dir and the wall normal, the hit point is pulled
                    // back along dir by r/cos(a) - r*tan(a), divided by WorldScale. At a = 0 the
                    // pullback is exactly r.
                    startPoint = startPoint - dir.normalized * (shotRadius / cos - shotRadius * tan) / ViewRoot.WorldScale;
                    // C2N derives the wall normal from the collider's name; for an unrecognised
                    // name the normal is zero and Reflect leaves dir unchanged.
                    dir = Vector2.Reflect(dir, normal);
                    // Lengths are stored in UI units, meaning the world distance multiplied by
                    // WorldScale.
                    lengths.Add(Vector2.Distance(startPoint, lastPoint) * ViewRoot.WorldScale);
                }

                for (int i = 0; i < lengths.Count; i++)
                {
                    // Segments are assigned in reverse: laserParts[i] takes segment Count-1-i, so
                    // the last part starts at the cannon. Stored lengths are divided by 0.7.
                    laserParts[i].maxLength = lengths[laserParts.Count - 1 - i] / 0.7f;
                    laserParts[i].transform.position = points[laserParts.Count - 1 - i];
                    // The rotation is the signed angle of the segment direction measured from +x;
                    // straight up, (0,1), gives 90 degrees.
                    float height = VectorAngle(dirs[laserParts.Count - 1 - i], Vector3.right);
                    laserParts[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, height));

                }

                //RayTestPart0
                int tempCount = 4;
                // Second pass: from each segment start, in order from the cannon, cast the same
                // three rays against layer 8 and stop at the first segment that gets a hit.
                bool hasPart0 = false;
                for (int i = 0; i < laserParts.Count; i++)
                {
                    startPoint = points[i];
                    dir = dirs[i];
                    Vector2 leftOffset = Quaternion.Euler(0, 0, 90) * dir.normalized * shotRadius / ViewRoot.WorldScale;
                    Vector2 rightOffset = Quaternion.Euler(0, 0, -90) * dir.normalized * shotRadius / ViewRoot.WorldScale;
                    Vector2 tempVec = Vector2.zero;
                    Vector2 leftPoint = startPoint + leftOffset;
                    Vector2 rightPoint = startPoint + rightOffset;
                    RaycastHit2D centerHit = Physics2D.Raycast(startPoint, dir, 100, 1 << 8);
                    RaycastHit2D leftHit = Physics2D.Raycast(startPoint + leftOffset, dir + leftOffset, 100, 1 << 8);
                    RaycastHit2D rightHit = Physics2D.Raycast(startPoint + rightOffset, dir + rightOffset, 100, 1 << 8);
                    bool hasHit = false;
                    float disMin = 999;
                    float disLeft = 999;
                    float disRight = 999;
                    float hasHitDis = 0;
                    if (centerHit) { hasHit = true; disMin = Vector2.Distance(centerHit.point, startPoint); }
                    if (leftHit) { hasHit = true; disLeft = Vector2.Distance(leftHit.point, leftPoint); }
                    if (rightHit) { hasHit = true; disRight = Vector2.Distance(rightHit.point, rightPoint); }
                    if (disLeft < disMin && disLeft < disRight)
                    {
                        centerHit = leftHit;
                        hasHitDis = disLeft;
                    }
                    else if (disRight < disMin && disRight < disLeft)
                    {
                        centerHit = rightHit;
                        hasHitDis = disRight;
                    }
                    else
                    {
                        hasHitDis = disMin;
                    }



                    if (hasHit)
                    {
                        // laserParts[0] becomes the tip, with its length set to the distance to
                        // that hit. tempCount records how many segments the chain uses: a hit in
                        // segment i gives i+1.
                        laserParts[0].maxLength = hasHitDis * ViewRoot.WorldScale / 0.7f;
                        tempCount = i + 1;
                        hasPart0 = true;
                        break;

                    }

                }
                if (!hasPart0)
                {
                    // Without any layer-8 hit, the tip segment is capped at half the game width.
                    laserParts[0].maxLength = Mathf.Min(ViewRoot.GameResolution.x / 2, laserParts[0].maxLength);
                }


                // Total length is the full lengths of the segments before the hit one, plus the
                // tip length, minus 1.5 traced radii. For example, with 4 parts and a hit in the
                // second segment (tempCount 2), the total is laserParts[3].maxLength +
                // laserParts[0].maxLength - 1.5r.
                maxLength = 0;
                for (int i = 1; i < tempCount; i++)
                {
                    maxLength += laserParts[laserParts.Count - tempCount + i].maxLength;
                }
                maxLength += laserParts[0].maxLength - shotRadius * 1.5f;
            }
            else
            {
                // The null check makes the fade start only once instead of restarting on every
                // call; currentLength is reset so the next aim grows from zero.
                if (cgTween == null)
                {
                    currentLength = 0;
                    cgTween = canvasGroup.DOFade(0, 0.9f);
                }
            }
        }

        public override void EXLateUpdate()
        {
            base.EXLateUpdate();
            if (Dir != Vector2.zero)
            {
                // currentLength moves toward maxLength by at most 7.5% of the game width per frame
                // and never overshoots it.
                if (currentLength > maxLength)
                {
                    currentLength = Mathf.Max(currentLength - ViewRoot.GameResolution.x * 0.075f, maxLength);
                }
                else if (currentLength < maxLength)
                {
                    currentLength = Mathf.Min(currentLength + ViewRoot.GameResolution.x * 0.075f, maxLength);
                }
                float tempCurrentLength = currentLength;
                int tempCount = 0;//前端模糊次数
                // Walks the segments from the cannon outward, subtracting each full length, until
                // currentLength ends inside one. tempCount is then the number of segments reached,
                // and tempCurrentLength holds minus the unfilled part of the last one.
                for (int i = 0; i < laserParts.Count; i++)
                {

                    tempCount++;
                    float tempMaxLength = laserParts[laserParts.Count - 1 - i].maxLength;
                    if (tempCurrentLength < tempMaxLength)
                    {
                        tempCurrentLength = tempCurrentLength - tempMaxLength;
                        break;
                    }
                    tempCurrentLength = tempCurrentLength - tempMaxLength;
                }

                if (tempCount > 0)
                {
                    // Parts beyond the reached segment are hidden and fully passed parts are shown
                    // at full length; the reached segment itself is drawn by laserParts[0].
                    for (int i = 1; i < laserParts.Count - tempCount + 1; i++)
                    {
                        laserParts[i].partCG.alpha = 0;
                    }
                    for (int i = laserParts.Count - tempCount + 1; i < laserParts.Count; i++)
                    {
                        laserParts[i].partCG.alpha = 1; laserParts[i].partImage.sizeDelta = new Vector2(laserParts[i].maxLength, laserWidth);
                    }

                    // Example: 4 parts, first segment 300, second segment 200, currentLength 400.
                    // This gives tempCount 2 and tempCurrentLength -100, so part 3 shows 300,
                    // parts 1 and 2 are hidden, and part 0 sits on part 2 with width 200 - 100 =
                    // 100.
                    int futThree = laserParts.Count - tempCount;

                    laserParts[0].transform.position = laserParts[futThree].transform.position;
                    laserParts[0].transform.rotation = laserParts[futThree].transform.rotation;
                    laserParts[0].partImage.sizeDelta = new Vector2(laserParts[futThree].maxLength + tempCurrentLength, laserWidth);
                }
            }
        }

        /// <summary>
        /// Maps a wall collider to an axis normal by its GameObject name (top, bottom, left,
        /// right); a null collider or any other name yields Vector2.zero.
        /// </summary>
        Vector2 C2N(Collider2D c2d)
        {
            Vector2 normal = Vector2.zero;
            if (c2d != null)
            {
                switch (c2d.gameObject.name)
                {
                    case "top":
                        normal = Vector2.up;
                        break;
                    case "bottom":
                        normal = Vector2.down;
                        break;
                    case "left":
                        normal = Vector2.left;
                        break;
                    case "right":
                        normal = Vector2.right;
                        break;
                }
            }
            return normal;
        }

        /// <summary>
        /// Returns the signed angle in degrees from `from` to `to`, negated when the z of their
        /// cross product is positive; if either argument equals Vector2.one, it returns 0 straight
        /// away.
        /// </summary>
        private float VectorAngle(Vector2 from, Vector2 to)
        {
            if (from == Vector2.one || to == Vector2.one)
            {
                return 0;
            }

            float angle = Vector2.Angle(from, to);
            Vector3 cross = Vector3.Cross(from, to);

            if (cross.z > 0)
            {
                angle = -angle;
            }

            return angle;
        }
    }
}
