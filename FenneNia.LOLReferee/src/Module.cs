/*
 * Provides the referee view as a MEF-exported IReferee. Registering casts the given object to
 * PlayerModel, stores it in the static RefereeData.Player and builds MainView around a new
 * MainViewModel. Unregistering detaches that view model and clears the static MainViewModel.Shown
 * and WorkSpaceManager state.
 */
using System.ComponentModel.Composition;
using System.Windows;
using FenneNia.Domain.Models;
using FenneNia.LOLReferee.Common;
using FenneNia.LOLReferee.ViewModels;
using FenneNia.LOLReferee.Views;
using FenneNia.ModuleCore;

namespace FenneNia.LOLReferee
{
    /// <summary>
    /// 裁判模块（直播裁判、比赛播出人）
    /// </summary>
    [Export(typeof(IReferee))]
    [CustomAttribute(2, 0, "0C3D6A52-7F0B-4E2C-9A61-3B8E5D1F4A27", "裁判", "LOLReferee", "", "", true)]
    class Module : IReferee
    {
        private MainView _view;

        public UIElement RegisteRefereeView(object obj)
        {
            // A null argument returns no view and leaves earlier state untouched.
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
            // When nothing is registered there is nothing to clear, so repeated calls do nothing.
            if (_view == null)
            {
                return;
            }
            _view.DataContext = null;
            _view = null;
            MainViewModel.Shown = null;
            WorkSpaceManager.Clear();
        }
    }
}
