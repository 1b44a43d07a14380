/*
 * Coroutine that calls update each frame with 1 minus the curve sampled at the remaining time
 * fraction, then once more with the curve's value at 1.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

public static class CommonRoutines
{
    public static IEnumerator TimeCurve (float duration, AnimationCurve curve, Action<float> update)
    {
        float endTime = Time.time + duration;
        while(Time.time < endTime)
        {
            yield return new WaitForEndOfFrame();

            float t = 1.0f - curve.Evaluate((endTime - Time.time) / duration);
            update(t);
        }

        update(curve.Evaluate(1.0f));
    }
}
