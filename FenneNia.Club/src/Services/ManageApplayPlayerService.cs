/*
 * Lists pending club applications and answers them in bulk. GetApplyListArgs sends an empty
 * request to fetch the list. ManageApplArgs then sends the chosen application ids with one status
 * and the club id, so several applications are settled in a single round trip. Both forward to
 * ServiceBase.SendRequest with the matching C2SCode and label.
 */
using System;
using System.Collections.Generic;
using FenneNia.Club.Interfaces;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Club.Services
{
    public class ManageApplayPlayerService : IManageApplayPlayerService
    {
        public  const string StrGetApplyList = "Club  GetApplyList";
        public  void GetApplyListArgs(Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new GetApplyListReq
            {
            };
            var command = new CommandModel
            {
                Id = (short) C2SCode.GetApplyListReq,
                Name = StrGetApplyList
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public const string StrManageApplay = "Club  ManageApplyList";
        public  void ManageApplArgs(List<long> applyIdList,long status,long clubId,Action<Exception> onException, Action<byte[]> onResult)
        {
            // The list is passed as it is, so every id in it gets the same status, and an empty
            // list is still sent.
            var request = new ManageApplyClubReq()
            {
                ApplyIds = applyIdList,
                Status = status,
                ClubId = clubId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.ManageApplyClubReq,
                Name = StrManageApplay
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
    }
}
