/*
 * Drives an editor preview panel that renders a unit's model into a RawImage and plays the buff
 * selected in BuffDataMgrForEditor on it. Enabling the panel restores the last typed resource id
 * and builds or refreshes the viewer. The change-body button does the same and stores the id;
 * dragging rotates the model, and closing releases the viewer and hides the panel.
 */
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BuffShowPanelForEditor : MonoBehaviour
{
    public RawImage showImage;
    public Button quit;
    public GameObject showUIEffectLayer;
    public InputField bodyResourceIDInput;
    public Button changeBodyBtn;
    public Button playShowBtn;
    private UIUnitViewer viewer = null;
    private UIViewerDataModel viewData = null;

    public void Awake()
    {
        Dragger dragger = showImage.gameObject.AddComponent<Dragger>();
        dragger.onDragUpdate = OnDragUpdate;
        quit.onClick.AddListener(OnClosePanel);
        changeBodyBtn.onClick.AddListener(OnChangeBody);
        playShowBtn.onClick.AddListener(OnPlayShow);
    }

    private void OnDragUpdate(Vector2 scrollDelta)
    {
        if (viewer != null)
        {
            // Dragging right by 10 lowers the angle by 10.
            viewer.angle = viewer.angle - scrollDelta.x;
        }
    }

    public void OnEnable()
    {
        // Falls back to "60001" when no id has been stored yet.
        bodyResourceIDInput.text = PlayerPrefs.GetString("CTShowResourceID", "60001");
        OnChangeBody();
    }

    private void OnPlayShow()
    {
        if (Singleton<BuffDataMgrForEditor>.Instance.currentBuff != null)
        {
            // viewer is set by OnEnable through UpdateViewer before this button can be used.
            viewer.AddBuff(Singleton<BuffDataMgrForEditor>.Instance.currentBuff.id, null);
        }
    }

    private void OnChangeBody()
    {
        UpdateViewer();
        PlayerPrefs.SetString("CTShowResourceID", bodyResourceIDInput.text);
        PlayerPrefs.Save();
    }

    public void UpdateViewer()
    {
        viewData = new UIViewerDataModel();
        // Each refresh takes a new id from the shared counter and then advances it.
        viewData.id = UIUnitViewer.VIEW_PLAYER_ID++;
        string resource = string.Format("assetbundles/actor/{0}", bodyResourceIDInput.text);
        viewData.resource = resource;
        // The viewer is created once and then reused. OnClosePanel nulls it, so the next enable
        // creates a new one.
        if (viewer == null)
        {
            viewer = UnitManager.ms_kSig.CreateUnit(UNIT_TYPE.UI_UNIT_VIEWER, viewData.id, true) as UIUnitViewer;
            viewer.openReflection = true;
            viewer.showAnimation = 41;
            viewer.InitDataModel(viewData);
        }
        else
        {
            viewer.UpdateDataModel(viewData);
        }
        viewer.cameraDistPlayer = 2.15f;
        viewer.cameraLookAtOffsetFactor = 0.32f;
        viewer.UpdateCameraViewPosition();
        showImage.texture = viewer.GetViewRenderTexture(1024, 512);
    }

    private void OnClosePanel()
    {
        if (viewer != null)
        {
            viewer.Release(true);
            viewer = null;
        }
        GameUtility.SetActiveSelf(gameObject, false);
    }
}
