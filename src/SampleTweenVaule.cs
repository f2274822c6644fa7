/*
 * A plain float tween run as a coroutine on the caller's component: onValue gets the value moving
 * from one number to another each frame for the given seconds, then the end value, then onDone
 * runs. It stops with the host if the host is disabled or destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public static class SampleTweenVaule
{
    public static void FloatTween(MonoBehaviour host, float from, float to, float time, UnityAction<float> onValue, UnityAction onDone)
    {
        host.StartCoroutine(DoFloatTween(from, to, time, onValue, onDone));
    }

    private static IEnumerator DoFloatTween(float from, float to, float time, UnityAction<float> onValue, UnityAction onDone)
    {
        float useTime = 0;
        while (useTime < time)
        {
            if (onValue != null)
            {
                onValue(Mathf.Lerp(from, to, useTime / time));
            }
            yield return null;
            useTime += Time.deltaTime;
        }
        if (onValue != null)
        {
            onValue(to);
        }
        if (onDone != null)
        {
            onDone();
        }
    }
}
