/*
 * Drives the head-icon picker. A grid of system icons saves the chosen one directly, and buttons
 * hand image picking to the SDK. A separately uploaded image is tracked under a per-role
 * PlayerPrefs key. The review state of that uploaded image lives in checkState: 1 approved, 0
 * pending, -1 rejected, 100 while a query is in flight. It gates both the clickable preview and
 * the visibility of the pending bar. The web query answers asynchronously in OnCheckImageState, so
 * checkState and the bar change some time after a check starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;

public class UIChooseHeadIconView : MonoBehaviour
{
    public string SHEN_HE_IMAGE = "HeadIcon_shenhe";
    protected GUIDataGridII systemIcons;
    protected UIHeadIcon myImage;
    protected GUIWWWImage shenheImage;
    protected GameObject shenheBar;
    /// <summary>
    /// Any value other than 1, 0 or -1 is treated as "still querying" when the preview is clicked.
    /// </summary>
    protected int checkState;
    
    protected Button pickFromLocalBtn;
    
    protected Button pickFromCameraBtn;

    protected Button okBtn;

    void Awake()
    {
        PropsProxy pp = gameObject.GetComponent<PropsProxy>();
        systemIcons = pp.Get<GUIDataGridII>("SystemIcons");
        systemIcons.tableItemRenderer = typeof(UIHeadIconListItem);
        systemIcons.selectedChangeHandler = OnSelectedChangeHandler;

        GameObject obj = pp.GetGameObject("MyIcon");
        myImage = obj.gameObject.AddComponent<UIHeadIcon>();
        RawImage pickImage = pp.Get<RawImage>("ShenheIcon");
        shenheImage = pickImage.gameObject.AddComponent<GUIWWWImage>();
        shenheBar = pp.GetGameObject("Shenhe");
        // The clickable area is the OutBorder sibling of the pending bar, not the bar itself.
        shenheBar.transform.parent.FindChild("OutBorder").GetComponent<Button>().AddListener(OnChooseShenheIcon);

        pickFromLocalBtn = pp.Get<Button>("PickFromLocalBtn");
        pickFromCameraBtn = pp.Get<Button>("PickFromCameraBtn");
        okBtn = pp.Get<Button>("OKBtn");

        pickFromLocalBtn.AddListener(OnPickFromLocal);
        pickFromCameraBtn.AddListener(OnPickFromCamera);
    }

    private void OnChooseShenheIcon()
    {
        if (checkState == 1)
        {
            // Only an approved image is applied: the role's head URL is replaced and synced to the
            // server.
            Singleton<Global>.Instance.role.head_url = shenheImage.url;
            BaseController<RoleController>.Instance.RequestRoleSync();
        }
        else if(checkState == 0)
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("图片审核中");
        }
        else if (checkState == -1)
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("审核不通过，图片已删除");
        }
        else
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("图片状态查询中");
        }
    }

    void OnSelectedChangeHandler(object item)
    {
        SystemHeadIconData iconData = systemIcons.selectedItem as SystemHeadIconData;
        if (iconData != null)
        {
            // Selecting a system icon saves it immediately; the URL is built from the entry's
            // carrer value.
            BaseController<RoleController>.Instance.RequestSaveHeadIcon(AssetBundleURL.GetHeadIcon(iconData.carrer.ToString()));
        }
    }

    public void OnEnable()
    {
        GameDispatcher.AddEventListener(GameEvent.ROLE_DATA_UPDATE, OnRoleUpdate);
        GameDispatcher.AddEventListener<string>(GameEvent.UPLOAD_HEAD_ICON, OnUploadHeadIcon);
        systemIcons.dataProvider = Singleton<SceneConfigMgr>.Instance.GetSystemHeadIcons();
        myImage.SetHeadIcon(Singleton<Global>.Instance.GetMyHeadIconUrl(), Singleton<Global>.Instance.role.feature.border);
        // The key combines the prefix with the role id, so each role on the device remembers its
        // own last upload.
        string url = PlayerPrefs.GetString(string.Format("{0}_{1}", SHEN_HE_IMAGE, Singleton<Global>.Instance.role.id));
        if (string.IsNullOrEmpty(url))
        {
            // With nothing uploaded, the whole uploaded-image section is hidden.
            GameUtility.SetActiveSelf(shenheBar.transform.parent.gameObject, false);
        }
        else
        {
            shenheImage.LoadWWW(url);
            // A stored image that differs from the current head icon still needs its review state
            // queried. One that equals it is already in use, so it counts as approved without a
            // request.
            if (url != myImage.url)
            {
                CheckImageState(url);
                GameUtility.SetActiveSelf(shenheBar, true);
            }
            else
            {
                checkState = 1;
                GameUtility.SetActiveSelf(shenheBar, false);
            }
            GameUtility.SetActiveSelf(shenheBar.transform.parent.gameObject, true);
        }
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener(GameEvent.ROLE_DATA_UPDATE, OnRoleUpdate);
        GameDispatcher.RemoveEventListener<string>(GameEvent.UPLOAD_HEAD_ICON, OnUploadHeadIcon);
    }

    private void OnUploadHeadIcon(string url)
    {
        GameUtility.SetActiveSelf(shenheBar.transform.parent.gameObject, true);
        // The URL is saved before the review query, so reopening the view re-queries the same
        // image.
        PlayerPrefs.SetString(string.Format("{0}_{1}", SHEN_HE_IMAGE, Singleton<Global>.Instance.role.id), url);
        PlayerPrefs.Save();

        shenheImage.LoadWWW(url);
        CheckImageState(url);
    }

    void CheckImageState(string url)
    {
        // Setting 100 before the request makes clicks during the wait show the querying tip
        // instead of a stale result.
        checkState = 100;
        Singleton<HttpManager>.Instance.WebHttpGet(ContextManager.imageReviewUrl, string.Format("url={0}&client_id={1}", url, "YOUR_UPLOAD_CLIENT_ID"), OnCheckImageState);
    }

    void OnCheckImageState(string result)
    {
        // An empty reply counts as pending. A JSON reply without a "code" key leaves checkState at
        // 100. For example, {"code":-1} sets -1, hides the bar, and a click then shows the
        // rejection tip.
        if (string.IsNullOrEmpty(result))
        {
            checkState = 0;
        }
        else 
        {
            JsonData jd = JsonMapper.ToObject(result);
            if (jd != null && jd.Keys.Contains("code"))
            {
                checkState = int.Parse(jd["code"].ToString());
            }
        }
        GLogger.Log("查询状态返回：" + checkState);

        if (shenheBar != null)
        {
            // The pending bar is visible only while the review is pending (state 0).
            if (checkState == 1)
            {
                GameUtility.SetActiveSelf(shenheBar, false);
            }
            else if (checkState == 0)
            {
                GameUtility.SetActiveSelf(shenheBar, true);
            }
            else
            {
                GameUtility.SetActiveSelf(shenheBar, false);
            }
        }
    }

    void OnRoleUpdate()
    {
        myImage.SetHeadIcon(Singleton<Global>.Instance.GetMyHeadIconUrl(), Singleton<Global>.Instance.role.feature.border);
    }

    

    protected void OnPickFromLocal()
    {
        // Both pick buttons pass the HEAD_ICON type so the SDK treats the picked image as a head
        // icon.
        SingletonMonoBehaviour<SDKCallBackManager>.Instance.PickImageFromLocal(SDKCallBackManager.PICK_IMAGE_TYPE.HEAD_ICON);
    }

    protected void OnPickFromCamera()
    {
        SingletonMonoBehaviour<SDKCallBackManager>.Instance.PickImageFromCamera(SDKCallBackManager.PICK_IMAGE_TYPE.HEAD_ICON);
    }
}
