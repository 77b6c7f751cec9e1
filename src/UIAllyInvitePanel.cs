/*
 * Pops up an incoming ally request showing the requester's career icon, name and level. It answers
 * through the ally controller with accept or reject, then hides itself. Show stores the requester
 * and restarts a countdown that Update decrements every frame; the remaining whole seconds appear
 * on the reject button, and the request is rejected automatically at zero.
 */
#region


#endregion

using Game;
using UnityEngine;
using UnityEngine.UI;
public class UIAllyInvitePanel : BaseUI
{
    private GUIAltasIcon CarrerIcon;

    private Text LvText;
    private Text NameText;

    private Button OKBtn;
    private Button CancelBtn;
    private Text CancelBtnText;
    /// <summary>
    /// Seconds left before the automatic reject; Show resets it to 9.
    /// </summary>
    private float talkCDTime = 10;

    private Game.p_vmap_role target;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;

        var proxy = GetComponent<PropsProxy>();
        CarrerIcon = proxy.GetGameObject("CarrerIcon").AddComponent<GUIAltasIcon>();
        CarrerIcon.assetbundleUrl = AssetBundleURL.CARRER_ICON_PATH;
        LvText = proxy.Get<Text>("LvText");
        NameText = proxy.Get<Text>("NameText");
        OKBtn = proxy.Get<Button>("OKBtn");
        OKBtn.AddListener(OnOKBtnClick);
        CancelBtn = proxy.Get<Button>("CancelBtn");
        CancelBtnText = CancelBtn.GetComponentInChildren<Text>();
        CancelBtn.AddListener(OnCancelBtnClick);
    }

    void OnOKBtnClick()
    {
        //返回组队
        BaseController<AllyController>.Instance.RequestBallResult(target.id,true);
        GameUtility.SetActiveSelf(this.gameObject, false);
    }

    void OnCancelBtnClick()
    {
        BaseController<AllyController>.Instance.RequestBallResult(target.id, false);
        GameUtility.SetActiveSelf(this.gameObject, false);
    }

    public void Show(Game.p_vmap_role target)
    {
        this.target = target;
        CarrerIcon.SetIcon(target.carrer.ToString());
        NameText.text = target.name;
        LvText.text = target.lv.ToString();
        talkCDTime = 9;
    }

    void Update()
    {
        this.talkCDTime-=Time.deltaTime;
        // Reaching zero sends the same reject as pressing cancel and hides the panel.
        if (0 >= talkCDTime)
        {
            talkCDTime = 0;
            OnCancelBtnClick();
            return;
        }
        (CancelBtnText).text = string.Format(LanguageMgr.Get("拒绝({0})）"),Mathf.Ceil(talkCDTime));

    }

}
