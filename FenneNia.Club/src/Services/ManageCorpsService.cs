/*
 * Sends team management requests for a club: count the club's teams, create a team for a game,
 * raise a team's limit, dissolve a team, load the teams to manage, set a captain and query a gold
 * expense. Every method takes the same path. It fills one request object and tags a CommandModel
 * with the matching C2SCode and one of the label constants. It then hands both, plus the
 * callbacks, to ServiceBase.SendRequest. No state is kept between calls, so they can be issued in
 * any order, and results arrive as raw bytes in onResult.
 */
using System;
using FenneNia.Club.Interfaces;
using FenneNia.Domain.Entity.Club.Team;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Club.Services
{
    public class ManageCorpsService : IManageCorpsService
    {
        public const string StrGetCountTeamNumber = "GetCountTeamNumber";
       
        public void GetCountTeamNumberArgs(long clubId, Action<Exception> onException,Action<byte[]> onResult)
        {
            var request = new GetCountClubTeamReq()
            {
                ClubId = clubId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetCountClubTeamReq,
                Name = StrGetCountTeamNumber
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public const string StrGetExpenseGold = "GetExpenseGold";
        

        public const string StrElevateNumber = "ElevateNumber";
       

        public const string StrDissolveTeam = "DissolveTeam";
        

        public const string StrSetCaptain = "SetCaptain";
        

        public const string StrCreateTeam = "CreateTeam";

    
        /// <summary>
        /// Here gameId is an int, while the other team methods take a long; CreateTeamReq receives
        /// it as given, alongside the team name.
        /// </summary>
        public void CreateTeam(int gameId,string teamName, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new CreateTeamReq()
            {
                TeamName = teamName,
                GameId=gameId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.CreateTeamReq,
                Name = StrCreateTeam
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }


        /// <summary>
        /// The team is named by TeamId and its game by GameId, and both are sent in the same
        /// request.
        /// </summary>
        public void ElevateNumber(long gameId, long teamId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new ElevateNumberReq()//提高上限 
            {
                GameId=gameId,
                TeamId = teamId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.ElevateNumberReq,
                Name = StrElevateNumber
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        /// <summary>
        /// Only the team and game ids are sent, and this method has no confirmation step, so any
        /// prompt to the user must come before it is called.
        /// </summary>
        public void DissolveTeam(long gameId, long teamId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new DissolveTeamReq()
            {
                TeamId = teamId,
                GameId=gameId
            };

            var command = new CommandModel
            {
                Id = (short)C2SCode.DissolveTeamReq,
                Name = StrDissolveTeam
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
        

        public const string StrGetManageTeam = "GetManageTeam";
        /// <summary>
        /// The request filters by both club and game, so showing another game's teams needs a new
        /// call.
        /// </summary>
        public void GetManageTeam(long clubId, long gameId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new GetManageTeamReq()
            {
                ClubId = clubId,
                GameId = gameId
            };

            var command = new CommandModel
            {
                Id = (short)C2SCode.GetManageTeamReq,
                Name = StrGetManageTeam
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        /// <summary>
        /// Sends SetCaptainReq with the StrSetCaptain label; PlayerClubService.SetCaption builds
        /// the same request in the same way.
        /// </summary>
        public void SetCaption(long targetUid, long teamId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new SetCaptainReq()
            {
              TargetUid=targetUid,
              TeamId=teamId
            };

            var command = new CommandModel
            {
                Id = (short)C2SCode.SetCaptainReq,
                Name = StrSetCaptain
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        /// <summary>
        /// Only the team id is sent, and the gold amount comes back in the reply passed to
        /// onResult.
        /// </summary>
        public void GetExpenseGold(long teamId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new GetExpenseGoldReq()
            {
              TeamId=teamId
            };

            var command = new CommandModel
            {
                Id = (short)C2SCode.GetExpenseGoldReq,
                Name = StrGetExpenseGold
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
    }
}
