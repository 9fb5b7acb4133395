/*
 * Collects analytics for the game. Named events and level start, finish and fail go to
 * TGAnalyzeEventHelp. A static table remembers the last values reported under pairs of keys, and
 * T0D and T0E read back what T0C and T0D stored, so the call order decides what later records
 * hold. The Hola and T0 methods assemble dictionaries of device id, progress and prop counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BubbleGo;

namespace BubbleGo {
    public class LORMEMEX : MonoBehaviour {
        public string channelId;

        static LORMEMEX Instance = null;
        void Awake() {
            Instance = this;
        }

        /// <summary>
        /// Keys are key1 and key2 joined with "|", so ("T0C", "S") becomes "T0C|S".
        /// </summary>
        static Hashtable LastValue = new Hashtable();

        public static string ChannelId {
            get {
                // Throws NullReferenceException until a LORMEMEX has run Awake.
                return Instance.channelId;
            }
        }

        IEnumerator Start() {
            yield return 1;
        }

        public static void Event(string id) {
            Debug.Log("LORMEMEX Event = " + id);
            TGAnalyzeEventHelp.AnalyzeEvent(id);
        }

        public static void ADEvent(string id) {
            Debug.Log("LORMEMEX ADEvent = " + id);
        }

        /// <summary>
        /// 页面开始
        /// </summary>
        /// <param name="id"></param>
        public static void PageBegin(string id) {
        }

        /// <summary>
        /// 页面结束
        /// </summary>
        /// <param name="id"></param>
        public static void PageEnd(string id) {

        }

        public static void StartLevel(string id) {
            TGAnalyzeEventHelp.AnalyzeLevelStart(id);
        }

        public static void FinishLevel(string id) {
            TGAnalyzeEventHelp.AnalyzeLevelFinish(id);
        }

        public static void FailLevel(string id, string cause = null) {
            TGAnalyzeEventHelp.AnalyzeLevelFail(id);
        }

        public static void SetUserLevel(int lv) {

        }

        public static void Use(string id, float price, int num = 1) {

        }

        public static void Bonus(string id, float price, int num = 1) {

        }

        /// <summary>
        /// A missing key reads back as a boxed int 0, and so does a stored null, so callers cannot
        /// tell an unset value from a real zero.
        /// </summary>
        public static object GetLastValue(string key1, string key2) {
            string key = key1 + "|" + key2;
            if (LastValue[key] != null) {
                return LastValue[key];
            }
            return 0;
        }
        public static void SetLastValue(string key1, string key2, object value) {
            string key = key1 + "|" + key2;
            LastValue[key] = value;
        }

        public static void T0C(object s, object g) {
            SetLastValue("T0C", "S", s);
            SetLastValue("T0C", "G", g);
            var data = new Dictionary<string, object> {
                    { "S", GetLastValue("T0C","S") },
                    { "G", GetLastValue("T0C","G") }
                };

        }

        /// <summary>
        /// Records the current Laser and Spin counts along with i and m. S and G come from the last
        /// T0C call, or are 0 before any call.
        /// </summary>
        public static void T0D(object i, float m) {
            SetLastValue("T0D", "I", i);
            SetLastValue("T0D", "M", m);
            SetLastValue("T0D", "L", Prop.GetCount(PropType.Laser));
            SetLastValue("T0D", "R", Prop.GetCount(PropType.Spin));
            var data = new Dictionary<string, object> {
                        { "S", GetLastValue("T0C","S") },
                        { "G", GetLastValue("T0C","G") },
                        { "I", i },
                    };
        }

        /// <summary>
        /// Reads everything back from the table, so the values left by the last T0C and T0D calls
        /// fill S, G, I, M, L and R, with 0 for any never set.
        /// </summary>
        public static void T0E() {
            var data = new Dictionary<string, object> {
                    { "U", SystemInfo.deviceUniqueIdentifier },
                    { "S", GetLastValue("T0C","S") },
                    { "G", GetLastValue("T0C","G") },
                    { "I", GetLastValue("T0D","I") },
                    { "M", GetLastValue("T0D","M") },
                    { "T", GameData.PassLevelCount },
                    { "L", GetLastValue("T0D","L") },
                    { "R", GetLastValue("T0D","R") }
                };
        }

        /// <summary>
        /// C holds the size of the change and O its direction: 0 for a gain and 1 otherwise. For a
        /// c of -3, C is 3 and O is 1, while A is the current count from Prop.GetCount.
        /// </summary>
        public static void T0H(object e, PropType pt, int c, object g) {
            var data = new Dictionary<string, object> {
                { "U", SystemInfo.deviceUniqueIdentifier },
                { "E", e },
                { "I", Prop.PropID(pt)},
                { "C", Mathf.Abs(c) },
                { "A", Prop.GetCount(pt) },
                { "O", c > 0 ? 0 : 1 },
                { "G", g }
            };
        }

        public static void HolaT03() {
        }

        /// <summary>
        /// Takes a snapshot of stars, passed levels and the Laser and Spin counts, together with
        /// the device id.
        /// </summary>
        public static void HolaT05() {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("U", SystemInfo.deviceUniqueIdentifier);
            data.Add("S", GameData.StarCount);
            data.Add("T", GameData.PassLevelCount);
            data.Add("L", Prop.GetCount(PropType.Laser));
            data.Add("R", Prop.GetCount(PropType.Spin));
        }

        public static void HolaT06(string itemid) {
            bool v2 = View<SelectLevelView>.Current != null;
        }

        public static void HolaT07(int levelId) {
        }

        public static void HolaT08(int levelId) {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("G", levelId);
            data.Add("U", SystemInfo.deviceUniqueIdentifier);
        }

        /// <summary>
        /// The keys map G to the level, P to pass, S to stars, M to score and D to time.
        /// </summary>
        public static void HolaT09(int levelId, int pass, int starnum, int score, int time) {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("G", levelId);
            data.Add("U", SystemInfo.deviceUniqueIdentifier);
            data.Add("P", pass);
            data.Add("S", starnum);
            data.Add("M", score);
            data.Add("D", time);
        }

        public static void HolaT0L() {

        }

        public static void HolaT0M() {

        }

        public static void HolaT0N(string h, string f) {
            Dictionary<string, object> data = new Dictionary<string, object>();
        }

        public static void HolaT0O(string itemid) {

        }

        public static void HolaT0P(string itemid) {

        }

        public static void HolaT0R(string itemid) {
        }
    }
}
