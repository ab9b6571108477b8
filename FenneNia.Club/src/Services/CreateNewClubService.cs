/*
 * Sends the requests of the create-club form: the badge list with the creation cost, the name
 * check and the creation itself. Each method fills its request, labels a CommandModel with the
 * matching C2SCode and hands both, with the callbacks, to ServiceBase.SendRequest.
 */
using System;
using FenneNia.Club.Interfaces;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Club.Services
{
    public class CreateNewClubService : ICreateNewClubService
    {
        public const string StrGetBadge = "Club GetBadge";
        public void GetBadgeArgs(Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new GetBadgeReq();
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetBadge,
                Name = StrGetBadge
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public const string StrCheckClubName = "Club CheckClubName";
        public void CheckClubNameArgs(string clubName, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new CheckClubNameReq
            {
                ClubName = clubName
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.CheckClubName,
                Name = StrCheckClubName
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public const string StrCreateClub = "Club CreateClub";
        public void CreateClubArgs(int uid, string clubName, string clubIntro, string userName, string photo, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new CreateClubReq
            {
                Uid = uid,
                ClubName = clubName,
                ClubIntro = clubIntro,
                UserName = userName,
                Photo = photo
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.CreateClub,
                Name = StrCreateClub
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
    }
}
