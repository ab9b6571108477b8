/*
 * Wraps the server calls used around order takeover: fetching a referee order by id, creating a
 * channel and listing the referee's history orders. Each builds a command model and a request object and hands both, with the caller's
 * callbacks, to ServiceBase.SendRequest; success delivers raw response bytes that the caller must
 * parse itself.
 */
using System;
using FenneNia.Domain;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Entity.TvGreetings;
using FenneNia.Domain.Service;
using FenneNia.TvGreetings.Interfaces;

namespace FenneNia.TvGreetings.Services
{
    public class OrderService : IOrderService
    {
        private const string StrGetOrder = "Get Order";

        private const string StrCreateChannel = "Create Channel";

        private const string StrGetRefereeOrders = "Get Referee History Orders";

        /// <summary>
        /// 获取指定订单
        /// </summary>
        /// <param name="orderId">订单ID</param>
        /// <param name="onException">失败回调</param>
        /// <param name="onResult">成功回调</param>
        public void GetOrder(long orderId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command id 201 paired with the Get Order label marks this request;
            // MatchingOrderViewModel.TakeoverOrderResp decodes its reply.
            var model = new Domain.Models.CommandModel
            {
                Id = 201,
                Name = StrGetOrder
            };

            var req = new RefereeManagerOrderReq { OrderId = orderId };

            ServiceBase.SendRequest(model, req, onException, onResult);
        }

        /// <summary>
        /// 创建频道号
        /// </summary>
        /// <param name="channelId">频道号</param>
        /// <param name="onException">失败回调</param>
        /// <param name="onResult">成功回调</param>
        public void CreateChannel(long channelId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 119 with the Create Channel label; the channel id is sent exactly as given.
            var model = new Domain.Models.CommandModel
            {
                Id = 119,
                Name = StrCreateChannel
            };

            var req = new CreateChannelReq { ChannelId = channelId };

            ServiceBase.SendRequest(model, req, onException, onResult);
        }

        /// <summary>
        /// 获取裁判历史订单
        /// </summary>
        /// <param name="onException">失败回调</param>
        /// <param name="onResult">成功回调</param>
        public void GetRefereeOrderList(Action<Exception> onException, Action<byte[]> onResult)
        {
            var model = new Domain.Models.CommandModel
            {
                Id = CommandType.GetRefereeOrdersCmdId,
                Name = StrGetRefereeOrders
            };

            var req = new GetHistoryOrderListReq { GameId = (int)EnumGameType.LOL };

            ServiceBase.SendRequest(model, req, onException, onResult);
        }
    }
}
