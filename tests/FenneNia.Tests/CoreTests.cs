/*
 * Tests the NetCore layer directly, below any feature service. It covers login and heartbeat
 * replies, a chat message coming back as an unknown-message push, request timeout and close
 * handling, and the byte layout of an error reply. TestServer.Call hands back the whole reply with
 * header and body. Every handler attached to the shared SocketClient.Tcp is detached in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Entity.Main;
using FenneNia.Domain.Service;
using FenneNia.NetCore;
using FenneNia.NetCore.Events;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using Xunit;

namespace FenneNia.Tests
{
    public class CoreTests
    {
        [Fact]
        public void LoginRepliesWithTheNameSentAndAUid()
        {
            // TestServer.Login runs first. The test then logs in again through ClientService with
            // the same name so it can check the raw header code.
            TestServer.Login("core-login");
            var reply = TestServer.Call<LoginResp>((onEx, onRes) => ClientService.Login("core-login", "secret", onEx, onRes));

            Assert.Equal(200, reply.Header.Code);
            Assert.Equal("core-login", reply.Body.UserName);
            Assert.True(reply.Body.Uid > 0);
            // The heartbeat uses the uid from the direct login reply and also has to come back
            // with code 200.
            Assert.Equal(200, TestServer.Call<HeartBeat>((onEx, onRes) => ClientService.HeartBeatKeep(reply.Body.Uid, onEx, onRes)).Header.Code);
        }

        [Fact]
        public void ChatReachesTheTargetAsPush15001()
        {
            var me = TestServer.Login("core-chat");
            var pushes = new List<byte[]>();
            // The list is locked inside the handler because it may be called off the test thread
            // while that thread reads Count.
            EventHandler<MessageReceivedEventArgs> onPush = (s, e) => { lock (pushes) pushes.Add(e.Bytes); };
            SocketClient.Tcp.OnReceivedUnKnowMsgEvent += onPush;
            try
            {
                var reply = TestServer.Call<RpcError>((onEx, onRes) => ImService.SendChatMessageRequest(me.Uid, "hello", onEx, onRes));
                Assert.Equal(200, reply.Header.Code);
                // Polls up to 50 times at 20 ms, about one second, and stops as soon as one push
                // has arrived. If none comes, pushes[0] below throws.
                for (int i = 0; i < 50 && pushes.Count == 0; i++)
                    Thread.Sleep(20);
            }
            finally
            {
                SocketClient.Tcp.OnReceivedUnKnowMsgEvent -= onPush;
            }

            // The chat was sent to the sender's own uid, so the push reaching this client carries
            // command 15001 and From equal to that uid.
            var push = pushes[0];
            var message = new RpcRespone<RecvMessage>();
            message.Deserialize(ref push);
            Assert.Equal(15001, message.Header.CommandId);
            Assert.Equal(me.Uid, message.Body.From);
            Assert.Equal("hello", message.Body.Text);
        }

        [Fact]
        public void UnansweredRequestFailsAfterItsTimeoutAndPendingOnesFailOnClose()
        {
            TestServer.Login("core-timeout");
            // The packet carries another request id, so its reply claims nothing and the request stays unanswered.
            Exception timedOut = null, closed = null;
            SocketCloseEventArgs closeArgs = null;
            var done = new ManualResetEventSlim();
            // A 300 ms timeout. done is set from the exception callback, and the 3000 ms wait
            // leaves ample room for the timeout to fire.
            SocketClient.Tcp.SendRequest(Unanswered(300, e => { timedOut = e; done.Set(); }));
            Assert.True(done.Wait(3000));
            Assert.IsType<TimeoutException>(timedOut);

            EventHandler<SocketCloseEventArgs> onClose = (s, e) => closeArgs = e;
            SocketClient.Tcp.OnSocketCloseEvent += onClose;
            try
            {
                // This request has a 60 s timeout, so it is still pending when Disconnect(true)
                // closes the socket. Its callback must then get an IOException, not a
                // TimeoutException.
                SocketClient.Tcp.SendRequest(Unanswered(60000, e => closed = e));
                ClientService.Disconnect(true);
            }
            finally
            {
                SocketClient.Tcp.OnSocketCloseEvent -= onClose;
            }
            Assert.IsType<IOException>(closed);
            // IsInitiative follows the true passed to Disconnect.
            Assert.True(closeArgs.IsInitiative);
            Assert.False(SocketClient.Tcp.IsConnected);
        }

        [Fact]
        public void ErrorReplyDecodesItsMessageAndReadBufferLeavesTheBuffer()
        {
            var json = Encoding.UTF8.GetBytes("{\"ErrorMsg\":\"gold not enough\"}");
            // The packet is built by hand: the int 18 at offset 0, an 18-byte RespHeader at offset
            // 4, and the JSON body from offset 22.
            var packet = new byte[22 + json.Length];
            BitConverter.GetBytes(18).CopyTo(packet, 0);
            new RespHeader { CommandId = 111, RequestId = 9, Code = 401 }.Serialize().CopyTo(packet, 4);
            json.CopyTo(packet, 22);
            // The clone lets the test show afterwards that ReadBuffer and Deserialize, though
            // given the packet by ref, leave its bytes unchanged.
            var copy = (byte[])packet.Clone();

            var headerBytes = BytesReader.ReadBuffer(ref packet, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            var error = new RpcRespone<RpcError>();
            // The whole packet, length prefix included, is decoded as an RpcError reply; the
            // body's ErrorMsg comes from the JSON.
            error.Deserialize(ref packet);

            Assert.Equal(401, header.Code);
            Assert.Equal("gold not enough", error.Body.ErrorMsg);
            Assert.Equal(copy, packet);
            Assert.Equal(22, BytesReader.ReadBuffer(ref packet, 4).Length);
        }

        private static Request Unanswered(int timeout, Action<Exception> onException)
        {
            // NextRequestSeqId is called twice. The first id is kept in the Request, the second
            // goes into the serialized header.
            int id = SocketClient.Tcp.NextRequestSeqId();
            var bytes = new RpcRequest<HeartBeat>
            {
                Header = new ReqHeader { Checkbit = 31, CommandId = 2, RequestId = SocketClient.Tcp.NextRequestSeqId() },
                Body = new HeartBeat()
            }.Serialize();
            // The result callback does nothing; only onException is expected to run, either from
            // the timeout or from the close.
            return new Request(id, 0, "unanswered", DateEx.UtcNow, true, timeout, bytes, onException, b => { });
        }
    }
}
