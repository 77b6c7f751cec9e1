/*
 * Drives the mail window: a grid of UIMailListItem rows, plus a detail view of the selected mail
 * with its attachment list and one action button. OnEnable sorts the list held by MailDataMgr and
 * fills the grid. MAIL_LIST_CHANGE refills the grid and keeps the selection, and MAIL_UPDATE
 * refreshes the detail view when it concerns the shown mail. Selecting a row marks a new mail as
 * read through MailController and shows its details. The action button then claims attachments or
 * deletes the mail, depending on the mode chosen by ShowContentView.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;
using System;
using UnityEngine.EventSystems;

public class UIMailPanel : BaseUI
{
    private GameObject mListView;
    private Text mNumText;
    private Button mAllGetButton;

    private GUIDataGridII mDataGrid;

    private GameObject mContentView;
    private Button mCGetButton;
    private Text mCTitleText;
    private Text mCTimeText;
    private Text mCContentText;
    private GUIDataTable mCAppendixList;

    //是否领取  如果领取 ，不领取 则为删除
    private bool isGetItem = true;
    private GameObject mailGO;
    private GameObject noMailGO;

    // 当前选中的 邮件
    private p_mail currnetMail;

    void Awake()
    {
        var props = GetComponent<PropsProxy>();
        mListView = props.GetGameObject("ListView");
        mNumText = props.Get<Text>("NumText");
        mAllGetButton = props.Get<Button>("AllGetButton");
        mAllGetButton.AddListener(OnAllGetBtnClick);

        mDataGrid = props.Get<GUIDataGridII>("DataGrid");
        // Rows are created as UIMailListItem, and selection changes go to OnSelectedChangeHandler.
        mDataGrid.tableItemRenderer = typeof(UIMailListItem);
        mDataGrid.selectedChangeHandler = OnSelectedChangeHandler;

        mContentView = props.GetGameObject("ContentView");
        mCGetButton = props.Get<Button>("CGetButton");
        mCTitleText = props.Get<Text>("CTitleText");
        mCTimeText = props.Get<Text>("CTimeText");
        mCContentText = props.Get<Text>("CContentText");
        mCAppendixList = props.Get<GUIDataTable>("CAppendixList");
        mCAppendixList.tableItemRenderer = typeof(UIAppendixItem);
        mailGO = props.GetGameObject("Mail");
        noMailGO = props.GetGameObject("NoMail");

        mCGetButton.AddListener(OnGetBtnClick);
    }

    void OnEnable()
    {
        GameDispatcher.AddEventListener("MAIL_LIST_CHANGE", OnMailListChange);
        GameDispatcher.AddEventListener<p_mail>("MAIL_UPDATE", OnMailUpdate);

        // Sorting happens before the first fill so the grid starts in sorted order.
        MailDataMgr.Instance.SortMailList();

        OnMailListChange();
    }

    void OnDisable()
    {
        // Clearing the provider makes the next OnEnable take the first-fill path and select index
        // 0 again.
        mDataGrid.dataProvider = null;

        GameDispatcher.RemoveEventListener("MAIL_LIST_CHANGE", OnMailListChange);
        GameDispatcher.RemoveEventListener<p_mail>("MAIL_UPDATE", OnMailUpdate);
    }

    void OnMailUpdate(p_mail value)
    {
        if (currnetMail != null && currnetMail.id == value.id)
        {
            currnetMail = value;
            ShowContentView(currnetMail);
        }
    }

    void OnMailListChange()
    {

        if (mDataGrid.dataProvider == null)
        {
            // The first fill, after enabling or after the list went empty, selects the top mail.
            mDataGrid.dataProvider = MailDataMgr.Instance.mails.ToArray();
            mDataGrid.selectIndex = 0;
        }
        else
        {
            int temp = mDataGrid.selectIndex;
            mDataGrid.UpdateDataProvider(MailDataMgr.Instance.mails.ToArray());
            if (mDataGrid.dataProvider != null)
            {
                // Keeps the previous selection where possible. With index 5 selected and the list
                // shrunk to 3 mails, index 2 is selected.
                mDataGrid.selectIndex = Mathf.Clamp(temp, 0, mDataGrid.dataProvider.Length - 1);
            }
        }

        if (mDataGrid.dataProvider.Length > 0)
        {
            GameUtility.SetActiveSelf(mailGO, true);
            GameUtility.SetActiveSelf(noMailGO, false);
        }
        else
        {
            // An empty list resets the provider to null, so the next non-empty list is treated as
            // a fresh fill.
            mDataGrid.dataProvider = null;
            GameUtility.SetActiveSelf(mailGO, false);
            GameUtility.SetActiveSelf(noMailGO, true);
        }

        // Shows the count from GetCommitMailCount over the total number of mails.
        mNumText.text = String.Format("邮件数量：{0}/{1}", MailDataMgr.Instance.GetCommitMailCount(), MailDataMgr.Instance.mails.Count);

    }

    //一键领取
    void OnAllGetBtnClick()
    {
        // All claimable mail ids go in one request; when there are none, only a tip is shown.
        List<uint> askItemlist = MailDataMgr.Instance.GetAllAskID();
        if (askItemlist.Count > 0)
        {
            BaseController<MailController>.Instance.RequestMailAsk(askItemlist);
        }
        else
        {
            TipsManager.Instance.Tip("暂无可领取的邮件");
        }
    }

    void OnSelectedChangeHandler(object item)
    {
        // Reads the grid's selectedItem rather than the handler argument.
        var mail = mDataGrid.selectedItem as p_mail;
        if (mail != null)
        {
            if (mail.state == (uint)EM_MAIL_OPER.MAIL_OPER_NEW)
            {
                // A new mail is reported to the server as read before its details are shown.
                BaseController<MailController>.Instance.RequestMailSet(mail.id, (uint)EM_MAIL_OPER.MAIL_OPER_READ);
            }
            ShowContentView(mDataGrid.selectedItem as p_mail);
        }
    }

    //内容领取
    void OnGetBtnClick()
    {
        if (isGetItem)
        {
            if (currnetMail != null && currnetMail.items.Count > 0)
            {
                // A mail already in the MAIL_OPER_ASK_SEND state is not claimed again; a tip is
                // shown instead.
                if (currnetMail.state != (uint)EM_MAIL_OPER.MAIL_OPER_ASK_SEND)
                {
                    List<uint> ids = new List<uint>();
                    ids.Add(currnetMail.id);
                    BaseController<MailController>.Instance.RequestMailAsk(ids);
                }
                else
                {
                    TipsManager.Instance.Tip("已经领取");
                }
            }
        }
        else
        {
            // In delete mode the button removes the mail currently shown.
            BaseController<MailController>.Instance.RequestMailDel(currnetMail.id);
        }

    }

    //显示邮件详情
    void ShowContentView(p_mail value)
    {
        currnetMail = value;
        mCTitleText.text = currnetMail.subject;
        // Compares before subtracting, so a send time ahead of the clock shows 0. With systemTime
        // 100 and send_time 130, the elapsed time is 0 rather than a negative difference.
        mCTimeText.text = TimeFormat.parsePeriodSeconds(Global.Instance.systemTime > currnetMail.send_time ? (uint)(Global.Instance.systemTime - currnetMail.send_time) : 0u);
        mCContentText.text = currnetMail.content;
        mCAppendixList.dataProvider = currnetMail.items.ToArray();
        if (currnetMail.items.Count > 0)
        {
            mCGetButton.enabled = true;
            GameUtility.SetActiveSelf(mCGetButton.gameObject, true);
            // Mails with unclaimed attachments get claim mode; claimed mails and mails without
            // attachments get delete mode.
            if (currnetMail.state == (uint)EM_MAIL_OPER.MAIL_OPER_ASK_SEND)
            {
                ChangeButtonState(false);
            }
            else
            {
                ChangeButtonState(true);
            }
        }
        else
        {
            ChangeButtonState(false);
        }
    }

    //更换领取 删除 按钮的状态
    private void ChangeButtonState(bool isGetState)
    {
        // Sets the mode that OnGetBtnClick reads, and relabels the button's child text to match.
        isGetItem = isGetState;
        mCGetButton.GetComponentInChildren<Text>().text = isGetState ? "领  取" : "删  除";
    }
}
