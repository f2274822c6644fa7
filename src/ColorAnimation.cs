/*
 * Colour and fade tweens on the frame clock. ColorTo moves the colour of every Graphic (Image,
 * Text) on an object and its active children to one colour; OnlyCanvasGroup moves the object's
 * CanvasGroup alpha. Both start from the current values and run over the given seconds. The work
 * is done by a ColorAnimation component added to the object, so a tween pauses while its object is
 * inactive and ends with it. A new tween of the same kind on an object replaces the running one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorAnimation : MonoBehaviour
{
    //循环类型 (调用方只用None: 播放一次)
    public enum LoopType
    {
        None,
    }

    // 颜色渐变
    private Graphic[] m_Graphics;
    private Color[] m_StartColors;
    private Color m_TargetColor;
    private float m_ColorTime, m_ColorUseTime;
    private bool m_IsColorRunning;

    // CanvasGroup透明度渐变
    private CanvasGroup m_CanvasGroup;
    private float m_StartAlpha, m_TargetAlpha;
    private float m_AlphaTime, m_AlphaUseTime;
    private bool m_IsAlphaRunning;

    public static void ColorTo(GameObject obj, Color color, float time, LoopType loopType = LoopType.None)
    {
        ColorAnimation anim = GetAnimation(obj);
        anim.m_Graphics = obj.GetComponentsInChildren<Graphic>();
        anim.m_StartColors = new Color[anim.m_Graphics.Length];
        for (int i = 0; i < anim.m_Graphics.Length; i++)
        {
            anim.m_StartColors[i] = anim.m_Graphics[i].color;
        }
        anim.m_TargetColor = color;
        anim.m_ColorTime = time;
        anim.m_ColorUseTime = 0;
        anim.m_IsColorRunning = true;
    }

    public static void OnlyCanvasGroup(GameObject obj, float alpha, float time, LoopType loopType = LoopType.None)
    {
        ColorAnimation anim = GetAnimation(obj);
        anim.m_CanvasGroup = obj.GetComponent<CanvasGroup>();
        if (anim.m_CanvasGroup == null)
        {
            anim.m_CanvasGroup = obj.AddComponent<CanvasGroup>();
        }
        anim.m_StartAlpha = anim.m_CanvasGroup.alpha;
        anim.m_TargetAlpha = alpha;
        anim.m_AlphaTime = time;
        anim.m_AlphaUseTime = 0;
        anim.m_IsAlphaRunning = true;
    }

    private static ColorAnimation GetAnimation(GameObject obj)
    {
        ColorAnimation anim = obj.GetComponent<ColorAnimation>();
        if (anim == null)
        {
            anim = obj.AddComponent<ColorAnimation>();
        }
        return anim;
    }

    private void Update()
    {
        if (m_IsColorRunning)
        {
            m_ColorUseTime += Time.deltaTime;
            float t = m_ColorTime > 0 ? Mathf.Clamp01(m_ColorUseTime / m_ColorTime) : 1;
            for (int i = 0; i < m_Graphics.Length; i++)
            {
                if (m_Graphics[i] != null)
                {
                    m_Graphics[i].color = LerpColor(m_StartColors[i], m_TargetColor, t);
                }
            }
            m_IsColorRunning = t < 1;
        }

        if (m_IsAlphaRunning)
        {
            m_AlphaUseTime += Time.deltaTime;
            float t = m_AlphaTime > 0 ? Mathf.Clamp01(m_AlphaUseTime / m_AlphaTime) : 1;
            if (m_CanvasGroup != null)
            {
                m_CanvasGroup.alpha = Mathf.Lerp(m_StartAlpha, m_TargetAlpha, t);
            }
            m_IsAlphaRunning = t < 1;
        }
    }

    private static Color LerpColor(Color from, Color to, float t)
    {
        return new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));
    }
}
