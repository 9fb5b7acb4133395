/*
 * Keeps the most recent log lines in one static buffer and draws them in an on-screen text box.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

namespace SixCornersProject
{
    public class LogMgr : MonoBehaviour
    {
        public static bool debug = true;
        private static StringBuilder logSb = new StringBuilder();
        private static int cnt = 0;
        public static void Log(string s)
        {
            if (!debug)
                return;
            cnt++;
            logSb.Append(s).Append("!").Append("\n");

            // On the twelfth line the oldest entry and its "!" and newline are removed, so at most
            // eleven lines stay.
            if (12 == cnt)
            {
                cnt--;
                string[] temp = logSb.ToString().Split('!');
                logSb.Remove(0, temp[0].Length + 2);
            }
        }

        void OnGUI()
        {
            GUI.TextField(new Rect(100, 10, 200, 200), logSb.ToString());
        }
    }
}
