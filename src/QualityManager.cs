/*
 * Singleton that restores the saved quality level on Awake, defaulting to 1, and applies any new
 * level both to Unity and to the screen resolution. Setting CurrentQuality also saves it, so the
 * level chosen at Awake is written straight back.
 */
using UnityEngine;

public class QualityManager : SingletonMonoBehaviour<QualityManager> 
{
	private const string QUALITY_SETTINGS_KEY = "QUALITY_SETTINGS";

	private QualityLevel _currentQuality;
	public QualityLevel CurrentQuality
	{
		get
		{
			return _currentQuality;
		}
		set
		{
			PlayerPrefs.SetInt( QUALITY_SETTINGS_KEY, (int)value );
			
			QualitySettings.SetQualityLevel( (int)value );
			
			// Only Low takes the low-resolution path with a 250 dpi target. Other levels use
			// the fitted resolution, built with a 200 dpi target and a 0.1 widescreen tolerance.
			if ( value == QualityLevel.Low)
			{
				ApplyLowResolutionSetting();
			}
			else
			{
				ApplyDefaultResolutionSetting();
			}
			
			_currentQuality = value;
		}
	}

	public static void ApplyDefaultResolutionSetting()
	{
		Resolution res = _GetFitResolution();
		Resolution.ApplyToScreen( res );
	}

	public static void ApplyLowResolutionSetting()
	{
		// 专用低分辨率
		Resolution res = Resolution.MatchDpi( Resolution.DeviceDefault, Screen.dpi, 250d );
		Resolution.ApplyToScreen( res );
	}

	protected override void Awake()
	{
		base.Awake();
		CurrentQuality = (QualityLevel)PlayerPrefs.GetInt( QUALITY_SETTINGS_KEY, 1 );
	}

	private static Resolution _GetFitResolution()
	{
		const float widescreenError = 0.1f;

		Resolution maxRes = Resolution.DeviceDefault;
		return Resolution.FindGood( Resolution.WideScreenDefault, Resolution.NormalScreenDefault, maxRes, widescreenError, Screen.dpi, 200d );
	}



}
