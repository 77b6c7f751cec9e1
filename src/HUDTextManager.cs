/*
 * Owns the pools and per-frame animation of HUD texts. Name texts and damage texts share one
 * static pool keyed by HUDTextType: ReleaseHUDText appends, and NewBloodText and NewNameText take
 * the first entry or instantiate a prefab when the pool is empty. Awake reads prefabs, roots and
 * fonts from PropsProxy, sets tuning values and prewarms the pools over 40 frames. Each damage
 * text stays in bloodTexts until Update fades it out or ClearBloodHUDTexts runs; both paths end
 * its scaling and release it to the pool. Update does nothing while sceneCamera is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HUDTextManager : SingletonMonoBehaviour<HUDTextManager>
{
    public GameObject bloodTextPrefab;      //伤害文本Prefab
    public GameObject nameTextPrefab;       //名称文本Prefab
    public Transform nameImageRoot;         //名称文本根节点
    public Transform nameFontRoot;          //名称文本根节点(Font)
    public Transform bloodRoot;             //伤害文本根节点
    private EffectCurve curve;
    /// <summary>
    /// Alpha lost per second is fadeSpeed / 100, so the default 300 fades a fully opaque text in
    /// about a third of a second.
    /// </summary>
    [Space(10)]
    public float fadeSpeed;                 //淡出速度
    public float floatingSpeed;             //移动速度
    /// <summary>
    /// World distance from the camera beyond which a damage text is left where it was last placed.
    /// </summary>
    public float hideDistance;              //超出即隐藏的距离
    /// <summary>
    /// At 180 the angle test always passes, since Vector3.Angle never exceeds 180.
    /// </summary>
    [Range(0, 180)]
    public float maxViewAngle;              //展示半径的最大角度

    private Camera MCamera;                 //UI摄像机
    private Transform uiCameraTS;           //UI摄像机的Transform

    private Font HUD;
    private Font HUD2;
    private Font HUD3;

    /// <summary>
    /// Static, so these lists are shared by every manager instance and outlive it.
    /// </summary>
    private static List<BloodHUDText> bloodTexts = new List<BloodHUDText>();          //伤害文本
    private static Dictionary<HUDTextType, List<BaseHUDText>> unusedTexts = new Dictionary<HUDTextType, List<BaseHUDText>>();

    protected override void Awake()
    {
        base.Awake();

        this.curve = this.GetComponent<EffectCurve>();
        PropsProxy proxy = this.GetComponent<PropsProxy>();
        this.bloodTextPrefab = proxy.GetGameObject("BloodText");
        this.nameTextPrefab = proxy.GetGameObject("NameText");
        this.nameImageRoot = proxy.GetGameObject("NameImageRoot").transform;
        this.nameFontRoot = proxy.GetGameObject("NameFontRoot").transform;
        this.bloodRoot = proxy.GetGameObject("BloodRoot").transform;

        this.HUD = proxy.GetObject("HUD") as Font;
        this.HUD2 = proxy.GetObject("HUD2") as Font;
        this.HUD3 = proxy.GetObject("HUD3") as Font;

        // These overwrite any Inspector values.
        this.fadeSpeed = 300;
        this.floatingSpeed = 6;
        this.hideDistance = 70;
        this.maxViewAngle = 180;

        this.InitNameHUDPool();
    }

    public Camera sceneCamera
    {
        get { return MCamera; }
        set
        {
            MCamera = value;
            // The transform is cached because Update reads its position and forward for each text.
            if (null != MCamera)
            {
                uiCameraTS = MCamera.transform;
            }
            else
            {
                uiCameraTS = null;
            }
        }
    }

    protected void InitNameHUDPool()
    {
        StartCoroutine(CreateNewTexts());
    }

    protected IEnumerator CreateNewTexts()
    {
        // Prewarms one text per frame to spread instantiation cost; Release parks each at HIDE_POS
        // and adds it to the pool.
        for (int i = 0; i < 20; i++)
        {
            RoleHUDText hudText = this.NewNameTextWithOutPool<RoleHUDText>(HUDTextType.NameText);
            hudText.Release();
            yield return 0;
        }

        for (int i = 0; i < 20; i++)
        {
            BaseHUDText blood = this.NewNameTextWithOutPool<BloodHUDText>(HUDTextType.BloodText);
            blood.Release();
            yield return 0;
        }
    }

    public void ReleaseHUDText(BaseHUDText hudText)
    {
        List<BaseHUDText> list;
        // A missing type key leaves list null, so a new list is created on the first release of
        // that type.
        unusedTexts.TryGetValue(hudText.mType, out list);

        if (list == null)
        {
            list = new List<BaseHUDText>();
            unusedTexts[hudText.mType] = list;
        }

        list.Add(hudText);
    }

    //清除伤害HUDText
    public void ClearBloodHUDTexts()
    {
        // Always removes index 0, so the loop ends when the list is empty.
        while (bloodTexts.Count > 0)
        {
            bloodTexts[0].EndScale();
            bloodTexts[0].Release();
            bloodTexts.Remove(bloodTexts[0]);
        }
    }

    void Update()
    {
        if (null == this.sceneCamera) return;

        for (int i = 0; i < bloodTexts.Count; i++)
        {
            BloodHUDText t = bloodTexts[i];
            // normalTick starts at 0.7, so a text stays fully opaque for 0.7 s before fading.
            t.normalTick -= Time.deltaTime;
            if (t.normalTick <= 0)
            {
                t.m_Color -= new Color(0, 0, 0, Time.deltaTime * fadeSpeed / 100);
            }
            if (bloodTexts[i].m_Color.a <= 0)
            {
                bloodTexts[i].EndScale();
                bloodTexts[i].Release();
                // Removing shifts later items down; i-- makes the next iteration visit the item
                // that moved into this slot.
                bloodTexts.Remove(bloodTexts[i]);
                i--;
            }
            else
            {
                int _h = bloodTexts[i].height;
                // Yquickness grows by YquicknessScaleFactor per second, so vertical drift
                // accelerates while horizontal drift stays constant.
                t.Yquickness += Time.deltaTime * bloodTexts[i].YquicknessScaleFactor;
                switch (bloodTexts[i].movement)//根据方向进行偏移
                {
                    case Guidance.Up://上      
                        // Per second this is floatingSpeed * height * 0.25 * Yquickness. Defaults
                        // 6 and 60 give 90 times Yquickness, which starts at 0 for
                        // NewBloodText(text, pos, place) and rises 2.2 per second.
                        t.Ycountervail += Time.deltaTime * floatingSpeed * _h * 0.25f * bloodTexts[i].Yquickness;
                        break;
                    case Guidance.Down://下
                        t.Ycountervail -= Time.deltaTime * floatingSpeed * _h * 0.25f * bloodTexts[i].Yquickness;
                        break;
                    case Guidance.Left://左
                        t.Xcountervail -= Time.deltaTime * floatingSpeed * _h * 0.25f;
                        break;
                    case Guidance.Right://右
                        t.Xcountervail += Time.deltaTime * floatingSpeed * _h * 0.25f;
                        break;
                    case Guidance.RightUp://右上
                        t.Ycountervail += Time.deltaTime * floatingSpeed * _h * 0.25f * bloodTexts[i].Yquickness;
                        t.Xcountervail += Time.deltaTime * floatingSpeed * _h * 0.25f;
                        break;
                    case Guidance.RightDown://右下
                        t.Ycountervail -= Time.deltaTime * floatingSpeed * _h * 0.25f * bloodTexts[i].Yquickness;
                        t.Xcountervail += Time.deltaTime * floatingSpeed * _h * 0.25f;
                        break;
                    case Guidance.LeftUp://左上
                        t.Ycountervail += Time.deltaTime * floatingSpeed * _h * 0.25f * bloodTexts[i].Yquickness;
                        t.Xcountervail -= Time.deltaTime * floatingSpeed * _h * 0.25f;
                        break;
                    case Guidance.LeftDown://左下
                        t.Ycountervail -= Time.deltaTime * floatingSpeed * _h * 0.25f * bloodTexts[i].Yquickness;
                        t.Xcountervail -= Time.deltaTime * floatingSpeed * _h * 0.25f;
                        break;
                }

                Vector3 vec3Pos = bloodTexts[i].mStartPos;
                Vector3 vec3Distance = vec3Pos - uiCameraTS.position;
                // Texts beyond hideDistance or outside maxViewAngle skip the refresh but keep
                // their last position and color.
                if (vec3Distance.magnitude <= this.hideDistance
                    && Vector3.Angle(uiCameraTS.forward, (vec3Pos - uiCameraTS.position)) <= this.maxViewAngle)
                {
                    // Viewport coordinates run 0 to 1 across the screen and become the anchors, so
                    // the anchored position is an offset from that screen point.
                    Vector2 t_vector1 = MCamera.WorldToViewportPoint(vec3Pos);

                    // Integer division: height 60 and size 40 give (30 + 40) / 2 = 35.
                    bloodTexts[i].m_Text.fontSize = (_h / 2 + bloodTexts[i].m_Size) / 2;
                    bloodTexts[i].m_Text.text = bloodTexts[i].m_text;
                    // Only "HUD", "HUD2" and "HUD3" select a font; any other name keeps the
                    // current one.
                    if (bloodTexts[i].m_Font == "HUD")
                    {
                        bloodTexts[i].m_Text.font = HUD;
                    }
                    else if (bloodTexts[i].m_Font == "HUD2")
                    {
                        bloodTexts[i].m_Text.font = HUD2;
                    }
                    else if (bloodTexts[i].m_Font == "HUD3")
                    {
                        bloodTexts[i].m_Text.font = HUD3;
                    }

                    Vector2 v1 = bloodTexts[i].Rect.sizeDelta;
                    Vector2 vCenter = new Vector2(t_vector1.x + bloodTexts[i].Xcountervail, -(t_vector1.y - v1.y - bloodTexts[i].Ycountervail));
                    bloodTexts[i].Rect.anchorMax = t_vector1;
                    bloodTexts[i].Rect.anchorMin = t_vector1;
                    bloodTexts[i].Rect.anchoredPosition = vCenter;
                    bloodTexts[i].m_Text.color = bloodTexts[i].m_Color;
                }
            }
        }
    }

    public BaseHUDText NewBloodText(string text, Vector3 startPos)
    {
        return NewBloodText(text, startPos, Guidance.Up);
    }

    public BaseHUDText NewBloodText(string text, Vector3 startPos, Color color)
    {
        return NewBloodText(text, startPos, color, 40, 30, 1, 2.2f, Guidance.Up, 60);
    }

    public BaseHUDText NewBloodText(string text, Vector3 startPos, Guidance place)
    {
        return NewBloodText(text, startPos, Color.white, 40, 30, 0, 2.2f, place, 60);
    }

    //需要指定文本方向
    public BaseHUDText NewBloodText(string text, Vector3 startPos, Color color, int size, float speed, float yAcceleration, float yAccelerationScaleFactor, Guidance movement, int height, string font = "HUD")
    {
        GameObject gameObject = null; ;
        BloodHUDText bloodText = null;
        List<BaseHUDText> list;
        unusedTexts.TryGetValue(HUDTextType.BloodText, out list);

        if (list == null || list.Count == 0)
        {
            gameObject = UnityEngine.Object.Instantiate(this.bloodTextPrefab) as GameObject;
            bloodText = gameObject.AddComponent<BloodHUDText>();
        }
        else
        {
            bloodText = list[0] as BloodHUDText;
            list.RemoveAt(0);
            // Reset only sets state back to SHOW; every animation field is overwritten below.
            bloodText.Reset();
        }
        bloodText.mType = HUDTextType.BloodText;
        bloodText.m_Speed = speed;
        bloodText.m_Color = color;
        bloodText.mStartPos = startPos;
        bloodText.m_text = text;
        bloodText.m_Size = size;
        bloodText.m_Font = font;
        bloodText.movement = movement;
        bloodText.Yquickness = yAcceleration;
        bloodText.YquicknessScaleFactor = yAccelerationScaleFactor;
        bloodText.Xcountervail = 0;
        bloodText.Ycountervail = 0;
        bloodText.height = height;
        // Hold time before fading starts.
        bloodText.normalTick = 0.7f;
        bloodText.transform.SetParent(this.bloodRoot, false);
        bloodText.transform.localScale = Vector3.one;
        // Update sets the real screen place on its next run.
        bloodText.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        // Only "HUD2" texts get the scale-in from the curve named "beijiAnimation", lasting 0.8 s.
        if(font == "HUD2"){
            bloodText.StartScale(0.8f, 1f, curve.GetCurve("beijiAnimation"));
        }
        bloodTexts.Add(bloodText);

        return bloodText;
    }

    public T NewNameText<T>(HUDTextType textType) where T : BaseHUDText
    {
        GameObject gameObject = null;
        T t = default(T);
        List<BaseHUDText> list;
        unusedTexts.TryGetValue(textType, out list);

        if (list == null || list.Count == 0)
        {
            if (textType == HUDTextType.NameText)
            {
                gameObject = UnityEngine.Object.Instantiate(this.nameTextPrefab) as GameObject;
            }
            else if (textType == HUDTextType.BloodText)
            {
                gameObject = UnityEngine.Object.Instantiate(this.bloodTextPrefab) as GameObject;
            }
            t = gameObject.AddComponent<T>();
        }
        else
        {
            t = list[0] as T;
            list.RemoveAt(0);
        }

        t.mType = textType;
        if (t.mType == HUDTextType.BloodText)
            t.transform.SetParent(this.bloodRoot, false);
        else
            t.transform.SetParent(this.nameImageRoot, false);
        // Reset runs after re-parenting, for pooled and new texts alike.
        t.Reset();

        return t;
    }

    public T NewNameTextWithOutPool<T>(HUDTextType textType) where T : BaseHUDText
    {
        GameObject gameObject = null;
        T t = default(T);
        List<BaseHUDText> list;
        unusedTexts.TryGetValue(textType, out list);

        // Always instantiates and never takes from the pool; the caller decides whether to release
        // the text into the pool.
        if (textType == HUDTextType.NameText)
        {
            gameObject = UnityEngine.Object.Instantiate(this.nameTextPrefab) as GameObject;
        }
        else if (textType == HUDTextType.BloodText)
        {
            gameObject = UnityEngine.Object.Instantiate(this.bloodTextPrefab) as GameObject;
        }
        t = gameObject.AddComponent<T>();

        t.mType = textType;
        if (t.mType == HUDTextType.BloodText)
            t.transform.SetParent(this.bloodRoot, false);
        else
            t.transform.SetParent(this.nameImageRoot, false);

        return t;
    }
}
