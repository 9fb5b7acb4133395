// Stand-in for the TJ ad/analytics/config/payment SDK: callbacks kept by event key, and the event names.
using System;
using System.Collections;

namespace TJ
{
    public enum EventType { Click, Close, Expose, NoAds, Reward, NoReward, Success, Failure, Error, Cancel, Complete, Statistic }

    /// <summary>Callbacks by event key; Add chains another callback onto the same key.</summary>
    public class CallbackInfo
    {
        readonly Hashtable callbacks = new Hashtable();

        Delegate Find(object key) { return callbacks[key] as Delegate; }
        void Put(object key, Delegate value) { callbacks[key] = value; }
        void Chain(object key, Delegate value) { callbacks[key] = Delegate.Combine(Find(key), value); }

        public Action Get(object key) { return Find(key) as Action; }
        public void Set(object key, Action value) { Put(key, value); }
        public void Add(object key, Action value) { Chain(key, value); }
        public void Run(object key) { Get(key)?.Invoke(); }

        public Action<T1> Get<T1>(object key) { return Find(key) as Action<T1>; }
        public void Set<T1>(object key, Action<T1> value) { Put(key, value); }
        public void Add<T1>(object key, Action<T1> value) { Chain(key, value); }
        public void Run<T1>(object key, T1 t1) { Get<T1>(key)?.Invoke(t1); }

        public Action<T1, T2> Get<T1, T2>(object key) { return Find(key) as Action<T1, T2>; }
        public void Set<T1, T2>(object key, Action<T1, T2> value) { Put(key, value); }
        public void Add<T1, T2>(object key, Action<T1, T2> value) { Chain(key, value); }
        public void Run<T1, T2>(object key, T1 t1, T2 t2) { Get<T1, T2>(key)?.Invoke(t1, t2); }

        public Action<T1, T2, T3> Get<T1, T2, T3>(object key) { return Find(key) as Action<T1, T2, T3>; }
        public void Set<T1, T2, T3>(object key, Action<T1, T2, T3> value) { Put(key, value); }
        public void Add<T1, T2, T3>(object key, Action<T1, T2, T3> value) { Chain(key, value); }
        public void Run<T1, T2, T3>(object key, T1 t1, T2 t2, T3 t3) { Get<T1, T2, T3>(key)?.Invoke(t1, t2, t3); }

        public Action<T1, T2, T3, T4> Get<T1, T2, T3, T4>(object key) { return Find(key) as Action<T1, T2, T3, T4>; }
        public void Set<T1, T2, T3, T4>(object key, Action<T1, T2, T3, T4> value) { Put(key, value); }
        public void Add<T1, T2, T3, T4>(object key, Action<T1, T2, T3, T4> value) { Chain(key, value); }
        public void Run<T1, T2, T3, T4>(object key, T1 t1, T2 t2, T3 t3, T4 t4) { Get<T1, T2, T3, T4>(key)?.Invoke(t1, t2, t3, t4); }

        public CallbackInfo Clone()
        {
            var copy = new CallbackInfo();
            foreach (DictionaryEntry e in callbacks) copy.callbacks[e.Key] = e.Value;
            return copy;
        }
    }
}

namespace TJ.DevKit
{
    public enum EventType { 点击, 关闭, 曝光, 没有广告, 发放奖励, 不发奖励, 成功, 失败, 错误, 取消, 结束, 统计 }
}
