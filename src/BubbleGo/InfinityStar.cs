/*
 * Shows the endless-level star count and, once DoMove is called, drifts toward the bead wheel.
 * SetNum and DoMove toggle enabled to stop and start that movement.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo
{
    /// <summary>
    /// 无尽关卡星星
    /// </summary>
    public class InfinityStar : EXMonoBehaviour
    {
        /// <summary>
        /// 设置数量的文本
        /// </summary>
        public Text starNumText;
        /// <summary>
        /// 移动前关联的特效
        /// </summary>
        public ParticleSystem Ps;


        /// <summary>
        /// 设置数量
        /// </summary>
        /// <param name="num"></param>
        public void SetNum(int num)
        {
            enabled = false;
            // A negative num leaves the text blank.
            if (num < 0)
            {
                starNumText.text = "";
                return;
            }
            starNumText.text = "" + num;
        }
        /// <summary>
        /// 让特效、星星移动
        /// </summary>
        public void DoMove()
        {
            enabled = true;
            Ps.Play();
        }

        public override void EXFixedUpdate()
        {
            base.EXFixedUpdate();
            // Each fixed step covers 8% of the remaining distance, so after 10 steps about 43% of
            // the gap remains. Scale follows the wheel at 0.4, the same size SetInfinityStar grows
            // the star to.
            transform.position = Vector2.Lerp(transform.position, BeadWheel.Instance.transform.position, 0.08f);
            transform.localScale = BeadWheel.Instance.transform.localScale * 0.4f;
        }
    }
}
