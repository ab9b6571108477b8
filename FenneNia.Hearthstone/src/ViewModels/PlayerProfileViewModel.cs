/*
 * Builds a profile model from a user's basic info once, at construction, copying the ids and names
 * and resolving the avatar from its id.
 */
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Domain.Models.Hearthstone;
using FenneNia.Resources;

namespace FenneNia.Hearthstone.ViewModels
{
    /// <summary>
    /// 玩家的个人简介
    /// </summary>
    internal class PlayerProfileViewModel
    {
        public PlayerProfileViewModel(UserBasicInfo userInfo)
        {
            PlayerProfile = new PlayerProfileModel();

            PlayerProfile.Uid = userInfo.UserId;
            PlayerProfile.AvatarId = userInfo.AvatarId;
            // The avatar is looked up from AvatarId through PlayerAvatarConverter, and the id is
            // stored as well.
            PlayerProfile.Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(userInfo.AvatarId);
            PlayerProfile.BindingName = userInfo.GameNickName;
            PlayerProfile.PlayerName = userInfo.UserName;
        }


        public PlayerProfileModel PlayerProfile { get; set; }


    }
}
