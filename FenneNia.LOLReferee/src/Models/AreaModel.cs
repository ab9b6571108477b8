/*
 * Describes one game area entry for binding. Only GameNickName, AreaName and IsDefault raise
 * change notifications. The other properties are plain, so the view does not refresh if they
 * change after binding.
 */
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.LOLReferee.Models
{
    public class AreaModel : BindableBase
    {
        private string _gameNickName;
        private string _areaName;
        private bool _isDefault;

        /// <summary>
        /// Id starts at -1 rather than 0, and both flags start false.
        /// </summary>
        public AreaModel()
        {
            Id = -1;
            IsDefault = false;
            Status = false;
        }

        public long Id { get; set; }

        public int RegionId { get; set; }

        public string GameNickName
        {
            get { return _gameNickName; }
            set { SetProperty(ref _gameNickName, value); }
        }

        public string AreaName
        {
            get { return _areaName; }
            set { SetProperty(ref _areaName, value); }
        }

        /// <summary>
        /// Not computed from AreaName and GameNickName, and it raises no notification, so callers
        /// must set it themselves.
        /// </summary>
        public string AreaNameAndGameNickName { get; set; }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }

        public bool Status { get; set; }
    }
}
