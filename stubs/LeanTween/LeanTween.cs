// Stand-in for the LeanTween tweening library: linear moves and scales of UI rects over game time.
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    public RectTransform target;
    public float time;
    public Vector3 from;
    public Vector3 to;
    public float passed;
    internal bool isScale;
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        Engine.FrameUpdated += Advance;
        Engine.OnReset += tweens.Clear;
    }

    public static LTDescr move(RectTransform rect, Vector3 to, float time)
    {
        return Add(rect, to, time, false);
    }

    public static LTDescr scale(RectTransform rect, Vector3 to, float time)
    {
        return Add(rect, to, time, true);
    }

    static LTDescr Add(RectTransform rect, Vector3 to, float time, bool isScale)
    {
        LTDescr tween = new LTDescr();
        tween.target = rect;
        tween.time = time;
        tween.to = to;
        tween.isScale = isScale;
        if (rect == null)
            return tween;
        tween.from = isScale ? rect.localScale : rect.localPosition;
        // A new tween replaces any running tween of the same kind on the same rect; LeanTween
        // itself lets both run unless one is cancelled.
        tweens.RemoveAll(t => t.target == rect && t.isScale == isScale);
        tweens.Add(tween);
        return tween;
    }

    static void Advance()
    {
        float delta = Time.deltaTime;
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            LTDescr tween = tweens[i];
            if (tween.target == null)
            {
                tweens.RemoveAt(i);
                continue;
            }
            tween.passed += delta;
            bool done = tween.passed >= tween.time;
            Vector3 value = done ? tween.to : Vector3.Lerp(tween.from, tween.to, tween.passed / tween.time);
            if (tween.isScale)
                tween.target.localScale = value;
            else
                tween.target.localPosition = value;
            if (done)
                tweens.RemoveAt(i);
        }
    }
}
