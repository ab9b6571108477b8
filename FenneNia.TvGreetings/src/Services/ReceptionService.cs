/*
 * Requests pending reception orders whose game and random match type match the TV station's. It
 * passes the game id, how many orders to return, the match type and the requested URL type to
 * ServiceBase.SendRequest under command 45.
 */
using System;
using FenneNia.Domain.Entity.TvGreetings;
using FenneNia.Domain.Service;
using FenneNia.TvGreetings.Interfaces;

namespace FenneNia.TvGreetings.Services
{
    public class ReceptionService : IReceptionService
    {
        private const string StrReceptionUser = "Get Reception Orders";

        /// <summary>
        /// 获取电视台游戏和匹配场类型相同的订单
        /// </summary>
        /// <param name="gameId">电视台游戏ID</param>
        /// <param name="count">获取订单数量</param>
        /// <param name="matchRandomType">匹配场随即类型</param>
        /// <param name="urlType">AUTO:0
        /// MID_URL:1 
        /// OPEN_URL:2</param>
        /// <param name="onException">失败回调</param>
        /// <param name="onResult">成功回调</param>
        public void GetReceptionOrders(long gameId, long count, int matchRandomType, long urlType, Action<Exception> onException, Action<byte[]> onResult)
        {
            var model = new Domain.Models.CommandModel
                        {
                            Id = 45,
                            Name = StrReceptionUser
                        };

            // All four arguments are copied into the request unchecked, so range rules such as a
            // positive count or a urlType of 0, 1 or 2 are not enforced here.
            var req = new GetReceptionOrderReq
                      {
                          GameId = gameId,
                          Count=count,
                          MatchRandomType = matchRandomType,
                          UrlType = urlType
                      };

            ServiceBase.SendRequest(model, req, onException, onResult);
        }
    }
    }
