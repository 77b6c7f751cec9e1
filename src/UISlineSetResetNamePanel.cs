/*
 * Lets the player rename a sline set. Show prefills the field with the set's current name, and OK
 * sends the rename request and closes the panel.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UISlineSetResetNamePanel : BaseUI
{
    private InputField NameInputField;
    private Button OKBtn;

    private int currentSet;

    void Awake()
    {
        this.showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy pp = base.GetComponent<PropsProxy>();
        this.NameInputField = pp.Get<InputField>("NameInputField");
        // Each typed character passes through GameUtility.OnSlineNameIput before it reaches the
        // field.
        this.NameInputField.onValidateInput += GameUtility.OnSlineNameIput;
        this.OKBtn = pp.Get<Button>("OKBtn");
        this.OKBtn.AddListener(OnOKBtnClick);
    }

    private void OnOKBtnClick()
    {
        if (string.IsNullOrEmpty(this.NameInputField.text))
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("请输入名称");
            return;
        }
        // A null result from CheckInput leaves the panel open with no request sent. Any other
        // result renames the set last passed to Show.
        if (GameUtility.CheckInput(this.NameInputField.text) != null)
        {
            BaseController<SlineController>.Instance.RequestSlineRename(currentSet, this.NameInputField.text);
            this.CloseUI(false);
        }
    }

    public void Show(int set)
    {
        // Zero is ignored, which leaves the previous set and text in place.
        if (set == 0)
        {
            return;
        }
        currentSet = set;
        p_set sSet = Singleton<SlineDataMgr>.Instance.GetSlineSet(set);

        this.NameInputField.text = sSet.name;
    }
}
