/*
 * Builds the persistent interface root once and keeps static handles to its loading screens, wait
 * overlay, alert dialog and tooltips, so any code can show or hide them. InitBaseUI must run
 * first, since it attaches the controller components that every other method reaches through these
 * static fields. Loading screens take their format text before progress values are pushed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameUI
{
    static GameObject mUIRoot = null;

    static UIGameLoading mGameLoading = null;
    static UIGameLoading mPreGameLoading = null;
    static GameObject mWaitLoading = null;
    static Text mWaitLoadingText = null;
    static UIMatchMapLoading mMatchMapLoading = null;
    static UIAlert mAlert = null;

    public static Camera uiCamera = null;
    public static Transform uiCameraTS = null;

    public static Transform uiEffectLayer = null;
    public static GameObject dynamicPanel = null;

    public static void InitBaseUI(GameObject mainAsset)
    {
        // Runs only once; later calls keep the existing root and do nothing.
        if(mUIRoot == null)
        {
            GameObject ui = GameObject.Instantiate(mainAsset) as GameObject;
            // The rename must come before the lookups below, because every GameObject.Find path
            // starts with this name.
            ui.name = "UIRoot";

            // Keeps the whole interface alive across scene loads, so the static handles stay
            // valid.
            GameObject.DontDestroyOnLoad(ui);

            mUIRoot = GameObject.Find("UIRoot/BaseUI");

            uiCamera = GameObject.Find("UIRoot/UICamera").GetComponent<Camera>();
            uiCameraTS = uiCamera.transform;
            var hud = GameObject.Find("UIRoot/HUD");
            hud.AddComponent<HUDTextManager>();

            PropsProxy proxy = mUIRoot.GetComponent<PropsProxy>();
            mGameLoading = proxy.GetGameObject("GameLoading").AddComponent<UIGameLoading>();
            mPreGameLoading = proxy.GetGameObject("GamePreLoading").AddComponent<UIGameLoading>();
            SetWaitLoading(proxy.GetGameObject("WaitLoading"));

            GameUI.dynamicPanel = proxy.GetGameObject("DynmicPanel");


            GameObject alert = proxy.GetGameObject("AlertPanel");
            // The panel is activated before AddComponent so that UIAlert's Awake runs now and
            // wires its buttons; its Start then hides the panel again.
            GameUtility.SetActiveSelf(alert, true);

            mAlert = alert.AddComponent<UIAlert>();

            uiRoot.transform.FindChild("TopLayer/ToolTip").FindChild("ToolTipText").gameObject.AddComponent<ToolTipText>();
            ToolTip.Get<ToolTipText>().ShowToolTip(false, Vector3.zero);
            ToolTip.Get<ToolTipText>().tweenMove = false;
            uiRoot.transform.FindChild("TopLayer/ToolTip").FindChild("ToolTipGoods").gameObject.AddComponent<ToolTipGoods>();
            ToolTip.Get<ToolTipGoods>().ShowToolTip(false, Vector3.zero);
        }
    }
    public static float ToUICameraUnit(float size)
    {
        if (uiCamera != null)
        {
            // The world height seen by the orthographic camera, divided by the pixel height, gives
            // world units per pixel. With size 5, a 1080-pixel screen and 100 pixels, the result
            // is 5*2/1080*100, about 0.93.
            return uiCamera.orthographicSize * 2 / Screen.height * size;
        }
        // Without a camera the value is returned unchanged.
        return size;
    }

    public static GameObject uiRoot
    {
        get { return mUIRoot; }
    }
    public static void ShowPreLoading(string loadingText= "正在初始化游戏{0}%")
    {
        if (mPreGameLoading != null)
        {
            mPreGameLoading.loadingText = loadingText;
            GameUtility.SetActive(mPreGameLoading.gameObject, true);

        }
    }
    public static void SetPreLoadingProgress(float progress)
    {
        if (mPreGameLoading)
        {
            mPreGameLoading.progress = progress;
        }
    }

    public static void HidePreLoading()
    {
        if (mPreGameLoading != null)
        {
            // Destroys the screen rather than hiding it, and nulls the field, so later Show or
            // SetPreLoadingProgress calls on the pre-loading screen do nothing.
            GameUtility.Destroy(mPreGameLoading.gameObject);
            mPreGameLoading = null;

        }
    }
    public static void ShowGameLoading(string loadingText = "正在初始化游戏{0}%", uint mapid =0)
    {
        if (mGameLoading != null)
        {
            // The text is a format string whose {0} receives the whole percent, so it must be set
            // before any progress value is pushed.
            mGameLoading.loadingText = loadingText;
            GameUtility.SetActive(mGameLoading.gameObject, true);

            mGameLoading.SetMapLogo(mapid);
        }
    }
    public static void SetLoadingProgress(float progress)
    {
        if (mGameLoading)
        {
            mGameLoading.progress = progress;
        }
    }

    public static void HideGameLoading(float dissolveTime =0)
    {
        // A time of zero or less deactivates the screen at once; a positive time is handed to
        // BeginDissoveHide.
        if (dissolveTime <= 0)
        {
            GameUtility.SetActive(mGameLoading.gameObject, false);
        }
        else
        {
            mGameLoading.BeginDissoveHide(dissolveTime);
        }
    }
    public static void SetWaitLoading(GameObject mWaitLoading)
    {
        // The parameter shares the field's name, so the class qualifier is needed to reach the
        // static field.
        GameUI.mWaitLoading = mWaitLoading;
        mWaitLoadingText = mWaitLoading.GetComponentInChildren<Text>();
    }
    public static void SetMatchMapLoading(GameObject mMatchMapLoading)
    {
        GameUI.mMatchMapLoading = mMatchMapLoading.AddComponent<UIMatchMapLoading>();
    }
    public static void ShowWaitLoading(string text)
    {
        if (mWaitLoading != null)
        {
            mWaitLoadingText.text = text;
            GameUtility.SetActiveSelf(mWaitLoading, true);

        }
    }
    public static void ShowMatchMapLoading()
    {
        if (mMatchMapLoading != null)
        {
            GameUtility.SetActiveSelf(mMatchMapLoading.gameObject, true);
        }
    }
    public static void HideWaitLoading()
    {
        if (mWaitLoading != null)
        {
            GameUtility.SetActiveSelf(mWaitLoading, false);

        }

    }
    public static void HideMatchMapLoading()
    {
        if (mMatchMapLoading != null)
        {
            GameUtility.SetActiveSelf(mMatchMapLoading.gameObject, false);
        }

    }
    public static void CloseAlert()
    {
        // Only hides the panel; the close handler given to Alert is not called.
        if (mAlert != null && mAlert.isActiveAndEnabled)
        {
            GameUtility.SetActiveSelf(mAlert.gameObject, false);
        }
    }
    public static void Alert(string msg, string title, int buttons, UIAlert.CloseHandler closeHandler, string okLabel = "确定", string cancelLabel = "取消", object args = null, bool model = true)
    {
        // Expects InitBaseUI to have run, since mAlert is used here without a null check.
        mAlert.Alert(msg, title, buttons, closeHandler, okLabel, cancelLabel, args, model);
        mAlert.transform.SetAsLastSibling();


    }


}
