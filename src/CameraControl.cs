/*
 * Keeps the camera a set distance behind a look-at point, which is either a followed GameObject's
 * transform or a fixed Vector3, along a direction tilted from the camera's initial horizontal
 * heading. SetCamera must run first, then InitCameraLookAt sets target, distance and orientation
 * and activates the control, and OnUpdate runs each frame. OnUpdate adds two offsets after any
 * smoothing: a fading shake, and a timed offset that ramps in, holds and ramps out. It also
 * carries out smooth changes of the viewing distance.
 */
using UnityEngine;

public class CameraControl : Singleton<CameraControl> 
{    
    /// <summary>
    /// Base shake amplitudes, scaled by power: ShakeV moves only on y and ShakeH on x and z, so
    /// power 2 gives (0.16,0,0.16).
    /// </summary>
    static Vector3 _vShake = new Vector3(0.0f, 0.1f, 0.0f);
    static Vector3 _hShake = new Vector3(0.08f, 0.0f, 0.08f);

    protected bool			m_bActive;
    protected Transform		m_LookAtTransform;          // 注视谁
    protected Vector3		m_LookAtPos;
    protected object		m_LookAtTarget;
    private   Vector3       m_LookAtOffset;
    protected Transform		m_kCameraTRS;
    protected Camera        m_kCamera;
    protected float			m_fMoveFactor;              //移动系数，越大移动越慢
    protected Vector3       mCameraDefaultDir;
    
    private float			mCameraViewDist;
    private float 			mCameraAngle;
    private bool			mCameraSmooth;
    private Vector3         vec3LookAtPos;
    // 摇晃的偏移值和角度
    private Vector3 _shakeOffset;
    private float _shakeRotate;
    // 振幅
    private Vector3 _shakeAmount;
    // 计时器
    private float _shakeTimer;
    // 时长
    private float _shakeTime;
    // 三个维度的扰动
    private float _phaseX;
    private float _phaseY;
    private float _phaseZ;
    // 频率
    private float _shakeFrequency;
    // 是否摇动
    private bool _isShake;

    // 固定偏移
    private int _solidOffset;
    /// <summary>
    /// Counts down within the current fixed-offset phase and is reloaded with the next phase's
    /// length on each transition.
    /// </summary>
    private float _solidOffsetTimer;
    private float _solidOffsetStartTime;
    private float _solidOffsetEndTime;
    private float _solidOffsetResetTime;
    private Vector3 _solidOffsetTargetValue;
    private Vector3 _solidOffsetValue;

    //摄像机焦距平滑
    private float _smoothViewDistTime = 0.5f;
    /// <summary>
    /// Target and start distance of a smooth distance change; OnUpdate interpolates while the
    /// current distance differs from the target.
    /// </summary>
    private float _targetViewDist;
    private float _startViewDist;
    private float _smoothViewDistTick;
	
	public CameraControl()
	{
		m_bActive = false;
        m_LookAtOffset = Vector3.zero;
	}

    public void SetCamera(Camera kCamera)
    {
        // The default direction is the camera's forward flattened onto the horizontal plane and
        // normalized; InitCameraLookAt tilts it by angle.
        m_kCameraTRS = kCamera.transform;
        m_kCamera = kCamera;
        mCameraDefaultDir = m_kCameraTRS.forward;
        mCameraDefaultDir.y = 0;
        mCameraDefaultDir.Normalize();
    }
	
	public Vector3 lookAtOffset
    {
        get { return m_LookAtOffset; }
        set { m_LookAtOffset = value; }
    }
    /// <summary>
    /// 相机的移动因数.越大移动越慢
    /// </summary>
    public float moveFactor
    {
        get { return m_fMoveFactor; }
        set { m_fMoveFactor = value; }
    }
	// 看向谁（用于改变摄像机的观察焦点）
    public object lookAtTarget
    {
        get { return m_LookAtTarget; }
        set 
        {
            // A Vector3 fixes the look-at point and drops the followed transform; any other
            // non-null value is used as a GameObject to follow. Setting null only stores null, and
            // the previous transform or point stays in use.
            m_LookAtTarget = value;
            if (m_LookAtTarget is Vector3)
            {
                m_LookAtTransform = null;
                m_LookAtPos = (Vector3)m_LookAtTarget;
            }
            else if (m_LookAtTarget != null)
            {
                m_LookAtTransform = (m_LookAtTarget as GameObject).transform; 
            }
        }
    }

    /// <summary>
    /// 摄像机是否处于激活状态
    /// </summary>
    public bool active
    {
        get { return m_bActive; }
        set { m_bActive = value; }
    }

