/*
 * Static helpers for 2D angle and distance on the XY plane, delayed actions, epoch-second
 * timestamps and timing an action; they share no state.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BecueTogether
{
    public class MyFunction
    {
        public static float Angle180(Vector3 direction)
        {
            // z is dropped so only the XY direction counts; the Vector3 parameter is a struct
            // copy, so the caller's vector is unchanged.
            direction.z = 0;
            if (direction.y >= 0)
            {
                return Vector3.Angle(direction, Vector3.right);
            }
            else
            {
                // Vector3.Angle returns 0 to 180, so the sign comes from y: (0, -1) gives -90,
                // while (-1, 0) gives 180.
                return -Vector3.Angle(direction, Vector3.right);
            }
        }

        public static float Angle360(Vector3 direction)
        {
            direction.z = 0;
            if (direction.y >= 0)
            {
                return Vector3.Angle(direction, Vector3.right);
            }
            else
            {
                // Maps lower-half directions to the 180 to 360 range, e.g. (0, -1) gives 270.
                return 360 - Vector3.Angle(direction, Vector3.right);
            }
        }

        public static float Distance(Vector3 pos1, Vector3 pos2)
        {
            pos1.z = 0;
            pos2.z = 0;
            return (pos1 - pos2).magnitude;
        }

        /// <summary>
        /// Must be run with StartCoroutine; action runs after DelayTime seconds of scaled game
        /// time.
        /// </summary>
        public static IEnumerator DelayDo(System.Action action, float DelayTime)
        {
            yield return new WaitForSeconds(DelayTime);
            action();
        }

        public static int ConvertDateTimeInt(System.DateTime time)
        {
            // Converts the epoch from UTC to local clock time, so subtracting it from a local
            // DateTime gives seconds since the Unix epoch.
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            return (int)(time - startTime).TotalSeconds;
        }

        public static void PrintActionTime(Action action)
        {
            System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();
            action();
            stopwatch.Stop();

            // Logs the elapsed milliseconds; if action throws, nothing is logged.
            Debug.Log(stopwatch.Elapsed.TotalMilliseconds);
        }
    }
}
