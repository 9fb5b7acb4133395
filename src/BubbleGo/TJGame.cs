/*
 * Holds the platform leaderboard ids and reports scores, keeping the highest score seen in a
 * static field.
 */
using UnityEngine;
using BubbleGo;

using TJ.Unity;
using TJAPI;

namespace BubbleGo {
    public class TJGame : MonoBehaviour {
        //平台排行榜ID
        public string leaderboardId_android;
        public string leaderboardId_ios;
        static TJGame Instance;

        void Awake() {
            Instance = this;
        }

        static long maxScore = (long)0;
        static public void ReportScore(long score) {
            // maxScore only rises from its start at 0, so negative or lower scores leave it
            // unchanged; the platform branches do nothing further.
            if (score > maxScore) maxScore = score;
            switch (Application.platform) {
                case RuntimePlatform.IPhonePlayer:
                    break;
                case RuntimePlatform.Android:
                    break;
            }
        }

        static public void ShowLeaderboard() {
            switch (Application.platform) {
                case RuntimePlatform.IPhonePlayer:
                    break;
                case RuntimePlatform.Android:
                    break;
            }
        }
    }
}
