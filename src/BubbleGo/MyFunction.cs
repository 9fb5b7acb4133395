using System;
using System.Collections;
using UnityEngine;

namespace BubbleGo
{
    public static class MyFunction
    {
        public static float Distance(Vector3 a, Vector3 b)
        {
            return Vector3.Distance(a, b);
        }

        /// <summary>
        /// A coroutine that runs the action after the delay.
        /// </summary>
        public static IEnumerator DelayDo(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action();
        }
    }
}
