/*
 * Static helpers: int-to-bool and fallback parsing extensions, a weighted random index, and Base64
 * and JSON conversion built on BubbleGo.MiniJSON. The serialization helpers chain: ObjToB64 is
 * ObjToJson then StrToB64, and B64ToObj reverses it, with null passed through at each step.
 */
using System;
using System.Text;
using BubbleGo.MiniJSON;

namespace BubbleGo
{
    public static class MyTool
    {
        #region 数据转换
        //int转换bool
        public static bool ToBool(this int v)
        {
            if (v == 0)
            {
                return false;
            }
            return true;
        }

        //string转换(int)
        public static int TryParse(this int v, string s)
        {
            // Returns the parsed value, or the receiver when parsing fails; 5.TryParse("12") gives
            // 12 and 5.TryParse("x") gives 5.
            int r;
            if (int.TryParse(s, out r))
            {
                return r;
            }
            return v;
        }

        /// <summary>
        /// float.TryParse here uses the current culture's number format.
        /// </summary>
        public static float TryParse(this float v, string s)
        {
            float r;
            if (float.TryParse(s, out r))
            {
                return r;
            }
            return v;
        }
        #endregion

        #region 随机数
        /// <summary>
        /// Picks index i with probability ratios[i] divided by the sum. For ratios 1 and 3, a roll
        /// of 0.5 returns 0 and a roll of 2 returns 1. A null or empty array, or one with no
        /// positive ratio, returns 0.
        /// </summary>
        public static int MyRandom(params float[] ratios)
        {
            if (ratios != null)
            {
                float ratioSum = 0;
                float partSum = 0;
                foreach (float ratio in ratios)
                {
                    ratioSum += ratio;
                }

                // Random.value can return 1.0, when no partial sum exceeds result; the method then
                // returns the last index with a positive ratio.
                float result = UnityEngine.Random.value * ratioSum;

                for (int i = 0; i < ratios.Length; i++)
                {
                    partSum += ratios[i];
                    if (partSum > result)
                    {
                        return i;
                    }
                }
                for (int i = ratios.Length - 1; i >= 0; i--)
                {
                    if (ratios[i] > 0)
                    {
                        return i;
                    }
                }
            }
            return 0;
        }
        #endregion

        #region 编解码
        /// <summary>
        /// Both directions use Encoding.Default, so B64ToStr reverses StrToB64.
        /// </summary>
        public static string StrToB64(string str)
        {
            if (str != null)
            {
                byte[] bytes = Encoding.Default.GetBytes(str);
                string b64 = Convert.ToBase64String(bytes);
                return b64;
            }
            return null;
        }

        public static string B64ToStr(string b64)
        {
            if (b64 != null)
            {
                // Convert.FromBase64String throws FormatException on text that is not valid
                // Base64.
                byte[] bytes = Convert.FromBase64String(b64);
                string str = Encoding.Default.GetString(bytes);
                return str;
            }
            return null;
        }
        #endregion

        #region 序列化
        public static string ObjToJson(object obj)
        {
            if (obj != null)
            {
                return Json.Serialize(obj);
            }
            return null;
        }

        public static object JsonToObj(string json)
        {
            if (json != null)
            {
                return Json.Deserialize(json);
            }
            return null;
        }

        public static string ObjToB64(object obj)
        {
            return StrToB64(ObjToJson(obj));
        }

        public static object B64ToObj(string b64)
        {
            return JsonToObj(B64ToStr(b64));
        }
        #endregion
    }
}
