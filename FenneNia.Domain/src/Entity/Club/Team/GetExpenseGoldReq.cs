/*
 * Carries the TeamId whose spent game coin figure should be returned.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    /// <summary>
    /// 请求战队管理界面时要的消费游戏币
    /// </summary>
    public class GetExpenseGoldReq : IMessage
    {

        public long TeamId { get; set; }
    }
}
