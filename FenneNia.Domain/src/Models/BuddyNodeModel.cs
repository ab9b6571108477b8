/*
 * A bindable buddy or channel node for the buddy list. Avatar, people counts, visibility and the
 * new-message flag raise change notifications through SetProperty, while the other properties are
 * plain auto-properties. Setting the unread count refreshes a derived display string that is
 * capped at "99+". Sorting compares only Status.Id, and equality checks Name and then Uid, so two
 * different users with the same status sort as equal.
 */
using System;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Domain.Models
{
    public class BuddyNodeModel : BindableBase, IComparable<BuddyNodeModel>, IEquatable<BuddyNodeModel>
    {

        private bool _haveMessage;

        private int _avatarId;

        private string _avatar;

        private int _maxPeople;

        private int _onLinePeople;

        private int _unReadMesssageCount;


        /// <summary>
        /// Defaults to true, so a new node is shown until something sets it to false.
        /// </summary>
        private bool _isVisible = true;

        public BuddyNodeModel()
        {
            // Status is created here so CompareTo can read Status.Id without a null check;
            // assigning null to Status later would make CompareTo throw.
            Status = new StatusModel();
        }

        /// <summary>
        /// 账号id
        /// </summary>
        public long Uid { get; set; }

        /// <summary>
        /// 频道ParentId
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// 名字
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 头像ID
        /// </summary>
        public int AvatarId
        {
            get => _avatarId;
            set => SetProperty(ref _avatarId, value);
        }

        /// <summary>
        /// 头像
        /// </summary>
        public string Avatar
        {
            get => _avatar;
            set => SetProperty(ref _avatar, value);
        }

        /// <summary>
        /// 最大在线数量
        /// </summary>
        public int MaxPeople
        {
            get => _maxPeople;
            set => SetProperty(ref _maxPeople, value);
        }

        /// <summary>
        /// 在线数量
        /// </summary>
        public int OnLinePeople
        {
            get => _onLinePeople;
            set => SetProperty(ref _onLinePeople, value);
        }

        /// <summary>
        /// 区Id
        /// </summary>
        public int AreaId { get; set; }

        /// <summary>
        /// 游戏Id
        /// </summary>
        public string GameId { get; set; }

        /// <summary>
        /// 游戏等级
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public StatusModel Status { get; set; }

        /// <summary>
        /// 是否正在游戏中
        /// </summary>
        public bool IsPlaying { get; set; }

        /// <summary>
        /// 最后一次上线的时间
        /// </summary>
        public long LastLoginTime { get; set; }

        /// <summary>
        /// 游戏类型
        /// </summary>
        public int BuddyMode { get; set; }

        /// <summary>
        /// 未读消息数量
        /// </summary>
        public int UnReadMessageCount
        {
            get => _unReadMesssageCount;
            // The setter stores the value without an equality check and raises a change only for
            // UnReaMessageCountStr, so bindings to the display string refresh on every assignment.
            set
            {
                _unReadMesssageCount = value;
                OnPropertyChanged(() => UnReaMessageCountStr);
            }
        }

        /// <summary>
        /// 未读消息数量
        /// </summary>
        public string UnReaMessageCountStr
        {
            get
            {
                // Example: 7 gives "7", 99 gives "99", 100 gives "99+"; negative values are
                // printed as they are.
                return UnReadMessageCount > 99 ? "99+" : UnReadMessageCount.ToString();
            }
        }

        /// <summary>
        /// 是否可以显示
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }


        /// <summary>
        /// 是否有新的聊天消息
        /// </summary>
        public bool HaveMessage
        {
            get => _haveMessage;
            set => SetProperty(ref _haveMessage, value);
        }

        #region IComparable<BuddyNodeModel> 成员

        public int CompareTo(BuddyNodeModel other)
        {
            // Equal status ids give 0; otherwise the int comparison decides, e.g. 1 against 3
            // gives a negative result, so lower status ids sort first.
            return Status.Id == other.Status.Id ? 0 : Status.Id.CompareTo(other.Status.Id);
        }

        #endregion

        #region IEquatable<BuddyNodeModel> 成员

        public bool Equals(BuddyNodeModel other)
        {
            // Both Name on this instance and other must be non-null, because Name.Equals is called
            // directly and other.Name is read; names match case-sensitively before Uid is
            // compared.
            if (Name.Equals(other.Name))
                return Uid.Equals(other.Uid);
            return false;
        }

        #endregion

    }
}
