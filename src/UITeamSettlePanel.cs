/*
 * Shows the result screen after a team battle. Show fills both team lists from the local player's
 * side, picks the win or lose title, sets the like count and its background tier, and finds the
 * MVP to show its name, head, score icons and a rotatable 3D model. It also fills in the local
 * player's rewards. Like counts arrive through MAP_LIKE while the panel is enabled, and closing
 * releases the model viewer and the tier effects so the next Show starts fresh.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITeamSettlePanel : BaseUI {
    private Button mCancelButton;
    private Button mEnterlButton;

    private GUIDataGridII BlueList;
    private GUIDataGridII RedList;

    private GameObject WinTitle;
    private GameObject LoseTitle;

    private Text GoldText;
    private Text ActiveText;
    private GameObject ActiveIcon;
    private Text BoxText;
    private GUIAltasIcon BoxIcon;

    private RawImage mShowCarImage;
    private UIUnitViewer mShowCarViewer;
    private UIViewerDataModel mShowCarData;

    private p_vmap_battle_role currentMvp;
    private Text TopNameText;

    private Button LikeBtn;            //点赞按钮
    private bool LickBtnHasClick;      //点过赞
    private Text LikeNumText;          //点赞数

    private UIHeadIcon HeadIcon;       //头像
    private GUIDataTable IconItem;     //图标

    private GameObject BG1, BG2, BG3, InfoItem;
    private GUIDataTable InfoIconItem;

    private void Awake() {
        // POP_MULTI is set in Awake so it is in place before the panel is first shown.
        showType = UI_SHOW_TYPE.POP_MULTI;
        var _kSc = GetComponent<PropsProxy>();

        // Children are found by name through the PropsProxy, so each name must match the prefab,
        // including "GlodText" as spelled.
        mCancelButton = _kSc.Get<Button>("CancelButton");
        mEnterlButton = _kSc.Get<Button>("EnterlButton");
        mCancelButton.AddListener(OnCancelButtonClick);
        mEnterlButton.AddListener(OnEnterButtonClick);

        GoldText = _kSc.Get<Text>("GlodText");
        WinTitle = _kSc.GetGameObject("WinTitle");
        LoseTitle = _kSc.GetGameObject("LoseTitle");

        BlueList = _kSc.Get<GUIDataGridII>("BlueList");
        BlueList.tableItemRenderer = typeof(UITeamSettleItem);
        RedList = _kSc.Get<GUIDataGridII>("RedList");
        RedList.tableItemRenderer = typeof(UITeamSettleItem);


        LikeBtn = _kSc.Get<Button>("LikeBtn");
        LikeBtn.AddListener(OnLikeBtnClick);
        LikeNumText = _kSc.Get<Text>("LikeNumText");
        TopNameText = _kSc.Get<Text>("TopNameText");

        //模型
        mShowCarImage = _kSc.Get<RawImage>("ShowCar");
        // The raw image accepts raycasts, and drags on the mask object feed OnDragUpdate to turn
        // the model.
        mShowCarImage.raycastTarget = true;
        GameObject mask = _kSc.GetGameObject("ShowCarMask");
        Dragger drager = mask.AddComponent<Dragger>();
        drager.onDragUpdate = OnDragUpdate;
        // Hidden until UpdateViewer assigns a render texture.
        mShowCarImage.enabled = false;

        HeadIcon = _kSc.GetGameObject("HeadIcon").AddComponent<UIHeadIcon>();
        IconItem = _kSc.Get<GUIDataTable>("IconItem");
        IconItem.tableItemRenderer = typeof(UISettleIconItem);
        // The IconItem object also carries a button that opens the settle info list.
        var itemBtn = _kSc.Get<Button>("IconItem");
        itemBtn.AddListener(OnIconItemBtnClick);

        BG1 = _kSc.GetGameObject("BG1");
        BG2 = _kSc.GetGameObject("BG2");
        BG3 = _kSc.GetGameObject("BG3");

        InfoItem = _kSc.GetGameObject("InfoItem");
        InfoIconItem = _kSc.Get<GUIDataTable>("InfoIconItem");
        InfoIconItem.tableItemRenderer = typeof(UISettleInfoItem);

        ActiveIcon = _kSc.GetGameObject("ActiveIcon");
        ActiveText = _kSc.Get<Text>("ActiveText");

        // Box icons load from the goods icon bundle and are named by the box id in UpdateCoin.
        BoxIcon = _kSc.GetGameObject("BoxIcon").AddComponent<GUIAltasIcon>();
        BoxIcon.assetbundleUrl = AssetBundleURL.GOODS_ICON_PATH;
        BoxText = _kSc.Get<Text>("BoxText");
    }

    private void OnEnable() {
        // These listeners exist only while the panel is enabled; OnDisable removes the same pair.
        GameDispatcher.AddEventListener<uint, int>("MAP_LIKE", OnMapLike);
        GameDispatcher.AddEventListener("SHOW_SETTLE_INFO", OnShowSettleInfo);
    }

    private void OnDisable() {
        GameDispatcher.RemoveEventListener<uint, int>("MAP_LIKE", OnMapLike);
        GameDispatcher.RemoveEventListener("SHOW_SETTLE_INFO", OnShowSettleInfo);
    }

    private void OnIconItemBtnClick() {
        OnShowSettleInfo();
    }

    void OnShowSettleInfo() {
        // Makes the info list visible and fills it from the fight messages held by SceneConfigMgr.
        GameUtility.SetActiveSelf(InfoItem, true);
        InfoIconItem.dataProvider = Singleton<SceneConfigMgr>.Instance.GetFightMsgInfos().ToArray();
    }

    private void OnMapLike(uint targetId, int cnt) {
        LikeNumText.text = cnt.ToString();
        CheckLikeEffect(cnt);
    }

    /// <summary>
    /// 清理特效
    /// </summary>
    /// <param name="effect">Effect.0全清.2紫</param>
    private void CleanEffect(int effect = 0) {
        // 0 releases both effects, 2 only the BG2 one and 3 only the BG3 one; other values release
        // nothing. Each released field is set to null so CheckLikeEffect can create it again.
        if (bg2Effect != null) {
            if (effect == 2 || effect == 0) {
                bg2Effect.Release();
                bg2Effect = null;
            }
        }
        if (bg3Effect != null) {
            if (effect == 3 || effect == 0) {
                bg3Effect.Release();
                bg3Effect = null;
            }
        }
    }

    private Effect bg2Effect;
    private Effect bg3Effect;

    private void CheckLikeEffect(int cnt) {
        // The map_like_cnt setting is parsed, and its second entry supplies two thresholds: b
        // starts the middle tier and g starts the top tier.
        var list = ConditionUtil.ParseCondition(Singleton<Global>.Instance.GetETC("map_like_cnt"));
        int b = int.Parse(list[1][0]);
        int g = int.Parse(list[1][1]);
        // With b = 10 and g = 50, a count of 5 shows BG1 with no effect, 20 shows BG2 with
        // u002_41, and 60 shows BG3 with u002_42. Moving to another tier releases the other tier's
        // effect.
        if (cnt < b) {
            GameUtility.SetActiveSelf(BG1, true);
            GameUtility.SetActiveSelf(BG2, false);
            GameUtility.SetActiveSelf(BG3, false);
            CleanEffect();
        } else if (b <= cnt && cnt < g) {
            GameUtility.SetActiveSelf(BG1, false);
            GameUtility.SetActiveSelf(BG2, true);
            GameUtility.SetActiveSelf(BG3, false);
            CleanEffect(3);
            // Created only when absent, so repeated counts in the same tier do not stack effects.
            if (bg2Effect == null) {
                bg2Effect = Singleton<EffectManager>.Instance.PlayUIEffect("u002_41", BG2.transform, -1f, 0f);
            }
        } else if (g <= cnt) {
            GameUtility.SetActiveSelf(BG1, false);
            GameUtility.SetActiveSelf(BG2, false);
            GameUtility.SetActiveSelf(BG3, true);
            CleanEffect(2);
            if (bg3Effect == null) {
                bg3Effect = Singleton<EffectManager>.Instance.PlayUIEffect("u002_42", BG3.transform, -1f, 0f);
            }
        }
    }

    private void OnLikeBtnClick() {
        // LickBtnHasClick limits the player to one like per Show; it is reset in Show, not on
        // close.
        if (LickBtnHasClick) {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("只能点赞一次");
            return;
        }
        if (currentMvp == null) {
            return;
        }
        // The like is sent to the MVP as a chat praise request. The success tip appears at once,
        // and the updated count arrives later through MAP_LIKE.
        ChatController.Instance.RequestChatPraise((byte)Game.k_chat.KCHAT_CHANNEL_VMAP, currentMvp.id);
        LickBtnHasClick = true;
        SingletonMonoBehaviour<TipsManager>.Instance.Tip("点赞成功");
    }

    private void OnDragUpdate(Vector2 delta) {
        if (mShowCarViewer != null) {
            // Dragging right lowers the angle by the horizontal distance; a 10-unit drag changes
            // it by -10.
            mShowCarViewer.angle -= delta.x;
        }
    }

    private void OnCancelButtonClick() {
        // CloseUI runs first so the viewer and effects are released before the scene request.
        this.CloseUI();
        SceneController.Instance.RequestLeaveGame();
    }

    private void OnEnterButtonClick() {
        this.CloseUI();
		SceneController.Instance.RequestEnterGame(GameScene.Instance.sceneID, false, true);
    }

    public void Show(m_vmap_battle_score_toc vo) {
        LickBtnHasClick = false;
        // The starting like count comes from MapFightController's last value, not from the score
        // message.
        LikeNumText.text = MapFightController.Instance.LastLikeCnt.ToString();
        CheckLikeEffect(MapFightController.Instance.LastLikeCnt);
        // With camp 1 the blues go to BlueList; otherwise the lists swap, so the local side always
        // fills BlueList and the opponents fill RedList.
        BlueList.dataProvider = (GameScene.Instance.camp == 1 ? vo.blues.ToArray() : vo.reds.ToArray());
        RedList.dataProvider = (GameScene.Instance.camp == 1 ? vo.reds.ToArray() : vo.blues.ToArray());

        // A win_camp equal to the local camp shows WinTitle; any other value shows LoseTitle.
        GameUtility.SetActiveSelf(WinTitle, vo.win_camp == GameScene.Instance.camp);
        GameUtility.SetActiveSelf(LoseTitle, vo.win_camp != GameScene.Instance.camp);

        UpdateMvp(vo);

        // With no MVP (no one scored), the MVP's name, icon and model are left out.
        if (currentMvp != null) {
            // A VIP MVP gets its name wrapped in the VIP color.
            if (currentMvp.vip_lv > 0) {
                TopNameText.text = HtmlUtil.Color(currentMvp.name, HtmlUtil.VIP_COLOR);
            } else {
                TopNameText.text = currentMvp.name;
            }

            HeadIcon.SetHeadIcon(Singleton<Global>.Instance.GetHeadIconUrl(currentMvp.head_url, currentMvp.carrer.ToString()), currentMvp.border);

            // Only kill_score keys with a value above 0 become icons; {1:2, 3:0, 5:1} gives keys 1
            // and 5. With none, the icon row is hidden.
            Dictionary<byte, byte>.Enumerator it = currentMvp.kill_score.GetEnumerator();
            var _list = new System.Collections.Generic.List<object>();
            while (it.MoveNext()) {
                if (it.Current.Value > 0) {
                    _list.Add(it.Current.Key);
                }
            }
            GameUtility.SetActiveSelf(IconItem.gameObject, _list.Count > 0);
            IconItem.dataProvider = _list.ToArray();
            UpdateViewer();
        }

        // Blues are searched before reds, and the first entry with the local role id fills the
        // reward area. If the local role is in neither list, the reward area keeps what it showed
        // before.
        for (int i = 0; i < vo.blues.Count; i++) {
            if (vo.blues[i].id == Singleton<Global>.Instance.role.id) {
                UpdateCoin(vo.blues[i]);
                return;
            }
        }

        for (int i = 0; i < vo.reds.Count; i++) {
            if (vo.reds[i].id == Singleton<Global>.Instance.role.id) {
                UpdateCoin(vo.reds[i]);
                return;
            }
        }
    }

    /// <summary>
    /// 查找mvp
    /// </summary>
    private void UpdateMvp(m_vmap_battle_score_toc vo) {
        // Reset first so a score with no MVP leaves this null instead of keeping the last MVP.
        currentMvp = null;
        // The first role with a positive value under this key becomes the MVP, blues before reds,
        // so ties go to the earlier entry.
        byte mvpKey = 11;
        byte score = 0;

        for (int i = 0; i < vo.blues.Count; i++) {
            if (vo.blues[i].kill_score.TryGetValue(mvpKey, out score) && score > 0) {
                currentMvp = vo.blues[i];
                return;
            }
        }
        for (int i = 0; i < vo.reds.Count; i++) {
            if (vo.reds[i].kill_score.TryGetValue(mvpKey, out score) && score > 0) {
                currentMvp = vo.reds[i];
                return;
            }
        }
    }

    public void UpdateViewer() {
        // Each call builds a new data model with the next id from the static VIEW_PLAYER_ID
        // counter. It needs currentMvp set, which Show checks before calling.
        mShowCarData = new UIViewerDataModel();
        mShowCarData.id = UIUnitViewer.VIEW_PLAYER_ID++;
        mShowCarData.resource = GetSkinResource();
        mShowCarData.carrer = currentMvp.carrer;

        // The viewer is created once and afterwards only receives the new model, until CloseUI
        // releases it.
        if (mShowCarViewer == null) {
            mShowCarViewer = UnitManager.ms_kSig.CreateUnit(UNIT_TYPE.UI_UNIT_VIEWER, mShowCarData.id, true) as UIUnitViewer;
            mShowCarViewer.cameraLookAtOffsetFactor = 0.4f;
            mShowCarViewer.InitDataModel(mShowCarData);
        } else {
            mShowCarViewer.UpdateDataModel(mShowCarData);
        }
        mShowCarImage.enabled = true;
        // The model is drawn into a 512 by 512 texture, which the raw image shows.
        mShowCarImage.texture = mShowCarViewer.GetViewRenderTexture(512, 512);
    }

    public string GetSkinResource() {
        int _carrer = currentMvp.carrer;
        // A skin set for the MVP's current top image is used first; a null skin, or one with id 0,
        // falls back to the career resource for that image.
        ConfigRoleSkin _kSkin = GetRoleSkin(currentMvp.top_image, currentMvp.skin);
        if (_kSkin != null && _kSkin.id != 0) {
            return "assetbundles/actor/" + _kSkin.id;
        }
        ConfigCarrerData _kCarrer = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig((uint)_carrer);
        string _resId = _kCarrer.GetResource(currentMvp.top_image);
        return "assetbundles/actor/" + _resId;
    }

    protected ConfigRoleSkin GetRoleSkin(int imageIndex, p_carrer_skin skin) {
        // Image indexes 1 to 5 pick the skin level slot, so 3 reads skin.lv3; any other index
        // returns null.
        switch (imageIndex) {
            case 1: return Singleton<SceneConfigMgr>.Instance.GetRoleSkin(skin.lv1);
            case 2: return Singleton<SceneConfigMgr>.Instance.GetRoleSkin(skin.lv2);
            case 3: return Singleton<SceneConfigMgr>.Instance.GetRoleSkin(skin.lv3);
            case 4: return Singleton<SceneConfigMgr>.Instance.GetRoleSkin(skin.lv4);
            case 5: return Singleton<SceneConfigMgr>.Instance.GetRoleSkin(skin.lv5);
        }
        return null;
    }

    private void UpdateCoin(p_vmap_battle_role _data) {
        uint gold = _data.silver;
        uint b_g = _data.bonus_silver;
        // The active count and the box appear only when positive. A box shows its id as the icon,
        // with a fixed count of 1.
        if (_data.guild_ln > 0) {
            GameUtility.SetActiveSelf(ActiveIcon, true);
            GameUtility.SetActiveSelf(ActiveText.gameObject, true);
            ActiveText.text = _data.guild_ln.ToString();
        } else {
            GameUtility.SetActiveSelf(ActiveIcon, false);
            GameUtility.SetActiveSelf(ActiveText.gameObject, false);
        }
        if (_data.box > 0) {
            GameUtility.SetActiveSelf(BoxIcon.gameObject, true);
            GameUtility.SetActiveSelf(BoxText.gameObject, true);
            BoxIcon.SetIcon(_data.box.ToString());
            BoxText.text = "1";
        } else {
            GameUtility.SetActiveSelf(BoxIcon.gameObject, false);
            GameUtility.SetActiveSelf(BoxText.gameObject, false);
        }
        // A zero silver amount shows the daily-limit text for the local role, adding any bonus in
        // green; for another role, the gold row is hidden.
        if (gold == 0) {
            if (_data.id == Singleton<Global>.Instance.role.id) {
                GameUtility.SetActiveSelf(GoldText.transform.parent.gameObject, true);
                if (b_g > 0) {
                    GoldText.text = "今日已达上限" + HtmlUtil.Color("+" + b_g, "#4CA559FF");
                } else {
                    GoldText.text = "今日已达上限";
                }
            } else {
                GameUtility.SetActiveSelf(GoldText.transform.parent.gameObject, false);
            }
            return;
        }
        GameUtility.SetActiveSelf(GoldText.transform.parent.gameObject, true);
        // Silver 120 with bonus 30 reads "120" followed by a green "+30"; with no bonus it reads
        // just "120".
        if (b_g > 0) {
            GoldText.text = gold + HtmlUtil.Color("+" + b_g, "#4CA559FF");
        } else {
            GoldText.text = gold.ToString();
        }
    }

    public override void CloseUI(bool playSound = false) {
        // Releasing and clearing the viewer makes the next UpdateViewer create a new one.
        // CleanEffect() with no argument releases both tier effects.
        if (mShowCarViewer != null) {
            mShowCarViewer.Release(true);
            mShowCarViewer = null;
        }
        CleanEffect();
        base.CloseUI(playSound);
    }
}
