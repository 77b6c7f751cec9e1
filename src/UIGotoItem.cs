/*
 * Renders a shortcut button whose data is a string array with a goto id in its first element. The
 * id is resolved to a goto entry, whose icon is loaded and whose game event is dispatched on
 * click.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIGotoItem : MonoBehaviour, IDataRenderer
{
    private GotoDataConfig gotoData;
    private GUIIcon mIcon;
    private string[] _data;

    private int _index;

    private void Awake()
    {
        var btn = GetComponent<UnityEngine.UI.Button>();
        Extensions.AddListener(btn, new UnityAction(OnBtnClick));
        mIcon = gameObject.AddComponent<GUIIcon>();
    }

    private void UpdateUI()
    {
        if (gotoData == null) return;
        mIcon.Load(AssetBundleURL.GetGotoIcon(gotoData.icon));
    }

    private void OnBtnClick()
    {
        if (gotoData == null) return;
        // Clicking first closes every open UI and shows the login panel, and only then dispatches
        // the entry's event.
        Singleton<UIManager>.Instance.CloseAll();
        BaseController<LoginController>.Instance.ShowLoginPanel();
        GameDispatcher.Dispatch(gotoData.game_event);
    }

    public object data
    {
        get { return _data; }
        set
        {
            _data = value as string[];
            gotoData = BaseController<GotoController>.Instance.GetGotoData(int.Parse(_data[0]));
            UpdateUI();
        }
    }

    public int index
    {
        get { return _index; }
        set { _index = value; }
    }

    public void SetSelected(bool value)
    {

    }
}
