/*
 * Static front for the TJ ads API: banner, interstitial and reward calls build a default Param
 * when none is given and forward to ADS.Api, logging a warning first for the show and remove
 * calls. Param extends ADS.Param with a lazily created CallbackInfo and a write-only place in this
 * file's Place enum. The class also reads the ad platform tags from the Android side and keeps a
 * persisted free-ad flag.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using TJ;
using UnityEngine;

public static class TJAds {

    #region banner
    /// <summary>
    /// 展示一个横幅广告
    /// </summary> 
    public static void ShowBanner() {
        // The default banner place is BOTTOM + 1, which is 81.
        ShowBanner(new Param { place = Place.BOTTOM + 1 });
    }

    /// <summary>
    /// 展示一个横幅广告
    /// </summary> 
    /// <param name="param">参数</param>
    public static void ShowBanner(Param param) {
        Debug.LogWarning("TJAds.ShowBanner");
        ADS.Api.ShowBanner(param);
    }

    /// <summary>
    /// 移除横幅广告
    /// </summary> 
    public static void RemoveBanner() {
        RemoveBanner(new Param());
    }

    /// <summary>
    /// 移除横幅广告
    /// </summary> 
    /// <param name="param">参数</param>
    public static void RemoveBanner(Param param) {
        Debug.LogWarning("TJAds.RemoveBanner");
        ADS.Api.RemoveBanner(param);
    }
    #endregion

    #region normal
    /// <summary>
    /// 判断插屏及全屏视频广告是否就绪
    /// </summary>  
    /// <returns>true就绪false没有</returns>
    public static bool NormalReady() {
        return NormalReady(new Param());
    }

    /// <summary>
    /// 判断插屏及全屏视频广告是否就绪
    /// </summary> 
    /// <param name="param">参数</param>  
    /// <returns>true就绪false没有</returns>
    public static bool NormalReady(Param param) {
        return ADS.Api.NormalReady(param);
    }

    /// <summary>
    /// 展示一个插屏广告
    /// </summary> 
    public static void ShowNormal() {
        ShowNormal(new Param());
    }

    /// <summary>
    /// 展示一个插屏广告
    /// </summary> 
    /// <param name="param">参数</param>
    public static void ShowNormal(Param param) {
        Debug.LogWarning("TJAds.ShowNormal");
        ADS.Api.ShowNormal(param);
    }
    #endregion

    #region reward
    /// <summary>
    /// 判断激励视频是否就绪
    /// </summary>  
    /// <returns>true就绪false没有</returns>
    public static bool RewardReady() {
        return RewardReady(new Param());
    }

    /// <summary>
    /// 判断激励视频是否就绪
    /// </summary> 
    /// <param name="param">参数</param>  
    /// <returns>true就绪false没有</returns>
    public static bool RewardReady(Param param) {
        return ADS.Api.RewardReady(param);
    }

    /// <summary>
    /// 展示一个激励视频广告
    /// </summary> 
    public static void ShowReward() {
        ShowReward(new Param());
    }

    /// <summary>
    /// 展示一个激励视频广告
    /// </summary> 
    /// <param name="param">参数</param>
    public static void ShowReward(Param param) {
        Debug.LogWarning("TJAds.ShowReward");
        ADS.Api.ShowReward(param);
    }
    #endregion

    /// <summary>
    /// 广告平台标签
    /// </summary>
    public static List<Tag> tags {
        get {
            if (Application.platform == RuntimePlatform.Android) {
                string tags;
                // On Android each read of tags calls the Java side and parses its JSON afresh;
                // other platforms always get an empty list.
                using (AndroidJavaClass cs = new AndroidJavaClass("tj.ADS.ExApi")) {
                    tags = cs.CallStatic<string>("ADTags");
                }
                Debug.Log("ADTags = " + tags);
                return JsonConvert.DeserializeObject<List<Tag>>(tags);
            } else {
                return new List<Tag> { };
            }
        }
    }



    public static bool freeAd {
        get {
            // Stored as a string under an unprefixed key and defaulting to true; bool.Parse
            // accepts only true or false in any letter case, so any other stored text throws.
            return bool.Parse(PlayerPrefs.GetString("TJAds.freeAd", bool.TrueString));
        }
        set {
            PlayerPrefs.SetString("TJAds.freeAd", value.ToString());
        }
    }

    /// <summary>
    /// 广告参数
    /// </summary> 
    public class Param : ADS.Param {
        /// <summary>
        /// 广告相关回调
        /// </summary> 
        public new CallbackInfo cbi {
            get {
                // If the base holds no CallbackInfo of this type, a new one replaces it, so
                // callbacks registered through it get the DevKit key translation.
                if (!(base.cbi is CallbackInfo))
                    base.cbi = new CallbackInfo();
                return base.cbi as CallbackInfo;
            }
        }

        /// <summary>
        /// 广告展示位置
        /// </summary>    
        public new Place place {
            set {
                // The cast keeps the numeric value, so this enum's numbers are what ADS.Place
                // receives.
                base.place = (ADS.Place)value;
            }
        }
    }

    /// <summary>
    /// 广告展示位置
    /// </summary> 
    public enum Place {
        TOP = 48,
        LEFT = 3,
        CENTER = 17,
        RIGHT = 5,
        BOTTOM = 80,
        Game_banner_334 = 334,
        复活 = 335,
        游戏结算弹窗 = 336,
        经典场景底部 = 337,
        /// <summary>
        /// An alias, so 底 and BOTTOM are the same value, 80.
        /// </summary>
        底 = BOTTOM
    }

    /// <summary>
    /// 广告平台标签
    /// </summary>
    public enum Tag {
        /// <summary>
        /// Json.NET can read tags from either these names or these numbers, so both must match what
        /// the Java side sends.
        /// </summary>
        none = 0,
        channel = 1,
        gdt = 2,
        ttad = 3
    }
}
