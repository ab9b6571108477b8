using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using FenneNia.Client.Services;
using FenneNia.Config.Models;
using FenneNia.Config.Utils;
using FenneNia.Client.ViewModels;
using FenneNia.Domain;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Entity.Main;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Entity.Setting;
using FenneNia.Domain.Entity.Sign;
using FenneNia.Domain.Entity.TvGreetings;
using FenneNia.Domain.Entity.TvStation;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Events;
using FenneNia.NetCore.Utils;
using Xunit;

namespace FenneNia.Tests
{
    /// <summary>
    /// The client's jobs (FenneNia.Client) below its WPF types, against the stand-in server.
    /// </summary>
    public class ClientTests
    {
        /// <summary>
        /// Each row leaves one field empty and expects its own message; the check must stop the
        /// login before it starts, since IsLogging has to stay false.
        /// </summary>
        [Theory]
        [InlineData("", "secret", "用户名不能为空！")]
        [InlineData("client-bob", "", "密码不能为空！")]
        public void LoginWithAnEmptyNameOrPasswordShowsItsMessage(string name, string password, string message)
        {
            var vm = new LoginViewModel { UserAccount = name, UserPassword = password.ToSecureString() };

            vm.LoginCmd.Execute(null);

            Assert.Equal(message, vm.ResultDescription);
            Assert.True(vm.IsShowResult);
            Assert.False(vm.IsLogging);
        }

        [Fact]
        public void UpdateCheckAsksUpdateWebWithTheVersionAndReads302()
        {
            var server = TestServer.Server; // updateWeb (the test config) is the stand-in's HTTP address
            var checking = new List<bool>();
            var recipient = new object();
            // Each bool the view model sends under CheckVersionMessage is appended to checking;
            // exactly one true is expected.
            Messenger.Default.Register<bool>(recipient, "CheckVersionMessage", checking.Add);
            try
            {
                // Blocking on Result keeps the registration alive until the reply arrives, and
                // that reply's Code must be 302.
                var reply = new LoginViewModel().GetUpdaterInfo("1.0.0.0").Result;

                Assert.Equal(302, reply.Code);
                Assert.Equal(new[] { true }, checking);
            }
            finally
            {
                // Unregistering in finally keeps the handler from collecting the sends of later
                // tests, even when an assertion fails.
                Messenger.Default.Unregister(recipient);
            }
        }

        [Fact]
        public void RememberedAccountsLoadNewestFirstAndOneCanBeDeleted()
        {
            var util = UserConfigUtil.GetInstance();
            // The password is encrypted with DescUtil.GenerateKey(), and the test decrypts it
            // later with a fresh call, so it relies on that call giving the same key each time.
            util.SaveConfig(new UserConfigModel { UserName = "client-keep", RememberPwd = 1, UserPwd = DescUtil.Encrypt("pw", DescUtil.GenerateKey()) });
            // Because client-drop is saved second and is expected as LastPlayer, the test checks
            // the newest-first order.
            util.SaveConfig(new UserConfigModel { UserName = "client-drop", RememberPwd = 0 });
            try
            {
                var vm = new LoginViewModel();
                Assert.Equal("client-drop", vm.LastPlayer.UserName);
                Assert.Contains(vm.HistoryPlayers, p => p.UserName == "client-keep");

                // Deleting LastPlayer must drop it from HistoryPlayers, make the other stored
                // account LastPlayer and remove it from userconfig.xml on disk.
                vm.DeletePlayerCmd.Execute(vm.LastPlayer);

                Assert.DoesNotContain(vm.HistoryPlayers, p => p.UserName == "client-drop");
                Assert.Equal("client-keep", vm.LastPlayer.UserName);
                Assert.Equal("pw", DescUtil.Decrypt(vm.LastPlayer.UserPwd, DescUtil.GenerateKey()));
                Assert.DoesNotContain(util.LoadAllConfigs("userconfig.xml", typeof(UserConfigModel)), p => p.UserName == "client-drop");
            }
            finally
            {
                // Both accounts are deleted by name even if the test failed, so a rerun does not
                // start with them already saved.
                util.DeletePlayerConfig(new UserConfigModel { UserName = "client-keep" });
                util.DeletePlayerConfig(new UserConfigModel { UserName = "client-drop" });
            }
        }

