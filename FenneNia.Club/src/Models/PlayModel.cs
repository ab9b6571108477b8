/*
 * One row of the club member list, with the actions the viewer may take on it.
 */
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Club.Models
{
    public class PlayModel : BindableBase
    {
        private string _roleName;
        private int _roleId;
        private int _webRoleId;
        private bool _haveSetRoleOperation;
        private bool _isHaveOperation;
        private bool _haveKickMemberOperation;
        private bool _haveTransferMemberOperation;

        public long PlayId { get; set; }
        public string PlayName { get; set; }
        public string PlayLevel { get; set; }
        public int PlayWorth { get; set; }

        /// <summary>
        /// 状态，"5"为离线
        /// </summary>
        public string PlayStatus { get; set; }
        public string GameId { get; set; }
        public int MemberId { get; set; }
        public int AvatarId { get; set; }
        public string PlayerLogo { get; set; }

        public string RoleName { get => _roleName; set => SetProperty(ref _roleName, value); }

        /// <summary>
        /// 会长 管理员 士官 士兵 其他：1 2 3 4 5
        /// </summary>
        public int RoleId { get => _roleId; set => SetProperty(ref _roleId, value); }

        public int WebRoleId { get => _webRoleId; set => SetProperty(ref _webRoleId, value); }

        /// <summary>
        /// 可设置军衔
        /// </summary>
        public bool HaveSetRoleOperation { get => _haveSetRoleOperation; set => SetProperty(ref _haveSetRoleOperation, value); }

        /// <summary>
        /// 有可用的操作
        /// </summary>
        public bool IsHaveOperation { get => _isHaveOperation; set => SetProperty(ref _isHaveOperation, value); }

        /// <summary>
        /// 可移除
        /// </summary>
        public bool HaveKickMemberOperation { get => _haveKickMemberOperation; set => SetProperty(ref _haveKickMemberOperation, value); }

        /// <summary>
        /// 可转让俱乐部
        /// </summary>
        public bool HaveTransferMemberOperation { get => _haveTransferMemberOperation; set => SetProperty(ref _haveTransferMemberOperation, value); }
    }
}
