using UnityEngine;

public static class AnimationCurveExtension
{
    /// <summary>
    /// Evaluate with t clamped to the time range of the keys.
    /// </summary>
    public static float RangeEvaluate(this AnimationCurve curve, float t)
    {
        if (curve.length > 0)
            t = Mathf.Clamp(t, curve.keys[0].time, curve.keys[curve.length - 1].time);
        return curve.Evaluate(t);
    }
}
