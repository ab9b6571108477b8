/*
 * Bindable player entry holding an id, nickname and avatar, plus a sign-up flag whose setter also
 * chooses the text and colour of the add label.
 */
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Race.ViewModels
{
    public class TeamPlayerViewModel : BindableBase
    {
        /// <summary>
        /// Starts at -1 until Uid is assigned.
        /// </summary>
        private long _uid = -1;
        private string _nickName = "";
        public long Uid
        {
            get
            {
                return _uid;
            }
            set
            {
                SetProperty(ref _uid, value, "Uid");
            }
        }
        public string NickName
        {
            get
            {
                return _nickName;
            }
            set
            {
                SetProperty(ref _nickName, value, "NickName");
            }
        }
        /// <summary>
        /// Plain auto-property, so unlike the others a change to it raises no change notification.
        /// </summary>
        public int AvatarId { get; set; }

        private string _avatar;
        public string Avatar
        {
            get
            {
                return _avatar;
            }
            set
            {
                SetProperty(ref _avatar, value, "Avatar");
            }
        }

        private string _signUpContent;
        public string SignUpContent
        {
            get
            {
                return _signUpContent;
            }
            set
            {
                SetProperty(ref _signUpContent, value, "SignUpContent");
            }
        }

        private string _contentColor;
        public string ContentColor
        {
            get
            {
                return _contentColor;
            }
            set
            {
                SetProperty(ref _contentColor, value, "ContentColor");
            }
        }

        private bool _isSignUp;
        public bool IsSignUp
        {
            get
            {
                return _isSignUp;
            }
            set
            {
                SetProperty(ref _isSignUp, value, "IsSignUp");
                // Text and colour are set on every assignment, even when the value is unchanged;
                // until IsSignUp is assigned once, SignUpContent and ContentColor stay null.
                if (IsSignUp)
                {
                    SignUpContent = "已添加";
                    ContentColor = "#179BFF";//蓝
                }
                else
                {
                    SignUpContent = "+ 添加";
                    ContentColor = "#FFFF2F";//黄
                }
            }
        }
    }
}
