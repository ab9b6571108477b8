/*
 * Backs the player profile panel: a status picker over a fixed list, a profile button and a
 * currency-exchange dialog, plus handlers for wealth and level packets pushed by the server. Those
 * packets arrive as byte arrays on Messenger channels; each handler parses the header, applies a
 * successful body to the shared PlayerModel and logs any error body. The exchange dialog opens
 * both from ChangeGoldCmd and from the ChangeGoldMsg message.
 */
#region

using System.Collections.Generic;
using System.Windows;
using FenneNia.Client.Models;
using FenneNia.Client.Views;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Main;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Messaging;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

#endregion

namespace FenneNia.Client.ViewModels
{
    public class PlayerProfileViewModel : BindableBase
    {
        #region Private Fields

        /// <summary>
        /// Player
        /// </summary>
        private PlayerModel _player;

        /// <summary>
        /// 状态
        /// </summary>
        private List<StatusModel> _statusList;
        /// <summary>
        /// 当前选中项
        /// </summary>
        private StatusModel _selectedStatus;

        /// <summary>
        /// 状态列表是否打开
        /// </summary>
        private bool _isOpen;


        #endregion

        #region Init

        /// <summary>
        /// initialize
        /// </summary>
        /// <param name="player"></param>
        public PlayerProfileViewModel(PlayerModel player)
        {
            // Set before the commands and subscriptions exist; the handlers and the IsOpen logic
            // read Player and Player.Status without null checks.
            Player = player;

            // setter command methods
            ShowStatusListCmd = new RelayCommand(ShowStatusListInvoke);
            SelectedStatusChangedCmd = new RelayCommand<ExCommandParameter>(SelectedStatusChangedInvoke);
            ShowPlayerProfileCmd = new RelayCommand(ShowPlayerProfileInvoke);
            ChangeGoldCmd = new RelayCommand(ChangeGoldInvoke);

            // The same dialog opener serves the ChangeGoldMsg message, so other code can open the
            // exchange dialog without this command.
            MessageManager.HandleMessage("ChangeGoldMsg", ChangeGoldInvoke);
            Messenger.Default.Register<byte[]>(this, "PlayerWealthMsg", PlayerWealthMessageInvoke);
            Messenger.Default.Register<byte[]>(this, "NotifyLevelChangedMsg", LevelChangedInvoke);
        }

