using UnityEngine;

public static class TJGsa {
    /// <summary>
    /// 统计自定义事件
    /// </summary> 
    public static void Event(string id) {
        // Shorthand for an event that has only an id set.
        Event(new Param{ id = id });
    }

    public class Param : TJ.GSA.Param {

    }

    /// <summary>
    /// 统计自定义事件
    /// </summary> 
    /// <param name="param">参数</param>
    public static void Event(Param param) {
        TJ.GSA.Api.Event(param);
    }

    /// <summary>
    /// 开始统计自定义事件
    /// </summary> 
    /// <param name="param">参数</param>
    public static void EventBegin(Param param) {
        TJ.GSA.Api.EventBegin(param);
    }

    /// <summary>
    /// 结束统计自定义事件
    /// </summary> 
    /// <param name="param">参数</param>
    public static void EventEnd(Param param) {
        TJ.GSA.Api.EventEnd(param);
    }

    /// <summary>
    /// 开始统计页面访问
    /// </summary> 
    /// <param name="param">参数</param>
    public static void PageBegin(Param param) {
        TJ.GSA.Api.PageBegin(param);
    }

    /// <summary>
    /// 结束统计页面访问
    /// </summary> 
    /// <param name="param">参数</param>
    public static void PageEnd(Param param) {
        TJ.GSA.Api.PageEnd(param);
    }

    /// <summary>
    /// 统计开始关卡
    /// </summary> 
    /// <param name="param">参数</param>
    public static void LevelStart(Param param) {
        TJ.GSA.Api.LevelStart(param);
    }

    /// <summary>
    /// 统计完成关卡
    /// </summary> 
    /// <param name="param">参数</param>
    public static void LevelFinish(Param param) {
        TJ.GSA.Api.LevelFinish(param);
    }

    /// <summary>
    /// 统计失败关卡
    /// </summary> 
    /// <param name="param">参数</param>
    public static void LevelFail(Param param) {
        TJ.GSA.Api.LevelFail(param);
    }

    /// <summary>
    /// 统计充值
    /// </summary> 
    /// <param name="param">参数</param>
    public static void Pay(Param param) {
        TJ.GSA.Api.Pay(param);
    }

    /// <summary>
    /// 统计购买
    /// </summary> 
    /// <param name="param">参数</param>
    public static void Buy(Param param) {
        TJ.GSA.Api.Buy(param);
    }

    /// <summary>
    /// 统计使用
    /// </summary> 
    /// <param name="param">参数</param>
    public static void Use(Param param) {
        TJ.GSA.Api.Use(param);
    }

    /// <summary>
    /// 统计赠送
    /// </summary> 
    /// <param name="param">参数</param>
    public static void Bonus(Param param) {
        TJ.GSA.Api.Bonus(param);
    }
}
