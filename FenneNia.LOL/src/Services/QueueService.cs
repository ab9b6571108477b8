/*
 * Sends team, room and match requests: leaving a team, kicking from a team, accepting team or room
 * invitations, starting a stake match, and creating or joining rooms. Every method only wraps its
 * arguments in a request object, forwards it through SendRequest with a fixed numeric code and
 * returns at once. Results arrive as raw bytes in onResult.
 */
using System;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.LOL.Interfaces;

namespace FenneNia.LOL.Services
{
    public class QueueService : BaseService, IQueueService
    {
        public void ExitTeam(Action<byte[]> onResult, long teamId)
        {
            var req = new ExitTeamArgsReq()
            {
                TeamId = teamId
            };
            SendRequest(req, 20, onResult, "ExitTeam");
        }

        /// <summary>
        /// The target's uid goes into the request's lowercase targetUid property, unlike the
        /// PascalCase fields on the other requests.
        /// </summary>
        public void KickOutTeam(Action<byte[]> onResult, long targetUid)
        {
            var req = new KickOutTeamArgsReq()
            {
                targetUid = targetUid
            };
            SendRequest(req, 21, onResult, "KickOutTeam");
        }

        public void AcceptInviteJoinTeam(Action<byte[]> onResult, long fromUid)
        {
            var req = new AcceptInviteJoinTeamReq()
            {
                FromUid = fromUid
            };
            SendRequest(req, 19, onResult, "AcceptInviteJoinTeam");
        }


        /// <summary>
        /// Joining a room by invitation needs the room name as well as the inviter's uid, whereas
        /// the team version sends the uid alone.
        /// </summary>
        public void AcceptInviteJoinRoom(Action<byte[]> onResult, long fromUid, string roomName)
        {
            var req = new AcceptInviteJoinRoomReq()
            {
                FromUid = fromUid,
                RoomName = roomName
            };
            SendRequest(req, 103, onResult, "AcceptInviteJoinRoom");
        }

        /// <summary>
        /// betGold is the only field sent, and any value, including zero or a negative one, is
        /// forwarded unchanged.
        /// </summary>
        public void StartMatch(Action<byte[]> onResult, int betGold)
        {
            var req = new StartMatchArgsReq()
            {
                BetGold = betGold
            };
            SendRequest(req, 14, onResult, "StartMatch");
        }


        public void CreateRoom(Action<byte[]> onResult, bool isTeam, int type)
        {
            var req = new CreateRoomReq()
            {
                IsTeam = isTeam,
                Type = type
            };
            SendRequest(req, 100, onResult, "CreateRoom");
        }

        public void JoinRoom(Action<byte[]> onResult, string roomName, string pwd, bool isTeam, int type)
        {
            var req = new JoinRoomReq()
            {
                RoomName = roomName,
                Pwd = pwd,
                IsTeam = isTeam,
                Type = type
            };
            SendRequest(req, 101, onResult, "JoinRoom");

        }
    }
}