        private void ChangeGoldInvoke()
        {
            // BeginInvoke queues the modal dialog on the UI thread and returns at once, so the
            // caller is not held while ShowDialog blocks until the dialog closes; the main window
            // owns it.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                var ex = new ExchangeView(Player);
                ex.Owner = System.Windows.Application.Current.MainWindow;
                ex.ShowDialog();
            }));
        }

        #endregion

        #region Commands

        /// <summary>
        /// 显示状态列表
        /// </summary>
        public System.Windows.Input.ICommand ShowStatusListCmd { get; set; }

        /// <summary>
        /// 状态列表SelectionChanged事件
        /// </summary>
        public System.Windows.Input.ICommand SelectedStatusChangedCmd { get; set; }
        /// <summary>
        /// 显示个人信息
        /// </summary>
        public System.Windows.Input.ICommand ShowPlayerProfileCmd
        {
            get;
            set;
        }

        /// <summary>
        /// 兑换元宝
        /// </summary>
        public System.Windows.Input.ICommand ChangeGoldCmd
        {
            get;
            set;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Player
        /// </summary>
        public PlayerModel Player
        {
            get
            {
                return _player;
            }
            set
            {
                SetProperty(ref _player, value);
            }
        }


        /// <summary>
        /// Opening the list resyncs the highlighted entry with the player's actual status; if that
        /// Id is not one of 0, 1, 4 or 5, Find returns null and the next read of SelectedStatus
        /// falls back to the first entry, Id 0.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                SetProperty(ref _isOpen, value);

                if (_isOpen)
                {
                    if (SelectedStatus.Id != Player.Status.Id)
                    {
                        SelectedStatus = StatusList.Find(r => r.Id == Player.Status.Id);
                    }
                }
            }
        }

        /// <summary>
        /// 状态列表
        /// </summary>
        public List<StatusModel> StatusList
        {
            get
            {
                // Built once on first read; the Ids are not consecutive, and the IsOpen lookup
                // matches on Id rather than position.
                return _statusList ?? (_statusList = new List<StatusModel>
                {
                    new StatusModel {Id = 0, Name = "在线"},
                    new StatusModel {Id = 1, Name = "游戏中"},
                    new StatusModel {Id = 4, Name = "匹配中"},
                    new StatusModel {Id = 5, Name = "离线"}
                });
            }
        }


        /// <summary>
        /// 选中的状态
        /// </summary>
        public StatusModel SelectedStatus { get { return _selectedStatus ?? (_selectedStatus = StatusList[0]); } set { SetProperty(ref _selectedStatus, value); } }
        #endregion

        #region Methods
        private void ShowStatusListInvoke()
        {
            IsOpen = true;
        }

        /// <summary>
        /// Closes the list only when the chosen entry differs from the player's current status;
        /// Player.Status itself is not changed here: the IM panel sends the pick (command 13) and
        /// applies it, as its own picker does.
        /// </summary>
        private void SelectedStatusChangedInvoke(ExCommandParameter param)
        {
            if (SelectedStatus.Id != Player.Status.Id)
            {
                IsOpen = false;

                if (param == null || param.Parameter == null)
                {
                    return;
                }
                Messenger.Default.Send(SelectedStatus.Id, "IMSelectedStatusMsg");
            }
        }

        /// <summary>
        /// Asks the shell to show the profile page, identified by the ItemModel sent on
        /// ShowPlayerProfileMsg.
        /// </summary>
        private void ShowPlayerProfileInvoke()
        {
            var playerProfile = new ItemModel
            {
                DisplayName = "个人资料",
                NickName = "Profile"
            };
            Messenger.Default.Send(playerProfile, "ShowPlayerProfileMsg");
        }
        #region Player Wealth Message

        /// <summary>
        /// 收到玩家财富变化通知的事件
        /// </summary>
        /// <param name="bytes"></param>
        private void PlayerWealthMessageInvoke(byte[] bytes)
        {
            // Same layout as the other pushes: 18 header bytes from offset 4, then the full buffer
            // is decoded as the response; only code 200 counts as success.
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                var result = new RpcRespone<PlayerWealthResp>();
                result.Deserialize(ref bytes);
                var resp = result.Body;
                if (resp == null)
                {
                    return;
                }
                // Overwrites wealth with the server's new total rather than adding a change; a
                // missing body leaves it as it was.
                Player.Wealth = resp.NewWealth;
            }
            else
            {
                var ret2 = new RpcRespone<RpcError>();
                ret2.Deserialize(ref bytes);
                Loger.ErrorFormat("(Client)Player Wealth Message Error. {0}", ret2.Body.ErrorMsg);
            }
        }

        private void LevelChangedInvoke(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                var result = new RpcRespone<LevelInfo>();
                result.Deserialize(ref bytes);
                var resp = result.Body;
                if (resp == null)
                {
                    return;
                }

                // The three values are copied as a set, with NextLevelExperience stored as
                // MaxExperience.
                Player.Level = resp.Level;
                Player.Experience = resp.Experience;
                Player.MaxExperience = resp.NextLevelExperience;
            }
            else
            {
                // Failures only log the server's error message; the player's level and experience
                // stay unchanged.
                var ret2 = new RpcRespone<RpcError>();
                ret2.Deserialize(ref bytes);
                Loger.ErrorFormat("(Client)Player Experience and Level Changed Failed. {0}", ret2.Body.ErrorMsg);
            }
        }
        #endregion

        #endregion
    }
}
