/*
 * Flies a star to BeadWheel.Instance.starContent. Each fixed step blends a fading launch velocity
 * with a pull that grows with distance and moves at most 0.4 units; within 58/WorldScale it
 * disables itself and runs the callback.
 */
using System;
using UnityEngine;
namespace BubbleGo {

public class ScoreStar : EXMonoBehaviour
{
    /// <summary>
    /// Eases toward 0.9 at a rate of 9 per second and sets how fast the launch vector shrinks
    /// toward a length of 0.05.
    /// </summary>
    float k = 2f;
    Vector2 shotDir;
    float centerSpeed;
    Action endToDo;
    public void Shot(Vector2 dir, Action todo = null)
    {
        shotDir = dir;
        enabled = true;
        // With a value of 3, each second of pull covers roughly three times the current distance
        // before the cap.
        centerSpeed = 3f;
        endToDo = todo;
    }

    public override void EXFixedUpdate()
    {
        base.EXFixedUpdate();

        k = Mathf.Lerp(k, 0.9f, 9f * Time.fixedDeltaTime);
        shotDir = Vector2.Lerp(shotDir, shotDir.normalized * 0.05f, k * Time.fixedDeltaTime);
        Vector2 centerDir = (Vector2)BeadWheel.Instance.starContent.position - (Vector2)transform.position;
        centerDir = centerDir * centerSpeed * Time.fixedDeltaTime + shotDir * Time.fixedDeltaTime;
        // The cap of 0.4 units keeps a large first step from overshooting the target.
        transform.position += (Vector3)centerDir.normalized * Mathf.Min(centerDir.magnitude, 0.4f);

        if (Vector2.Distance(transform.position, BeadWheel.Instance.starContent.position) < 58f / ViewRoot.WorldScale)
        {
            enabled = false;
            if (endToDo != null) endToDo();
        }
    }
}
}
