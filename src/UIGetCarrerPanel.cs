/*
 * Pops up a panel showing a career or skin the player has gained, with a 3D preview drawn into a
 * RawImage that a horizontal drag rotates. Show resolves the skin and career configs, sets the
 * title sprite and the optional trial-time text, builds the preview through UpdateViewer and picks
 * the button label. On OK the panel closes, and if the label is the try-it text it asks for a
 * career switch. CloseUI releases the preview unit, so the next Show creates a new one.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIGetCarrerPanel : BaseUI
{
    /// <summary>
    /// OnOkHandler compares the button text with USE_FIGHT_LABLE, so the label text also selects
    /// what OK does.
    /// </summary>
    private const string OK_LABLE = "确    定";
    private const string USE_FIGHT_LABLE = "试试看";
    private Text InfoText;
    private GUIChangeSpriteImage TitleImg;
    public RawImage mShowCarImage;
    public UIUnitViewer mShowCarViewer;
    private UIViewerDataModel mShowCarData;
    private Button okButton;//确定按钮
    private Text buttonText;
    private ConfigCarrerData currentCarrer;
    private ConfigRoleSkin currentSkin;
    /// <summary>
    /// Source code passed to Show and used only to choose the button label.
    /// </summary>
    private uint _opsrc;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy ui = GetComponent<PropsProxy>();
        mShowCarImage = ui.Get<RawImage>("ShowCar");
        mShowCarImage.raycastTarget = true;
        Dragger dragger = mShowCarImage.gameObject.AddComponent<Dragger>();
        dragger.onDragUpdate = OnDragUpdate;
        InfoText = ui.Get<Text>("InfoText");
        TitleImg = ui.Get<GUIChangeSpriteImage>("CarrNameImg");
        okButton = ui.Get<Button>("OKButton");
        okButton.onClick.AddListener(OnOkHandler);
        buttonText = okButton.GetComponentInChildren<Text>();
    }

    void OnOkHandler()
    {
        // Closing releases only the viewer; currentCarrer is still set for the switch request
        // below.
        CloseUI(false);
        if (buttonText.text == USE_FIGHT_LABLE) {
            if (currentCarrer != null) {
                // No request is made when the role already has this career.
                if (currentCarrer.id != Singleton<Global>.Instance.role.carrer) {
                    RoleController.Instance.RequestCarrerSwitch(currentCarrer.id);
                }
            }
        }
    }

    void OnDragUpdate(Vector2 delta)
    {
         if (mShowCarViewer != null)
         {
             // Subtracting delta.x means dragging right lowers the angle.
             mShowCarViewer.angle -= delta.x;
         }
    }

    public void Show(p_skin skin, p_carrer carrer, uint time = 0, uint opsrc = 0)
    {
        _opsrc = opsrc;
        if (carrer == null)
        {
            TitleImg.SetSprite("skin");
        }
        else
        {
            TitleImg.SetSprite("carrer");
        }
        if (skin != null)
        {
            currentSkin = Singleton<SceneConfigMgr>.Instance.GetRoleSkin(skin.id);
        }
        else
        {
            currentSkin = null;
        }
        // The career comes from the carrer argument, or else from the skin's career. When both are
        // null, the value from the previous Show stays.
        if (carrer != null)
        {
            currentCarrer = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig(carrer.id);
        }
        else if (currentSkin != null)
        {
            currentCarrer = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig((uint)currentSkin.carrer);
        }
        // A time of 0 hides the trial-time text.
        if (time == 0)
        {
            GameUtility.SetActiveSelf(InfoText.gameObject, false);
        }
        else
        {
            InfoText.text = string.Format("体验时间<color=white>{0}</color>", TimeFormat.GetLeftTimeZh(time));
            GameUtility.SetActiveSelf(InfoText.gameObject, true);
        }
        UpdateViewer();
        // The label is reset on every Show, so a try-it label from an earlier call does not carry
        // over.
        buttonText.text = OK_LABLE;
        if (_opsrc == 800 && carrer != null && carrer.id == 40) //开脑洞任务获得铠甲职业
        {
            buttonText.text = USE_FIGHT_LABLE;
        }
    }

    /// <summary>
    /// 更新立绘
    /// </summary>
    public void UpdateViewer()
    {
        // Each refresh builds a new model with a fresh id taken from the shared static counter.
        mShowCarData = new UIViewerDataModel();
        mShowCarData.id = UIUnitViewer.VIEW_PLAYER_ID++;
        mShowCarData.resource = GetSkinResource();
        mShowCarData.carrer = currentCarrer.id;
        // The viewer unit is created once per opening and then updated in place.
        if (mShowCarViewer == null)
        {
            mShowCarViewer = UnitManager.ms_kSig.CreateUnit(50u, mShowCarData.id, true) as UIUnitViewer;
            mShowCarViewer.openReflection = true;
            mShowCarViewer.showAnimation = 41;
            mShowCarViewer.InitDataModel(mShowCarData);
        }
        else
        {
            mShowCarViewer.UpdateDataModel(mShowCarData);
        }
        mShowCarViewer.cameraDistPlayer = 2.15f;
        mShowCarViewer.cameraLookAtOffsetFactor = 0.32f;
        mShowCarViewer.UpdateCameraViewPosition();
        mShowCarImage.texture = mShowCarViewer.GetViewRenderTexture(1024, 512);
    }

    /// <summary>
    /// A nonzero skin id maps straight to its actor bundle. Otherwise the career config's resource
    /// for level model 1 is used.
    /// </summary>
    public string GetSkinResource()
    {
        if (currentSkin != null && currentSkin.id != 0)
        {
            return string.Format("assetbundles/actor/{0}", currentSkin.id);
        }
        var carrerInfo = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig(currentCarrer.id);

        var roleLvMode = Singleton<RoleDataMgr>.Instance.GetLvModel(1);
        return string.Format("assetbundles/actor/{0}", carrerInfo.GetResource(roleLvMode));

    }

    public override void CloseUI(bool playSound = false)
    {
        if (mShowCarViewer != null)
        {
            mShowCarViewer.Release(true);
            mShowCarViewer = null;
        }
        base.CloseUI(playSound);
    }
}
