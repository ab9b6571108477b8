/*
 * Holds the two teams' members for a team details view and gives each player an avatar looked up
 * from its AvatarId as the lists are filled.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Resources;

namespace FenneNia.LOLReferee.ViewModels
{
    /// <summary>
    /// 队伍信息视图模型
    /// </summary>
    public class TeamDetailsViewModel
    {
        private ObservableCollection<UserBasicInfo> _team1Members;
        private ObservableCollection<UserBasicInfo> _team2Members;

        /// <summary>
        /// Both lists must be non-null, because foreach over null throws. Avatars are written onto
        /// the caller's own entities, and the collections change only here, so the view shows
        /// exactly the members present at construction.
        /// </summary>
        public TeamDetailsViewModel(List<UserBasicInfo> team1, List<UserBasicInfo> team2)
        {
            foreach (var u in team1)
            {
                u.Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(u.AvatarId);
                Team1Members.Add(u);
            }
            foreach (var u in team2)
            {
                u.Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(u.AvatarId);
                Team2Members.Add(u);
            }
        }

        /// <summary>
        /// 队伍1更多信息
        /// </summary>
        public ObservableCollection<UserBasicInfo> Team1Members
        {
            get { return _team1Members ?? (_team1Members = new ObservableCollection<UserBasicInfo>()); }
        }

        /// <summary>
        /// 队伍2更多信息
        /// </summary>
        public ObservableCollection<UserBasicInfo> Team2Members
        {
            get { return _team2Members ?? (_team2Members = new ObservableCollection<UserBasicInfo>()); }
        }
    }
}
