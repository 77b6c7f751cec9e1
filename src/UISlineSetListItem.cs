/*
 * Shows one configured badge set as a list row. UpdateUI asks SlineDataMgr whether the set exists.
 * An existing set shows its name, the use, rename and info buttons, and a selected look when it is
 * CurrentSet. A set that does not exist shows the configured name and a purchase button. Use,
 * rename and purchase requests go through SlineController, and purchase asks for confirmation
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISlineSetListItem : MonoBehaviour, IDataRenderer
{
    private GameObject BG;
    private GameObject SelectedBG;
    private Text NameText;
    private Button UseBtn;
    private Button InfoBtn;
    private Button ResetNameBtn;
    private Button AddBtn;
    private Text UseBtnText;

    /// <summary>
    /// The tooltip handler is added at runtime to the info button. UpdateUI fills its args with the
    /// set's total attribute text.
    /// </summary>
    private ToolTipHandler goodsTipHandler;

    private ConfigSetData _data;
    public object data
    {
        get
        {
            return _data;
        }

        set
        {
            _data = value as ConfigSetData;
            UpdateUI();
        }
    }

    private int _index;
    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
        }
    }

    protected bool _selected = false;

    private void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        BG = pp.GetGameObject("BG");
        SelectedBG = pp.GetGameObject("SelectedBG");
        NameText = pp.Get<Text>("NameText");
        UseBtnText = pp.Get<Text>("UseBtnText");
        UseBtn = pp.Get<Button>("UseBtn");
        UseBtn.AddListener(OnUseBtnClick);
        InfoBtn = pp.Get<Button>("InfoBtn");
        goodsTipHandler = InfoBtn.gameObject.AddComponent<ToolTipHandler>();
        goodsTipHandler.type = typeof(ToolTipText);
        ResetNameBtn = pp.Get<Button>("ResetNameBtn");
        ResetNameBtn.AddListener(OnResetNameBtnClick);
        AddBtn = pp.Get<Button>("AddBtn");
        AddBtn.AddListener(OnAddBtnClick);
    }

    private void OnUseBtnClick()
    {
        // The request uses the config id, and the row's appearance changes only when UpdateUI runs
        // again.
        BaseController<SlineController>.Instance.RequestSlineUsed(_data.id);
    }

    private void OnResetNameBtnClick()
    {
        BaseController<SlineController>.Instance.ShowSetRenamePanel(_data.id);
    }

    private void OnAddBtnClick()
    {
        // The coin id comes from the first field of the first parsed condition and the amount from
        // its second field. The unlock request is sent only when the alert returns OK.
        List<string[]> con = ConditionUtil.ParseCondition(_data.coins);
        GameUI.Alert(string.Format("是否花费{0}x{1}购买一个徽章搭配格", ConditionUtil.GetCoinName(uint.Parse(con[0][0])), con[0][1]), "", UIAlert.OK | UIAlert.CANCEL, delegate (int flag, object args)
        {
            if (flag == UIAlert.OK)
            {
                BaseController<SlineController>.Instance.RequestSlineUnlock(_data.id);
            }
        }, "购买", "取消");
    }

    /// <summary>
    /// The selected state hides BG, shows SelectedBG, disables the use button and relabels it as in
    /// use. Deselecting reverses all four.
    /// </summary>
    public void SetSelected(bool value)
    {
        _selected = value;
        GameUtility.SetActiveSelf(BG, !_selected);
        GameUtility.SetActiveSelf(SelectedBG, _selected);
        UseBtn.enabled = !_selected;
        if(value)
        {
            UseBtnText.text = "已使用";
        }
        else
        {
            UseBtnText.text = "使用";
        }
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    private void UpdateUI()
    {
        // A null set means the set is not yet owned, so only AddBtn shows.
        Game.p_set set = Singleton<SlineDataMgr>.Instance.GetSlineSet(_data.id);
        GameUtility.SetActiveSelf(UseBtn.gameObject, set != null);
        GameUtility.SetActiveSelf(ResetNameBtn.gameObject, set != null);
        GameUtility.SetActiveSelf(InfoBtn.gameObject, set != null);
        GameUtility.SetActiveSelf(AddBtn.gameObject, set == null);
        if (set != null)
        {
            NameText.text = set.name;
            // Selection here follows CurrentSet in SlineDataMgr, not any list click.
            if(_data.id == Singleton<SlineDataMgr>.Instance.CurrentSet)
            {
                SetSelected(true);
            }
            else
            {
                SetSelected(false);
            }

            // The tooltip is rebuilt from the set's attributes on every refresh.
            goodsTipHandler.args = string.Format("配搭总属性\n\n{0}", Singleton<SlineDataMgr>.Instance.GetSlineAttrDesc(set));
        }
        else
        {
            NameText.text = _data.name;
            SetSelected(false);
        }
    }
}
