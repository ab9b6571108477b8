/*
 * Gives the referee module its own names for its request command numbers, with each member's short
 * value taken from a CommandType constant so the two stay identical.
 */
using FenneNia.Domain;

namespace FenneNia.LOLReferee.Interfaces
{
    /// <summary>
    /// 裁判模块的请求命令号（同 CommandType）
    /// </summary>
    public enum GameCommand : short
    {
        /// <summary>
        /// Changing a CommandType value changes the matching member here as well.
        /// </summary>
        SetRefereeConfig = CommandType.SetRefereeConfigCmdId,
        GetRefereeConfig = CommandType.GetRefereeConfigCmdId,
        GetMatchingOrderList = CommandType.GetMatchOrdersCmdId,
        GetRefereeHistoryOrderList = CommandType.GetRefereeOrdersCmdId,
        TakeoverMatchingOrder = CommandType.TakeoverOrderCmdId,
        TakeoverCompleted = CommandType.TakeoverCompletedCmdId,
        CreateRoom = CommandType.CreateRoom,
        JoinRoom = CommandType.JoinRoom,
        GetRewardGiftConfig = CommandType.GetRewardConfigsCmdId,
        RewardGift = CommandType.RewardCmdId
    }
}
