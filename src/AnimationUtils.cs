using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

namespace Vellatix
{
public class SplinePoint
{
    public readonly Vector2 pos;
    public readonly float tan;
    public readonly float dist;

    public SplinePoint(float x, float y, float tan, float dist)
    {
        pos = new Vector2(x, y);
        this.tan = tan;
        this.dist = dist;
    }
}

public static class AnimationCurveUtils
{
    public static SplinePoint GetHighestPoint(this AnimationCurve curve)
    {
        return curve.GetSpline(1f, 1f).MaxElement(p => p.pos.y);
    }

    public static IEnumerable<SplinePoint> GetSpline(this AnimationCurve curve, float maxAngle, float maxDist)
    {
        var keys = new List<Keyframe>();

        int index = 0;
        foreach (var key in curve.keys)
        {
            if (index == 0 || index == curve.length - 1 || key.tangentMode == 1)
            {
                keys.Add(key);
            }
            index++;
        }

        float dist = 0;

        for (int i = 1; i < keys.Count; i++)
        {
            var prev = keys[i - 1];
            var next = keys[i];

            SplinePoint prevPoint = new SplinePoint(prev.time, prev.value, Mathf.Atan(prev.outTangent) * Mathf.Rad2Deg, dist);

            yield return prevPoint;

            for (float t = 0.005f; t <= 0.99f; t += 0.005f)
            {
                float time = Mathf.Lerp(prev.time, next.time, t);
                float h = curve.Evaluate(time);

                var tan = new Vector2(time, h) - prevPoint.pos;

                float angle = Mathf.Atan2(tan.y, tan.x) * Mathf.Rad2Deg;

                dist = prevPoint.dist + tan.magnitude;

                SplinePoint currentPoint = new SplinePoint(time, h, angle, dist);

                if (currentPoint.dist - prevPoint.dist > maxDist || Mathf.Abs(currentPoint.tan - prevPoint.tan) > maxAngle)
                {
                    yield return currentPoint;
                    prevPoint = currentPoint;
                }
            }

            {
                var tan = new Vector2(next.time, next.value) - prevPoint.pos;

                dist = prevPoint.dist + tan.magnitude;

                SplinePoint lastPoint = new SplinePoint(next.time, next.value, next.inTangent + 180, dist);
                yield return lastPoint;
            }
        }
    }
}

public static class AnimationUtils
{
    public static void SetClipProgress(this Animation animation, AnimationClip clip, float time)
    {
        animation.SetClipProgress(animation[clip.name], time);
    }

    public static void SetClipProgress(this Animation animation, AnimationState state, float time)
    {
        var clip = state.clip;
        var name = state.clip.name;

        state.time = time * clip.length;

        animation.Play(name);
        animation.Sample();
        animation.Stop(name);
    }
}
}
