/*
 * Declares the six presence codes and a bindable model that turns a code into display data.
 * Setting Id stores it and then fills Name, ImagePath and FontColor through StatusConverter, so
 * one assignment keeps all four in step.
 */
using FenneNia.Domain.Utils;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Domain.Models
{
    public enum StatusCodeType
    {
        /// <summary>
        /// 在线
        /// </summary>
        Online = 0,

        /// <summary>
        /// 游戏中
        /// </summary>
        Playing = 1,

        /// <summary>
        /// 忙碌中
        /// </summary>
        Busying = 2,

        /// <summary>
        /// 离开
        /// </summary>
        Away = 3,

        /// <summary>
        /// 匹配中
        /// </summary>
        Matching = 4,

        /// <summary>
        /// 离线
        /// </summary>
        Offline = 5,
    }

    public class StatusModel : BindableBase
    {
        private int _id;
        private string _name;
        private string _imagePath;
        private string _fontColor;

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                // _id is stored directly rather than through SetProperty, and the three derived
                // values are recomputed and set on every assignment, even when the code is
                // unchanged.
                _id = value;
                Name = StatusConverter.StatusCodeToName( _id);
                ImagePath = StatusConverter.StatusCodeToImage(_id);
                FontColor = StatusConverter.StatusCodeToFontColor(_id);
            }
        }

        /// <summary>
        /// Name, ImagePath and FontColor have public setters, so writing one directly leaves it out
        /// of step with Id until Id is set again.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                SetProperty( ref _name, value );
            }
        }

        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                SetProperty(ref _imagePath, value );
            }
        }

        public string FontColor
        {
            get
            {
                return _fontColor;
            }
            set
            {
                SetProperty(ref _fontColor, value );
            }
        }
    }
}
