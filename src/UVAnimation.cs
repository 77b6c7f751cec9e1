/*
 * Animates the texture offset of a renderer's material in one of two ways. With a grid of more
 * than one cell it steps through the cells as a sprite sheet; otherwise it scrolls the texture
 * horizontally. RefreshParams derives the cell scale, frame count and frame interval from the
 * public fields. OnEnable restarts playback and can hide the renderer during a start delay. Update
 * advances the delay, then the frame or scroll position, and writes the offset. ONCE mode stops on
 * the last frame or scroll position, and LOOP repeats.
 */
using UnityEngine;


public class UVAnimation : MonoBehaviour
{
    public enum PLAY_MODE
    {
        ONCE,
        LOOP,
    }

    public int _XUnitNum = 1;
    public int _YUnitNum = 1;
    public float _FramePerSecond = 10f;
    public float _OffsetPerSecond = 1f;
    public PLAY_MODE _PlayMode;
    public float _Delay;
    public string _TexturePropertyName = "_MainTex";
    public bool _RefreshParamsPerFrame;

    // 是否以序列帧方式执行接口（若xUnitNum〉1 或 YUnitNum大于1 则为true）
    private bool m_bGridSwitch = false;
    // 每张纹理序列UV默认缩放
    private Vector2 m_vec2UVScale;
    // 每帧纹理序列UV动态偏移
    private Vector2 m_vec2UVOffset;
    // 是否完成所有帧U动画操作
    private bool m_bFinish;
    // 帧数
    private int m_iFrameCount;
    // 帧间隔时间
    private float m_fFrameIntervalTime;
    // 延迟计时
    private float m_fDelayTick;
    // 帧计时
    private float m_fFrameTick;
    // U移动步长（纹理从左往右时的作用）
    private float m_fOffsetMoveStep;
    //缓存renderer组件，否则每帧调用效率很低下
    private Renderer m_kRender;
    void Awake()
    {
        m_kRender = GetComponent<Renderer>();
        RefreshParams();
    }

    /// <summary>
    /// Example: 4 x 2 cells gives 8 frames and a scale of (0.25, 0.5); an axis with one cell keeps
    /// the material's existing scale. A frame rate of zero or less is replaced by 10, in the public
    /// field as well.
    /// </summary>
    void RefreshParams()
    {
        m_iFrameCount = _XUnitNum * _YUnitNum;
        if (_XUnitNum > 1 || _YUnitNum > 1)
        {
            m_bGridSwitch = true;
            m_vec2UVScale = m_kRender.material.GetTextureScale(_TexturePropertyName);
            if (_XUnitNum > 1)
            {
                m_vec2UVScale.x = 1.0f / _XUnitNum;
            }
            if (_YUnitNum > 1)
            {
                m_vec2UVScale.y = 1.0f / _YUnitNum;
            }
            if (_FramePerSecond > 0)
            {
                m_fFrameIntervalTime = 1.0f / _FramePerSecond;
            }
            else
            {
                _FramePerSecond = 10;
                m_fFrameIntervalTime = 1.0f / _FramePerSecond;
            }
            //设置UV纹理序列缩放参数
            m_kRender.material.SetTextureScale(_TexturePropertyName, m_vec2UVScale);
        }
        else
        {
            m_bGridSwitch = false;
        }
    }



    /// <summary>
    /// Scroll mode starts at offset -1 and ONCE stops at 1, so one pass covers two texture widths
    /// and takes 2 / _OffsetPerSecond seconds. A frame tick of -1 marks that the delay has not yet
    /// passed.
    /// </summary>
    void OnEnable()
    {
        m_vec2UVOffset = Vector2.zero;
        m_bFinish = false;
        m_fDelayTick = 0;
        if (_Delay > 0)//延迟显示渲染组件，减少开销
        {
            m_fFrameTick = -1;
            m_kRender.enabled = false;
        }
        else
        {
            m_fFrameTick = 0;
            m_kRender.enabled = true;
        }

        m_fOffsetMoveStep = -1;
        m_kRender.material.SetTextureOffset(_TexturePropertyName, new Vector2(-1, 0));
    }
    void Update()
    {
        // Lets inspector edits to grid size or rate take effect during play, at the cost of
        // writing the texture scale every frame.
        if (_RefreshParamsPerFrame)
        {
            RefreshParams();
        }
        if (m_bFinish)
        {
            return;
        }
        //延迟计数
        if (_Delay > 0 && m_fDelayTick >= 0)
        {
            m_fDelayTick += Time.deltaTime;
            if (m_fDelayTick >= _Delay)
            {
                m_fFrameTick = 0;
                // -1 marks the delay as done, so this block is skipped for the rest of this play.
                m_fDelayTick = -1;
                m_kRender.enabled = true;//延迟显示renderer命令
            }
            else
            {
                return;
            }
        }
        if (m_fFrameTick >= 0)
        {
            //纹理序列逻辑
            if (m_bGridSwitch)
            {
                // Frame index comes from elapsed time; for example, 10 fps at 0.35 s gives frame
                // 3.
                int iPreFrameIndex = (int)(m_fFrameTick / m_fFrameIntervalTime);
                if (iPreFrameIndex >= m_iFrameCount)
                {
                    // ONCE clamps to and holds the last frame, while LOOP falls through to the
                    // modulo.
                    if (_PlayMode == PLAY_MODE.ONCE)
                    {
                        m_bFinish = true;
                        iPreFrameIndex = m_iFrameCount - 1;
                    }
                }
                if (!m_bFinish)
                {
                    iPreFrameIndex = iPreFrameIndex % m_iFrameCount; //循环
                }
                int x, y;
                if (_XUnitNum == 1)
                {
                    x = 0;
                    y = iPreFrameIndex % _YUnitNum;
                }
                else if (_YUnitNum == 1)
                {
                    x = iPreFrameIndex % _XUnitNum;
                    y = 0;
                }
                else
                {
                    // Frames run left to right, then row by row.
                    x = iPreFrameIndex % _XUnitNum;
                    y = iPreFrameIndex / _XUnitNum;
                }
                m_vec2UVOffset.x = m_vec2UVScale.x * x;
                // Rows are flipped because UV y grows upward, so frame 0 is the top-left cell;
                // frame 3 of a 4 x 2 sheet gives offset (0.75, 0.5).
                m_vec2UVOffset.y = m_vec2UVScale.y * (_YUnitNum - y - 1);
            }
            else
            {
                m_fOffsetMoveStep += _OffsetPerSecond * Time.deltaTime;
                if (_PlayMode == PLAY_MODE.ONCE && m_fOffsetMoveStep >= 1)
                {
                    m_bFinish = true;
                    m_fOffsetMoveStep = 1;
                }
                m_vec2UVOffset.x = m_fOffsetMoveStep;
                m_vec2UVOffset.y = 0;
            }
            m_kRender.material.SetTextureOffset(_TexturePropertyName, m_vec2UVOffset);
            // The tick advances after the offset is written, so frame 0 shows on the first frame
            // of play.
            m_fFrameTick += Time.deltaTime;
        }
    }
}
