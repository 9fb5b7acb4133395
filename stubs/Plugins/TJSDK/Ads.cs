// Stand-in for the TJ ad/payment/analytics SDK (its parts are classes of namespace TJ, which the
// callers reach through `using TJ;`): banner and interstitial calls are logged, a rewarded video
// "plays" and answers reward then close on the next frame (after the call returns, whatever the
// time scale); every purchase answers unpaid; events are logged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TJ
{
    public static class ADS
    {
        public enum Place { }

        public class Param
        {
            public TJ.CallbackInfo cbi { get; set; } = new TJ.CallbackInfo();
            public Place place;
            public bool extraAd = true;
        }

        public static class Api
        {
            public static void ShowBanner(Param param) { Debug.Log("ADS.ShowBanner place=" + (int)param.place); }
            public static void RemoveBanner(Param param) { Debug.Log("ADS.RemoveBanner"); }
            public static bool NormalReady(Param param) { return true; }
            public static void ShowNormal(Param param)
            {
                Debug.Log("ADS.ShowNormal place=" + (int)param.place);
                AdPlayer.Later(() => param.cbi.Run(EventType.Close));
            }
            public static bool RewardReady(Param param) { return true; }
            public static void ShowReward(Param param)
            {
                Debug.Log("ADS.ShowReward place=" + (int)param.place);
                AdPlayer.Later(() => { param.cbi.Run(EventType.Reward); param.cbi.Run(EventType.Close); });
            }
        }

        /// <summary>The hidden object that answers each ad in the first Update of a later frame.</summary>
        sealed class AdPlayer : MonoBehaviour
        {
            static AdPlayer player;
            readonly List<KeyValuePair<int, Action>> answers = new List<KeyValuePair<int, Action>>();

            public static void Later(Action answer)
            {
                if (player == null || !StandInEngine.LiveObjects().Contains(player.gameObject))
                {
                    var go = new GameObject("[Ads]");
                    go.hideFlags = HideFlags.HideInHierarchy;
                    DontDestroyOnLoad(go);
                    player = go.AddComponent<AdPlayer>();
                }
                player.answers.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
            }

            void Update()
            {
                var due = answers.FindAll(a => a.Key < Time.frameCount);
                answers.RemoveAll(due.Contains);
                foreach (var answer in due) answer.Value();
            }
        }
    }

    public static class IAP
    {
        public class Product
        {
            public string name;
            public string description;
            public float price;
        }

        public class Param
        {
            public TJ.CallbackInfo cbi { get; set; } = new TJ.CallbackInfo();
            public Product product { get; set; } = new Product();
        }

        public static class Api
        {
            /// <summary>How the store answers a purchase: unpaid. Only a test replaces it.</summary>
            public static Action<Param> Answer = param => param.cbi.Run(EventType.NoReward);

            public static void Purchase(Param param)
            {
                Debug.Log("IAP.Purchase " + param.product.name + " " + param.product.price);
                Answer(param);
            }
            public static void QueryAll(Param param)
            {
                Debug.Log("IAP.QueryAll");
                param.cbi.Run(EventType.Complete, new List<Param>());
            }
            public static void Consume(Param param) { Debug.Log("IAP.Consume " + param.product.name); }
        }
    }

    public static class GSA
    {
        public class Param
        {
            public string id;
            public Dictionary<string, string> dic = new Dictionary<string, string>();
        }

        public static class Api
        {
            static void Log(string kind, Param p)
            {
                var parts = new List<string>();
                foreach (var pair in p.dic) parts.Add(pair.Key + "=" + pair.Value);
                Debug.Log("GSA." + kind + " " + p.id + (parts.Count > 0 ? " {" + string.Join(", ", parts) + "}" : ""));
            }
            public static void Event(Param param) { Log("Event", param); }
            public static void EventBegin(Param param) { Log("EventBegin", param); }
            public static void EventEnd(Param param) { Log("EventEnd", param); }
            public static void PageBegin(Param param) { Log("PageBegin", param); }
            public static void PageEnd(Param param) { Log("PageEnd", param); }
            public static void LevelStart(Param param) { Log("LevelStart", param); }
            public static void LevelFinish(Param param) { Log("LevelFinish", param); }
            public static void LevelFail(Param param) { Log("LevelFail", param); }
            public static void Pay(Param param) { Log("Pay", param); }
            public static void Buy(Param param) { Log("Buy", param); }
            public static void Use(Param param) { Log("Use", param); }
            public static void Bonus(Param param) { Log("Bonus", param); }
        }
    }
}
