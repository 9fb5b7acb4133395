/*
 * Keeps this object active only briefly after each Draw call, then switches it off.
 */
using UnityEngine;

namespace BubbleGo
{
    public class AnotherCamera : EXMonoBehaviour
    {
        public static AnotherCamera Instance;

        private int updateCount;

        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public override void EXUpdate()
        {
            base.EXUpdate();
            if (updateCount > 0)
            {
                updateCount--;
            }
            else
            {
                base.gameObject.SetActive(value: false);
            }
        }

        /// <summary>
        /// Draw sets the count to 1, so the next EXUpdate drops it to 0 and the one after that
        /// deactivates the object.
        /// </summary>
        public void Draw()
        {
            base.gameObject.SetActive(value: true);
            updateCount = 1;
        }
    }
}
