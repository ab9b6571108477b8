/*
 * Calls a chat view implements so that host messages, gift lines and speaking countdowns can be
 * pushed into it.
 */
using FenneNia.TvStation.Model;

namespace FenneNia.TvStation.Interfaces
{
    /// <summary>
    /// 自定义视频界面
    /// </summary>
    public interface ITvBrowserView
    {
        void AddMsgToView(MessageModel model);

        void AddGiftToView(MessageModel msg);

        void AddFlowDocGift(MessageModel msg);

        void AddSendMsgTime(MessageModel msg);
    }
}