        [Fact]
        public void TickedAutoLoginIsSavedAndTheNextStartLogsInWithTheStoredAccount()
        {
            var me = TestServer.Login("client-auto");
            var util = UserConfigUtil.GetInstance();
            string loggedIn = null;
            // This raw receive handler skips the first four bytes of each packet before decoding
            // it, and it records the user name only from replies whose command id is 0.
            HPSocketCS.OnReceiveEventHandler onReceive = (sender, bytes) =>
            {
                var reply = TestServer.Decode<LoginResp>(bytes.Skip(4).ToArray());
                if (reply.Header.CommandId == 0) loggedIn = reply.Body.UserName;
                return HPSocketCS.HandleResult.Ok;
            };
            try
            {
                var first = new LoginViewModel { UserAccount = "client-auto", UserPassword = "pw".ToSecureString(), IsRememberPwd = true, IsAutoLogin = true };
                // Calling the private InitPlayerInfo and SaveUserConfig by reflection stores the
                // account with remember and auto-login ticked, with no real login reply needed.
                TestServer.Invoke(first, "InitPlayerInfo", new LoginResp { Uid = me.Uid, UserName = "client-auto" });
                TestServer.Invoke(first, "SaveUserConfig"); // as the login reply does

                // A fresh view model stands for the next start and reads the account just saved as
                // its LastPlayer.
                var next = new LoginViewModel();
                Assert.False(next.IsShowResult); // nothing runs before LoginView has filled the account
                Assert.Equal(1, next.LastPlayer.AutoLogin);
                // LoginView fills the last account, and once the update check lets it through it logs in as a click would.
                next.UserAccount = next.LastPlayer.UserName;
                // The stored password is decrypted with the same generated key it was encrypted
                // with.
                next.UserPassword = DescUtil.Decrypt(next.LastPlayer.UserPwd, DescUtil.GenerateKey()).ToSecureString();
                // The handler is attached before the command runs, so the login reply cannot
                // arrive before anything is listening.
                SocketClient.Tcp.OnReceive += onReceive;
                next.LoginCmd.Execute(null);

                // The reply is handled on the socket's thread, so the test polls for up to three
                // seconds.
                Assert.True(TestServer.WaitFor(() => loggedIn == "client-auto"));
            }
            finally
            {
                // Detaching matters because every later test uses the same SocketClient.Tcp.
                SocketClient.Tcp.OnReceive -= onReceive;
                util.DeletePlayerConfig(new UserConfigModel { UserName = "client-auto" });
            }
        }

        [Fact]
        public void PlayerPanelStatusPickIsSentAndShownByTheImPanel()
        {
            var me = TestServer.Login("client-status");
            // Both view models below share this one PlayerModel, and the change seen through it is
            // what links the profile panel to the IM panel.
            var player = new PlayerModel { Uid = me.Uid };
            var profile = new PlayerProfileViewModel(player);
            var im = new FenneNia.IM.ViewModels.MainViewModel(player);
            try
            {
                // Single throws unless StatusList has exactly one entry with Id 4.
                profile.SelectedStatus = profile.StatusList.Single(s => s.Id == 4);
                // The command takes the pick wrapped in an ExCommandParameter, not the status
                // itself.
                profile.SelectedStatusChangedCmd.Execute(new ExCommandParameter { Parameter = profile.SelectedStatus });

                // The player's status changes only after the server has answered, so the test
                // polls for it.
                Assert.True(TestServer.WaitFor(() => player.Status.Id == 4));
                Assert.Equal(4, im.SelectedStatus.Id);
            }
            finally
            {
                im.Release();
                Messenger.Default.Unregister(profile);
            }
        }

