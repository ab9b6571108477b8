/*
 * Exercises the Race services and view models. Each service call goes through TestServer, whose
 * reply is decoded as the request type, so a test can read the command id and the fields that were
 * sent. The rule tests call private view-model methods by name. Many view models are built with
 * Bare, which skips their constructors, so a test first fills exactly the fields the method under
 * test reads, through Set or public properties. The static RaceData.Player and RaceData.RaceId are
 * shared by every test and are set before each use, either by Login or directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Race;
using FenneNia.Domain.Models;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Race.Common;
using FenneNia.Race.Models;
using FenneNia.Race.Services;
using FenneNia.Race.ViewModels;
using Xunit;

namespace FenneNia.Tests
{
    /// <summary>
    /// Race (FenneNia.Race): each job through the Race services and NetCore to the stand-in (which echoes the
    /// request body), and the Race rules that run without WPF.
    /// </summary>
    public class RaceTests
    {
        /// <summary>
        /// Logs in under the given name and copies the result into the static RaceData.Player; the
        /// view-model filter test below expects this uid in its request. The uid is returned as int
        /// to match the int request fields.
        /// </summary>
        private static int Login(string name)
        {
            var login = TestServer.Login(name);
            RaceData.Player = new PlayerModel { Uid = (int)login.Uid, UserName = login.UserName };
            return (int)login.Uid;
        }

        /// <summary>A view model whose constructor touches WPF, without running the constructor.</summary>
        private static T Bare<T>() => (T)FormatterServices.GetUninitializedObject(typeof(T));

        /// <summary>
        /// Writes a private instance field by name. GetField with these flags does not return
        /// private fields declared on a base class, so a misspelt or inherited private name yields
        /// null and the SetValue call throws.
        /// </summary>
        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        // ---- jobs -------------------------------------------------------------------------

        [Fact]
        public void HotRacesAreAskedWithCommand70()
        {
            Login("race-hot");
            // Echo is given the expected command 70 and returns the body decoded as GetHotRaceReq;
            // the list request has no fields to check, so the test only checks that it decodes.
            var req = TestServer.Echo<GetHotRaceReq>(70, (onEx, onRes) => new HotRaceService().GetHotRaceList(onEx, onRes));
            Assert.NotNull(req);
        }

        [Fact]
        public void AllRacesFilterBoxIsAskedWith300AndNoBody()
        {
            Login("race-filter");
            // The untyped Call returns the raw reply bytes, which Header below decodes.
            var bytes = TestServer.Call((onEx, onRes) => new WholeRaceService().GetRaceFilterBox(onEx, onRes));
            var header = Header(bytes);
            Assert.Equal(200, header.Code);
            Assert.Equal(300, header.CommandId);
            // 4 prefix bytes plus the 18-byte header and nothing after them: the filter-box
            // request has no body.
            Assert.Equal(4 + 18, bytes.Length);
        }

        [Fact]
        public void AllRacesPageCarriesTheFiltersTheViewModelBuilds()
        {
            int uid = Login("race-all");
            var vm = Bare<AllRaceViewModel>();
            // The three private fields stand for the user's picks. The password option with
            // ModelId 1 becomes ExistPwd 1, the region supplies GameId 1 and AreaId 7, and the two
            // rows already listed become Offset 2, so the next page starts after them.
            Set(vm, "_selectHasPassword", new BasicModel { ModelId = 1, ModelName = "有密码" });
            Set(vm, "_selectRaceRegion", new RaceRegionModel { AreaId = 7, GameTypeId = 1, AreaName = "电信一区" });
            Set(vm, "_allRaceModelList", new ObservableCollection<WholeRaceModel> { new WholeRaceModel(), new WholeRaceModel() });
            // Filters left unset are sent as -1, which is why BonusRange, JoinUserCount and
            // MatchStatus are expected at -1, while PageSize comes out as 15.
            var req = (GetWholeRaceReq)TestServer.Invoke(vm, "GetWholeRaceReqByFilter");

            var reply = TestServer.Call<GetWholeRaceReq>((onEx, onRes) => new WholeRaceService().GetWholeRaceList(req, onEx, onRes));
            Assert.Equal(71, reply.Header.CommandId);
            // The view model is given no uid; the expected uid is the one Login stored in
            // RaceData.Player.
            Assert.Equal(uid, reply.Body.UserId);
            Assert.Equal(1, reply.Body.ExistPwd);
            Assert.Equal(-1, reply.Body.BonusRange);
            Assert.Equal(-1, reply.Body.JoinUserCount);
            Assert.Equal(-1, reply.Body.MatchStatus);
            Assert.Equal(1, reply.Body.GameId);
            Assert.Equal(7, reply.Body.AreaId);
            Assert.Equal(2, reply.Body.Offset);
            Assert.Equal(15, reply.Body.PageSize);
        }

        [Fact]
        public void RaceDetailsAndRulesAreAskedWith96()
        {
            Login("race-details");
            // RaceData.RaceId is static and shared, so it is set here before being read back as
            // the argument.
            RaceData.RaceId = 5001;
            var reply = TestServer.Call<RaceDetailsRuleReq>((onEx, onRes) => new RaceDetailsService().GetRaceDetailsRule(RaceData.RaceId, onEx, onRes));
            Assert.Equal(96, reply.Header.CommandId);
            Assert.Equal(5001, reply.Body.MatchId);
        }

        [Fact]
        public void RacePasswordIsCheckedWith76()
        {
            Login("race-pwd");
            var reply = TestServer.Call<RaceRegisterPwdReq>((onEx, onRes) => new WholeRaceService().CheckRaceRegisterPwd(5002, "123456", onEx, onRes));
            Assert.Equal(76, reply.Header.CommandId);
            Assert.Equal(5002, reply.Body.MatchId);
            Assert.Equal("123456", reply.Body.MatchPwd);
        }

        [Fact]
        public void TeamSignUpOpensWith81AndSubmitsFivePlayersWith80()
        {
            int uid = Login("race-team");
            var service = new WholeRaceService();
            var open = TestServer.Call<RaceRegisterReq>((onEx, onRes) => service.RaceRegisterByPlayerId(5003, RaceData.Player.UserName, onEx, onRes));
            Assert.Equal(81, open.Header.CommandId);
            Assert.Equal(5003, open.Body.MatchId);
            // CreateUser is the name passed in, here RaceData.Player.UserName as set by Login.
            Assert.Equal("race-team", open.Body.CreateUser);

            // Team 9 submits its five players as one comma-separated string, along with the
            // leader's contact numbers and the fee 20; each is echoed unchanged.
            var submit = TestServer.Call<SubmitRaceRegisterReq>((onEx, onRes) =>
                service.SubmitRaceRegister(uid, 9, "11,12,13,14,15", 5003, "12345", "13800138000", 20, onEx, onRes));
            Assert.Equal(80, submit.Header.CommandId);
            Assert.Equal(uid, submit.Body.UserId);
            Assert.Equal(9, submit.Body.TeamId);
            Assert.Equal("11,12,13,14,15", submit.Body.PlayIds);
            Assert.Equal("12345", submit.Body.TeamLeaderQq);
            Assert.Equal("13800138000", submit.Body.TeamLeaderPhone);
            Assert.Equal(20, submit.Body.ApplyFee);
        }

        [Fact]
        public void SingleSignUpOpensWith88AndSubmitsWith89()
        {
            int uid = Login("race-single");
            var service = new WholeRaceService();
            var open = TestServer.Call<IndividualRegisterReq>((onEx, onRes) =>
                service.IndividualRegisterByPlayerId(5004, (int)Domain.EnumGameType.Single, uid, onEx, onRes));
            Assert.Equal(88, open.Header.CommandId);
            Assert.Equal(5004, open.Body.MatchId);
            // Single is passed as its int value, and the request is expected to carry GameId 2.
            Assert.Equal(2, open.Body.GameId);
            Assert.Equal(uid, open.Body.UserId);

            // The uid is passed twice, as the submitter and as the single player, so PlayIds is
            // compared with the uid as a number rather than with the team's comma list.
            var submit = TestServer.Call<SubmitIndividualRegisterReq>((onEx, onRes) =>
                service.SubmitIndividualRegister(uid, uid, 5004, "54321", "13900139000", 5, onEx, onRes));
            Assert.Equal(89, submit.Header.CommandId);
            Assert.Equal(uid, submit.Body.PlayIds);
            Assert.Equal("54321", submit.Body.TeamLeaderQq);
            Assert.Equal("13900139000", submit.Body.TeamLeaderPhone);
            Assert.Equal(5, submit.Body.ApplyFee);
        }

        [Fact]
        public void RegistrationsAreAskedWith82ForTeamsAnd95ForSingles()
        {
            Login("race-registrations");
            var service = new RaceDetailsService();
            // Teams and singles share the ViewRegistrationReq body; only the command differs, 82
            // or 95.
            var team = TestServer.Call<ViewRegistrationReq>((onEx, onRes) => service.GetViewRegistration(5005, onEx, onRes));
            var single = TestServer.Call<ViewRegistrationReq>((onEx, onRes) => service.GetViewIndividualRegistration(5005, onEx, onRes));
            Assert.Equal(82, team.Header.CommandId);
            Assert.Equal(95, single.Header.CommandId);
            Assert.Equal(5005, team.Body.MatchId);
            Assert.Equal(5005, single.Body.MatchId);
        }

        [Fact]
        public void ScheduleDiagramIsAskedWith74()
        {
            Login("race-diagram");
            var reply = TestServer.Call<RaceDetailsReq>((onEx, onRes) => new CreateRaceService().GetRaceDetails(5006, onEx, onRes));
            Assert.Equal(74, reply.Header.CommandId);
            Assert.Equal(5006, reply.Body.MatchId);
        }

        [Fact]
        public void MyRacesStageAndBattleReportAreAskedWith83To85()
        {
            int uid = Login("race-mine");
            var service = new MyRaceService();
            var races = TestServer.Call<GetMyWholeRaceReq>((onEx, onRes) => service.GetMyWholeRaceList(uid, onEx, onRes));
            Assert.Equal(83, races.Header.CommandId);
            Assert.Equal(uid, races.Body.UserId);

            // The arguments after the uid map to AgendaId 31, TeamA 100 and TeamB 200.
            var stage = TestServer.Call<GetMyRaceStageReq>((onEx, onRes) => service.GetMyRaceStage(uid, 31, 100, 200, onEx, onRes));
            Assert.Equal(84, stage.Header.CommandId);
            Assert.Equal(31, stage.Body.AgendaId);
            Assert.Equal(100, stage.Body.TeamA);
            Assert.Equal(200, stage.Body.TeamB);

            var report = TestServer.Call<GetMyRaceReportDetailsReq>((onEx, onRes) => service.GetMyRaceReportDetails(uid, 77, onEx, onRes));
            Assert.Equal(85, report.Header.CommandId);
            Assert.Equal(77, report.Body.BattleId);
        }

        [Fact]
        public void RaceManageIsAskedWith75()
        {
            int uid = Login("race-manage");
            var reply = TestServer.Call<RaceManageReq>((onEx, onRes) => new RaceManageService().GetRaceManageList(uid, onEx, onRes));
            Assert.Equal(75, reply.Header.CommandId);
            Assert.Equal(uid, reply.Body.UserId);
        }

        [Fact]
        public void CreateOptionsAreAskedWith78ForGame1()
        {
            Login("race-config");
            var reply = TestServer.Call<GetRaceConfigsReq>((onEx, onRes) => new CreateRaceService().GetConfigs(1, onEx, onRes));
            Assert.Equal(78, reply.Header.CommandId);
            Assert.Equal(1, reply.Body.GameId);
        }

        [Fact]
        public void CreateRaceSubmitsTheRoundTimesWith72()
        {
            int uid = Login("race-create");
            // Only the BO dictionary and the current choice "3" are filled; ConvertEveryTime turns
            // that choice into BoCount 3 on each agenda row.
            var vm = Bare<CreateRaceViewModel>();
            vm.RaceSignupVm.DicBoCount = new Dictionary<string, string> { { "3", "BO3" } };
            vm.RaceSignupVm.CurrentBoCount = "3";
            // The first row is a fixed start written as "yyyy-M-d H:m:s", here "2030-5-6 19:30:0",
            // with IntervalType 1. The second row is relative, with IntervalType 2 and text that
            // contains 30.
            var fixedTime = new DateTime(2030, 5, 6, 19, 30, 0);
            var rows = new ObservableCollection<SetRaceInfoModel>
            {
                new SetRaceInfoModel { Phase = "1/2", RaceDate = fixedTime.ToString("yyyy-M-d H:m:s"), IntervalType = 1 },
                new SetRaceInfoModel { Phase = "1/1", RaceDate = "上轮比赛后30分钟开始", IntervalType = 2 }
            };
            // ConvertEveryTime is private and is reached by name; it yields the MatchAgenda list
            // that CreateRace sends.
            var agenda = (List<MatchAgenda>)TestServer.Invoke(vm, "ConvertEveryTime", rows);

            var reply = TestServer.Call<CreateRaceReq>((onEx, onRes) => new CreateRaceService().CreateRace(1, 7, uid, 1, "周末杯", "123456",
                1, 0, 666, "2030-5-1 0:0:0", "2030-5-2 0:0:0", 1, 8, 3, 10, 1, agenda, onEx, onRes));
            Assert.Equal(72, reply.Header.CommandId);
            Assert.Equal(uid, reply.Body.CreateMatchUserId);
            Assert.Equal("周末杯", reply.Body.MatchName);
            Assert.Equal("123456", reply.Body.MatchPwd);
            Assert.Equal(2, reply.Body.MatchAgendaList.Count);
            var first = reply.Body.MatchAgendaList[0];
            // The fixed row keeps its start as seconds since the epoch, converted with
            // ToSecondsSinceEpoch, and has an IntervalTime of 0.
            Assert.Equal(new object[] { "1/2", 3, 1, fixedTime.ToSecondsSinceEpoch(), 0 },
                new object[] { first.MatchStage, first.BoCount, first.IntervalType, first.BeginTime, first.IntervalTime });
            var second = reply.Body.MatchAgendaList[1];
            // The relative row has BeginTime 0 and takes IntervalTime 30 from its text.
            Assert.Equal(new object[] { "1/1", 3, 2, 0L, 30 },
                new object[] { second.MatchStage, second.BoCount, second.IntervalType, second.BeginTime, second.IntervalTime });
        }

        /// <summary>
        /// Reads the 18 header bytes that follow the 4-byte prefix. packet is this method's own
        /// parameter, so whatever ReadBuffer does through ref does not reach the caller's variable.
        /// </summary>
        private static RespHeader Header(byte[] packet)
        {
            var bytes = BytesReader.ReadBuffer(ref packet, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref bytes);
            return header;
        }

        // ---- rules ------------------------------------------------------------------------

        [Fact]
        public void MyRacesShowEachScheduleOnceWhenTwoRefreshesAnswer()
        {
            Login("race-mine");
            var vm = new MyRaceViewModel();
            var reply = new GetMyWholeRaceResp
            {
                CountTimeAndMatch = new MyRaceInfo
                {
                    ScheduleList = new List<MyRaceScheduleInfo>
                    {
                        new MyRaceScheduleInfo { MatchId = 5, MatchName = "cup" },
                        new MyRaceScheduleInfo { MatchId = 8, MatchName = "league" }
                    }
                }
            };
            TestServer.Invoke(vm, "InitViewData", reply);
            // A second pass with the same reply must not add the schedules again.
            TestServer.Invoke(vm, "InitViewData", reply);

            // RaceNameList starts with an entry of RaceId -1, then holds one entry per schedule, 5
            // and 8, each once. MyRaceItemList likewise holds two items, not four.
            Assert.Equal(new long[] { -1, 5, 8 }, vm.RaceNameList.Select(r => r.RaceId).ToArray());
            Assert.Equal(2, vm.MyRaceItemList.Count);
        }


        [Theory]
        [InlineData("12345", "12345")]
        [InlineData("12a45", null)]
        [InlineData("", "")]
        public void SignUpQqAndMobileTakeDigitsOnly(string typed, string kept)
        {
            // Both setters check the text: "12345" is kept, "12a45" leaves the property null, and
            // the empty string is kept as empty.
            var team = new RaceRegisterViewModel();
            team.TeamLeaderQq = typed;
            team.TeamLeaderMobileNo = typed;
            Assert.Equal(kept, team.TeamLeaderQq);
            Assert.Equal(kept, team.TeamLeaderMobileNo);
        }

        [Fact]
        public void TeamSignUpFillsFiveSlotsAndFreesThem()
        {
            var vm = new RaceRegisterViewModel();
            var members = Enumerable.Range(11, 5).Select(i => new TeamPlayerViewModel { Uid = i, NickName = "p" + i }).ToList();
            foreach (var m in members)
                vm.TeamPlayerCollection.Add(m);
            // Five entrant slots exist once the team is listed, before anyone is picked.
            Assert.Equal(5, vm.EntrantPlayerCollection.Count);

            // Picking each member in turn fills the slots in that order and sets the member's
            // IsSignUp.
            foreach (var m in members)
                vm.PlayerSignUpStatusCommand.Execute(m);
            Assert.Equal(new long[] { 11, 12, 13, 14, 15 }, vm.EntrantPlayerCollection.Select(s => s.Uid));
            Assert.All(members, m => Assert.True(m.IsSignUp));

            // Picking a member again frees the slot; deleting a slot clears the member's flag.
            vm.PlayerSignUpStatusCommand.Execute(members[1]);
            vm.DeletePlayerSignUpCommand.Execute(vm.EntrantPlayerCollection[3]);
            // Free slots show Uid -1: member 12 was picked again, and slot 3, which held 14, was
            // deleted.
            Assert.Equal(new long[] { 11, -1, 13, -1, 15 }, vm.EntrantPlayerCollection.Select(s => s.Uid));
            Assert.False(members[1].IsSignUp);
            Assert.False(members[3].IsSignUp);
        }

        [Theory]
        [InlineData(2, 1, "1")]
        [InlineData(6, 2, "3,1")]
        [InlineData(8, 3, "4,2,1")]
        [InlineData(16, 4, "8,4,2,1")]
        public void RoundsAndTheirPhasesAreCountedFromTheTeamCount(int teams, int rounds, string phases)
        {
            // Expected values: 2 teams give 1 round with phase 1; 6 give 2 rounds, with phases 3
            // then 1; 8 give 3 rounds; 16 give 4, starting at 8.
            Assert.Equal(rounds, (int)TestServer.Invoke(Bare<CreateRaceViewModel>(), "CalculateCount", teams));
            // The time view model is built normally here, with the same team and round counts it
            // is then asked about.
            var numbers = (int[])TestServer.Invoke(new CreateRaceTimeViewModel(teams, rounds, 1), "GetPhaseNumbers", teams, rounds);
            Assert.Equal(phases, string.Join(",", numbers));
        }

        [Fact]
        public void RoundTimesPassOnlyWhenNoRowIsUnsetOrCleared()
        {
            var vm = new CreateRaceTimeViewModel(8, 3, 1);
            // Each row starts with the placeholder text, which ValidationData treats as unset.
            foreach (var phase in new[] { "1/4", "1/2", "1/1" })
                vm.EveryTimeCollection.Add(new SetRaceInfoModel { Phase = phase, RaceDate = "点击设置该轮次时间" });
            Assert.Equal("任何一轮时间不能为空", vm.ValidationData());

            vm.EveryTimeCollection[0].RaceDate = "2030-5-6 19:30:00";
            // A relative second round between two fixed ones counts as set.
            vm.EveryTimeCollection[1].RaceDate = "上轮比赛后30分钟开始";
            vm.EveryTimeCollection[2].RaceDate = "2030-5-7 19:30:00";
            Assert.Equal(string.Empty, vm.ValidationData());

            // SetRaceInfoViewModel clears a later fixed time when an earlier round is set relative to it.
            vm.EveryTimeCollection[2].RaceDate = string.Empty;
            Assert.Equal("任何一轮时间不能为空", vm.ValidationData());
        }

        [Theory]
        [InlineData(1, 1.9, true)]
        [InlineData(1, 2, false)]
        [InlineData(3, 3.99, true)]
        [InlineData(3, 4, false)]
        [InlineData(5, 6.5, true)]
        [InlineData(5, 167, false)]
        [InlineData(5, 168, true)]
        [InlineData(1, -3, true)]
        public void BoTimeGapsFollowTheBoRule(int bo, double hours, bool refused)
        {
            // Cases: BO1 is refused at 1.9 hours and passes at 2. BO3 is refused at 3.99 and
            // passes at 4. BO5 is refused at 6.5 and at 168 but passes at 167. A negative gap is
            // refused.
            var earlier = new DateTime(2030, 1, 1, 10, 0, 0);
            // The fourth slot is the out parameter for the message; reflection writes that message
            // back into args[3] once Invoke returns.
            var args = new object[] { earlier.AddHours(hours), earlier, bo, null };
            var broken = (bool)typeof(SetRaceInfoViewModel).GetMethod("GetCompareResult", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Bare<SetRaceInfoViewModel>(), args);
            Assert.Equal(refused, broken);
            // A refused gap's message starts with the BO name, for example "BO3" for bo 3.
            Assert.Equal(refused, ((string)args[3]).StartsWith("BO" + bo));
        }

        [Fact]
        public void ScheduleTreeHangsEachNodeUnderItsParent()
        {
            var nodes = new List<CreateRaceModel>
            {
                new CreateRaceModel { DiagramId = 1, ParentId = 0, TeamName = "冠军" },
                new CreateRaceModel { DiagramId = 2, ParentId = 1, TeamName = "A" },
                new CreateRaceModel { DiagramId = 3, ParentId = 1, TeamName = "B" },
                new CreateRaceModel { DiagramId = 4, ParentId = 2, TeamName = "C" },
                new CreateRaceModel { DiagramId = 5, ParentId = 0, TeamName = "other root" }
            };
            // CreateRaceDigram is called on the root alone; C ending up under A shows that it
            // descends into the children it attaches.
            TestServer.Invoke(Bare<ScheduleDiagramViewModel>(), "CreateRaceDigram", nodes[0], nodes);

            Assert.Equal(new[] { "A", "B" }, nodes[0].ChildNode.Select(n => n.TeamName));
            Assert.Equal(new[] { "C" }, nodes[1].ChildNode.Select(n => n.TeamName));
            // B has no child, and the second root, with ParentId 0, is not hung under the first
            // root, whose DiagramId is 1.
            Assert.Empty(nodes[2].ChildNode);
            Assert.Empty(nodes[4].ChildNode);
        }

        [Fact]
        public void ConfigStringsParseAsKeyValuePairs()
        {
            // Keys and values come back in the order they appear in the text.
            var create = (Dictionary<string, string>)TestServer.Invoke(Bare<CreateRaceViewModel>(), "ParseStr", "0:666钻石,1:888钻石");
            Assert.Equal(new[] { "0", "1" }, create.Keys);
            Assert.Equal(new[] { "666钻石", "888钻石" }, create.Values);
            // Empty text gives null, not an empty dictionary.
            Assert.Null(TestServer.Invoke(Bare<CreateRaceViewModel>(), "ParseStr", ""));

            // AllRaceViewModel's ParseStr reads the same form but yields BasicModel entries,
            // headed by an extra entry with ModelId -1.
            var filter = (ObservableCollection<BasicModel>)TestServer.Invoke(Bare<AllRaceViewModel>(), "ParseStr", "0:无密码,1:有密码");
            Assert.Equal(new[] { -1, 0, 1 }, filter.Select(b => b.ModelId));
            Assert.Equal(new[] { "---请选择---", "无密码", "有密码" }, filter.Select(b => b.ModelName));
        }

        [Theory]
        [InlineData("", "")]
        [InlineData("12345", "赛事密码不足6位，请重新输入！")]
        [InlineData("123456", "")]
        public void CreatePasswordFollowsTheSignUpPasswordRule(string password, string message)
        {
            // Set directly, since this rule needs no login.
            RaceData.Player = new PlayerModel { Uid = 1, UserName = "race-rule" };
            var dic = new Dictionary<string, string> { { "1", "x" } };
            var vm = new FenneNia.Race.ViewModels.CreateRaceInfoViewModel(dic, dic)
            {
                DicRaceBonus = dic, DicRaceFeeType = new Dictionary<string, string> { { "1", "x" }, { "2", "y" } }, DicTeamNumber = dic, DicRaceType = dic,
                DicRaceProject = new Dictionary<string, BaseGameInfo>()
            };
            // Team count, fee type and name are set to valid values so that only the password
            // decides the message: an empty password passes, five characters fail and six pass.
            vm.CurrentTeamNum = "1";
            vm.CurrentRaceFeeType = "1";
            vm.RaceName = "周末杯";
            vm.RacePassword = password;
            Assert.Equal(message, vm.ValidationData());
        }

        [Fact]
        public void BattleReportReadsMinionsKilledFromItsOwnField()
        {
            // The only player's team 100 matches MyTeamId, so the row goes into MyGamePlayer, and
            // its minions_killed value of 187 must reach MinionsKilled.
            var vm = Bare<RaceReportDetailsViewModel>();
            TestServer.Invoke(vm, "ConvertToRaceReportDetails", new MyRaceReportDetailsInfo
            {
                MyTeamId = 100,
                Gamer_Records = new List<MyRacePlayerReportDetailsInfo>
                {
                    new MyRacePlayerReportDetailsInfo { team = 100, minions_killed = 187, AddCupe = 3 }
                }
            });
            Assert.Equal(187, vm.MyGamePlayer.Single().MinionsKilled);
        }
    }
}
