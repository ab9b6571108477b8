/*
 * Drives this module's services through GameService and NetCore against the test server. Asserts
 * check the command numbers and the body fields, including a GameId of 2 that several services
 * fill in without being given it. View-model tests call private handlers through TestServer.Invoke
 * and feed them packets made either by echoing a reply-typed body or by a server push. Other
 * pushes are routed through TestServer.RoutePushes to the handlers the view models registered.
 * View models built with a player, and the options view models, are released in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Hearthstone;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Entity.LOL;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Entity.Main;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Models;
using FenneNia.Domain.Models.Hearthstone;
using FenneNia.Domain.Service;
using FenneNia.Hearthstone;
using FenneNia.Hearthstone.Common;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.Models;
using FenneNia.Hearthstone.Services;
using FenneNia.Hearthstone.ViewModels;
using FenneNia.Hearthstone.ViewModels.Match;
using FenneNia.Infrastructure.Messaging;
using FenneNia.NetCore.Events;
using FenneNia.NetCore.Utils;
using MatchSuccessResp = FenneNia.Domain.Entity.Hearthstone.MatchSuccessResp;
using Xunit;

namespace FenneNia.Tests
{
    /// <summary>
    /// Hearthstone (FenneNia.Hearthstone): each job through its service, GameService and NetCore against the stand-in, which
    /// echoes every request body; pushes come from the stand-in through the client's MessagerService to the
    /// view models' handlers. Only paths below WPF run here.
    /// </summary>
    public class HearthstoneTests
    {
        /// <summary>
        /// One match id used by every match, result, chat and reward request, so echoed MatchId
        /// fields can be compared against it.
        /// </summary>
        private const string MatchId = "hs-match-1";

        private static LoginResp Me()
        {
            return TestServer.Login("hs-player");
        }

        private static PlayerModel Player(LoginResp me)
        {
            // The login uid is cast from long to int for PlayerModel.Uid, and the game type is set
            // to Direct.
            return new PlayerModel { Uid = (int)me.Uid, UserName = me.UserName, GameType = EnumGameType.Direct };
        }

        // ---- account binding ----

        [Fact]
        public void AccountLoadBindAndUnbindSendCommands10_9_93()
        {
            Me();
            var service = new RelaAccountService();

            // Commands are given here as plain numbers, not as C2SCode. The load, bind and unbind
            // bodies all carry GameId 2 without the caller passing it.
            var load = TestServer.Echo<GetGameBindInfoReq>(10, (onEx, onRes) => service.GetBindAccountReq(onEx, onRes));
            Assert.Equal(2, load.GameId);

            // The bind sends the nickname with RegionId 0.
            var bind = TestServer.Echo<BindGameAccountInfoArgsReq>(9, (onEx, onRes) => service.BindingAccountReq("Mage#9854", onEx, onRes));
            Assert.Equal(2, bind.GameId);
            Assert.Equal(0, bind.RegionId);
            Assert.Equal("Mage#9854", bind.NickName);

            // Unbinding is by account id, 77 here, not by nickname.
            var unbind = TestServer.Echo<UnBindGameAccountReq>(93, (onEx, onRes) => service.UnbounAccountReq(77, onEx, onRes));
            Assert.Equal(2, unbind.GameId);
            Assert.Equal(77, unbind.AccountId);
        }

        [Theory]
        [InlineData(false, null, "绑定")]
        [InlineData(true, "Mage#9854", "解绑")]
        public void LoadedAccountDecidesTheBoundCheck(bool bound, string expectedAccount, string expectedButton)
        {
            Me();
            var vm = new RelaAccountViewModel();
            // Left empty for the unbound case; the bound case adds one GameBindInfo.
            var resp = new GetGameBindInfoResp();
            if (bound)
                resp.GameBindInfos.Add(new GameBindInfo { Id = 5, GameNickName = "Mage#9854" });
            // The reply the view model decodes, built by the stand-in echoing a body of the reply type.
            var packet = TestServer.Call((onEx, onRes) => ServiceBase.SendRequest(
                new CommandModel { Id = (short)EnumCommandId.AskGetBindInfo, Name = "Get My Areas List" }, resp, onEx, onRes));

            // The private handler decodes the packet just as it would decode a live reply.
            TestServer.Invoke(vm, "GetBindAccountResp", packet);

            Assert.Equal(expectedAccount, vm.BattleAccount);
            Assert.Equal(expectedButton, vm.BindingBtnText);
            // Unbound: BattleAccount stays null, the button shows "绑定" and text entry is on.
            // Bound: the nickname is shown, the button shows "解绑" and entry is off.
            Assert.Equal(!bound, vm.IsTextEnable);
        }

        // ---- points matches ----

        [Fact]
        public void MatchListAsksCommand22ForHearthstone()
        {
            Me();
            // Version 0 passes through, and GameId is set from EnumGameType.Hearthstone rather
            // than from an argument.
            var req = TestServer.Echo<GetMatchModelListArgsReq>(22, (onEx, onRes) => new GameEnterService().GetMatchModelList(0, onEx, onRes));
            Assert.Equal((int)EnumGameType.Hearthstone, req.GameId);
            Assert.Equal(0, req.Version);
        }

        [Theory]
        [InlineData(100, 300, 400)]
        [InlineData(400, 300, 500)]
        public void FreeGoldUpdateIsCappedAtMaxEarnGold(long freeGold, long added, long expected)
        {
            // Traces: 100 + 300 = 400 stays under MaxEarnGold 500. 400 + 300 = 700 is capped to
            // 500.
            var vm = new GameEnterViewModel(Player(Me()));
            try
            {
                var paid = new MatchTypeViewModel();
                paid.TypeData.BetGold = 1000;
                // The paid entry's FreeGold of 7 must survive the message, so the update leaves
                // this entry alone while it changes the free one.
                paid.TypeData.FreeGold = 7;
                var free = new MatchTypeViewModel();
                free.TypeData.FreeGold = freeGold;
                free.TypeData.MaxEarnGold = 500;
                vm.MatchTypeList.Add(paid);
                vm.MatchTypeList.Add(free);

                // The long amount is sent with the "UpdateHsFreeGold" token, which the
                // GameEnterViewModel instance picks up.
                Messenger.Default.Send(added, "UpdateHsFreeGold");

                Assert.Equal(expected, free.TypeData.FreeGold);
                Assert.Equal(7, paid.TypeData.FreeGold);
            }
            finally
            {
                vm.Release();
            }
        }

        [Fact]
        public void MatchFlowStartCancelReadySendCommands14_15_16()
        {
            Me();
            var service = new MatchFlowService();

            var start = TestServer.Echo<StartMatchArgsReq>(14, (onEx, onRes) => service.StartMatchReq(3, onEx, onRes));
            Assert.Equal(2, start.GameId);
            // StartMatchReq(3) sends 3 as BetGold next to GameId 2.
            Assert.Equal(3, start.BetGold);

            // Cancel echoes a StartMatchArgsReq too, with only GameId checked.
            var cancel = TestServer.Echo<StartMatchArgsReq>(15, (onEx, onRes) => service.CancelMatchReq(onEx, onRes));
            Assert.Equal(2, cancel.GameId);

            var ready = TestServer.Echo<ConfirmReadyArgsReq>(16, (onEx, onRes) => service.ConfirmReadyReq(MatchId, onEx, onRes));
            Assert.Equal(MatchId, ready.MatchId);
            // Confirming ready sends the match id with the InMatChing status value.
            Assert.Equal((int)UserAppStatus.InMatChing, ready.Status);
        }

        [Fact]
        public void PunishmentWaitFinishesAndClosesWhenTheCountdownEnds()
        {
            // Starting from 2 seconds, two ticks bring RemainingSecond to 0.
            var vm = new PunishmentViewModel(new PunishmentModel { GiveUpCount = 3, RemainingSecond = 2 });
            int closed = 0;
            vm.RequestClose += (s, e) => closed++;

            // The tick handler is called directly with a null sender, so no real timer runs. After
            // this first tick 1 second is left and IsFinished is still false.
            TestServer.Invoke(vm, "FrozenTimerOnTick", null, EventArgs.Empty);
            Assert.False(vm.IsFinished);
            TestServer.Invoke(vm, "FrozenTimerOnTick", null, EventArgs.Empty);

            Assert.True(vm.IsFinished);
            // RequestClose must fire exactly once, on the tick that reaches 0.
            Assert.Equal(1, closed);
            Assert.Equal(0, vm.PunishmentInfo.RemainingSecond);
        }

        [Fact]
        public void MatchFoundPush15033SeatsBothPlayers()
        {
            var me = Me();
            var match = new MatchModel();
            var vm = new MatchFlowViewModel(Player(me), match);
            try
            {
                // Pushes reach the view models' handlers only inside this using block.
                using (TestServer.RoutePushes())
                {
                    // The logged-in player is put on the blue side and uid 99 on the red side.
                    TestServer.Server.Push(me.Uid, 15033, new MatchSuccessResp
                    {
                        MatchId = MatchId,
                        BlueSideUser = new UserBasicInfo { UserId = me.Uid, UserName = "hs-player", GameNickName = "Mage#1234" },
                        RedSideUser = new UserBasicInfo { UserId = 99, UserName = "other", GameNickName = "Rogue#5678" }
                    });
                    // WaitFor polls until the handler has run, since the push arrives
                    // asynchronously.
                    Assert.True(TestServer.WaitFor(() => vm.IsCompleted));
                }

                // The handler writes into the MatchModel passed to the constructor: the match id
                // and the red player's uid land there.
                Assert.Equal(MatchId, match.MatchId);
                Assert.Equal(me.Uid, vm.BluePlayer.Uid);
                // BindingName is taken from GameNickName, while PlayerName is taken from UserName.
                Assert.Equal("Mage#1234", vm.BluePlayer.BindingName);
                Assert.Equal("other", vm.RedPlayer.PlayerName);
                Assert.Equal(99, match.RedPlayer.Uid);
            }
            finally
            {
                vm.Release();
            }
        }

        // ---- matched game ----

        [Theory]
        [InlineData(1)]
        [InlineData(0)]
        [InlineData(2)]
        public void ReportResultSendsCommand69(int result)
        {
            Me();
            // The result value, 1, 0 or 2, is sent unchanged as GameResult.
            var req = TestServer.Echo<GameResultReq>(69, (onEx, onRes) => new GamePlayingService().PostGameResultReq(MatchId, result, onEx, onRes));
            Assert.Equal(2, req.GameId);
            Assert.Equal(MatchId, req.MatchId);
            Assert.Equal(result, req.GameResult);
        }

        [Theory]
        [InlineData("2:1", true, false, 1, "2", "1", "胜利")]
        [InlineData("1:1", true, true, 0, "1", "1", "平局")]
        [InlineData("1:0", false, false, 0, "1", "0", "比赛进行中")]
        [InlineData("", false, false, 0, null, null, "比赛进行中")]
        public void ResultPush15034GivesScoreAndStatus(string score, bool over, bool tied, int winnerIsMe,
            string blue, string red, string status)
        {
            var me = Me();
            var vm = new DirectPlayingViewModel(Player(me));
            try
            {
                // The push to the player's own uid is decoded here to get the body as the client
                // receives it, and is then passed straight to the private methods.
                var body = TestServer.Decode<GameResultResp>(TestServer.Push(me.Uid, 15034, new GameResultResp
                {
                    IsValid = true, GameScore = score, IsGameOver = over, IsTied = tied,
                    Winner = winnerIsMe == 1 ? me.Uid : 99, Loser = winnerIsMe == 1 ? 99 : me.Uid
                })).Body;

                // "2:1" splits at the colon into "2" and "1". An empty score gives an array of two
                // nulls.
                var parts = (string[])TestServer.Invoke(vm, "GetGameScore", body);
                Assert.Equal(blue, parts[0]);
                Assert.Equal(red, parts[1]);
                // "2:1", over, won by the player: the win text. "1:1", over and tied: the draw
                // text. Any result not over, whatever its score, gives the in-progress text.
                Assert.Equal(status, TestServer.Invoke(vm, "GetStatusDescrption", body));
            }
            finally
            {
                vm.Release();
            }
        }

        [Fact]
        public void GiveUpAndCancelSendCommands17_115()
        {
            Me();
            var service = new GamePlayingService();

            // Giving up sends 17 with a ReportGameOverArgsReq carrying only the match id.
            var giveUp = TestServer.Echo<ReportGameOverArgsReq>(17, (onEx, onRes) => service.StopGameReq(MatchId, onEx, onRes));
            Assert.Equal(MatchId, giveUp.MatchId);

            // Cancel sends 115 with the match id and status 1.
            var cancel = TestServer.Echo<CancelGameReq>(115, (onEx, onRes) => service.CancelGameReq(MatchId, 1, onEx, onRes));
            Assert.Equal(MatchId, cancel.MatchId);
            Assert.Equal(1, cancel.Status);
        }

        [Fact]
        public void ChatSendsCommand49()
        {
            Me();
            // SendMessageReq(MatchId, 3, "gg") sends 3 as Side and "gg" as Text; GameId comes from
            // the enum.
            var req = TestServer.Echo<RefereeMessageReq>(49, (onEx, onRes) => new GamePlayingService().SendMessageReq(MatchId, 3, "gg", onEx, onRes));
            Assert.Equal((int)EnumGameType.Hearthstone, req.GameId);
            Assert.Equal(MatchId, req.MatchId);
            Assert.Equal(3, req.Side);
            Assert.Equal("gg", req.Text);
        }

        // ---- direct-play room ----

        [Fact]
        public void CreateAndJoinRoomSendCommands100_101()
        {
            Me();
            var service = new EnterRoomService();

            // CreateRoomReq(false, AI) sends IsTeam false and the player type as an int, with
            // GameId 2.
            var create = TestServer.Echo<CreateRoomReq>(100, (onEx, onRes) => service.CreateRoomReq(false, EnumPlayerType.AI, onEx, onRes));
            Assert.Equal(2, create.GameId);
            Assert.False(create.IsTeam);
            Assert.Equal((int)EnumPlayerType.AI, create.Type);

            // The room is joined by name "1001" with an empty password.
            var join = TestServer.Echo<JoinRoomReq>(101, (onEx, onRes) => service.JoinRoomReq("1001", string.Empty, false, EnumPlayerType.AI, onEx, onRes));
            Assert.Equal("1001", join.RoomName);
            Assert.Equal(string.Empty, join.Pwd);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(0)]
        public void ReadyAndBeginSendCommands106_107(int status)
        {
            Me();
            var service = new GamePlayingService();
            // Status 1 or 0 is sent unchanged. BeginGameReq takes no arguments and only adds
            // GameId 2.
            var ready = TestServer.Echo<ReadyRoomReq>(106, (onEx, onRes) => service.ReadGameReq(status, onEx, onRes));
            Assert.Equal(status, ready.Status);
            Assert.Equal(2, TestServer.Echo<StartRoomMatchReq>(107, (onEx, onRes) => service.BeginGameReq(onEx, onRes)).GameId);
        }

        [Fact]
        public void OptionsSendCommand110()
        {
            Me();
            // SetOptionsReq(0, 5000, 3) maps in order to BetMode, BetGold and BoCount.
            var options = TestServer.Echo<SetRoomOptionsReq>(110, (onEx, onRes) => new OptionsSettingService().SetOptionsReq(0, 5000, 3, onEx, onRes));
            Assert.Equal(0, options.BetMode);
            Assert.Equal(5000, options.BetGold);
            Assert.Equal(3, options.BoCount);
        }

        [Theory]
        [InlineData("BO1", 1)]
        [InlineData("BO3", 3)]
        [InlineData("bo3", 3)]
        [InlineData("", 0)]
        [InlineData(null, 0)]
        [InlineData("X3", 0)]
        [InlineData("BOx", 0)]
        public void BetOptionParsing(string text, int boCount)
        {
            Me();
            var vm = new OptionsSettingViewModel();
            try
            {
                // "BO1" gives 1, and "BO3" or "bo3" give 3, so the prefix is matched without
                // regard to case. An empty or null string, a different prefix ("X3") or a
                // non-numeric tail ("BOx") gives 0.
                Assert.Equal(boCount, TestServer.Invoke(vm, "BlackOpsSplit", text));
            }
            finally
            {
                vm.Release();
            }
        }

        [Theory]
        [InlineData(3, "BO3")]
        [InlineData(1, "BO1")]
        [InlineData(5, null)]
        public void RoomModelMapsOntoTheOptions(int boCount, string selBlackOps)
        {
            Me();
            // OwnerUid -1 makes the room belong to someone other than the logged-in player.
            // TeamScore is null, and each team holds one mate.
            var info = new MatchRoomInfo
            {
                RoomName = "r1", OwnerUid = -1, GameId = 2, ContestName = "cup", Stage = "8强", MatchMode = "标准",
                BetGold = 5000, BoCount = boCount, CurrentBoCount = 2, TeamScore = null,
                Team1 = new List<RoomMateInfo> { new RoomMateInfo { IsReady = true, UserBasicInfo = new UserBasicInfo { UserId = 11, UserName = "blue", GameNickName = "B#11" } } },
                Team2 = new List<RoomMateInfo> { new RoomMateInfo { IsReady = false, UserBasicInfo = new UserBasicInfo { UserId = 12, UserName = "red" } } }
            };
            var room = new RoomModel();
            room.ToRoomModel(info);
            var vm = new OptionsSettingViewModel { IsOptionsEnable = true };
            var sent = new CountingOptionsService();
            // Swaps in the counting service through the private field, so option changes are
            // counted instead of sent.
            typeof(OptionsSettingViewModel).GetField("_optionsSettingService", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(vm, sent);
            try
            {
                // The room owner's options follow the room without sending them back; a pick sends.
                vm.Refresh(room);
                // Refresh copies the room's options into the view model without a single
                // SetOptionsReq.
                Assert.Equal(0, sent.Count);

                Assert.Equal("r1", room.RoomName);
                Assert.Equal(11, room.BluePlayer.Uid);
                Assert.True(room.BluePlayer.IsReady);
                Assert.Equal("B#11", room.BluePlayer.BindingName);
                Assert.Equal(12, room.RedPlayer.Uid);
                // The room has a contest name, so it is a race room whose name, stage and mode are
                // shown.
                Assert.True(vm.IsRaceRoom);
                Assert.Equal("cup", vm.RaceName);
                Assert.Equal("8强", vm.RaceStage);
                Assert.Equal("标准", vm.GameType);
                Assert.Equal(5000, vm.SelBetGold);
                // BoCount 3 and 1 map to "BO3" and "BO1"; 5 has no matching option and leaves
                // SelBlackOps null.
                Assert.Equal(selBlackOps, vm.SelBlackOps);
                // A null TeamScore shows as "0：0", written with a full-width colon.
                Assert.Equal("0：0", vm.CurrScore);
                Assert.Equal(2, vm.CurrBoCount);
                Assert.Equal(1, vm.TurnNumber);
                vm.SelBetGold = 10000;
                // Setting SelBetGold by hand sends the options exactly once.
                Assert.Equal(1, sent.Count);
            }
            finally
            {
                vm.Release();
            }
        }

        [Theory]
        [InlineData(EnumRoomType.CreateRoom, CtrlStatusType.IsLeftVictoryCmdVisible | CtrlStatusType.IsResultCmdVisible | CtrlStatusType.IsExitEnable
            | CtrlStatusType.IsOptionVisible | CtrlStatusType.IsOptionsEnable | CtrlStatusType.IsBeginCmdVisible | CtrlStatusType.IsBeginCmdEnable
            | CtrlStatusType.IsInviteCmdVisible)]
        [InlineData(EnumRoomType.JoinRoom, CtrlStatusType.IsLeftVictoryCmdVisible | CtrlStatusType.IsRightVictoryCmdVisible | CtrlStatusType.IsResultCmdVisible
            | CtrlStatusType.IsExitEnable | CtrlStatusType.IsOptionVisible | CtrlStatusType.IsReadyCmdVisible | CtrlStatusType.IsReadyCmdEnable)]
        [InlineData(EnumRoomType.COMMONREFEREE, CtrlStatusType.IsCompletedCmdVisible | CtrlStatusType.IsExitEnable | CtrlStatusType.IsOptionVisible)]
        [InlineData(EnumRoomType.RACEREFEREE, CtrlStatusType.IsCompletedCmdVisible | CtrlStatusType.IsExitEnable | CtrlStatusType.IsOptionVisible
            | CtrlStatusType.IsOptionsEnable | CtrlStatusType.IsBeginCmdVisible | CtrlStatusType.IsBeginCmdEnable | CtrlStatusType.IsInviteCmdVisible)]
        public void StatusManagerFlagsPerRoomType(EnumRoomType roomType, CtrlStatusType expected)
        {
            var vm = new DirectPlayingViewModel(Player(Me()));
            try
            {
                // Flags left on from an earlier status must be cleared.
                new StatusManager(vm).SetStatus((CtrlStatusType)0x1FFFF);
                // InitStatus picks the flag set from RoomType alone and stores RoomType on the
                // view model.
                TestServer.Invoke(vm, "InitStatus", new RoomModel { RoomType = roomType });

                // Collects the flags from the view model and its OptionsSettingVm and
                // RefereeLiveVm back into one CtrlStatusType, so a whole room type is checked with
                // a single comparison.
                var actual = (vm.IsLeftVictoryCmdVisible ? CtrlStatusType.IsLeftVictoryCmdVisible : 0)
                             | (vm.IsLeftVictoryCmdEanble ? CtrlStatusType.IsLeftVictoryCmdEanble : 0)
                             | (vm.IsRightVictoryCmdVisible ? CtrlStatusType.IsRightVictoryCmdVisible : 0)
                             | (vm.IsRightVictoryCmdEnable ? CtrlStatusType.IsRightVictoryCmdEnable : 0)
                             | (vm.IsResultCmdVisible ? CtrlStatusType.IsResultCmdVisible : 0)
                             | (vm.IsResultCmdEnable ? CtrlStatusType.IsResultCmdEnable : 0)
                             | (vm.IsCompletedCmdVisible ? CtrlStatusType.IsCompletedCmdVisible : 0)
                             | (vm.IsExitEnable ? CtrlStatusType.IsExitEnable : 0)
                             | (vm.OptionsSettingVm.IsOptionVisible ? CtrlStatusType.IsOptionVisible : 0)
                             | (vm.OptionsSettingVm.IsOptionsEnable ? CtrlStatusType.IsOptionsEnable : 0)
                             | (vm.OptionsSettingVm.IsReadyCmdVisible ? CtrlStatusType.IsReadyCmdVisible : 0)
                             | (vm.OptionsSettingVm.IsReadyCmdEnable ? CtrlStatusType.IsReadyCmdEnable : 0)
                             | (vm.OptionsSettingVm.IsBeginCmdVisible ? CtrlStatusType.IsBeginCmdVisible : 0)
                             | (vm.OptionsSettingVm.IsBeginCmdEnable ? CtrlStatusType.IsBeginCmdEnable : 0)
                             | (vm.OptionsSettingVm.IsInviteCmdVisible ? CtrlStatusType.IsInviteCmdVisible : 0)
                             | (vm.RefereeLiveVm.IsRefereeLiveVisible ? CtrlStatusType.IsRefereeLiveVisible : 0)
                             | (vm.RefereeLiveVm.IsRewardVisible ? CtrlStatusType.IsRewardVisible : 0);
                // For example, CreateRoom shows only the left victory command and Begin, while
                // JoinRoom shows both victory commands and Ready instead.
                Assert.Equal(expected, actual);
                Assert.Equal(roomType, vm.RoomType);
            }
            finally
            {
                vm.Release();
            }
        }

        [Fact]
        public void InviteFriendSendsCommand102()
        {
            Me();
            // InviteJoinRoomReq(42, "") sends 42 as TargetUid and the empty name as UserName, with
            // GameId 2.
            var invite = TestServer.Echo<InviteJoinTeamReq>(102, (onEx, onRes) => new InviteJoinService().InviteJoinRoomReq(42, string.Empty, onEx, onRes));
            Assert.Equal(2, invite.GameId);
            Assert.Equal(42, invite.TargetUid);
            Assert.Equal(string.Empty, invite.UserName);
        }

        [Theory]
        [InlineData(1, EnumNotifyJoinType.COMMON)] // the server's 约战邀请
        [InlineData(2, EnumNotifyJoinType.RACE)]   // the server's 赛事邀请
        public void InvitePush15016IsAcceptedWithCommand103(int notifyType, EnumNotifyJoinType prompt)
        {
            var me = Me();
            var push = TestServer.Decode<InviteJoinTeamResp>(TestServer.Push(me.Uid, 15016, new InviteJoinTeamResp
            {
                FromUid = 99, FromUserName = "other", TargetUid = me.Uid, GameId = 2, RoomName = "r9",
                NotifyType = notifyType
            })).Body;
            var invite = new InviteJoinModel();
            // ToInviteJoinModel maps NotifyType 1 to COMMON and 2 to RACE, and copies the sender's
            // name.
            invite.ToInviteJoinModel(push);
            Assert.Equal(prompt, invite.NotifyType);
            Assert.Equal("other", invite.FromPlayerName);

            // The accept takes the sender uid and room name from the model, not from the raw push.
            var accept = TestServer.Echo<AcceptInviteJoinRoomReq>(103, (onEx, onRes) =>
                new InviteJoinService().AcceptInviteJoinRoomReq(invite.FromUid, invite.RoomName, onEx, onRes));
            Assert.Equal(99, accept.FromUid);
            Assert.Equal("r9", accept.RoomName);
        }

        [Fact]
        public void RewardPush15054CreditsTheRewardedPlayer()
        {
            var me = Me();
            var vm = new DirectPlayingViewModel(Player(me));
            try
            {
                // Here the other player (99) sits blue and the logged-in player sits red.
                vm.BluePlayer = new PlayerProfileModel { Uid = 99, PlayerName = "other" };
                vm.RedPlayer = new PlayerProfileModel { Uid = me.Uid, PlayerName = "hs-player" };

                using (TestServer.RoutePushes())
                {
                    // OperationUid 99 matches the blue player, so the 300 gold is expected on
                    // BlueMoney.
                    TestServer.Server.Push(me.Uid, 15054, new RewardMsgReq { Type = 2, OperationUid = 99, OneselfCountGold = 300 });
                    Assert.True(TestServer.WaitFor(() => vm.BlueMoney == 300));
                }

                // The red side, the player who received the push, stays at 0.
                Assert.Equal(0, vm.RedMoney);
            }
            finally
            {
                vm.Release();
            }
        }

        [Fact]
        public void ExitRoomSendsCommand104()
        {
            Me();
            // Exiting sends only GameId 2.
            Assert.Equal(2, TestServer.Echo<ExitRoomReq>(104, (onEx, onRes) => new GamePlayingService().ExitRoomReq(onEx, onRes)).GameId);
        }

        [Fact]
        public void RefereeGiftsLoadWithCommand113AndRewardWithCommand114()
        {
            Me();
            var vm = new RefereeLiveViewModel();
            var changed = new List<string>();
            vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            var config = new RewardGiftConfigResp
            {
                GiftUrlPrefix = "http://127.0.0.1/gifts",
                GiftSettings = new List<GiftSetting> { new GiftSetting { Id = 7, Name = "rose", Photo = "rose.png", Gold = "10", Prestige = "1" } },
                GiftNumber = new List<GiftNumber> { new GiftNumber { Number = 1 }, new GiftNumber { Number = 10 } }
            };
            var packet = TestServer.Call((onEx, onRes) => ServiceBase.SendRequest(
                new CommandModel { Id = (short)EnumCommandId.AskAllRewardGift, Name = "Reward Gift Config" }, config, onEx, onRes));
            // Only the header is needed here, so the packet is decoded as an RpcError to read its
            // command id.
            Assert.Equal(113, TestServer.Decode<RpcError>(packet).Header.CommandId);

            TestServer.Invoke(vm, "GetRewardGiftConfigResp", packet);

            Assert.Contains("GiftConfigCollection", changed);
            var gift = Assert.Single(vm.GiftConfigCollection);
            // The photo URL is GiftUrlPrefix and Photo joined with a slash.
            Assert.Equal("http://127.0.0.1/gifts/rose.png", gift.Photo);
            // NumberCollection keeps the numbers in the order the reply listed them.
            Assert.Equal(new List<int> { 1, 10 }, vm.NumberCollection);

            // The gift id is taken from the loaded config (7). The last argument, 2, is not
            // checked.
            var reward = TestServer.Echo<RewardGiftReq>(114, (onEx, onRes) => RewardService.SendRewardGiftReq(MatchId, gift.Id, 10, 2, onEx, onRes));
            Assert.Equal(MatchId, reward.MatchId);
            Assert.Equal(7, reward.GiftId);
            Assert.Equal(10, reward.GiftNumber);
        }

        /// <summary>
        /// Replaces the options service so SetOptionsReq calls are only counted. It never calls
        /// either callback.
        /// </summary>
        private class CountingOptionsService : IOptionsSettingService
        {
            public int Count;

            public void SetOptionsReq(int betMode, int betGold, int blackOps, Action<Exception> onException, Action<byte[]> onResult)
            {
                Count++;
            }
        }
    }
}
