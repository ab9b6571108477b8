/*
 * 炉石请求命令号（同 CommandType）
 */
using FenneNia.Domain;

namespace FenneNia.Hearthstone
{
    /// <summary>
    /// Every member takes its number from CommandType, so a cast to int gives the command id.
    /// Several names differ from their source: GameOver is ReportGameOver, UnBouneAccount is
    /// UnBindGameAccountReq, and CancelGame is HsCancelGameReqCmdId.
    /// </summary>
    public enum RequestCommand
    {
        StartMatch = CommandType.StartMatch,
        CancelMatch = CommandType.CancelMatch,
        ConfirmReady = CommandType.ConfirmReady,
        GameOver = CommandType.ReportGameOver,
        PostHsGameResult = CommandType.HsPostGameResultCmdId,
        UnBouneAccount = CommandType.UnBindGameAccountReq,
        CreateRoom = CommandType.CreateRoom,
        JoinRoom = CommandType.JoinRoom,
        InviteJoinRoom = CommandType.InviteJoinRoom,
        AcceptInviteRoom = CommandType.AcceptInviteJoinRoom,
        ExitRoom = CommandType.ExitRoom,
        ReadyRoomMatch = CommandType.ReadyRoom,
        StartRoomMatch = CommandType.StartRoomMatch,
        SetOptions = CommandType.SetRoomOptions,
        CancelGame = CommandType.HsCancelGameReqCmdId
    }
}
