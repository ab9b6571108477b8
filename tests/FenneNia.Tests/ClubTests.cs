/*
 * Checks the club features one request at a time. Each Fact logs in before its first Echo, builds
 * a Club service and hands one of its Args methods to TestServer.Echo together with the command
 * code. Echo returns the body the test server got, typed, so each assert compares a field the
 * service wrote with the argument it was given. The Theory tests do no networking at all. They
 * create view models with FormatterServices.GetUninitializedObject, so no constructor runs, set
 * only the fields the test needs, and call private rule methods through reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using FenneNia.Club.Models;
using FenneNia.Club.Services;
using FenneNia.Club.ViewModels;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Entity.Club.Team;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Entity.Main;
using Xunit;

namespace FenneNia.Tests
{
    /// <summary>
    /// The club jobs through the Club services, NetCore and the stand-in server (which echoes each
    /// request body), with the values the view models send; and the club rules that run without WPF.
    /// </summary>
    public class ClubTests
    {
        /// <summary>
        /// One club id used as a request argument across the tests, so every echoed ClubId can be
        /// checked against a single known value. The listing test's record uses the string "42" for
        /// the same reason.
        /// </summary>
        private const long ClubId = 42;

        /// <summary>
        /// Returns the login reply. Tests that send a uid or user name take them from it, which is
        /// why the create and notice asserts expect "club-player" rather than a typed name.
        /// </summary>
        private static LoginResp Login() => TestServer.Login("club-player");

        [Fact]
        public void LoadOwnClubAndItsRules()
        {
            var me = Login();
            var service = new GetClubInfoService();

            // GetClubModelListArgs takes the uid ahead of the two callbacks, so a lambda adapts it
            // to Echo's callback shape. The echoed GetClubReq must carry that same uid.
            var club = TestServer.Echo<GetClubReq>((short)C2SCode.GetClubReq, (ex, res) => service.GetClubModelListArgs(me.Uid, ex, res));
            Assert.Equal(me.Uid, club.Uid);

            // This Args method takes only the two callbacks, so the method group is passed as it
            // is. No field is asserted; the call only has to go through Echo.
            TestServer.Echo<GetClubLevelRuleReq>((short)C2SCode.GetClubLevelRuleReq, service.GetClubLevelPrivilegeImageArgs);
        }

        [Fact]
        public void JoinClubRecommendedSearchAndApply()
        {
            var me = Login();
            var service = new JoinClubService();

            // The limit list takes no arguments of its own, so nothing in its body is asserted.
            TestServer.Echo<GetClubLimitReq>((short)C2SCode.GetClubLimitReq, service.GetClubLimitListArgs);

            // JoinClubViewModel's default sort, until a column header is clicked.
            var search = TestServer.Echo<GetClubByNameReq>((short)C2SCode.GetClubByNameReq, (ex, res) => service.GetClubByNameArgs("红队", " integral asc", me.Uid, ex, res));
            Assert.Equal("红队", search.ClubName);
            // Sort goes out exactly as given, leading space included; trimming it in the service
            // would make this assert fail.
            Assert.Equal(" integral asc", search.Sort);

            // The applicant goes in FromId and the target club in ClubId; both are checked so a
            // swapped pair of ids is caught.
            var apply = TestServer.Echo<ApplyClubReq>((short)C2SCode.ApplyClubReq, (ex, res) => service.ApplyClubArgs(me.Uid, ClubId, ex, res));
            Assert.Equal(me.Uid, apply.FromId);
            Assert.Equal(ClubId, apply.ClubId);
        }

        [Fact]
        public void CreateClubBadgesNameCheckAndCreate()
        {
            var me = Login();
            var service = new CreateNewClubService();

            // The badge list request carries no arguments, so it is only run through Echo.
            TestServer.Echo<GetBadgeReq>((short)C2SCode.GetBadge, service.GetBadgeArgs);

            // ClubAddViewModel reads 200 as "name taken" and only 201 goes on to create.
            var check = TestServer.Echo<CheckClubNameReq>((short)C2SCode.CheckClubName, (ex, res) => service.CheckClubNameArgs("红队", ex, res));
            // The name check sends only ClubName; no uid is involved.
            Assert.Equal("红队", check.ClubName);

            // The badge path "P/1-1.jpg" is sent as its last segment.
            var create = TestServer.Echo<CreateClubReq>((short)C2SCode.CreateClub, (ex, res) => service.CreateClubArgs(me.Uid, "红队", "简介", me.UserName, "1-1.jpg", ex, res));
            // The five arguments map in order to Uid, ClubName, ClubIntro, UserName and Photo. The
            // user name comes from the login reply, so it is the logged-in name and not anything
            // typed.
            Assert.Equal(me.Uid, create.Uid);
            Assert.Equal("红队", create.ClubName);
            Assert.Equal("简介", create.ClubIntro);
            Assert.Equal("club-player", create.UserName);
            Assert.Equal("1-1.jpg", create.Photo);
        }

        [Fact]
        public void ClubPerksAndNoticeEdit()
        {
            var me = Login();
            var service = new PlayerClubService();

            // Level 3 is passed straight through as the request's Level field.
            var perks = TestServer.Echo<GetClubLevelPrivilegeReq>((short)C2SCode.GetClubLevelPrivilegeReq, (ex, res) => service.GetClubLevelPrivilegeArgs(3, ex, res));
            Assert.Equal(3, perks.Level);

            var notice = TestServer.Echo<EditClubAnnouncementReq>((short)C2SCode.EditClubAnnouncementReq,
                (ex, res) => service.EditClubAnnouncement(ClubId, "新公告", "旧公告", me.UserName, ex, res));
            // The notice request carries both texts, the new one in Notice and the previous one in
            // OldNotice, plus the editor's name, so all four fields are checked.
            Assert.Equal(ClubId, notice.ClubId);
            Assert.Equal("新公告", notice.Notice);
            Assert.Equal("旧公告", notice.OldNotice);
            Assert.Equal("club-player", notice.UserName);
        }

        [Fact]
        public void MemberListAndQuit()
        {
            var service = new PlayerClubService();
            Login();

            // The member list is requested by club id alone.
            Assert.Equal(ClubId, TestServer.Echo<GetClubMemberReq>((short)C2SCode.GetClubMemberReq, (ex, res) => service.GetClubMemberArgs(ClubId, ex, res)).ClubId);
            // QuitClub sends only the member id, 7 here, as MemberId; it takes no club id.
            Assert.Equal(7, TestServer.Echo<QuitClubReq>((short)C2SCode.QuitClubReq, (ex, res) => service.QuitClub(7, ex, res)).MemberId);
        }

        [Fact]
        public void SetMemberRole()
        {
            var service = new ManageClubMemberService();
            Login();

            TestServer.Echo<GetClubJobReq>((short)C2SCode.GetClubJobReq, service.GetClubJobArgs);
            // SetClubRoleView sends the row's PlayId and WebRoleId and the chosen job's JobName.
            var set = TestServer.Echo<SetClubMemberJobReq>((short)C2SCode.SetClubMemberJobReq, (ex, res) => service.SetClubMemberJobArgs(1001, 4, "JOB_02", ex, res));
            // 1001 becomes TargetId and 4 becomes TargetJobId, the row's PlayId and WebRoleId; the
            // job name travels as a string.
            Assert.Equal(1001, set.TargetId);
            Assert.Equal(4, set.TargetJobId);
            Assert.Equal("JOB_02", set.JobName);
        }

        [Fact]
        public void KickAndTransferMember()
        {
            var service = new ManageClubMemberService();
            Login();

            // KickClubMember(1001, 2) sends the member as TargetId and the second argument as
            // SetJobId.
            var kick = TestServer.Echo<KickClubMemberReq>((short)C2SCode.KickClubMemberReq, (ex, res) => service.KickClubMember(1001, 2, ex, res));
            Assert.Equal(1001, kick.TargetId);
            Assert.Equal(2, kick.SetJobId);

            // TransferClub(1001, 1, 4) maps its three numbers in order to TargetId, SetJobId and
            // TargetJobId.
            var transfer = TestServer.Echo<TransferClubReq>((short)C2SCode.TransferClubReq, (ex, res) => service.TransferClub(1001, 1, 4, ex, res));
            Assert.Equal(1001, transfer.TargetId);
            Assert.Equal(1, transfer.SetJobId);
            Assert.Equal(4, transfer.TargetJobId);
        }

        [Fact]
        public void ClubApplications()
        {
            var service = new ManageApplayPlayerService();
            Login();

            TestServer.Echo<GetApplyListReq>((short)C2SCode.GetApplyListReq, service.GetApplyListArgs);
            // Agree sends one id with status 1; disagree-all sends every shown id with status 2.
            var agree = TestServer.Echo<ManageApplyClubReq>((short)C2SCode.ManageApplyClubReq, (ex, res) => service.ManageApplArgs(new List<long> { 5 }, 1, ClubId, ex, res));
            Assert.Equal(new List<long> { 5 }, agree.ApplyIds);
            Assert.Equal(1, agree.Status);
            Assert.Equal(ClubId, agree.ClubId);
            var all = TestServer.Echo<ManageApplyClubReq>((short)C2SCode.ManageApplyClubReq, (ex, res) => service.ManageApplArgs(new List<long> { 5, 6 }, 2, ClubId, ex, res));
            Assert.Equal(new List<long> { 5, 6 }, all.ApplyIds);
            Assert.Equal(2, all.Status);
        }

        [Fact]
        public void InviteToClub()
        {
            var me = Login();
            var service = new InviteClubMemberService();

            // The buddy list comes from the IM command set (GetBuddyList), not a club-specific
            // one, and only has to go through Echo.
            TestServer.Echo<GetBuddyListReq>((short)C2SCode.GetBuddyList, service.GetBuddiesListRequest);
            // The invitee is named, not numbered: "bob" is sent as TargetName beside the inviter's
            // uid and the club id.
            var invite = TestServer.Echo<InviteClubMemberReq>((short)C2SCode.InviteClubMemberReq, (ex, res) => service.InviteClubMemberArgs(me.Uid, "bob", ClubId, ex, res));
            Assert.Equal(me.Uid, invite.FromId);
            Assert.Equal("bob", invite.TargetName);
            Assert.Equal(ClubId, invite.ClubId);
        }

        [Fact]
        public void AnswerClubInvitation()
        {
            Login();
            // ControlContentViewModel answers Yes with 1, anything else with 2, for the invitation's ApplyId.
            var answer = TestServer.Echo<ManageInviteMemberReq>((short)C2SCode.ManageInviteMemberReq, (ex, res) => new GetClubInfoService().ManageInviteClubArgs(123, 1, ex, res));
            Assert.Equal(123, answer.ApplyId);
            Assert.Equal(1, answer.Status);
        }

        [Fact]
        public void TeamListsAndCreate()
        {
            Login();
            var common = new CorpCommonService();
            var teams = new ClubTeamService();
            var manage = new ManageCorpsService();

            TestServer.Echo<GetGameReq>((short)C2SCode.GetGame, common.GetGameArgs);
            // The club's team list and the viewer's own teams are both asked by club id plus game
            // id 1, and both echo those two fields.
            var club = TestServer.Echo<GetClubTeamReq>((short)C2SCode.GetClubTeam, (ex, res) => teams.GetClubTeamInfoArgs(ClubId, 1, ex, res));
            Assert.Equal(ClubId, club.ClubId);
            Assert.Equal(1, club.GameId);
            var mine = TestServer.Echo<GetTeamByUserReq>((short)C2SCode.GetTeamByUser, (ex, res) => teams.GetTeamByUserIdArgs(ClubId, 1, ex, res));
            Assert.Equal(ClubId, mine.ClubId);
            Assert.Equal(1, mine.GameId);
            // The team count is asked by club id only.
            Assert.Equal(ClubId, TestServer.Echo<GetCountClubTeamReq>((short)C2SCode.GetCountClubTeamReq, (ex, res) => manage.GetCountTeamNumberArgs(ClubId, ex, res)).ClubId);
            // CreateTeam takes the game id first and the name second, and sends no club id.
            var create = TestServer.Echo<CreateTeamReq>((short)C2SCode.CreateTeamReq, (ex, res) => manage.CreateTeam(1, "一队", ex, res));
            Assert.Equal("一队", create.TeamName);
            Assert.Equal(1, create.GameId);
        }

        [Fact]
        public void TeamApplyAndAnswers()
        {
            Login();
            var teams = new ClubTeamService();

            // ApplyTeam(1, 9): game id first, team id second.
            var apply = TestServer.Echo<ApplyTeamReq>((short)C2SCode.ApplyTeam, (ex, res) => teams.ApplyTeam(1, 9, ex, res));
            Assert.Equal(1, apply.GameId);
            Assert.Equal(9, apply.TeamId);
            // CorpsViewModel answers an application (57) or an invitation (67): 1 accepts, 2 refuses.
            var accept = TestServer.Echo<ManageJoinTeamReq>((short)C2SCode.ManageJoinTeam, (ex, res) => teams.ManageApplaynTeam(77, 1, ex, res));
            Assert.Equal(77, accept.ApplyId);
            Assert.Equal(1, accept.Status);
            var refuse = TestServer.Echo<ManageJoinTeamReq>((short)C2SCode.ManageInviteTeam, (ex, res) => teams.ManageInviteTeam(78, 2, ex, res));
            Assert.Equal(78, refuse.ApplyId);
            Assert.Equal(2, refuse.Status);
        }

        [Fact]
        public void TeamMembersKickCaptainLimitAndDissolve()
        {
            // The calls below don't depend on one another: each assert reads only the echoed body
            // of its own request. Team 9 can therefore be dissolved and then quit in the same
            // test.
            Login();
            var common = new CorpCommonService();
            var teams = new ClubTeamService();
            var manage = new ManageCorpsService();
            var members = new ManageTeamMemberService();
            var invite = new InviteCropsService();

            Assert.Equal(9, TestServer.Echo<GetTeamMemberReq>((short)C2SCode.GetTeamMember, (ex, res) => common.GetTeamMember(9, ex, res)).TeamId);
            // Friends that can be invited are listed by club id and game id. The invite itself
            // then names its target and sends the game id, but not the team.
            var friends = TestServer.Echo<GetClubFriendReq>((short)C2SCode.GetClubFriendReq, (ex, res) => invite.GetClubFriend(ClubId, 1, ex, res));
            Assert.Equal(ClubId, friends.ClubId);
            Assert.Equal(1, friends.GameId);
            var invited = TestServer.Echo<InviteTeamMemberReq>((short)C2SCode.InviteTeamMemberReq, (ex, res) => invite.InviteTeamMember(1, "bob", ex, res));
            Assert.Equal("bob", invited.TargetName);
            Assert.Equal(1, invited.GameId);
            // ManageTeamMember and KickTeamMember both key on team 9; the kick adds the target's
            // name.
            Assert.Equal(9, TestServer.Echo<ManageTeamMemberReq>((short)C2SCode.ManageTeamMemberReq, (ex, res) => members.ManageTeamMember(9, ex, res)).TeamId);
            var kick = TestServer.Echo<KickTeamMemberReq>((short)C2SCode.KickTeamMemberReq, (ex, res) => members.KickTeamMember(9, "bob", ex, res));
            Assert.Equal(9, kick.TeamId);
            Assert.Equal("bob", kick.TargetName);
            var managed = TestServer.Echo<GetManageTeamReq>((short)C2SCode.GetManageTeamReq, (ex, res) => manage.GetManageTeam(ClubId, 1, ex, res));
            Assert.Equal(ClubId, managed.ClubId);
            Assert.Equal(1, managed.GameId);
            // SetCaption(1002, 9) sends the new captain's uid as TargetUid and the team as TeamId.
            var captain = TestServer.Echo<SetCaptainReq>((short)C2SCode.SetCaptainReq, (ex, res) => manage.SetCaption(1002, 9, ex, res));
            Assert.Equal(1002, captain.TargetUid);
            Assert.Equal(9, captain.TeamId);
            Assert.Equal(9, TestServer.Echo<GetExpenseGoldReq>((short)C2SCode.GetExpenseGoldReq, (ex, res) => manage.GetExpenseGold(9, ex, res)).TeamId);
            // ElevateNumber and DissolveTeam both take game id 1 first and team id 9 second.
            var raise = TestServer.Echo<ElevateNumberReq>((short)C2SCode.ElevateNumberReq, (ex, res) => manage.ElevateNumber(1, 9, ex, res));
            Assert.Equal(1, raise.GameId);
            Assert.Equal(9, raise.TeamId);
            var dissolve = TestServer.Echo<DissolveTeamReq>((short)C2SCode.DissolveTeamReq, (ex, res) => manage.DissolveTeam(1, 9, ex, res));
            Assert.Equal(1, dissolve.GameId);
            Assert.Equal(9, dissolve.TeamId);
            Assert.Equal(9, TestServer.Echo<QuitTeamReq>((short)C2SCode.QuitTeam, (ex, res) => teams.QuitTeam(9, ex, res)).TeamId);
        }

        /// <summary>
        /// Row actions of the member list: only rows ranked below the viewer, and not the viewer's own
        /// row, get any; set role for viewers below 4, kick for 1 and 2, transfer for 1.
        /// </summary>
        [Theory]
        [InlineData(1, 4, 11, true, true, true)]
        [InlineData(2, 4, 11, true, true, false)]
        [InlineData(3, 4, 11, true, false, false)]
        [InlineData(4, 5, 11, false, false, false)]
        [InlineData(2, 2, 11, false, false, false)]
        [InlineData(2, 1, 11, false, false, false)]
        [InlineData(1, 4, 10, false, false, false)]
        public void MemberRowActionsFollowTheViewersRole(int viewerRole, int rowRole, int rowMemberId, bool setRole, bool kick, bool transfer)
        {
            // GetUninitializedObject creates the view model without running its constructor. The
            // test then sets only CurrentplayerClubmodel before calling the private method.
            var viewModel = (ClubViewModel)FormatterServices.GetUninitializedObject(typeof(ClubViewModel));
            // The viewer's MemberID is 10, so a row with MemberId 10 is the viewer's own row. The
            // last InlineData uses this: role 1 over role 4 still gets nothing there.
            viewModel.CurrentplayerClubmodel = new ClubModel { RoleId = viewerRole, MemberID = 10 };
            // HaveKickMemberOperation starts as true, so in the cases expecting false the method
            // must actively clear it rather than leave it as it was.
            var row = new PlayModel { RoleId = rowRole, MemberId = rowMemberId, HaveKickMemberOperation = true };

            // The private method is found by name. If it is renamed, GetMethod returns null and
            // this line throws NullReferenceException.
            typeof(ClubViewModel).GetMethod("GetMemeberOperation", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(viewModel, new object[] { row });

            Assert.Equal(setRole, row.HaveSetRoleOperation);
            // IsHaveOperation has to match the set-role flag. For example, viewer 3 over row 4
            // gets set role and IsHaveOperation, but neither kick nor transfer.
            Assert.Equal(setRole, row.IsHaveOperation);
            Assert.Equal(kick, row.HaveKickMemberOperation);
            // Only viewer 1 over a lower row gets transfer. Viewer 2 over row 2 and viewer 2 over
            // row 1 get nothing, because the row isn't ranked below.
            Assert.Equal(transfer, row.HaveTransferMemberOperation);
        }

        /// <summary>
        /// Page actions of the logged-in member by role: add player below 4, manage applications
        /// below 3, quit above 1, edit notice for 1 and 2, manage teams up to 3.
        /// </summary>
        [Theory]
        [InlineData(1, true, true, false, true, true)]
        [InlineData(2, true, true, true, true, true)]
        [InlineData(3, true, false, true, false, true)]
        [InlineData(4, false, false, true, false, false)]
        [InlineData(5, false, false, true, false, false)]
        public void PageActionsFollowTheMembersRole(int role, bool addPlayer, bool manageApply, bool quit, bool editNotice, bool manageTeams)
        {
            Login();
            // Same constructor-free creation as above; this time ClubID is set alongside RoleId.
            var viewModel = (ClubViewModel)FormatterServices.GetUninitializedObject(typeof(ClubViewModel));
            viewModel.CurrentplayerClubmodel = new ClubModel { RoleId = role, ClubID = ClubId };

            // The role is given twice: in the model, and as a long argument to the method.
            typeof(ClubViewModel).GetMethod("GetCurrentLoginOperation", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(viewModel, new object[] { (long)role });

            Assert.Equal(addPlayer, viewModel.HaveAddNewPlayerOperation);
            Assert.Equal(manageApply, viewModel.HaveManageApplyOperation);
            // ApplayDataModel is expected to be created exactly when managing applications is
            // allowed. For roles 1 and 2 it is non-null; for roles 3 to 5 it stays at the null
            // left by GetUninitializedObject.
            Assert.Equal(manageApply, viewModel.ApplayDataModel != null);
            // Worked through the cases: role 1 is the only one without quit, roles 1 and 2 can
            // edit the notice, and roles 4 and 5 lose team management.
            Assert.Equal(quit, viewModel.HaveQuitClubOperation);
            Assert.Equal(editNotice, viewModel.HaveEditNoticeOperation);
            Assert.Equal(manageTeams, viewModel.HaveManageOperation);
        }

        /// <summary>
        /// The club name as typed: "$" and spaces are dropped, and a name wider than 16 (a Chinese
        /// character counts 2) is refused, keeping the previous name.
        /// </summary>
        [Theory]
        [InlineData("A B$c", "ABc")]
        [InlineData("俱乐部名称八个字", "俱乐部名称八个字")]
        [InlineData("俱乐部名称有九个字", "old")]
        [InlineData("abcdefghijklmnopq", "old")]
        [InlineData(" $ ", "")]
        public void ClubNameIsCleanedAndWidthLimited(string typed, string kept)
        {
            var viewModel = (ClubAddViewModel)FormatterServices.GetUninitializedObject(typeof(ClubAddViewModel));
            // Setting "old" first gives the setter a previous name to keep when the typed one is
            // refused.
            viewModel.ClubName = "old";

            viewModel.ClubName = typed;

            // Traces: "A B$c" loses the space and "$" to become "ABc", width 3. Eight Chinese
            // characters make width 16 and pass; nine make 18 and keep "old". Seventeen letters
            // make 17 and keep "old". " $ " cleans to "", which is accepted.
            Assert.Equal(kept, viewModel.ClubName);
        }

        /// <summary>
        /// A club of the recommended or search list: its logo uses the reply's prefix, else the
        /// club's own; an empty team count shows "0支"; game names are joined.
        /// </summary>
        [Theory]
        [InlineData("p", "p/a.png")]
        [InlineData("", "q/a.png")]
        public void ListedClubIsBuiltFromTheServerRecord(string prefix, string logo)
        {
            var viewModel = (JoinClubViewModel)FormatterServices.GetUninitializedObject(typeof(JoinClubViewModel));
            // The server record holds every number as a string; the asserts below show each one
            // parsed into the model's numeric fields.
            var record = new ClubInfoResult
            {
                ClubID = "42", ClubLevel = "3", ClubName = "红队", Photo = "a.png", BadgeUrlPrefix = "q",
                Integral = "900", CountClubMembers = "12",
                GameInfos = new List<GameInfoResult> { new GameInfoResult { GameName = "A" }, new GameInfoResult { GameName = "B" } }
            };

            // The arguments are rank 2, the record, the reply's logo prefix and a maximum of 50
            // members. The rank and maximum come from these arguments, not from the record.
            var club = viewModel.GetClubModelByWebModel(2, record, prefix, 50);

            Assert.Equal(42, club.ClubID);
            Assert.Equal(3, club.ClubLevel);
            Assert.Equal(2, club.ClubRanke);
            // With prefix "p" the logo is "p/a.png". With an empty prefix it falls back to the
            // record's own BadgeUrlPrefix "q", giving "q/a.png".
            Assert.Equal(logo, club.ClubLogo);
            Assert.Equal(900, club.ClubPoints);
            Assert.Equal(12, club.ClubPeople);
            Assert.Equal(50, club.ClubMaxPeople);
            // The record sets no team count, and that shows as "0支".
            Assert.Equal("0支", club.ClubMarines);
            // Game names are joined with no separator, so "A" and "B" give "AB".
            Assert.Equal("AB", club.ClubGame);
        }
    }
}
