/*
 * Shows a gem-driven coin pool: up to five gem slots, a pool total and a one-hour countdown that
 * starts from the stored time of the first gem. While the countdown runs, Update adds perBit ×
 * perBitTimes to the pool about once a second and redraws the timer as hh:mm:ss. When the hour is
 * up, the gem count resets and all slots are dimmed again. The state lives in
 * PriteSlotPlayerDataMannager statics; this component only reads and updates them. Other code
 * reaches it through the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 奖池
/// </summary>
public class BoundPoolCtrl : MonoBehaviour
{
    /// <summary>
    /// 自身
    /// </summary>
    public static BoundPoolCtrl instance = null;

    private Transform m_BunsDiamonList;
    private Text m_BunsTimeText;
    /// <summary>
    /// Replaced by the stored first-gem time before the countdown runs, either in InitToolsUI or in
    /// ShowNowDiamon.
    /// </summary>
    private System.DateTime m_FirstGetDiaminTime = System.DateTime.Now;
    private System.TimeSpan m_BunsTimeSpan = System.TimeSpan.MinValue;
    private bool m_IsShowBunsTime = false;
    /// <summary>
    /// The full countdown length of one hour; remaining time is this minus the time elapsed since
    /// the first gem.
    /// </summary>
    private System.TimeSpan m_TotalTimeSpan = new System.TimeSpan(1,0, 0);
    /// <summary>
    /// Accumulates frame time so that the pool and timer update about once a second instead of
    /// every frame.
    /// </summary>
    private float m_CurrentBounUpTextTime = 0f;

    private Text m_BunsCoinText;

    void Awake()
    {
        // Each Awake overwrites the static instance, so the most recently awakened pool is the one
        // other code reaches.
        instance = this;
        m_BunsDiamonList = transform.Find("Content/DiamondList");
        m_BunsTimeText = transform.Find("Content/TimeText").GetComponent<Text>();
        m_BunsCoinText = transform.Find("Content/BoundCoin").GetComponent<Text>();
    }

    private void InitToolsUI()
    {
        // A zero pool is shown as the literal "0.00"; any other total goes through GetMonoyString.
        if (PriteSlotPlayerDataMannager.PlayerGameCoinForDiamon == 0)
        {
            m_BunsCoinText.text = "0.00";
        }
        else
        {
            m_BunsCoinText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.PlayerGameCoinForDiamon, ',', 3);
        }

        if (string.IsNullOrEmpty(PriteSlotPlayerDataMannager.PlayerGetFirstGetGameDiamonTime))
        {
            m_IsShowBunsTime = false;
            m_BunsTimeText.text = "00:00:00";
        }
        else
        {
            // The stored value is parsed as DateTime ticks. Twenty minutes and thirty seconds
            // after the first gem, the remaining time is 1 h − 20:30 = 39:30.
            m_FirstGetDiaminTime = new System.DateTime(long.Parse(PriteSlotPlayerDataMannager.PlayerGetFirstGetGameDiamonTime));
            m_BunsTimeSpan = m_TotalTimeSpan - (System.DateTime.Now - m_FirstGetDiaminTime);
            // A countdown that ran out while this screen was closed is reset at once instead of
            // being shown.
            if (m_BunsTimeSpan.TotalSeconds <= 0)
            {
                ResetBunsDiamonData();
            }
            else
            {
                m_IsShowBunsTime = true;
            }
        }

        // Collected gems are shown by hiding the dimming "Hue" overlay on the first
        // playerGameDiamonCount slots. The count must not exceed the number of slots, or GetChild
        // throws.
        for (int i = 0; i < PriteSlotPlayerDataMannager.playerGameDiamonCount; i++)
        {
            m_BunsDiamonList.GetChild(i).Find("Hue").gameObject.SetActive(false);
        }
    }

    public Transform nowDiamonUiPos
    {
        get
        {
            // Points at the slot of the latest gem, so the gem count must be at least 1 when this
            // is read.
            return m_BunsDiamonList.GetChild(PriteSlotPlayerDataMannager.playerGameDiamonCount - 1);
        }
    }

    void Start()
    {
        InitToolsUI();
    }

    void Update()
    {
        if (m_IsShowBunsTime)
        {
            m_CurrentBounUpTextTime += Time.deltaTime;
            // The frame time is reset to 0 instead of reduced by 1, so each tick starts a little
            // over one second after the previous one.
            if (m_CurrentBounUpTextTime > 1)
            {
                m_CurrentBounUpTextTime = 0;
                m_BunsTimeSpan = m_TotalTimeSpan - (System.DateTime.Now - m_FirstGetDiaminTime);
                // The pool grows by perBit × perBitTimes on every tick while the countdown runs.
                PriteSlotPlayerDataMannager.PlayerGameCoinForDiamon += PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes;
                m_BunsCoinText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.PlayerGameCoinForDiamon, ',', 3);
                // Each part is zero-padded to two digits; 39 minutes and 5 seconds left shows
                // "00:39:05". Hours alone is enough because the span never exceeds one hour.
                m_BunsTimeText.text = (m_BunsTimeSpan.Hours > 9 ? m_BunsTimeSpan.Hours.ToString() : ("0" + m_BunsTimeSpan.Hours)) + ":" +
                    (m_BunsTimeSpan.Minutes > 9 ? m_BunsTimeSpan.Minutes.ToString() : ("0" + m_BunsTimeSpan.Minutes)) + ":" +
                    (m_BunsTimeSpan.Seconds > 9 ? m_BunsTimeSpan.Seconds.ToString() : ("0" + m_BunsTimeSpan.Seconds));
                if (m_BunsTimeSpan.TotalSeconds <= 0)
                {
                    ResetBunsDiamonData();
                }
            }
        }
    }

    public void ResetBunsDiamonData()
    {
        if (m_BunsDiamonList != null)
        {
            // A fixed five slots are dimmed, so the gem list must have at least five children.
            for (int i = 0; i < 5; i++)
            {
                m_BunsDiamonList.GetChild(i).Find("Hue").gameObject.SetActive(true);
            }
        }
        m_IsShowBunsTime = false;
        m_BunsTimeText.text = "00:00:00";
        // Only the gem count and the timer display are reset here; the pool total and the stored
        // first-gem time keep their values.
        PriteSlotPlayerDataMannager.playerGameDiamonCount = 0;
    }

    public void AddDiamonCount(int count = 1, bool isShow = false)
    {
        // No upper limit is checked here, so ShowNowDiamon fails if the count goes beyond the slot
        // count.
        PriteSlotPlayerDataMannager.playerGameDiamonCount += count;
        if (isShow)
        {
            ShowNowDiamon();
        }
    }

    public void ShowNowDiamon()
    {
        var nowDiamonUi = m_BunsDiamonList.GetChild(PriteSlotPlayerDataMannager.playerGameDiamonCount - 1);
        nowDiamonUi.Find("Hue").gameObject.SetActive(false);
        // The first gem starts the countdown, so the first-gem time must already be stored as a
        // ticks string, or long.Parse throws.
        if (PriteSlotPlayerDataMannager.playerGameDiamonCount == 1)
        {
            m_IsShowBunsTime = true;
            m_FirstGetDiaminTime = new System.DateTime(long.Parse(PriteSlotPlayerDataMannager.PlayerGetFirstGetGameDiamonTime));
        }
        m_BunsCoinText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.PlayerGameCoinForDiamon, ',', 3);
    }
}
