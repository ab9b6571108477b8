/*
 * Sends room requests for an organised match through the shared SendRequest path, with one command
 * id per action: invite 102, accept invite 103, exit 104, kick 105, ready 106, start 107, join
 * team 108, room chat 109 and bet settings 110. Each method only fills the request body from its
 * arguments and passes the caller's onResult along unchanged.
 */
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.LOL.Interfaces;

namespace FenneNia.LOL.Services
{
    public class ToWarServiec : BaseService,IToWarServiec
    {
        /// <summary>
        /// fromUid and roomName are copied into the request as given.
        /// </summary>
        public void AcceptInviteJoinRoom(System.Action<byte[]> onResult,long fromUid, string roomName)
        {
            var reqbase = new AcceptInviteJoinRoomReq()
            {
                FromUid = fromUid,
                RoomName = roomName,
            };
            SendRequest(reqbase, 103, onResult, "AcceptInviteJoinRoom");
        }

        public void ExitRoom(System.Action<byte[]> onResult)
        {
            // ExitRoomReq is sent with no fields set, so only the body type, command id and header
            // Uid go with it.
            var reqbase = new ExitRoomReq();
            SendRequest(reqbase,104, onResult, "ExitRoom");
        }

        public void InviteJoinRoom(System.Action<byte[]> onResult, long targetUid)
        {
            var reqbase = new InviteJoinRoomReq()
            {
                TargetUid = targetUid
            };
            SendRequest(reqbase, 102, onResult, "InviteJoinRoom");
        }

        public void JoinRoomTeam(System.Action<byte[]> onResult, int teamId)
        {
            var reqbase = new JoinRoomTeamReq()
            {
                TeamId = teamId
            };
            SendRequest(reqbase, 108, onResult, "JoinRoomTeam");
        }

        public void KickoutRoom(System.Action<byte[]> onResult, long targetUid)
        {
            var reqbase = new KickoutRoomReq()
            {
                TargetUid = targetUid
            };
            SendRequest(reqbase, 105, onResult, "KickoutRoom");
        }

        /// <summary>
        /// status is passed through unchanged; this method does not check its range.
        /// </summary>
        public void ReadyRoom(System.Action<byte[]> onResult, int status)
        {
            var reqbase = new ReadyRoomReq()
            {
                Status = status,
            };
            SendRequest(reqbase, 106, onResult, "ReadyRoom");
        }

        /// <summary>
        /// The message text is sent together with whatever team id the caller gives.
        /// </summary>
        public void SendRoomMsg(System.Action<byte[]> onResult,string text, int teamId)
        {
            var reqbase = new SendRoomMsgReq()
            {
                Text = text,
                TeamId = teamId
            };
            SendRequest(reqbase, 109, onResult, "SendRoomMsg");
        }

        /// <summary>
        /// Both bet values go into a SetRoomOptionsReq under command 110, so the body type is the
        /// room-options request even though the method is named SetBet.
        /// </summary>
        public void SetBet(System.Action<byte[]> onResult,int betMode, int betGold)
        {
            var reqbase = new SetRoomOptionsReq()
            {
                BetGold = betGold,
                BetMode = betMode
            };
            SendRequest(reqbase, 110, onResult, "SetBet");
        }

        public void StartRoomMatch(System.Action<byte[]> onResult)
        {
            // Like ExitRoom, this sends an empty body and relies on the command id and header.
            var reqbase = new StartRoomMatchReq();
            SendRequest(reqbase, 107, onResult, "StartRoomMatch");
        }
    }
}
