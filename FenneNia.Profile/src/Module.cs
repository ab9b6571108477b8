/*
 * Exports the profile page to the host through MEF ("个人资料", opened by "ShowPlayerProfileMsg"):
 * registering stores the player in ProfileData and builds the profile view for it.
 */
using System.ComponentModel.Composition;
using System.Windows;
using FenneNia.Domain.Models;
using FenneNia.ModuleCore;
using FenneNia.Profile.Common;
using FenneNia.Profile.ViewModels;
using FenneNia.Profile.Views;

namespace FenneNia.Profile
{
    [Export(typeof(ISystem))]
    [Custom(1, 1, "51032E4A-4170-4240-BD76-490740F10440", "个人资料", "Profile", "", "", true)]
    class Module : ISystem
    {
        private ProfileView _view;

        public UIElement RegisteSysView(object obj)
        {
            if (obj == null)
                return null;
            ProfileData.Player = (PlayerModel)obj;
            _view = new ProfileView { DataContext = new ProfileViewModel() };
            return _view;
        }

        public void UnRegisteSysView()
        {
            if (_view == null)
                return;
            _view.DataContext = null;
            _view = null;
        }
    }
}
