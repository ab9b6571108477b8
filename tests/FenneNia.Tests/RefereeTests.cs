/*
 * Runs each LOLReferee and TvGreetings service call through TestServer and decodes the raw reply
 * twice. Decoding it as the request type checks the command id and the fields that were sent.
 * Decoding it as the response type shows what a view model reads when the reply carries none of
 * its data. Two header readers follow the two ways the view models read the reply header. Rule
 * tests build models and view models directly and reach private members by reflection, and tests
 * that touch static state reset it in finally blocks: MainViewModel.Shown and the
 * WorkSpaceManagers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Entity.Main;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Entity.TvGreetings;
using FenneNia.Domain.Service;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.LOLReferee.Services;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using Xunit;
using Lol = FenneNia.LOLReferee;
using Tv = FenneNia.TvGreetings;

namespace FenneNia.Tests
{
    /// <summary>
    /// The referee parts (FenneNia.LOLReferee, FenneNia.TvGreetings): each job through its service and the stand-in
    /// server, decoded as the view models decode it, and the rules that run without WPF.
    /// </summary>
    public class RefereeTests
    {
        // ---------- LOLReferee jobs ----------

        [Fact]
        public void PollingAsksForTheMissingLolMatchingOrders()
        {
            TestServer.Login("referee");
            // RefereeViewModel asks for MaxOrderCount (3) minus the cards shown, with a random number.
            var bytes = TestServer.Call((onEx, onRes) => new MatchingOrderService().GetMatchingOrderList(3 - 1, 4711, onEx, onRes));

            var header = HeaderOf(bytes);
            Assert.Equal(200, header.Code);
            Assert.Equal(CommandType.GetMatchOrdersCmdId, header.CommandId);
            // The body after the 22 header bytes is JSON, as the empty request "{}" below shows,
            // so decoding it as the response type leaves any field the request lacks at null.
            var reply = TestServer.Decode<GetMatchingOrdersResp>(bytes);
            Assert.Null(reply.Body.MatchResults); // the view model adds no card for an empty reply
            var req = TestServer.Decode<GetMatchingOrdersReq>(bytes).Body;
            Assert.Equal((int)EnumGameType.LOL, req.GameId);
            Assert.Equal(2, req.Count);
            Assert.Equal(1, req.MatchRandomType);
            Assert.Equal(2, req.UrlType);
            Assert.Equal(4711, req.RandomNum);
        }

        [Fact]
        public void MatchModelsAreAskedForTheLobby()
        {
            TestServer.Login("referee");
            // GameService is called statically; the lobby is asked for with version 0.
            var bytes = TestServer.Call((onEx, onRes) => GameService.GetMatchModelList(EnumGameType.DaTing, 0, onEx, onRes));

            Assert.Equal(CommandType.GetMatchModelList, HeaderOf(bytes).CommandId);
            var req = TestServer.Decode<GetMatchModelListArgsReq>(bytes).Body;
            Assert.Equal((int)EnumGameType.DaTing, req.GameId);
            Assert.Equal(0, req.Version);
            Assert.NotNull(TestServer.Decode<GetMatchModelListArgsResp>(bytes).Body);
        }

        [Fact]
        public void RefereeLevelIsAskedForTheRefereeUid()
        {
            var me = TestServer.Login("referee");
            // The request carries the uid from the login reply.
            var bytes = TestServer.Call((onEx, onRes) => CommonRefereeService.GetCompereInfomation(me.Uid, onEx, onRes));

            Assert.Equal(CommandType.GetCompereInfoCmdId, HeaderOf(bytes).CommandId);
            Assert.Equal(me.Uid, TestServer.Decode<GetCompereInfoReq>(bytes).Body.UserId);
            Assert.Null(TestServer.Decode<CompereInfomations>(bytes).Body.CompereInfomation); // nothing to show
        }

        [Fact]
        public void TakeoverSendsTheCardMatchIdAndAReplyWithoutResultIsARefusal()
        {
            TestServer.Login("referee");
            // The card's match id is a string here, "match-7".
            var bytes = TestServer.Call((onEx, onRes) => new MatchingOrderService().TakeoverMatchingOrder("match-7", onEx, onRes));

            Assert.Equal(CommandType.TakeoverOrderCmdId, HeaderOf(bytes).CommandId);
            var req = TestServer.Decode<TakeoverMatchingOrderReq>(bytes).Body;
            Assert.Equal("match-7", req.MatchId);
            Assert.Equal((int)EnumGameType.LOL, req.GameId);
            // The echoed body has no MatchResult and no Msg; the test treats that as the refusal
            // case.
            var reply = TestServer.Decode<TakeoverMatchingOrderResp>(bytes).Body;
            Assert.Null(reply.MatchResult);
            Assert.Null(reply.Msg);
        }

        [Theory]
        [InlineData(1)] // 队伍1
        [InlineData(0)] // 队伍2
        [InlineData(2)] // 所有人
        public void RefereeChatGoesToTheChosenSide(int side)
        {
            TestServer.Login("referee");
            // The side code and the text are sent unchanged, together with the match id.
            var bytes = TestServer.Call((onEx, onRes) => new TakeoverService().SendMessageReq("match-7", side, "请准备", onEx, onRes));

            // The status code is read the way TakeoverViewModel reads it, and the command id the
            // common way.
            Assert.Equal(ErrorCode.SUCCESS, TakeoverHeaderOf(bytes).Code);
            Assert.Equal(CommandType.RefereeSendMessageCmdId, HeaderOf(bytes).CommandId);
            var req = TestServer.Decode<RefereeMessageReq>(bytes).Body;
            Assert.Equal((int)EnumGameType.LOL, req.GameId);
            Assert.Equal("match-7", req.MatchId);
            Assert.Equal(side, req.Side);
            Assert.Equal("请准备", req.Text);
        }

        [Fact]
        public void FinishingSendsTheOrderHistoryIdAndMatchId()
        {
            TestServer.Login("referee");
            // 88 is the order history id, sent as HistoryId beside the match id.
            var bytes = TestServer.Call((onEx, onRes) => new TakeoverService().TakeoverCompletedReq(88, "match-7", onEx, onRes));

            Assert.Equal(ErrorCode.SUCCESS, TakeoverHeaderOf(bytes).Code);
            Assert.Equal(CommandType.TakeoverCompletedCmdId, HeaderOf(bytes).CommandId);
            var req = TestServer.Decode<OrderCompletedReq>(bytes).Body;
            Assert.Equal(88, req.HistoryId);
            Assert.Equal("match-7", req.MatchId);
            Assert.Equal((int)EnumGameType.LOL, req.GameId);
        }

        [Fact]
        public void LiveUrlIsReadWithAnEmptyRequest()
        {
            TestServer.Login("referee");
            // Takes nothing besides the callbacks, so the request body is empty.
            var bytes = TestServer.Call((onEx, onRes) => new SettingService().GetRefereeConfigReq(onEx, onRes));

            Assert.Equal(CommandType.GetRefereeConfigCmdId, HeaderOf(bytes).CommandId);
            // Everything after the 4-byte prefix and the 18-byte header is the body, here the two
            // characters "{}".
            Assert.Equal("{}", System.Text.Encoding.UTF8.GetString(bytes, 22, bytes.Length - 22));
            Assert.Null(TestServer.Decode<GetRefereeSettingResp>(bytes).Body.Url);
        }

        [Theory]
        [InlineData(1)] // Live订单
        [InlineData(2)] // 自动获取
        public void LiveUrlIsSavedWithTheChosenType(int type)
        {
            TestServer.Login("referee");
            // Echo gets the command id to expect and returns the body as SetRefereeConfigReq; the
            // URL becomes Content and the chosen type becomes Type.
            var req = TestServer.Echo<SetRefereeConfigReq>(CommandType.SetRefereeConfigCmdId,
                (onEx, onRes) => new SettingService().SetRefereeConfigReq("http://127.0.0.1/live", type, onEx, onRes));
            Assert.Equal("http://127.0.0.1/live", req.Content);
            Assert.Equal(type, req.Type);
        }

        [Fact]
        public void HistoryIsAskedForLol()
        {
            TestServer.Login("referee");
            // History takes only the callbacks; the game id is filled in as LOL.
            var bytes = TestServer.Call((onEx, onRes) => new HistoryOrdersService().GetRefreeOrderList(onEx, onRes));

            Assert.Equal(CommandType.GetRefereeOrdersCmdId, HeaderOf(bytes).CommandId);
            Assert.Equal((int)EnumGameType.LOL, TestServer.Decode<GetHistoryOrderListReq>(bytes).Body.GameId);
            // Histories comes back empty rather than null, unlike the other reply fields these
            // tests check.
            Assert.Empty(TestServer.Decode<GetHistoryOrderListResp>(bytes).Body.Histories);
        }

        [Fact]
        public void RefereeCreatesALolRoom()
        {
            TestServer.Login("referee");
            // CreateRoom takes the result callback first and the error callback last, unlike the
            // other services; false and 1 become IsTeam and Type.
            var bytes = TestServer.Call((onEx, onRes) => new MatchingOrderService().CreateRoom(onRes, false, 1, onEx));

            Assert.Equal(CommandType.CreateRoom, HeaderOf(bytes).CommandId);
            var req = TestServer.Decode<CreateRoomReq>(bytes).Body;
            Assert.False(req.IsTeam);
            Assert.Equal(1, req.Type);
            Assert.Equal((int)EnumGameType.LOL, req.GameId);
        }

        [Fact]
        public void RefereeJoinsALolRoomByItsNumber()
        {
            TestServer.Login("referee");
            // Room number "10086" with an empty password, sent as RoomName and Pwd.
            var bytes = TestServer.Call((onEx, onRes) => new MatchingOrderService().JoinRoom(onRes, "10086", "", false, 1, onEx));

            Assert.Equal(CommandType.JoinRoom, HeaderOf(bytes).CommandId);
            var req = TestServer.Decode<JoinRoomReq>(bytes).Body;
            Assert.Equal("10086", req.RoomName);
            Assert.Equal("", req.Pwd);
            Assert.False(req.IsTeam);
            Assert.Equal(1, req.Type);
            Assert.Equal((int)EnumGameType.LOL, req.GameId);
        }

        [Fact]
        public void GameAccountIsBoundInTheChosenRegionAndSetAsDefault()
        {
            TestServer.Login("referee");
            // Region 5 and the role name go out with the LOL game id.
            var bind = TestServer.Call((onEx, onRes) => GameService.BindingMyGameAccount(EnumGameType.LOL, 5, "Faker", onEx, onRes));
            Assert.Equal(CommandType.BindGameAccount, HeaderOf(bind).CommandId);
            var bindReq = TestServer.Decode<BindGameAccountInfoArgsReq>(bind).Body;
            Assert.Equal((int)EnumGameType.LOL, bindReq.GameId);
            Assert.Equal(5, bindReq.RegionId);
            Assert.Equal("Faker", bindReq.NickName);

            // 77 is the id of a bound account, sent as BindId.
            var def = TestServer.Call((onEx, onRes) => GameService.SetDefaultGameAccount(EnumGameType.LOL, 77, onEx, onRes));
            Assert.Equal(CommandType.SetDefaultGameAccount, HeaderOf(def).CommandId);
            Assert.Equal(77, TestServer.Decode<SetDefaultBindAccountArgsReq>(def).Body.BindId);

            // GameAreaViewModel loads both lists first: the regions (11) and my bound accounts (10).
            Assert.Equal(CommandType.GetRegionList, HeaderOf(TestServer.Call(GameService.GetAreasList)).CommandId);
            // The bound-account list is asked for per game.
            var mine = TestServer.Call((onEx, onRes) => GameService.GetMyAreasList(EnumGameType.LOL, onEx, onRes));
            Assert.Equal(CommandType.GetGameBindInfo, HeaderOf(mine).CommandId);
            Assert.Equal((int)EnumGameType.LOL, TestServer.Decode<GetGameBindInfoReq>(mine).Body.GameId);
        }

        [Theory]
        [InlineData(false, "", "请选择大区")]
        [InlineData(false, "Faker", "请选择大区")]
        [InlineData(true, "", "请输入角色名称")]
        public void BindingNeedsARegionAndARoleName(bool regionChosen, string name, string message)
        {
            TestServer.Login("referee");
            // The command checks the region before the name. Without a region, both an empty and a
            // filled name get the region message; only with a region does an empty name get its
            // own message.
            var vm = new Lol.ViewModels.GameAreaViewModel { MyName = name };
            if (regionChosen)
            {
                vm.SelectedAreaItem = new Lol.Models.AreaModel { RegionId = 5, AreaName = "华东" };
            }

            vm.AddAreaCmd.Execute(null);

            Assert.Equal(message, vm.ResDescription);
        }

        [Fact]
        public void ChangeWorkSpaceSwitchesOnlyThePartOnScreen()
        {
            // Both parts answer "ChangeWorkSpace" with the same code; TvGreetings' runs here (LOLReferee's builds the WPF-bound
            // RefereeViewModel). The page built last is the one on screen; unregistering clears it.
            var hidden = new Tv.ViewModels.MainViewModel();
            var shown = new Tv.ViewModels.MainViewModel();
            // Records each property change so the test can see which view model reacted.
            var switched = new List<string>();
            hidden.PropertyChanged += (s, e) => switched.Add("hidden." + e.PropertyName);
            shown.PropertyChanged += (s, e) => switched.Add("shown." + e.PropertyName);
            try
            {
                MessageManager.SendMessage("ChangeWorkSpace", "记录");
                // Only the view model built last raises CurrWorkSpace, and its new page is a
                // HistoryOrdersViewModel.
                Assert.Equal(new[] { "shown.CurrWorkSpace" }, switched);
                Assert.IsType<Tv.ViewModels.HistoryOrdersViewModel>(shown.CurrWorkSpace);
                // The page shown is the instance the TvGreetings WorkSpaceManager holds under that
                // key.
                Assert.Same(shown.CurrWorkSpace, Tv.Common.WorkSpaceManager.GetByKey("记录"));

                switched.Clear();
                // With the static Shown cleared, no view model reacts to the message.
                Tv.ViewModels.MainViewModel.Shown = null;
                MessageManager.SendMessage("ChangeWorkSpace", "记录");
                Assert.Empty(switched);
            }
            finally
            {
                // Resets the static state so later tests find no page on screen and an empty
                // manager.
                Tv.ViewModels.MainViewModel.Shown = null;
                Tv.Common.WorkSpaceManager.Clear();
            }
        }

        // ---------- TvGreetings jobs ----------

        [Fact]
        public void ReceptionOrdersAreAskedForTheMissingCards()
        {
            TestServer.Login("anchor");
            // The arguments become GameId, Count, MatchRandomType and UrlType in that order;
            // GameId is compared as a long here.
            var bytes = TestServer.Call((onEx, onRes) => new Tv.Services.ReceptionService().GetReceptionOrders((int)EnumGameType.LOL, 3, 1, 0, onEx, onRes));

            Assert.Equal(CommandType.GetMatchOrdersCmdId, HeaderOf(bytes).CommandId);
            var req = TestServer.Decode<GetReceptionOrderReq>(bytes).Body;
            Assert.Equal((long)EnumGameType.LOL, req.GameId);
            Assert.Equal(3, req.Count);
            Assert.Equal(1, req.MatchRandomType);
            Assert.Equal(0, req.UrlType);
            Assert.Null(TestServer.Decode<GetReceptionOrderResp>(bytes).Body.RefereeReceiveInfoList); // no card added
        }

        [Fact]
        public void TakingAReceptionOrderSendsTheUserIdAndAReplyWithoutOrderFails()
        {
            TestServer.Login("anchor");
            // The order id goes out as OrderId, and the echoed body has no RefereeReceiveInfo,
            // which is the failure case.
            var bytes = TestServer.Call((onEx, onRes) => new Tv.Services.OrderService().GetOrder(1234, onEx, onRes));

            Assert.Equal(CommandType.RefereeManagerOrderCmdId, HeaderOf(bytes).CommandId);
            Assert.Equal(1234, TestServer.Decode<RefereeManagerOrderReq>(bytes).Body.OrderId);
            Assert.Null(TestServer.Decode<RefereeManagerOrderResp>(bytes).Body.RefereeReceiveInfo); // "接管失败！"
        }

        [Fact]
        public void TvGreetingsHistoryIsAskedForLol()
        {
            TestServer.Login("anchor");
            var bytes = TestServer.Call((onEx, onRes) => new Tv.Services.OrderService().GetRefereeOrderList(onEx, onRes));

            Assert.Equal(CommandType.GetRefereeOrdersCmdId, HeaderOf(bytes).CommandId);
            Assert.Equal((int)EnumGameType.LOL, TestServer.Decode<GetHistoryOrderListReq>(bytes).Body.GameId);
        }

        [Fact]
        public void ChannelIsCreatedWithTheGivenId()
        {
            TestServer.Login("anchor");
            // The channel id 9001 is sent as ChannelId.
            var bytes = TestServer.Call((onEx, onRes) => new Tv.Services.OrderService().CreateChannel(9001, onEx, onRes));

            Assert.Equal(CommandType.CreateChannelCmdId, HeaderOf(bytes).CommandId);
            Assert.Equal(9001, TestServer.Decode<CreateChannelReq>(bytes).Body.ChannelId);
        }

        // ---------- rules ----------

        [Theory]
        [InlineData(1, "个人", "新手竞技场", "已结束")]
        [InlineData(2, "战队", "高级竞技场", "----")]
        [InlineData(3, "----", "大师竞技场", "----")]
        [InlineData(0, "----", "----", "进行中")]
        public void OrderCodesBecomeLabels(int id, string team, string match, string status)
        {
            // Both parts' OrderModel classes are expected to map each code the same way. An
            // unknown code gives "----" for team and match, and among these cases only 0 and 1 get
            // a status label.
            var lol = new Lol.Models.OrderModel();
            var tv = new Tv.Models.OrderModel();
            Assert.Equal(new[] { team, match, status }, new[] { lol.GetTeamTypeFromId(id), lol.GetMatchTypeFromId(id), lol.GetStatusFromId(id) });
            Assert.Equal(new[] { team, match, status }, new[] { tv.GetTeamTypeFromId(id), tv.GetMatchTypeFromId(id), tv.GetStatusFromId(id) });
        }

        [Fact]
        public void HistoryRowsGetPlaceholdersAndLocalTimes()
        {
            // 1,700,000,000,000 ms after the Unix epoch. The expected text is made by the same
            // UTC-to-local conversion and default ToString, so it follows the machine's time zone
            // and culture.
            var ms = 1700000000000L;
            var expected = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(ms).ToLocalTime().ToString();
            // The same checks run against both parts' history view models.
            foreach (var vm in new object[] { new Lol.ViewModels.HistoryOrdersViewModel(), new Tv.ViewModels.HistoryOrdersViewModel() })
            {
                // An info with no area, commission or times gets "----" for the area and both
                // times, and "0" for the commission. Type 1, MatchModel 2 and CoinsBet 100 become
                // the labels from the rule above and "100".
                var empty = ToOrderModel(vm, new HistoryOrderInfo { Type = 1, MatchModel = 2, CoinsBet = 100, Status = 1 });
                Assert.Equal("----", Prop(empty, "GameAear"));
                Assert.Equal("0", Prop(empty, "Commission"));
                Assert.Equal("----", Prop(empty, "StartTime"));
                Assert.Equal("----", Prop(empty, "EndTime"));
                Assert.Equal("个人", Prop(empty, "TeamType"));
                Assert.Equal("高级竞技场", Prop(empty, "MatchType"));
                Assert.Equal("100", Prop(empty, "Deposit"));

                // Filled fields pass through unchanged, and both millisecond times become the
                // expected local text.
                var full = ToOrderModel(vm, new HistoryOrderInfo { GameAreaName = "华东", Commission = "5", CreateTimeExt = ms, EndTimeExt = ms });
                Assert.Equal("华东", Prop(full, "GameAear"));
                Assert.Equal("5", Prop(full, "Commission"));
                Assert.Equal(expected, Prop(full, "StartTime"));
                Assert.Equal(expected, Prop(full, "EndTime"));
            }
        }

        [Fact]
        public void EachHistoryFilterReplacesTheOthers()
        {
            var vm = new Lol.ViewModels.HistoryOrdersViewModel();
            // _tempOrdersList is the private full list the filters draw from; rows are added to it
            // directly.
            var all = (List<Lol.Models.OrderModel>)typeof(Lol.ViewModels.HistoryOrdersViewModel)
                .GetField("_tempOrdersList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(vm);
            all.Add(new Lol.Models.OrderModel { GameAear = "华东", MatchType = "新手竞技场", Deposit = 100 });
            all.Add(new Lol.Models.OrderModel { GameAear = "华北", MatchType = "新手竞技场", Deposit = 50 });
            all.Add(new Lol.Models.OrderModel { GameAear = "华东", MatchType = "大师竞技场", Deposit = 50 });

            // Each selection filters the full list by that field alone: the area gives rows 0 and
            // 2, the match type rows 0 and 1, and deposit 50 rows 1 and 2.
            vm.SelectedAreaName = "华东";
            Assert.Equal(new[] { all[0], all[2] }, vm.OrdersList);
            vm.SelectedMatchName = "新手竞技场";
            Assert.Equal(new[] { all[0], all[1] }, vm.OrdersList);
            vm.SelectedMatchGold = 50;
            Assert.Equal(new[] { all[1], all[2] }, vm.OrdersList);
            // Setting the area filter to null matches no row, so the list ends empty.
            vm.SelectedAreaName = null;
            Assert.Empty(vm.OrdersList);
        }

        [Fact]
        public void WorkSpaceManagerKeepsTheFirstAndReleasesAllOnClear()
        {
            // Two distinct workspaces, so the Release counts show which one the manager kept.
            var first = new FakeWorkSpace();
            var second = new FakeWorkSpace();
            try
            {
                Lol.Common.WorkSpaceManager.Add("裁判", first);
                // A second Add under the same key keeps the first workspace.
                Lol.Common.WorkSpaceManager.Add("裁判", second);
                Assert.Same(first, Lol.Common.WorkSpaceManager.GetByKey("裁判"));
                Assert.Null(Lol.Common.WorkSpaceManager.GetByKey("接管"));
            }
            finally
            {
                // Clear releases each stored workspace and empties the manager, so it also runs in
                // finally.
                Lol.Common.WorkSpaceManager.Clear();
            }
            // The stored workspace is released once, and the second, which was never stored, is
            // never released.
            Assert.Equal(1, first.Released);
            Assert.Equal(0, second.Released);
            Assert.Null(Lol.Common.WorkSpaceManager.GetByKey("裁判"));
        }


        // ---------- helpers ----------

        private class FakeWorkSpace : IWorkSpace
        {
            /// <summary>
            /// Counts Release calls, which the manager test reads after Clear.
            /// </summary>
            public int Released;
            public string Name => "fake";
            public void Refresh() { }
            public void ClearUp() { }
            public void Release() { Released++; }
        }

        /// <summary>The reply header as most view models read it: ReadBuffer(ref bytes, 4, 18).</summary>
        private static RespHeader HeaderOf(byte[] bytes)
        {
            // bytes is this method's own parameter, so ReadBuffer's ref does not reach the
            // caller's variable.
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            return header;
        }

        /// <summary>The reply header as TakeoverViewModel reads it: the length-prefixed form and Header.Length.</summary>
        private static RespHeader TakeoverHeaderOf(byte[] bytes)
        {
            var headBytes = BytesReader.ReadBuffer(ref bytes, 4);
            // The header is taken as the last Header.Length bytes of what the first read returned.
            var validHeadBuffer = BytesReader.ReadBuffer(ref headBytes, headBytes.Length - Header.Length, Header.Length);
            var header = new RespHeader();
            header.Deserialize(ref validHeadBuffer);
            return header;
        }

        private static object ToOrderModel(object vm, HistoryOrderInfo info)
        {
            // ToOrderModel is private on both history view models and is called by name, so one
            // helper serves either part.
            return vm.GetType().GetMethod("ToOrderModel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vm, new object[] { info });
        }

        private static string Prop(object model, string name)
        {
            // Returns the property's ToString, or null when the property is null.
            return model.GetType().GetProperty(name).GetValue(model)?.ToString();
        }
    }
}
