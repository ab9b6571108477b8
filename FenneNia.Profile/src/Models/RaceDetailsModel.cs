/*
 * Describes one match for selection; only IsHearthstone raises change notifications through
 * BindableBase.
 */
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Profile.Models
{
    /// <summary>
    /// 赛事详情
    /// </summary>
    public class RaceDetailsModel : BindableBase
    {
        private bool _isHearthstone;

        /// <summary>
        /// 游戏ID
        /// </summary>
        public int GameId { get; set; }

        /// <summary>
        /// 比赛类型
        /// </summary>
        public int RecordType { get; set; }

        /// <summary>
        /// 比赛ID
        /// </summary>
        public long MatchId { get; set;}

        /// <summary>
        /// 比赛名称
        /// </summary>
        public string MatchName { get; set; }

        /// <summary>
        /// 是否是炉石传说
        /// </summary>
        public bool IsHearthstone 
        {
            get { return _isHearthstone;} 
            // SetProperty stores the value and raises change notification, so bound views react
            // when the flag changes after binding; the plain auto-properties give no such notice.
            set { SetProperty(ref _isHearthstone, value); }
        }       

        /// <summary>
        /// Returns the match name, so item controls without a template show each match by its name.
        /// </summary>
        public override string ToString()
        {
            return MatchName;
        }
    }
}
