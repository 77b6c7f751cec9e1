/*
 * Keeps a rolling log of the most recent socket messages and renders them as colored text lines
 * for a debug view. AddSocketMsg stamps each non-heartbeat message with the current time and caps
 * the queue at 100. LogToArray snapshots the queue through GetFilterMsg. It then builds one line
 * per message: the time, the message name in red, and a LogMsg dump. LogMsg walks public instance
 * fields by reflection and recurses into nested objects and list elements, so a message's whole
 * field tree is printed inline.
 */
using Game;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
public class DebugMgr : Singleton<DebugMgr>
{
    /// <summary>
    /// Capped at 100 entries by AddSocketMsg, oldest at the head.
    /// </summary>
    private Queue<DebugMsg> msg = new Queue<DebugMsg>();
    StringBuilder sb = new StringBuilder();

    /// <summary>
    /// Reused by GetFilterMsg: the list it returns is cleared and refilled on the next call, so
    /// callers should not hold on to it.
    /// </summary>
    private List<DebugMsg> msgList = new List<DebugMsg >();
    public void AddSocketMsg(m_hdr hdr)
    {
        if (hdr is m_system_heartbeat_toc)
        {
            return;
        }
        DebugMsg m = new DebugMsg();
        m.time = DateTime.Now;
        m.hdr = hdr;
        msg.Enqueue(m);
        // Example: the 101st message makes Count 101, so the head is dropped and 100 remain.
        if (msg.Count > 100)
        {
            msg.Dequeue();
        }
    }
    private List<DebugMsg> GetFilterMsg()
    {
        // ToArray copies in queue order, oldest first, so the log lines run from oldest to newest.
        var msgArr = msg.ToArray();
        msgList.Clear();
        for (int i = 0; i < msgArr.Length; i++)
        {
            msgList.Add(msgArr[i]);
        }
        return msgList;
    }
    public List<string> LogToArray()
    {
        var res = new List<string>();
        string log = string.Empty;
        var yy = GetFilterMsg();
        for (int i = 0; i < yy.Count; i++)
        {
            // Resetting the length lets the one shared builder be reused for every line.
            sb.Length = 0;
            log = string.Empty;
            sb.Append(yy[i].time.ToString("HH:mm:ss=="));
            sb.Append(HtmlUtil.Color(yy[i].hdr.get_name(), "red")).Append("==");
            sb.Append(LogMsg(yy[i].hdr));
            res.Add(sb.ToString());
        }
        return res;
    }

    public string LogMsg(object obj)
    {
        //如果obj 是 list 
        StringBuilder stringBuilder = new StringBuilder();
        foreach (FieldInfo item in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // A null field prints as name:null followed by a comma.
            if (item.GetValue(obj) == null)
            {
                stringBuilder.Append(HtmlUtil.Color(item.Name, "#CCCE44FF")).Append(":null,");
                continue;
            }
            // A generic value is printed only when it implements IList; each element is dumped
            // recursively inside brackets, with nothing added between elements.
            if (item.GetValue(obj).GetType().IsGenericType)
            {
                if (item.GetValue(obj) is System.Collections.IList)
                {
                    var msg = item.GetValue(obj) as System.Collections.IList;
                    stringBuilder.Append(HtmlUtil.Color(item.Name,"#0076FFFF")).Append(":[");
                    for (int i = 0; i < msg.Count; i++)
                    {
                        stringBuilder.Append(LogMsg(msg[i]));
                    }
                    stringBuilder.Append("]");
                }
            }
            else
            {
                // Primitives and strings print as name:value followed by a comma; any other
                // non-generic value recurses, with its fields shown inside braces.
                if (item.GetValue(obj).GetType().IsPrimitive || item.GetValue(obj).GetType().Name == typeof(string).Name)
                {
                    stringBuilder.Append(HtmlUtil.Color(item.Name, "#CCCE44FF")).Append(":").Append(item.GetValue(obj).ToString()).Append(",");
                }
                else
                {
                    stringBuilder.Append(HtmlUtil.Color(item.Name, "#00FF21FF")).Append(":{").Append(LogMsg(item.GetValue(obj))).Append("}");
                }
            }
        }
        return stringBuilder.ToString();
    }
}

internal class DebugMsg
{
    public DateTime time;
    public m_hdr hdr;
}
