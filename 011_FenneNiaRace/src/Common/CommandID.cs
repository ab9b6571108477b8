namespace FenneNia.RequestStr
{
    /// <summary>
    /// 赛事模块请求命令号(与 FenneNia.Domain CommandType 中赛事部分一致)
    /// </summary>
    public enum CommandID : short
    {
        ACMD_REQ_MATCH_HOT = 70,                      //热门赛事
        ACMD_REQ_MATCH_ALL = 71,                      //全部赛事
        ACMD_REQ_CREATE_MATCH_V2 = 72,                //创建赛事
        ACMD_REQ_GET_MATCH_DETAIL = 74,               //赛程图
        ACMD_REQ_GET_PLAYERMATCH_LIST = 75,           //赛事管理
        ACMD_REQ_CHK_MATCH_PWD = 76,                  //赛事报名密码
        ACMD_REQ_GET_MATCH_CONFIG = 78,               //创建赛事配置
        ACMD_REQ_USER_REGISTER_MATCH = 80,            //提交团队报名
        ACMD_REQ_BEGIN_REG_MATCH = 81,                //团队报名
        ACMD_REQ_VIEW_REGISTRATION = 82,              //查看团队报名
        ACMD_REQ_GET_MATCHLIST_BYUSERID = 83,         //我的比赛
        ACMD_REQ_GET_ENTER_MATCH_DATA = 84,           //我的比赛阶段
        ACMD_GET_MATCH_REPORT_DETAIL = 85,            //战报详情
        ACMD_REQ_BEGIN_REG_MATCH_PERSONAL = 88,       //单人报名
        ACMD_REQ_USER_REGISTER_MATCH_PERSONAL = 89,   //提交单人报名
        ACMD_REQ_VIEW_REGISTRATION_PERSONAL = 95,     //查看单人报名
        ACMD_REQ_MATCH_DETAILS_RULE = 96,             //赛事详情规则
        ACMD_REQ_CONDITION_MATCH_ALL = 300,           //全部赛事筛选条件
    }
}
