/*
 * Draws one grid row of fight boxes as an IDataRenderer. Setting data caches the box's config and
 * redraws, and BOX_LIST_UPDATE also redraws. A null entry shows the empty look. A state 1 box
 * shows the open or the lock look depending on HasUnlockFightBox. Any other box either counts down
 * once a second or shows the open look. Clicks open an expired box directly, show the box panel
 * for any other box, or show a tip on an empty row.
 */
using UnityEngine;
using Game;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIFightBoxListItem : MonoBehaviour, IPointerClickHandler, IDataRenderer
{

    GameObject NullItem;
    GameObject LockItem;
    GameObject UnlockItem;
    GameObject OpenItem;
    GameObject ExItem;

    GUIGoodsItem BoxIcon;
    Text TimeText;
    Text CDText;
    Text BoxNumText;
    private void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();

        CDText = proxy.Get<Text>("CDText");
        TimeText = proxy.Get<Text>("TimeText");
        BoxNumText = proxy.Get<Text>("BoxNumText");

        NullItem = proxy.GetGameObject("NullItem");
        LockItem = proxy.GetGameObject("LockItem");
        UnlockItem = proxy.GetGameObject("UnlockItem");
        OpenItem = proxy.GetGameObject("OpenItem");
        ExItem = proxy.GetGameObject("ExItem");

        BoxIcon = proxy.GetGameObject("BoxIcon").AddComponent<GUIGoodsItem>();
        BoxIcon.SetNum(0);
        BoxIcon.SetFrame(0);
    }


    void OnEnable()
    {
        GameDispatcher.AddEventListener("BOX_LIST_UPDATE", OnBoxListUpdate);

        // _data may still be null here, so the row shows its empty look until data is assigned.
        UpdateUI();
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("BOX_LIST_UPDATE", OnBoxListUpdate);
    }
    


    public void OnPointerClick(PointerEventData eventData)
    {
        if (_data != null)
        {
            // Only a box whose state is not 1 and whose timeout has passed is opened directly with
            // 0u; every other box goes to the panel.
            if (_data.state != 1)
            {
                if (_data.timeout <= Global.Instance.systemTime)
                {
                    BoxController.Instance.RequestBoxOpen(_data.id, 0u);
                    return;
                }
            }

            BoxController.Instance.ShowBoxPanel(_data);

        }
        else
        {
            TipsManager.Instance.Tip("通过比赛可获得宝箱");
        }
    }

    bool showTime;
    float time;
    void Update()
    {
        if (_data != null)
        {
            if (showTime)
            {
                time += Time.deltaTime;

                if (time >= 1f)
                {
                    time = 0;
                    // On expiry only CDText changes; the look stays on UnlockItem until UpdateUI
                    // runs again.
                    if (_data.timeout <= Global.Instance.systemTime)
                    {
                        CDText.text = "立即打开";
                        showTime = false;
                    }
                    else
                    {
                        CDText.text = TimeFormat.GetLeftTimeHMS(_data.timeout);
                    }
                }
            }
        }
    }

    void OnBoxListUpdate()
    {
        UpdateUI();
    }


    void OpenExItem()
    {
        GameUtility.SetActiveSelf(ExItem, true);
    }


    void UpdateUI()
    {
        GameUtility.SetActiveSelf(NullItem, false);
        GameUtility.SetActiveSelf(LockItem, false);
        GameUtility.SetActiveSelf(UnlockItem, false);
        GameUtility.SetActiveSelf(OpenItem, false);
        GameUtility.SetActiveSelf(BoxIcon.gameObject, true);

        // Cleared on every redraw so a reused row keeps no duration from its previous box.
        TimeText.text = string.Empty;
        if (_data != null)
        {
            showTime = false;

            BoxIcon.SetIcon(BoxDataMgr.Instance.GetBoxConfig(_data.typeid).icon);

            if (_data.state == 1)
            {
                // Both branches show the config intvl as a duration, read from boxConfig, which
                // the data setter cached for the current _data.
                if (BoxDataMgr.Instance.HasUnlockFightBox())
                {
                    GameUtility.SetActiveSelf(OpenItem, true);

                    TimeText.text = TimeFormat.GetLeftTimeZh((uint)Global.Instance.systemTime + (uint)boxConfig.intvl);
                }
                else
                {
                    GameUtility.SetActiveSelf(LockItem, true);

                    TimeText.text = TimeFormat.GetLeftTimeZh((uint)Global.Instance.systemTime + (uint)boxConfig.intvl);

                    BoxNumText.text = string.Empty;


                }
            }
            else
            {
                if (_data.timeout <= Global.Instance.systemTime)
                {
                    GameUtility.SetActiveSelf(OpenItem, true);
                    TimeText.text = string.Empty;
                }
                else
                {
                    GameUtility.SetActiveSelf(UnlockItem, true);
                    CDText.text = TimeFormat.GetLeftTimeHMS(_data.timeout);
                    showTime = true;
                }
            }

        }
        else
        {
            GameUtility.SetActiveSelf(NullItem, true);
            GameUtility.SetActiveSelf(BoxIcon.gameObject, false);
        }
    }

    p_box _data;
    ConfigBoxData boxConfig;

    int _index;
    protected bool _selected = false;
    #region IDataRenderer implementation

    public object data
    {
        get { return _data; }
        set
        {
            // A value that is not a p_box becomes null and draws as an empty row; boxConfig then
            // keeps its previous value.
            _data = value as p_box;
            if (_data != null)
            {
                boxConfig = BoxDataMgr.Instance.GetBoxConfig(_data.typeid);
            }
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
        _selected = value;
    }

    #endregion
}
