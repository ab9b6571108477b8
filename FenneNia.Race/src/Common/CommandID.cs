/*
 * Gives the race module's request command numbers as a short-backed enum whose members take their
 * values from CommandType constants, so requests and the domain share one numbering.
 */
using FenneNia.Domain;

namespace FenneNia.RequestStr
{
    /// <summary>
    /// 赛事模块请求命令号(取自 FenneNia.Domain CommandType 中赛事部分)
    /// </summary>
    public enum CommandID : short
    {
        /// <summary>
        /// Each value must be a constant expression that fits in short; a CommandType value outside
        /// that range would stop the enum from compiling.
        /// </summary>
        ACMD_REQ_MATCH_HOT = CommandType.GetHotRaceCmdId,                            //热门赛事
        ACMD_REQ_MATCH_ALL = CommandType.GetMatchAllCmdId,                           //全部赛事
        ACMD_REQ_CREATE_MATCH_V2 = CommandType.GetCreateRaceCmdId,                   //创建赛事
        ACMD_REQ_GET_MATCH_DETAIL = CommandType.GetRaceDetails,                      //赛程图
        ACMD_REQ_GET_PLAYERMATCH_LIST = CommandType.GetRaceManageCmdId,              //赛事管理
        ACMD_REQ_CHK_MATCH_PWD = CommandType.RaceRegisterPwdCmdId,                   //赛事报名密码
        ACMD_REQ_GET_MATCH_CONFIG = CommandType.GetRaceConfigs,                      //创建赛事配置
        /// <summary>
        /// Team registration uses two commands, ACMD_REQ_BEGIN_REG_MATCH below and this submit
        /// command, and the personal pair further down follows the same split.
        /// </summary>
        ACMD_REQ_USER_REGISTER_MATCH = CommandType.SubmitRaceRegisterCmdId,          //提交团队报名
        ACMD_REQ_BEGIN_REG_MATCH = CommandType.RaceRegisterCmdId,                    //团队报名
        ACMD_REQ_VIEW_REGISTRATION = CommandType.GetViewRegistration,                //查看团队报名
        ACMD_REQ_GET_MATCHLIST_BYUSERID = CommandType.GetMyWholeRaceCmdId,           //我的比赛
        ACMD_REQ_GET_ENTER_MATCH_DATA = CommandType.GetMyRaceStageCmdId,             //我的比赛阶段
        ACMD_GET_MATCH_REPORT_DETAIL = CommandType.GetMyRaceReportDetailsCmdId,      //战报详情
        /// <summary>
        /// Personal registration mirrors the team commands with its own begin, submit and view
        /// numbers.
        /// </summary>
        ACMD_REQ_BEGIN_REG_MATCH_PERSONAL = CommandType.IndividualRegisterCmdId,     //单人报名
        ACMD_REQ_USER_REGISTER_MATCH_PERSONAL = CommandType.SubmitIndividualRegisterCmdId,//提交单人报名
        ACMD_REQ_VIEW_REGISTRATION_PERSONAL = CommandType.GetIndividualRegistration, //查看单人报名
        ACMD_REQ_MATCH_DETAILS_RULE = CommandType.GetRaceDetailsRule,                //赛事详情规则
        ACMD_REQ_CONDITION_MATCH_ALL = CommandType.RaceFilterBoxCmdId,               //全部赛事筛选条件
    }
}
