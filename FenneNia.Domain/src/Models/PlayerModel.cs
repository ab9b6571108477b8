/*
 * Holds one player's account, progress and presence data for binding in the client. Properties
 * backed by a private field are written through BindableBase.SetProperty, while auto-properties
 * such as Uid, NickName and MaxLevel are plain assignments with no such call. The constructor
 * creates Status, Password, RefereeInfo and TvInfo so that IsOnline and Dispose have objects to
 * work on. IsOnline derives presence from Status.Id, and Dispose releases the password.
 */
using System;
using System.Security;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Domain.Models
{
    public class PlayerModel : BindableBase, IDisposable
    {
        private bool _isSignIn;

        private int _onlineCount;

        private int _experience;

        private int _maxExperience;

        private int _matchCount;

        private int _points;

        private int _level;

        private double _wealth;

        private double _diamond;

        private string _avatar;

        private EnumGameType _gameType;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PlayerModel()
        {
            // A new StatusModel has Id 0 without its setter having run. Name, ImagePath and
            // FontColor therefore stay null, while IsOnline already reads Online (0) and returns
            // true until Status.Id is set.
            Status = new StatusModel();
            // The model owns this SecureString and Dispose releases it; reading or appending to it
            // after Dispose throws ObjectDisposedException.
            Password = new SecureString();
            RefereeInfo = new RefereeModel();
            TvInfo = new TvModel();
        }

        /// <summary>
        /// 获取或设置用户ID
        /// </summary>
        public int Uid { get; set; }

        public EnumPlayerType Type { get; set; }

        /// <summary>
        /// 获取和设置用户登录名
        /// </summary>
        public String UserName { get; set; }

        /// <summary>
        /// AvatarId is stored apart from Avatar; setting one does not change the other.
        /// </summary>
        public int AvatarId { get; set; }

        public String Avatar
        {
            get { return _avatar; }
            set
            {
                SetProperty( ref _avatar, value ); 
            }
        }

        /// <summary>
        /// 获取或设置用户密码
        /// </summary>
        public SecureString Password { get; set; }

        public String NickName
        {
            get; set;
        }

        public Boolean IsRememberPwd
        {
            get; set;
        }

        public Boolean IsAutoLogin
        {
            get; set;
        }

        public String LastLoginTime { get; set; }

        /// <summary>
        /// Status has a public setter; if it is set to null, reading IsOnline throws a
        /// NullReferenceException.
        /// </summary>
        public StatusModel Status { get; set; }

        public bool IsOnline
        {
            get
            {
                // Computed on every read from Status.Id: codes 0 to 4 (Online, Playing, Busying,
                // Away, Matching) give true, while Offline (5) and any value outside the enum,
                // such as 9, give false.
                switch ( (StatusCodeType)Status.Id )
                {
                    case StatusCodeType.Online:
                    case StatusCodeType.Playing:
                    case StatusCodeType.Busying:
                    case StatusCodeType.Away:
                    case StatusCodeType.Matching:
                        return true;
                    case StatusCodeType.Offline:
                        return false;
                    default:
                        return false;
                }
            }
        }

        public double Wealth
        {
            get
            {
                return _wealth;
            }
            set
            {
                SetProperty(ref _wealth, value );
            }
        }

        /// <summary>
        /// 比赛统计: 对局场数
        /// </summary>
        public int MatchCount
        {
            get
            {
                return _matchCount;
            }
            set
            {
                SetProperty(ref _matchCount, value);
            }
        }

        public int Level
        {
            get
            {
                return _level;
            }
            set
            {
                SetProperty(ref _level, value );
            }
        }

        /// <summary>
        /// 战队最高级
        /// </summary>
        public int MaxLevel
        {
            get;
            set;
        }

        /// <summary>
        /// 经验
        /// </summary>
        public int Experience
        {
            get
            {
                return _experience;
            }
            set
            {
                SetProperty(ref _experience, value );
            }
        }

        /// <summary>
        /// 积分
        /// </summary>
        public int Points
        {
            get
            {
                return _points;
            }
            set
            {
                SetProperty(ref _points, value);
            }
        }

        /// <summary>
        /// 在线时长
        /// </summary>
        public int OnlineCount
        {
            get
            {
                return _onlineCount;
            }
            set
            {
                SetProperty(ref _onlineCount, value );
            }
        }

        /// <summary>
        /// Experience, MaxExperience, Level and MaxLevel are set independently; nothing here keeps
        /// Experience at or below MaxExperience or Level at or below MaxLevel.
        /// </summary>
        public int MaxExperience
        {
            get
            {
                return _maxExperience;
            }
            set
            {
                SetProperty(ref _maxExperience, value);
            }
        }

        public double Diamond
        {
            get
            {
                return _diamond;
            }
            set
            {
                SetProperty(ref _diamond, value);
            }
        }

        public EnumGameType GameType
        {
            get
            {
                return _gameType;
            }
            set
            {
                SetProperty(ref _gameType, value);
            }
        }

        public bool IsSignIn
        {
            get
            {
                return _isSignIn;
            }
            set
            {
                SetProperty(ref _isSignIn, value);
            }
        }


        /// <summary>
        /// TvInfo and RefereeInfo start as new instances from the constructor but can be replaced
        /// or set to null through their public setters.
        /// </summary>
        public TvModel TvInfo { get; set; }

        public RefereeModel RefereeInfo { get; set; }


        /// <summary>
        /// 自己尚未处理回复状态
        /// </summary>
        public int ReceptionStatus { get; set; }

        /// <summary>
        /// Disposes only Password and leaves Status, RefereeInfo and TvInfo untouched. If Password
        /// was set to null, this call throws.
        /// </summary>
        public void Dispose()
        {
            Password.Dispose();
        }
    }
}
