/*
 * Stand-in for the game server and its update-check address, for runs and tests on this machine.
 * It is not the real server: it listens on 127.0.0.1, decodes the client's packets with
 * FenneNia.NetCore and answers Login (0) with a LoginResp (a uid per user name), HeartBeat (2) and
 * Chat (1) with 200 (relaying the text to the target user as push 15001), and every other request
 * with 200 and the request's own body echoed back. An HTTP listener answers the update check with
 * {"Code":302} (no update). Push lets a test send a server push to a logged-in user.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Entity.Main;
using FenneNia.NetCore.Packet;
using Newtonsoft.Json;

namespace FenneNia.GameServer
{
    public class GameServer
    {
        private readonly TcpListener _listener;
        private readonly HttpListener _http = new HttpListener();
        private readonly ConcurrentDictionary<string, int> _uids = new ConcurrentDictionary<string, int>();
        private readonly ConcurrentDictionary<long, Connection> _online = new ConcurrentDictionary<long, Connection>();
        private readonly List<Connection> _connections = new List<Connection>();
        private int _lastUid = 10000;
        private long _lastMsgId;

        public GameServer(int port, int httpPort)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            HttpPort = httpPort == 0 ? FreePort() : httpPort;
            _http.Prefixes.Add($"http://127.0.0.1:{HttpPort}/");
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public int HttpPort { get; }

        /// <summary>
        /// The client's updateWeb setting for this server.
        /// </summary>
        public string UpdateUrl => $"http://127.0.0.1:{HttpPort}/";

        public void Start()
        {
            _listener.Start();
            _http.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            new Thread(HttpLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
            _http.Close();
            lock (_connections)
                _connections.ForEach(c => c.Socket.Close());
        }

        /// <summary>
        /// Sends a push (code 200, request id 0) to a logged-in user.
        /// </summary>
        public bool Push(long uid, short commandId, object body)
        {
            if (!_online.TryGetValue(uid, out var connection))
                return false;
            connection.Send(Packet(new RespHeader { Checkbit = (byte)ReqStatus.PacketCheckByte, CommandId = commandId, Uid = uid, Code = 200 }, Json(body)));
            return true;
        }

        public static void Main(string[] args)
        {
            var settings = System.Configuration.ConfigurationManager.AppSettings;
            var server = new GameServer(int.Parse(settings["port"] ?? "7900"), int.Parse(settings["httpPort"] ?? "7901"));
            server.Start();
            Console.WriteLine($"Game server stand-in on 127.0.0.1:{server.Port}, update check on {server.UpdateUrl}. Enter ends it.");
            Console.ReadLine();
            server.Stop();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    var connection = new Connection(_listener.AcceptSocket());
                    lock (_connections)
                        _connections.Add(connection);
                    new Thread(() => Serve(connection)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(Connection connection)
        {
            try
            {
                var stream = new NetworkStream(connection.Socket);
                var reader = new BinaryReader(stream);
                while (true)
                {
                    int length = (int)reader.ReadUInt32();
                    Handle(connection, reader.ReadBytes(length));
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                if (connection.Uid != 0)
                    _online.TryRemove(connection.Uid, out _);
                connection.Socket.Close();
            }
        }

        private void Handle(Connection connection, byte[] packet)
        {
            var headerBytes = new byte[Header.Length];
            Array.Copy(packet, 4, headerBytes, 0, Header.Length);
            var request = new ReqHeader();
            request.Deserialize(ref headerBytes);
            int bodyStart = 4 + Header.Length;
            var body = new byte[packet.Length - bodyStart];
            Array.Copy(packet, bodyStart, body, 0, body.Length);

            var reply = new RespHeader
            {
                Checkbit = request.Checkbit,
                CommandId = request.CommandId,
                RequestId = request.RequestId,
                Uid = request.Uid,
                Code = 200
            };
            switch (request.CommandId)
            {
                case 0:
                    var login = Read<LoginReq>(body);
                    int uid = _uids.GetOrAdd(login.UserName ?? string.Empty, _ => Interlocked.Increment(ref _lastUid));
                    connection.Uid = uid;
                    _online[uid] = connection;
                    reply.Uid = uid;
                    body = Json(new LoginResp { Uid = uid, UserName = login.UserName });
                    break;
                case 1:
                    var chat = Read<SendMessageReq>(body);
                    Push(chat.ToUid, 15001, new RecvMessage
                    {
                        MsgId = Interlocked.Increment(ref _lastMsgId),
                        From = connection.Uid,
                        FromName = _uids.FirstOrDefault(u => u.Value == connection.Uid).Key,
                        To = chat.ToUid,
                        Text = chat.Text,
                        MsgType = 1,
                        CreateTime = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds
                    });
                    body = new byte[0];
                    break;
                case 2:
                    body = new byte[0];
                    break;
            }
            connection.Send(Packet(reply, body));
        }

        private void HttpLoop()
        {
            try
            {
                while (true)
                {
                    var context = _http.GetContext();
                    var bytes = Encoding.UTF8.GetBytes("{\"Code\":302}");
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }
            catch (HttpListenerException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private static T Read<T>(byte[] body) where T : new()
        {
            return body.Length == 0 ? new T() : JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(body)) ?? new T();
        }

        private static byte[] Json(object body)
        {
            return body == null ? new byte[0] : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
        }

        private static byte[] Packet(Header header, byte[] body)
        {
            var packet = new byte[4 + Header.Length + body.Length];
            BitConverter.GetBytes(Header.Length).CopyTo(packet, 0);
            header.Serialize().CopyTo(packet, 4);
            body.CopyTo(packet, 4 + Header.Length);
            return packet;
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private class Connection
        {
            public Connection(Socket socket)
            {
                Socket = socket;
            }

            public Socket Socket { get; }

            public long Uid { get; set; }

            public void Send(byte[] packet)
            {
                var frame = new byte[4 + packet.Length];
                BitConverter.GetBytes((uint)packet.Length).CopyTo(frame, 0);
                packet.CopyTo(frame, 4);
                lock (Socket)
                    Socket.Send(frame);
            }
        }
    }
}
