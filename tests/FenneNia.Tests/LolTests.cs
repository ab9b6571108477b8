/*
 * Drives the LOL services against TestServer with the values the LOL view models would pass. Each
 * reply is decoded into the request type to check which fields were sent. The private Login stores
 * the uid in the static UserInfo.Uid, which ends up in the packet header. The two Send overloads
 * wrap TestServer.Call with checks of Code 200 and the command id. Some services also read the
 * static UserInfo.NotifyType or UserInfo.MatchId, so those tests set them just before the call.
 * The battle-report test builds its request from a JSON game-state sample found by walking up from
 * the test output folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Infrastructure;
using FenneNia.LOL.Common;
using FenneNia.LOL.Models;
using FenneNia.LOL.Services;
using FenneNia.LOL.ViewModels;
using FenneNia.NetCore.Events;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenneNia.Tests
{
    /// <summary>
    /// LOL (FenneNia.LOL): each job through its LOL service (BaseService) or the Domain services it calls, NetCore and the
    /// stand-in server, with the values the view models send; the reply is decoded as the view models decode it.
    /// </summary>
    public class LolTests
    {
        /// <summary>Logs in and sets UserInfo.Uid as Module.RegisteGameView does (BaseService puts it in the header).</summary>
        private static long Login(string name)
        {
            var me = TestServer.Login(name);
            // This must be set before any service call, since the header Uid is read from it;
            // MatchModesAskCommand22WithVersion0AndGameId1 checks that.
            UserInfo.Uid = me.Uid;
            return me.Uid;
        }

        /// <summary>Runs one LOL service call (onResult only) and checks the reply's Code 200 and command id, as
        /// TestServer.Echo does, keeping the header for the Uid check.</summary>
        private static RpcRespone<T> Send<T>(short commandId, Action<Action<byte[]>> send) where T : IMessage
        {
            // Only the result callback reaches the service; Call's exception callback is not
            // passed on.
            var packet = TestServer.Call<T>((onEx, onRes) => send(onRes));
            Assert.Equal(200, packet.Header.Code);
            Assert.Equal(commandId, packet.Header.CommandId);
            return packet;
        }

        private static RpcRespone<T> Send<T>(short commandId, Action<Action<Exception>, Action<byte[]>> send) where T : IMessage
        {
            // Adapts services that also want an exception callback by giving them one that does
            // nothing, so only the reply decides the test.
            return Send<T>(commandId, onRes => send(e => { }, onRes));
        }

        // ---- match modes, free gold -----------------------------------------------------------------------

        [Fact]
        public void MatchModesAskCommand22WithVersion0AndGameId1()
        {
            var uid = Login("lol-cards");
            // The match-mode list request carries version 0 and game id 1.
            var reply = Send<GetMatchModelListArgsReq>(22, r => new CardService().GetMatchModelListArgs(r));
            Assert.Equal(0, reply.Body.Version);
            Assert.Equal(1, reply.Body.GameId);
            Assert.Equal(uid, reply.Header.Uid);
        }

        [Theory]
        [InlineData(80, 100, 30, 100)]
        [InlineData(80, 100, 10, 90)]
        public void FreeGoldSentAsLongIsCreditedToTheFreeCardUpToItsMax(long free, long max, long gold, long expected)
        {
            Login("lol-freegold");
            var vm = new CardViewModel();
            // A card with a stake must not receive free gold; only the card with BetGold 0 is
            // credited.
            var staked = new CardModel { BetGold = 100, FreeGold = 0, MaxEarnGold = 100 };
            var freeCard = new CardModel { BetGold = 0, FreeGold = free, MaxEarnGold = max };
            vm.CardModelList.Add(staked);
            vm.CardModelList.Add(freeCard);

            // NewResultViewModel sends the battle result's ChangeGold as long on this channel.
            MessageManager.SendMessage("UpdateFreeGold", gold);

            // The gold is added to FreeGold but capped at MaxEarnGold: 80 + 30 = 110 is capped to
            // 100, while 80 + 10 = 90 stays 90.
            Assert.Equal(expected, freeCard.FreeGold);
            Assert.Equal(0, staked.FreeGold);
        }

        // ---- bound accounts ----------------------------------------------------------------------------------

        [Fact]
        public void BoundAccountsAskCommand10()
        {
            Login("lol-accounts");
            // Command 10 with game id 1.
            var reply = Send<GetGameBindInfoReq>(10, r => new ExpanderItemService().GetGameBindInfo(r));
            Assert.Equal(1, reply.Body.GameId);
        }

        [Fact]
        public void BindSendsTheAccountReadFromTheGameClientAsCommand90()
        {
            Login("lol-bind");
            // As BindingHalfwayView fills UserInfo.AccountModel from LOL_LOCAL_PLAYER_INFO.
            var info = JObject.Parse("{\"ServerID\":1,\"ServerName\":\"艾欧尼亚\",\"PlayerID\":2937413,\"PlayerName\":\"Alice\",\"Level\":30,\"RankLevel\":\"II\",\"RankCN\":\"黄金\"}");
            // Each field is read from the JSON as text and parsed into the model's type, as the
            // view fills it.
            var a = new AccountModel
            {
                RegionId = int.Parse(info["ServerID"].ToString()),
                RegionName = info["ServerName"].ToString(),
                PlayerId = long.Parse(info["PlayerID"].ToString()),
                NickName = info["PlayerName"].ToString(),
                Level = int.Parse(info["Level"].ToString()),
                TierLevel = info["RankLevel"].ToString(),
                Tier = info["RankCN"].ToString()
            };
            // The arguments come in the service's order: region id, region name, nickname, player
            // id, tier, tier level, level. The asserts check every one, including the non-ASCII
            // names, came back unchanged.
            var reply = Send<BindGameAccountReq>(90, r => new ExpanderItemService().BindGameAccount(r, a.RegionId, a.RegionName, a.NickName, a.PlayerId, a.Tier, a.TierLevel, a.Level));
            Assert.Equal(1, reply.Body.RegionId);
            Assert.Equal("艾欧尼亚", reply.Body.RegionName);
            Assert.Equal("Alice", reply.Body.NickName);
            Assert.Equal(2937413, reply.Body.PlayerId);
            Assert.Equal("黄金", reply.Body.Tier);
            Assert.Equal("II", reply.Body.TierLevel);
            Assert.Equal(30, reply.Body.Level);
        }

        [Fact]
        public void SetDefaultSendsTheBindIdAsCommand12AndUnbindTheAccountIdAsCommand93()
        {
            Login("lol-default");
            // CheckedUpdateEvent parses the bound entry's id back from text.
            var setDefault = Send<SetDefaultBindAccountArgsReq>(12, r => new ExpanderItemService().SetDefaultGameAccount(r, long.Parse(((object)77L).ToString())));
            Assert.Equal(77, setDefault.Body.BindId);
            // The unbind request carries 77 as AccountId.
            var unbind = Send<UnBindGameAccountReq>(93, r => new ExpanderItemService().UnBindGameAccount(r, 77));
            Assert.Equal(77, unbind.Body.AccountId);
        }

        // ---- team panel, invites -----------------------------------------------------------------------------

        [Fact]
        public void FriendListForInvitesIsCommand6()
        {
            Login("lol-buddies");
            // Only the command id 6 is checked; the list is asked for UserInfo.Uid.
            Send<GetBuddyListReq>(6, r => new SearchAddService().GetUserList(UserInfo.Uid, r));
        }

        [Theory]
        [InlineData(0, 18)]
        [InlineData(1, 102)]
        public void InviteGoesAsTeamOrRoomInviteByNotifyType(int notifyType, short commandId)
        {
            Login("lol-invite");
            UserInfo.NotifyType = notifyType; // QueueViewModel sets 0, ToWarViewModel 1 before opening SearchAdd
            // Target uid 0 with user name "bob". NotifyType 0 is sent as command 18 and 1 as
            // command 102, both decoded as InviteJoinTeamReq.
            var reply = Send<InviteJoinTeamReq>(commandId, r => new SearchAddService().InviteJoinTeam(0, "bob", r));
            Assert.Equal("bob", reply.Body.UserName);
            Assert.Equal(0, reply.Body.TargetUid);
        }

        [Fact]
        public void InviteWithAnotherNotifyTypeSendsNothing()
        {
            Login("lol-invite-none");
            UserInfo.NotifyType = 2;
            bool called = false;
            // The result callback only sets the flag. With NotifyType 2 no request goes out, so
            // the flag must stay false.
            new SearchAddService().InviteJoinTeam(5, "", b => called = true);
            // Waits 200 ms for a reply that must not arrive.
            Thread.Sleep(200);
            Assert.False(called);
        }

        [Fact]
        public void ReceivedInviteIsAcceptedAsTeam19OrRoom103()
        {
            Login("lol-accept");
            // Accepting a team invite is command 19, carrying the inviter 42 as FromUid; a room
            // invite is command 103 and also carries the room name.
            var team = Send<AcceptInviteJoinTeamReq>(19, r => new QueueService().AcceptInviteJoinTeam(r, 42));
            Assert.Equal(42, team.Body.FromUid);
            var room = Send<AcceptInviteJoinRoomReq>(103, r => new QueueService().AcceptInviteJoinRoom(r, 42, "R1"));
            Assert.Equal(42, room.Body.FromUid);
            Assert.Equal("R1", room.Body.RoomName);
        }

        [Fact]
        public void KickIsCommand21AndLeaveIsCommand20()
        {
            var uid = Login("lol-kick");
            // targetUid is spelled in lower case as the request type declares it.
            var kick = Send<KickOutTeamArgsReq>(21, r => new QueueService().KickOutTeam(r, 9));
            Assert.Equal(9, kick.Body.targetUid);
            // ExitTeam is passed the uid, and it comes back in the TeamId field.
            var exit = Send<ExitTeamArgsReq>(20, r => new QueueService().ExitTeam(r, uid));
            Assert.Equal(uid, exit.Body.TeamId);
        }

        // ---- matching ----------------------------------------------------------------------------------------

        [Fact]
        public void StartMatchSendsTheSelectedCardSortAsCommand14()
        {
            Login("lol-start");
            var card = new CardModel { Sort = 3, BetGold = 500 };
            // Only the card's Sort, 3, is passed, and it comes back in BetGold rather than the 500
            // stake.
            var reply = Send<StartMatchArgsReq>(14, r => new QueueService().StartMatch(r, card.Sort));
            Assert.Equal(3, reply.Body.BetGold);
        }

        [Fact]
        public void CancelMatchSendsTheCancelBodyAsCommand15()
        {
            Login("lol-cancel");
            // The reply is decoded as JObjectMessage, so every JSON field lands in Extra and an
            // unexpected one can be detected.
            var packet = TestServer.Call<JObjectMessage>((onEx, onRes) => new ReadyGoService().CancelMatch(onRes));
            Assert.Equal(15, packet.Header.CommandId);
            // The cancel body carries game id 1.
            Assert.Equal(1, (int)packet.Body.Extra["GameId"]);
            Assert.False(packet.Body.Extra.ContainsKey("BetGold")); // the start-match body carried BetGold
        }

        [Theory]
        [InlineData(1)]
        public void ReadyCheckAnswersWithCommand16(int status)
        {
            Login("lol-ready");
            // The match id "M-1" and the answer status come back as sent, under command 16.
            var reply = Send<ConfirmReadyArgsReq>(16, r => new ImReadyService().ConfirmReady(r, "M-1", status));
            Assert.Equal("M-1", reply.Body.MatchId);
            Assert.Equal(status, reply.Body.Status);
        }

        [Fact]
        public void GameStartIsReportedAsCommand91Type1()
        {
            Login("lol-gamestart");
            // The game-start report is command 91 with type 1 and the given match id.
            var reply = Send<ReportGameStartReq>(91, r => new ReadyGoService().ReportGameStart(r, "M-3"));
            Assert.Equal(1, reply.Body.Type);
            Assert.Equal("M-3", reply.Body.MatchId);
        }

        [Theory]
        [InlineData(2)] // vote restart
        public void InGameVoteAndLeaveAreCommand91WithTheCurrentMatch(int type)
        {
            Login("lol-vote");
            // VoteEscService takes no match id parameter and reads it from UserInfo.MatchId, so it
            // is set first.
            UserInfo.MatchId = "M-4";
            var reply = Send<ReportGameStartReq>(91, r => new VoteEscService().ReportGameStart(r, type));
            Assert.Equal(type, reply.Body.Type);
            Assert.Equal("M-4", reply.Body.MatchId);
        }

        // ---- result ------------------------------------------------------------------------------------------

        /// <summary>The LOL_GAME_STATE sample that stubs/LolGameHelper writes, read as NewResultViewModel._Timer_Tick reads it.</summary>
        private static JObject GameStateSample()
        {
            // Starts at the test output folder and walks up parent folders until
            // stubs/LolGameHelper/samples/game_state.json exists. If it reaches the root, dir
            // becomes null and the NotNull assertion fails.
            var dir = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !System.IO.File.Exists(System.IO.Path.Combine(dir.FullName, "stubs", "LolGameHelper", "samples", "game_state.json")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return (JObject)JsonConvert.DeserializeObject(System.IO.File.ReadAllText(System.IO.Path.Combine(dir.FullName, "stubs", "LolGameHelper", "samples", "game_state.json")));
        }

        private static JArray Side(JObject result, string side)
        {
            // A side's "source" value holds JSON as text, so it is deserialized a second time into
            // an array.
            return (JArray)JsonConvert.DeserializeObject(result["body"][side]["source"].ToString());
        }

        [Fact]
        public void GameResultIsReportedAsCommand92WithTheGameIdAndLength()
        {
            var uid = Login("lol-report");
            UserInfo.MatchId = "M-5";
            var result = GameStateSample();
            // Both sides together give the four players the sample holds.
            var players = Side(result, "teamPlayerParticipantStats").Concat(Side(result, "otherTeamPlayerParticipantStats")).ToList();
            Assert.Equal(4, players.Count);
            var details = players.Select(p => new GameDetailModel
            {
                Uid = p["summonerName"].ToString() == "Alice" ? uid : 0,
                HeroName = p["skinName"].ToString(),
                Team = int.Parse(p["teamId"].ToString()) == 100 ? 200 : 100
            }).ToList();

            // The gameId is parsed as long because the sample's 3141592653 exceeds int.MaxValue
            // (2147483647). gameLength gives CostTime 1834.
            var reply = Send<ReportBattleResultReq>(92, r => new NewResultService().ReportBattleResult(r, UserInfo.MatchId,
                long.Parse(result["body"]["gameId"].ToString()), details, int.Parse(result["body"]["gameLength"].ToString())));

            Assert.Equal("M-5", reply.Body.MatchId);
            Assert.Equal(3141592653L, reply.Body.BattleId);
            Assert.Equal(1834, reply.Body.CostTime);
            Assert.Equal(4, reply.Body.GameRecordList.Count);
            // The first record comes from the first entry of the player's own team list, which in
            // the sample is Alice playing Annie.
            Assert.Equal(uid, reply.Body.GameRecordList[0].Uid);
            Assert.Equal("Annie", reply.Body.GameRecordList[0].HeroName);
        }

        [Fact]
        public void ResultChatGoesThroughGameServiceWithSide2()
        {
            Login("lol-resultchat");
            // The enum command id is cast to short for Send. The result screen always sends side 2
            // and the LOL game id.
            var reply = Send<RefereeMessageReq>((short)EnumCommandId.AskRefereeMessage, (onEx, onRes) => new NewResultService().SendMessageReq("M-7", "gg", onEx, onRes));
            Assert.Equal("M-7", reply.Body.MatchId);
            Assert.Equal(2, reply.Body.Side);
            Assert.Equal("gg", reply.Body.Text);
            Assert.Equal((int)EnumGameType.LOL, reply.Body.GameId);
        }

        [Fact]
        public void PlayAgainIsCommand50()
        {
            Login("lol-again");
            // Only Code 200 and command 50 are checked.
            Send<RebuildTeamArgsReq>(50, r => new NewResultService().RebuildTeamArgs(r));
        }

        // ---- rooms -------------------------------------------------------------------------------------------

        [Fact]
        public void RoomIsCreatedWithCommand100AndJoinedWithCommand101()
        {
            Login("lol-room");
            // CreateRoom(true, 0) must come back with IsTeam true and type 0.
            var create = Send<CreateRoomReq>(100, r => new QueueService().CreateRoom(r, true, 0));
            Assert.True(create.Body.IsTeam);
            Assert.Equal(0, create.Body.Type);
            // Joining sends the room name, an empty password and IsTeam false under command 101.
            var join = Send<JoinRoomReq>(101, r => new QueueService().JoinRoom(r, "12345", "", false, 0));
            Assert.Equal("12345", join.Body.RoomName);
            Assert.Equal("", join.Body.Pwd);
            Assert.False(join.Body.IsTeam);
        }

        [Fact]
        public void RoomScreenCommands()
        {
            Login("lol-roomscreen");
            var s = new ToWarServiec();
            // The TeamType member cast to int is 2, sent as TeamId under command 108.
            Assert.Equal(2, Send<JoinRoomTeamReq>(108, r => s.JoinRoomTeam(r, (int)TeamType.队伍2)).Body.TeamId);
            Assert.Equal(1, Send<ReadyRoomReq>(106, r => s.ReadyRoom(r, 1)).Body.Status);
            // Only the header of the start command 107 is checked.
            Send<StartRoomMatchReq>(107, r => s.StartRoomMatch(r));
            Assert.Equal(9, Send<KickoutRoomReq>(105, r => s.KickoutRoom(r, 9)).Body.TargetUid);
            var msg = Send<SendRoomMsgReq>(109, r => s.SendRoomMsg(r, "hi", 1));
            Assert.Equal("hi", msg.Body.Text);
            Assert.Equal(1, msg.Body.TeamId);
            // SetBet sends 2000 as BetGold under command 110.
            var bet = Send<SetRoomOptionsReq>(110, r => s.SetBet(r, 0, 2000));
            Assert.Equal(2000, bet.Body.BetGold);
            // Exit (104) comes last, after the other room commands.
            Send<ExitRoomReq>(104, r => s.ExitRoom(r));
        }

        // ---- referee takeover --------------------------------------------------------------------------------

        [Fact]
        public void TakeoverChatAndGifts()
        {
            Login("lol-takeover");
            var s = new TakeoverService();
            // Unlike the result screen's fixed side 2, the takeover chat sends the side given,
            // here 0.
            var chat = Send<RefereeMessageReq>((short)EnumCommandId.AskRefereeMessage, (onEx, onRes) => s.SendMessageReq("M-8", 0, "hi ref", onEx, onRes));
            Assert.Equal(0, chat.Body.Side);
            Assert.Equal("hi ref", chat.Body.Text);
            // The gift-config reply is decoded as RpcError, so only its header (Code 200, command
            // 113) matters.
            Send<RpcError>(113, (onEx, onRes) => s.GetRewardGiftConfig(onEx, onRes));
        }

        /// <summary>Reads any JSON body, to check which fields a request carried.</summary>
        public class JObjectMessage : IMessage
        {
            /// <summary>
            /// JsonExtensionData makes Json.NET put every property without a matching member into
            /// this dictionary.
            /// </summary>
            [JsonExtensionData]
            public IDictionary<string, JToken> Extra { get; set; }
        }
    }
}
