// Stand-in for the LeanTween tweening package: scale and move of a RectTransform on scaled time
// (unscaled once setIgnoreTimeScale is set), linear or eased in with a bounce, ending on the exact
// target before its completion is called.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only two ease types exist in this stub, unlike LeanTween, which defines many more.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeInBounce
}

/// <summary>
/// This stub's LTDescr offers only ease, time-scale and completion setters, unlike LeanTween's
/// LTDescr, which also has options such as setDelay and looping.
/// </summary>
public class LTDescr
{
    internal RectTransform target;
    internal bool scaling;
    internal Vector3 from, to;
    internal float time, elapsed;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal bool useUnscaledTime;
    internal Action onComplete;

    public LTDescr setEaseInBounce()
    {
        return setEase(LeanTweenType.easeInBounce);
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnscaledTime)
    {
        this.useUnscaledTime = useUnscaledTime;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    internal static float Bounce(float t)
    {
        float[] starts = { 0f, 1.5f / 2.75f, 2.25f / 2.75f, 2.625f / 2.75f };
        float[] lifts = { 0f, 0.75f, 0.9375f, 0.984375f };
        float s = 1f - t;
        int i = s < 1f / 2.75f ? 0 : s < 2f / 2.75f ? 1 : s < 2.5f / 2.75f ? 2 : 3;
        s -= starts[i];
        return 1f - (7.5625f * s * s + lifts[i]);
    }
}

/// <summary>Runs every tween from one hidden object kept across scene loads.</summary>
public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(new LTDescr { target = rectTrans, scaling = true, from = rectTrans.localScale, to = to, time = time });
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(new LTDescr { target = rectTrans, from = rectTrans.localPosition, to = to, time = time });
    }

    static LTDescr Add(LTDescr tween)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.elapsed += tween.useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            float p = Mathf.Clamp01(tween.elapsed / tween.time);
            float e = tween.ease == LeanTweenType.easeInBounce && p < 1f ? LTDescr.Bounce(p) : p;
            Vector3 value = tween.from + (tween.to - tween.from) * e;
            if (tween.scaling)
                tween.target.localScale = value;
            else
                tween.target.localPosition = value;
            if (p >= 1f)
            {
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }
}
