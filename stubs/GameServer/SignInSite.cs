/*
 * Part of the plain stand-in for the game's server and sign-in site: the sign-in site's pages that
 * the client asks for (src/HttpServerListRequest.cs). auth.php and super_auth.php answer the JSON that
 * ParseServerListJson reads, with every key it looks for: the account echoed from the query and one
 * server whose address is this stand-in's game port; update_history.php answers a small ok. A
 * scenario entry named after the page replaces the answer's fields of the same name (for example
 * "code": 3 for a failed sign-in; its "server_list" gives each server as the fields that differ from
 * the site's own server); for any other page (such as the game host's api/safe/set) a
 * scenario entry is the whole answer, and an entry that is a string is answered as that text (a file
 * such as an uploaded voice message). "$app_host" at the start of a string in an answer stands for
 * the site's own address. Other paths answer 404.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using LitJson;

namespace GameServer
{
    public class SignInSite
    {
        Server server;

        public SignInSite(Server server)
        {
            this.server = server;
        }

        public void Answer(HttpListenerContext context)
        {
            string page = context.Request.Url.AbsolutePath.TrimStart('/');
            NameValueCollection query = context.Request.QueryString;
            JsonData answer = null;
            if (page == "auth.php" || page == "super_auth.php")
            {
                answer = ServerList(query);
            }
            else if (page == "update_history.php")
            {
                answer = new JsonData();
                answer["code"] = 0;
                answer["msg"] = "ok";
            }
            JsonData entry = server.scenario.Entry(page);
            if (entry != null && entry.IsString)
            {
                Send(context, page, (string)entry, "application/octet-stream");
                return;
            }
            if (entry != null)
            {
                if (answer == null)
                {
                    answer = new JsonData();
                    answer.SetJsonType(JsonType.Object);
                }
                foreach (string key in entry.Keys)
                {
                    bool own = entry[key] != null && entry[key].IsString && ((string)entry[key]).StartsWith("$app_host");
                    answer[key] = own ? new JsonData(server.AppHost + ((string)entry[key]).Substring("$app_host".Length))
                        : key == "server_list" && answer.ContainsKey(key) ? Servers(answer[key][0], entry[key]) : entry[key];
                }
            }
            Send(context, page, answer != null ? answer.ToJson() : null, "application/json; charset=utf-8");
        }

        // Answers the text (null: 404) and notes the page.
        void Send(HttpListenerContext context, string page, string text, string type)
        {
            server.PageAsked(page, context.Request.RawUrl, text != null ? text : "404");
            byte[] body = Encoding.UTF8.GetBytes(text != null ? text : "");
            context.Response.StatusCode = text != null ? 200 : 404;
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        // The servers that a scenario lists for a page: each is this site's own server with the fields it names
        // replaced (another id and name, or a port where no server listens).
        static JsonData Servers(JsonData own, JsonData listed)
        {
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            for (int i = 0; i < listed.Count; i++)
            {
                JsonData one = JsonMapper.ToObject(own.ToJson());
                foreach (string key in listed[i].Keys)
                {
                    one[key] = listed[i][key];
                }
                list.Add(one);
            }
            return list;
        }

        JsonData ServerList(NameValueCollection query)
        {
            string name = query["name"] != null ? query["name"] : "";
            string uid = query["uid"] != null ? query["uid"] : "";
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

            JsonData answer = new JsonData();
            answer["code"] = 0;
            answer["uid"] = uid;
            answer["name"] = name;
            answer["suid"] = uid;
            answer["timestamp"] = now;
            answer["channel"] = 0;
            answer["ticket"] = "ticket-" + uid;
            JsonData oauth = new JsonData();
            oauth["uid"] = uid;
            answer["oauth"] = oauth;
            JsonData history = new JsonData();
            history["server"] = 1;
            history["time"] = now;
            answer["history"] = history;

            JsonData entry = new JsonData();
            entry["server"] = 1;
            entry["name"] = "Stand-in server";
            entry["ip"] = server.Host;
            entry["port"] = server.TcpPort;
            entry["bgp_ip"] = server.Host;
            entry["bgp_port"] = server.TcpPort;
            entry["flag"] = 0;
            entry["marks"] = 0;
            entry["app_host"] = server.AppHost;
            entry["tips"] = "";
            JsonData list = new JsonData();
            list.Add(entry);
            answer["server_list"] = list;
            return answer;
        }
    }
}
