/*
 * Exported through MEF as an IReferee, it builds the TvGreetings main view with a fresh
 * MainViewModel when given a player, and tears that view down on unregister.
 */
using System.ComponentModel.Composition;
using System.Windows;
using FenneNia.Domain.Models;
using FenneNia.TvGreetings.Common;
using FenneNia.TvGreetings.ViewModels;
using FenneNia.TvGreetings.Views;
using FenneNia.ModuleCore;

namespace FenneNia.TvGreetings
{
    /// <summary>
    /// 后援制作人（主播接待）模块
    /// </summary>
    [Export(typeof(IReferee))]
    [CustomAttribute(2, 0, "9A47E3B2-5C18-4F6D-B0E9-2D7C4A8F1E63", "后援制作人", "TvGreetings", "", "", true)]
    class Module : IReferee
    {
        private MainView _view;

        public UIElement RegisteRefereeView(object obj)
        {
            // A null argument yields no view and leaves any earlier view and player as they were.
            if (obj == null)
            {
                return null;
            }
            // 视图模型构造时即读取玩家
            RefereeData.Player = (PlayerModel)obj;
            _view = new MainView
            {
                DataContext = new MainViewModel()
            };
            return _view;
        }

        public void UnRegisteRefereeView()
        {
            // Unregistering twice, or before any view was built, returns here.
            if (_view == null)
            {
                return;
            }
            _view.DataContext = null;
            _view = null;
            // With Shown null, the released MainViewModel ignores any further ChangeWorkSpace
            // messages.
            MainViewModel.Shown = null;
            WorkSpaceManager.Clear();
        }
    }
}