        [Theory]
        [InlineData((short)15052, "PlayerWealthMsg", null)]                       // Messenger only
        [InlineData((short)15006, null, "NotifyMatchSuccessMsg")]                 // MessageManager only
        [InlineData((short)15007, "NotifyRoomCreatedMsg", "NotifyRoomCreatedMsg")] // both
        [InlineData((short)15021, "HsNotifyAllReadiedMsg", "NotifyUsersAllConfirmMsg")] // both, two names
        public void PushReachesItsChannelsByCommandId(short commandId, string messengerName, string managerName)
        {
            var me = TestServer.Login("client-push");
            // Push routing is attached for this test only and detached in finally, because other
            // tests read their pushes themselves.
            var routing = TestServer.RoutePushes();
            var recipient = new object();
            byte[] byMessenger = null, byManager = null;
            // Register needs a token, so a row without a Messenger name listens under "-", where
            // nothing is expected to arrive.
            Messenger.Default.Register<byte[]>(recipient, messengerName ?? "-", b => byMessenger = b);
            if (managerName != null)
                MessageManager.HandleMessage<byte[]>(managerName, b => { if (byManager == null) byManager = b; });
            try
            {
                // Every row pushes a PlayerWealthResp body, since only the command id in the
                // header is checked.
                Assert.True(TestServer.Server.Push(me.Uid, commandId, new PlayerWealthResp { Uid = me.Uid }));
                // The wait ends once every channel named in the row has a packet; a channel with
                // no name in the row is not waited for.
                Assert.True(TestServer.WaitFor(() => (messengerName == null || byMessenger != null) && (managerName == null || byManager != null)));
            }
            finally
            {
                routing.Dispose();
                Messenger.Default.Unregister(recipient);
            }

            // The packet is decoded from whichever channel got it, and its header must carry the
            // pushed command id.
            var packet = messengerName != null ? byMessenger : byManager;
            Assert.Equal(commandId, TestServer.Decode<PlayerWealthResp>(packet).Header.CommandId);
            if (messengerName == null)
                Assert.Null(byMessenger);
        }

        [Fact]
        public void WealthAndLevelPushesUpdateThePlayer()
        {
            var me = TestServer.Login("client-wealth");
            var player = new PlayerModel { Uid = me.Uid };
            var profile = new PlayerProfileViewModel(player);
            var routing = TestServer.RoutePushes();
            try
            {
                // Command 15052 carries the new wealth and 15055 the level data; the wait needs
                // both Wealth 1234 and Level 3.
                TestServer.Server.Push(me.Uid, 15052, new PlayerWealthResp { Uid = me.Uid, NewWealth = 1234 });
                TestServer.Server.Push(me.Uid, 15055, new LevelInfo { Level = 3, Experience = 40, NextLevelExperience = 100 });
                Assert.True(TestServer.WaitFor(() => player.Wealth == 1234 && player.Level == 3));
            }
            finally
            {
                routing.Dispose();
                Messenger.Default.Unregister(profile);
            }

            // These are checked after the wait: the level push must also have set Experience to 40
            // and copied NextLevelExperience, 100, into MaxExperience.
            Assert.Equal(40, player.Experience);
            Assert.Equal(100, player.MaxExperience);
        }

        [Fact]
        public void ExchangeServiceRoundTrips111And112()
        {
            TestServer.Login("client-gold");
            var service = new ChangeGoldService();

            // The reply body is not read here; Echo itself asserts code 200 and command 111.
            TestServer.Echo<GetConvertRatioReq>(111, (onEx, onRes) => service.GetConvertRatioArgs(onEx, onRes));
            // The arguments 100 and 1100 must come back as Diamond and Gold in the echoed request.
            var convert = TestServer.Echo<CovertRatioReq>(112, (onEx, onRes) => service.ConvertRatioArgs(100, 1100, onEx, onRes));

            Assert.Equal(100, convert.Diamond);
            Assert.Equal(1100, convert.Gold);
        }

        [Fact]
        public void SettingServicesSendThePlayersValues()
        {
            var me = TestServer.Login("client-setting");

            // Each call is echoed, so each decoded body holds the values the service put into its
            // request.
            var invite = TestServer.Echo<ChangePlayerInviteReq>(87, (onEx, onRes) => new PlayerSettingService().IsAcceptPlayerInvite(me.Uid, 1, onEx, onRes));
            var reception = TestServer.Echo<ReceptionStatusReq>(97, (onEx, onRes) => new PlayerSettingService().IsAcceptReception(1, onEx, onRes));
            var referee = TestServer.Echo<SetRefereeConfigReq>(43, (onEx, onRes) => new RefereeService().SetRefereeConfigReq("http://127.0.0.1/live", EnumRefereeType.TvReferee, onEx, onRes));

            Assert.Equal(me.Uid, invite.UserId);
            Assert.Equal(1, invite.InviteGame);
            Assert.Equal(1, reception.AcceptReception);
            Assert.Equal("http://127.0.0.1/live", referee.Content);
            Assert.Equal((int)EnumRefereeType.TvReferee, referee.Type);
        }

