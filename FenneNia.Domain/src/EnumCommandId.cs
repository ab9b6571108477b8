/*
 * Names the general game requests: account binding, regions, match models, referee messages,
 * reward gifts and host info. Each value is taken from CommandType, so a member is the wire number
 * of that request.
 */
namespace FenneNia.Domain
{
    /// <summary>
    /// 游戏通用请求命令号（同 CommandType）
    /// </summary>
    public enum EnumCommandId
    {
        AskBindGameAccount = CommandType.BindGameAccount,
        AskGetBindInfo = CommandType.GetGameBindInfo,
        AskGetRegionList = CommandType.GetRegionList,
        AskSetDefaultBindAccount = CommandType.SetDefaultGameAccount,
        AskGetMatchModelList = CommandType.GetMatchModelList,
        AskRefereeMessage = CommandType.RefereeSendMessageCmdId,
        AskAllRewardGift = CommandType.GetRewardConfigsCmdId,
        AskRewardGift = CommandType.RewardCmdId,
        AskAnchorRewardGift = CommandType.AnchorRewardCmdId,
        AskGetCompereInfo = CommandType.GetCompereInfoCmdId
    }
}
