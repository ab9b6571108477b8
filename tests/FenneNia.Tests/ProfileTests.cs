/*
 * Drives the profile services and view models after a login through TestServer. Each service reply
 * is decoded as the request type, so the assertions check the command id in the header and the
 * fields the service put in the body. The private ParseStr is reached by name through
 * TestServer.Invoke. The workspace test goes through Messenger.Default and must unregister its
 * view model when it is done.
 */
using System.Collections.Generic;
using FenneNia.Domain.Entity.Player;
using FenneNia.Domain.Entity.Profile;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Profile.Services;
using FenneNia.Profile.ViewModels;
using Xunit;

namespace FenneNia.Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so every test gets its own
        /// RecordService.
        /// </summary>
        private readonly RecordService _records = new RecordService();

        [Fact]
        public void ProfileIsSearchedByName()
        {
            TestServer.Login("profile-search");
            var reply = TestServer.Call<GetUserRecordInfoReq>((onEx, onRes) => _records.SearchUserInfo("alice", onEx, onRes));

            // Search and record lookup both send GetUserRecordInfoReq; only the command id tells
            // them apart, 301 here and 303 below.
            Assert.Equal(301, reply.Header.CommandId);
            Assert.Equal("alice", reply.Body.UserName);
        }

        [Fact]
        public void RecordsOfTheChosenMatchAreAskedWithGameTypeAndName()
        {
            TestServer.Login("profile-records");
            var reply = TestServer.Call<GetUserRecordInfoReq>((onEx, onRes) => _records.GetUserRecord(3, 1, "Spring Cup", "alice", onEx, onRes));

            Assert.Equal(303, reply.Header.CommandId);
            // Comparing two arrays checks all four fields in one assertion, in the same order as
            // the arguments 3, 1, "Spring Cup", "alice".
            Assert.Equal(new object[] { 3, 1, "Spring Cup", "alice" },
                new object[] { reply.Body.GameId, reply.Body.RecordType, reply.Body.MatchName, reply.Body.UserName });
        }

        [Fact]
        public void AvatarChangeSendsTheUserAndTheAvatar()
        {
            var me = TestServer.Login("profile-avatar");
            var reply = TestServer.Call<ChangePlayerAvatarReq>((onEx, onRes) => new PlayerInfoService().ChangePlayerAvatar(me.Uid, 5, onEx, onRes));

            Assert.Equal(86, reply.Header.CommandId);
            Assert.Equal(me.Uid, reply.Body.UserId);
            Assert.Equal(5, reply.Body.AvatarId);
        }

        [Theory]
        [InlineData("1:排位赛,2:友谊赛", new[] { "1=排位赛", "2=友谊赛" })]
        [InlineData("", null)]
        public void RecordTypesAreParsedFromKeyValuePairs(string text, string[] expected)
        {
            var parsed = (Dictionary<string, string>)TestServer.Invoke(new ProfileViewModel(), "ParseStr", text);

            // Each pair becomes "key=value" in the dictionary's order, and a null result stays
            // null, so the empty-text case expects null rather than an empty array.
            Assert.Equal(expected, parsed == null ? null : new List<string>(System.Linq.Enumerable.Select(parsed, p => p.Key + "=" + p.Value)).ToArray());
        }

        [Fact]
        public void UnknownWorkspaceNameKeepsTheCurrentOne()
        {
            var vm = new MainViewModel();
            try
            {
                var profile = vm.CurrWorkSpace;

                Messenger.Default.Send("未知", "ChangeWorkSpace");
                Assert.Same(profile, vm.CurrWorkSpace);
                Messenger.Default.Send("个人主页", "ChangeWorkSpace");
                Assert.Same(profile, vm.CurrWorkSpace);
            }
            finally
            {
                // Unregistering in finally keeps this view model from reacting to ChangeWorkSpace
                // messages sent by later tests, even when an assertion fails.
                Messenger.Default.Unregister(vm);
            }
        }
    }
}
