/*
 * Shows one contact in a chat contact list. When the list sets data, the item draws the head icon,
 * binds the hot point to the contact's id, and shows its background only if the contact is
 * ChatController's current role. A click makes the contact current. While the item is enabled it
 * listens for CHAT_CURRENT_ROLE_CHANGE, so every visible item rechecks its highlight.
 */
using Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIChatContactListItem : MonoBehaviour, IDataRenderer
{
    private UIHeadIcon icon;
	private Button btn;
    private Image BG;
    private GameObject point;
    private p_chat_role _data;
    private int _index;
    private bool _selected = false;

    private void Awake()
	{
        PropsProxy proxy = base.GetComponent<PropsProxy>();
		this.BG = proxy.Get<Image>("BG");
        this.icon = proxy.GetGameObject("icon").AddComponent<UIHeadIcon>();
		this.btn = base.GetComponent<Button>();
		this.btn.AddListener(new UnityAction(this.OnBtnClick));
        this.point = proxy.GetGameObject("Point");
	}

    private void OnBtnClick()
    {
        // The highlight is not changed here; only CheckSelected changes it, on data set or on the
        // role-change event.
        BaseController<ChatController>.Instance.SetCurrentRole(this._data.id);
    }

    private void OnChatCurrentRoleChange()
    {
        this.CheckSelected();
    }

    private void OnDisable()
    {
        // Paired with OnEnable so disabled or recycled items stop reacting to role changes.
        GameDispatcher.RemoveEventListener("CHAT_CURRENT_ROLE_CHANGE", new EventCallback(this.OnChatCurrentRoleChange));
    }

    private void OnEnable()
    {
        GameDispatcher.AddEventListener("CHAT_CURRENT_ROLE_CHANGE", new EventCallback(this.OnChatCurrentRoleChange));
    }

    public object data
    {
        get
        {
            return this._data;
        }
        set
        {
            // The value is cast with as, so the list must supply p_chat_role objects.
            this._data = value as p_chat_role;
            this.UpdateUI();
        }
    }

    public int index
    {
        get
        {
            return this._index;
        }
        set
        {
            this._index = value;
        }
    }

    /// <summary>
    /// Empty; the selection state comes only from CheckSelected.
    /// </summary>
    public void SetSelected(bool value)
    {
    }

    private void UpdateUI()
    {
        // For the GM contact, gm_roleid takes the place of the career value when the head icon URL
        // is built.
        if (this._data.id == ChatDataMgr.Instance.gm_roleid)
        {
            this.icon.SetHeadIcon(Singleton<Global>.Instance.GetHeadIconUrl(this._data.head_url, ChatDataMgr.Instance.gm_roleid.ToString()), this._data.feature.border);
        }
        else
        {
            this.icon.SetHeadIcon(Singleton<Global>.Instance.GetHeadIconUrl(this._data.head_url, this._data.carrer.ToString()), this._data.feature.border);
        }
        // Removing first ties the point only to the current contact when an item is reused.
        Singleton<HotPointMgr>.Instance.RemoveHotPoint(this.point);
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.CHAT_PRIV_GROUP, this._data.id, this.point, null, null, null);
        this.CheckSelected();
    }

    private void CheckSelected()
    {
        if (this._data.id == BaseController<ChatController>.Instance.currentRole)
        {
            GameUtility.SetActiveSelf(this.BG.gameObject, true);
        }
        else
        {
            GameUtility.SetActiveSelf(this.BG.gameObject, false);
        }
    }
}
