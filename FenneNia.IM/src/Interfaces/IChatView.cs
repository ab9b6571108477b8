/*
 * 聊天界面：ChatViewModel 通过它显示消息、关闭自己。
 */
using FenneNia.IM.Models;

namespace FenneNia.IM.Interfaces
{
    public interface IChatView
    {
        /// <summary>
        /// Takes the IM MessageModel, which carries sender ids, a name, a time text and the
        /// content.
        /// </summary>
        void AddMsgToView(MessageModel msg);

        void Release();
    }
}
