/*
 * Holds the account data sent with and returned by the HTTP server list request, plus the auth
 * host and platform code chosen at construction.
 */
using UnityEngine;

public class HttpLoginData
{
    public string authWebSite = "api.game.example";
    public string username;
    public string uid;
    public string password = "";
    public string platform = "0";
    public string ext;
    public string suid;
    public int code;
    public string ticket;
    public string oauth;
    public uint timestamp;
    public uint channel;
    public HistoryData history;
    public ServerData[] server_list;
    public string signStr;
    public string verifyToken;
    public HttpLoginData()
    {
        // Non-stable builds use the debug host with platform 0, and stable builds keep the default
        // host with platform 1. A non-null ContextManager.authWebSite then replaces the host in
        // either case.
        if (ContextManager.versionType != ContextManager.VERSION_STABLE)
        {
            authWebSite = "api-debug.game.example";
            platform = "0";
        }else
        {
            platform = "1";
        }
        if (ContextManager.authWebSite != null)
        {
            authWebSite = ContextManager.authWebSite;
        }
    }

}
