/*
 * Lets callers register and fire ad callbacks keyed by DevKit event enums while the underlying
 * TJ.CallbackInfo stores them under TJ.EventType. Every Get, Set, Add and Run overload, for
 * actions of zero to four arguments, passes its key through E2E before forwarding to the base
 * method, so Set(TJ.DevKit.EventType.点击, a) and a later Run(TJ.EventType.Click) reach the same
 * entry. The members hide rather than override the base ones, so the translation only happens when
 * the object is used through this type; a TJ.CallbackInfo-typed reference calls the base members
 * with the key untouched.
 */
using System.Collections;
using System;

public class CallbackInfo : TJ.CallbackInfo {

    private Hashtable callbacks1 = new Hashtable();
    private Hashtable callbacks2 = new Hashtable();
    private Hashtable callbacks3 = new Hashtable();
    private Hashtable callbacks4 = new Hashtable();

    /// <summary>
    /// Each wrapper is a one-line forward; a new overload needs the same E2E call, or DevKit keys
    /// passed to it will miss entries stored through the others.
    /// </summary>
    public new System.Action Get(object key) {
        return base.Get(E2E(key));
    }

    public new void Set(object key, System.Action value) {
        base.Set(E2E(key), value);
    }

    public new void Add(object key, System.Action value) {
        base.Add(E2E(key), value);
    }

    public new void Run(object key) {
        base.Run(E2E(key));
    }

    /// <summary>
    /// Turns each DevKit event (TJ's or VELMENEX's, whose members are TJ's first ones in the same order) into its
    /// TJ.EventType counterpart. Any other key passes through unchanged.
    /// </summary>
    private object E2E(object key) {
        if (key is VELMENEX.DevKit.EventType)
            key = (TJ.DevKit.EventType)(int)(VELMENEX.DevKit.EventType)key;
        if (key is TJ.DevKit.EventType) {
            // A TJ.DevKit value with no case here falls out of the switch and is returned as the
            // DevKit enum itself, so it is stored under a key that no TJ.EventType matches.
            switch ((TJ.DevKit.EventType)key) {
                case TJ.DevKit.EventType.点击:
                    return TJ.EventType.Click;
                case TJ.DevKit.EventType.关闭:
                    return TJ.EventType.Close;
                case TJ.DevKit.EventType.曝光:
                    return TJ.EventType.Expose;
                case TJ.DevKit.EventType.没有广告:
                    return TJ.EventType.NoAds;
                case TJ.DevKit.EventType.发放奖励:
                    return TJ.EventType.Reward;
                case TJ.DevKit.EventType.不发奖励:
                    return TJ.EventType.NoReward;
                case TJ.DevKit.EventType.成功:
                    return TJ.EventType.Success;
                case TJ.DevKit.EventType.失败:
                    return TJ.EventType.Failure;
                case TJ.DevKit.EventType.错误:
                    return TJ.EventType.Error;
                case TJ.DevKit.EventType.取消:
                    return TJ.EventType.Cancel;
                case TJ.DevKit.EventType.结束:
                    return TJ.EventType.Complete;
                case TJ.DevKit.EventType.统计:
                    return TJ.EventType.Statistic;
            }
        }
        // Strings, TJ.EventType values and any other key type reach here unchanged.
        return key;
    }

    public new System.Action<T1> Get<T1>(object key) {
        return base.Get<T1>(E2E(key));
    }

    public new void Set<T1>(object key, System.Action<T1> value) {
        base.Set<T1>(E2E(key), value);
    }

    public new void Add<T1>(object key, System.Action<T1> value) {
        base.Add<T1>(E2E(key), value);
    }

    public new void Run<T1>(object key, T1 t1) {
        base.Run<T1>(E2E(key), t1);
    }

    public new System.Action<T1, T2> Get<T1, T2>(object key) {
        return base.Get<T1, T2>(E2E(key));
    }

    public new void Set<T1, T2>(object key, System.Action<T1, T2> value) {
        base.Set<T1, T2>(E2E(key), value);
    }

    public new void Add<T1, T2>(object key, System.Action<T1, T2> value) {
        base.Add<T1, T2>(E2E(key), value);
    }

    public new void Run<T1, T2>(object key, T1 t1, T2 t2) {
        base.Run<T1, T2>(E2E(key), t1, t2);
    }

    public new System.Action<T1, T2, T3> Get<T1, T2, T3>(object key) {
        return base.Get<T1, T2, T3>(E2E(key));
    }

    public new void Set<T1, T2, T3>(object key, System.Action<T1, T2, T3> value) {
        base.Set<T1, T2, T3>(E2E(key), value);
    }

    public new void Add<T1, T2, T3>(object key, System.Action<T1, T2, T3> value) {
        base.Add<T1, T2, T3>(E2E(key), value);
    }

    public new void Run<T1, T2, T3>(object key, T1 t1, T2 t2, T3 t3) {
        base.Run<T1, T2, T3>(E2E(key), t1, t2, t3);
    }

    public new System.Action<T1, T2, T3, T4> Get<T1, T2, T3, T4>(object key) {
        return base.Get<T1, T2, T3, T4>(E2E(key));
    }

    public new void Set<T1, T2, T3, T4>(object key, System.Action<T1, T2, T3, T4> value) {
        base.Set<T1, T2, T3, T4>(E2E(key), value);
    }

    public new void Add<T1, T2, T3, T4>(object key, System.Action<T1, T2, T3, T4> value) {
        base.Add<T1, T2, T3, T4>(E2E(key), value);
    }

    public new void Run<T1, T2, T3, T4>(object key, T1 t1, T2 t2, T3 t3, T4 t4) {
        base.Run<T1, T2, T3, T4>(E2E(key), t1, t2, t3, t4);
    }
}
