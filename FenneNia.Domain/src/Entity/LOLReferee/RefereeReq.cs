using System.Collections.Generic;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.LOLReferee
{
    /// <summary>
    /// 拉取撮合订单请求
    /// </summary>
    public class GetMatchingOrdersReq : GameMessageReqBase
    {
        /// <summary>
        /// 数量
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// 匹配随机序列 ,以当前 MatchRandomType +取消时间的后两位数字(00-59)，除 4 所得的余数进行匹配，从而获得订单。如 MatchRandomType 为 2，
        ///取消的时间是 11:14:23，23 除 4 得余数为3，则根据 2+3 = 5 作为下标，查列表中的MatchRandomType=5 的撮合订单。（0记录给MatchRandomType=1的）
        /// </summary>
        public int MatchRandomType { get; set; }

        public int UrlType { get; set; }

        public int RandomNum { get; set; }
    }

    public class GetMatchingOrdersResp : IMessage
    {
        public List<MatchingOrderInfo> MatchResults { get; set; }
    }

    /// <summary>
    /// 获取裁判配置
    /// </summary>
    public class GetRefereeConfigReq : IMessage
    {

    }

    public class GetHistoryOrderListResp : IMessage
    {
        public GetHistoryOrderListResp()
        {
            this.Histories = new List<HistoryOrderInfo>();
        }
        public List<HistoryOrderInfo> Histories { get; set; }
    }

    public class MatchingOrderInfo
    {
        public MatchingOrderInfo()
        {
            RedSideUsers = new List<UserBasicInfo>();
            BlueSideUsers = new List<UserBasicInfo>();
            RefereeResultInfo = new RefereeInfo();
        }
        public string MatchResultId { get; set; }
        public int MatchType { get; set; }

        public string AreaName { get; set; }

        public List<UserBasicInfo> BlueSideUsers { get; set; }
        public List<UserBasicInfo> RedSideUsers { get; set; }

        /// <summary>
        /// 订单参与时间
        /// </summary>
        public long CreateTime { get; set; }
        /// <summary>
        /// 配置文件--剩余时间
        /// </summary>
        public int RemainingTime { get; set; }
        /// <summary>
        /// 裁判接收历史ID
        /// </summary>
        public long RefereeReceiveHistoryId { get; set; }

        public RefereeInfo RefereeResultInfo { get; set; }
    }
    public class HistoryOrderInfo
    {
        public long Id { get; set; }
        public long GameAreaId { get; set; }
        public string GameAreaName { get; set; }
        public int Type { get; set; }
        public int MatchModel { get; set; }
        public int CoinsBet { get; set; }
        public string Commission { get; set; }
        public int Status { get; set; }
        public long CreateTimeExt { get; set; }
        public long EndTimeExt { get; set; }
    }
    public class GetHistoryOrderListReq : GameMessageReqBase
    {
    }

    /// <summary>
    /// 裁判请求裁判配置
    /// </summary>
    public class GetRefereeSettingResp : IMessage
    {
        /// <summary>
        /// 裁判开关状态
        /// </summary>
        public long UrlType { get; set; }
        /// <summary>
        /// 裁判配置
        /// </summary>
        public string Url { get; set; }

    }

    /// <summary>
    /// 裁判计算赌注
    /// </summary>
    public class OrderCompletedReq : GameMessageReqBase
    {
        /// <summary>
        /// 裁判接单历史ID
        /// </summary>
        public long HistoryId { get; set; }
        /// <summary>
        /// 比赛id
        /// </summary>
        public string MatchId { get; set; }
    }
    public class RefereeMessageReq : GameMessageReqBase
    {
        /// <summary>
        /// 比赛id
        /// </summary>
        public string MatchId { get; set; }
        /// <summary>
        /// 发送消息队伍
        /// </summary>
        public int Side { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public string Text { get; set; }

    }

    public class RewardGiftConfigResp : IMessage
    {
        /// <summary>
        /// 礼品图片的http地址前缀
        /// </summary>
        public string GiftUrlPrefix { get; set; }

        /// <summary>
        /// 礼品列表
        /// </summary>
        public List<GiftSetting> GiftSettings { get; set; }
        /// <summary>
        /// 礼品赠送范围
        /// </summary>
        public List<GiftNumber> GiftNumber { get; set; }
    }

    public class GiftSetting
    {
        public long Id { get; set; }
        /// <summary>
        /// 初始化的文案
        /// </summary>
        public string Name { get; set; }


        public string Desc { get; set; }
        public string Photo { get; set; }
        public string Gold { get; set; }
        public string Prestige { get; set; }

    }

    public class GiftNumber
    {
        /// <summary>
        /// 送礼物的 数量列表
        /// </summary>
        public int Number { get; set; }

    }

    /// <summary>
    /// 裁判打赏
    /// </summary>
    public class RewardGiftReq : IMessage
    {
        /// <summary>
        /// 裁判的uid
        /// </summary>
        public long TargetId { get; set; }
        /// <summary>
        /// 礼品的 id
        /// </summary>
        public long GiftId { get; set; }
        /// <summary>
        /// 订单内容
        /// </summary>
        public string MatchId { get; set; }
        /// <summary>
        /// 奖励多少金币
        /// </summary>
        public string Gold { get; set; }
        /// <summary>
        /// 奖励多少荣誉
        /// </summary>
        public string Prestige { get; set; }

        /// <summary>
        /// 送礼物的数量
        /// </summary>
        public int GiftNumber { get; set; }

        /// <summary>
        /// 礼物的名字
        /// </summary>
        public string GiftName { get; set; }
        /// <summary>
        /// 游戏类型
        /// </summary>
        public int GameType { get; set; }


    }

    /// <summary>
    /// 裁判设置裁判配置
    /// </summary>
    public class SetRefereeConfigReq : IMessage
    {
        /// <summary>
        /// 裁判配置
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        ///裁判配置类型 0-直播Url 1-关闭裁判 2-关闭推流
        /// </summary>
        public int Type { get; set; }
    }

    public class TakeoverMatchingOrderReq : GameMessageReqBase
    {
        public string MatchId { get; set; }
    }

    public class TakeoverMatchingOrderResp : IMessage
    {
        public int Code { get; set; }

        public string Msg { get; set; }

        public MatchingOrderInfo MatchResult { get; set; }
    }
}
