/*
 * Pop-up showing a 3D model rendered into a RawImage, plus a button that opens the pay panel. Each
 * show builds a new view data model, creates the unit viewer only once and points the image at its
 * render texture; horizontal drags turn the model, and after loading an evolution effect starts.
 * Closing releases the viewer and tells PayController to destroy this UI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;


public class UIFirstPayGiftPanel : BaseUI
{
    private RawImage mShowCarImage;
    private UIUnitViewer mShowCarViewer;
    private UIViewerDataModel mShowCarData;

    void Awake() {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy pp = GetComponent<PropsProxy>();
        mShowCarImage = pp.Get<RawImage>("ShowImage");
        mShowCarImage.raycastTarget = true;
        // Dragger forwards drag deltas to OnDragUpdate; raycastTarget must be on for the image to
        // receive them.
        Dragger d=mShowCarImage.gameObject.AddComponent<Dragger>();
        d.onDragUpdate=OnDragUpdate;
        Button button=pp.Get<Button>("PayButton");
        button.AddListener(OnOpenPayPanel);
    }

    void OnOpenPayPanel()
    {
        PayController pc = BaseController<PayController>.Instance;
        pc.ShowPayPanel(0);
    }

    void OnDragUpdate(Vector2 delta) {
        if (mShowCarViewer != null)
        {
            // A drag of 10 pixels to the right lowers the angle by 10.
            mShowCarViewer.angle-=delta.x;
        }
    }

    public override void ShowUI()
    {
        base.ShowUI();
        UpdateUI();
    }

    public void UpdateUI()
    {
        mShowCarData = new UIViewerDataModel();
        // Each call takes a fresh id and post-increments the shared counter.
        mShowCarData.id = UIUnitViewer.VIEW_PLAYER_ID++;
        mShowCarData.resource = AssetBundleURL.GetActor("60061");
        mShowCarData.carrer = 70u;
        mShowCarData.evoLv = 2;
        mShowCarData.evoResource = "60062";

        // On later shows the existing viewer is kept and only the camera settings and texture
        // below are reapplied.
        if (mShowCarViewer == null)
        {
            mShowCarViewer = UnitManager.ms_kSig.CreateUnit(50u, mShowCarData.id, true) as UIUnitViewer;
            mShowCarViewer.openReflection = false;
            mShowCarViewer.OnLoaded = OnBodyLoaded;
            mShowCarViewer.InitDataModel(mShowCarData);
        }
        mShowCarViewer.cameraDistPlayer = 2.15f;
        mShowCarViewer.cameraLookAtOffsetFactor = 0.9f;
        mShowCarViewer.UpdateCameraViewPosition();
        mShowCarImage.texture = mShowCarViewer.GetViewRenderTexture(1024,512);
    }

    void OnBodyLoaded()
    {
        // Clearing the callback makes the evolution effect start on the first load only.
        mShowCarViewer.OnLoaded = null;
        if (mShowCarViewer != null)
        {
            mShowCarViewer.ReadyEvoluation(3f);
        }
    }

    public override void CloseUI(bool playSound = false)
    {
        if (mShowCarViewer!=null)
        {
            mShowCarViewer.Release(true);
            // Cleared so the next ShowUI creates a new viewer.
            mShowCarViewer = null;
        }
        base.CloseUI(playSound);
        BaseController<PayController>.Instance.DestoryFirstPayUI();
    }

}
