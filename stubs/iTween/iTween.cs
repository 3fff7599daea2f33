// Stand-in for the iTween tweening library: ValueTo, MoveTo and ScaleTo tweened each frame over game time, with ease and loop.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Each call adds one iTween component that keeps its own lower-cased argument table. On the first
/// Update the component reads the starting position or scale, then applies the eased fraction each
/// frame. On reaching the end it either reverses for pingPong or stops, sends oncomplete and
/// removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only two of iTween's ease types exist in this stub. Any other name falls back to easeOutExpo
    /// in Launch.
    /// </summary>
    public enum EaseType { easeInExpo, easeOutExpo }
    public enum LoopType { none, pingPong }

    enum Kind { Value, Move, Scale }

    Kind kind;
    Hashtable args;
    float time = 1f;
    float elapsed;
    EaseType easeType = EaseType.easeOutExpo;
    LoopType loopType = LoopType.none;
    bool isLocal, begun, reverse, stopped;
    float fromValue, toValue;
    Vector3 fromVector, toVector;

    /// <summary>A table of the key and value pairs given one after the other.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash needs an even number of arguments: key, value, key, value, ...");
            return table;
        }
        for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Tweens a number from "from" to "to", sending it to "onupdate" by name each frame.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Value);
    }

    /// <summary>Moves target to "position" (local when "islocal").</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move);
    }

    /// <summary>Scales target to the local scale "scale".</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Launch(target, Hash("scale", scale, "time", time), Kind.Scale);
    }

    /// <summary>Stops and removes every tween on target.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween tween in target.GetComponents<iTween>()) tween.Dispose();
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null) return;
        Hashtable table = new Hashtable();
        foreach (DictionaryEntry e in args) table[e.Key.ToString().ToLowerInvariant()] = e.Value;

        // A new tween takes over from one that drives the same thing: the position, the scale, or the
        // same onupdate message.
        foreach (iTween other in target.GetComponents<iTween>())
            if (!other.stopped && other.args != null && other.kind == kind && (kind != Kind.Value || Equals(other.args["onupdate"], table["onupdate"])))
                other.Dispose();

        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = table;
        // Unlike iTween, this stub never reads delay, onstart, onupdatetarget or oncompleteparams.
        // ValueTo therefore always sends onupdate to the tweened object itself, and a missing from
        // or to counts as 0.
        if (table.ContainsKey("time")) tween.time = ToFloat(table["time"]);
        if (table.ContainsKey("easetype")) tween.easeType = ToEnum(table["easetype"], EaseType.easeOutExpo);
        if (table.ContainsKey("looptype")) tween.loopType = ToEnum(table["looptype"], LoopType.none);
        if (table.ContainsKey("islocal")) tween.isLocal = Convert.ToBoolean(table["islocal"], CultureInfo.InvariantCulture);
        switch (kind)
        {
            case Kind.Value:
                tween.fromValue = table.ContainsKey("from") ? ToFloat(table["from"]) : 0f;
                tween.toValue = table.ContainsKey("to") ? ToFloat(table["to"]) : 0f;
                break;
            case Kind.Move:
                tween.toVector = (Vector3)table["position"];
                break;
            case Kind.Scale:
                tween.toVector = (Vector3)table["scale"];
                break;
        }
    }

    static float ToFloat(object value)
    {
        return Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    static T ToEnum<T>(object value, T fallback) where T : struct
    {
        if (value is T e) return e;
        T parsed;
        return value != null && Enum.TryParse(value.ToString(), true, out parsed) ? parsed : fallback;
    }

    void Update()
    {
        if (stopped || args == null) return;
        if (!begun) Begin();

        elapsed += Time.deltaTime;
        float percent = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(Ease(reverse ? 1f - percent : percent));
        if (percent < 1f) return;

        switch (loopType)
        {
            case LoopType.pingPong:
                elapsed = time > 0f ? elapsed - time : 0f;
                reverse = !reverse;
                break;
            default:
                Complete();
                break;
        }
    }

    /// <summary>Takes the starting value from the object when the tween begins.</summary>
    void Begin()
    {
        begun = true;
        if (kind == Kind.Move) fromVector = isLocal ? transform.localPosition : transform.position;
        else if (kind == Kind.Scale) fromVector = transform.localScale;
    }

    void Apply(float t)
    {
        switch (kind)
        {
            case Kind.Value:
                string message = args["onupdate"] as string;
                if (string.IsNullOrEmpty(message)) return;
                gameObject.SendMessage(message, fromValue + (toValue - fromValue) * t, SendMessageOptions.DontRequireReceiver);
                break;
            case Kind.Move:
                Vector3 position = Vector3.LerpUnclamped(fromVector, toVector, t);
                if (isLocal) transform.localPosition = position;
                else transform.position = position;
                break;
            case Kind.Scale:
                transform.localScale = Vector3.LerpUnclamped(fromVector, toVector, t);
                break;
        }
    }

    /// <summary>The object named by that key, else the tweened object itself.</summary>
    GameObject Receiver(string key)
    {
        object target = args[key];
        if (target == null) return gameObject;
        Component component = target as Component;
        return component != null ? component.gameObject : target as GameObject;
    }

    void Complete()
    {
        stopped = true;
        string message = args["oncomplete"] as string;
        if (!string.IsNullOrEmpty(message))
        {
            GameObject receiver = Receiver("oncompletetarget");
            if (receiver) receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
        Destroy(this);
    }

    void Dispose()
    {
        stopped = true;
        Destroy(this);
    }

    /// <summary>The eased fraction of the way at fraction t of the time.</summary>
    float Ease(float t)
    {
        switch (easeType)
        {
            case EaseType.easeInExpo:
                return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            default:
                return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        }
    }
}
