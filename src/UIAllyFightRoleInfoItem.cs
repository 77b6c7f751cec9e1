/*
 * Shows one team member's slot in an ally fight. Assigning data casts it to a team member record
 * and refreshes the name, head icon, sex icon, a career-change button and a rendered model of the
 * member. The model comes from a unit viewer that is created on the first refresh and reused
 * afterwards; its render texture is shown on a raw image. CleanViewer releases the viewer. The
 * model's asset path is built from the member's level and skin, and falls back to the career's
 * default resource.
 */
#region

using Game;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class UIAllyFightRoleInfoItem : MonoBehaviour
{
    public UIHeadIcon mIcon;

    private Text NameText;

    private GUIChangeSpriteImage SexIcon;
    private GameObject           HasDataItem;

    private Button CarrerChangeBtn;

    private static Color onlineColor = new Color(89/255.0f, 157/255.0f, 187/255.0f);

    private static Color offlineColor = new Color(136/255.0f, 136/255.0f, 136/255.0f);

    private RawImage mShowCarImage;

    private UIUnitViewer mShowCarViewer;

    private UIViewerDataModel mShowCarData;

    private Game.p_team_mb _data;


    void Awake()
    {
        var proxy = GetComponent<PropsProxy>();

        NameText = proxy.Get<Text>("NameText");
        mIcon = proxy.GetGameObject("HeadIcon").AddComponent<UIHeadIcon>();

        SexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon");
        HasDataItem = proxy.GetGameObject("Item");
        CarrerChangeBtn = proxy.Get<Button>("CarrerChangeImg");
        CarrerChangeBtn.AddListener(OnCarrerChangeBtnClick);

        mShowCarImage = proxy.Get<RawImage>("ShowCar");
        mShowCarImage.raycastTarget = true;
        // Hidden until UpdateViewer assigns a render texture, so a slot that has never been
        // refreshed shows no image.
        mShowCarImage.enabled = false;
    }

    protected void OnDisable()
    {
    }

    /// <summary>
    /// Nulling the released viewer makes the next UpdateViewer create a new unit instead of
    /// updating the released one.
    /// </summary>
    public void CleanViewer()
    {
        if (mShowCarViewer != null)
        {
            mShowCarViewer.Release();
            mShowCarViewer = null;
        }
    }

    public void UpdateViewer()
    {
        mShowCarData = new UIViewerDataModel();
        // Takes the next value of the shared static counter, so every refresh gets a distinct id,
        // even for the same member.
        mShowCarData.id = UIUnitViewer.VIEW_PLAYER_ID++;
        mShowCarData.resource = GetSkinResource();
        mShowCarData.carrer = _data.carrer;

        if (mShowCarViewer == null)
        {
            // The unit is created once per item; later refreshes push the new model through
            // UpdateDataModel instead.
            mShowCarViewer = UnitManager.ms_kSig.CreateUnit(50u, mShowCarData.id) as UIUnitViewer;
            mShowCarViewer.cameraLookAtOffsetFactor = 0.4f;
            mShowCarViewer.InitDataModel(mShowCarData);
        }
        else
        {
            mShowCarViewer.UpdateDataModel(mShowCarData);
        }

        mShowCarImage.enabled = true;
        // The texture is read back after every refresh, whether the viewer was just created or
        // only updated.
        mShowCarImage.texture = mShowCarViewer.GetViewRenderTexture();
    }

    public string GetSkinResource()
    {
        var carrer = (int) _data.carrer;
        // The member's level is mapped to a model index, which selects both the skin slot below
        // and the career's fallback resource.
        var imageIndex = Singleton<RoleDataMgr>.Instance.GetLvModel(_data.lv);
        var skin = new Game.p_carrer_skin();
        // Only the lv1 slot receives the member's skin, so GetRoleSkin can find it only when the
        // index is 1; indexes 2 to 5 read slots left as constructed.
        skin.lv1 = _data.carrer_skin;
        var roleSkin = GetRoleSkin(imageIndex, skin);

        // A skin with id 0 counts as no skin. For example, skin id 2001 yields
        // "assetbundles/actor/2001"; otherwise the career config's resource for the same index is
        // used.
        if (roleSkin != null && roleSkin.id != 0)
        {
            return string.Format("assetbundles/actor/{0}", roleSkin.id);
        }
        else
        {
            var carrerConfig = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig((uint) carrer);
            var resource = carrerConfig.GetResource(imageIndex);
            return string.Format("assetbundles/actor/{0}", resource);
        }
    }

    protected ConfigRoleSkin GetRoleSkin(int imageIndex, Game.p_carrer_skin skin)
    {
        // Indexes outside 1 to 5 return null, which makes GetSkinResource use the career default.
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
            default:
                return null;
        }
    }
    private void OnCarrerChangeBtnClick()
    {
        GameDispatcher.Dispatch("SHOW_TEAM_CARRER_CHOOSE");
    }

    private void UpdateUI()
    {
        // An empty slot hides the whole data item and returns before the viewer, name, icons or
        // button are touched.
        if (_data != null)
        {
            GameUtility.SetActiveSelf(HasDataItem, true);
        }
        else
        {
            GameUtility.SetActiveSelf(HasDataItem, false);
            return;
        }
        UpdateViewer();
        NameText.text = _data.name;
        // The online colour is applied to every member's name.
        NameText.color = onlineColor;


        mIcon.SetHeadIcon(Singleton<Global>.Instance.GetHeadIconUrl(_data.head_url, _data.carrer.ToString()),_data.feature.border);
        if (_data.sex == 0)
        {
            SexIcon.enabled = false;
        }
        else if (_data.sex == 1)
        {
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_31");
        }
        else
        {
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_08");
        }

        // The career-change button appears only on the local player's own slot.
        if (Singleton<Global>.Instance.role.id == _data.id)
        {
            GameUtility.SetActiveSelf(CarrerChangeBtn.gameObject, true);
        }
        else
        {
            GameUtility.SetActiveSelf(CarrerChangeBtn.gameObject, false);
        }
    }

    public object data
    {
        get { return _data; }
        set
        {
            // A value of any other type becomes null, which hides the slot.
            _data = value as Game.p_team_mb;
            UpdateUI();
        }
    }
}
