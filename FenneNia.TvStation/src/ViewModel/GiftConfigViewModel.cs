/*
 * Holds one reward gift for display binding: its id, name, description, picture, reputation, gold
 * price and count, plus hover state and an error text. Every setter stores the value and raises a
 * change notification under the property's name, so WPF bindings refresh. The object is built
 * empty and filled through its setters, and the reward command is assigned from outside.
 */
using System.Security.Policy;
using FenneNia.Domain.Models.UserCenter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenneNia.Domain;
using FenneNia.Domain.Entity.Gift;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.TvStation.ViewModel
{
    /// <summary>
    /// 礼物配置VM
    /// </summary>
    public class GiftConfigViewModel : BindableBase
    {
        /// <summary>
        /// Receives error text from OnExceptionAction and is set through SetProperty rather than a
        /// string-named notification.
        /// </summary>
        private string _resDescription;

        private bool _isMouseMoveItem;

        private int _giftNumber;

        private string _currentDesc;

        private string _gold;
        /// <summary>
        /// 礼物ID
        /// </summary>
        private long _id;
        public long Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
                // The string passed must match the property name exactly, or bound controls miss
                // the update, and the same holds for every setter below.
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// 礼物名称
        /// </summary>
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 礼物描述
        /// </summary>
        private string _desc;
        public string Desc
        {
            get { return _desc; }
            set { _desc = value; OnPropertyChanged("Desc"); }
        }

        /// <summary>
        /// 礼物图片
        /// </summary>
        private string _photo;
        /// <summary>
        /// Photo is stored as text and passed on unchecked, and turning it into an image is left to
        /// the binding.
        /// </summary>
        public string Photo
        {
            get { return _photo; }
            set { _photo = value; OnPropertyChanged("Photo"); }
        }

        /// <summary>
        /// 声望
        /// </summary>
        private string _prestige;
        /// <summary>
        /// Prestige and Gold are strings, so they reach the view as text and carry no numeric
        /// checks.
        /// </summary>
        public string Prestige
        {
            get { return _prestige; }
            set { _prestige = value; OnPropertyChanged("Prestige"); }
        }

        /// <summary>
        /// 鼠标悬浮触发事件
        /// </summary>
        public bool IsMouseMoveItem
        {
            get { return _isMouseMoveItem; }

            set
            {
                _isMouseMoveItem = value;
                OnPropertyChanged("IsMouseMoveItem");
            }
        }

        /// <summary>
        /// 金币数量
        /// </summary>
        public string Gold
        {
            get { return _gold; }

            set { _gold = value; OnPropertyChanged("Gold"); }
        }

        /// <summary>
        /// 当前描述
        /// </summary>
        public string CurrentDesc
        {
            get { return _currentDesc; }

            set { _currentDesc = value; OnPropertyChanged("CurrentDesc"); }
        }

        /// <summary>
        /// 礼物数
        /// </summary>
        public int GiftNumber
        {
            get { return _giftNumber; }

            set
            {
                // There is no range check, so zero or negative counts are stored and shown as
                // given.
                _giftNumber = value;
                OnPropertyChanged("GiftNumber");
            }
        }
        /// <summary>
        /// VM 构造
        /// </summary>
        public GiftConfigViewModel()
        {
        }

        /// <summary>
        /// 奖励礼物
        /// </summary>
        public ICommand RewardGiftCmd
        {
            // This is a plain auto-property with no change notification, so the command must be
            // assigned before the view binds to it, or bindings keep the old value.
            get;
            set;
        }

        /// <summary>
        /// 异常描述
        /// </summary>
        public string ResDescription
        {
            get { return _resDescription; }
            set { SetProperty(ref _resDescription, value, () => ResDescription); }
        }

        /// <summary>
        /// 异常回调
        /// </summary>
        /// <param name="messsage"></param>
        public void OnExceptionAction(string messsage)
        {
            // Routes an error message into ResDescription so any bound text shows it, and a null
            // message clears it.
            ResDescription = messsage;
        }
    }
}
