/*
 * Builds and sends the instant-messaging, channel, club and team requests. Each method fills one
 * request body, pairs it with a CommandModel that holds a numeric command id and one of the name
 * constants, and passes both, with the caller's callbacks, to ServiceBase.SendRequest. Replies
 * come back as raw bytes through onResult and failures through onException. No method here waits
 * for a reply or parses one, so decoding the bytes is left to the callback.
 */
using System;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Entity.Club.Team;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Models;

namespace FenneNia.Domain.Service
{
    public static class ImService
    {
        /// <summary>
        /// These names label each command. Several differ in spacing and case (StrGetClubMember has
        /// two inner spaces, StrGetClub is upper case), so any code comparing names has to reuse
        /// these constants exactly.
        /// </summary>
        public const string StrGetBuddyList = "Get Buddy List";
        public const string StrDeleteBuddy = "Delete Buddy";
        public const string StrChangeOnlineStatus = "Change Online Status";
        public const string StrChatMessage = "Chat Message";
        public const string StrFindBuddy = "Find Buddy";
        public const string StrAddBuddy = "Add Buddy";
        public const string StrNotifyDeleteBuddy = "Notify Delete Buddy";
        public const string StrHandlerAddBuddy = "Handler Add Buddy";
        public const string StrGetBuddyOnlineStatus = "GetBuddyOnlineStatus";
        public const string StrGetBuddyDetailInfo = "StrGetBuddyDetailInfo";
        public const string StrGetChannel = "Str GetChannel";
        public const string StrGetChannelNumber = "StrGetChannelNumber";
        public const string StrJoinChannel = "StrJoinChannel";
        public const string StrQuitChannel = "StrQuitChannel";
        public const string StrSendChannelMsg = "StrSendChannelMsg";
        public const string StrSendClubChannelMsg = "StrSendClubChannelMsg";
        public const string StrSendClubTeamChannelMsg = "StrSendClubTeamChannelMsg";
        public const string StrGetClubMember = "Club  GetClubMember";
        public const string StrGetClub = "GET CLUB";
        public const string StrGetTeamByUserId = "GetTeamByUserId";
        public const string StrGetTeamMember = "GetTeamMember";
        public const string StrInviteJoinTeam = "InviteJoinTeam";

