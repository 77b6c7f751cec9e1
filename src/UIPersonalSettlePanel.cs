/*
 * Shows the end-of-match personal ranking popup: the top player's name, head icon, kill icons and
 * a draggable 3D model, the full ranking list, the local player's own row, and a like counter
 * whose value picks one of three backgrounds. Show fills everything from a battle score message
 * and must run first, because the like button, skin lookup and viewer all read topRow. While the
 * panel is enabled, like counts arrive through MAP_LIKE events and go to CheckLikeEffect, which
 * keeps at most one effect alive in each of bg2Effect and bg3Effect. Closing, whether directly or
 * through the cancel and enter buttons, releases the viewer and effects and leaves the chat
 * channel before any leave or enter request is sent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game;
using System.Collections.Generic;
using System;

public class UIPersonalSettlePanel : BaseUI
{
    private Button mCancelButton;
    private Button mEnterlButton;
    /// <summary>
    /// Row for the local player's own ranking. Show copies the matching role into it; if no role
    /// matches, it keeps its earlier data.
    /// </summary>
    private UIPersonalSettleItem mMyRankItem;
    private GUIDataGridII ScrollView;
    private GameObject Content;
    private List<GameObject> items = new List<GameObject>();
    private Button LikeBtn;
    /// <summary>
    /// Set once a like request is sent. Show resets it, so each shown result allows one like.
    /// </summary>
    private bool LickBtnHasClick;
    private Text LikeNumText;

    private RawImage mShowCarImage;
    private UIUnitViewer mShowCarViewer;
    private UIViewerDataModel mShowCarData;
    /// <summary>
    /// First role of the last Show message. Like requests, GetSkinResource and UpdateViewer all
    /// read it, so they need Show to have run first.
    /// </summary>
    private p_vmap_battle_role topRow;
    private Text TopNameText;
    private UIHeadIcon HeadIcon;
    private GUIDataTable IconItem;

    private GameObject BG1;
    private GameObject BG2;
    private GameObject BG3;
    /// <summary>
    /// Effect instances playing under BG2 and BG3, or null when none is playing. CheckLikeEffect
    /// starts each one, and CleanEffect releases and nulls them.
    /// </summary>
    private Effect bg2Effect;
    private Effect bg3Effect;

    private GameObject InfoItem;
    private GUIDataTable InfoIconItem;
    
    void Awake()
    {
        this.showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy proxy = this.gameObject.GetComponent<PropsProxy>();

        // The rank item component is added at runtime and is not read from the prefab.
        mMyRankItem = proxy.GetGameObject("MyRankItem").AddComponent<UIPersonalSettleItem>();

        ScrollView = proxy.Get<GUIDataGridII>("ScrollView");
        // Each ranking row is built with a UIPersonalSettleItem renderer, and each row receives
        // one role from Show.
        ScrollView.tableItemRenderer = typeof(UIPersonalSettleItem);

        mCancelButton = proxy.Get<UnityEngine.UI.Button>("CancelButton");
        mEnterlButton = proxy.Get<UnityEngine.UI.Button>("EnterlButton");

        Content = proxy.GetGameObject("Content");

        mCancelButton.AddListener(OnCancelButtonClick);
        mEnterlButton.AddListener(OnEnterButtonClick);


        TopNameText = proxy.Get<Text>("TopNameText");

        LikeBtn = proxy.Get<Button>("LikeBtn");
        LikeBtn.AddListener(OnLikeBtnClick);
        LikeNumText = proxy.Get<Text>("LikeNumText");

        mShowCarImage = proxy.Get<RawImage>("ShowCar");
        // The car image takes raycasts but stays hidden until UpdateViewer assigns its render
        // texture. Drags are read by the Dragger on ShowCarMask and become model rotation in
        // OnDragUpdate.
        mShowCarImage.raycastTarget = true;
        GameObject showCarMask = proxy.GetGameObject("ShowCarMask");
        Dragger dragger = showCarMask.AddComponent<Dragger>();
        dragger.onDragUpdate = OnDragUpdate;
        mShowCarImage.enabled = false;

        HeadIcon = proxy.GetGameObject("HeadIcon").AddComponent<UIHeadIcon>();

        IconItem = proxy.Get<GUIDataTable>("IconItem");
        // Kill icon cells receive the boxed byte keys that Show filters out of kill_score.
        IconItem.tableItemRenderer = typeof(UISettleIconItem);

        // IconItem is also a button on the same object, so clicking the kill icon strip opens the
        // info list.
        UnityEngine.UI.Button item = proxy.Get<UnityEngine.UI.Button>("IconItem");
        item.AddListener(OnIconItemBtnClick);

        BG1 = proxy.GetGameObject("BG1");
        BG2 = proxy.GetGameObject("BG2");
        BG3 = proxy.GetGameObject("BG3");

        InfoItem = proxy.GetGameObject("InfoItem");
        InfoIconItem = proxy.Get<GUIDataTable>("InfoIconItem");
        // Info rows are fed ConfigFightMsg objects by OnShowSettleInfo.
        InfoIconItem.tableItemRenderer = typeof(UISettleInfoItem);
    }

    void OnEnable()
    {
        // Listeners are added here and removed in OnDisable, so like updates and info requests
        // reach the panel only while it is active.
        GameDispatcher.AddEventListener<uint, int>(GameEvent.MAP_LIKE, OnMapLike);
        GameDispatcher.AddEventListener(GameEvent.SHOW_SETTLE_INFO, OnShowSettleInfo);

    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener<uint, int>(GameEvent.MAP_LIKE, OnMapLike);
        GameDispatcher.RemoveEventListener(GameEvent.SHOW_SETTLE_INFO, OnShowSettleInfo);
    }

    private void OnIconItemBtnClick()
    {
        OnShowSettleInfo();
    }

    /// <summary>
    /// Reached from the icon strip click or from a SHOW_SETTLE_INFO event. Each call shows the info
    /// box and refills it from the full fight message list.
    /// </summary>
    private void OnShowSettleInfo()
    {
        GameUtility.SetActiveSelf(InfoItem, true);
        InfoIconItem.dataProvider = Singleton<SceneConfigMgr>.Instance.GetFightMsgInfos().ToArray();
    }

    /// <summary>
    /// targetId is not checked, so any MAP_LIKE event replaces the shown count and picks the
    /// background tier again.
    /// </summary>
    private void OnMapLike(uint targetId, Int32 cnt)
    {
        LikeNumText.text = cnt.ToString();
        CheckLikeEffect(cnt);
    }

    /// <summary>
    /// The effect argument selects what to release: 0 releases both, 2 only bg2Effect, 3 only
    /// bg3Effect, and any other value releases nothing. The fields are nulled so that
    /// CheckLikeEffect can start them again later.
    /// </summary>
    private void CleanEffect(int effect = 0)
    {
        if (bg2Effect != null)
        {
            //清除全部
            if (effect == 2 || effect == 0)
            {
                bg2Effect.Release();
                bg2Effect = null;
            }
        }
        if (bg3Effect != null)
        {
            //清除全部
            if (effect == 3 || effect == 0)
            {
                bg3Effect.Release();
                bg3Effect = null;
            }
        }
    }

    /// <summary>
    /// Picks one of three backgrounds using two thresholds from the first row of the map_like_cnt
    /// config entry. With thresholds 10 and 30, a count of 5 shows BG1 and clears both effects; 10
    /// to 29 shows BG2 and keeps only its effect; 30 or more shows BG3 and keeps only its effect.
    /// Int32.Parse throws if either entry is not an integer.
    /// </summary>
    private void CheckLikeEffect(Int32 cnt)
    {

        List<string[]> c = ConditionUtil.ParseCondition(Singleton<Global>.Instance.GetETC("map_like_cnt"));
        Int32 firstCnt = Int32.Parse(c[0][0]);
        Int32 secondCnt = Int32.Parse(c[0][1]);
        //默认
        if (cnt < firstCnt)
        {
            GameUtility.SetActiveSelf(this.BG1, true);
            GameUtility.SetActiveSelf(this.BG2, false);
            GameUtility.SetActiveSelf(this.BG3, false);
            CleanEffect(0);
        }
        else if ( firstCnt <= cnt && cnt < secondCnt)
        {
            GameUtility.SetActiveSelf(this.BG1, false);
            GameUtility.SetActiveSelf(this.BG2, true);
            GameUtility.SetActiveSelf(this.BG3, false);
            CleanEffect(3);
            // The null check keeps a running effect from starting again when the count changes
            // within the same tier.
            if (bg2Effect == null)
            {
                bg2Effect = Singleton<EffectManager>.Instance.PlayUIEffect(
                  "u002_41", BG2.transform, -1f, 0);
            }
        }
        else if (secondCnt <= cnt)
        {
            GameUtility.SetActiveSelf(this.BG1, false);
            GameUtility.SetActiveSelf(this.BG2, false);
            GameUtility.SetActiveSelf(this.BG3, true);
            CleanEffect(2);
            if (bg3Effect == null)
            {
                bg3Effect = Singleton<EffectManager>.Instance.PlayUIEffect(
                  "u002_42", BG3.transform, -1f, 0);
            }
        }
    }

    private void OnLikeBtnClick()
    {
        // The guard is local to this panel. The flag is set straight after the request is sent,
        // without waiting for a reply.
        if (LickBtnHasClick)
        {
            TipsManager.Instance.Tip("只能点赞一次");
            return;
        }
        // Reads topRow.id, which only Show sets.
        BaseController<ChatController>.Instance.RequestChatPraise(
            6, 
            this.topRow.id);
        LickBtnHasClick = true;
        TipsManager.Instance.Tip("点赞成功");
    }

	public void UpdateViewer()
    {
        // A new model with a new id from the shared static counter is built on every call, even
        // when the viewer is reused.
        mShowCarData = new UIViewerDataModel();
        mShowCarData.id = UIUnitViewer.VIEW_PLAYER_ID++;
        mShowCarData.resource = this.GetSkinResource();
        mShowCarData.carrer = this.topRow.carrer;

        // The viewer unit is created once and then reused. CloseUI releases and nulls it, so the
        // next Show creates a new one.
        if (mShowCarViewer == null)
        {
            mShowCarViewer = UnitManager.ms_kSig.CreateUnit(50u, mShowCarData.id, true) as UIUnitViewer;
            mShowCarViewer.cameraLookAtOffsetFactor = 0.4f;
            mShowCarViewer.InitDataModel(mShowCarData);
        }
        else
        {
            mShowCarViewer.UpdateDataModel(mShowCarData);
        }
        mShowCarImage.enabled = true;
        // The image is enabled only at this point, so it never shows before a render texture
        // exists.
        mShowCarImage.texture = mShowCarViewer.GetViewRenderTexture(512, 512);
    }

    public string GetSkinResource()
    {
        int career = this.topRow.carrer;
        // For example, a top_image of 2 looks up skin.lv2. A skin with a non-zero id names the
        // actor bundle by that id; a null skin or id 0 falls back to the career config's resource
        // for image 2.
        ConfigRoleSkin roleSkin = this.GetRoleSkin(this.topRow.top_image, this.topRow.skin);
        if (roleSkin != null && roleSkin.id != 0)
        {
            return string.Format("assetbundles/actor/{0}", roleSkin.id);
        }
        else
        {
            ConfigCarrerData data = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig((uint)career);
            string resource = data.GetResource(this.topRow.top_image);
            return string.Format("assetbundles/actor/{0}", resource);
        }
    }

    protected ConfigRoleSkin GetRoleSkin(int imageIndex, p_carrer_skin skin)
    {
        // Only image indexes 1 to 5 map to a skin slot. Any other index returns null, which makes
        // GetSkinResource use the career resource.
        switch (imageIndex)
        {
            case 1:
                return Singleton<SceneConfigMgr>.Instance.GetRoleSkin(skin.lv1);
            case 2:
                return Singleton<SceneConfigMgr>.Instance.GetRoleSkin(skin.lv2);
            case 3:
                return Singleton<SceneConfigMgr>.Instance.GetRoleSkin(skin.lv3);
            case 4:
                return Singleton<SceneConfigMgr>.Instance.GetRoleSkin(skin.lv4);
            case 5:
                return Singleton<SceneConfigMgr>.Instance.GetRoleSkin(skin.lv5);
        }
        return null;
    }

    void OnDragUpdate(Vector2 delta)
    {
        if (mShowCarViewer != null)
        {
            // Dragging right by 10 units lowers the angle by 10. Before the viewer exists, or
            // after close, drags are ignored.
            mShowCarViewer.angle -= delta.x;
        }
    }

    public void Show(m_vmap_battle_score_toc vo)
    {
        LickBtnHasClick = false;
        // The first role is taken as the top player, so roles must hold at least one entry.
        this.topRow = vo.roles[0];
        // Starts from the controller's stored count; later MAP_LIKE events overwrite it.
        LikeNumText.text = BaseController<MapFightController>.Instance.LastLikeCnt.ToString();
        CheckLikeEffect(BaseController<MapFightController>.Instance.LastLikeCnt);
        if (topRow.vip_lv > 0)
        {
            TopNameText.text = HtmlUtil.Color(topRow.name.ToString(), HtmlUtil.VIP_COLOR);
        }
        else
        {
            TopNameText.text = topRow.name.ToString();
        }

        HeadIcon.SetHeadIcon(Singleton<Global>.Instance.GetHeadIconUrl(topRow.head_url, topRow.carrer.ToString()), topRow.border);
        
        // Collects every key whose score is above zero. For example, kill_score {1:2, 3:0, 5:1}
        // gives [1, 5]. The icon table is hidden when the list ends up empty.
        var enumerator1 = topRow.kill_score.GetEnumerator();
        List<object> killIcon = new List<object>();
        while (enumerator1.MoveNext())
        {
            KeyValuePair<byte, byte> pair = enumerator1.Current;
            if (pair.Value > 0)
            {
                killIcon.Add(enumerator1.Current.Key);
            }
        }
        GameUtility.SetActiveSelf(IconItem.gameObject, killIcon.Count > 0);
        IconItem.dataProvider = killIcon.ToArray();
        ScrollView.dataProvider = vo.roles.ToArray();
        // Scans all roles for the local role id. With several matches the last one wins, and with
        // no match the rank item keeps its earlier data.
        for (int i = 0; i < vo.roles.Count; ++i )
        {
            if (vo.roles[i].id == Singleton<Global>.Instance.role.id)
            {
                mMyRankItem.data = vo.roles[i];
            }
        }
        // Resets the list content position so each showing starts from the same scroll offset.
        Content.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        // Runs last because the viewer reads topRow's skin and career, which are set above.
        UpdateViewer();
    }

    void OnCancelButtonClick()
    {
        // CloseUI runs first, releasing the viewer, the effects and the chat channel before the
        // leave request.
        CloseUI();
        BaseController<SceneController>.Instance.RequestLeaveGame();
    }

    void OnEnterButtonClick()
    {
        // Re-enters the scene whose id GameScene currently holds, after the panel has closed.
        CloseUI();
        BaseController<SceneController>.Instance.RequestEnterGame(Singleton<GameScene>.Instance.sceneID, false, true);
    }
    public override void CloseUI(bool playSound = false)
    {
        if (mShowCarViewer != null)
        {
            // Releasing and nulling the viewer makes the next UpdateViewer create a new unit
            // instead of updating a released one.
            mShowCarViewer.Release(true);
            mShowCarViewer = null;
        }
        // Uses the same channel number 6 that RequestChatPraise is sent with.
        BaseController<ChatController>.Instance.RequestChatLeave(6);
        CleanEffect(0);
        base.CloseUI(playSound);
    }
}
