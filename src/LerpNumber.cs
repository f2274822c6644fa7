/*
 * Animates a number from start to end over a time span, as a component on a GameObject, and passes
 * the value to an int or float callback every frame. The static Lerp overloads reuse or add the
 * component and overwrite its settings. Update interpolates by the time elapsed since m_StartTime.
 * When the time is up, DoReset does one of three things: it reports the end value and removes the
 * component, restarts the run, or swaps start and end to run back.
 */
using UnityEngine;
using UnityEngine.Events;

public class LerpNumber : MonoBehaviour {
    
    //插值循环类型
    public enum LoopType
    {
        None,       //无
        PingPong,   //来回往返
        Reset,      //重设
    }

    private float m_Start, m_End , m_UseTime, m_StartTime;
    private LoopType m_Type;

    private float m_TempValue;   //临时值

    private UnityAction<int> intCallback;       //整形回调
    private UnityAction<float> floatCallback;   //浮点型回调

    // Use this for initialization
    void Start () {
        m_StartTime = Time.time;
    }
	
	// Update is called once per frame
	void Update () {
        // Mathf.Lerp clamps t to 0 to 1, so an overshooting frame yields m_End. Example: 0 to 100
        // over 2 s gives 25 at 0.5 s.
        m_TempValue = Mathf.Lerp(m_Start, m_End, (Time.time - m_StartTime) / m_UseTime);    //做数值插值，然后 m_Start开始，m_End结束
        ExecuteCallback(m_TempValue);

        //如果当前时间 - 开始时间 > 使用时间 -》 重设
        if (Time.time - m_StartTime >= m_UseTime)
        {
            DoReset();
        }
    }

    //执行回调
    private void ExecuteCallback(float value) {
        if (intCallback != null) {
            // Mathf.RoundToInt sends a .5 value to the even neighbour.
            intCallback(Mathf.RoundToInt(value));
        }

        if (floatCallback != null) {
            floatCallback(value);
        }
    }

    private void DoReset(){
        if (m_Type == LoopType.None) {
            // The end value is sent once more, then the component is removed.
            ExecuteCallback(m_End);
            Destroy(this);
        }

        if (m_Type == LoopType.Reset)
        {
            m_StartTime = Time.time;
        }

        if (m_Type == LoopType.PingPong)
        {
            // Swapping turns a 0 to 10 run into 10 to 0, starting from the current time.
            m_StartTime = Time.time;
            m_TempValue = m_End;
            m_End = m_Start;
            m_Start = m_TempValue;
        }

    }

    /// <summary>
    /// 整形插值
    /// </summary>
    public static void Lerp(GameObject obj, int start, int end, float time, UnityAction<int> callback, LoopType type = LoopType.None) {
        // A null float callback is passed so that only the int callback fires.
        LerpNumber ln = AddConpment(obj, start, end, time, null ,type );
        ln.intCallback = callback;
    }

    //浮点型插值
    public static void Lerp(GameObject obj, float start, float end, float time, UnityAction<float> callback, LoopType type = LoopType.None)
    {
        LerpNumber ln = AddConpment(obj, start, end, time, callback, type);
        ln.intCallback = null;
    }


    //增加组件
    private static LerpNumber AddConpment(GameObject obj, float start, float end, float time, UnityAction<float> callback, LoopType type = LoopType.None) {
        LerpNumber ln = obj.GetComponent<LerpNumber>();

        if (ln == null) {
            ln = obj.AddComponent<LerpNumber>();
        } 

        ln.m_Start = start;
        ln.m_End = end;
        ln.m_UseTime = time;
        ln.m_StartTime = Time.time;

        ln.floatCallback = callback;
        ln.m_Type = type;

        return ln;

    }
}
