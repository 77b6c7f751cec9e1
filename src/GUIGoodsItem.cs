/*
 * Item slot that shows an icon, a quality frame, a stack count and a tooltip. Assigning data sets
 * the frame, the icon and the tooltip arguments together. Icons come from one goods-icon bundle
 * held in a static field, loaded by the first slot that needs it and then shared by all slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIGoodsItem : MonoBehaviour
{
	
	private	string	_spName;
	protected static LoadedAssetBundle bundle;
	private	Image	mIcon;
	private GUIChangeSpriteImage	mFrame;
	private Text	mNumText;

	private ToolTipHandler	goodsTipHandler;
	private	GoodsData	_data;
	public	GoodsData	data
	{
		get{
			return _data;
		}
		set{
			// Awake must have run first, since goodsTipHandler is created there.
			_data	=	value;
			SetFrame( _data.color );
			SetIcon(_data.icon);
			goodsTipHandler.args = data;
		}
	}
	
	void	Awake()
	{
		PropsProxy proxy = GetComponent<PropsProxy>();
		
		mIcon = proxy.Get<Image>("Icon");
		mFrame = proxy.Get<GUIChangeSpriteImage>("Frame");
		mNumText = proxy.Get<Text>("NumText");

		// Added disabled, so tooltips stay off until ShowTip(true).
		goodsTipHandler = gameObject.AddComponent<ToolTipHandler>();
		goodsTipHandler.type = typeof(ToolTipGoods);
		goodsTipHandler.enabled = false;
	}

	/** 
	 * 显示tips
	 * 
	 */
	public void ShowTip( bool	value )
	{
		if (goodsTipHandler != null) {
			goodsTipHandler.enabled = value;
		}
	}
	/**
	 * 设置品质框
	 * 
	 */ 
	public	void	SetFrame( int	color )
	{
		if( mFrame != null ){
			// Color 0 hides the frame; any other value picks the sprite named by its number, e.g.
			// 3 gives "3".
			if(color == 0)
			{
				GameUtility.SetActiveSelf( mFrame.gameObject , false );
			}
			else
			{
				GameUtility.SetActiveSelf( mFrame.gameObject , true );
				mFrame.SetSprite( color.ToString() );
			}
		}
		
	}
	
	/**
	 * 设置数量
	 * 
	 */
	public void SetNum(  uint num )
	{
		// Counts of 0 and 1 show nothing, so only stacks such as 5 display a number.
		if( num > 1 )
		{
			mNumText.text = num.ToString();
		}
		else
		{
			mNumText.text = string.Empty;
		}
	} 
	
	public	void	SetNumStr( string num ){
		mNumText.text  = num ;
	}

	public	void	SetIconAphla( float	a )
	{
		if( mIcon != null )
		{
			// Keeps a white tint and changes only the alpha.
			mIcon.color = new Color(1, 1, 1, a);
		}
	}

	public void SetIcon(string spName)
	{
		if(mIcon == null){
			return;
		}
		if(string.IsNullOrEmpty(spName))
		{
			GameUtility.SetActiveSelf(mIcon.gameObject, false);
			return;
		}
		GameUtility.SetActiveSelf(mIcon.gameObject, true);
		// The name is stored before loading, so the callback shows the latest one.
		if( _spName != spName )
		{
			_spName	=	spName;
			if( bundle != null )
			{
				Sprite temp = bundle.m_AssetBundle.LoadAsset<Sprite> (spName);
				mIcon.sprite = temp;
			}
			else
			{
				LoadAssest();
			}
		}

	}
	
	public void SetIconEnable( bool	enabled )
	{
		mIcon.SetEnabled(enabled);
	}
	
	void LoadAssest(){
		
		// Each slot that finds no bundle requests it with its own callback.
		if( bundle == null )
		{
			AssetLoaderMgr.Instance.LoadAssetBundle( AssetBundleURL.GOODS_ICON_PATH , DownLoadComplete, null );
		}
	}
	
	private void DownLoadComplete (bool succ, object userData, AssetBundleLoadOperation op)
	{
		bundle = AssetBundleManager.GetLoadedAssetBundle (AssetBundleURL.GOODS_ICON_PATH);
		AssetBundleManager.ReferenceAssetBundle(AssetBundleURL.GOODS_ICON_PATH);
		if (bundle != null) {
			Sprite temp = bundle.m_AssetBundle.LoadAsset<Sprite> (_spName);
			mIcon.sprite = temp;
		}
		
	}

}
