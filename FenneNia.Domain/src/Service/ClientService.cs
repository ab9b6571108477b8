/*
 * Wraps the shared Tcp client for connecting, login, heartbeat and disconnecting. Connect runs the
 * blocking connection on a worker task and reports failure through the callbacks. Login and
 * HeartBeatKeep each take a fresh sequence id from Tcp, put it in an RpcRequest header around a
 * body, serialize the result and queue it as a Request tagged with one of the name constants.
 * Version is sent in the login body, so an empty string goes out unless it is assigned before
 * Login.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using FenneNia.Domain.Entity.Main;
using FenneNia.NetCore;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.SocketClient;
using FenneNia.NetCore.Utils;

namespace FenneNia.Domain.Service
{
    public static class ClientService
    {
        /// <summary>
        /// Sent in each login body; stays empty until assigned.
        /// </summary>
        public static string Version = string.Empty;

        /// <summary>
        /// These names tag the Request objects passed to Tcp.SendRequest.
        /// </summary>
        public const string StrLogin = "Login";
        public const string StrHeartBeat = "HeartBeat";
        public const string StrUpdater = "Updater";


        public static async Task<bool> Connect(string address, ushort port, Action<string> onExcption, Action<string> onResult)
        {
            // An already started connection returns true at once without reconnecting, even when a
            // different address or port is passed.
            if (Tcp.IsStarted)
                return true;
            // Task.Run keeps the blocking connect off the calling thread, so onResult and
            // onExcption are invoked on that worker thread rather than on the caller's.
            var result = await Task.Run(() =>
            {
                try
                {
                    if (Tcp.Connetion(address, port, false))
                        return true;

                    // A false return from Tcp.Connetion reports a network or firewall hint through
                    // onResult. A thrown exception goes to onExcption with its message instead.
                    // Both paths end with false.
                    onResult("请检测您的网络或防火墙设置！");
                    return false;
                }
                catch (Exception ex)
                {
                    onExcption(ex.Message);
                }
                return false;
            });
            return result;
        }

        /// <summary>
        /// 登录MainHub
        /// </summary>
        public static void Login(string name, string pwd, Action<Exception> onExcption, Action<byte[]> onResult)
        {
            // The same sequence id is placed both in the RpcRequest header and in the Request
            // wrapper.
            var requestSeqId = Tcp.NextRequestSeqId();
            // Login uses CommandId 0 and sets no Uid or Checkbit. The password travels as a
            // lowercase hex MD5 digest, and the IP is the host's first IPv4 address or an empty
            // string.
            var loginReq = new RpcRequest<LoginReq>
            {
                Header = new ReqHeader
                {
                    RequestId = requestSeqId,
                    CommandId = 0,
                },
                Body = new LoginReq
                {
                    UserName = name,
                    UserPwd = MD5Encode(pwd),
                    Ip = GetLocalIPAddress(),
                    Version = Version
                },
            };
            var bytes = loginReq.Serialize();
            // The Request carries the sequence id, the connection id as a long, the name tag, the
            // current UTC time, a true flag, 10000, the serialized bytes and both callbacks; the
            // heartbeat uses the same shape.
            Tcp.SendRequest(new Request(requestSeqId, Tcp.ConnectionId.ToInt64(), StrLogin, DateEx.UtcNow, true, 10000, bytes, onExcption, onResult));
        }

        /// <summary>
        /// 发送心跳请求
        /// </summary>
        public static void HeartBeatKeep(long uid, Action<Exception> onExcption, Action<byte[]> onResult)
        {
            var requestSeqId = Tcp.NextRequestSeqId();
            // Unlike the login header, the heartbeat header carries the user id and a Checkbit of
            // 31, with CommandId 2 and an empty HeartBeat body.
            var heartBeat = new RpcRequest<HeartBeat>()
            {
                Header = new ReqHeader()
                {
                    Checkbit = 31,
                    Uid = uid,
                    RequestId = requestSeqId,
                    CommandId = 2,
                },
                Body = new HeartBeat(),
            };
            var bytes = heartBeat.Serialize();
            Tcp.SendRequest(new Request(requestSeqId, Tcp.ConnectionId.ToInt64(), StrHeartBeat, DateEx.UtcNow, true, 10000, bytes, onExcption, onResult));
        }

        /// <summary>
        /// 客户端断开连接
        /// </summary>
        public static void Disconnect(bool isInitiative)
        {
            // The flag is assigned before Stop, so it is already in place while the connection is
            // being stopped.
            Tcp.IsInitiative = isInitiative;
            Tcp.Stop();
        }

        /// <summary>
        /// 组装本地地址
        /// </summary>
        /// <returns></returns>
        private static string GetLocalIPAddress()
        {
            // Any DNS failure is caught and discarded, and then yields an empty string, just like
            // a host that has no IPv4 address.
            try
            {
                var host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (var t in host.AddressList)
                {
                    // IPv6 entries are skipped; the first InterNetwork address in the list order
                    // is returned.
                    if (t.AddressFamily == AddressFamily.InterNetwork)
                        return t.ToString();
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// MD5编码
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static string MD5Encode(string text)
        {
            string result;
            using (var md5 = MD5.Create())
            {
                // The bytes come from Encoding.Default, so text outside ASCII is hashed according
                // to that encoding.
                var hash = md5.ComputeHash(Encoding.Default.GetBytes(text));
                var sb = new StringBuilder();
                foreach (var b in hash)
                {
                    // "x2" writes each of the 16 digest bytes as two lowercase hex digits, giving
                    // a 32-character string.
                    sb.Append(b.ToString("x2"));
                }
                result = sb.ToString();
            }
            return result;
        }
    }
}