    /// <summary>
    /// 摄像机是否平滑移动
    /// </summary>
    public bool smooth
    {
        get { return mCameraSmooth; }
        set { mCameraSmooth = value; }
    }

    /// <summary>
    /// 摄像机与水平面的夹角
    /// </summary>
    public float angle
    {
        get { return mCameraAngle; }
        set { mCameraAngle = value; }
    }

    /// <summary>
    /// 摄像机与目标的距离
    /// </summary>
    public float viewDist
    {
        get { return mCameraViewDist; }
        set
        {
            // Setting the distance directly also sets the target, so no smoothing runs toward an
            // older target.
            mCameraViewDist = value;
            _targetViewDist = mCameraViewDist;
        }
    }

    /// <summary>
    /// BaseUnit targets are followed through their GameObject. The view direction is the default
    /// heading rotated by angle about the horizontal axis found by turning that heading 90 degrees
    /// around up.
    /// </summary>
    public void InitCameraLookAt(object _LookAt, bool _smooth = false, float _viewDist = 8)
    {
        if (_LookAt is BaseUnit)
        {
            BaseUnit leader = _LookAt as BaseUnit;
            lookAtTarget = leader.transform.gameObject;
        }
        else
        {
            lookAtTarget = _LookAt;
        }

        smooth = _smooth;
        viewDist = _viewDist;
        Quaternion qt = Quaternion.AngleAxis(90, Vector3.up);     
        Vector3 rotateDir = qt * mCameraDefaultDir;
        Quaternion qt2 = Quaternion.AngleAxis(mCameraAngle, rotateDir);
        Vector3 vec3CameraLookDir = qt2 * mCameraDefaultDir;
        vec3CameraLookDir.Normalize();

        m_kCameraTRS.forward = vec3CameraLookDir;
        // This positions the camera right away only if it was already active, because OnUpdate
        // returns early while m_bActive is false.
        OnUpdate(Time.deltaTime);
        active = true;
    }
    
    /// <summary>
    /// 横向震动
    /// </summary>
    /// <param name="power"></param>
    /// <param name="time"></param>
    /// <param name="frequency">频率</param>
    public void ShakeH(float power, float time, float frequency)
    {
        Shake(_hShake * power, time, frequency);
    }

    /// <summary>
    /// 纵向震动
    /// </summary>
    /// <param name="power"></param>
    /// <param name="time"></param>
    /// <param name="frequency">频率</param>
    public void ShakeV(float power, float time, float frequency)
    {
        Shake(_vShake * power, time, frequency);
    }

    /// <summary>
    /// 震动
    /// </summary>
    /// <param name="amount"></param>
    /// <param name="time"></param>
    public void Shake(Vector3 amount, float time, float frequency)
    {
        // The amplitude fades linearly as the timer counts down from time to 0.
        _shakeTime = _shakeTimer = time;
        _shakeAmount = amount;
        _shakeFrequency = frequency;
        // A random phase within one period (1/frequency) per axis keeps the axes out of step;
        // frequency 4 gives phases in [0, 0.25).
        float a = 1f / frequency;
        _phaseX = Random.Range(0f, a);
        _phaseY = Random.Range(0f, a);
        _phaseZ = Random.Range(0f, a);
        _isShake = true;
    }

    public void EndShake()
    {
        _isShake = false;
        _shakeTimer = 0;
        _shakeOffset = Vector3.zero;
        _shakeRotate = 0;
    }

    /// <summary>
    /// 固定偏移
    /// </summary>
    /// <param name="value"></param>
    /// <param name="startTime"></param>
    /// <param name="endTime"></param>
    /// <param name="lastTime"></param>
    public void SetOffsetMotion(Vector3 value, float startTime, float endTime, float lastTime = 0)
    {
        _solidOffsetTargetValue = value;
        // Starts in phase 1 with the timer set to the ramp-in length.
        _solidOffsetStartTime = _solidOffsetTimer = startTime;
        _solidOffsetEndTime = endTime;
        _solidOffsetResetTime = lastTime;
        _solidOffset = 1;
    }

    /// <summary>
    /// 平滑修改摄像距
    /// </summary>
    /// <param name="_dist"></param>
    public void SmoothViewDist(float _dist, float time = 0.5f)
    {
        // A request for the current target is ignored, so a running change is not restarted.
        if (_targetViewDist != _dist)
        {
            _targetViewDist = _dist;
            _startViewDist = mCameraViewDist;
            _smoothViewDistTick = 0;
            _smoothViewDistTime = time;
        }
    }

