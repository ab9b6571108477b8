/*
 * 好友树的根节点："我的好友" 和 在线/总数 统计。
 */
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.IM.Models
{
    public class RootNodeModel : BindableBase
    {
        private string _statistics;

        /// <summary>
        /// Uid and Name are plain auto-properties and raise no change notice; only Statistics goes
        /// through SetProperty.
        /// </summary>
        public long Uid { get; set; }

        public string Name { get; set; }

        public string Statistics
        {
            get { return _statistics; }
            set { SetProperty(ref _statistics, value); }
        }
    }
}
