/*
 * Applies a radial blur to the camera image and animates its strength through a timed sequence.
 * The strength ramps from a start value to a target, holds, then fades to zero, after which the
 * component disables itself and calls the end callback. BeginBlurTo sets the timings and flags
 * that Update reads each frame, and OnRenderImage blits with the current _SampleStrength and focus
 * point. mActive blocks a new sequence while one is running, and both OnEnable and OnDisable clear
 * it.
 */
using UnityEngine;

public class CameraRadialBlur : MonoBehaviour 
{
    public delegate void RADIAL_BLUR_END();

    public float _SampleStrength = 0.15f;
    public Vector2 focusUV = new Vector2(0.5f, 0.5f);

    private Material blurMat;

    private float _timeTick;

    //辐射状模糊参数
    //总时间
    private float _blurTime;
    //模糊持续时间
    private float _continueTime;
    //继续模糊直到消失时间
    private float _blurEndTime;
    //从参数
    private float _fromValue;
    //目标参数
    private float _toValue;
    //开始模糊
    private bool _isBluring;
    //结束模糊
    private bool _isBluringEnd;

    private RADIAL_BLUR_END OnBlurEnd;

    private bool mActive;

    void Awake()
    {
        blurMat = new Material(Shaders.Find("Custom/Effects/Cameras/RadialBlur"));
    }

    /// <summary>
    /// Because enabling clears mActive, the component must be enabled before BeginBlurTo is called;
    /// enabling it afterwards drops the sequence.
    /// </summary>
    void OnEnable()
    {
        mActive        = false;
    }
    void OnDisable()
    {
        mActive        = false;
    }
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        blurMat.SetFloat("_SampleStrength",_SampleStrength);
        blurMat.SetFloat("_FocusX", focusUV.x);
        blurMat.SetFloat("_FocusY", focusUV.y);
        Graphics.Blit(source, destination, blurMat);
    }
	
	// Update is called once per frame
	void Update () 
    {
        if(!mActive)
        {
            return;
        }

	    if(_isBluring == true)
	    {
            //混叠次数相等。由于浮点型的精度问题特加这一判断
            if(_fromValue == _toValue)
            {
                _isBluring = false;
                _timeTick = 0;
                return;
            }

            // Example: blurTime 0.2 with from 0 and to 0.3 gives a strength of 0.15 after 0.1 s;
            // the clamp stops t from going past 1.
            _timeTick += Time.deltaTime;
            _timeTick = Mathf.Min(_timeTick, _blurTime);
            _SampleStrength = Mathf.Lerp(_fromValue, _toValue,_timeTick / _blurTime);
            if(_timeTick >= _blurTime)
            {
                _isBluring = false;
                _timeTick = 0;
            }
	    }
        else if(_isBluringEnd == true)
        {
            // The fade always starts from _toValue, not from the current strength.
            _timeTick += Time.deltaTime;
            _timeTick = Mathf.Min(_timeTick, _blurEndTime);
            _SampleStrength = Mathf.Lerp(_toValue, 0f, _timeTick / _blurEndTime);
            if(_timeTick >= _blurEndTime)
            {
                _isBluringEnd = false;
                _timeTick = 0;
                // Disabling triggers OnDisable, which clears mActive, so the next BeginBlurTo is
                // accepted once the component is enabled again.
                this.enabled = false;
                if(OnBlurEnd != null)
                {
                    OnBlurEnd();
                }
            }
        }
        else
        {
            // Hold phase: after the ramp, the strength stays at the target for continueTime
            // seconds before the fade starts.
            _timeTick += Time.deltaTime;
            if(_timeTick >= _continueTime)
            {
                _isBluringEnd = true;
                _timeTick = 0;
            }
        }
	}

    public void BeginBlurTo(float blurTime, float continueTime, float blurEndTime, float _SampleDistFrom,float _SampleDistTo, RADIAL_BLUR_END endFunc)
    {
        if(mActive == true)
        {
            return;
        }

        _blurTime = blurTime;
        _continueTime = continueTime;
        _blurEndTime = blurEndTime;
        _fromValue = _SampleDistFrom;
        _toValue = _SampleDistTo;

        OnBlurEnd = endFunc;

        _isBluring = true;
        _isBluringEnd = false;
        mActive = true;
        _timeTick = 0;
    }

    /// <summary>
    /// Skips the ramp and the hold and fades from _SampleDistTo to zero over blurEndTime;
    /// _SampleDistFrom is stored, but this path never reads it.
    /// </summary>
    public void BeginBlurTo(float blurEndTime, float _SampleDistFrom,float _SampleDistTo, RADIAL_BLUR_END endFunc)
    {
        if(mActive == true)
        {
            return;
        }

        _blurTime = 0;
        _continueTime = 0;
        _blurEndTime = blurEndTime;
        _fromValue = _SampleDistFrom;
        _toValue = _SampleDistTo;

        OnBlurEnd = endFunc;

        _isBluring = false;
        _isBluringEnd = true;
        mActive = true;
        _timeTick = 0;
    }

    private void OnDestroy()
    {
        OnDestory();
    }

    public void OnDestory()
    {
        if(blurMat != null)
        {
            Object.Destroy(blurMat);
            blurMat = null;
        }
    }
}
