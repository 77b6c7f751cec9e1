/*
 * Stores the system buff list received from the server and dispatches SYSTEM_BUFF_LIST_UPDATE
 * after every change, so views can redraw from sysBuffList. InitBuffList must run first: until
 * then the list is null and both UpdateBuff and DeleteBuff return without doing anything.
 */
using UnityEngine;
using Game;
using System.Collections.Generic;

public class SystemBuffDataMgr : Singleton<SystemBuffDataMgr> {

    private List<p_buff> mSysBuffList;

    public List<p_buff> sysBuffList { get { return mSysBuffList; } }

    public void InitBuffList(List<p_buff> buffList)
    {
        // The list reference itself is stored, so this manager and the caller hold the same List
        // object.
        mSysBuffList = buffList;
        GameDispatcher.Dispatch(GameEvent.SYSTEM_BUFF_LIST_UPDATE);
    }

    public void UpdateBuff(p_buff buff)
    {
        if (mSysBuffList != null)
        {
            bool isContain = false;
            for (int i = 0; i < mSysBuffList.Count; i++)
            {
                // Buffs are matched by id. A known id is replaced in place and keeps its position
                // in the list, while an unknown id is appended to the end.
                if (buff.id == mSysBuffList[i].id)
                {
                    mSysBuffList[i] = buff;
                    isContain = true;
                    GameDispatcher.Dispatch(GameEvent.SYSTEM_BUFF_LIST_UPDATE);
                    return;
                }
            }
            if (!isContain) 
            {
                mSysBuffList.Add(buff);
                GameDispatcher.Dispatch(GameEvent.SYSTEM_BUFF_LIST_UPDATE);
            }
        }
    }

    public void DeleteBuff(int buff_id)
    {
        if (mSysBuffList != null)
        {
            for (int i = 0; i < mSysBuffList.Count; i++)
            {
                // Only the first entry with this id is removed. If no entry matches, no event is
                // dispatched.
                if (buff_id == mSysBuffList[i].id)
                {
                    mSysBuffList.RemoveAt(i);
                    GameDispatcher.Dispatch(GameEvent.SYSTEM_BUFF_LIST_UPDATE);
                    return;
                }
            }
        }
    }

}
