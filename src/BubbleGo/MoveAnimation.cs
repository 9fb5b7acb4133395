/*
 * Moves its object each fixed step by a velocity that decays with drag, and destroys the object
 * once its lifetime runs out.
 */
using UnityEngine;
namespace BubbleGo
{
    public class MoveAnimation : EXMonoBehaviour
    {
        //移动速度
        public Vector2 moveVelocity;

        //减速度
        public float moveDrag;

        //生存时间
        public float lifeTime;

        public override void EXFixedUpdate()
        {
            base.EXFixedUpdate();
            //速度衰减
            if (moveVelocity.magnitude > 0.1f)
            {
                // Velocity shrinks by the factor 1 - moveDrag × fixedDeltaTime per step, so drag 2
                // at 0.02 s gives 0.96. Below a magnitude of 0.1 it snaps to zero and movement
                // stops.
                moveVelocity *= 1 - moveDrag * Time.fixedDeltaTime;
                transform.localPosition += (Vector3)(moveVelocity * Time.fixedDeltaTime);
            }
            else
            {
                moveVelocity = Vector2.zero;
            }

            //生存时间
            lifeTime -= Time.fixedDeltaTime;
            // Lifetime is counted in seconds of fixed time; the object is destroyed on the first
            // step where it falls below zero.
            if (lifeTime < 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
