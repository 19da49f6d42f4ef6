// Stand-in for the iTween tweening plug-in: each call adds an iTween component that animates its target over frames.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// iTween's own EaseType list also has quart, quint, circ, bounce, elastic and punch curves,
    /// which this stub leaves out.
    /// </summary>
    public enum EaseType
    {
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInCubic,
        easeOutCubic,
        easeInOutCubic,
        easeInSine,
        easeOutSine,
        easeInOutSine,
        easeInExpo,
        easeOutExpo,
        easeInOutExpo,
        linear,
        spring,
        easeInBack,
        easeOutBack,
        easeInOutBack
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    private enum Kind
    {
        Move,
        Scale,
        Rotate,
        ShakePosition,
        ShakeRotation,
        ShakeScale,
        Value
    }

    private Kind kind;
    private Hashtable args;
    private bool isLocal;
    private float duration = 1f;
    private float delay;
    private EaseType easeType = EaseType.easeOutExpo;
    private LoopType loopType = LoopType.none;
    private bool realTime;
    private float elapsed;
    private bool running;
    private bool dead;
    private bool reverse;
    private Vector3 from;
    private Vector3 to;
    private object valueFrom;
    private object valueTo;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args);
    }

    public static void MoveFrom(GameObject target, Vector3 position, float time)
    {
        MoveFrom(target, Hash("position", position, "time", time));
    }

    // Jumps to the given position now and tweens back to where the target was.
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Hashtable clean = Clean(args);
        if (target == null || clean == null)
        {
            return;
        }
        bool local = GetBool(clean, "islocal", false);
        Transform t = target.transform;
        Vector3 current = local ? t.localPosition : t.position;
        Vector3 start = ReadVector(clean, "position", current, local);
        if (local)
        {
            t.localPosition = start;
        }
        else
        {
            t.position = start;
        }
        clean["position"] = current;
        clean.Remove("x");
        clean.Remove("y");
        clean.Remove("z");
        Launch(target, Kind.Move, clean);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args);
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        RotateTo(target, Hash("rotation", rotation, "time", time));
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Rotate, args);
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        ShakePosition(target, Hash("amount", amount, "time", time));
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, Kind.ShakePosition, args);
    }

    public static void ShakeRotation(GameObject target, Vector3 amount, float time)
    {
        ShakeRotation(target, Hash("amount", amount, "time", time));
    }

    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        Launch(target, Kind.ShakeRotation, args);
    }

    public static void ShakeScale(GameObject target, Vector3 amount, float time)
    {
        ShakeScale(target, Hash("amount", amount, "time", time));
    }

    public static void ShakeScale(GameObject target, Hashtable args)
    {
        Launch(target, Kind.ShakeScale, args);
    }

    // Tweens a float, Vector2, Vector3 or Color from "from" to "to" and sends each value to "onupdate".
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Value, args);
    }

    public static void Stop(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Kill();
        }
    }

    private static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        Hashtable clean = Clean(args);
        if (target == null || clean == null)
        {
            return;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.Setup(kind, clean);
    }

    private static Hashtable Clean(Hashtable args)
    {
        if (args == null)
        {
            return null;
        }
        Hashtable clean = new Hashtable(args.Count);
        foreach (DictionaryEntry entry in args)
        {
            clean[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        }
        return clean;
    }

    private void Setup(Kind tweenKind, Hashtable tweenArgs)
    {
        kind = tweenKind;
        args = tweenArgs;
        isLocal = GetBool(args, "islocal", false);
        // Only islocal, time, delay, ignoretimescale, easetype and looptype are read here; keys
        // such as speed, onstart, orienttopath, looktarget and name are ignored, while iTween acts
        // on them.
        duration = Math.Max(0f, GetFloat(args, "time", 1f));
        delay = Math.Max(0f, GetFloat(args, "delay", 0f));
        realTime = GetBool(args, "ignoretimescale", false);
        easeType = ReadEnum<EaseType>(args, "easetype", EaseType.easeOutExpo);
        loopType = ReadEnum<LoopType>(args, "looptype", LoopType.none);
        if (kind == Kind.ShakePosition || kind == Kind.ShakeRotation || kind == Kind.ShakeScale)
        {
            easeType = EaseType.linear;
        }
    }

    private void Update()
    {
        if (dead || args == null)
        {
            return;
        }
        float dt = realTime ? UnityEngine.Time.unscaledDeltaTime : UnityEngine.Time.deltaTime;
        if (!running)
        {
            delay -= dt;
            if (delay > 0f)
            {
                return;
            }
            dt = -delay;
            BeginTween();
        }
        elapsed += dt;
        if (elapsed < duration)
        {
            Apply(elapsed / duration);
            return;
        }
        Apply(1f);
        CallBack("oncomplete", "oncompletetarget", "oncompleteparams", null);
        if (dead)
        {
            return;
        }
        if (loopType == LoopType.none)
        {
            Kill();
        }
        else
        {
            elapsed = duration > 0f ? Math.Min(elapsed - duration, duration) : 0f;
            if (loopType == LoopType.pingPong)
            {
                reverse = !reverse;
            }
        }
    }

    private void BeginTween()
    {
        running = true;
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.running && !other.dead && other.kind == kind && kind != Kind.Value)
            {
                other.Kill();
            }
        }
        Transform t = transform;
        switch (kind)
        {
            case Kind.Move:
                from = isLocal ? t.localPosition : t.position;
                to = ReadVector(args, "position", from, isLocal);
                break;
            case Kind.Scale:
                from = t.localScale;
                to = ReadVector(args, "scale", from, true);
                break;
            case Kind.Rotate:
                from = isLocal ? t.localEulerAngles : t.eulerAngles;
                to = ReadVector(args, "rotation", from, isLocal);
                break;
            case Kind.ShakePosition:
                from = isLocal ? t.localPosition : t.position;
                to = ReadVector(args, "amount", Vector3.zero, isLocal);
                break;
            case Kind.ShakeRotation:
                from = isLocal ? t.localEulerAngles : t.eulerAngles;
                to = ReadVector(args, "amount", Vector3.zero, isLocal);
                break;
            case Kind.ShakeScale:
                from = t.localScale;
                to = ReadVector(args, "amount", Vector3.zero, true);
                break;
            case Kind.Value:
                valueFrom = args["from"];
                valueTo = args["to"];
                break;
        }
    }

    private void Apply(float percentage)
    {
        float p = reverse ? 1f - percentage : percentage;
        float e = Ease(easeType, p);
        Transform t = transform;
        switch (kind)
        {
            case Kind.Move:
                SetPosition(t, from + (to - from) * e);
                break;
            case Kind.Scale:
                t.localScale = from + (to - from) * e;
                break;
            case Kind.Rotate:
                Vector3 angles = new Vector3(
                    from.x + Mathf.DeltaAngle(from.x, to.x) * e,
                    from.y + Mathf.DeltaAngle(from.y, to.y) * e,
                    from.z + Mathf.DeltaAngle(from.z, to.z) * e);
                if (isLocal)
                {
                    t.localEulerAngles = angles;
                }
                else
                {
                    t.eulerAngles = angles;
                }
                break;
            case Kind.ShakePosition:
                SetPosition(t, from + Shake(to, percentage));
                break;
            case Kind.ShakeRotation:
                if (isLocal)
                {
                    t.localEulerAngles = from + Shake(to, percentage);
                }
                else
                {
                    t.eulerAngles = from + Shake(to, percentage);
                }
                break;
            case Kind.ShakeScale:
                t.localScale = from + Shake(to, percentage);
                break;
            case Kind.Value:
                object value = Interpolate(valueFrom, valueTo, e);
                CallBack("onupdate", "onupdatetarget", null, value);
                return;
        }
        if (args.ContainsKey("onupdate"))
        {
            CallBack("onupdate", "onupdatetarget", "onupdateparams", null);
        }
    }

    private void SetPosition(Transform t, Vector3 position)
    {
        if (isLocal)
        {
            t.localPosition = position;
        }
        else
        {
            t.position = position;
        }
    }

    // A random offset within the amount that dies down to nothing at the end.
    private static Vector3 Shake(Vector3 amount, float percentage)
    {
        if (percentage >= 1f)
        {
            return Vector3.zero;
        }
        float left = 1f - percentage;
        return new Vector3(
            UnityEngine.Random.Range(-amount.x * left, amount.x * left),
            UnityEngine.Random.Range(-amount.y * left, amount.y * left),
            UnityEngine.Random.Range(-amount.z * left, amount.z * left));
    }

    /// <summary>
    /// Rect values, which iTween's ValueTo also tweens, fall through to Convert.ToSingle here and
    /// throw InvalidCastException.
    /// </summary>
    private static object Interpolate(object a, object b, float e)
    {
        if (a is Vector3 || b is Vector3)
        {
            Vector3 va = a is Vector3 ? (Vector3)a : Vector3.zero;
            Vector3 vb = b is Vector3 ? (Vector3)b : Vector3.zero;
            return va + (vb - va) * e;
        }
        if (a is Vector2 || b is Vector2)
        {
            Vector2 va = a is Vector2 ? (Vector2)a : Vector2.zero;
            Vector2 vb = b is Vector2 ? (Vector2)b : Vector2.zero;
            return va + (vb - va) * e;
        }
        if (a is Color || b is Color)
        {
            Color ca = a is Color ? (Color)a : Color.clear;
            Color cb = b is Color ? (Color)b : Color.clear;
            return ca + (cb - ca) * e;
        }
        float fa = a == null ? 0f : Convert.ToSingle(a);
        float fb = b == null ? 0f : Convert.ToSingle(b);
        return fa + (fb - fa) * e;
    }

    private void CallBack(string methodKey, string targetKey, string paramsKey, object value)
    {
        string method = args[methodKey] as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        GameObject receiver = args[targetKey] as GameObject;
        if (receiver == null)
        {
            receiver = gameObject;
        }
        object parameter = paramsKey != null ? args[paramsKey] : value;
        if (parameter == null)
        {
            receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            receiver.SendMessage(method, parameter, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Kill()
    {
        if (dead)
        {
            return;
        }
        dead = true;
        enabled = false;
        Destroy(this);
    }

    private static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInQuad: return In(2, t);
            case EaseType.easeOutQuad: return Out(2, t);
            case EaseType.easeInOutQuad: return InOut(2, t);
            case EaseType.easeInCubic: return In(3, t);
            case EaseType.easeOutCubic: return Out(3, t);
            case EaseType.easeInOutCubic: return InOut(3, t);
            case EaseType.easeInSine: return In(10, t);
            case EaseType.easeOutSine: return Out(10, t);
            case EaseType.easeInOutSine: return InOut(10, t);
            case EaseType.easeInExpo: return In(11, t);
            case EaseType.easeOutExpo: return Out(11, t);
            case EaseType.easeInOutExpo: return InOut(11, t);
            case EaseType.easeInBack: return In(12, t);
            case EaseType.easeOutBack: return Out(12, t);
            case EaseType.easeInOutBack: return InOut(12, t);
            // iTween's spring is a separate damped curve; here spring reuses the ease-out back
            // curve, so it overshoots once and settles.
            case EaseType.spring: return Out(12, t);
            default: return t;
        }
    }

    // Ease-in curves: 2..3 powers, 10 sine, 11 exponential, 12 back (overshoots).
    private static float In(int curve, float t)
    {
        switch (curve)
        {
            case 10: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case 11: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case 12: return t * t * (2.70158f * t - 1.70158f);
            default: return Mathf.Pow(t, curve);
        }
    }

    private static float Out(int curve, float t)
    {
        return t >= 1f ? 1f : 1f - In(curve, 1f - t);
    }

    private static float InOut(int curve, float t)
    {
        return t < 0.5f ? In(curve, t * 2f) / 2f : 1f - In(curve, 2f - t * 2f) / 2f;
    }

    // "position"/"scale"/"rotation"/"amount" as a Vector3, Vector2 or Transform, then "x", "y", "z" override single axes.
    private static Vector3 ReadVector(Hashtable table, string key, Vector3 fallback, bool local)
    {
        Vector3 v = fallback;
        object raw = table[key];
        if (raw is Vector3)
        {
            v = (Vector3)raw;
        }
        else if (raw is Vector2)
        {
            Vector2 v2 = (Vector2)raw;
            v = new Vector3(v2.x, v2.y, fallback.z);
        }
        else if (raw is Transform)
        {
            Transform t = (Transform)raw;
            if (key == "rotation")
            {
                v = local ? t.localEulerAngles : t.eulerAngles;
            }
            else if (key == "scale")
            {
                v = t.localScale;
            }
            else
            {
                v = local ? t.localPosition : t.position;
            }
        }
        if (table.ContainsKey("x"))
        {
            v.x = GetFloat(table, "x", v.x);
        }
        if (table.ContainsKey("y"))
        {
            v.y = GetFloat(table, "y", v.y);
        }
        if (table.ContainsKey("z"))
        {
            v.z = GetFloat(table, "z", v.z);
        }
        return v;
    }

    private static float GetFloat(Hashtable table, string key, float fallback)
    {
        object raw = table[key];
        if (raw == null)
        {
            return fallback;
        }
        try
        {
            return Convert.ToSingle(raw);
        }
        catch (Exception)
        {
            return fallback;
        }
    }

    private static bool GetBool(Hashtable table, string key, bool fallback)
    {
        object raw = table[key];
        if (raw is bool)
        {
            return (bool)raw;
        }
        if (raw is string)
        {
            bool parsed;
            if (bool.TryParse((string)raw, out parsed))
            {
                return parsed;
            }
        }
        return fallback;
    }

    private static T ReadEnum<T>(Hashtable table, string key, T fallback) where T : struct
    {
        object raw = table[key];
        if (raw is T)
        {
            return (T)raw;
        }
        if (raw is string)
        {
            T parsed;
            if (Enum.TryParse<T>((string)raw, true, out parsed))
            {
                return parsed;
            }
            Debug.LogWarning("iTween: unknown " + key + " '" + raw + "', using " + fallback);
        }
        return fallback;
    }
}