        [Fact]
        public void ReceptionServiceAsksForAHostAndCancels()
        {
            var me = TestServer.Login("client-reception");
            var service = new TvGreetingService();

            var ask = TestServer.Echo<UserWaitReceptionReq>(200, (onEx, onRes) => service.ReleaseReception(me.Uid, onEx, onRes));
            var cancel = TestServer.Echo<UserCancelReceptionReq>(203, (onEx, onRes) => service.UserCancelRefereeRequest(me.Uid, onEx, onRes));

            Assert.Equal(me.Uid, ask.UserId);
            Assert.Equal(me.Uid, cancel.UserId);
        }

        [Fact]
        public void TvServiceAsksForTheTvAddressWith116()
        {
            TestServer.Login("client-tv");

            TestServer.Echo<ChangeTvAddressReq>(116, (onEx, onRes) => new TvService().ChangeTvAddressRatioArgs(onEx, onRes));
        }

        [Theory]
        [InlineData(7L, 7)]
        [InlineData(null, -1)] // no channel info
        public void RefereeOrderPushMovesTheTvToItsUrl(long? channelId, int shownChannel)
        {
            var me = TestServer.Login("client-referee-order");
            var player = new PlayerModel { Uid = me.Uid };
            var main = new MainWindowViewModel(player);
            var recipient = new object();
            SetTvStationMsg told = null;
            Messenger.Default.Register<SetTvStationMsg>(recipient, "TvSetStatusMsg", m => told = m);
            try
            {
                // TestServer.Push returns the packet as the client received it, with no push
                // routing involved, and the next line hands it to the private handler by
                // reflection.
                var packet = TestServer.Push(me.Uid, (short)CommandType.NotifyRefereeOrderCmdId, new NotifyRefereeOrderEntity
                {
                    Url = "http://localhost/tv/7",
                    ChannelInfo = channelId == null ? null : new Domain.Entity.TvGreetings.ChannelInfo { ChannelId = channelId.Value }
                });
                TestServer.Invoke(main, "NotifyRefereeOrderAction", packet);

                Assert.Equal("http://localhost/tv/7", player.TvInfo.CommonTvUrl);
                // With ChannelInfo null, ChannelId is expected to be -1; with channel 7, it is
                // expected to be 7.
                Assert.Equal(shownChannel, player.TvInfo.ChannelId);
                // If TvSetStatusMsg is never sent, told stays null and this line fails with an
                // exception.
                Assert.True(told.IsChangeTvUrl);
            }
            finally
            {
                Messenger.Default.Unregister(recipient);
                main.Dispose();
            }
        }

        [Theory]
        [InlineData(EnumPlayerType.Referee, "游戏库,赛事,俱乐部,主播,活动,商城")]
        [InlineData(EnumPlayerType.Nomal, "游戏库,赛事,俱乐部,活动,商城")]
        public void TabsFollowThePlayerType(EnumPlayerType type, string tabs)
        {
            var me = TestServer.Login("client-tabs");
            var vm = new MainWindowViewModel(new PlayerModel { Uid = me.Uid, Type = type });
            try
            {
                // The names are joined in list order, so both the set of tabs and their order must
                // match; the Referee row has one more tab than Nomal, the fourth.
                Assert.Equal(tabs, string.Join(",", vm.ItemsList.ConvertAll(i => i.DisplayName)));
            }
            finally
            {
                vm.Dispose();
            }
        }

        [Fact]
        public void SignInSendsSignSuccessAndMarksThePlayerSigned()
        {
            var me = TestServer.Login("client-sign");
            var player = new PlayerModel { Uid = me.Uid };
            // SignViewModel gets no player, yet the test expects the player given to this
            // MainWindowViewModel to end up signed, so this view model is created before signing.
            var main = new MainWindowViewModel(player);
            try
            {
                // The page and week requests are first checked on their own, as echoes of 132 and
                // 133, each with 0 as its argument.
                TestServer.Echo<GetSignPageReq>(132, (onEx, onRes) => new SignService().GetSignPage(0, onEx, onRes));
                TestServer.Echo<UserSignWeekReq>(133, (onEx, onRes) => new SignService().UserSignWeek(0, onEx, onRes));

                var vm = new SignViewModel();
                vm.SignCmd.Execute(null);
                // IsSignIn is set only after the server answers, so it is polled; the result text
                // is checked once it is set.
                Assert.True(TestServer.WaitFor(() => player.IsSignIn));
                Assert.Equal("签到成功！", vm.ResultDescription);
            }
            finally
            {
                main.Dispose();
            }
        }
    }
}
