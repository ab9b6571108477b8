/*
 * Binds a referee's history count, referee type and record page URL. Each property notifies
 * bindings through SetProperty only when its value changes.
 */
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Domain.Models
{
    /// <summary>
    /// 裁判model
    /// </summary>
    public class RefereeModel : BindableBase
    {
        /// <summary>
        /// Stored as a long here, whereas HsRefereeModel keeps its HistoryCount as an int.
        /// </summary>
        private long _historyCount;

        private EnumRefereeType _type;

        private string _url;

        /// <summary>
        /// 次数
        /// </summary>
        public long HistoryCount
        {
            get => _historyCount;
            set => SetProperty(ref _historyCount, value);
        }

        /// <summary>
        /// 0 表示专业裁判 40分钟  , 1 业余裁判 30分钟
        /// </summary>
        public EnumRefereeType Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }

        /// <summary>
        /// 战绩网页
        /// </summary>
        public string Url
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }
    }
}
