/*
 * Drives the avatar picker: it lists ten avatars, lets the user pick one and submits the change
 * for the player it was given. If the chosen avatar is unchanged, the picker just closes;
 * otherwise PlayerInfoService sends the request and ChangePlayerAvatarAction reads the reply
 * bytes. On success it updates the shared PlayerModel, broadcasts "UpdateAvatar" with the new path
 * and raises RequestClose on the UI thread. On failure it shows the error message from the
 * response and logs it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Profile;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Profile.Interfaces;
using FenneNia.Profile.Models;
using FenneNia.Resources;
using FenneNia.Profile.Services;
using FenneNia.UI.Controls;

namespace FenneNia.Profile.ViewModels
{
    /// <summary>
    /// 修改玩家头像VM
    /// </summary>
    public class ChangePlayerAvatarViewModel : BindableBase, ICloseable
    {
        #region [Private Variables]

        /// <summary>
        /// This is the same PlayerModel object the caller passed in, so a successful change writes
        /// the new avatar id and path where every holder of that object sees them.
        /// </summary>
        private PlayerModel _player;
        private ObservableCollection<PlayerAvatarModel> _playerAvatarlList;
        private PlayerAvatarModel _selectPlayerAvatar;
        private PlayerAvatarModel _submittedPlayerAvatar;
        private string _resDescription;        
        #endregion

        #region [Constructor]

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="player"></param>
        public ChangePlayerAvatarViewModel(PlayerModel player)
        {
            _player = player;

            // The service is created here and must exist before either command can run.
            playerInfoService = new PlayerInfoService();

            SubmitPlayerAvatarCommand = new RelayCommand(SubmitPlayerAvatarInvoke);
            CancelPlayerAvatarCommand = new RelayCommand(CancelPlayerAvatarInvoke);

            InitData();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // Ids run from 1 to 10 inclusive, and each path comes from
            // PlayerAvatarConverter.GetAvatarByAvatarId for that id.
            for (int i = 1; i <= 10; i++)
            {
                PlayerAvatarModel playerAvatarModel = new PlayerAvatarModel()
                {
                    AvatarId = i,
                    AvatarPath = PlayerAvatarConverter.GetAvatarByAvatarId(i)
                };
                PlayerAvatarlList.Add(playerAvatarModel);
            }
        }

        #endregion

        #region [Properties]

        /// <summary>
        /// 玩家头像集合
        /// </summary>
        public ObservableCollection<PlayerAvatarModel> PlayerAvatarlList
        {
            get
            {
                // The list is created on first read, so InitData can add to it without assigning
                // it first.
                return _playerAvatarlList ?? (_playerAvatarlList = new ObservableCollection<PlayerAvatarModel>());
            }
            set
            {
                if (_playerAvatarlList == value)
                    return;

                _playerAvatarlList = value;
                OnPropertyChanged(() => PlayerAvatarlList);
            }
        }

        /// <summary>
        /// 当前选择头像
        /// </summary>
        public PlayerAvatarModel SelectPlayerAvatar 
        {
            get { return _selectPlayerAvatar; }
            set
            {
                _selectPlayerAvatar = value;
                OnPropertyChanged(() => SelectPlayerAvatar);
            }
        }

        /// <summary>
        /// 返回结果描述
        /// </summary>
        public string ResDescription 
        {
            get { return _resDescription; }
            set
            {
                SetProperty(ref _resDescription, value);
                // The message box is queued on the UI dispatcher, so this setter can be called
                // from a callback thread; a box appears on every set, even when the text is
                // unchanged.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => {  MetroMessageBox.Show(value); }));
            }
        }
               
        /// <summary>
        /// 提交玩家头像命令
        /// </summary>
        public ICommand SubmitPlayerAvatarCommand { get; set; }

        /// <summary>
        /// 取消玩家头像命令
        /// </summary>
        public ICommand CancelPlayerAvatarCommand { get; set; }

        #endregion

        #region [Command Invokes]

        /// <summary>
        /// 提交玩家头像命令调用
        /// </summary>
        private void SubmitPlayerAvatarInvoke()
        {
            // With no selection the user is asked to choose an avatar and nothing is sent.
            if (SelectPlayerAvatar == null)
            {
                ResDescription = "请选择一个用户头像";
                return;
            }

            try
            {
                // Picking the avatar the player already has sends nothing and just closes the
                // picker.
                if (_player.AvatarId != SelectPlayerAvatar.AvatarId)
                {
                    //提交
                    _submittedPlayerAvatar = SelectPlayerAvatar;
                    playerInfoService.ChangePlayerAvatar(_player.Uid, _submittedPlayerAvatar.AvatarId, (ex) => { OnExceptionAction(ex.Message); }, ChangePlayerAvatarAction);
                }
                else
                {
                    //取消
                    CancelPlayerAvatarInvoke();
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown while starting the request are only logged, and the picker
                // stays open.
                OnExceptionAction(ex.Message);
            }
        }

        /// <summary>
        /// 提交成功回调
        /// </summary>
        /// <param name="bytes"></param>
        private void ChangePlayerAvatarAction(byte[] bytes)
        {
            // The response header is cut from the fixed position and length given here and
            // deserialised into RespHeader; a Code of 200 is taken as success.
            byte[] headerBuf = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBuf);
            if (header.Code == 200)
            {
                // Invoke runs the player update, the message and the close on the UI thread and
                // waits for them; the avatar used is the one captured when the request was sent.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _player.AvatarId = _submittedPlayerAvatar.AvatarId;
                    _player.Avatar = _submittedPlayerAvatar.AvatarPath;
                    //回调刷新界面
                    MessageManager.SendMessage("UpdateAvatar", _submittedPlayerAvatar.AvatarPath);
                    //关闭界面
                    CancelPlayerAvatarInvoke();
                });
            }
            else
            {
                // On any other code the whole byte array is read again as an RpcRespone of
                // RpcError; its message goes to ResDescription, which pops up a message box, and
                // to the log.
                RpcRespone<RpcError> resp = new RpcRespone<RpcError>();
                resp.Deserialize(ref bytes);
                ResDescription = resp.Body.ErrorMsg;
                OnExceptionAction(resp.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 取消玩家头像命令调用
        /// </summary>
        private void CancelPlayerAvatarInvoke()
        {
            // With no RequestClose subscriber nothing happens, so whatever hosts this model must
            // attach a handler for the picker to close.
            if (RequestClose != null)
                Application.Current.Dispatcher.Invoke(() => { RequestClose(this, EventArgs.Empty); });
        }

        #endregion

        #region [Events & Actions]

        private void OnExceptionAction(string message)
        {
            // Exceptions and error responses end here, and the message is written to the module's
            // log with a fixed prefix.
            FenneNia.Infrastructure.LogerHepler.Loger.ErrorFormat("(Profile)Change Player Avatar Exception. {0}", message);
        }

        /// <summary>
        ///  Raised when a request is made to close a workspace.
        /// </summary>
        public event EventHandler<EventArgs> RequestClose;

        #endregion

        #region [Service]
        
        private IPlayerInfoService playerInfoService;

        #endregion        
    }
}
