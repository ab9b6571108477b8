/*
 * Sends the requests used when joining a club: fetch the club limits, search clubs by name with a
 * sort key, and apply to a club. Each method fills its request and labels a CommandModel with the
 * matching C2SCode and name constant. It passes both, with the callbacks, to
 * ServiceBase.SendRequest, and replies reach onResult as raw bytes.
 */
using System;
using FenneNia.Club.Interfaces;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Club.Services
{
    public class JoinClubService : IJoinClubService
    {
        public const string StrGetClubLimit = "Get ClubLimit";
        public void GetClubLimitListArgs(Action<Exception> onException,
            Action<byte[]> onResult)
        {
            var request = new GetClubLimitReq()
            {
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetClubLimitReq,
                Name = StrGetClubLimit
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
        public const string StrGetClubByName = "Get ClubByName";
        public void GetClubByNameArgs(string clubName, string sortString, int uid, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Only clubName and sortString are placed in the request, and sortString is passed as
            // the Sort value without any check.
            var request = new GetClubByNameReq()
            {
                ClubName = clubName, Sort = sortString
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetClubByNameReq,
                Name = StrGetClubByName
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
        public const string StrApplyClub = "ApplyClub";
        public void ApplyClubArgs(long uid,long clubId,Action<Exception> onException,Action<byte[]> onResult)
        {
            // FromId takes the applying user's uid and ClubId the target club; the application
            // goes out as one request, with no local check of limits or membership.
            var request = new ApplyClubReq()
            {
                FromId = uid, ClubId = clubId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.ApplyClubReq,
                Name = StrApplyClub
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
    }
}
