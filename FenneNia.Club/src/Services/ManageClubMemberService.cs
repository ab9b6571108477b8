/*
 * Sends club member management requests: kick a member, hand the club over, rename a member's job
 * and fetch the club's jobs. Each method fills one request and labels a CommandModel with the
 * matching C2SCode and a name constant. It passes both, with the callbacks, to
 * ServiceBase.SendRequest. The constants are declared apart from the methods that use them, so a
 * maintainer must match each label by its name, not by where it sits in the file.
 */
using System;
using FenneNia.Club.Interfaces;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Club.Services
{
    public class ManageClubMemberService : IManageClubMemberService
    {
        public const string StrTransferClubMember = "Club TransferClubMember";
        public void KickClubMember(long targetid, long webJobId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // webJobId is sent as SetJobId, the same field TransferClub fills, next to the
            // target's id.
            var request = new KickClubMemberReq()
            {
                TargetId=targetid,
                SetJobId = webJobId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.KickClubMemberReq,
                Name = StrKickClubMember
            };
            ServiceBase.SendRequest(command, request, onException, onResult);

        }
        public const string StrSetClubMemberJob = "Club SetClubMemberJob";
        public void TransferClub(long targetid, long webJobId,long targetJobId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Unlike the kick, a transfer also sends targetJobId as TargetJobId, so three ids go
            // out together.
            var request = new TransferClubReq()
            {
                TargetId = targetid,
                SetJobId = webJobId,
                TargetJobId = targetJobId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.TransferClubReq,
                Name = StrTransferClubMember
            };
            ServiceBase.SendRequest(command, request, onException, onResult);

        }
        public const string StrKickClubMember = "Club KickClubMember";
        public void SetClubMemberJobArgs(long targetid, long targetOldJobId,string newJobName, Action<Exception> onException, Action<byte[]> onResult)
        {
            // targetOldJobId is sent as TargetJobId together with the new job's name; no id for
            // the new job is sent, only its name.
            var request = new SetClubMemberJobReq()
            {
                TargetId=targetid,
                TargetJobId=targetOldJobId,    
                JobName=newJobName
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.SetClubMemberJobReq,
                Name = StrSetClubMemberJob
            };
            ServiceBase.SendRequest(command, request, onException, onResult);

        }
        public void GetClubJobArgs(Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new GetClubJobReq()
            {
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetClubJobReq,
                Name = StrGetClubJob
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
        public const string StrGetClubJob = "Club  GetClubJob";
    }
}
