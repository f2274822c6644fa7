/*
 * Small UI animations run as coroutines on this singleton: a Text counting from one whole number
 * to another, and a Slider moving to a value, both over a time on the frame clock. A new animation
 * on the same Text or Slider takes over from the one still running there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SmallAnimationTools : SingleObject<SmallAnimationTools>
{
    // 每个目标当前动画的编号 新动画开始后旧的自行结束
    private Dictionary<Object, int> m_RunIds = new Dictionary<Object, int>(ReferenceEqualityComparer.Instance);

    public void LerpTextByInt(Text text, int from, int to, float time, UnityAction callback)
    {
        StartCoroutine(DoLerpText(text, from, to, time, callback, NewRunId(text)));
    }

    public void LerpSlider(Slider slider, float target, float time)
    {
        StartCoroutine(DoLerpSlider(slider, slider.value, target, time, NewRunId(slider)));
    }

    private int NewRunId(Object target)
    {
        int id;
        m_RunIds.TryGetValue(target, out id);
        id++;
        m_RunIds[target] = id;
        return id;
    }

    private bool IsRunning(Object target, int id)
    {
        int nowId;
        return target != null && m_RunIds.TryGetValue(target, out nowId) && nowId == id;
    }

    private IEnumerator DoLerpText(Text text, int from, int to, float time, UnityAction callback, int id)
    {
        float useTime = 0;
        while (useTime < time)
        {
            text.text = Mathf.RoundToInt(Mathf.Lerp(from, to, useTime / time)).ToString();
            yield return null;
            if (!IsRunning(text, id))
            {
                yield break;
            }
            useTime += Time.deltaTime;
        }
        text.text = to.ToString();
        m_RunIds.Remove(text);
        if (callback != null)
        {
            callback();
        }
    }

    private IEnumerator DoLerpSlider(Slider slider, float from, float to, float time, int id)
    {
        float useTime = 0;
        while (useTime < time)
        {
            slider.value = Mathf.Lerp(from, to, useTime / time);
            yield return null;
            if (!IsRunning(slider, id))
            {
                yield break;
            }
            useTime += Time.deltaTime;
        }
        slider.value = to;
        m_RunIds.Remove(slider);
    }
}
