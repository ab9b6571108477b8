/*
 * One club team (战队) as the team pages show it; also the form of the create-team panel.
 */
using System.Collections.ObjectModel;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Club.Models
{
    public class CorpsModel : BindableBase
    {
        private string _corpsName;
        private long _corpsPeople;
        private long _maxCorpsPeople;
        private BasicInfo _corpsGameInfo;
        private BasicInfo _selectLeader;
        private BasicInfo _tempLeader;

        public int CorpsId { get; set; }

        public string CorpsName { get => _corpsName; set => SetProperty(ref _corpsName, value); }

        /// <summary>
        /// 战队长：Name 名字，Value 玩家ID
        /// </summary>
        public BasicInfo CorpsLeaderInfo { get; set; } = new BasicInfo();

        public long CorpsPeople { get => _corpsPeople; set => SetProperty(ref _corpsPeople, value); }

        public long MaxCorpsPeople { get => _maxCorpsPeople; set => SetProperty(ref _maxCorpsPeople, value); }

        /// <summary>
        /// 战队项目：Name 游戏名，Value 游戏ID
        /// </summary>
        public BasicInfo CorpsGameInfo { get => _corpsGameInfo; set => SetProperty(ref _corpsGameInfo, value); }

        public ObservableCollection<CorpsMember> MemberList { get; } = new ObservableCollection<CorpsMember>();

        /// <summary>
        /// 可任命为战队长的成员
        /// </summary>
        public ObservableCollection<BasicInfo> LeaderList { get; } = new ObservableCollection<BasicInfo>();

        /// <summary>
        /// 选中的战队长
        /// </summary>
        public BasicInfo SelectLeader { get => _selectLeader; set => SetProperty(ref _selectLeader, value); }

        /// <summary>
        /// 已确认的战队长
        /// </summary>
        public BasicInfo TempLeader { get => _tempLeader; set => SetProperty(ref _tempLeader, value); }

        /// <summary>
        /// 当前战队长的ID，任命取消或失败时用来恢复选择
        /// </summary>
        public string OldLeaderValue => CorpsLeaderInfo.Value;

        /// <summary>
        /// 是否可退出该战队（不是战队长）
        /// </summary>
        public bool HaveQuitOperation { get; set; }

        /// <summary>
        /// 是否可申请加入该战队（不是战队长）
        /// </summary>
        public bool HaveApplayOperation { get; set; }
    }
}