        /// <summary>
        /// 请求好友列表
        /// </summary>
        public static void GetBuddiesListRequest(Action<Exception> onException, Action<byte[]> onResult)
        {
            // The buddy-list request has an empty body, so command id 6 alone selects the
            // operation.
            var req = new GetBuddyListReq();
            var cmd = new CommandModel()
            {
                Id = 6,
                Name = StrGetBuddyList
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// 删除好友
        /// </summary>
        /// <param name="buddyId">好友Id</param>
        public static void DeleteBuddyRequest(long buddyId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 5 sends the buddy's uid as TargetUid.
            var req = new DeleteBuddyReq()
            {
                TargetUid = buddyId
            };
            var cmd = new CommandModel()
            {
                Id = 5,
                Name = StrDeleteBuddy
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// 改变在线状态
        /// </summary>
        /// <param name="statusId">状态Id</param>
        public static void ChangeStatusRequest(int statusId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // statusId goes out as Status under command 13 without any range check, so the server
            // decides what values are valid.
            var req = new SetStatusReq()
            {
                Status = statusId
            };
            var cmd = new CommandModel()
            {
                Id = 13,
                Name = StrChangeOnlineStatus
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// 发送聊天信息
        /// </summary>
        /// <param name="buddyId">好友Id</param>
        /// <param name="msg">信息</param>
        public static void SendChatMessageRequest(long buddyId, string msg, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 1; the text is sent exactly as given, with no empty or length check, and the
            // buddy id becomes ToUid.
            var req = new SendMessageReq()
            {
                ToUid = buddyId,
                Text = msg
            };
            var cmd = new CommandModel()
            {
                Id = 1,
                Name = StrChatMessage
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// 发送频道信息
        /// </summary>
        /// <param name="type">频道类型</param>
        /// <param name="msg">信息</param>
        public static void SendChannelMessageRequest(int type, string msg, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 124; type selects the channel kind and is passed through without validation.
            var req = new SendChannelMsgReq()
            {
                Type = type,
                Text = msg
            };
            var cmd = new CommandModel()
            {
                Id = 124,
                Name = StrSendChannelMsg
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// 发送俱乐部频道信息
        /// </summary>
        /// <param name="msg"></param>
        public static void SendClubChannelMessageRequest(string msg, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 138 carries only the text; the body names no club.
            var req = new SendClubChannelMsgReq()
            {
                Text = msg
            };
            var cmd = new CommandModel()
            {
                Id = 138,
                Name = StrSendClubChannelMsg
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
        /// <summary>
        /// 发送俱乐部队伍频道信息
        /// </summary>
        /// <param name="teamId"></param>
        /// <param name="msg"></param>
        public static void SendClubTeamChannelMessageRequest(long teamId, string msg, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 139 differs from command 138 by adding TeamId to the body.
            var req = new SendClubTeamChannelMsgReq()
            {
                TeamId = teamId,
                Text = msg
            };
            var cmd = new CommandModel()
            {
                Id = 139,
                Name = StrSendClubTeamChannelMsg
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// 请求查找好友
        /// </summary>
        /// <param name="text">昵称 用户名 ID</param>
        public static void FindBuddyRequest(string text, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 8; the search text goes into UserName whether it is a nickname, a user name
            // or an id.
            var req = new FindUserReq()
            {
                UserName = text
            };
            var cmd = new CommandModel()
            {
                Id = 8,
                Name = StrFindBuddy
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);

        }


        /// <summary>
        /// 请求添加好友
        /// </summary>
        public static void AddBuddyRequest(long buddyId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 4 sends the target uid as TargetUid. Accepting or refusing an application
            // goes through HandleAddBuddyRequest and command 7 instead.
            var req = new AddBuddyReq()
            {
                TargetUid = buddyId
            };
            var cmd = new CommandModel()
            {
                Id = 4,
                Name = StrAddBuddy
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }





        /// <summary>
        /// 请求处理添加好友的结果
        /// </summary>
        /// <param name="applyId">请求添加好友的Id </param>
        /// <param name="statusId">0:拒绝 1:同意</param>
        public static void HandleAddBuddyRequest(long applyId, int statusId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // ApplyId identifies the application rather than a user; statusId (0 refuse, 1 accept)
            // is sent unchecked under command 7.
            var req = new HandleAddBuddyReq()
            {
                ApplyId = applyId,
                Status = statusId
            };
            var cmd = new CommandModel()
            {
                Id = 7,
                Name = StrHandlerAddBuddy
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// 请求获得好友详细信息
        /// </summary>
        /// <param name="buddyId"></param>
        public static void GetBuddyDetailInfoRequest(long buddyId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 122 sends the buddy's uid in the UserId field.
            var req = new GetBuddyDetailInfoReq()
            {
                UserId = buddyId
            };

            var cmd = new CommandModel()
            {
                Id = 122,
                Name = StrGetBuddyDetailInfo
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
        /// <summary>
        /// 查找用户所创建的俱乐部详情
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="onException"></param>
        /// <param name="onResult"></param>
        public static void GetClubModelListArgs(int uid, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 24; unlike the other ids in this class, which are long, uid arrives here as
            // an int.
            var req = new GetClubReq()
            {
                Uid = uid
            };
            var cmd = new CommandModel()
            {
                Id = 24,
                Name = StrGetClub
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }



        public static void GeClubMemberArgs(long clubid, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 25 asks for the members of the club given by ClubId.
            var req = new GetClubMemberReq()
            {
                ClubId = clubid
            };
            var cmd = new CommandModel()
            {
                Id = 25,
                Name = StrGetClubMember
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);

        }

        public static void GetTeamByUserIdArgs(long clubId, long gameId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 53 sends both the club id and the game id.
            var req = new GetTeamByUserReq()
            {
                ClubId = clubId,
                GameId = gameId
            };
            var cmd = new CommandModel()
            {
                Id = 53,
                Name = StrGetTeamByUserId
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        public static void GetTeamMember(long gameId, long teamId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 58. The parameters come in the order gameId, then teamId, which is the
            // reverse of the initializer, so callers must pass the game id first.
            var req = new GetTeamMemberReq()
            {
                TeamId = teamId,
                GameId = gameId
            };
            var cmd = new CommandModel()
            {
                Id = 58,
                Name = StrGetTeamMember
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }


        public static void GetBuddyOnlineStatus(Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 117 has an empty body and asks for the online status of buddies.
            var req = new GetBuddyOnlineReq();
            var cmd = new CommandModel()
            {
                Id = 117,
                Name = StrGetBuddyOnlineStatus
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// 获得系统频道
        /// </summary>
        /// <param name="onException"></param>
        /// <param name="onResult"></param>
        public static void GetChannelList(Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 118 has an empty body and asks for the system channel list.
            var req = new GetChannelReq();
            var cmd = new CommandModel()
            {
                Id = 118,
                Name = StrGetChannel
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
        /// <summary>
        /// 加入频道
        /// </summary>
        /// <param name="channelId"></param>
        /// <param name="onException"></param>
        /// <param name="onResult"></param>
        public static void JoinChannel(long channelId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 119. The long channelId is cast to int, and in the default unchecked context
            // a value beyond the int range wraps, e.g. 4294967297 becomes 1.
            var req = new JoinChannelReq()
            {
                ChannelId = (int)channelId
            };
            var cmd = new CommandModel()
            {
                Id = 119,
                Name = StrJoinChannel
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// 退出频道
        /// </summary>
        /// <param name="channelId"></param>
        /// <param name="onException"></param>
        /// <param name="onResult"></param>
        public static void QuitChannel(long channelId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 120 uses the same long-to-int cast as JoinChannel, with the same wrapping
            // beyond the int range.
            var req = new QuitChannelReq()
            {
                ChannelId = (int)channelId
            };
            var cmd = new CommandModel()
            {
                Id = 120,
                Name = StrQuitChannel
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// 获得频道编号
        /// </summary>
        /// <param name="channelId"></param>
        /// <param name="onException"></param>
        /// <param name="onResult"></param>
        public static void GetChannelNumber(long channelId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 121 uses the same long-to-int cast for ChannelId as the join and quit
            // requests.
            var req = new GetChannelNumberReq()
            {
                ChannelId = (int)channelId
            };
            var cmd = new CommandModel()
            {
                Id = 121,
                Name = StrGetChannelNumber
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }


        /// <summary>
        /// 邀请加入战队
        /// </summary>
        public static void InviteJoinTeam(long Id, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 18; UserName is always sent empty and GameId is fixed at 1, so only the
            // target uid varies from call to call.
            var req = new InviteJoinTeamReq
            {
                TargetUid = Id,
                UserName = "",
                GameId = 1
            };
            var cmd = new CommandModel
            {
                Id = 18,
                Name = StrInviteJoinTeam
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

    }
}
