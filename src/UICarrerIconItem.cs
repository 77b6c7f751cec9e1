/*
 * Grid renderer for one career in quick role selection. It loads the career's head icon, shows the
 * icon image only if the career is unlocked, and lights the selected background when the career is
 * the current fight career. While enabled it redraws on CARRER_SWITCH_UPDATE.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//快速选角item
public class UICarrerIconItem : MonoBehaviour, IDataRenderer {

    private GUIIcon mBg;
    private Image mSelectedBg;

    private ConfigCarrerData _data;
    private int _index;
    private bool _selected;

    void Awake() {
        PropsProxy proxy = GetComponent<PropsProxy>();
        mBg = proxy.GetGameObject("Icon").AddComponent<GUIIcon>();
        mSelectedBg = proxy.Get<Image>("SelectedBG");
        mSelectedBg.enabled = false;
    }

    private void UpdateUI() {
        mBg.Load(AssetBundleURL.GetHeadIcon(_data.id.ToString()));
        //是否有锁
        mBg.mImage.SetEnabled(!Singleton<RoleDataMgr>.Instance.IsLockCarrer(_data.id));
        //是否是选中
        mSelectedBg.enabled = Singleton<RoleDataMgr>.Instance.IsFightCarrer(_data.id);
    }

    void OnEnable() {
        GameDispatcher.AddEventListener("CARRER_SWITCH_UPDATE", OnCarrerSwitchUpdate);
    }

    void OnDisable() {//ILRuntime下OnDestroy不触发
        GameDispatcher.RemoveEventListener("CARRER_SWITCH_UPDATE", OnCarrerSwitchUpdate);
    }

    void OnCarrerSwitchUpdate() {
        UpdateUI();
    }

    public object data {
        set {
            _data = value as ConfigCarrerData;
            // A value of the wrong type leaves _data null and skips the redraw.
            if (_data != null) {
                UpdateUI();
            }
        }
        get {
            return _data;
        }
    }

    public int index {
        get { return _index; }
        set { _index = value; }
    }

    public void SetSelected(bool value) {
        // Only stored; SetSelected does not change the display.
        _selected = value;
    }
}
