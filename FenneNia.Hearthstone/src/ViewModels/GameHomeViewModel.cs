/*
 * Hosts the game home page and switches its child area between an entry workspace and a match-flow
 * workspace. Region changes arrive over the messenger as either a workspace name or a MatchModel.
 * Each handler reuses the workspace cached in WorkSpaceManager, or creates and caches one. It then
 * sets CurrRegion, toggles RelaAccountVm.IsBtnEnable, sets the player's status id and game type,
 * and broadcasts the status id on "IMSelectedStatusMsg".
 */
using FenneNia.Domain;
using FenneNia.Domain.Models;
using FenneNia.Hearthstone.Common;
using FenneNia.Hearthstone.Models;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Hearthstone.ViewModels
{
    internal class GameHomeViewModel : BindableBase, IWorkSpace
    {
        private IWorkSpace _currRegion;
        private readonly PlayerModel _player;

        public GameHomeViewModel(PlayerModel player)
        {
            _player = player;
            RelaAccountVm = new RelaAccountViewModel();
            // Both handlers share the "HsChangeRegion" token: a string payload picks a workspace
            // by name, and a MatchModel payload always opens the match flow with that data.
            Messenger.Default.Register<string>(this, "HsChangeRegion", ChangeRegionAction);
            Messenger.Default.Register<MatchModel>(this, "HsChangeRegion", ChangeRegionAction);
        }

        public string Name
        {
            get { return "游戏主页"; }
        }

        public RelaAccountViewModel RelaAccountVm { get; set; }

        public IWorkSpace CurrRegion
        {
            get
            {
                if (_currRegion != null)
                {
                    return _currRegion;
                }
                // The first read with nothing set creates the entry workspace and caches it under
                // its own Name; this path raises no property change.
                _currRegion = new GameEnterViewModel(_player);
                WorkSpaceManager.Add(_currRegion.Name, _currRegion);
                return _currRegion;
            }
            set { SetProperty(ref _currRegion, value); }
        }

        #region IWorkSpace Members

        public void Refresh()
        {
            // Resetting the page returns the child area to the entry workspace, which also
            // re-enables the account button and sets the Free game type.
            ChangeRegionAction("游戏入口");
        }

        public void Release()
        {
            // Only this object's messenger handlers are dropped; cached child workspaces stay in
            // WorkSpaceManager.
            Messenger.Default.Unregister(this);
        }
        public void ClearUp()
        {
        }

        #endregion

        //改变子区域
        private void ChangeRegionAction(string name)
        {
            // Lookup uses the requested name but caching uses workspace.Name; a cached workspace
            // is refreshed, while a new one is used as built.
            IWorkSpace workspace = WorkSpaceManager.GetByKey(name);
            if (workspace == null)
            {
                switch (name)
                {
                    case "游戏入口":
                        workspace = new GameEnterViewModel(_player);
                        break;
                    case "匹配流程":
                        workspace = new MatchFlowViewModel(_player);
                        break;
                    // Any unrecognised name falls back to the entry workspace.
                    default:
                        workspace = new GameEnterViewModel(_player);
                        break;
                }

                WorkSpaceManager.Add(workspace.Name, workspace);
            }
            else
            {
                workspace.Refresh();
            }
            // The workspace type, not the name, decides the mode: the entry workspace gives an
            // enabled button, status id 0 and Free; anything else, e.g. "匹配流程", gives a disabled
            // button, status id 4 and Ranking.
            if (workspace is GameEnterViewModel)
            {
                RelaAccountVm.IsBtnEnable = true;
                _player.Status.Id = 0;
                _player.GameType = EnumGameType.Free;
                Messenger.Default.Send(_player.Status.Id, "IMSelectedStatusMsg");
            }
            else
            {
                RelaAccountVm.IsBtnEnable = false;
                _player.Status.Id = 4;
                _player.GameType = EnumGameType.Ranking;
                Messenger.Default.Send(_player.Status.Id, "IMSelectedStatusMsg");
            }

            CurrRegion = workspace;
        }

        private void ChangeRegionAction(MatchModel matchData)
        {
            IWorkSpace workspace = WorkSpaceManager.GetByKey("匹配流程");
            // A new match-flow workspace gets matchData through its constructor, which refreshes
            // with it; an existing one gets Refresh(matchData).
            if (workspace == null)
            {
                workspace = new MatchFlowViewModel(_player, matchData);
                WorkSpaceManager.Add(workspace.Name, workspace);
            }
            else
            {
                var mfVm = workspace as MatchFlowViewModel;
                if (mfVm != null)
                {
                    mfVm.Refresh(matchData);
                }
            }

            // Unlike the string handler, the region is set before the flags, and the mode is
            // always Ranking with status id 4.
            CurrRegion = workspace;
            RelaAccountVm.IsBtnEnable = false;
            _player.Status.Id = 4;
            _player.GameType = EnumGameType.Ranking;
            Messenger.Default.Send(_player.Status.Id, "IMSelectedStatusMsg");
        }
    }
}
