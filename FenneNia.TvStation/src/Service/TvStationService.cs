/*
 * Wraps each broadcast-channel operation as a single server request. A method builds the request
 * object from its arguments, pairs it with a fixed command id and name, and hands both to
 * ServiceBase.SendRequest along with the caller's callbacks. Results come back as raw bytes for
 * the caller to decode, and failures come back through the exception callback. Nothing is returned
 * or stored here. The class keeps no state of its own, so each call is independent of the others.
 */
using System;
using FenneNia.Domain.Entity.AnchorChannel;
using FenneNia.Domain.Entity.TvStation;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.TvStation.Interfaces;

namespace FenneNia.TvStation.Service
{
    public class TvStationService : ITvStationService
    {
        /// <summary>
        /// 获取所有的战队频道
        /// </summary>
        public const string StrGetAnchorChannel = "GetAnchorChannel";

        /// <summary>
        /// 加入战队频道
        /// </summary>
        public const string StrJoinAnchorChannel = "JoinAnchorChannel ";

        /// <summary>
        /// 退出战队直播
        /// </summary>
        public const string StrQuitAnchorChannel = "QuitAnchorChannel";

        /// <summary>
        /// 发送战队消息
        /// </summary>
        public const string StrSendAnchorMsg = "SendAnchorMsg";

        /// <summary>
        /// 发送战队时时人数消息
        /// </summary>
        public const string StrGetAnchorChannelNumber = "GetAnchorChannelNumber";

        /// <summary>
        /// 退出直播
        /// </summary>
        public const string StrDissolveAnchorChannel = "DissolveAnchorChannel";

        //战队奖励礼物详情
        public const string StrRewardGiftConfig = "Reward Gift Config";

        //战队奖励礼物
        public const string StrRewardGift = "AnchorReward Gift";

        //是否停止战队直播
        public const string StrSetTvChannelStatusStopArgs = "SetTvChannelStatusStopArgs";

        #region 战队频道 -> 观看列表
        /// <summary>
        /// 获取所有的战队频道
        /// </summary>
        /// <param name="onException">异常回调</param>
        /// <param name="onResult">结果回调</param>
        public void GetAnchorChannelArgs(Action<Exception> onException, Action<byte[]> onResult)
        {
            // The list request has no parameters, so every call asks for the same thing.
            var req = new GetAnchorChannelReq();

            // The id and the name together identify the operation to SendRequest, and each method
            // in this class uses its own id.
            var commandModel = new CommandModel() { Id = 125, Name = StrGetAnchorChannel };
            // SendRequest receives the caller's callbacks directly, so the thread they run on is
            // decided there, not here.
            ServiceBase.SendRequest(commandModel, req, onException, onResult);
        }

        /// <summary>
        /// 加入战队频道
        /// </summary>
        /// <param name="channelId">频道ID</param>
        /// <param name="onException">异常回调</param>
        /// <param name="onResult">结果回调</param>
        public void JoinAnchorChannelArgs(int channelId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // channelId is passed through without checks, so zero or negative ids are sent as
            // given.
            var req = new JoinAnchorChannelReq { ChannelId = channelId };

            var commandModel = new CommandModel() { Id = 126, Name = StrJoinAnchorChannel };
            ServiceBase.SendRequest(commandModel, req, onException, onResult);
        }

        /// <summary>
        /// 退出战队频道
        /// </summary>
        /// <param name="channelId">频道id</param>
        /// <param name="onException">异常回调</param>
        /// <param name="onResult">结果回调</param>
        public void QuitAnchorChannelArgs(int channelId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var req = new QuitAnchorChannelReq { ChannelId = channelId };

            // This uses the same request shape as DissolveAnchorArgs but a different command.
            var commandModel = new CommandModel() { Id = 127, Name = StrQuitAnchorChannel };
            ServiceBase.SendRequest(commandModel, req, onException, onResult);
        }

        /// <summary>
        /// 主播解散战队
        /// </summary>
        /// <param name="channelId">频道id</param>
        /// <param name="onException">异常回调</param>
        /// <param name="onResult">结果回调</param>
        public void DissolveAnchorArgs(int channelId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Ending a broadcast reuses the quit request shape with the channel id, and only the
            // command id and name tell the two apart.
            var req = new QuitAnchorChannelReq { ChannelId = channelId };

            var commandModel = new CommandModel() { Id = 131, Name = StrDissolveAnchorChannel };
            ServiceBase.SendRequest(commandModel, req, onException, onResult);
        }

        /// <summary>
        /// 发送战队聊天消息
        /// </summary>
        /// <param name="text">聊天文本</param>
        /// <param name="onException">异常回调</param>
        /// <param name="onResult">结果回调</param>
        public void SendAnchorMsgArgs(string text, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Text goes out as given, with no trimming or length limit applied here, and an empty
            // or null string is sent unchanged.
            var req = new SendAnchorMsgReq { Text = text };

            var commandModel = new CommandModel() { Id = 128, Name = StrSendAnchorMsg };
            ServiceBase.SendRequest(commandModel, req, onException, onResult);
        }

        /// <summary>
        /// 通知战队频道实时在线人数
        /// </summary>
        /// <param name="channelId">频道编号</param>
        /// <param name="onException">异常回调</param>
        /// <param name="onResult">结果回调</param>
        public void GetAnchorChannelNumberArgs(int channelId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Each call is a single request for the current count, so repeated counts need
            // repeated calls.
            var req = new GetAnchorChannelNumberReq { ChannelId = channelId };

            var commandModel = new CommandModel() { Id = 129, Name = StrGetAnchorChannelNumber };
            ServiceBase.SendRequest(commandModel, req, onException, onResult);
        }

        /// <summary>
        /// 战队直播是否停止直播
        /// </summary>
        /// <param name="status">状态</param>
        /// <param name="onException">异常回调</param>
        /// <param name="onResult">结果回调</param>
        public void SetTvChannelStatusStopArgs(int status, Action<Exception> onException, Action<byte[]> onResult)
        {
            // The int status is copied into IsLive as it is, so the caller decides which value
            // means stopped.
            var req = new SetRefereeLiveStatusReq { IsLive = status };

            // This command id lies outside the 125 to 131 range that the other channel commands
            // use.
            var commandModel = new CommandModel() { Id = 202, Name = StrSetTvChannelStatusStopArgs };
            ServiceBase.SendRequest(commandModel, req, onException, onResult);
        }
        #endregion
    }
}
