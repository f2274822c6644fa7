/*
 * Typewriter effect: a Text shows its full text letter by letter over a time on the frame clock,
 * then done runs. The work is done by a TextPrint component added to the Text's object. Starting
 * a new print on a Text still printing first finishes the old one (full text, its done).
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TextPrint : MonoBehaviour
{
    private Text m_Text;
    private string m_FullText;
    private float m_Time, m_UseTime;
    private UnityAction m_Done;
    private bool m_IsRunning;

    public static void TextLerp(GameObject textObj, string text, float time, UnityAction done = null)
    {
        TextPrint print = textObj.GetComponent<TextPrint>();
        if (print == null)
        {
            print = textObj.AddComponent<TextPrint>();
        }
        else if (print.m_IsRunning)
        {
            print.Finish();
        }
        print.m_Text = textObj.GetComponent<Text>();
        print.m_FullText = text ?? string.Empty;
        print.m_Time = time;
        print.m_UseTime = 0;
        print.m_Done = done;
        print.m_IsRunning = true;
        print.m_Text.text = string.Empty;
    }

    private void Update()
    {
        if (!m_IsRunning)
        {
            return;
        }
        m_UseTime += Time.deltaTime;
        if (m_UseTime >= m_Time)
        {
            Finish();
            return;
        }
        int count = Mathf.FloorToInt(m_FullText.Length * m_UseTime / m_Time);
        m_Text.text = m_FullText.Substring(0, count);
    }

    private void Finish()
    {
        m_IsRunning = false;
        m_Text.text = m_FullText;
        UnityAction done = m_Done;
        m_Done = null;
        if (done != null)
        {
            done();
        }
    }
}
