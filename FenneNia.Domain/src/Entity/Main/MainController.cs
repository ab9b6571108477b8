using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Main
{
    public class ChannelInfo
    {
        /// <summary>
        /// 战区ID
        /// </summary>
        public int ChannelId { get; set; }
        /// <summary>
        /// 战区名称
        /// </summary>
        public string ChannelName { get; set; }
    }

    public class CovertRatioReq : IMessage
    {
        /// <summary>
        /// 兑换钻石数量
        /// </summary>
        public int Diamond { get; set; }
        /// <summary>
        /// 兑换金额
        /// </summary>
        public int Gold { get; set; }
    }
    public class CovertRatioResp : IMessage
    {
        /// <summary>
        /// 兑换钻石数量
        /// </summary>
        public int Diamond { get; set; }
        /// <summary>
        /// 兑换金额
        /// </summary>
        public double Gold { get; set; }
    }

    public class GetConvertRatioReq : IMessage
    {
    }

    public class GetConvertRatioResp : IMessage
    {
        public List<GetConvertRatioResult> GetConvertRatios { get; set; }
    }

    public class GetConvertRatioResult
    {
        /// <summary>
        /// 起始钻石数量
        /// </summary>
        public int StartNumber { get; set; }
        /// <summary>
        /// 兑换倍数
        /// </summary>
        public int ConvertScale { get; set; }
    }

    /// <summary>
    /// 经验通知
    /// </summary>
    public class LevelInfo : IMessage
    {
        /// <summary>
        /// 类型0.主播等级 1.用户等级
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 当前经验
        /// </summary>
        public int Experience { get; set; }

        /// <summary>
        /// 到下一级需要的经验
        /// </summary>
        public int NextLevelExperience { get; set; }

        /// <summary>
        /// 原因
        /// </summary>
        public string Reason { get; set; }
    }

    public class NotifyRechargeResp : IMessage
    {
        /// <summary>
        /// 兑换uid
        /// </summary>
        public long Uid { get; set; }
        /// <summary>
        /// 兑换钻石数量
        /// </summary>
        public int Diamond { get; set; }
        /// <summary>
        /// 兑换成金额
        /// </summary>
        public double Gold { get; set; }
    }

    public class PointsInfo
    {
        /// <summary>
        /// 当前玩家分数
        /// </summary>
        public int Points { get; set; }
        /// <summary>
        /// 游戏类型Id
        /// </summary>
        public int GameTypeId { get; set; }
    }

    public class UpdaterResp
    {
        /// <summary>
        /// 响应代码
        /// 0：成功
        /// 10001：获取版本信息失败
        /// 10002：当前已是最新版本
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// 这样设计是为了上面失败的情况下可以不返回err给客户端
        /// </summary>
        public RespContent t { get; set; }
    }

    public class RespContent
    {
        /// <summary>
        /// 新版本md5值
        /// </summary>
        public string Md5 { get; set; }

        /// <summary>
        /// 当且仅当data为空对象时有效，代表是否强制更新客户端
        /// </summary>
        public bool ForceUpdate { get; set; }

        /// <summary>
        /// 新版本版本号
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 新版本下载连接，目前是全量下载整个安装包
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 新版本更新内容
        /// </summary>
        public string Desc { get; set; }

    }

    public class Wealthinfo
    {
        /// <summary>
        /// 金币
        /// 钻石类型支付传入0
        /// </summary>
        public double WealthNumber { get; set; }

        /// <summary>
        /// 钻石
        /// 金币类型支付传入0
        /// </summary>
        public double Diamond { get; set; }
    }
}
