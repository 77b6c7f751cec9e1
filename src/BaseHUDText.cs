/*
 * Places a UI label over a 3D world point each frame and returns it to HUDTextManager's pool when
 * done. Awake moves the "NameText_Font" child under the manager's font root, so that child and
 * this rect are separate objects. LateUpdate, Hide and Release therefore always move the two
 * together. Set3DPosition and camera movement trigger repositioning; Hide parks both at HIDE_POS
 * and ReShow forces a fresh placement.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseHUDText : MonoBehaviour
{
    public enum HudTextState
    {
        SHOW = 0,
        HIDE = 1
    }

    public Text m_Text;                 //文本脚本
    public RectTransform Rect;          //文本自身的rect
    public HUDTextType mType;           //类型

    /// <summary>
    /// Off-screen anchored position used to park hidden or pooled texts instead of deactivating
    /// them.
    /// </summary>
    public static Vector2 HIDE_POS = new Vector2(-1000, -1000);

    protected PropsProxy proxy;
    protected RectTransform textPrefab; //附带的文本Prefab
    protected Vector3 mCameraPosition;  //摄像机位置
    protected Vector3 m3DPosition;      //3D坐标
    protected bool mPositionChange;     //位置改变
    /// <summary>
    /// When true, only Set3DPosition changes trigger repositioning and camera movement is ignored.
    /// </summary>
    protected bool mCameraNoEffect;     //摄像机不影响

    public HudTextState state = HudTextState.SHOW;

    protected virtual void Awake()
    {
        this.proxy = this.GetComponent<PropsProxy>();
        this.textPrefab = this.proxy.Get<RectTransform>("NameText_Font");
        this.textPrefab.transform.SetParent(HUDTextManager.Instance.nameFontRoot, false);
        this.m_Text = this.proxy.Get<Text>("NameText_Font");
        this.Rect = GetComponent<RectTransform>();
        this.state = HudTextState.SHOW;
    }

    public void Set3DPosition(Vector3 vec3)
    {
        if (this.m3DPosition != vec3)
        {
            this.m3DPosition = vec3;
            this.mPositionChange = true;
        }
    }

    public void LateUpdate()
    {
        // 文本没隐藏并且摄像机设置了观察目标
        if (this.state == HudTextState.SHOW && GameScene.Instance.initCameraLookAt)
        {
            // 3D的坐标没设置
            if (this.m3DPosition.x == 0 && this.m3DPosition.y == 0 && this.m3DPosition.z == 0)
            {
                // A zero vector counts as not yet set, so a label aimed exactly at the world
                // origin is never placed.
                return;
            }
            // 位置改变 或者 未设置摄像机不影响并且摄像机的位置改变
            if (this.mPositionChange || (!mCameraNoEffect && this.mCameraPosition != GameScene.Instance.mainCameraTS.position))
            {
				// Records the camera position so later frames reposition only on further camera
				// movement.
				this.mCameraPosition = GameScene.Instance.mainCameraTS.position;
                Vector3 v = HUDTextManager.Instance.sceneCamera.WorldToScreenPoint(this.m3DPosition);
                Vector2 vec2Pos = new Vector2(v.x, v.y);
                // Screen pixels divided by the canvas scale factor give canvas units, then half
                // the rect size is subtracted. Example: screen (800, 400), scale 2 and size 100x40
                // give (350, 180).
                vec2Pos /= GameController.Instance.scaleFactor;

                vec2Pos.x = (vec2Pos.x - this.Rect.sizeDelta.x * 0.5f);
                vec2Pos.y = (vec2Pos.y - this.Rect.sizeDelta.y * 0.5f);
                this.Rect.anchoredPosition = vec2Pos;

                if (null != this.textPrefab)
                {
                    this.textPrefab.anchoredPosition = vec2Pos;
                }
                this.mPositionChange = false;
            }
        }
    }

    public virtual void Hide()
    {
        this.Rect.anchoredPosition = HIDE_POS;
        if (null != this.textPrefab)
        {
            this.textPrefab.anchoredPosition = HIDE_POS;
        }
        this.state = HudTextState.HIDE;
    }

    public virtual void ReShow()
    {
        this.state = HudTextState.SHOW;
        // Forces the next LateUpdate to place the label again, since Hide moved it to HIDE_POS and
        // nothing else moves it back until the point or camera changes.
        this.mPositionChange = true;
    }

    public virtual void Reset()
    {
        this.state = HudTextState.SHOW;
    }

    public virtual void Release()
    {
        this.Rect.anchoredPosition = HIDE_POS;
        if (null != this.textPrefab)
        {
            this.textPrefab.anchoredPosition = HIDE_POS;
        }
        this.state = HudTextState.HIDE;

        // Adds this object to the pool list without a duplicate check, so each text should be
        // released once.
        HUDTextManager.Instance.ReleaseHUDText(this);
    }
}
