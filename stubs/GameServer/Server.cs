/*
 * Part of the plain stand-in for the game's server and sign-in site: the two servers together, for
 * Program and for tests in the same process. Start opens the sign-in site (HttpListener on
 * http://host:httpPort/) and the game port (host:tcpPort); a port of 0 takes a free one, and
 * HttpPort / TcpPort tell the real ports. It prints each page asked and each message received and
 * sent, one line each (to Console or the TextWriter given), and keeps the messages in Received and
 * Sent (copies, safe to read from any thread). Stop closes the listeners and the connections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Game;

namespace GameServer
{
    public class ServerMessage
    {
        public string Name;
        public m_hdr Message;
    }

    public class Server
    {
        internal Scenario scenario;
        Settings settings;
        TextWriter log;
        HttpListener http;
        TcpListener tcp;
        Thread httpThread;
        Thread tcpThread;
        List<GameConnection> connections = new List<GameConnection>();
        List<ServerMessage> received = new List<ServerMessage>();
        List<ServerMessage> sent = new List<ServerMessage>();
        List<string> pages = new List<string>();

        // scenario: a path to a scenario file or its JSON text (null: none).
        public Server(Settings settings, string scenario) : this(settings, scenario, null)
        {
        }

        public Server(Settings settings, string scenario, TextWriter log)
        {
            this.settings = settings;
            this.scenario = new Scenario(scenario);
            this.log = log != null ? log : Console.Out;
        }

        public string Host
        {
            get { return settings.host; }
        }

        public int HttpPort { get; private set; }

        public int TcpPort { get; private set; }

        // The messages received, in order.
        public List<ServerMessage> Received
        {
            get
            {
                lock (received)
                {
                    return new List<ServerMessage>(received);
                }
            }
        }

        // The messages sent, in order.
        public List<ServerMessage> Sent
        {
            get
            {
                lock (sent)
                {
                    return new List<ServerMessage>(sent);
                }
            }
        }

        // The pages asked (e.g. "auth.php"), in order.
        public List<string> Pages
        {
            get
            {
                lock (pages)
                {
                    return new List<string>(pages);
                }
            }
        }

        public void Start()
        {
            IPAddress address = IPAddress.Parse(settings.host);
            tcp = new TcpListener(address, settings.tcpPort);
            tcp.Start();
            TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;

            HttpPort = settings.httpPort;
            if (HttpPort == 0)
            {
                TcpListener free = new TcpListener(address, 0);
                free.Start();
                HttpPort = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
            }
            http = new HttpListener();
            http.Prefixes.Add("http://" + Host + ":" + HttpPort + "/");
            http.Start();

            SignInSite site = new SignInSite(this);
            httpThread = new Thread(() => HttpLoop(site));
            httpThread.IsBackground = true;
            httpThread.Start();
            tcpThread = new Thread(AcceptLoop);
            tcpThread.IsBackground = true;
            tcpThread.Start();
            Print("sign-in site on http://" + Host + ":" + HttpPort + "/, game server on " + Host + ":" + TcpPort);
        }

        public void Stop()
        {
            if (tcp != null)
            {
                tcp.Stop();
            }
            if (http != null)
            {
                http.Close();
            }
            List<GameConnection> open;
            lock (connections)
            {
                open = new List<GameConnection>(connections);
            }
            foreach (GameConnection connection in open)
            {
                connection.Close();
            }
            if (httpThread != null)
            {
                httpThread.Join(1000);
                tcpThread.Join(1000);
            }
        }

        void HttpLoop(SignInSite site)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    site.Answer(context);
                }
                catch (Exception e)
                {
                    Print("error " + e);
                }
            }
        }

        void AcceptLoop()
        {
            while (true)
            {
                Socket socket;
                try
                {
                    socket = tcp.AcceptSocket();
                }
                catch (Exception)
                {
                    return;
                }
                GameConnection connection = new GameConnection(this, socket);
                lock (connections)
                {
                    connections.Add(connection);
                }
                Print("connect " + socket.RemoteEndPoint);
                Thread thread = new Thread(connection.Run);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        internal void Closed(GameConnection connection)
        {
            lock (connections)
            {
                connections.Remove(connection);
            }
            Print("disconnect");
        }

        internal void MessageReceived(m_hdr message)
        {
            lock (received)
            {
                received.Add(new ServerMessage { Name = message.GetType().Name, Message = message });
            }
            Print("recv " + MessageText.Of(message));
        }

        internal void MessageSent(m_hdr message)
        {
            lock (sent)
            {
                sent.Add(new ServerMessage { Name = message.GetType().Name, Message = message });
            }
            Print("send " + MessageText.Of(message));
        }

        internal void PageAsked(string page, string url, string answer)
        {
            lock (pages)
            {
                pages.Add(page);
            }
            Print("http " + url + " -> " + answer);
        }

        // The sign-in site's own address, as its server list gives it (app_host).
        public string AppHost
        {
            get { return "http://" + Host + ":" + HttpPort; }
        }

        // The value of the request's field of that name, else of the latest earlier request that has one;
        // "app_host" is the sign-in site's own address.
        internal bool FieldOfRequest(m_hdr request, string name, out object value)
        {
            if (FieldOf(request, name, out value))
            {
                return true;
            }
            if (name == "app_host")
            {
                value = AppHost;
                return true;
            }
            lock (received)
            {
                for (int i = received.Count - 1; i >= 0; i--)
                {
                    if (FieldOf(received[i].Message, name, out value))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        static bool FieldOf(m_hdr message, string name, out object value)
        {
            FieldInfo field = message.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
            value = field != null ? field.GetValue(message) : null;
            return field != null;
        }

        internal void Print(string line)
        {
            lock (log)
            {
                log.WriteLine(line);
                log.Flush();
            }
        }
    }
}
