/*
 * Frame animation added at run time (AddComponent): shows one direct child of its object at a
 * time, moving to the next child every m_TimeInterval seconds of game time and starting again
 * after the last one (the 3-2-1 countdown, the time +/- effects). Its caller destroys it.
 */
using UnityEngine;

namespace BingoTime
{
    public class UIAnimation : MonoBehaviour
    {
        public float m_TimeInterval = 0.1f;    //每帧的时间

        private int m_NowFrame;
        private float m_Time;

        private void Awake()
        {
            ShowFrame(0);
        }

        private void Update()
        {
            if (m_TimeInterval <= 0 || transform.childCount < 2)
            {
                return;
            }
            m_Time += Time.deltaTime;
            while (m_Time >= m_TimeInterval)
            {
                m_Time -= m_TimeInterval;
                ShowFrame(m_NowFrame + 1);
            }
        }

        private void ShowFrame(int frame)
        {
            if (transform.childCount == 0)
            {
                return;
            }
            m_NowFrame = frame % transform.childCount;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(i == m_NowFrame);
            }
        }
    }
}
