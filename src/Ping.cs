/*
 * Measures latency as half the unscaled-time gap between Begin and the matching End, and averages
 * every five samples. Only one measurement runs at a time.
 */
using UnityEngine;

/// <summary>
/// 计算Ping值，
/// </summary>
public class Ping
{
    private float m_PingTime;
    private float m_StartTime;
    private float m_AvergeTime;
    private float m_recordCount;
    private float m_recordPing;

    /// <summary>
    /// -1 means no measurement is pending.
    /// </summary>
    private int m_flag = -1;
    private bool m_Begin;

    public Ping()
    {
        m_recordCount = 0;
        m_recordPing = 0;
    }

    /// <summary>
    /// 开始ping
    /// </summary>
    /// <param name="flag">小于0表示，任意标识都行,大于等于0值，结束ping的标识必须和开始ping的标识一致</param>
    public void Begin(int flag = 0)
    {
        // Calls made while a measurement is pending are ignored, so overlapping sends are timed
        // from the first unmatched one.
        if (m_Begin == false && m_flag == -1)
        {
            m_flag = flag;
            m_StartTime = Time.unscaledTime;
            m_Begin = true;
        }
    }
    /// <summary>
    /// 结束ping
    /// </summary>
    /// <param name="flag">小于0表示，任意标识都行,大于等于0值，结束ping的标识必须和开始ping的标识一致</param>
    public void End(int flag = 0)
    {
        // Only an End whose flag equals the one passed to Begin completes the sample.
        if (m_Begin && m_flag == flag)
        {
            m_Begin = false;
            m_flag = -1;
            m_PingTime = (Time.unscaledTime - m_StartTime) * 0.5f;//发送与返回是2倍，计算用的时间除以2

            m_recordCount++;
            m_recordPing += m_PingTime;
            // Example: samples 0.05, 0.06, 0.04, 0.05 and 0.05 average to 0.05. That value is held
            // until the next five samples complete, and it stays 0 before the first five.
            if (m_recordCount == 5)
            {
                m_AvergeTime = m_recordPing / m_recordCount;
                m_recordPing = 0;
                m_recordCount = 0;
            }
        }
    }

    public float pingTime
    {
        get
        {
            // Once a pending round trip exceeds 0.4 seconds, the raw elapsed time, not halved, is
            // returned instead of the last result.
            if (m_Begin)
            {
                float time = Time.unscaledTime - m_StartTime;
                //增加一个门槛判断，发送后0.4秒内返回，都认为是有效的，否则可能会用的上次的m_PingTime
                //因为会出现ping的发送和返回不匹配的情况
                if (time >= 0.4f)
                {
                    return time;
                }
            }
            return m_PingTime;
        }
    }

    public float avergeTime
    {
        get
        {
            return m_AvergeTime;
        }
    }
}
