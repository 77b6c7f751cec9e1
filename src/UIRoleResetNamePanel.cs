/*
 * Lets the local player edit their own name, age and sex, showing a rename cost whenever the typed
 * name differs from the current one. Show must run first: it picks the cost entry and tip from the
 * rename_coin setting and fills the fields from the global role. Confirming writes the edits into
 * the global role and asks RoleController to sync; only a changed name goes through a confirmation
 * alert.
 */
using UnityEngine;
using Game;
using UnityEngine.UI;
using System;

public class UIRoleResetNamePanel : BaseUI
{
    /// <summary>
    /// 细节
    /// </summary>
    #region Field

    private InputField mRoleNameInputField;//备注话输入框

    private InputField mRoleAgeInputField;//备注话输入框

    private Toggle mManBtn;//备注的性别选择男
    private Toggle mWomenBtn;//备注的性别选择女


    private Button mOKBtn;//备注话的提交按钮

    private Text BtnText;
    private GUIGoodsItem UIGoodsItem;

    /// <summary>
    /// Confirmation text built in Show; it keeps its earlier value, null at first, when no entry
    /// sets it.
    /// </summary>
    private string tip;

    private p_role mRole;
    #endregion

    #region Mono


    private void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        var p = base.GetComponent<PropsProxy>();

        mRoleNameInputField = p.Get<InputField>("RoleNameInputField");
        mRoleNameInputField.onValidateInput += GameUtility.OnNoteNameInput;
        mRoleNameInputField.onValueChanged.AddListener(OnNameEdit);

        mRoleAgeInputField = p.Get<InputField>("RoleAgeInputField");
        mRoleAgeInputField.onValidateInput += GameUtility.OnRoleIDInput;
        mRoleAgeInputField.onValueChanged.AddListener(OnAgeValueChanged);
        BtnText = p.Get<Text>("BtnText");
        UIGoodsItem= p.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        UIGoodsItem.SetFrame(0);
        mManBtn = p.Get<Toggle>("ManBtn");
        mWomenBtn = p.Get<Toggle>("WomenBtn");

        mOKBtn = p.Get<Button>("OKBtn");

        mOKBtn.AddListener(OnNoteOKClick);
    }

    /// <summary>
    /// Replaces the button label with the cost item while the typed name differs from the current
    /// name, and switches back once they match.
    /// </summary>
    private void OnNameEdit(string msg)
    {
        if (this.mRoleNameInputField.text!=Global.Instance.role.name)
        {
            GameUtility.SetActiveSelf(BtnText.gameObject,false);
            GameUtility.SetActiveSelf(UIGoodsItem.gameObject,true);
        }
        else
        {
            GameUtility.SetActiveSelf(BtnText.gameObject, true);
            GameUtility.SetActiveSelf(UIGoodsItem.gameObject, false);
        }
    }

    /// <summary>
    /// Caps the typed age at 100, so 150 becomes 100. A parse failure, such as an empty field, is
    /// swallowed and the text stays as typed.
    /// </summary>
    private void OnAgeValueChanged(string value)
    {
        try
        {
            uint age = uint.Parse(mRoleAgeInputField.text);
            age = (uint)Mathf.Min(age, 100);
            mRoleAgeInputField.text = age.ToString();
        }
        catch (Exception)
        {   
        }
    }

    /// <summary>
    /// The name must pass CheckName with true. A changed name asks for confirmation using tip,
    /// while an unchanged one applies at once. Age changes only if the text parses as a byte, and
    /// sex only if a toggle is on, so with both off the old value stays.
    /// </summary>
    private void OnNoteOKClick()
    {
        if (GameUtility.CheckName(mRoleNameInputField.text, true))
        {

            if (this.mRoleNameInputField.text != Global.Instance.role.name)
            {
                GameUI.Alert(tip, "", UIAlert.OK | UIAlert.CANCEL, (flag, args) =>
                    {
                        if (flag == UIAlert.OK)
                        {
                            Global.Instance.role.name = mRoleNameInputField.text + "";
                            byte age;
                            if (byte.TryParse(mRoleAgeInputField.text, out age))
                            {
                                Global.Instance.role.age = age;
                            }
                            if (mManBtn.isOn)
                            {
                                Global.Instance.role.sex = 1;
                            }

                            // If both toggles are on, this later check wins and sex becomes 2.
                            if (mWomenBtn.isOn)
                            {
                                Global.Instance.role.sex = 2;
                            }
                            RoleController.Instance.RequestRoleSync();
                            CloseUI(false);
                        }
                    }, "确定", "取消", null, true);
            }
            else
            {
                Global.Instance.role.name = mRoleNameInputField.text + "";
                byte age;
                if (byte.TryParse(mRoleAgeInputField.text, out age))
                {
                    Global.Instance.role.age = age;
                }
                if (mManBtn.isOn)
                {
                    Global.Instance.role.sex = 1;
                }

                if (mWomenBtn.isOn)
                {
                    Global.Instance.role.sex = 2;
                }
                RoleController.Instance.RequestRoleSync();
                CloseUI(false);
            }
        }
    }

    #endregion

    #region method

    /// <summary>
    /// A type 5 entry is an item with id [1] and count [2], skipped when the pack holds fewer; the
    /// first affordable one is used and ends the loop. Any other entry is a coin type [0] with
    /// amount [1]; it is always taken, but the loop goes on, so a later entry can overwrite it.
    /// </summary>
    public void Show()
    {
        var consume = Global.Instance.GetETC("rename_coin");
        var consumeList = ConditionUtil.ParseCondition(consume);
        for (int i = 0; i < consumeList.Count; i++)
        {
            if (consumeList[i][0] == 5.ToString())//type为5的时候检查是否有
            {
                if (Singleton<PackDataMgr>.Instance.GetGoodsNumByTypeID(uint.Parse(consumeList[i][1])) < uint.Parse(consumeList[i][2]))
                {
                    continue;
                }
                else
                {
                    var goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(int.Parse(consumeList[i][1]));
                    tip = string.Format("是否消耗{0}x{1}进行更改称呼", goodsData.name, consumeList[i][2]);
                    UIGoodsItem.SetIcon(goodsData.icon);
                    UIGoodsItem.SetNumStr(string.Format("x{0}", consumeList[i][2]));
                    break;
                }
            }
            else
            {
                tip = string.Format("是否消耗{0}x{1}进行更改称呼", ConditionUtil.GetCoinName(uint.Parse(consumeList[i][0])), consumeList[i][1]);
                var coinDat=Global.Instance.GetCoin(uint.Parse(consumeList[i][0]));
                var goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(coinDat.typeid);
                UIGoodsItem.SetIcon(goodsData.icon);
                UIGoodsItem.SetNumStr(string.Format("x{0}", consumeList[i][1]));
            }
        }

        // The fields are refilled from the global role on every Show, and the cost item stays
        // hidden until the name is edited.
        mRole = Global.Instance.role;

        mRoleNameInputField.text = mRole.name+"";

        mRoleAgeInputField.text = mRole.age.ToString();
        if (mRole.sex==0)
        {
            mManBtn.isOn=false;
            mWomenBtn.isOn = false;
        }
        else if (mRole.sex == 1)
        {
            mManBtn.isOn = true;
            mWomenBtn.isOn = false;
        }
        else
        {
            mManBtn.isOn = false;
            mWomenBtn.isOn = true;
        }

        GameUtility.SetActiveSelf(BtnText.gameObject, true);
        GameUtility.SetActiveSelf(UIGoodsItem.gameObject, false);

        

    }
    #endregion
}
