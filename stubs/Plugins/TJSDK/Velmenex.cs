// Stand-in for the SDK types that the renamed copy of its Unity side (src/VELMENEX) calls.
using System.Collections.Generic;

namespace VELMENEX
{
    public enum EventType { Click, Close, Expose, NoAds, Reward, NoReward, Success, Failure, Error, Cancel, Complete }

    /// <summary>Keeps callback sets under a handle that native code would refer back to.</summary>
    public static class CallbackManager
    {
        static readonly Dictionary<string, TJ.CallbackInfo> sets = new Dictionary<string, TJ.CallbackInfo>();
        public static string Set(TJ.CallbackInfo cbi)
        {
            string handle = "cbi" + sets.Count;
            sets[handle] = cbi;
            return handle;
        }
    }
}

namespace VELMENEX.DevKit
{
    // The first members of TJ.DevKit.EventType, in the same order, so one maps onto the other by value.
    public enum EventType { 点击, 关闭, 曝光, 没有广告, 发放奖励, 不发奖励 }
}

namespace VELMENEX.ADS
{
    public class Param
    {
        public TJ.CallbackInfo cbi = new TJ.CallbackInfo();
        public string id;
        public TJ.ADS.Place place;
        public bool extraAd = true;
        public bool template = true;
        public bool video = true;
    }
}

// Namespaces of the SDK that the game files import without using any of their types.
namespace TJ.Unity { public static class Module { } }
namespace TJAPI { public static class Module { } }
namespace TJSDK { public static class Module { } }
