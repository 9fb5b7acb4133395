/*
 * Static helpers for flat (XY-plane) maths and small utilities: the angle of a vector from +X with
 * z dropped, distance ignoring z, an action delayed by a coroutine, seconds since a local-time
 * 1970 epoch, and a timer that logs how long an action takes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SpinJump
{
    public class MyFunction
    {
        //3D向量暗转二维向量的角度
        public static float Angle180(Vector3 direction)
        {
            // With z zeroed, the angle is signed by y: (0, -1, 5) gives -90 here, in the range
            // (-180, 180], while Angle360 gives 270, in [0, 360).
            direction.z = 0;
            Vector3.Angle(direction, Vector3.right);
            if (direction.y >= 0)
            {
                return Vector3.Angle(direction, Vector3.right);
            }
            else
            {
                return Vector3.Angle(direction, Vector3.right) * -1;
            }

        }



        //3D向量暗转二维向量的角度
        public static float Angle360(Vector3 direction)
        {
            direction.z = 0;
            Vector3.Angle(direction, Vector3.right);
            if (direction.y >= 0)
            {
                return Vector3.Angle(direction, Vector3.right);
            }
            else
            {
                return 360 - Vector3.Angle(direction, Vector3.right);
            }

        }

        //求3D向量在二维下的距离
        public static float Distance(Vector3 pos1, Vector3 pos2)
        {
            pos1.z = 0;
            pos2.z = 0;
            // Only x and y count: (0, 0, 5) to (3, 4, -2) is 5.
            return (pos1 - pos2).magnitude;
        }

        /// <summary>
        /// Must be passed to StartCoroutine, and waits in scaled time, so a timeScale of 0 holds
        /// the action back.
        /// </summary>
        public static IEnumerator DelayDo(System.Action action, float DelayTime)
        {
            yield return new WaitForSeconds(DelayTime);
            action();
        }


        public static int ConvertDateTimeInt(System.DateTime time)
        {
            // The epoch is converted through the current time zone, so the caller should pass a
            // local time to get seconds since 1970, truncated to int.
            System.DateTime oldTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            return (int)(time - oldTime).TotalSeconds;
        }

        //测试函数执行时间
        public static void PrintActionTime(System.Action action)
        {
            System.Diagnostics.Stopwatch s = new System.Diagnostics.Stopwatch();
            s.Start();
            action();
            s.Stop();
            Debug.Log(s.Elapsed.TotalMilliseconds);
        }
    }
}
