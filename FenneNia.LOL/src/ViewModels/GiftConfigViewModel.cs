/*
 * Holds one gift's display data for binding: id, name, description, picture, prestige and gold
 * text, the current description, the number to send and a hover flag. Each setter stores the value
 * and raises a change notice by property name. Any text put in ResDescription, including through
 * OnExceptionAction, is also shown in a message box. The constructor creates a TakeoverService.
 */
using FenneNia.Infrastructure.MVVM;
using FenneNia.LOL.Common;
using FenneNia.LOL.Interfaces;
using FenneNia.LOL.Services;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.LOL.ViewModels
{
    public class GiftConfigViewModel : BindableBase
    {
        private string _resDescription;
        /// <summary>
        /// These setters raise change notices by string name with no equality check, so a renamed
        /// property needs its string updated, and setting an equal value still notifies.
        /// </summary>
        public long Id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        public string Desc
        {
            get { return _desc; }
            set
            {
                _desc = value;
                OnPropertyChanged("Desc");
            }
        }
        public string Photo
        {
            get { return _photo; }
            set
            {
                _photo = value;
                OnPropertyChanged("Photo");
            }
        }
        public string Prestige
        {
            get { return _prestige; }
            set
            {
                _prestige = value;
                OnPropertyChanged("Prestige");
            }
        }
        public bool IsMouseMoveItem
        {
            get { return _isMouseMoveItem; }
            set
            {
                _isMouseMoveItem = value;
                OnPropertyChanged("IsMouseMoveItem");
            }
        }

        public string Gold
        {
            get { return _gold; }
            set
            {
                _gold = value;
                OnPropertyChanged("Gold");
            }
        }

        public string CurrentDesc
        {
            get { return _currentDesc; }
            set {
                _currentDesc = value;
                OnPropertyChanged("CurrentDesc");
            }
        }

        /// <summary>
        /// GiftNumber is not range-checked here, and TakeoverService.SendRewardGiftReq sends
        /// whatever count it is given.
        /// </summary>
        public int GiftNumber
        {
            get { return _giftNumber; }
            set
            {
                _giftNumber = value;
                OnPropertyChanged("GiftNumber");
            }
        }

        /// <summary>
        /// The constructor leaves this command null; it has to be assigned from outside before the
        /// view can bind an action to it.
        /// </summary>
        public System.Windows.Input.ICommand RewardGiftCmd { get; set; }

        /// <summary>
        /// Every assignment opens a message box with the new text, so use it only to report a
        /// message.
        /// </summary>
        public string ResDescription
        {
            get { return _resDescription; }
            set
            {
                SetProperty(ref _resDescription, value);
                iMessageBox.Show(value);
            }
        }

        private bool _isMouseMoveItem;
        private int _giftNumber;
        private string _currentDesc;
        private string _gold;
        private long _id;
        private string _name;
        private string _desc;
        private string _photo;
        private string _prestige;
        private ITakeoverService _takeoverService;

        public GiftConfigViewModel()
        {
            _takeoverService = new TakeoverService();
        }
        /// <summary>
        /// Routes a failure message into ResDescription, which both stores it and shows it.
        /// </summary>
        public void OnExceptionAction(string messsage)
        {
            ResDescription = messsage;
        }
    }
}
