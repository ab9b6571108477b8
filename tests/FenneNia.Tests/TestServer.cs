using System;
using System.Configuration;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using FenneNia.Client.Services;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Main;
using FenneNia.Domain.Service;
using FenneNia.NetCore.Events;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenneNia.Tests
{
    /// <summary>
    /// The stand-in game server, started once in-process, and the client's one socket to it.
    /// </summary>
    public static class TestServer
    {
        public static GameServer.GameServer Server { get; } = StartServer();

        private static GameServer.GameServer StartServer()
        {
            var server = new GameServer.GameServer(int.Parse(ConfigurationManager.AppSettings["port"]), new Uri(ConfigurationManager.AppSettings["updateWeb"]).Port);
            server.Start();
            return server;
        }

        /// <summary>
        /// Connects the client's socket if needed, logs in and initialises the services with the uid.
        /// </summary>
        public static LoginResp Login(string userName)
        {
            if (!SocketClient.Tcp.IsConnected)
            {
                string error = null;
                bool connected = ClientService.Connect("127.0.0.1", (ushort)Server.Port, e => error = e, e => error = e).Result;
                Assert.True(connected, error);
            }
            var login = Call<LoginResp>((onEx, onRes) => ClientService.Login(userName, "secret", onEx, onRes));
            ServiceBase.Init(login.Body.Uid);
            return login.Body;
        }

        /// <summary>
        /// Runs one service call and waits for its reply packet.
        /// </summary>
        public static byte[] Call(Action<Action<Exception>, Action<byte[]>> send, int timeoutMs = 5000)
        {
            var reply = new TaskCompletionSource<byte[]>();
            send(ex => reply.TrySetException(ex), bytes => reply.TrySetResult(bytes));
            if (!reply.Task.Wait(timeoutMs))
                throw new TimeoutException("no reply");
            return reply.Task.Result;
        }

        /// <summary>
        /// Runs one service call to a command the stand-in echoes: the reply must be 200 for that command id;
        /// returns its body decoded as T (the request's own type reads back the values sent).
        /// </summary>
        public static T Echo<T>(short commandId, Action<Action<Exception>, Action<byte[]>> send) where T : IMessage
        {
            var reply = Call<T>(send);
            Assert.Equal(200, reply.Header.Code);
            Assert.Equal(commandId, reply.Header.CommandId);
            return reply.Body;
        }

        /// <summary>
        /// Decodes a whole packet (a reply or a push) as the view models do.
        /// </summary>
        public static RpcRespone<T> Decode<T>(byte[] packet) where T : IMessage
        {
            var respone = new RpcRespone<T>();
            respone.Deserialize(ref packet);
            return respone;
        }

        public static RpcRespone<T> Call<T>(Action<Action<Exception>, Action<byte[]>> send) where T : IMessage
        {
            return Decode<T>(Call(send));
        }

        /// <summary>
        /// Has the stand-in push the body to the user and returns the packet the client receives.
        /// </summary>
        public static byte[] Push(long uid, short commandId, object body)
        {
            byte[] packet = null;
            var got = new ManualResetEventSlim();
            EventHandler<MessageReceivedEventArgs> onPush = (s, e) =>
            {
                if (Decode<RpcError>(e.Bytes).Header.CommandId != commandId) return;
                packet = e.Bytes;
                got.Set();
            };
            SocketClient.Tcp.OnReceivedUnKnowMsgEvent += onPush;
            try
            {
                Assert.True(Server.Push(uid, commandId, body));
                Assert.True(got.Wait(3000), "no push " + commandId);
            }
            finally
            {
                SocketClient.Tcp.OnReceivedUnKnowMsgEvent -= onPush;
            }
            return packet;
        }

        /// <summary>
        /// Starts the push routing as App.OnStartup does, for one test: other tests deliver their pushes
        /// themselves, so the routing is detached again at the end (MessagerService has no detach of its own).
        /// </summary>
        public static IDisposable RoutePushes()
        {
            MessagerService.Start();
            var handler = (EventHandler<MessageReceivedEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<MessageReceivedEventArgs>),
                typeof(MessagerService).GetMethod("OnReceivedMsgEventHandler", BindingFlags.NonPublic | BindingFlags.Static));
            return new Detach(() => SocketClient.Tcp.OnReceivedUnKnowMsgEvent -= handler);
        }

        private class Detach : IDisposable
        {
            private readonly Action _action;
            public Detach(Action action) { _action = action; }
            public void Dispose() { _action(); }
        }

        public static bool WaitFor(Func<bool> condition, int timeoutMs = 3000)
        {
            for (int waited = 0; waited < timeoutMs; waited += 20)
            {
                if (condition()) return true;
                Thread.Sleep(20);
            }
            return condition();
        }

        /// <summary>
        /// Calls a method of the view model or service under test that is not public.
        /// </summary>
        public static object Invoke(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
