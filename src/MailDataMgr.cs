/*
 * Holds the client's mail list and keeps it ordered and in step with server replies. List pages
 * are merged by SetMailList, single-mail changes by UpdateMail and removals by DelMail. Mails of
 * type MSG are never stored; they go to ChatDataMgr as GM chat messages. After each change,
 * MAIL_LIST_CHANGE notifies listeners. An optional marker object, set by SetMailBtnPoint, is shown
 * whenever any mail has state 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;
public class MailDataMgr : Singleton<MailDataMgr>
{
    private List<p_mail> _mails = new List<Game.p_mail>();

    private GameObject tipPoint;

    public List<p_mail> mails 
    {
        get { return _mails; }
    }

    /// <summary>
    /// Counts mails with state 0; CheckCommitTask uses this count to show or hide the marker.
    /// </summary>
    public int GetCommitMailCount()
    {
        int count = 0;
        for (int i = 0; i < _mails.Count; i++) 
        {
            if (_mails[i].state == 0)
            {
                count++;
            }
        }
        return count;
    }

    public void SetMailList(m_mail_list_toc value) 
    {
        // GM messages are removed first, so neither branch stores them.
        value.mails = DisposeGMMail(value.mails);

        // clean replaces the whole list with the reply's list object; otherwise the page is
        // appended. Sorting, the marker update and the event wait for a page with more set to
        // false, so listeners see only the finished list.
        if (value.clean)
        {
            _mails = value.mails;
        }
        else
        {
            _mails.AddRange(value.mails);
        }

        if (!value.more)
        {
            _mails.Sort(mailCompare);
            CheckCommitTask();
            GameDispatcher.Dispatch("MAIL_LIST_CHANGE");
        }
    }

    private List<p_mail> DisposeGMMail(List<p_mail> mails)
    {
        for (int i = 0; i < mails.Count; i++)
        {
            // After Remove, i-- keeps the index on the element that shifted into slot i. Example:
            // for [MSG, normal], index 0 is removed, i becomes -1 then 0, and the normal mail is
            // checked next.
            if (mails[i].type == (int)MailType.MSG)
            {
                // send_time is the key that stops the same GM message from being added to chat
                // twice.
                if (!ChatDataMgr.Instance.HasGMMsg(mails[i].send_time))
                {
                    ChatDataMgr.Instance.AddGMMsgFormMail(mails[i]);
                }
                mails.Remove(mails[i]);
                i--;
            }
        }
        return mails;
    }

    public void SortMailList() 
    {
        _mails.Sort(mailCompare);
    }

    public void DelMail(uint id)
    {
        // Only the first mail with the id is removed. An unknown id changes nothing and raises no
        // event.
        for (int i = 0; i < _mails.Count; i++)
        {
            if (_mails[i].id == id)
            {
                _mails.RemoveAt(i);
                CheckCommitTask();
                GameDispatcher.Dispatch("MAIL_LIST_CHANGE");
                return;
            }
        }
    }

    public bool HasMail(uint id) 
    {
        for (int i = 0; i < _mails.Count; i++)
        {
            if (_mails[i].id == id)
            {
                return true;
            }
        }
        return false;
    }

    public void UpdateMail(p_mail value) 
    {
        // MSG mails go to chat only and leave the mail list untouched.
        if (value.type == (int)MailType.MSG)
        {
            if (!ChatDataMgr.Instance.HasGMMsg(value.send_time))
            {
                ChatDataMgr.Instance.AddGMMsgFormMail(value);
            }
            return;
        }

        // A known id is replaced in place and also raises MAIL_UPDATE. A new id is appended and
        // raises only MAIL_LIST_CHANGE. The list is not re-sorted here; SortMailList does that.
        for (int i = 0; i < _mails.Count; i++)
        {
            if (_mails[i].id == value.id)
            {
                _mails[i] = value;
                CheckCommitTask();
                GameDispatcher.Dispatch<p_mail>("MAIL_UPDATE", value);
                GameDispatcher.Dispatch("MAIL_LIST_CHANGE");
                return;
            }
        }
        _mails.Add(value);
        CheckCommitTask();
        GameDispatcher.Dispatch("MAIL_LIST_CHANGE");
    }

    static int[] stateRank = new int[6];

    /// <summary>
    /// Orders by send_time, newest first, then by larger id first; state is ignored.
    /// </summary>
    static int mailCompareUpdate(p_mail mailA, p_mail mailB)
    {
        int rank = 0;
        if (mailA.send_time > mailB.send_time)
        {
            rank = -1;
        }
        else if (mailA.send_time < mailB.send_time)
        {
            rank = 1;
        }
        else if (mailA.id > mailB.id)
        {
            rank = -1;
        }
        else if (mailA.id < mailB.id)
        {
            rank = 1;
        }
        return rank;
    }

    /// <summary>
    /// Lower state sorts first. Within the same state, newer send_time comes first, then larger id.
    /// Example: a state 0 mail sent earlier still comes before a state 2 mail sent later.
    /// </summary>
    static int mailCompare(p_mail mailA, p_mail mailB)
    {
        int rank = 0;
        if (mailA.state == mailB.state)
        {
            if (mailA.send_time > mailB.send_time)
            {
                rank = -1;
            }
            else if (mailA.send_time < mailB.send_time)
            {
                rank = 1;
            }
            else if (mailA.id > mailB.id)
            {
                rank = -1;
            }
            else if (mailA.id < mailB.id)
            {
                rank = 1;
            }
        }
        else if (mailA.state < mailB.state)
        {
            rank = -1;
        }
        else if (mailA.state > mailB.state)
        {
            rank = 1;
        }
        return rank;
    }

    public List<uint> GetAllAskID() 
    {
        List<uint> ids = new List<uint>();
        for (int i = 0; i < _mails.Count; i++)
        {
            // A mail is included when it carries items and its state is not 2.
            if (_mails[i].items.Count > 0 && _mails[i].state != 2)
            {
                ids.Add(_mails[i].id);
            }
        }
        return ids;
    }

    public void SetMailBtnPoint(GameObject go)
    {
        tipPoint = go;
    }

    private void CheckCommitTask()
    {
        if (tipPoint != null)
        {
            // The marker is shown only while at least one mail has state 0. Nothing happens until
            // SetMailBtnPoint has supplied an object.
            tipPoint.SetActive(GetCommitMailCount() > 0);
        }
    }
}
