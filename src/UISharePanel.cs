/*
 * Share panel that shows the player's egg count and daily share progress, opens the share channel
 * panel, and copies a share link to the clipboard. On enable it subscribes to GET_SHARE_URL and
 * ROLE_COIN_CHANGE and asks the SDK for a share URL. SetQrLink stores the link and the QR bytes
 * when the reply arrives. If the link button is pressed before a link exists, the copy flag delays
 * the clipboard copy until SetQrLink runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Game;

public class UISharePanel : BaseUI
{
	private RawImage qrImage;
	private RawImage wxqrImage;
	private InputField linkText;
	private Button copylinkBtn;
	private Button shareFriendBtn;
	private Button shareMemontBtn;
	private Button saveQrTextureBtn;
	private Button saveWxQrBtn;
	private GUITabBar tabBar;
	private Text totalKey;
	private Text todayKey;

	private Text mDanText;
	private Text mDanMaxText;
	private Image mMaxIcon;
	private Button mShareButton;
	private Button mLinkButton;
	private bool copy;

	private void Awake()
	{
		var p = GetComponent<PropsProxy>();
		mDanText = p.Get<Text>("DanText");
		mDanMaxText = p.Get<Text>("DanMaxText");
		mMaxIcon = p.Get<Image>("MaxIcon");
		mShareButton = p.Get<Button>("WXButton");
		mLinkButton = p.Get<Button>("LinkButton");
        mShareButton.AddListener(OnShareBtnClick);
		mLinkButton.AddListener(OnLinkBtnClick);	
		// The link button is shown only when ApplicationManager.IsSupportQQLink returns false.
		GameUtility.SetActiveSelf(mLinkButton.gameObject,!ApplicationManager.IsSupportQQLink());
    }
	private void OnShareBtnClick()
	{
        string url = FNSdk.current.GetShareFullUrl();
        if (!string.IsNullOrEmpty(url))
        {
            BaseController<ShareController>.Instance.ShowShareChannelPanel(url, true, true, true, true, true, "game_home", "", "");
        }
    }

	private void OnLinkBtnClick()
	{
		// With no link yet, this requests one and sets copy so that SetQrLink copies the link when
		// it arrives.
		if(string.IsNullOrEmpty(sharelink))
		{
			GetShareUrl();
            copy = true;
			return;
		}
        OnClickCopy();
    }
	public void UpdateCoin()
	{
		mDanText.text = Global.Instance.role.coin_ex.egg.ToString();
		
		mDanMaxText.text = string.Format("{0}/{1}", BaseController<ShareController>.Instance.dailyShare.ToString(), BaseController<ShareController>.Instance.dailyMax);
		// MaxIcon appears once today's share count reaches the daily cap, for example at 3/3.
		mMaxIcon.enabled = BaseController<ShareController>.Instance.dailyShare >= BaseController<ShareController>.Instance.dailyMax;
	}

	private void OnEnable()
	{
		GameDispatcher.AddEventListener<string,byte[]>("GET_SHARE_URL", SetQrLink);
		GameDispatcher.AddEventListener("ROLE_COIN_CHANGE", UpdateCoin);
		UpdateCoin();
        GetShareUrl();
    }

	/// <summary>
	/// Removes both listeners added in OnEnable, so a disabled panel no longer reacts to them.
	/// </summary>
	private void OnDisable()
	{
		GameDispatcher.RemoveEventListener<string, byte[]>("GET_SHARE_URL", SetQrLink);
		GameDispatcher.RemoveEventListener("ROLE_COIN_CHANGE", UpdateCoin);
    }

	public void SetKey(uint total,uint today)
	{
        totalKey.text = total.ToString();
		todayKey.text = today.ToString();
    }


    public void SelectedIndex(int index)
	{
        tabBar.selectedIndex = index; 
    }

	public void GetShareUrl()
	{		
        FNSdk.current.GetShareUrl(SingletonMonoBehaviour<SDKCallBackManager>.Instance.httpLoginData.uid,
           Global.Instance.role.id.ToString(), Global.Instance.role.name,
            Global.Instance.role.lv.ToString(), ServerListMgr.Instance.currentSelectedServer.id.ToString(), ServerListMgr.Instance.currentSelectedServer.name);		
	}

    string sharelink;
    byte[] imageDatas;
    public void SetQrLink(string link, byte[] qrData)
    {
        sharelink = link;
        imageDatas = qrData;
        if (copy)
        {
            // The flag is cleared before copying, so a later URL reply does not copy again.
            copy = false;
            OnClickCopy();
        }
    }
    private void OnClickCopy()
    {
        FNSdk.current.CopyToClipboard(sharelink);
        TipsManager.Instance.Tip("已经复制到粘贴板");
    }


    /// <summary>
    /// Encodes the wxqrImage texture as JPG before saving, whereas OnSaveQrTexture saves the raw
    /// bytes received in SetQrLink.
    /// </summary>
    void OnSaveWxQrTexture()
    {
        Texture2D texture = wxqrImage.texture as Texture2D;
        SaveTextureToAlbumDir(texture.EncodeToJPG(), "ccx_wx_qr.jpg");
    }
    void OnSaveQrTexture()
    {
        SaveTextureToAlbumDir(imageDatas, "ccx_my_qr.jpg");
    }
    void SaveTextureToAlbumDir(byte[] bytes,string saveName)
    {
        string dir = FNSdk.current.GetAlbumDir() + "/";
        string saveFilePath = dir + "/" + saveName;
        FileTools.CreateDirectory(dir);
        // The success tip and the media scan follow only a successful Save. The failure tip
        // appears only when the directory still does not exist after the create call.
        if (FileTools.IsExistDirectory(dir))
        {
            if (FileTools.Save(saveFilePath, bytes))
            {
                TipsManager.Instance.Tip("保存二维码图片成功");
                FNSdk.current.ScanFile(saveName);
            }
        }
        else
        {
            TipsManager.Instance.Tip("保存二维码图片失败");
        }
    }
}
