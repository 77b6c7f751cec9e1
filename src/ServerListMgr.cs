/*
 * Stores the parsed server list and history, and reorders the list so the history server comes
 * first. It then numbers sortid by position and marks the current selection.
 */
using UnityEngine;

public class ServerListMgr : Singleton<ServerListMgr> {
    public ServerData currentSelectedServer;
    public ServerData[] serverList;
    public HistoryData historyServer;

    public void InitServerList(ServerData[] serverList, HistoryData historyServer)
    {
        this.serverList = serverList;
        this.historyServer = historyServer;
        currentSelectedServer = null;
        int selectedServerId = -1;
        if (null != historyServer)
        {
            selectedServerId = historyServer.id;
        }
        // Sorts the caller's array in place by descending id through ServerData.CompareTo. This is
        // the same array stored in serverList.
        System.Array.Sort(serverList);
        if (-1 != selectedServerId)
        {
            bool found = false;
            int sortedIndex = -1;
            //查找服务器列表的sort分类
            for (int i = 0; i < serverList.Length; ++i)
            {
                if (selectedServerId == serverList[i].id)
                {
                    found = true;
                    sortedIndex = i;
                    break;
                }
            }
            //交换
            if (found && -1 != sortedIndex)
            {
                int i = sortedIndex;
                ServerData movedServer = serverList[i];
                for (; i > 0; --i)
                {
                    serverList[i] = serverList[i - 1];
                }
                serverList[0] = movedServer;
            }
            
        }

        //排列sortID
        for (int i = 0; i < serverList.Length; ++i)
        {
            serverList[i].sortid = i;
        }
        // Marks the history server as selected. If there is no history or its id is not in the
        // list, the first server is selected instead.
        bool foundSelectedServer = false;
        for (int i = 0; i < serverList.Length; ++i)
        {
            if (selectedServerId == serverList[i].id)
            {
                currentSelectedServer = serverList[i];
                currentSelectedServer.isSelected = true;
                foundSelectedServer = true;
            }
            else
            {
                serverList[i].isSelected = false;
            }
        }
        if (!foundSelectedServer && serverList.Length > 0)
        {
            currentSelectedServer = serverList[0];
            currentSelectedServer.isSelected = true;
        }
        // An empty list leaves currentSelectedServer null, and the empty case is only logged.
        if (serverList.Length <= 0)
        {
            GLogger.LogError("没有服务器列表");
        }
    }
}
