/*
 * Holds one server entry from the list reply, with flag values for normal, closed and not-open
 * servers. Servers order by descending id.
 */
using UnityEngine;
using System;

public class ServerData : IComparable<ServerData>
{
    public const int FLAG_NORMAL = 0;
    public const int FLAG_CLOSE = 1;
    public const int FLAG_NOT_OPEN = 2;

    public int id;
    public string name;
    public string ip;
    public int port;
    public string bgp_ip;
    public int bgp_port;
    public int sortid;
    public string app_host;
    public int flag;
    public string tips = "";
    public bool isTest = true;
    public bool isSelected;
    public int marks;
    /// <summary>
    /// Higher ids sort first: comparing id 7 with 3 returns -1, so 7 comes before 3 in Array.Sort.
    /// Equal ids return 0.
    /// </summary>
    public int CompareTo(ServerData other)
    {
        if(id!=other.id)
        {
            if(id>other.id)
            {
                return -1;
            }else
            {
                return 1;
            }
        }else
        {
            return 0;
        }
    }
}
