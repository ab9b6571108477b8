/*
 * 好友主界面：MainViewModel 通过它打开聊天窗口、添加/删除好友窗口和好友请求气泡。
 */
using FenneNia.Domain.Entity.IM;

namespace FenneNia.IM.Interfaces
{
    public interface IMainView
    {
        void DeleteBuddyConfirm();

        void DeleteBuddyHide();

        void ShowChatView();

        void RecvChatMessage(Models.MessageModel model);

        /// <summary>
        /// MainViewModel passes chatMode 0 for delete notices, 1 for the club, 2 for teams, or a
        /// deleted node's BuddyMode, together with that node's Uid.
        /// </summary>
        void DeleteChatView(int chatMode, long uid);

        void ShowAddBuddyView();

        void ShowAddBuddyBalloon(NotifyHandleBuddyResp body);
    }
}
