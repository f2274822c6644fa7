/*
 * Counts the number shown in a Text from one value to another over a time on the frame clock.
 * Each frame the Text shows format(value); at the end it shows format(to) and done gets the Text.
 * The work is done by a TextNumberLerp component added to the Text's object. Starting a new count
 * on a Text whose count is still running first finishes the old one (end value, its done).
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TextNumberLerp : MonoBehaviour
{
    private Text m_Text;
    private float m_From, m_To, m_Time, m_UseTime;
    private ForMatNumber m_Format;
    private UnityAction<Text> m_Done;
    private bool m_IsRunning;

    public static void TextLerp(GameObject textObj, float from, float to, float time, ForMatNumber format, UnityAction<Text> done = null)
    {
        TextNumberLerp lerp = textObj.GetComponent<TextNumberLerp>();
        if (lerp == null)
        {
            lerp = textObj.AddComponent<TextNumberLerp>();
        }
        else if (lerp.m_IsRunning)
        {
            lerp.Finish();
        }
        lerp.m_Text = textObj.GetComponent<Text>();
        lerp.m_From = from;
        lerp.m_To = to;
        lerp.m_Time = time;
        lerp.m_UseTime = 0;
        lerp.m_Format = format;
        lerp.m_Done = done;
        lerp.m_IsRunning = true;
        lerp.Show(from);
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
        Show(Mathf.Lerp(m_From, m_To, m_UseTime / m_Time));
    }

    private void Finish()
    {
        m_IsRunning = false;
        Show(m_To);
        UnityAction<Text> done = m_Done;
        m_Done = null;
        if (done != null)
        {
            done(m_Text);
        }
    }

    private void Show(float value)
    {
        if (m_Text == null)
        {
            return;
        }
        m_Text.text = m_Format != null ? m_Format(value) : value.ToString();
    }
}
