// Stand-in for LeanTween as the game's modified Fungus carries it (global namespace): value, move, moveX and
// color tweens that run on the frame loop for their duration (linearly), call their update callback each frame
// and their completion callback at the end. Written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear }

public class LeanTween : MonoBehaviour
{
    private static LeanTween runner;
    private List<LTDescr> tweens = new List<LTDescr>();

    private static LTDescr Add(GameObject target, float from, float to, float time, Action<float> apply)
    {
        if (runner == null)
        {
            var host = new GameObject("~LeanTween");
            DontDestroyOnLoad(host);
            runner = host.AddComponent<LeanTween>();
        }
        var tween = new LTDescr(target, from, to, time, apply);
        runner.tweens.Add(tween);
        return tween;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, from, to, time, null);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, from, to, time, callOnUpdate);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 start = gameObject.transform.position;
        return Add(gameObject, 0f, 1f, time, t => gameObject.transform.position = Vector3.Lerp(start, to, t));
    }

    public static LTDescr moveX(RectTransform rectTransform, float to, float time)
    {
        Vector2 start = rectTransform.anchoredPosition;
        return Add(rectTransform.gameObject, start.x, to, time, x => rectTransform.anchoredPosition = new Vector2(x, start.y));
    }

    public static LTDescr color(RectTransform rectTransform, Color to, float time)
    {
        Graphic graphic = rectTransform.GetComponent<Graphic>();
        Color start = graphic != null ? graphic.color : to;
        return Add(rectTransform.gameObject, 0f, 1f, time, t => { if (graphic != null) graphic.color = Color.Lerp(start, to, t); });
    }

    /// <summary>Ends the object's tweens where they are, calling their completion if asked to.</summary>
    public static void cancel(GameObject gameObject, bool callOnComplete)
    {
        if (runner == null || gameObject == null) return;
        foreach (LTDescr tween in runner.tweens.ToArray())
        {
            if (!ReferenceEquals(tween.target, gameObject)) continue;
            runner.tweens.Remove(tween);
            if (callOnComplete && tween.onComplete != null) tween.onComplete();
        }
    }

    private void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            if (tween.Step(Time.deltaTime))
            {
                tweens.Remove(tween);
                if (tween.onComplete != null) tween.onComplete();
            }
        }
    }
}

public class LTDescr
{
    internal readonly GameObject target;
    private readonly float from;
    private readonly float to;
    private readonly float time;
    private readonly Action<float> apply;
    private float passed;
    private Action<float> onUpdate;
    internal Action onComplete;

    internal LTDescr(GameObject target, float from, float to, float time, Action<float> apply)
    {
        this.target = target;
        this.from = from;
        this.to = to;
        this.time = time;
        this.apply = apply;
    }

    public LeanTweenType easeType { get; private set; }

    public LTDescr setEase(LeanTweenType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Advances the tween; true when it has reached its end.</summary>
    internal bool Step(float deltaTime)
    {
        passed += deltaTime;
        float t = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
        float value = Mathf.Lerp(from, to, t);
        if (apply != null) apply(value);
        if (onUpdate != null) onUpdate(value);
        return t >= 1f;
    }
}
