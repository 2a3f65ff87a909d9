// Stand-in for iTween as the game's modified Fungus carries it (global namespace): each tween is a component on
// its target that runs on the frame loop for its time (after its delay, linearly), calls "onstart", "onupdate"
// (with the value) and "oncomplete", given as Action<object> or as a method name sent to "on...target" with
// "on...params". Written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInOutCubic, easeOutBack, easeOutCirc, easeOutCubic, easeOutQuad, easeOutQuart, easeOutSine, linear }

    public enum LoopType { none }

    private Dictionary<string, object> args;
    private Func<iTween, Func<float, object>> begin;
    private Func<float, object> step;
    private float passed;
    private bool done;

    public string tweenName { get; private set; }

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    /// <summary>Moves to "position", to the given "x"/"y"/"z", or along "path" (local with "islocal").</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, tween =>
        {
            bool local = tween.Arg("islocal") is bool && (bool)tween.Arg("islocal");
            Vector3 start = tween.GetPosition(local);
            var path = tween.Arg("path") as Vector3[];
            object position = tween.Arg("position");
            Vector3 end = position is Transform ? ((Transform)position).position : position is Vector3 ? (Vector3)position : tween.Axes(start, false);
            return t =>
            {
                Vector3 p = path != null && path.Length > 0 ? AlongPath(path, t) : Vector3.Lerp(start, end, t);
                tween.SetPosition(p, local);
                return p;
            };
        });
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        MoveAdd(target, args);
    }

    /// <summary>Moves by "amount" (or the given "x"/"y"/"z").</summary>
    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, tween =>
        {
            Vector3 start = tween.GetPosition(false);
            object amount = tween.Arg("amount");
            Vector3 end = start + (amount is Vector3 ? (Vector3)amount : tween.Axes(Vector3.zero, true));
            return t =>
            {
                Vector3 p = Vector3.Lerp(start, end, t);
                tween.SetPosition(p, false);
                return p;
            };
        });
    }

    /// <summary>Shakes for its time and ends where it started (nothing moves here).</summary>
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, args, tween => t => null);
    }

    /// <summary>Tweens "from" to "to" (numbers as float, Vector2, Vector3 or Color) and passes the value to "onupdate".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, tween =>
        {
            object from = tween.Arg("from"), to = tween.Arg("to");
            if (from is Vector2 && to is Vector2) return t => Vector2.Lerp((Vector2)from, (Vector2)to, t);
            if (from is Vector3 && to is Vector3) return t => Vector3.Lerp((Vector3)from, (Vector3)to, t);
            if (from is Color && to is Color) return t => Color.Lerp((Color)from, (Color)to, t);
            float a = Convert.ToSingle(from), b = Convert.ToSingle(to);
            return t => Mathf.Lerp(a, b, t);
        });
    }

    /// <summary>Stops the target's tweens; nothing is called back.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) tween.Halt();
    }

    public static void StopByName(string name)
    {
        foreach (iTween tween in FindObjectsOfType<iTween>()) if (tween.tweenName == name) tween.Halt();
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) if (tween.tweenName == name) tween.Halt();
    }

    private static void Launch(GameObject target, Hashtable args, Func<iTween, Func<float, object>> begin)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry entry in args) tween.args[entry.Key.ToString()] = entry.Value;
        tween.tweenName = tween.Arg("name") as string;
        tween.begin = begin;
    }

    private void Update()
    {
        if (done) return;
        passed += Time.deltaTime;
        float delay = Arg("delay") == null ? 0f : Convert.ToSingle(Arg("delay"));
        if (passed < delay) return;
        if (step == null)
        {
            step = begin(this);
            Call("onstart", Arg("onstartparams"));
            if (done) return;
        }
        float time = Arg("time") == null ? 1f : Convert.ToSingle(Arg("time"));
        float t = time > 0f ? Mathf.Clamp01((passed - delay) / time) : 1f;
        object value = step(t);
        Call("onupdate", value);
        if (done || t < 1f) return;
        Halt();
        Call("oncomplete", Arg("oncompleteparams"));
    }

    private void Halt()
    {
        done = true;
        Destroy(this);
    }

    private object Arg(string key)
    {
        object value;
        return args != null && args.TryGetValue(key, out value) ? value : null;
    }

    private void Call(string callback, object param)
    {
        object handler = Arg(callback);
        if (handler is Action<object>)
        {
            ((Action<object>)handler)(param);
        }
        else if (handler is string)
        {
            GameObject receiver = Arg(callback + "target") as GameObject;
            (receiver != null ? receiver : gameObject).SendMessage((string)handler, param, SendMessageOptions.DontRequireReceiver);
        }
    }

    private Vector3 GetPosition(bool local) { return local ? transform.localPosition : transform.position; }

    private void SetPosition(Vector3 p, bool local)
    {
        if (local) transform.localPosition = p;
        else transform.position = p;
    }

    /// <summary>The "x", "y", "z" given, over the base vector (added to it when adding).</summary>
    private Vector3 Axes(Vector3 basis, bool add)
    {
        Func<string, float, float> axis = (key, v) => Arg(key) == null ? v : (add ? v : 0f) + Convert.ToSingle(Arg(key));
        return new Vector3(axis("x", basis.x), axis("y", basis.y), axis("z", basis.z));
    }

    private static Vector3 AlongPath(Vector3[] path, float t)
    {
        if (path.Length == 1) return path[0];
        float at = t * (path.Length - 1);
        int i = Math.Min((int)at, path.Length - 2);
        return Vector3.Lerp(path[i], path[i + 1], at - i);
    }
}