    public void OnUpdate(float fIntervalTime)
	{
		if (!m_bActive)
			return;
        // The fixed offset and the shake count down by Time.deltaTime, while distance smoothing
        // and the follow step use fIntervalTime.
        OffsetMotion(fIntervalTime);

        if (_isShake)
        {
            // The ratio is taken before the countdown, so the first frame shakes at full
            // amplitude; 0.3 s left of 0.6 s gives half amplitude.
            float ratio = _shakeTimer / _shakeTime;
            _shakeTimer -= Time.deltaTime;
            if (_shakeTimer > 0)
            {
                float ampX = _shakeAmount.x * ratio;
                float ampY = _shakeAmount.y * ratio;
                float ampZ = _shakeAmount.z * ratio;

                float ticker = _shakeTimer;

                float x = ticker + _phaseX;
                float y = ticker + _phaseY;
                float z = ticker + _phaseZ;

                float T = 1f / _shakeFrequency;

                // An extra push along the view direction, half the amplitude's length, also moves
                // the camera in and out.
                float r = _shakeAmount.magnitude * ratio * 0.5f;

                _shakeOffset = new Vector3(Ease(x, ampX, T), Ease(y, ampY, T), Ease(z, ampZ, T)) +
                    m_kCameraTRS.forward * Ease(ticker, r, T);
            }
            else
            {
                // Clears the shake offset, so the camera returns to its unshaken position in the
                // same update.
                EndShake();
            }
        }

		if (m_LookAtTransform != null) 
		{
		    vec3LookAtPos = m_LookAtTransform.position + m_LookAtOffset;
		}
        else
        {
            vec3LookAtPos = m_LookAtPos + m_LookAtOffset;
        }

        // 焦距平滑
        if (_targetViewDist != mCameraViewDist)
        {
            _smoothViewDistTick += fIntervalTime;
            // Lerp clamps its factor at 1, so once the tick reaches the duration the distance
            // equals the target and this branch stops running.
            mCameraViewDist = Mathf.Lerp(_startViewDist, _targetViewDist, _smoothViewDistTick / _smoothViewDistTime);
        }

        // The camera sits viewDist back along its forward from the look-at point.
        Vector3 v1 = vec3LookAtPos - m_kCameraTRS.forward * mCameraViewDist;
		Vector3 pos;
		if (smooth)
		{
			// Moves a fraction fIntervalTime * m_fMoveFactor of the gap per call, capped at 1 by
			// Lerp: 0.02 * 5 covers a tenth.
			pos = Vector3.Lerp(m_kCameraTRS.position, v1, fIntervalTime * m_fMoveFactor);
		}
		else
		{
			pos = v1;
		}
		// The shake and fixed offsets are added after the smoothing step, so this frame's offset
		// is not damped by it.
		m_kCameraTRS.position = pos + _shakeOffset + _solidOffsetValue;
	}

    /// <summary>
    /// The fixed offset runs as a state machine in _solidOffset: 1 ramps from zero to the target
    /// over startTime, 2 holds it for lastTime, 3 ramps back to zero over endTime, and 0 does
    /// nothing. For example, startTime 0.2 with 0.05 left gives 1 - 0.25 = 0.75 of the target.
    /// </summary>
    protected void OffsetMotion(float deltaTime)
    {
        if (_solidOffset == 1)
        {
            _solidOffsetTimer -= Time.deltaTime;
            if (_solidOffsetTimer > 0)
            {
                _solidOffsetValue = Vector3.Lerp(Vector3.zero, _solidOffsetTargetValue, 1 - _solidOffsetTimer / _solidOffsetStartTime);
            }
            else
            {
                _solidOffset = 2;
                _solidOffsetTimer = _solidOffsetResetTime;
                _solidOffsetValue = _solidOffsetTargetValue;
            }
        }
        else if (_solidOffset == 2)
        {
            _solidOffsetTimer -= Time.deltaTime;
            if (_solidOffsetTimer <= 0)
            {
                _solidOffset = 3;
                _solidOffsetTimer = _solidOffsetEndTime;
            }
        }
        else if (_solidOffset == 3)
        {
            _solidOffsetTimer -= Time.deltaTime;
            if (_solidOffsetTimer > 0)
            {
                _solidOffsetValue = Vector3.Lerp(Vector3.zero, _solidOffsetTargetValue, _solidOffsetTimer / _solidOffsetEndTime);
            }
            else
            {
                // Back to idle with the offset cleared.
                _solidOffset = 0;
                _solidOffsetTimer = 0;
                _solidOffsetValue = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Triangle wave of period T between a and -a: q is t wrapped into [0, T), giving a at q 0, -a
    /// at T/2, and rising back toward a. For example, T 0.5, a 0.1 and t 0.125 give 0.
    /// </summary>
    private float Ease(float t, float a, float T)
    {
        float q = t - (int)(t / T) * T;
        return 2 * a * Mathf.Abs(1 - 2 / T * q) - a;
    }
}
