// Stand-in for the LeanTween animation library: scale, move, color and delayedCall tweens run on the
// engine's frames (delay, ease ignored beyond linear, time scale or real time) and call their start
// and complete actions.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInSine, easeInExpo }

public class LTDescr
{
    internal GameObject target;
    internal float time, delay, elapsed;
    internal bool ignoreTimeScale, started;
    internal Action<float> apply;
    internal Action onStart, onComplete;

    public LTDescr setDelay(float d) { delay = d; return this; }
    /// <summary>
    /// Here the ease curve is ignored, and setEaseInBack and setEaseOutBack return without setting
    /// anything, so every tween moves linearly. LeanTween itself shapes the motion with the chosen
    /// curve.
    /// </summary>
    public LTDescr setEase(LeanTweenType ease) { return this; }
    public LTDescr setEaseInBack() { return this; }
    public LTDescr setEaseOutBack() { return this; }
    public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
    public LTDescr setOnStart(Action action) { onStart = action; return this; }

    // Advances the tween; true when it has ended.
    internal bool Step()
    {
        if (target is object && target == null) return true;
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0) { delay -= dt; return false; }
        if (!started) { started = true; onStart?.Invoke(); }
        elapsed += dt;
        float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
        apply?.Invoke(t);
        if (t < 1f) return false;
        onComplete?.Invoke();
        return true;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Action<float> apply)
    {
        if (runner == null)
        {
            tweens.Clear();
            var go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        var d = new LTDescr { target = target, time = time, apply = apply };
        tweens.Add(d);
        return d;
    }

    void Update()
    {
        foreach (var d in tweens.ToArray())
            if (d.Step()) tweens.Remove(d);
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        Vector3 from = go.transform.localScale;
        return Add(go, time, t => go.transform.localScale = from + (to - from) * t);
    }

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        Vector3 from = go.transform.position;
        return Add(go, time, t => go.transform.position = from + (to - from) * t);
    }

    public static LTDescr color(GameObject go, Color to, float time)
    {
        var r = go.GetComponent<SpriteRenderer>();
        Color from = r != null ? r.color : Color.white;
        return Add(go, time, t => { if (r != null) r.color = new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t); });
    }

    public static LTDescr delayedCall(float delay, Action action)
    {
        return Add(null, 0f, null).setDelay(delay).setOnComplete(action);
    }
}
