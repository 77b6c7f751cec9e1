/*
 * Converts hue, saturation, brightness and contrast settings into one Matrix4x4 by filling four
 * static COLOR_MATRIX instances and multiplying them. The static matrices are shared and
 * overwritten on every call, so each result reflects only the latest arguments.
 */
using UnityEngine;

public class IzHSVC
{
	private static COLOR_MATRIX _matV = new COLOR_MATRIX();
	private static COLOR_MATRIX _matC = new COLOR_MATRIX();
	private static COLOR_MATRIX _matS = new COLOR_MATRIX();
	private static COLOR_MATRIX _matH = new COLOR_MATRIX();
		
	// _DeltaIndex[] 表查询表
	private static float[] _DeltaIndex = new float[] {
		0,    0.01f,  0.02f,  0.04f,  0.05f,  0.06f,  0.07f,  0.08f,  0.1f,   0.11f,
		0.12f,  0.14f,  0.15f,  0.16f,  0.17f,  0.18f,  0.2f,   0.21f,  0.22f,  0.24f, 
		0.25f,  0.27f,  0.28f,  0.3f,   0.32f,  0.34f,  0.36f,  0.38f,  0.4f,   0.42f, 
		0.44f,  0.46f,  0.48f,  0.5f,   0.53f,  0.56f,  0.59f,  0.62f,  0.65f,  0.68f, 
		0.71f,  0.74f,  0.77f,  0.8f,   0.83f,  0.86f,  0.89f,  0.92f,  0.95f,  0.98f,
		1.0f,   1.06f,  1.12f,  1.18f,  1.24f,  1.3f,   1.36f,  1.42f,  1.48f,  1.54f,
		1.6f,   1.66f,  1.72f,  1.78f,  1.84f,  1.90f,  1.96f,  2.0f,   2.12f,  2.25f, 
		2.37f,  2.50f,  2.62f,  2.75f,  2.87f,  3.0f,   3.2f,   3.4f,   3.6f,   3.8f,   
		4.0f,   4.3f,   4.7f,   4.9f,   5.0f,   5.5f,   6.0f,   6.5f,   6.8f,   7.0f, 
		7.3f,   7.5f,   7.8f,   8.0f,   8.4f,   8.7f,   9.0f,   9.4f,   9.6f,   9.8f, 
		10.0f
	};

	public static Matrix4x4 GenerateHSVCMatrix( float h, float s, float v, float c )
	{
		
		_matV.SetBrightnessMatrix( v );
		
		// A positive c indexes _DeltaIndex by its truncated value, so it must stay below 101. For
		// example, c=50 gives 1.0*127+127=254, c=-50 gives -0.5*127+127=63.5, and 0 gives 127.
		float contract;
		// 取得调整对比度的矩阵
		if ( c == 0.0f )
			contract = 127.0f;
		else if ( c > 0.0f )
			contract = _DeltaIndex[(int)c] * (127.0f) + 127.0f;
		else
			contract = c / 100.0f * (127.0f) + 127.0f;
		_matC.SetContrastMatrix( contract );
		
		// Positive s grows three times faster than negative s: s=50 gives 2.5, while s=-100 gives
		// 0.
		float saturationValue;
		// 取得饱和度矩阵
		if ( s == 0.0f )
			saturationValue = 1.0f;
		else if ( s > 0.0f )
			saturationValue = 1.0f + (3.0f*s / 100.0f);
		else
			saturationValue = s / 100.0f + 1.0f;
		_matS.SetSaturationMatrix( saturationValue );
		// Hue arrives in degrees and is converted to radians here.
		_matH.SetHueMatrix( h*Mathf.PI/180.0f );
		
		// The product is formed in the fixed order brightness, contrast, saturation, hue.
		return _matV._matrix * _matC._matrix * _matS._matrix * _matH._matrix;
	}
}
