/*
 * Exported through MEF as an ISystem that builds the games view for a player and later tears it
 * down. RegisteSysView creates a MainView bound to a new MainViewModel and keeps it, and
 * UnRegisteSysView detaches and disposes that kept view.
 */
using System.ComponentModel.Composition;
using System.Windows;
using FenneNia.Domain.Models;
using FenneNia.Games.ViewModels;
using FenneNia.ModuleCore;

namespace FenneNia.Games
{
    [Export(typeof(ISystem))]
    [CustomAttribute(0, 0, "F0A37FC9-047A-4267-A1F2-867E6F22FA10", "游戏库", "Games", "", "", true)]
    class Module : ISystem
    {
        private MainView _view;

        public UIElement RegisteSysView( object obj )
        {
            if (obj == null)
            {
                return null;
            }
            // A non-null argument that is not a PlayerModel throws InvalidCastException here.
            var playerModel = (PlayerModel) obj;
            _view = new MainView
            {
                DataContext = new MainViewModel(playerModel)
            };
            return _view;
        }

        public void UnRegisteSysView()
        {
            if (_view == null)
            {
                return ;
            }
            _view.DataContext = null;
            _view.Dispose();
            _view = null;
        }
    }
}
