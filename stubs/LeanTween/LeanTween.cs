// Stand-in for LeanTween (tweening plug-in): tweens that the frames advance.
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal CanvasGroup group;
    internal float from;
    internal float to;
    internal float time;
    internal float passed;
}

public class LeanTween
{
    internal static readonly List<LTDescr> Tweens = new List<LTDescr>();

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        LTDescr tween = new LTDescr { group = canvasGroup, from = canvasGroup.alpha, to = to, time = time };
        Tweens.Add(tween);
        return tween;
    }

    /// <summary>
    /// Moves each tween on by the frame's time; a finished one, or one whose group is gone, is
    /// dropped.
    /// </summary>
    internal static void Advance(float deltaTime)
    {
        foreach (LTDescr tween in Tweens.ToArray())
        {
            if (tween.group == null)
            {
                Tweens.Remove(tween);
                continue;
            }
            tween.passed += deltaTime;
            float t = tween.time <= 0 ? 1 : Mathf.Clamp(tween.passed / tween.time, 0, 1);
            tween.group.alpha = tween.from + (tween.to - tween.from) * t;
            if (t >= 1)
            {
                Tweens.Remove(tween);
            }
        }
    }
}
