/*
 * Floating damage label whose position, fade and drift are driven by HUDTextManager.Update through
 * the public fields here. This component itself only runs an optional scale-in animation. Its
 * Awake skips the base setup, so it has no font child.
 */
using UnityEngine;
using UnityEngine.UI;

public class BloodHUDText : BaseHUDText
{
    [HideInInspector]
    public Color m_Color;
    [HideInInspector]
    public Guidance movement;           //移动方向
    [HideInInspector]
    public float Xcountervail;          //X轴漂移值
    [HideInInspector]
    public float Ycountervail;          //Y轴漂移值
    [HideInInspector]
    public int m_Size;                  //字体大小
    [HideInInspector]
    public float m_Speed;               //速度
    [HideInInspector]
    public string m_text;               //显示内容
    [HideInInspector]
    public string m_Font;               //显示内容字体
    [HideInInspector]
    public Vector3 mStartPos;           //飘动起始位置
    [HideInInspector]
    public float Yquickness;            //加速度
    [HideInInspector]
    public float YquicknessScaleFactor; //加速度缩放

    [HideInInspector]
    public int height;              //文本跳动高度
    [HideInInspector]
    public float normalTick;        //文本设置停滞时间

    protected override void Awake()
    {
        this.proxy = this.GetComponent<PropsProxy>();
        this.Rect = GetComponent<RectTransform>();
        this.m_Text = GetComponent<Text>();
        this.state = HudTextState.SHOW;
        // Base LateUpdate then reacts only to Set3DPosition, never to camera moves.
        this.mCameraNoEffect = true;
    }

    private float mScaleTimeTick = 0;
    private float mScaleTime;
    private float mTargetScale = 1f;
    private AnimationCurve curve;
    public void StartScale(float t, float targetScale, AnimationCurve curve)
    {
        this.mScaleTimeTick = 0;
        this.mScaleTime = t;
        this.mTargetScale = targetScale;
        this.curve = curve;
    }

    private void Update()
    {
        // Runs while the tick is below the duration; a zero duration (initially or after EndScale)
        // skips it and avoids dividing by zero.
        if (mScaleTimeTick < mScaleTime)
        {
            mScaleTimeTick += Time.deltaTime;
            mScaleTimeTick = Mathf.Clamp(mScaleTimeTick, 0, mScaleTime);
            // Example: a 0.8 s duration with 0.4 s elapsed evaluates the curve at 0.5, multiplied
            // by the target scale.
            this.Rect.localScale = curve.Evaluate(mScaleTimeTick / mScaleTime) * mTargetScale * Vector3.one;
        }
    }

    public void EndScale()
    {
        mScaleTimeTick = 0;
        mScaleTime = 0;
        curve = null;
    }
}
