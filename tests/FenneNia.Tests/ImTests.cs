/*
 * Exercises the IM layer against TestServer. Each test logs in under its own name, then either
 * calls an ImService request or drives a view model, and checks the command id and body of the
 * packet that comes back. ImService requests take an exception callback and a result callback;
 * TestServer.Call and TestServer.Echo supply both and decode the reply into a typed packet. The
 * view-model tests wire MainViewModel or ChatViewModel to the fake views at the end of the class.
 * Where the result arrives asynchronously they poll with TestServer.WaitFor, and they release the
 * view model in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Entity.Club.Team;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.IM.Interfaces;
using FenneNia.IM.Models;
using FenneNia.IM.ViewModels;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using Xunit;

namespace FenneNia.Tests
{
    public class ImTests
    {
        [Fact]
        public void BuddyListIsAskedWithCommand6()
        {
            TestServer.Login("im-list");
            // Echo is given the expected command id 6 and the request to issue; the reply is
            // decoded as GetBuddyListReq.
            TestServer.Echo<GetBuddyListReq>(6, (onEx, onRes) => ImService.GetBuddiesListRequest(onEx, onRes));
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(0, 4)]
        [InlineData(1, 0)]
        public void OwnStatusChoiceIsSentAndAppliedWhenConfirmed(int from, int to)
        {
            var me = TestServer.Login("im-status");
            // The status starts at `from` so each case is a real change; the cases go in both
            // directions (0 to 1 and 1 to 0).
            var player = Helpers.Player(me.Uid, 0);
            player.Status.Id = from;
            var vm = new MainViewModel(player) { View = new FakeMainView() };
            try
            {
                // The chosen StatusList entry is wrapped in ExCommandParameter, as a view would
                // pass it. Single throws if `to` is missing from the list or appears twice, so ids
                // 0, 1 and 4 must each be listed once.
                vm.SelectedStatusChangedCmd.Execute(new ExCommandParameter { Parameter = vm.StatusList.Single(s => s.Id == to) });

                // The player's status changes only after the server's confirmation, so the test
                // polls; in case (0, 4) Status.Id becomes 4 once the reply is handled.
                Assert.True(TestServer.WaitFor(() => player.Status.Id == to));
                Assert.Equal(to, vm.SelectedStatus.Id);
                // After the choice is applied, the view model's IsOpen flag is expected to be
                // false.
                Assert.False(vm.IsOpen);
            }
            finally
            {
                // Release sits in finally so it runs even when an assertion throws.
                vm.Release();
            }
        }

        [Fact]
        public void GoingOnlineAgainLogsInThenResendsTheStatus()
        {
            TestServer.Login("im-offline");
            // Disconnect(true) drops the session. The second Login with the same name must
            // succeed, and a status change sent afterwards must still go out as command 13
            // carrying status 1.
            ClientService.Disconnect(true);

            var login = TestServer.Login("im-offline");
            var status = TestServer.Call<SetStatusReq>((onEx, onRes) => ImService.ChangeStatusRequest(1, onEx, onRes));

            Assert.Equal("im-offline", login.UserName);
            Assert.Equal(13, status.Header.CommandId);
            Assert.Equal(1, status.Body.Status);
        }

        [Fact]
        public void AddFriendFindsTheNameThenAsksForItsUid()
        {
            TestServer.Login("im-add");
            // The view model reads the find reply as FindUserResp and adds its Uid.
            var find = TestServer.Call<FindUserResp>((onEx, onRes) => ImService.FindBuddyRequest("bob", onEx, onRes));
            // Adding 42 shows that the uid passed in is sent as given: if the find reply's Uid
            // were 10, TargetUid must be 52.
            var add = TestServer.Call<AddBuddyReq>((onEx, onRes) => ImService.AddBuddyRequest(find.Body.Uid + 42, onEx, onRes));

            Assert.Equal(8, find.Header.CommandId);
            Assert.Equal("bob", find.Body.UserName);
            Assert.Equal(4, add.Header.CommandId);
            Assert.Equal(find.Body.Uid + 42, add.Body.TargetUid);
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void FriendRequestIsAnsweredWithCommand7(bool approve, int status)
        {
            TestServer.Login("im-handle");
            // approve true is sent as status 1 and false as 0, next to apply id 42.
            var reply = TestServer.Call<HandleAddBuddyReq>((onEx, onRes) => ImService.HandleAddBuddyRequest(42, approve ? 1 : 0, onEx, onRes));

            Assert.Equal(7, reply.Header.CommandId);
            Assert.Equal(42, reply.Body.ApplyId);
            Assert.Equal(status, reply.Body.Status);
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void FriendRequestPushShowsTheBalloonUnlessSentByMe(bool fromMe, bool shown)
        {
            var me = TestServer.Login("im-request");
            var view = new FakeMainView();
            var vm = new MainViewModel(Helpers.Player(me.Uid, 0)) { View = view };
            try
            {
                // From is the logged-in uid when fromMe is true, otherwise 7. The push is built as
                // command 15005 for the logged-in user.
                var push = TestServer.Push(me.Uid, 15005, new NotifyHandleBuddyResp { ApplyId = 42, From = fromMe ? me.Uid : 7, UserName = "bob" });
                // The push is delivered under the "NotifyAddBuddyMsg" token. The assertion follows
                // with no wait, so the balloon has to be added before Send returns.
                Messenger.Default.Send(push, "NotifyAddBuddyMsg");

                // Expected is either the single apply id 42 or an empty array; no other balloon
                // may appear.
                Assert.Equal(shown ? new long[] { 42 } : new long[0], view.Balloons.Select(b => b.ApplyId).ToArray());
            }
            finally
            {
                vm.Release();
            }
        }

        [Fact]
        public void DeleteFriendSendsTheUidAsked()
        {
            TestServer.Login("im-delete");
            // Uid 55 must come back as TargetUid under command 5.
            var reply = TestServer.Call<DeleteBuddyReq>((onEx, onRes) => ImService.DeleteBuddyRequest(55, onEx, onRes));

            Assert.Equal(5, reply.Header.CommandId);
            Assert.Equal(55, reply.Body.TargetUid);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void ChatSendsWithoutDollarAndEchoesOnceAccepted(int mode)
        {
            var me = TestServer.Login("im-chat");
            var view = new FakeChatView();
            // The peer uses the logged-in uid and one of the three BuddyMode values per case; the
            // test expects the same outcome for each mode.
            var vm = new ChatViewModel(Helpers.Player(me.Uid, 0), new BuddyNodeModel { Uid = me.Uid, BuddyMode = mode, Name = "peer" }) { View = view };

            // Nothing typed yet: nothing is sent and nothing fails.
            vm.SendMessageCmd.Execute(null);
            // A null ResDescription means the empty send set no error text.
            Assert.Null(vm.ResDescription);
            // The '$' is stripped before sending, so "g$g" arrives as "gg".
            vm.SendMessage = "g$g";
            vm.SendMessageCmd.Execute(null);

            // The message is added to the view only once the server accepts it, hence the wait.
            // Exactly one message also shows that the earlier empty send added nothing.
            Assert.True(TestServer.WaitFor(() => view.Messages.Count == 1));
            Assert.Equal("gg", view.Messages[0].Content);
            Assert.Equal(me.Uid, view.Messages[0].Uid);
            // The input box is cleared to an empty string after a successful send.
            Assert.Equal(string.Empty, vm.SendMessage);
        }

        [Fact]
        public void ChatCommandsGoByConversationKind()
        {
            TestServer.Login("im-send");
            // The stand-in answers chat (1) with 200 and relays it (see CoreTests); the others echo their body.
            var buddy = TestServer.Call<SendMessageReq>((onEx, onRes) => ImService.SendChatMessageRequest(9, "a", onEx, onRes));
            var club = TestServer.Call<SendClubChannelMsgReq>((onEx, onRes) => ImService.SendClubChannelMessageRequest("b", onEx, onRes));
            var team = TestServer.Call<SendClubTeamChannelMsgReq>((onEx, onRes) => ImService.SendClubTeamChannelMessageRequest(12, "c", onEx, onRes));
            var channel = TestServer.Call<SendChannelMsgReq>((onEx, onRes) => ImService.SendChannelMessageRequest(0, "d", onEx, onRes));

            // The expected ids follow the call order: buddy 1, club 138, team 139, channel 124.
            // The buddy reply's body is not checked, only the other three texts.
            Assert.Equal(new short[] { 1, 138, 139, 124 }, new[] { buddy.Header.CommandId, club.Header.CommandId, team.Header.CommandId, channel.Header.CommandId });
            Assert.Equal(new[] { "b", "c", "d" }, new[] { club.Body.Text, team.Body.Text, channel.Body.Text });
            Assert.Equal(12, team.Body.TeamId);
        }

        [Fact]
        public void ClubAndTeamListsAndMembersUseTheirIds()
        {
            var me = TestServer.Login("im-club");
            // The uid is cast to int for this request, and the echoed Uid is compared with the
            // long uid.
            var club = TestServer.Call<GetClubReq>((onEx, onRes) => ImService.GetClubModelListArgs((int)me.Uid, onEx, onRes));
            var clubMembers = TestServer.Call<GetClubMemberReq>((onEx, onRes) => ImService.GeClubMemberArgs(31, onEx, onRes));
            var teams = TestServer.Call<GetTeamByUserReq>((onEx, onRes) => ImService.GetTeamByUserIdArgs(31, 0, onEx, onRes));
            var teamMembers = TestServer.Call<GetTeamMemberReq>((onEx, onRes) => ImService.GetTeamMember(1, 12, onEx, onRes));

            Assert.Equal(new short[] { 24, 25, 53, 58 }, new[] { club.Header.CommandId, clubMembers.Header.CommandId, teams.Header.CommandId, teamMembers.Header.CommandId });
            Assert.Equal(me.Uid, club.Body.Uid);
            // GetTeamMember takes the game id first and the team id second, so 1 comes back as
            // GameId and 12 as TeamId. Both club-level requests carry club 31.
            Assert.Equal(new long[] { 31, 31, 12, 1 }, new long[] { clubMembers.Body.ClubId, teams.Body.ClubId, teamMembers.Body.TeamId, teamMembers.Body.GameId });
        }

        [Fact]
        public void PublicChannelsAreListedJoinedCountedAndLeft()
        {
            TestServer.Login("im-channel");
            var list = TestServer.Call<GetChannelReq>((onEx, onRes) => ImService.GetChannelList(onEx, onRes));
            var join = TestServer.Call<JoinChannelReq>((onEx, onRes) => ImService.JoinChannel(3, onEx, onRes));
            var count = TestServer.Call<GetChannelNumberReq>((onEx, onRes) => ImService.GetChannelNumber(3, onEx, onRes));
            var quit = TestServer.Call<QuitChannelReq>((onEx, onRes) => ImService.QuitChannel(3, onEx, onRes));

            // The ids are not in call order: list 118, join 119, count 121, quit 120.
            Assert.Equal(new short[] { 118, 119, 121, 120 }, new[] { list.Header.CommandId, join.Header.CommandId, count.Header.CommandId, quit.Header.CommandId });
            Assert.Equal(new[] { 3, 3, 3 }, new[] { join.Body.ChannelId, count.Body.ChannelId, quit.Body.ChannelId });
        }

        [Fact]
        public void InviteToTeamSendsTheFriend()
        {
            TestServer.Login("im-invite");
            var reply = TestServer.Call<InviteJoinTeamReq>((onEx, onRes) => ImService.InviteJoinTeam(55, onEx, onRes));

            // Friend 55 is sent as TargetUid under command 18.
            Assert.Equal(18, reply.Header.CommandId);
            Assert.Equal(55, reply.Body.TargetUid);
        }

        /// <summary>
        /// Every member is a no-op except ShowAddBuddyBalloon, which records each body in Balloons
        /// for the push test.
        /// </summary>
        private class FakeMainView : IMainView
        {
            public readonly List<NotifyHandleBuddyResp> Balloons = new List<NotifyHandleBuddyResp>();

            public void DeleteBuddyConfirm() { }
            public void DeleteBuddyHide() { }
            public void ShowChatView() { }
            public void RecvChatMessage(MessageModel model) { }
            public void DeleteChatView(int chatMode, long uid) { }
            public void ShowAddBuddyView() { }
            public void ShowAddBuddyBalloon(NotifyHandleBuddyResp body) { Balloons.Add(body); }
        }

        private class FakeChatView : IChatView
        {
            public readonly List<MessageModel> Messages = new List<MessageModel>();

            /// <summary>
            /// Adds under a lock on the list, since the test thread reads Count through WaitFor
            /// while a message may be added.
            /// </summary>
            public void AddMsgToView(MessageModel msg) { lock (Messages) Messages.Add(msg); }
            public void Release() { }
        }
    }
}
