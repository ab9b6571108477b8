/*
 * Holds the display state of one gift entry: id, name, description, photo, prestige and gold text,
 * a hover flag, current description and count, each raising PropertyChanged when set.
 * RewardGiftCmd is a settable command that the constructor leaves unassigned. OnExceptionAction
 * routes an error message into the bindable ResDescription.
 */
using System.Windows;
using System.Windows.Input;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;

namespace FenneNia.Hearthstone.ViewModels
{
    public class GiftConfigViewModel : BindableBase
    {
        private string _resDescription;
        private long _id;
        private string _name;
        private string _desc;
        private string _photo;
        private string _prestige;
        private bool _isMouseMoveItem;
        private string _gold;
        private string _currentDesc;
        private int _giftNumber;

        /// <summary>
        /// These setters raise PropertyChanged on every assignment, whether or not the value
        /// changed.
        /// </summary>
        public long Id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("Id");}
        }

        public string Name
        {
            get { return _name; }
            set { _name = value;OnPropertyChanged("Name"); }
        }

        public string Desc
        {
            get { return _desc; }
            set { _desc = value; OnPropertyChanged("Desc"); }
        }

        public string Photo
        {
            get { return _photo; }
            set { _photo = value; OnPropertyChanged("Photo"); }
        }

        public string Prestige
        {
            get { return _prestige; }
            set { _prestige = value; OnPropertyChanged("Prestige"); }
        }

        /// <summary>
        /// Bound as a flag for whether the pointer is over this item.
        /// </summary>
        public bool IsMouseMoveItem
        {
            get { return _isMouseMoveItem; }
            set { _isMouseMoveItem = value; OnPropertyChanged("IsMouseMoveItem");}
        }

        public string Gold
        {
            get { return _gold; }
            set { _gold = value; OnPropertyChanged("Gold");}
        }

        public string CurrentDesc
        {
            get { return _currentDesc; }
            set { _currentDesc = value; OnPropertyChanged("CurrentDesc"); }
        }

        public int GiftNumber
        {
            get { return _giftNumber; }
            set { _giftNumber = value; OnPropertyChanged("GiftNumber"); }
        }

        /// <summary>
        /// Stays null until assigned from outside, since the constructor sets no command.
        /// </summary>
        public ICommand RewardGiftCmd { get; set; }

        public string ResDescription
        {
            get { return _resDescription; }
            set { SetProperty(ref _resDescription, value, "ResDescription"); }
        }

        public GiftConfigViewModel()
        {
        }

        /// <summary>
        /// Public so a caller handling a failed request can surface its message through
        /// ResDescription.
        /// </summary>
        public void OnExceptionAction(string messsage)
        {
            ResDescription = messsage;
        }
    }
}
