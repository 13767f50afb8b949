// Stand-in for the iTween plug-in: tweens run as iTween components on the target object, advanced in their
// Update by simulated time (Time.deltaTime, or unscaledDeltaTime with "ignoretimescale"). Callbacks (onstart,
// onupdate, oncomplete) are sent by method name with SendMessage to the target, or to "...target" objects.
// ValueTo tweens float (ints / doubles are taken as floats), Vector2, Vector3 and Color; MoveBy / RotateBy
// move / turn by an amount, with loop or pingPong. A tween ends exactly at its end value, then oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
        easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    public enum LoopType { none, loop, pingPong }

    /// <summary>Defaults as iTween has them (ValueTo uses linear when no easetype is given).</summary>
    static class Defaults
    {
        public static float time = 1f;
        public static float delay = 0f;
        public static EaseType easeType = EaseType.easeOutExpo;
        public static LoopType loopType = LoopType.none;
        public static Space space = Space.Self;
    }

    // ---- the running tween ----
    public string type;      // "value", "move", "rotate"
    public string method;    // "float", "vector2", "vector3", "color", "by"
    public EaseType easeType;
    public float time;
    public float delay;
    public LoopType loopType;
    public bool isRunning;
    public string _name;

    Hashtable tweenArguments;
    bool useRealTime;
    bool stopped;
    bool reverse;
    float delayLeft;
    float runningTime;
    object from, to;         // value tweens
    Vector3 amount;          // MoveBy / RotateBy
    Vector3 applied;         // part of the amount applied so far
    Space space;

    // ------------------------------------------------------------------ API

    /// <summary>Key / value pairs into a Hashtable (an odd count is an error, as in iTween).</summary>
    public static Hashtable Hash(params object[] args)
    {
        var hashTable = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        for (int i = 0; i < args.Length - 1; i += 2) hashTable.Add(args[i], args[i + 1]);
        return hashTable;
    }

    /// <summary>Tweens a value from "from" to "to" and sends it to "onupdate" every frame.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        if (target == null || !args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to"))
        {
            Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.  The supplied 'onupdate' callback must accept a single argument that is the same type as the supplied 'from' and 'to' properties!");
            return;
        }
        object f = args["from"];
        // Only floats, Vector2, Vector3 and Color are accepted here, so a Rect fails with the
        // error below; iTween itself also interpolates Rect values.
        string m = f is float ? "float" : f is Vector2 ? "vector2" : f is Vector3 ? "vector3" : f is Color ? "color" : null;
        if (m == null || args["to"] == null || args["to"].GetType() != f.GetType())
        {
            Debug.LogError("iTween Error: ValueTo() only works with interpolating Vector3s, Vector2s, floats, ints and Colors!");
            return;
        }
        args["type"] = "value";
        args["method"] = m;
        if (!args.Contains("easetype")) args["easetype"] = EaseType.linear;
        Launch(target, args);
    }

    /// <summary>Moves the object by "amount" (or "x", "y", "z") over "time", in "space" (default Self).</summary>
    public static void MoveBy(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        args["type"] = "move";
        args["method"] = "by";
        Launch(target, args);
    }

    /// <summary>Turns the object by "amount" (or "x", "y", "z") revolutions (1 = 360 degrees) over "time".</summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        args["type"] = "rotate";
        args["method"] = "by";
        Launch(target, args);
    }

    /// <summary>Stops every tween on the object.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween item in target.GetComponents<iTween>()) item.Dispose();
    }

    /// <summary>Stops the tweens named so on the object.</summary>
    public static void StopByName(GameObject target, string name)
    {
        if (target == null) return;
        foreach (iTween item in target.GetComponents<iTween>())
            if (item._name == name) item.Dispose();
    }

    /// <summary>Stops the tweens named so on every object.</summary>
    public static void StopByName(string name)
    {
        foreach (iTween item in FindObjectsOfType<iTween>(true))
            if (item._name == name) item.Dispose();
    }

    /// <summary>iTween warms itself up on the object; the stand-in needs no preparation.</summary>
    public static void Init(GameObject target) { }

    // ------------------------------------------------------------------ set-up

    /// <summary>Keys to lower case and ints / doubles to floats, as iTween does.</summary>
    static Hashtable CleanArgs(Hashtable args)
    {
        var clean = new Hashtable(args == null ? 0 : args.Count);
        if (args == null) return clean;
        foreach (DictionaryEntry item in args)
        {
            object key = item.Key is string s ? s.ToLowerInvariant() : item.Key;
            object value = item.Value;
            // Longs, shorts and decimals become floats here as well; iTween converts only ints and
            // doubles.
            if (value is int || value is double || value is long || value is short || value is decimal) value = Convert.ToSingle(value);
            clean[key] = value;
        }
        return clean;
    }

    /// <summary>
    /// There is no conflict check here. A second MoveBy or RotateBy on the same object runs
    /// alongside the first and their steps add up, whereas iTween stops the older tween of the same
    /// type.
    /// </summary>
    static void Launch(GameObject target, Hashtable args)
    {
        if (target == null) return;
        iTween tween = target.AddComponent<iTween>();
        tween.Setup(args);
    }

    void Setup(Hashtable args)
    {
        tweenArguments = args;
        type = (string)args["type"];
        method = (string)args["method"];
        _name = args["name"] as string;
        time = args.Contains("time") ? ToFloat(args["time"]) : Defaults.time;
        delay = args.Contains("delay") ? ToFloat(args["delay"]) : Defaults.delay;
        easeType = args.Contains("easetype") ? ParseEnum(args["easetype"], Defaults.easeType) : Defaults.easeType;
        loopType = args.Contains("looptype") ? ParseEnum(args["looptype"], Defaults.loopType) : Defaults.loopType;
        useRealTime = args.Contains("ignoretimescale") && args["ignoretimescale"] is bool b && b;
        space = args["space"] is Space sp ? sp : Defaults.space;
        if (type == "value")
        {
            from = args["from"];
            to = args["to"];
        }
        else
        {
            amount = args["amount"] is Vector3 a ? a : args["amount"] is Vector2 a2 ? (Vector3)a2 : Vector3.zero;
            if (args.Contains("x")) amount.x = ToFloat(args["x"]);
            if (args.Contains("y")) amount.y = ToFloat(args["y"]);
            if (args.Contains("z")) amount.z = ToFloat(args["z"]);
        }
        delayLeft = delay;
        isRunning = false;
    }

    static float ToFloat(object o) { return o == null ? 0f : Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture); }

    static T ParseEnum<T>(object o, T fallback) where T : struct
    {
        if (o is T t) return t;
        T parsed;
        if (o is string s && Enum.TryParse(s, true, out parsed)) return parsed;
        return fallback;
    }

    // ------------------------------------------------------------------ running

    void Update()
    {
        if (stopped || tweenArguments == null) return;
        float dt = useRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!isRunning)
        {
            delayLeft -= dt;
            if (delayLeft > 0f) return;
            bool first = runningTime == 0f && !reverse && applied == Vector3.zero;
            isRunning = true;
            if (first) CallBack("onstart");
            if (stopped) return;
        }

        runningTime += dt;
        float percentage = time <= 0f ? 1f : Mathf.Clamp01(runningTime / time);
        bool segmentDone = percentage >= 1f;
        Apply(reverse ? 1f - percentage : percentage);
        if (segmentDone && !stopped) Complete();
    }

    /// <summary>Applies the tween at percentage p (0 = start, 1 = end: exactly the end value).</summary>
    void Apply(float p)
    {
        float f = p >= 1f ? 1f : p <= 0f ? 0f : Ease(easeType, p);
        if (type == "value")
        {
            object value;
            switch (method)
            {
                case "vector2": value = Vector2.LerpUnclamped((Vector2)from, (Vector2)to, f); break;
                case "vector3": value = Vector3.LerpUnclamped((Vector3)from, (Vector3)to, f); break;
                case "color":
                    Color a = (Color)from, b = (Color)to;
                    value = new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
                    break;
                default:
                    float x = (float)from, y = (float)to;
                    value = p >= 1f ? y : x + (y - x) * f;
                    break;
            }
            CallBack("onupdate", value);
            return;
        }

        Vector3 now = amount * f;
        Vector3 step = now - applied;
        applied = now;
        if (type == "move") transform.Translate(step, space);
        else if (type == "rotate") transform.Rotate(step * 360f, space);
        CallBack("onupdate");
    }

    void Complete()
    {
        isRunning = false;
        if (loopType == LoopType.none)
        {
            Dispose();
        }
        else
        {
            if (loopType == LoopType.loop) Apply(0f);   // back to the start (the "by" amount undone)
            else reverse = !reverse;
            runningTime = 0f;
            delayLeft = delay;
        }
        CallBack("oncomplete");
    }

    /// <summary>Stops this tween at once (the component goes at the end of the frame).</summary>
    void Dispose()
    {
        stopped = true;
        isRunning = false;
        Destroy(this);
    }

    void CallBack(string callbackType) { CallBack(callbackType, tweenArguments[callbackType + "params"]); }

    void CallBack(string callbackType, object param)
    {
        if (!(tweenArguments[callbackType] is string methodName) || methodName.Length == 0) return;
        GameObject target = tweenArguments[callbackType + "target"] as GameObject;
        if (target == null) target = gameObject;
        if (target == null) return;
        target.SendMessage(methodName, param, SendMessageOptions.DontRequireReceiver);
    }

    // ------------------------------------------------------------------ ease curves (fraction of the change at t in 0..1)

    static float Ease(EaseType ease, float t)
    {
        const float PI = Mathf.PI;
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return -t * (t - 2);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -2 * t * t + 4 * t - 1;
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: { float u = t - 1; return u * u * u + 1; }
            case EaseType.easeInOutCubic: { if (t < 0.5f) return 4 * t * t * t; float u = 2 * t - 2; return 0.5f * (u * u * u + 2); }
            case EaseType.easeInQuart: return t * t * t * t;
            case EaseType.easeOutQuart: { float u = t - 1; return -(u * u * u * u - 1); }
            case EaseType.easeInOutQuart: { if (t < 0.5f) return 8 * t * t * t * t; float u = 2 * t - 2; return -0.5f * (u * u * u * u - 2); }
            case EaseType.easeInQuint: return t * t * t * t * t;
            case EaseType.easeOutQuint: { float u = t - 1; return u * u * u * u * u + 1; }
            case EaseType.easeInOutQuint: { if (t < 0.5f) return 16 * t * t * t * t * t; float u = 2 * t - 2; return 0.5f * (u * u * u * u * u + 2); }
            case EaseType.easeInSine: return 1 - Mathf.Cos(t * PI / 2);
            case EaseType.easeOutSine: return Mathf.Sin(t * PI / 2);
            case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(PI * t) - 1);
            case EaseType.easeInExpo: return Mathf.Pow(2, 10 * (t - 1));
            case EaseType.easeOutExpo: return -Mathf.Pow(2, -10 * t) + 1;
            case EaseType.easeInOutExpo: return t < 0.5f ? 0.5f * Mathf.Pow(2, 10 * (2 * t - 1)) : 0.5f * (-Mathf.Pow(2, -10 * (2 * t - 1)) + 2);
            case EaseType.easeInCirc: return -(Mathf.Sqrt(1 - t * t) - 1);
            case EaseType.easeOutCirc: { float u = t - 1; return Mathf.Sqrt(1 - u * u); }
            case EaseType.easeInOutCirc: { if (t < 0.5f) { float u = 2 * t; return -0.5f * (Mathf.Sqrt(1 - u * u) - 1); } float w = 2 * t - 2; return 0.5f * (Mathf.Sqrt(1 - w * w) + 1); }
            case EaseType.spring: return (Mathf.Sin(t * PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + (1.2f * (1f - t)));
            case EaseType.easeInBounce: return 1 - Bounce(1 - t);
            case EaseType.easeOutBounce: return Bounce(t);
            case EaseType.easeInOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) * 0.5f : Bounce(2 * t - 1) * 0.5f + 0.5f;
            case EaseType.easeInBack: { const float s = 1.70158f; return t * t * ((s + 1) * t - s); }
            case EaseType.easeOutBack: { const float s = 1.70158f; float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
            case EaseType.easeInOutBack:
            {
                const float s = 1.70158f * 1.525f;
                float u = 2 * t;
                if (u < 1) return 0.5f * (u * u * ((s + 1) * u - s));
                u -= 2;
                return 0.5f * (u * u * ((s + 1) * u + s) + 2);
            }
            case EaseType.easeInElastic: { const float p = 0.3f, s = p / 4; float u = t - 1; return -(Mathf.Pow(2, 10 * u) * Mathf.Sin((u - s) * (2 * PI) / p)); }
            case EaseType.easeOutElastic: { const float p = 0.3f, s = p / 4; return Mathf.Pow(2, -10 * t) * Mathf.Sin((t - s) * (2 * PI) / p) + 1; }
            case EaseType.easeInOutElastic:
            {
                const float p = 0.3f * 1.5f, s = p / 4;
                float u = 2 * t - 1;
                if (u < 0) return -0.5f * (Mathf.Pow(2, 10 * u) * Mathf.Sin((u - s) * (2 * PI) / p));
                return Mathf.Pow(2, -10 * u) * Mathf.Sin((u - s) * (2 * PI) / p) * 0.5f + 1;
            }
            case EaseType.punch: return t <= 0f || t >= 1f ? 0f : Mathf.Pow(2, -10 * t) * Mathf.Sin(t * (2 * PI) / 0.3f);
            default: return t;
        }
    }

    static float Bounce(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
