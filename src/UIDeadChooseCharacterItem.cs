/*
 * Grid renderer for one character head icon on the death screen. The selected state shows a marker
 * child and scales the item to 1.22. Setting data redraws the selection, loads the head icon for
 * the career and toggles the icon component from the career's lock state.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

/// <summary>
/// 死亡后的选择角色
/// </summary>
public class UIDeadChooseCharacterItem : MonoBehaviour, IDataRenderer {
    private GUIIcon iconImage;
    private Image image;
    private GameObject selected;

    private Transform ts;

    void Awake() {
        ts = transform;
        // Requires children named Icon and selected.
        image = ts.FindChild("Icon").GetComponent<Image>();
        selected = ts.FindChild("selected").gameObject;
        iconImage = image.gameObject.AddComponent<GUIIcon>();
        iconImage.IsNativeSize = false;
    }

    void UpdateUI() {
        if (_selected) {
            GameUtility.SetActiveSelf(selected, true);
            ts.localScale = new Vector3(1.22f, 1.22f, 1.22f);
        } else {
            GameUtility.SetActiveSelf(selected, false);
            ts.localScale = Vector3.one;
        }

        iconImage.Load(AssetBundleURL.GetHeadIcon(_data.carrer.ToString()));

        // The icon component is enabled only when IsLockCarrer returns true.
        iconImage.enabled = Singleton<RoleDataMgr>.Instance.IsLockCarrer(_data.carrer);
    }

    private SystemHeadIconData _data;
    private int _index;

   protected bool _selected;

    public object data {
        set {
            _data = value as SystemHeadIconData;
            UpdateUI();
        }
        get {
            return _data;
        }
    }
    public int index {
        set {
            _index = value;
        }
        get {
            return _index;
        }
    }

    public void SetSelected(bool value) {
        // Updates the marker and scale the same way UpdateUI does, but does not reload the icon.
        _selected = value;
        if (_selected) {
            GameUtility.SetActiveSelf(selected, true);
            ts.localScale = new Vector3(1.22f, 1.22f, 1.22f);
        } else {
            GameUtility.SetActiveSelf(selected, false);
            ts.localScale = Vector3.one;
        }
    }
}
