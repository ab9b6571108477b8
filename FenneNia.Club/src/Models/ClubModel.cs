/*
 * One club as the club pages show it: the player's own club (edited in place on each load) or a
 * row of the recommended and search lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FenneNia.Domain.Entity.Club;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Club.Models
{
    public class ClubModel : BindableBase
    {
        private long _clubId;
        private string _clubName;
        private string _clubLogo;
        private string _role;
        private string _description;
        private string _clubDeclaration;
        private string _clubChairman;
        private string _clubMarines;
        private string _clubGame;
        private int _clubLevel;
        private int _nextClubLevel;
        private int _nextClubLevelExg;
        private long _clubExperience;
        private int _roleId;
        private long _webRoleId;
        private int _memberId;
        private ObservableCollection<Notice> _noticeList = new ObservableCollection<Notice>();
        private List<PrivilegeImage> _clubRulesImage;
        private int _clubRanke;
        private long _clubPoints;
        private long _clubMaxPeople;
        private long _clubPeople;

        /// <summary>
        /// 俱乐部编号
        /// </summary>
        public long ClubID { get => _clubId; set => SetProperty(ref _clubId, value); }

        /// <summary>
        /// 俱乐部名称（为空表示未加入俱乐部）
        /// </summary>
        public string ClubName { get => _clubName; set => SetProperty(ref _clubName, value); }

        /// <summary>
        /// 徽章地址
        /// </summary>
        public string ClubLogo { get => _clubLogo; set => SetProperty(ref _clubLogo, value); }

        /// <summary>
        /// 职务名称
        /// </summary>
        public string Role { get => _role; set => SetProperty(ref _role, value); }

        /// <summary>
        /// 职务描述
        /// </summary>
        public string Description { get => _description; set => SetProperty(ref _description, value); }

        /// <summary>
        /// 俱乐部宣言
        /// </summary>
        public string ClubDeclaration { get => _clubDeclaration; set => SetProperty(ref _clubDeclaration, value); }

        /// <summary>
        /// 会长
        /// </summary>
        public string ClubChairman { get => _clubChairman; set => SetProperty(ref _clubChairman, value); }

        /// <summary>
        /// 战队数，如“3支”
        /// </summary>
        public string ClubMarines { get => _clubMarines; set => SetProperty(ref _clubMarines, value); }

        /// <summary>
        /// 游戏
        /// </summary>
        public string ClubGame { get => _clubGame; set => SetProperty(ref _clubGame, value); }

        /// <summary>
        /// 俱乐部等级
        /// </summary>
        public int ClubLevel { get => _clubLevel; set => SetProperty(ref _clubLevel, value); }

        public int NextClubLevel { get => _nextClubLevel; set => SetProperty(ref _nextClubLevel, value); }

        /// <summary>
        /// 下一个等级经验值
        /// </summary>
        public int NextClubLevelExg { get => _nextClubLevelExg; set => SetProperty(ref _nextClubLevelExg, value); }

        /// <summary>
        /// 当前经验值
        /// </summary>
        public long ClubExperience { get => _clubExperience; set => SetProperty(ref _clubExperience, value); }

        /// <summary>
        /// 会长 管理员 士官 士兵 其他：1 2 3 4 5（ClubRoleChange.GetRoleId）
        /// </summary>
        public int RoleId { get => _roleId; set => SetProperty(ref _roleId, value); }

        /// <summary>
        /// 服务端的职务编号
        /// </summary>
        public long WebRoleId { get => _webRoleId; set => SetProperty(ref _webRoleId, value); }

        public int MemberID { get => _memberId; set => SetProperty(ref _memberId, value); }

        /// <summary>
        /// 公告（第一条）及俱乐部日志
        /// </summary>
        public ObservableCollection<Notice> NoticeList { get => _noticeList; set => SetProperty(ref _noticeList, value); }

        /// <summary>
        /// 等级权限图标
        /// </summary>
        public List<PrivilegeImage> ClubRulesImage { get => _clubRulesImage; set => SetProperty(ref _clubRulesImage, value); }

        /// <summary>
        /// 排名
        /// </summary>
        public int ClubRanke { get => _clubRanke; set => SetProperty(ref _clubRanke, value); }

        /// <summary>
        /// 积分
        /// </summary>
        public long ClubPoints { get => _clubPoints; set => SetProperty(ref _clubPoints, value); }

        public long ClubMaxPeople { get => _clubMaxPeople; set => SetProperty(ref _clubMaxPeople, value); }

        public long ClubPeople { get => _clubPeople; set => SetProperty(ref _clubPeople, value); }
    }
}
