/*
 * Static front for the TJ purchase API: Purchase, QueryAll and Consume log a warning and forward
 * to IAP.Api, with Param adding a lazily created CallbackInfo.
 */
using Newtonsoft.Json;
using TJ;
using UnityEngine;

public static class TJIap {
    /// <summary>
    /// 开始购买
    /// </summary> 
    /// <param name="param">参数</param>
    public static void Purchase(Param param) {
        Debug.LogWarning("TJIap.Purchase");
        // A positive TJCfg.testPrice overwrites the product's price before the request, e.g. 0.01
        // makes every purchase ask for 0.01; zero or below leaves prices as given.
        if (TJCfg.testPrice > 0f) {
            param.product.price = TJCfg.testPrice;
        }
        IAP.Api.Purchase(param);
    }

    /// <summary>
    /// 查询商品和已购
    /// </summary> 
    /// <param name="param">参数</param>
    public static void QueryAll(Param param) {
        Debug.LogWarning("TJIap.QueryAll");
        IAP.Api.QueryAll(param);
    }

    /// <summary>
    /// 消耗商品
    /// </summary> 
    /// <param name="param">参数</param>
    public static void Consume(Param param) {
        Debug.LogWarning("TJIap.Consume");
        IAP.Api.Consume(param);
    }

    /// <summary>
    /// 给渠道支付方式使用的回调类型
    /// </summary>
    public class Param : IAP.Param {
        /// <summary>
        /// 支付相关回调
        /// </summary> 
        public new CallbackInfo cbi {
            get {
                // Replaces any base callback object that is not this CallbackInfo with a new one.
                if (!(base.cbi is CallbackInfo))
                    base.cbi = new CallbackInfo();
                return base.cbi as CallbackInfo;
            }
        }
    }
}
