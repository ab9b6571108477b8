/*
 * Holds one player's profile for a match room view. Avatars, BindingName, PlayerName and IsReady
 * notify bindings through SetProperty, while Uid and AvatarId are plain. ToPlayerProfileModel
 * copies the fields from a UserBasicInfo. RoomModel then overwrites IsReady from the team entry,
 * so the value derived here can be replaced straight after.
 */
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Domain.Models.Hearthstone
{
    public class PlayerProfileModel : BindableBase
    {
        private string _avatars;
        private string _bindingName;
        private string _playerName;

        private bool _isReady;

        /// <summary>
        /// 用户Id
        /// </summary>
        public long Uid { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public int AvatarId { get; set; }

        /// <summary>
        /// 匹配头像，此字段包含多个
        /// </summary>
        public string Avatars
        {
            get { return _avatars; }
            set { SetProperty(ref _avatars, value); }
        }

        /// <summary>
        /// 游戏昵称
        /// </summary>
        public string BindingName
        {
            get { return _bindingName; }
            set { SetProperty(ref _bindingName, value); }
        }

        /// <summary>
        /// 玩家昵称
        /// </summary>
        public string PlayerName
        {
            get { return _playerName; }
            set { SetProperty(ref _playerName, value); }
        }

        /// <summary>
        /// 好友确认状态
        /// </summary>
        public bool IsReady
        {
            get { return _isReady; }
            set
            {
                SetProperty(ref _isReady, value);
            }
        }


        /// <summary>
        /// A null info returns at once and leaves all the current values in place, including any
        /// earlier IsReady.
        /// </summary>
        public void ToPlayerProfileModel(UserBasicInfo info)
        {
            if (info == null)
                return;
            Uid = info.UserId;
            AvatarId = info.AvatarId;
            Avatars = info.Avatars;
            BindingName = info.GameNickName;
            PlayerName = info.UserName;
            // Convert.ToBoolean turns a numeric ConfirmStatus into false for zero and true for any
            // other value, e.g. 0 gives false and 1 or 2 gives true.
            IsReady = System.Convert.ToBoolean(info.ConfirmStatus);
        }

    }
}
