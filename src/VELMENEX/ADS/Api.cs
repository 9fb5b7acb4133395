/*
 * Forwards ad requests to a Java class on Android, sending each one as a JSON string built from a
 * Param, and fakes the results on other platforms. Param2Json registers the callback info with
 * CallbackManager and sends only the returned key, and the Java side reports events back through
 * that key. Off Android, readiness checks are coin flips, ShowNormal raises Close at once,
 * ShowReward raises Reward then Close, and the banner calls do nothing.
 */
using System;
using UnityEngine;

namespace VELMENEX.ADS
{
    public class Api
    {
        /// <summary>
        /// The JSON shape sent to Java; Param2Json overwrites every field, so the true defaults
        /// never reach the output.
        /// </summary>
        private class Args
        {
            public string cbi;
            public string id;
            public int place;
            public bool extraAd = true;
            public bool template = true;
            public bool video = true;
        }
        
        /// <summary>
        /// Each call registers param.cbi again, so every request gets its own callback key; place
        /// is sent as its integer value.
        /// </summary>
        private static string Param2Json(Param param)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(new Args()
            {
                cbi = CallbackManager.Set(param.cbi),
                id = param.id,
                place = (int)param.place,
                extraAd = param.extraAd,
                template = param.template,
                video = param.video,
            });
        }

        public static void ShowBanner(Param param)
        {
            Debug.Log("ADS.ShowBanner");
            
            if(RuntimePlatform.Android == Application.platform)
            {
                AndroidJavaClass jc = new AndroidJavaClass("tj.ADS.ExApi");
                jc.CallStatic("ShowBanner", Param2Json(param));
            }
        }

        public static void RemoveBanner(Param param)
        {
            Debug.Log("ADS.RemoveBanner");
            
            if(RuntimePlatform.Android == Application.platform)
            {
                AndroidJavaClass jc = new AndroidJavaClass("tj.ADS.ExApi");
                jc.CallStatic("RemoveBanner", Param2Json(param));
            }
        }

        public static bool NormalReady(Param param)
        {
            Debug.Log("ADS.NormalReady");
            
            if(RuntimePlatform.Android == Application.platform)
            {
                // The using block disposes the Java class handle once the result has been read.
                using (AndroidJavaClass jc = new AndroidJavaClass("tj.ADS.ExApi"))
                return jc.CallStatic<bool>("NormalReady", Param2Json(param));
            }
            
            // Random.Range(0, 2) yields 0 or 1, so this is true about half the time.
            return UnityEngine.Random.Range(0, 2) > 0;
        }

        public static void ShowNormal(Param param)
        {
            Debug.Log("ADS.ShowNormal");
            
            if(RuntimePlatform.Android == Application.platform)
            {
                AndroidJavaClass jc = new AndroidJavaClass("tj.ADS.ExApi");
                jc.CallStatic("ShowNormal", Param2Json(param));
            }
            else
            {
                param.cbi.Run(EventType.Close);
            }
        }

        public static bool RewardReady(Param param)
        {
            Debug.Log("ADS.RewardReady");
            
            if(RuntimePlatform.Android == Application.platform)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("tj.ADS.ExApi"))
                return jc.CallStatic<bool>("RewardReady", Param2Json(param));
            }
            
            return UnityEngine.Random.Range(0, 2) > 0;
        }

        public static void ShowReward(Param param)
        {
            Debug.Log("ADS.ShowReward");
            
            if(RuntimePlatform.Android == Application.platform)
            {
                AndroidJavaClass jc = new AndroidJavaClass("tj.ADS.ExApi");
                jc.CallStatic("ShowReward", Param2Json(param));
            }
            else
            {
                // Reward is raised before Close so reward handlers run before close handlers.
                param.cbi.Run(EventType.Reward);
                param.cbi.Run(EventType.Close);
            }
        }

        public static bool exist
        {
            get
            {
                if(RuntimePlatform.Android == Application.platform)
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("tj.ADS.ExApi"))
                    return jc.CallStatic<bool>("Exist");
                }
                return UnityEngine.Random.Range(0, 2) > 0;
            }
        }
    }
}
