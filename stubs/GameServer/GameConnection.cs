/*
 * Part of the plain stand-in for the game's server and sign-in site: one client's connection to the
 * game port. It cuts the stream into frames by the length in their first two bytes, reads each
 * request with its own class (module and method at offsets 4 and 5), and answers it with the reply
 * of the same module and method from pt_conf: the request's fields of the same name copied over,
 * then the scenario's fields on top (of the entry's case for the request, if it has cases); then the
 * scenario's pushes, and a close if it asks for one.
 * A request whose module and method have no reply type, or whose scenario reply is false, gets no
 * answer.
 */
using System;
using System.Net.Sockets;
using Game;
using LitJson;

namespace GameServer
{
    public class GameConnection
    {
        Server server;
        Socket socket;

        public GameConnection(Server server, Socket socket)
        {
            this.server = server;
            this.socket = socket;
        }

        public void Run()
        {
            byte[] buffer = new byte[1024 * 128];
            int count = 0;
            try
            {
                while (true)
                {
                    int read = socket.Receive(buffer, count, buffer.Length - count, SocketFlags.None);
                    if (read <= 0)
                    {
                        break;
                    }
                    count += read;
                    bool open = true;
                    while (open && count >= 2)
                    {
                        int size = BitConverter.ToUInt16(buffer, 0);
                        if (size < 6)
                        {
                            open = false;
                            break;
                        }
                        if (count < size)
                        {
                            break;
                        }
                        byte[] frame = new byte[size];
                        Array.Copy(buffer, frame, size);
                        Array.Copy(buffer, size, buffer, 0, count - size);
                        count -= size;
                        open = Answer(frame);
                    }
                    if (!open)
                    {
                        break;
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception e)
            {
                server.Print("error " + e);
            }
            Close();
            server.Closed(this);
        }

        // Answers one request frame; false when the scenario closes the connection.
        bool Answer(byte[] frame)
        {
            byte module = frame[4];
            byte method = frame[5];
            Type requestType = Protocol.RequestType(module, method);
            if (requestType == null)
            {
                server.Print("recv unknown message (module " + module + ", method " + method + ")");
                return true;
            }
            m_hdr request = Protocol.Read(requestType, frame);
            server.MessageReceived(request);
            string name = requestType.Name;
            Lookup lookup = (string field, out object value) => server.FieldOfRequest(request, field, out value);
            string entry = server.scenario.Case(name, lookup);

            Type replyType = Protocol.ReplyType(module, method);
            JsonData fields = server.scenario.NextReply(entry);
            bool noReply = fields != null && fields.IsBoolean && !(bool)fields;
            if (replyType != null && !noReply)
            {
                m_hdr reply = (m_hdr)Activator.CreateInstance(replyType);
                Protocol.CopyFields(Protocol.Read(requestType, frame), reply);
                if (fields != null)
                {
                    Scenario.Fill(reply, fields, lookup);
                }
                reply.module = module;
                reply.method = method;
                Send(reply);
            }
            JsonData pushes = server.scenario.NextPush(entry);
            if (pushes != null)
            {
                for (int i = 0; i < pushes.Count; i++)
                {
                    foreach (string pushName in pushes[i].Keys)
                    {
                        Type pushType = Protocol.ReplyType(pushName);
                        if (pushType == null)
                        {
                            throw new Exception("pt_conf has no reply named " + pushName);
                        }
                        m_hdr push = (m_hdr)Activator.CreateInstance(pushType);
                        Scenario.Fill(push, pushes[i][pushName], lookup);
                        Send(push);
                    }
                }
            }
            if (server.scenario.Has(entry, "close") && (bool)server.scenario.Entry(entry)["close"])
            {
                server.Print("close");
                return false;
            }
            return true;
        }

        void Send(m_hdr message)
        {
            byte[] frame = Protocol.Write(message);
            socket.Send(frame);
            server.MessageSent(message);
        }

        public void Close()
        {
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            socket.Close();
        }
    }
}
