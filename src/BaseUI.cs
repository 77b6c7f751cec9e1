/*
 * Base component for interface screens. It keeps a show type and a top flag and passes showing and
 * closing to UIManager. It counts as open while its GameObject is active. Destory closes an open
 * screen, destroys its object and asks Unity to release unused assets.
 */
using UnityEngine;

public class BaseUI : MonoBehaviour, IBaseUI {

    // 显示类型
    UI_SHOW_TYPE mShowType;

    public UI_SHOW_TYPE showType
    {
        get
        {
            return mShowType;
        }
        set
        {
            mShowType = value;
        }

    }

    // 顶部 
    bool mTopUI;
    public bool topUI
    {
        get
        {
            return mTopUI;
        }
        set
        {
            mTopUI = value;
        }
    }

	//显示界面
	public virtual void ShowUI () 
	{
		Singleton<UIManager>.Instance.ShowUI (this);
	}

	/// <summary>
	/// The screen is registered as shown before the tween on obj starts.
	/// </summary>
	public virtual void TweenShowUI(GameObject obj){
		ShowUI ();
		Singleton<UIManager> .Instance.TweenOpen(obj);
	}

	//判断是否已经显示
    public virtual bool IsOpen()
	{
		return gameObject.activeSelf;
	}
		
	//关闭界面
	public virtual void CloseUI(bool playSound = false) 
	{
        // The sound plays only after UIManager has closed the screen, using the sound name that
        // SceneConfigMgr returns for 9.
        Singleton<UIManager>.Instance.CloseUI(this);
        if(playSound)
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(Singleton<SceneConfigMgr>.Instance.GetSoundName(9),false);
    }
    
    //销毁
    public virtual void Destory()
    {
        if (IsOpen())
        {
            CloseUI();
        }
        GameUtility.Destroy(gameObject);
        // Runs after the destroy, so assets used only by this screen can be released.
        Resources.UnloadUnusedAssets();
    }
}
