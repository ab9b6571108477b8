/*
 * Switches the Hearthstone area's current workspace when messages arrive under the
 * "HsChangeWorkSpace" token, choosing the handler by payload type: a string name, a MatchModel or
 * a RoomModel. Each handler looks the workspace up in WorkSpaceManager. On a miss it creates and
 * registers one, and on a hit it refreshes the existing one. It then assigns CurrWorkSpace so the
 * view sees the change. The match and room paths also set the shared player's status id to 1 and
 * broadcast it.
 */
using FenneNia.Domain;
using FenneNia.Domain.Models;
using FenneNia.Domain.Models.Hearthstone;
using FenneNia.Hearthstone.Common;
using FenneNia.Hearthstone.Models;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Hearthstone.ViewModels
{
    internal class MainViewModel : BindableBase
    {
        #region Properties

        /// <summary>
        /// 当前工作界面
        /// </summary>
        public IWorkSpace CurrWorkSpace
        {
            // The first read builds the initial workspaces lazily: a GameHomeViewModel becomes
            // current, and a DirectPlayingViewModel is created and registered beside it without
            // becoming current. This first assignment goes straight to the field, so it raises no
            // change notification.
            get
            {
                if (_currWorkSpace != null)
                {
                    return _currWorkSpace;
                }

                _currWorkSpace = new GameHomeViewModel(_player);
                WorkSpaceManager.Add(_currWorkSpace.Name, _currWorkSpace);

                var dlg = new DirectPlayingViewModel(_player);
                WorkSpaceManager.Add(dlg.Name, dlg);

                return _currWorkSpace;
            }
            set { SetProperty(ref _currWorkSpace, value); }
        }

        /// <summary>
        /// 兼用 匹配与游戏首页 与 匹配游戏界面
        /// </summary>
        /// <param name="name">匹配游戏</param>
        private void ChangeWorkSpace(string name)
        {
            // On a miss this always creates a GameHomeViewModel, whatever name was asked for, and
            // registers it under that view model's own Name rather than under name.
            IWorkSpace ws = WorkSpaceManager.GetByKey(name);
            if (ws == null)
            {
                ws = new GameHomeViewModel(_player);
                WorkSpaceManager.Add(ws.Name, ws);
            }
            else
            {
                ws.Refresh();
            }

            CurrWorkSpace = ws;
        }

        /// <summary>
        /// 匹配游戏
        /// </summary>
        /// <param name="matchData"></param>
        private void ChangeWorkSpace(MatchModel matchData)
        {
            // The lookup uses a fixed key, but a new MatchPlayingViewModel is registered under its
            // own Name, so later lookups find it only if that Name equals this key.
            IWorkSpace ws = WorkSpaceManager.GetByKey("匹配游戏");
            if (ws == null)
            {
                ws = new MatchPlayingViewModel(_player, matchData);
                WorkSpaceManager.Add(ws.Name, ws);
            }
            else
            {
                // If the stored workspace is not a MatchPlayingViewModel, the cast gives null and
                // the refresh is skipped, yet the workspace still becomes current.
                var mpvm = ws as MatchPlayingViewModel;
                mpvm?.Refresh(matchData);
            }

            CurrWorkSpace = ws;
            //IM选择的游戏状态
            _player.Status.Id = 1;
            Messenger.Default.Send(_player.Status.Id, "IMSelectedStatusMsg");
        }

        /// <summary>
        /// 约战游戏
        /// </summary>
        /// <param name="roomData"></param>
        private void ChangeWorkSpace(RoomModel roomData)
        {
            IWorkSpace ws = WorkSpaceManager.GetByKey("约战游戏");
            if (ws == null)
            {
                ws = new DirectPlayingViewModel(_player, roomData);
                WorkSpaceManager.Add(ws.Name, ws);
            }
            else
            {
                var dpvm = ws as DirectPlayingViewModel;

                dpvm?.Refresh(roomData);
            }

            CurrWorkSpace = ws;
            //IM选择的游戏状态
            _player.Status.Id = 1;
            // Unlike the match path, the room path also sets the player's game type to Direct
            // before the status id is broadcast.
            _player.GameType = EnumGameType.Direct;
            Messenger.Default.Send(_player.Status.Id, "IMSelectedStatusMsg");
        }
        #endregion Properties

        #region Constructors

        public MainViewModel(PlayerModel player)
        {
            // The player is stored before any handler is registered, so no handler can run without
            // it.
            _player = player;

            // All three handlers share one token; the Messenger tells them apart by payload type,
            // and each method group resolves to the overload with that parameter type.
            Messenger.Default.Register<string>(this, "HsChangeWorkSpace", ChangeWorkSpace);

            //匹配游戏
            Messenger.Default.Register<MatchModel>(this, "HsChangeWorkSpace", ChangeWorkSpace);
            //约战游戏
            Messenger.Default.Register<RoomModel>(this, "HsChangeWorkSpace", ChangeWorkSpace);
        }
        #endregion Constructors

        #region Fields

        private IWorkSpace _currWorkSpace;

        private readonly PlayerModel _player;
        #endregion Fields
    }
}
