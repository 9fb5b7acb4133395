/*
 * Converts between DateTime values and timestamps in seconds, and asks a web server for the
 * current timestamp. The local-day helpers build a midnight DateTime and pass it through
 * GetTimeStamp. GetTime turns a timestamp string back into a DateTime.
 */
using System;
using BubbleGo.MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BubbleGo {
    public class TimeUtil {

        /// <summary>
        /// 将DateTime时间格式转换为Timestamp时间戳格式(单位 s 秒)
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static int GetTimeStamp(DateTime dt) {
            // The epoch comes from the device time zone, as in GetTime, so a time
            // one day after that point gives 86400. Convert.ToInt32 rounds, and it throws
            // OverflowException beyond the int range.
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            return Convert.ToInt32((dt - dtStart).TotalSeconds);
        }

        /// <summary>
        /// 获取当前日期0点时间戳
        /// </summary>
        public static int GetCurrentDayZeroTimeStamp() {
            return GetTimeStamp(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0));
        }

        /// <summary>
        /// 获取时间戳所在日期0点时间戳
        /// </summary>
        public static int GetTimeStampLastDayZero(int timestamp) {
            // Goes through the string form into GetTime, then rebuilds that day's midnight and
            // converts it with GetTimeStamp's local-zone epoch.
            var time = GetTime(timestamp + "");
            return GetTimeStamp(new DateTime(time.Year, time.Month, time.Day, 0, 0, 0));
        }

        /// <summary>
        /// 将Timestamp时间戳格式转换为DateTime时间格式(单位 :s 秒)
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static DateTime GetTime(string timeStamp) {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Appending seven zeros multiplies seconds by 10^7, the number of ticks per second;
            // "86400" becomes 864000000000 ticks, which is one day. A non-numeric string throws
            // FormatException.
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }

        /// <summary>
        /// 将c# DateTime时间格式转换为Unix时间戳格式 
        /// </summary>
        /// <param name="time">时间</param>
        /// <returns>int</returns>
        public static int ConvertDateTimeInt(DateTime time) {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // The cast drops any fraction of a second.
            return (int)(time - startTime).TotalSeconds;
        }

        /// <summary>
        /// 获取web服务器时间戳 0时区
        /// </summary>
        /// <returns></returns>
        static string timeUrl = "http://console.belvinia.cn/game/time";
        /// <summary>
        /// The callback runs once the request finishes, with 0 when no response arrives or its text
        /// is not an integer. The request stops if context is disabled or destroyed.
        /// </summary>
        public static void GetWebTimeStamp(MonoBehaviour context, Action<int> callback = null) {
            context.StartCoroutine(HttpManager.RequestURL(timeUrl, (www) => {
                int time = 0;
                if (www != null) {
                    try {
                        time = int.Parse(www.text);
                    }
                    catch (Exception e) {
                        Debug.LogError(e);
                    }
                }

                if (callback != null) {
                    callback(time);
                }
            }));
        }
    }
}
