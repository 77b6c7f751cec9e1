/*
 * Drives a virtual joystick from raw touches polled in Update instead of UI pointer events. A
 * touch that begins inside the joystick area starts a drag, moving touches inside the area steer
 * the knob, and the end or cancel of the tracked finger releases it. The direction runs from the
 * background's screen position to the touch, and the knob is placed along it at most mRadius away.
 * The result is exposed as moveDir and sent through the static callbacks evtStart, evtDir and
 * evtEnd, and two presses within mDoubleTouchTime also fire doubleStart. The stick releases itself
 * when the main role is missing, released or dead, and when a game scene is entered.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game;


//虚拟摇杆上的移动控制组件
public class UIJoyStick : SingletonMonoBehaviour<UIJoyStick>
{
    //遥感激活状态
    public static bool enable = true;

    /// <summary>
    /// The touch's distance from the centre, measured in screen pixels, is clamped to this value
    /// and then used as the knob's local offset.
    /// </summary>
    public int mRadius = 70;
    /// <summary>
    /// Up hint for Quaternion.LookRotation. Drag directions have z = 0, so this axis is
    /// perpendicular to every one of them.
    /// </summary>
    private Vector3 dirVect = new Vector3(0, 0, -1);
    //计算出来的最后的方向
    public Vector2 moveDir;
    private Vector3 lastCheckPos = Vector3.zero;
    private Vector3 lastDir = Vector3.zero;

    private bool isDrag;
    /// <summary>
    /// A value of -1 means no finger is tracked. OnPointerDown stores the finger id here, and
    /// OnPointerUp clears it.
    /// </summary>
    private float mDragTouchID = -1;
    //开始和停止的回调
    public static System.Action evtEnd;
    public static System.Action<float, float> evtStart;
    //拖动摇杆的回调

    public static System.Action<float, float> evtDir;

    public static System.Action doubleStart;

    /// <summary>
    ///     The axes to use for the joystick. Usually set it to X + Y Axis but should be set to what the game needs.
    /// </summary>
    public AxisOption axesToUse = AxisOption.Both; // The options for the axes that the still will use

    private bool m_UseX; // Toggle for using the x axis
    private bool m_UseY;
    private float lastDic;

    private Vector3 mStartPos;
    private Vector3 mFirstPos;
    private Vector3 mFirstScreenPos;
    /// <summary>
    /// Window in seconds. For example, presses at 10.0 s and 10.3 s differ by 0.3, which is at most
    /// 0.4, so doubleStart fires on the second press.
    /// </summary>
    public static float mDoubleTouchTime = 0.4f;
    private float mLastTouchTime;
    public Image mBG;
    private Image mCheck;
    private Image mArrow;
    private RectTransform rectTransform;
    private RectTransform checkTS;
    private RectTransform bgTS;
    private RectTransform mJoyStickArea;
    public enum AxisOption
    {
        Both, // Use both
        OnlyHorizontal, // Only horizontal
        OnlyVertical // Only vertical
    }

    #region Registration Events

    protected override void Awake()
    {
        base.Awake();

        var proxy = this.GetComponent<PropsProxy>();
        mBG = proxy.Get<Image>("JoyStickBg");
        mCheck = proxy.Get<Image>("JoyStickCheck");
        mArrow = proxy.Get<Image>("JoyStickArrow");
        mJoyStickArea = proxy.Get<RectTransform>("JoyStickArea");

        m_UseX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
        m_UseY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);

        // InitJoystick ends with OnPointerUp, so the stick starts released and evtEnd fires once
        // during Awake.
        InitJoystick();
    }

    public void InitJoystick()
    {
        rectTransform = transform as RectTransform;
        checkTS = mCheck.rectTransform;
        bgTS = mBG.rectTransform;
        // This is the resting local position that OnPointerUp restores the background to.
        mStartPos = bgTS.localPosition;
        OnPointerUp();
    }
    #endregion

    #region mono

    private void OnEnable()
    {
        GameDispatcher.AddEventListener("ENTER_GAME_SCENE", OnEnterGameScene);
    }

    private void OnDisable()
    {
        isDrag = false;
        GameDispatcher.RemoveEventListener("ENTER_GAME_SCENE", OnEnterGameScene);
    }

    private void OnEnterGameScene()
    {
        Reset();
    }

    #endregion

    #region public

    public void Reset()
    {
        OnPointerUp();
    }

    #endregion

    #region
    private void Update()
    {
        // While this condition holds, OnPointerUp runs every frame, so evtEnd is raised on every
        // frame as well.
        if (Singleton<GameScene>.Instance.mainRole == null
            || Singleton<GameScene>.Instance.mainRole.state == UNIT_STATE.RELEASE
            || Singleton<GameScene>.Instance.mainRole.state == UNIT_STATE.DEAD)
        {
            OnPointerUp();
            return;
        }
        // When the stick is turned off or a popup is open, new presses and moves are ignored. The
        // tracked finger can still end the drag, so the stick does not stay held.
        if (!enable)
        {
            CheckDragTouchEnd();
            return;
        }
        if (Singleton<UIManager>.Instance.hasPopUpUI)
        {
            CheckDragTouchEnd();
            return;
        }
        if (Input.touchCount>0)
        {

            for (int i = 0; i < Input.touchCount; i++)
            {
                if(Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    // With a UI camera the screen position is turned into a world point before it
                    // is tested against the area's rect. Without one, the screen position is
                    // passed straight to InverseTransformPoint.
                    if (GameUI.uiCamera != null)
                    {
                        var worlPos = GameUI.uiCamera.ScreenToWorldPoint(Input.GetTouch(i).position);

                        var localPos = mJoyStickArea.InverseTransformPoint(worlPos);

                        if (mJoyStickArea.rect.Contains(localPos))
                        {
                            OnPointerDown(Input.GetTouch(i).position, Input.GetTouch(i).fingerId);
                        }
                    }
                    else
                    {
                        var localPos = mJoyStickArea.InverseTransformPoint(Input.GetTouch(i).position);

                        if (mJoyStickArea.rect.Contains(localPos))
                        {
                            OnPointerDown(Input.GetTouch(i).position, Input.GetTouch(i).fingerId);
                        }
                    }
                }
                else if(Input.GetTouch(i).phase == TouchPhase.Moved && isDrag)
                {
                    
                    if (GameUI.uiCamera != null)
                    {
                        var worlPos = GameUI.uiCamera.ScreenToWorldPoint(Input.GetTouch(i).position);

                        var localPos = mJoyStickArea.InverseTransformPoint(worlPos);

                        if (mJoyStickArea.rect.Contains(localPos))
                        {
                            OnDragDuan(Input.GetTouch(i).position);
                        }
                    }
                    else
                    {
                        var localPos = mJoyStickArea.InverseTransformPoint(Input.GetTouch(i).position);

                        if (mJoyStickArea.rect.Contains(localPos))
                        {
                            OnDragDuan(Input.GetTouch(i).position);
                        }
                    }
                }else if(mDragTouchID == Input.GetTouch(i).fingerId)
                {
                    if(Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
                    {
                        OnPointerUp();
                    }
                }
            }

        }
    }

    // The finger that drags the stick is let go even while the stick takes no input.
    private void CheckDragTouchEnd()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (mDragTouchID == Input.GetTouch(i).fingerId
                && (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled))
            {
                OnPointerUp();
            }
        }
    }

    //拖动摇杆逻辑
    public void OnPointerDown(Vector3 mousePos, int touchID = -1) {
        // A press over an object hit by the EventSystem is dropped. An id of -1 checks the mouse
        // pointer.
        if (EventSystem.current.IsPointerOverGameObject(touchID)) return;

        // A second press reported for the finger already being tracked is ignored. The id -1 is
        // exempt from this check.
        if (touchID != -1 && mDragTouchID == touchID) return;
        

        if (Time.time - mLastTouchTime <= mDoubleTouchTime
            && doubleStart != null)
        {
            doubleStart();
        }
        mLastTouchTime = Time.time;
        
        mBG.enabled = true;
        mCheck.enabled = true;
        isDrag = true;

        mDragTouchID = touchID;

        // The background's world position is converted to screen space so it can be compared with
        // touch coordinates. Without a UI camera the world position is used unchanged.
        mFirstPos = GameUI.uiCamera != null ? GameUI.uiCamera.WorldToScreenPoint(bgTS.position) : bgTS.position;
      
        // Giving both points the same z measures direction and distance in the XY plane only.
        mousePos.z = mFirstPos.z;

        Vector3 dir = (mousePos - mFirstPos).normalized;
        Quaternion dirQua = Quaternion.LookRotation(dir, dirVect);
        // Example: a touch 100 px to the right of the centre gives dir (1,0,0) and a distance
        // clamped to 70, so the knob sits at local (70,0,0) and moveDir is (1,0).
        float dis = Mathf.Clamp(Vector3.Distance(mousePos, mFirstPos), 0, mRadius);

        lastCheckPos = dirQua * Vector3.forward * dis;
        checkTS.localPosition = lastCheckPos;

        // When the arrow's forward axis is world +Z, this rotates its up axis onto the drag
        // direction.
        mArrow.transform.up = dirQua * mArrow.transform.forward;

        lastDir = dir;
        // moveDir holds only the unit direction. It does not grow with how far the knob is
        // dragged.
        moveDir.Set(dir.x, dir.y);
        mArrow.enabled = true;
        if (evtStart != null)
        {
            evtStart(dir.x, dir.y);
        }
    }

    /// <summary>
    /// Only the arrow is hidden here. mBG and mCheck stay enabled after a release.
    /// </summary>
    public void OnPointerUp()
    {

        isDrag = false;

        mDragTouchID = -1;

        checkTS.localPosition = Vector3.zero;
        bgTS.localPosition = mStartPos;

        moveDir.Set(0, 0);
        mArrow.enabled = false;

        if (evtEnd != null)
        {
            evtEnd();
        }
    }

    private void OnDragDuan(Vector3 DragPos)
    {
        DragPos.z = mFirstPos.z;

        Vector3 dir = (DragPos - mFirstPos).normalized;

        // A touch exactly on the centre normalizes to zero. It is skipped, so the knob and moveDir
        // keep their previous values.
        if (dir != Vector3.zero)
        {
            Quaternion dirQua = Quaternion.LookRotation(dir, dirVect);
            var dis = Mathf.Clamp(Vector3.Distance(DragPos, mFirstPos), 0, mRadius);

            lastCheckPos = dirQua * Vector3.forward * dis;
            checkTS.localPosition = lastCheckPos;
            lastDir = dir;
            lastDic = dis;

            moveDir.Set(dir.x, dir.y);

            mArrow.transform.up = dirQua * mArrow.transform.forward;

            if (evtDir != null)
            {
                evtDir(dir.x, dir.y);
            }
        }
    }

    #endregion
}
