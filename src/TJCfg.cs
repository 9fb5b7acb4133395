using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using TJ;
using UnityEngine;

public static class TJCfg {
    // 模块状态
    private static Dictionary<string, string> moduleStates = new Dictionary<string, string>();

    // 在线测试价格
    public static float testPrice = 0f;

    // 在线参数
    public static string onlineParam;

    /// <summary>
    /// 配置是否就绪
    /// </summary>  
    public static bool config {
        get {
            // True once CFG has synced. Before that, adOpen and onlineParam may not reflect the
            // remote config.
            return CFG.Api.synced;
        }
    }

    /// <summary>
    /// 获取广告开关
    /// </summary>  
    public static bool adOpen {
        get {
            return !CFG.Api.shield;
        }
    }

    /// <summary>
    /// 模块类型
    /// </summary>  
    public enum ModuleType {
        /// <summary>
        /// 互推模块
        /// </summary>  
        hutui,
        /// <summary>
        /// 无感模块
        /// </summary>  
        wugan,
        /// <summary>
        /// 锁屏模块
        /// </summary>  
        lockscreen,
        /// <summary>
        /// 腾讯广告父渠道
        /// </summary>
        gdt,
        /// <summary>
        /// 轻量化捆绑父渠道
        /// </summary>
        yixin,
        /// <summary>
        /// 淘口令
        /// </summary>
        taokouling
    }

    /// <summary>
    /// 获取模块状态
    /// </summary>  
    public static bool GetModuleState(ModuleType type) {
        return GetModuleState(type.ToString());
    }

    /// <summary>
    /// 获取模块状态
    /// </summary>  
    public static bool GetModuleState(string type) {
        // Modules are on by default. Only an exact "off" turns one off, so unknown types and other
        // values all count as on.
        if (!moduleStates.ContainsKey(type) || moduleStates[type] != "off") {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// 设置模块状态
    /// </summary>  
    public static void SetModuleState(string type, string state) {
        moduleStates[type] = state;
    }


    /// <summary>
    /// 获取在线参数
    /// </summary>  
    public static T GetOnlineParam<T>() where T : new() {
        if (!string.IsNullOrEmpty(onlineParam)) {
            try {
                Dictionary<object, object> dic = new Dictionary<object, object>();
                IList<IDictionary> param = JsonConvert.DeserializeObject<IList<IDictionary>>(onlineParam);
                foreach (IDictionary item in param) {
                    // A repeated key keeps the last value. An item with no "key" or "value" throws
                    // and falls back to a new T().
                    dic[item["key"]] = item["value"];
                }
                string temp = JsonConvert.SerializeObject(dic);
                return JsonConvert.DeserializeObject<T>(temp);
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }
        return new T();
    }

    /// <summary>
    /// 等待在线参数同步
    /// </summary>  
    public static void WaitForData(Action action) {
        // Runs the action once CFG has finished syncing, with the online parameters it brought.
        CFG.Api.WaitSync(() => { onlineParam = CFG.Api.onlineParam; action(); });
    }
}
