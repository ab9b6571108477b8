/*
 * Tests of the TV station client against the in-process server from TestServer. Each test logs in
 * under its own user name, then drives either TvStationService or a TvStationViewModel. It checks
 * either the request the server echoes back or what the view model writes to a fake view. Replies
 * and pushes are handed straight to the view model's non-public handlers through
 * TestServer.Invoke, or sent under the Messenger tokens the view model listens on, because no push
 * routing is attached. Tests run one at a time because they share one socket and
 * Messenger.Default. Each view-model test ends with UnregisterMessage so later sends reach no
 * stale view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.AnchorChannel;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Entity.LOL;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Entity.TvStation;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Infrastructure.Messaging;
using FenneNia.NetCore.Events;
using FenneNia.NetCore.Packet;
using FenneNia.TvStation.Interfaces;
using FenneNia.TvStation.Model;
using FenneNia.TvStation.Service;
using FenneNia.TvStation.ViewModel;
using Newtonsoft.Json;
using Xunit;

namespace FenneNia.Tests
{
    public class TvStationTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// service; the service only builds requests and sends them over the shared socket.
        /// </summary>
        private readonly TvStationService _service = new TvStationService();

        [Fact]
        public void EnterAndLeaveSendTheirCommandsWithTheChannel()
        {
            // Logging in connects the socket if needed and gives ServiceBase the uid; the service
            // calls below need both.
            TestServer.Login("tv-enter");
            // Call<T> decodes each reply with the request's own type, since the server echoes the
            // body it was sent; the dissolve call is read as QuitAnchorChannelReq too.
            var join = TestServer.Call<JoinAnchorChannelReq>((onEx, onRes) => _service.JoinAnchorChannelArgs(77, onEx, onRes));
            var quit = TestServer.Call<QuitAnchorChannelReq>((onEx, onRes) => _service.QuitAnchorChannelArgs(77, onEx, onRes));
            var dissolve = TestServer.Call<QuitAnchorChannelReq>((onEx, onRes) => _service.DissolveAnchorArgs(77, onEx, onRes));
            var stop = TestServer.Call<SetRefereeLiveStatusReq>((onEx, onRes) => _service.SetTvChannelStatusStopArgs(2, onEx, onRes));

            // The command ids are checked in the order the four calls were made.
            Assert.Equal(new short[] { 126, 127, 131, 202 }, new[] { join.Header.CommandId, quit.Header.CommandId, dissolve.Header.CommandId, stop.Header.CommandId });
            Assert.Equal(new[] { 77, 77, 77 }, new[] { join.Body.ChannelId, quit.Body.ChannelId, dissolve.Body.ChannelId });
            Assert.Equal(2, stop.Body.IsLive);
        }

        [Theory]
        [InlineData(EnumTvOpenType.Preview, false, false)] // the requesting player (MainWindowViewModel)
        [InlineData(EnumTvOpenType.Common, true, true)]    // the greeter who took the order (MatchingOrderViewModel)
        [InlineData(EnumTvOpenType.Common, false, false)]
        public void QuitIsChosenByRoleAndItsReplyLeavesTheChannel(EnumTvOpenType role, bool ownChannel, bool stopsLive)
        {
            var me = TestServer.Login("tv-quit");
            // A channel id equal to the user's own uid makes the player the host of the channel;
            // adding 1000 gives a channel the user does not own.
            var player = Helpers.Player(me.Uid, ownChannel ? me.Uid : me.Uid + 1000);
            // The flag starts true so that WaitFor can see the quit reply clear it.
            var vm = new TvStationViewModel(player) { OpenWindowType = role, IsJoinChannelSuccess = true };
            var stopped = false;
            // A fresh listener object lets Unregister remove only this test's registration,
            // leaving those of the view model in place.
            var listener = new object();
            Messenger.Default.Register<bool>(listener, "StopTvLivStatusMsg", b => stopped = true);
            try
            {
                // The quit goes out asynchronously; WaitFor polls every 20 ms for up to 3 s until
                // the reply handler clears the flag.
                vm.QuitChannelTvChannel();
                Assert.True(TestServer.WaitFor(() => !vm.IsJoinChannelSuccess));
                Assert.Equal(stopsLive, stopped);
            }
            finally
            {
                Messenger.Default.Unregister(listener);
                vm.UnregisterMessage();
            }
        }

        [Theory]
        [InlineData(200, true)]
        [InlineData(403, true)]
        [InlineData(500, false)]
        public void JoinReplyCountsOkAnd403AsJoined(int code, bool joined)
        {
            var me = TestServer.Login("tv-join");
            var vm = new TvStationViewModel(Helpers.Player(me.Uid, 77)) { OpenWindowType = EnumTvOpenType.Common };
            // The server answers every request with 200, so the 403 and 500 cases use a hand-built
            // packet for command 126.
            var reply = code == 200
                ? TestServer.Call((onEx, onRes) => _service.JoinAnchorChannelArgs(77, onEx, onRes))
                : Helpers.Reply(126, code, new RpcError { ErrorMsg = "no" });
            // The flag starts opposite to the expected result, so the assertion only passes if the
            // handler set it itself.
            vm.IsJoinChannelSuccess = !joined;

            // The handler is not public; Invoke finds it by name and rethrows the exception that
            // was thrown inside it.
            TestServer.Invoke(vm, "JoinChannelTvChannelAction", reply);

            Assert.Equal(joined, vm.IsJoinChannelSuccess);
            vm.UnregisterMessage();
        }

        [Fact]
        public void ChatSendsTheFilteredTextThenPausesFiveSeconds()
        {
            var me = TestServer.Login("tv-chat");
            var view = new FakeTvView();
            var vm = new TvStationViewModel(Helpers.Player(me.Uid, 77)) { View = view };
            try
            {
                // Nothing typed yet: nothing is sent and nothing fails.
                vm.SendMessageCmd.Execute(null);

                // The space characters and the '$' are expected to be gone from the text shown,
                // leaving "goodgameall".
                vm.MsgContent = "good game$ all";
                vm.SendMessageCmd.Execute(null);
                // The line only reaches the view once the reply comes back, so the test polls for
                // it.
                Assert.True(TestServer.WaitFor(() => view.Messages.Count == 1));
                Assert.Equal("goodgameall", view.Messages[0].Content);
                Assert.Equal(me.Uid, view.Messages[0].Uid);
                Assert.Equal(string.Empty, vm.MsgContent);

                // This second send falls within the pause after the first one; it adds one "5"
                // notice to Times and sends nothing.
                vm.MsgContent = "again";
                vm.SendMessageCmd.Execute(null);
                Assert.Equal("5", Assert.Single(view.Times).Content);
                // Waiting 200 ms gives a send made by mistake time to show up as a second message.
                Thread.Sleep(200);
                Assert.Single(view.Messages);

                // A reply that arrives after new typing echoes the sent text and keeps the new one.
                TestServer.Invoke(vm, "SendMessageRespAction", TestServer.Call((onEx, onRes) => new TvStationService().SendAnchorMsgArgs("x", onEx, onRes)));
                // The view shows the earlier sent text, not the "x" carried by this reply's
                // request, and the newly typed text is kept.
                Assert.Equal("goodgameall", view.Messages[1].Content);
                Assert.Equal("again", vm.MsgContent);
            }
            finally
            {
                vm.UnregisterMessage();
            }
        }

        [Theory]
        [InlineData(0x35, false, true)]
        [InlineData(0x01, false, false)]
        [InlineData(0x35, true, false)]
        public void ReceivedChatShowsOnlyOthersAnchorChannelMessages(int msgType, bool fromMe, bool shown)
        {
            var me = TestServer.Login("tv-recv");
            var view = new FakeTvView();
            var vm = new TvStationViewModel(Helpers.Player(me.Uid, 77)) { View = view };
            try
            {
                // Push gets a real packet from the server under command 15001. The sender is
                // either the user or uid 77.
                var push = TestServer.Push(me.Uid, 15001, new RecvMessage { From = fromMe ? me.Uid : 77, FromName = "host", Text = "hello", MsgType = msgType });
                // No push routing is attached, so the test hands the packet to the view model
                // under the token it listens on.
                Messenger.Default.Send(push, "RecvChatMsg");

                // Each shown line is expected as sender name, text and sender uid; only a 0x35
                // message from someone else shows.
                Assert.Equal(shown ? new[] { "host:hello:77" } : new string[0],
                    view.Messages.Select(m => $"{m.FromName}:{m.Content}:{m.Uid}").ToArray());
            }
            finally
            {
                vm.UnregisterMessage();
            }
        }

        [Fact]
        public void GiftListAndTipSendTheirCommands()
        {
            TestServer.Login("tv-gift");
            // The config call is checked only for its command id; the tip request is decoded back
            // to the gift id, the count and the target that were sent.
            var config = TestServer.Call<RewardGiftConfigResp>((onEx, onRes) => RewardService.GetRewardGiftConfig(onEx, onRes));
            var tip = TestServer.Call<RewardGiftReq>((onEx, onRes) => RewardService.SendRewardGiftReq(7, 3, 77, onEx, onRes));

            Assert.Equal(113, config.Header.CommandId);
            Assert.Equal(135, tip.Header.CommandId);
            Assert.Equal(new long[] { 7, 3, 77 }, new long[] { tip.Body.GiftId, tip.Body.GiftNumber, tip.Body.TargetId });
        }

        [Fact]
        public void GiftConfigReplyFillsTheGiftsAndRaisesTheTipNumbers()
        {
            var me = TestServer.Login("tv-config");
            var vm = new TvStationViewModel(Helpers.Player(me.Uid, 77));
            var changed = new List<string>();
            vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Push is used to obtain a packet for command 113 that carries a chosen config body;
            // the server's plain reply would only echo the empty request.
            var reply = TestServer.Push(me.Uid, 113, new RewardGiftConfigResp
            {
                GiftUrlPrefix = "http://127.0.0.1/gifts",
                GiftSettings = new List<GiftSetting> { new GiftSetting { Id = 7, Name = "Rose", Photo = "rose.png", Gold = "10", Prestige = "1" } },
                GiftNumber = new List<GiftNumber> { new GiftNumber { Number = 1 }, new GiftNumber { Number = 10 } }
            });

            TestServer.Invoke(vm, "GetRewardGiftConfigResp", reply);

            // The photo URL is the prefix joined to the file name with a "/".
            Assert.Equal("http://127.0.0.1/gifts/rose.png", Assert.Single(vm.GiftConfigCollection).Photo);
            Assert.Equal(new[] { 1, 10 }, vm.NumberCollection);
            // The view listens for the NumberCollection property change, so the reply handler must
            // raise it.
            Assert.Contains("NumberCollection", changed);
            vm.UnregisterMessage();
        }

        /// <summary>
        /// A tip goes out only when both gold and prestige are non-empty. The test expects the gift
        /// count to be 0 afterwards, and 1 when either string is empty and nothing is sent.
        /// </summary>
        [Theory]
        [InlineData("10", "1", 0)]
        [InlineData("", "1", 1)]
        [InlineData("10", "", 1)]
        public void OneGiftTipIsSentOnlyWithGoldAndPrestige(string gold, string prestige, int numberAfter)
        {
            var me = TestServer.Login("tv-tip");
            var vm = new TvStationViewModel(Helpers.Player(me.Uid, 77));
            var gift = new GiftConfigViewModel { Id = 7, Gold = gold, Prestige = prestige };

            vm.RewardOneGiftCmd.Execute(gift);

            Assert.Equal(numberAfter, gift.GiftNumber);
            vm.UnregisterMessage();
        }

        /// <summary>
        /// A push of type 1 goes to the gift panel for a viewer and to the host's panel for the
        /// host; types 0 and 2 show nothing.
        /// </summary>
        [Theory]
        [InlineData(1, false, "gift")]
        [InlineData(1, true, "host")]
        [InlineData(0, false, "")]
        [InlineData(2, true, "")]
        public void TipPushShowsInTheGiftPanelOfTheHostAndTheChatOfViewers(int type, bool host, string panel)
        {
            var me = TestServer.Login("tv-tip-push");
            var view = new FakeTvView();
            var vm = new TvStationViewModel(Helpers.Player(me.Uid, host ? me.Uid : 77)) { View = view };
            try
            {
                var push = TestServer.Push(me.Uid, 15054, new RewardMsgReq { OperationName = "fan", GiftName = "Rose", GiftNumber = 3, Type = type });
                Messenger.Default.Send(push, "RewardGiftMsg");

                // A panel that must stay empty is watched for only 200 ms. The comparison makes
                // the test fail both when an expected line never arrives and when a line shows
                // that should not.
                Assert.True(TestServer.WaitFor(() => view.Gifts.Count + view.HostGifts.Count > 0, panel == "" ? 200 : 2000) == (panel != ""));
                // For an empty panel nothing is read from the list chosen here.
                var lines = panel == "host" ? view.HostGifts : view.Gifts;
                if (panel != "")
                    Assert.Equal("fan:打赏  Rose*  3", lines.Select(m => m.FromName + ":" + m.Content).Single());
            }
            finally
            {
                vm.UnregisterMessage();
            }
        }

        /// <summary>
        /// The host gets tabs 1 and 2 and no gift list; a viewer gets tabs 1 and 3 and the gift
        /// list.
        /// </summary>
        [Theory]
        [InlineData(true, new short[] { 1, 2 }, false)]
        [InlineData(false, new short[] { 1, 3 }, true)]
        public void TabsAreChatWithTipRecordsForTheHostAndContributionsWithGiftsForViewers(bool host, short[] tabs, bool giftList)
        {
            var me = TestServer.Login("tv-tabs");
            var vm = new TvStationViewModel(Helpers.Player(me.Uid, host ? me.Uid : 77));

            // InitModule is not public and builds the tabs; the IM tab is expected to show first.
            TestServer.Invoke(vm, "InitModule");

            Assert.Equal(tabs, vm.ModuleList.Select(m => m.Id).ToArray());
            Assert.Equal(giftList, vm.IsDisplayGiftList);
            Assert.True(vm.IsDisplayIm);
            // Choosing the second tab hides IM and shows the tip records for the host or the
            // contributions for a viewer.
            vm.SelectModule = vm.ModuleList[1];
            Assert.Equal(new[] { false, host, !host }, new[] { vm.IsDisplayIm, vm.IsDisplayGift, vm.IsDisplayContribution });
            vm.UnregisterMessage();
        }

        /// <summary>
        /// Records each call from the view model in its own list, so tests can tell chat lines,
        /// viewer gift lines, host gift lines and send-pause notices apart.
        /// </summary>
        private class FakeTvView : ITvBrowserView
        {
            public readonly List<MessageModel> Messages = new List<MessageModel>();
            public readonly List<MessageModel> Gifts = new List<MessageModel>();
            public readonly List<MessageModel> HostGifts = new List<MessageModel>();
            public readonly List<MessageModel> Times = new List<MessageModel>();

            public void AddMsgToView(MessageModel model) { lock (Messages) Messages.Add(model); }
            public void AddGiftToView(MessageModel msg) { lock (Gifts) Gifts.Add(msg); }
            public void AddFlowDocGift(MessageModel msg) { lock (HostGifts) HostGifts.Add(msg); }
            public void AddSendMsgTime(MessageModel msg) { lock (Times) Times.Add(msg); }
        }
    }

    /// <summary>
    /// Shared by the IM, profile and TV station tests.
    /// </summary>
    internal static class Helpers
    {
        public static PlayerModel Player(long uid, long channelId)
        {
            // The uid and channel id are cast to int; tests pass small values.
            var player = new PlayerModel { Uid = (int)uid, UserName = "me", NickName = "me" };
            player.TvInfo.ChannelId = (int)channelId;
            return player;
        }

        /// <summary>
        /// A reply packet with the given code (the stand-in answers every request with 200).
        /// </summary>
        public static byte[] Reply(short commandId, int code, object body)
        {
            // Layout: the int 18 in bytes 0–3, the serialized header from byte 4, and the JSON
            // body from byte 22, the way the client's decoding reads a reply.
            var json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            var packet = new byte[22 + json.Length];
            BitConverter.GetBytes(18).CopyTo(packet, 0);
            new RespHeader { Checkbit = 31, CommandId = commandId, RequestId = 1, Code = code }.Serialize().CopyTo(packet, 4);
            json.CopyTo(packet, 22);
            return packet;
        }

    }
}
