/*
 * Shows frame rate and ping on the attached Text, refreshing every half second. Frames are counted
 * per window and doubled into frames per second. When averaging is on, 60 windows are averaged
 * into m_AvgFps.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Text))]
public class FPSCounter : MonoBehaviour
{
	const float fpsMeasurePeriod = 0.5f;
	/// <summary>
	/// {0} is the frame rate, {1} the latest ping and {2} the average ping, both pings in
	/// milliseconds.
	/// </summary>
	const string display = "{1} ms av:{2}ms {0}";


	private int m_FpsAccumulator = 0;
	private float m_FpsNextPeriod = 0;
	public int mFpsCount = 0;
	public int mFpsTotal = 0;
	public static int m_CurrentFps;
	public static int m_AvgFps = 30;
	public static int ping = 0;
	public static bool show = true;
	public static bool caculateAvgFPS{
		set{
			_caculateAvgFPS = value;
			if(!_caculateAvgFPS)
			{
				m_AvgFps = 30;
			}
		}
	}
	private static bool _caculateAvgFPS = false;
	private Text m_Text;
	void Start()
	{
		m_FpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
		m_Text = GetComponent<Text>();
	}
	void Update()
	{
		// measure average frames per second
		m_FpsAccumulator++;
		if (Time.realtimeSinceStartup > m_FpsNextPeriod)
		{
			m_CurrentFps = (int)(m_FpsAccumulator / fpsMeasurePeriod);

			if (_caculateAvgFPS) {
				mFpsCount++;
				mFpsTotal += m_CurrentFps;
				if (mFpsCount == 60) {
					m_AvgFps = mFpsTotal / 60;
					mFpsTotal = 0;
					mFpsCount = 0;
				}
			}
			m_FpsAccumulator = 0;
			// Advancing by the period, rather than from the current time, keeps windows on a fixed
			// half-second grid.
			m_FpsNextPeriod += fpsMeasurePeriod;

			if(show)
				m_Text.text = string.Format(display, m_CurrentFps, (uint)(Singleton<Global>.Instance.ping.pingTime * 1000),(uint)(Singleton<Global>.Instance.ping.avergeTime * 1000));
		}
	}

}
