/*
 * Spins the transform about Z with a velocity that decays: fixed steps advance a target rotation,
 * and frame updates ease the real rotation toward that target.
 */
using UnityEngine;
namespace BubbleGo {

public class RotateAnimation : EXMonoBehaviour
{
    /// <summary>
    /// Degrees per second about Z, set from outside; SelectLevelView sets it to -300.
    /// </summary>
    public float angularVelocity;
    /// <summary>
    /// Fraction of velocity lost per second, clamped to 0..1; with 0.5 the velocity halves each
    /// second, whatever the fixed step is.
    /// </summary>
    public float angularDrag;
    Quaternion targetRotation = Quaternion.identity;
    public override void EXStart()
    {
        base.EXStart();

        targetRotation = transform.rotation;
    }

    public override void EXUpdate()
    {
        base.EXUpdate();

        if (Mathf.Abs(angularVelocity) > 0)
        {
            // Moves 60% of the remaining way each frame, which smooths the fixed-step increments.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 0.6f);
        }
    }

    public override void EXFixedUpdate()
    {
        base.EXFixedUpdate();

        if (Mathf.Abs(angularVelocity) > 0.01f)
        {
            angularVelocity *= Mathf.Pow(Mathf.Clamp01(1f - angularDrag), Time.fixedDeltaTime);
            targetRotation *= Quaternion.Euler(new Vector3(0, 0, angularVelocity * Time.fixedDeltaTime));
        }
        else
        {
            // Below 0.01 the velocity snaps to zero, and that stops the easing in EXUpdate as
            // well.
            angularVelocity = 0;
        }
    }
}
}
