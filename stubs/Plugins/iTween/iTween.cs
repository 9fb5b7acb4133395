// Stand-in for the iTween animation library: each tween is an iTween component on the animated
// object that runs over frames (delay, time or speed, ease, loop) and sends its onstart, onupdate
// and oncomplete callbacks by method name (private ones too) or as Action<object>.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// This stub offers only part of iTween's ease curves. A string ease type outside this list
    /// makes Enum.Parse in Configure throw, so no other curve is picked in its place.
    /// </summary>
    public enum EaseType { linear, easeOutQuad, easeOutBack, easeInBack, easeOutBounce, easeInCirc, easeInCubic, easeOutCubic, easeInOutQuart, easeOutSine, easeOutExpo }
    public enum LoopType { none, loop, pingPong }

    enum Kind { Value, Move, MoveBy, Scale, ScaleBy, Rotate, Color, Shake, ShakeRotation, Punch, PunchRotation, PunchScale }

    Kind kind;
    Hashtable args;
    EaseType ease = EaseType.easeOutExpo;
    LoopType loop;
    float time = 1f, delay, elapsed, percent;
    bool started, reverse, done, local;
    object from, to;
    Vector3 origin;
    Vector3[] path;
    Color[] colorsFrom;
    Renderer[] renderers;
    string tweenName;

    // ---- the calls ----
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        // An odd trailing argument is silently dropped here. iTween's own Hash logs an error for
        // an odd count and returns null instead.
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
    public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleBy); }
    /// <summary>Sets the given scale at once and goes back to the present one.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        args = Clean(args);
        Vector3 now = target.transform.localScale;
        target.transform.localScale = Axes(args, "scale", now);
        args["scale"] = now;
        args.Remove("x"); args.Remove("y"); args.Remove("z");
        Launch(target, args, Kind.Scale);
    }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
    public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
    public static void FadeTo(GameObject target, Hashtable args)
    {
        args = Clean(args);
        if (!args.Contains("alpha") && args.Contains("amount")) args["alpha"] = args["amount"];
        Launch(target, args, Kind.Color);
    }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color); }
    public static void ShakePosition(GameObject target, Vector3 amount, float time) { ShakePosition(target, Hash("amount", amount, "time", time)); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeRotation); }
    public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Punch); }
    public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.PunchRotation); }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.PunchScale); }

    /// <summary>The tweens running or waiting on the object.</summary>
    public static int Count(GameObject target) { return target.GetComponents<iTween>().Count(t => !t.done && t.args != null); }
    public static void Stop(GameObject target) { Stop(target, false); }
    public static void Stop(GameObject target, bool includeChildren)
    {
        foreach (var t in includeChildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>()) t.Finish();
    }
    public static void StopByName(GameObject target, string name)
    {
        foreach (var t in target.GetComponents<iTween>()) if (t.tweenName == name) t.Finish();
    }

    // ---- arguments ----
    static Hashtable Clean(Hashtable args)
    {
        var clean = new Hashtable();
        foreach (DictionaryEntry e in args)
        {
            object v = e.Value;
            if (v is int || v is double || v is long) v = Convert.ToSingle(v);
            clean[e.Key.ToString().ToLowerInvariant()] = v;
        }
        return clean;
    }

    static float Float(Hashtable args, string key, float otherwise) { return args.Contains(key) ? (float)args[key] : otherwise; }

    /// <summary>A vector key (or a Transform's position) with x, y, z keys overriding its parts.</summary>
    static Vector3 Axes(Hashtable args, string key, Vector3 start)
    {
        Vector3 v = start;
        if (args[key] is Vector3 given) v = given;
        else if (args[key] is Transform t) v = key == "position" ? t.position : key == "scale" ? t.localScale : t.eulerAngles;
        if (args.Contains("x")) v.x = (float)args["x"];
        if (args.Contains("y")) v.y = (float)args["y"];
        if (args.Contains("z")) v.z = (float)args["z"];
        return v;
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        // Each call adds a fresh component, and earlier tweens of the same kind on the object keep
        // running alongside it. iTween's own conflict check stops such older tweens when a new one
        // of the same type and method starts.
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = Clean(args);
        tween.Configure();
    }

    /// <summary>
    /// Only time, delay, islocal, name, easetype, looptype and, for Move, path are read here, plus
    /// the keys Begin, Apply and Callback look up. Other iTween arguments such as ignoretimescale,
    /// orienttopath or looktarget are accepted and have no effect.
    /// </summary>
    void Configure()
    {
        time = Float(args, "time", 1f);
        delay = Float(args, "delay", 0f);
        local = args.Contains("islocal") && (bool)args["islocal"];
        tweenName = args["name"] as string;
        if (args["easetype"] is EaseType e) ease = e;
        else if (args["easetype"] is string s) ease = (EaseType)Enum.Parse(typeof(EaseType), s);
        if (args["looptype"] is LoopType l) loop = l;
        else if (args["looptype"] is string ls) loop = (LoopType)Enum.Parse(typeof(LoopType), ls);
        if (kind == Kind.Move && args["path"] is Vector3[] points) path = points;
    }

    // ---- running ----
    void Update()
    {
        // A copy made by Instantiate carries no tween of its own.
        if (done || args == null) return;
        if (delay > 0f) { delay -= Time.deltaTime; if (delay > 0f) return; }
        if (!started) Begin();
        // This stub always uses the scaled frame time, so with the time scale at zero a tween
        // stands still. iTween itself follows real time when ignoretimescale is set.
        elapsed += Time.deltaTime;
        percent = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(reverse ? 1f - percent : percent);
        if (percent < 1f) return;
        if (loop == LoopType.loop) { elapsed = 0f; return; }
        if (loop == LoopType.pingPong) { elapsed = 0f; reverse = !reverse; return; }
        Callback("oncomplete", args["oncompleteparams"]);
        Finish();
    }

    Vector3 Position { get { return local ? transform.localPosition : transform.position; } set { if (local) transform.localPosition = value; else transform.position = value; } }

    /// <summary>Takes the start values as the tween begins (after its delay) and works out its time from a speed.</summary>
    void Begin()
    {
        started = true;
        float distance = 0f;
        switch (kind)
        {
            case Kind.Value:
                from = args["from"]; to = args["to"];
                if (from is float f && to is float t) distance = Mathf.Abs(t - f);
                else if (from is Vector3 fv && to is Vector3 tv) distance = (tv - fv).magnitude;
                break;
            case Kind.Move:
                origin = Position;
                if (path != null) { to = path[path.Length - 1]; distance = PathLength(); }
                else { to = Axes(args, "position", origin); distance = ((Vector3)to - origin).magnitude; }
                break;
            case Kind.MoveBy:
                origin = transform.localPosition;
                to = origin + transform.localRotation * Axes(args, "amount", Vector3.zero);
                distance = ((Vector3)to - origin).magnitude;
                break;
            case Kind.Scale:
                origin = transform.localScale; to = Axes(args, "scale", origin);
                distance = ((Vector3)to - origin).magnitude;
                break;
            case Kind.ScaleBy:
                origin = transform.localScale; to = Vector3.Scale(origin, Axes(args, "amount", Vector3.one));
                break;
            case Kind.Rotate:
                origin = local ? transform.localEulerAngles : transform.eulerAngles;
                Vector3 goal = Axes(args, "rotation", origin);
                to = new Vector3(Near(origin.x, goal.x), Near(origin.y, goal.y), Near(origin.z, goal.z));
                break;
            case Kind.Color:
                renderers = (!args.Contains("includechildren") || (bool)args["includechildren"]) ? GetComponentsInChildren<Renderer>(true) : GetComponents<Renderer>();
                colorsFrom = renderers.Select(r => r.material.color).ToArray();
                break;
            case Kind.Shake:
            case Kind.Punch:
                origin = transform.localPosition; to = Axes(args, "amount", Vector3.zero);
                break;
            case Kind.ShakeRotation:
            case Kind.PunchRotation:
                origin = transform.localEulerAngles; to = Axes(args, "amount", Vector3.zero);
                break;
            case Kind.PunchScale:
                origin = transform.localScale; to = Axes(args, "amount", Vector3.zero);
                break;
        }
        if (args.Contains("speed") && (float)args["speed"] > 0f) time = distance / (float)args["speed"];
        Callback("onstart", args["onstartparams"]);
    }

    static float Near(float from, float to) { return from + Mathf.Repeat(to - from + 180f, 360f) - 180f; }

    float PathLength()
    {
        float length = (path[0] - origin).magnitude;
        for (int i = 1; i < path.Length; i++) length += (path[i] - path[i - 1]).magnitude;
        return length;
    }

    /// <summary>
    /// The path is walked as straight segments from the start point through each point in turn, at
    /// even speed by length. iTween's own path movement follows a curved spline through the points
    /// instead.
    /// </summary>
    Vector3 AlongPath(float t)
    {
        float goal = t * PathLength(), walked = 0f;
        Vector3 last = origin;
        foreach (var p in path)
        {
            float step = (p - last).magnitude;
            if (walked + step >= goal && step > 0f) return Mix(last, p, (goal - walked) / step);
            walked += step; last = p;
        }
        return last;
    }

    static Vector3 Mix(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
    static float Mix(float a, float b, float t) { return a + (b - a) * t; }
    static Color Mix(Color a, Color b, float t) { return new Color(Mix(a.r, b.r, t), Mix(a.g, b.g, t), Mix(a.b, b.b, t), Mix(a.a, b.a, t)); }

    void Apply(float linear)
    {
        bool end = linear >= 1f;
        float t = end ? 1f : linear <= 0f ? 0f : Ease(ease, linear);
        float fade = 1f - linear;
        switch (kind)
        {
            case Kind.Value:
                object value = t >= 1f ? to : t <= 0f ? from : null;
                if (value == null)
                {
                    if (from is float f) value = Mix(f, (float)to, t);
                    else if (from is Vector3 v) value = Mix(v, (Vector3)to, t);
                    else if (from is Color c) value = Mix(c, (Color)to, t);
                    else if (from is Rect r)
                    {
                        Rect g = (Rect)to;
                        value = new Rect(Mix(r.x, g.x, t), Mix(r.y, g.y, t), Mix(r.width, g.width, t), Mix(r.height, g.height, t));
                    }
                }
                Callback("onupdate", value);
                return;
            case Kind.Move:
                Position = path != null ? AlongPath(t) : Mix(origin, (Vector3)to, t);
                break;
            case Kind.MoveBy:
                transform.localPosition = Mix(origin, (Vector3)to, t);
                break;
            case Kind.Scale:
            case Kind.ScaleBy:
                transform.localScale = Mix(origin, (Vector3)to, t);
                break;
            case Kind.Rotate:
                Vector3 e = Mix(origin, (Vector3)to, t);
                if (local) transform.localEulerAngles = e; else transform.eulerAngles = e;
                break;
            case Kind.Color:
                for (int i = 0; i < renderers.Length; i++)
                {
                    Color c0 = colorsFrom[i], goal = c0;
                    if (args.Contains("alpha")) goal.a = (float)args["alpha"];
                    if (args["color"] is Color given) goal = given;
                    foreach (var ch in new[] { "r", "g", "b", "a" })
                        if (args.Contains(ch)) { float v = (float)args[ch]; if (ch == "r") goal.r = v; else if (ch == "g") goal.g = v; else if (ch == "b") goal.b = v; else goal.a = v; }
                    renderers[i].material.color = Mix(c0, goal, t);
                }
                break;
            case Kind.Shake:
                transform.localPosition = end ? origin : origin + Jitter((Vector3)to) * fade;
                break;
            case Kind.ShakeRotation:
                transform.localEulerAngles = end ? origin : origin + Jitter((Vector3)to) * fade;
                break;
            case Kind.Punch:
                transform.localPosition = origin + (Vector3)to * Wave(linear);
                break;
            case Kind.PunchRotation:
                transform.localEulerAngles = origin + (Vector3)to * Wave(linear);
                break;
            case Kind.PunchScale:
                transform.localScale = origin + (Vector3)to * Wave(linear);
                break;
        }
        Callback("onupdate", args["onupdateparams"]);
    }

    static Vector3 Jitter(Vector3 amount)
    {
        return new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z));
    }

    static float Wave(float t) { return t >= 1f ? 0f : Mathf.Sin(t * Mathf.PI * 4f) * (1f - t); }

    /// <summary>A method by name on the target object (the tweened one unless ...target says), or a delegate.</summary>
    void Callback(string key, object param)
    {
        object callback = args[key];
        if (callback == null) return;
        if (callback is Action<object> action) { action(param); return; }
        if (callback is Action plain) { plain(); return; }
        GameObject receiver = args[key + "target"] as GameObject ?? gameObject;
        if (receiver == null) return;
        // A float value reaches a method that takes an int as a whole number.
        if (param is float f && receiver.GetComponents<MonoBehaviour>()
                .Select(m => StandInEngine.FindMethod(m.GetType(), callback.ToString()))
                .Any(m => m != null && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(int)))
            param = Mathf.RoundToInt(f);
        receiver.SendMessage(callback.ToString(), param, SendMessageOptions.DontRequireReceiver);
    }

    void Finish()
    {
        if (done) return;
        done = true;
        Destroy(this);
    }

    static float Ease(EaseType type, float t)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case EaseType.linear: return t;
            case EaseType.easeOutQuad: return -t * (t - 2f);
            case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
            case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
            case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
            case EaseType.easeInOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * Mathf.Pow(t - 1f, 4f);
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeOutBounce:
                if (t < 1f / 2.75f) return 7.5625f * t * t;
                if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
            default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        }
    }
}
