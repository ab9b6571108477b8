/*
 * Backs the game-entry workspace. On construction it asks the game-enter service for the
 * match-type list, and the response callback decodes the bytes and fills MatchTypeList on the UI
 * thread. The start-match and enter-room commands both run the same eligibility check, which looks
 * at the player's status and the battle account linked in the 游戏主页 workspace. Starting a match
 * takes the entry at SelectedIndex and sends it as a MatchModel on the HsChangeRegion message; an
 * entry with a bet shows a confirmation dialog first. An UpdateHsFreeGold message raises the free
 * entry's FreeGold until Release unregisters this instance.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Models;
using FenneNia.Domain.Models.Hearthstone;
using FenneNia.Hearthstone.Common;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.Models;
using FenneNia.Hearthstone.Services;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

#endregion

namespace FenneNia.Hearthstone.ViewModels
{
    internal class GameEnterViewModel : BindableBase, IWorkSpace
    {
        private readonly IGameEnterService _matchStartService;
        /// <summary>
        /// Position in MatchTypeList that is bound to the view; MatchStartCmdInvoke uses it to read
        /// the chosen entry.
        /// </summary>
        private int _selectedIndex;
        private readonly PlayerModel _player;
        /// <summary>
        /// Created by the MatchTypeList getter on first access, so the getter never returns null.
        /// </summary>
        private ObservableCollection<MatchTypeViewModel> _matchTypeList;

        public GameEnterViewModel(PlayerModel player)
        {
            _player = player;
            _matchStartService = new GameEnterService();
            MatchStartCmd = new RelayCommand(MatchStartCmdInvoke);
            GetMatchModelsCmd = new RelayCommand(GetMatchModelsInvoke);
            EnterRoomCmd = new RelayCommand(EnterRoomInvoke);
            // Starts the fetch as soon as the view model exists; results arrive later through
            // GetMatchModelsListResp.
            GetMatchModelsCmd.Execute(null);

            // Stays registered until Release calls Unregister; the pushed value is the amount of
            // gold to add.
            Messenger.Default.Register<long>(this, "UpdateHsFreeGold", UpdateHsFreeGoldCallback);
        }

        /// <summary>
        /// Assigned by the view; while it is null, EnterRoomInvoke does nothing.
        /// </summary>
        public IGameEnterView View { get; set; }
        public ICommand EnterRoomCmd { get; set; }

        public ICommand MatchStartCmd { get; set; }

        public ICommand GetMatchModelsCmd { get; set; }

        public string Name
        {
            // Fixed display name of this workspace.
            get { return "游戏入口"; }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { SetProperty(ref _selectedIndex, value); }
        }

        public ObservableCollection<MatchTypeViewModel> MatchTypeList
        {
            get { return _matchTypeList ?? (_matchTypeList = new ObservableCollection<MatchTypeViewModel>()); }
        }

        public void Refresh()
        {
        }

        public void ClearUp()
        {
        }

        public void Release()
        {
            // Removes every messenger registration of this instance, including the
            // UpdateHsFreeGold handler.
            Messenger.Default.Unregister(this);
        }

        private void EnterRoomInvoke()
        {
            // On failure, IsEnableGame has already queued any message to the user, so this only
            // returns.
            if (!IsEnableGame())
            {
                return;
            }

            if (View == null)
            {
                return;
            }

            View.ShowEnterRoomView();
        }

        /// <summary>
        /// 判断游戏状态是否可以进行匹配 玩家是否已经绑定过战网账号
        /// </summary>
        /// <returns>玩家能否进入游戏</returns>
        private bool IsEnableGame()
        {
            // The status is read once, then compared against the Matching and Gaming values below.
            var curState = _player.Status.Id;
            // If no workspace is registered under this key, or it is not a GameHomeViewModel, the
            // check fails without telling the user.
            var ws = WorkSpaceManager.GetByKey("游戏主页");
            var gameHome = ws as GameHomeViewModel;
            if (gameHome == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(gameHome.RelaAccountVm.BattleAccount))
            {
                // BeginInvoke queues the dialog on the UI thread and returns at once, so the check
                // returns false without waiting for the user to close it.
                Application.Current.Dispatcher.BeginInvoke(new Action(
                    () => { UI.Controls.MetroMessageBox.Show("提示", "请先绑定“战网”游戏账号！", UI.Controls.MetroMessageBoxButton.OK, UI.Controls.MetroMessageBoxDefaultButton.OK); }
                    ));
                return false;
            }
            // Checked after the account test, so a player with no linked account sees only the
            // account message.
            if (curState == (int)PlayerState.Matching)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(
                    () => { UI.Controls.MetroMessageBox.Show("提示", "您已经在匹配中，无法多次匹配！", UI.Controls.MetroMessageBoxButton.OK, UI.Controls.MetroMessageBoxDefaultButton.OK); }
                    ));
                return false;
            }
            if (curState == (int)PlayerState.Gaming)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(
                    () => { UI.Controls.MetroMessageBox.Show("提示", "您已经在游戏中，无法启动多个游戏！", UI.Controls.MetroMessageBoxButton.OK, UI.Controls.MetroMessageBoxDefaultButton.OK); }
                    ));
                return false;
            }

            return true;
        }

        private void MatchStartCmdInvoke()
        {
            if (!IsEnableGame())
            {
                return;
            }

            // With no saved settings or no game path, the settings view opens on the Hearthstone
            // page and no match starts.
            var setting = Config.Utils.UserSettingUtil.GetInstance().GetUserSetting();
            if (setting == null || string.IsNullOrEmpty(setting.HsGamePath))
            {
                // 跳转到设置界面
                Messenger.Default.Send(EnumSettingType.Hearthstone, "OpenSettingView");
                return;
            }

            // With an empty list, the fetch runs again and this click ends; the user has to start
            // again once the list has loaded.
            if (MatchTypeList == null || MatchTypeList.Count == 0)
            {
                GetMatchModelsCmd.Execute(null);
                return;
            }

            // The sound plays before any confirmation, even if the user then cancels.
            AppSounds.Match.Play();
            var matchData = new MatchModel()
            {
                SelectedType =
                    MatchTypeList[SelectedIndex]
                    .TypeData
            };

            // A free entry (BetGold 0 or less) with more than 5000 wealth shows a notice, then
            // carries on to send the match.
            if (matchData.SelectedType.BetGold <= 0 && _player.Wealth > 5000)
            {
                UI.Controls.MetroMessageBox.Show("提示", "金币大于5000时进入免费场将不会获得金币。");
            }

            // For a paid entry, the message is sent only from the queued dialog and only when it
            // returns Yes. The return below keeps the free-path send from also running.
            if (matchData.SelectedType.BetGold > 0)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(
                    () =>
                    {
                        var result =
                            UI.Controls.MetroMessageBox.Show("提示",
                                                                    string.Format(
                                                                        "您的{0}金币已被暂时冻结，如未成功进行匹配，系统将在2小时候返还金币，谢谢！",
                                                                        matchData.SelectedType.BetGold));
                        if (result != UI.Controls.MetroMessageBoxResult.Yes)
                        {
                            return;
                        }
                        Messenger.Default.Send(matchData, "HsChangeRegion");
                    }
                    ));

                return;
            }

            // Free entries reach this point and are sent with no confirmation.
            Messenger.Default.Send(matchData, "HsChangeRegion");
        }



        /// <summary>
        /// 获取炉石场次列表.
        /// </summary>
        private void GetMatchModelsInvoke()
        {
            // The catch handles only exceptions thrown while the request is being issued. Failures
            // reported through the error callback are logged by OnExceptionAction.
            try
            {
                _matchStartService.GetMatchModelList(0,
                    ex => { OnExceptionAction(ex.Message); },
                                                     GetMatchModelsListResp);
            }
            catch (Exception e)
            {
                Loger.ErrorFormat("(Hs)Get Match Models Exception. {0}", e.Message);
            }
        }

        /// <summary>
        /// 获取炉石场次列表回调
        /// </summary>
        /// <param name="bytes">数据</param>
        private void GetMatchModelsListResp(byte[] bytes)
        {
            // A segment is read first only to decode the header. The full byte array is then
            // deserialized again as either the success or the error response.
            var buff = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref buff);
            // Code 200 means the body is a GetMatchModelListArgsResp; any other code means it is
            // an RpcError.
            if (header.Code == 200)
            {
                var result = new RpcRespone<GetMatchModelListArgsResp>();
                result.Deserialize(ref bytes);

                // A missing body or model list leaves MatchTypeList unchanged.
                if (result.Body == null || result.Body.Models == null)
                {
                    return;
                }
                CreateMatchTypeList(result.Body.Models);
            }
            else
            {
                var result = new RpcRespone<RpcError>();
                result.Deserialize(ref bytes);

                Loger.ErrorFormat("(Hs)Get Match Models Failed. {0}", result.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 创建场次data
        /// </summary>
        /// <param name="models">数据</param>
        private void CreateMatchTypeList(IEnumerable<MatchInfo> models)
        {
            // Invoke blocks the calling thread until the UI thread has appended every item, so the
            // bound collection is only changed on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(
                () =>
                {
                    // Models are appended in the order received, after any entries already in the
                    // list.
                    foreach (var model in models)
                    {
                        // The nested initializer sets members on the TypeModel that the
                        // MatchTypeViewModel constructor creates; it does not assign a new object.
                        var data = new MatchTypeViewModel
                        {
                            TypeData =
                            {
                                Sort = model.Sort,
                                ModelName = model.ModelName,
                                HeadIconUrl = model.HeadIcon,
                                BkImageUrl = model.BackgroundImage,
                                GlodImageUrl = model.GoldImage,
                                DetailHeadIcon = model.DetailHeadIcon,
                                DetailBgImage = model.DetailBackgroundImage,
                                BlackOps = model.SingleDefeatSystem,
                                MinLevel = model.MinLevel,
                                MinPoints = model.MinPoints,
                                BetGold = model.BetGold,
                                WinGold = model.WinGold,
                                GameType = model.GameType,
                                EstimateTime = model.EstimateGameTime,
                                FreeGold = model.FreeGold,
                                MaxEarnGold = model.MaxEarnGold
                            }
                        };
                        MatchTypeList.Add(data);
                    }

                }));
        }

        /// <summary>
        /// 收到推送更新免费场金币数量
        /// </summary>
        /// <param name="gold">增加的金币数量</param>
        private void UpdateHsFreeGoldCallback(long gold)
        {
            // The free entry is the first one whose BetGold is below 1; when there is none, the
            // pushed gold is ignored.
            var freeType = MatchTypeList.FirstOrDefault(s => s.TypeData != null && s.TypeData.BetGold < 1);
            if (freeType == null || freeType.TypeData == null)
            {
                return;
            }
            var data = freeType.TypeData;

            // Caps the total at MaxEarnGold. For example, with FreeGold 80 and MaxEarnGold 100, a
            // push of 30 gives 110, which is capped to 100, while a push of 10 gives 90.
            if (data.FreeGold + gold >= data.MaxEarnGold)
            {
                data.FreeGold = data.MaxEarnGold;
            }
            else
            {
                data.FreeGold += gold;
            }
        }

        /// <summary>
        /// 异常处理.
        /// </summary>
        /// <param name="message">消息</param>
        private void OnExceptionAction(string message)
        {
            // Uses the same log text as the catch in GetMatchModelsInvoke, so both failure routes
            // read alike in the log.
            Loger.ErrorFormat("(Hs)Get Match Models Exception. {0}", message);
        }
    }
}
