/*
 * Receives server push messages that no pending request has claimed and routes each one, by its
 * command id, to the client's view-side message channels. Once Start has attached the handler,
 * every frame from the shared TCP client has its response header read off. Frames are dropped if
 * the socket is not started or connected, or if the header code is not 200. Otherwise the bytes
 * left after the header are published under a message name. The name goes to Messenger.Default, to
 * MessageManager, or to both, depending on the command. Stop tears down the same shared TCP client
 * the handler reads its state from.
 */
using FenneNia.NetCore;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Domain.Constant;
using MessageNames = FenneNia.Domain.MessageType;
using FenneNia.NetCore.Events;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.Client.Services
{
    static class MessagerService
    {
        /// <summary>
        /// Hooks the dispatcher onto the shared TCP client's unknown-message event. Calling Start a
        /// second time adds a second subscription, so every message would then be logged and
        /// published twice.
        /// </summary>
        public static void Start()
        {
            SocketClient.Tcp.OnReceivedUnKnowMsgEvent += OnReceivedMsgEventHandler;
        }

        /// <summary>
        /// Destroys the shared TCP client. The handler attached by Start is not removed here.
        /// </summary>
        public static void Stop()
        {
            SocketClient.Tcp.Destroy();
        }

        /// <summary>
        /// Runs for each unclaimed frame. It checks connection state, decodes the header, and then
        /// maps the command id to one or two publishes of the remaining bytes.
        /// </summary>
        private static void OnReceivedMsgEventHandler(object sender, MessageReceivedEventArgs e)
        {
            // Both flags are read on every frame, so anything that arrives while the client is
            // stopped or disconnected is dropped without a log entry.
            if (!SocketClient.Tcp.IsStarted
                || !SocketClient.Tcp.IsConnected
                )
            {
                return;
            }

            // ReadBuffer takes the buffer by ref, so after the header read, buffer holds whatever
            // ReadBuffer leaves in it. That value, not necessarily e.Bytes as received, is what
            // every subscriber gets.
            var buffer = e.Bytes;
            var headerBytes = BytesReader.ReadBuffer(ref buffer, MessageConstant.Header_Size, MessageConstant.Header_SerializableSize);
            var requestHeader = new RespHeader();
            requestHeader.Deserialize(ref headerBytes);

            // Frames whose header code is anything other than 200 are discarded silently.
            // Server-side failures of push messages therefore never reach the views.
            if (requestHeader.Code != 200)
            {
                return;
            }

            // Command ids without a case fall through without logging or publishing. The two
            // channels take their arguments in opposite order: Messenger.Default.Send takes the
            // payload and then the name, while MessageManager.SendMessage takes the name and then
            // the payload.
            switch (requestHeader.CommandId)
            {
                // Chat, status and buddy notifications are published only on Messenger.Default.
                // Listeners registered only with MessageManager never see them.
                case CommandId.RecvChatMsgResp:
                    //触发某个视图消息
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.RecvChatMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.RecvChatMsg);
                    break;
                case CommandId.StatusChangedResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.StatusChangedMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.StatusChangedMsg);
                    break;
                case CommandId.NotifyHandleAddBuddyApply:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyHandleAddBuddyMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyHandleAddBuddyMsg);
                    break;
                case CommandId.NotifyReceiveAddBuddyApply:
                    //触发某个视图消息
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyAddBuddyMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyAddBuddyMsg);
                    break;
                case CommandId.NotifyBeDeletedBuddy:
                    //触发某个视图消息
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyDeleteBuddyMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyDeleteBuddyMsg);
                    break;
                // Match-success is published only through MessageManager, so a Messenger.Default
                // registration under this name would receive nothing.
                case CommandId.NotifyMatchSuccessResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyMatchSuccessMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.NotifyMatchSuccessMsg, buffer);
                    break;

                // Room creation is published on both channels, MessageManager first and then
                // Messenger.Default. Both receive the same buffer reference.
                case CommandId.NotifyRoomCreatedResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyRoomCreatedMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.NotifyRoomCreatedMsg, buffer);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyRoomCreatedMsg);
                    break;
                // Battle results, team creation, kick-out, team destroy, match start and match
                // cancel go only to MessageManager.
                case CommandId.NotifyBattleResultResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyBattleResultMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.NotifyBattleResultMsg, buffer);
                    break;
                case CommandId.NotifyTeamCreateResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyTeamCreateMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.NotifyTeamCreateMsg, buffer);
                    break;
                // Joining a team, leaving a team and team invitations are sent on both channels
                // under the same name. This lets either kind of listener react.
                case CommandId.NotifyJoinTeamResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyJoinTeamMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.NotifyJoinTeamMsg, buffer);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyJoinTeamMsg);
                    break;
                case CommandId.NotifyKickOutTeamResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyKickOutTeamMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.NotifyKickOutTeamMsg, buffer);
                    break;
                case CommandId.NotifyExitTeamResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyExitTeamMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.NotifyExitTeamMsg, buffer);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyExitTeamMsg);
                    break;
                case CommandId.NotifyTeamDestroyResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyTeamDestroyMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.NotifyTeamDestroyMsg, buffer);
                    break;
                case CommandId.NotifyInviteJoinTeamResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.InviteJoinTeamMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.InviteJoinTeamMsg, buffer);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.InviteJoinTeamMsg);
                    break;
                case CommandId.NotifyMatchStartResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyMatchStartMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.NotifyMatchStartMsg, buffer);
                    break;
                case CommandId.NotifyMatchCancelResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyMatchCancelMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.NotifyMatchCancelMsg, buffer);
                    break;
                // The only case that uses two different names. MessageManager gets
                // NotifyUsersAllConfirmMsg, while Messenger.Default gets HsNotifyAllReadiedMsg, so
                // a Messenger listener must register under the Hs name to see the all-confirmed
                // event.
                case CommandId.NotifyUsersAllConfirmResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyUsersAllConfirmMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.NotifyUsersAllConfirmMsg, buffer);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.HsNotifyAllReadiedMsg);
                    break;
                // Referee acceptance goes only to MessageManager. Referee task completion, a few
                // cases below, goes to both channels.
                case CommandId.NotifyRefereeReceiveSuccessResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyRefereeReceiveSuccessMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.NotifyRefereeReceiveSuccessMsg, buffer);
                    break;
                case CommandId.NotifyRefereeCompleteTaskResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyRefereeCompleteTaskMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.NotifyRefereeCompleteTaskMsg, buffer);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyRefereeCompleteTaskMsg);
                    break;
                // Command ids named as responses (room create, join team, destroy room, user
                // ready, bet info change, match confirm) are also handled here. They reach this
                // handler through the unknown-message event like any push.
                case CommandId.MatchRoomCreateResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.MatchRoomCreateMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.MatchRoomCreateMsg, buffer);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.MatchRoomCreateMsg);
                    break;
                // Unlike the team notifications above, the join-team response goes only to
                // MessageManager.
                case CommandId.JoinTeamResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.JoinTeamMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.JoinTeamMsg, buffer);
                    break;
                case CommandId.DestroyRoomResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.DestroyRoomMsg);

                    //触发某个视图消息
                    Infrastructure.MessageManager.SendMessage(MessageNames.DestroyRoomMsg, buffer);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.DestroyRoomMsg);
                    break;
                case CommandId.UserReadyResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.UserReadyMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.UserReadyMsg, buffer);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.UserReadyMsg);
                    break;
                case CommandId.BetInfoChangeResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.BetInfoChangeMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.BetInfoChangeMsg, buffer);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.BetInfoChangeMsg);
                    break;

                // Match confirmation goes only to MessageManager. Every case from here to the end
                // of the switch uses Messenger.Default alone.
                case CommandId.MatchConfirmResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.MatchConfirmMsg);
                    Infrastructure.MessageManager.SendMessage(MessageNames.MatchConfirmMsg, buffer);
                    break;
                // Club events (join, invite, member change, apply, notice edit, club team join)
                // are published only on Messenger.Default. The name NotifAypplyClubEventMsg is
                // spelled that way in the shared constants and must match exactly on the listener
                // side.
                case CommandId.NotifyJoinClubResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyJoinClubMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyJoinClubMsg);
                    break;
                case CommandId.NotifyInviteClubResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyInviteClubMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyInviteClubMsg);
                    break;
                case CommandId.ModifyClubMemberEventResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.ModifyClubMemberEventMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.ModifyClubMemberEventMsg);
                    break;
                case CommandId.NotifAypplyClubEventResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifAypplyClubEventMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifAypplyClubEventMsg);
                    break;
                case CommandId.NotifyEditNoticeEventResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyEditNoticeEventMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyEditNoticeEventMsg);
                    break;
                case CommandId.NotifyJoinClubTeamResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyJoinClubTeamMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyJoinClubTeamMsg);
                    break;    
                // The Hs-prefixed match, result, game-over and cancel notifications form a
                // separate Messenger-only group, alongside the all-readied name used earlier in
                // the switch.
                case CommandId.HsNotifyMatchSuccessedResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.HsNotifyMatchSuccessedMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.HsNotifyMatchSuccessedMsg);
                    break;
                case CommandId.HsNotifyGameResultResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.HsNotifyGameResultMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.HsNotifyGameResultMsg);
                    break;
                case CommandId.HsNotifyGameOverResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.HsNotifyGameOverMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.HsNotifyGameOverMsg);
                    break;
                case CommandId.HsNotifyCancelGameResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.HsNotifyCancelGameMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.HsNotifyCancelGameMsg);
                    break;
                // Race invalid and race contest notifications each go out once, on
                // Messenger.Default.
                case CommandId.NotifyRaceInvalidResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyRaceInvalidMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyRaceInvalidMsg);
                    break;
                case CommandId.NotifyRaceContestResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyRaceContestMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyRaceContestMsg);
                    break;
                // Announcements use the bare name NotifyAnnouncement, without the Msg suffix the
                // other names carry.
                case CommandId.NotifyAnnouncementResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyAnnouncement);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyAnnouncement);
                    break;
                case CommandId.NotifyEndLiveResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyEndLiveMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyEndLiveMsg);
                    break;
                case CommandId.NotifyLevelChangedResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyLevelChangedMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyLevelChangedMsg);
                    break;
                // Diamond recharge, gift reward and wealth updates each go out once, on
                // Messenger.Default.
                case CommandId.RechargeDiaMondResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.RechargeDiaMondMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.RechargeDiaMondMsg);
                    break;
                case CommandId.RewardGiftResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.RewardGiftMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.RewardGiftMsg);
                    break;
                case CommandId.PlayerWealthResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.PlayerWealthMsg);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.PlayerWealthMsg);
                    break;
                // The referee order and cancel-reception names also lack the Msg suffix, so
                // listeners must use exactly these constants.
                case CommandId.NotifyRefereeOrderResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyRefereeOrder);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyRefereeOrder);
                    break;
                case CommandId.NotifyCancelReceptionResp:
                    Loger.DebugFormat("Received Message. Id:[{0}] Name:[{1}]", requestHeader.CommandId, MessageNames.NotifyCancelReception);
                    Infrastructure.Messaging.Messenger.Default.Send(buffer, MessageNames.NotifyCancelReception);
                    break;
            }
        }

    }
}
