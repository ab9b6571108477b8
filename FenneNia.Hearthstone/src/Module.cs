/*
 * Plugs the game into the host through MEF: the class is exported as IGames and carries the Custom
 * attribute with its identifying metadata. RegisteGameView builds the root view bound to a new
 * MainViewModel, and UnRegisteGameView unbinds it and releases every registered workspace.
 */
using System.ComponentModel.Composition;
using System.Windows;
using FenneNia.Domain.Models;
using FenneNia.Hearthstone;
using FenneNia.Hearthstone.ViewModels;
using FenneNia.Infrastructure.Messaging;
using FenneNia.ModuleCore;

namespace FenneNia.HearthStone
{
    [Custom(2, 1, "48F11F01-78E5-4943-8F34-9FDA64479AB6","炉石传说",
        "Hearthstone","pack://application:,,,/FenneNia.Resources;Component/Images/Hearthstone/logo.png",
        "pack://application:,,,/FenneNia.Resources;Component/Images/Hearthstone/bg.png",true)]
    [Export(typeof(IGames))]
    class Module : IGames
    {
        private MainView _view;
        public UIElement RegisteGameView(object obj){
            if (obj == null){
                return null;
            }
            // If obj is not null but is not a PlayerModel, null is passed to the view model.
            var pm = obj as PlayerModel;
            _view = new MainView{DataContext = new MainViewModel(pm)};

            return _view;
        }

        public void UnRegisteGameView(){
            if (_view == null){
                return;
            }
            Messenger.Default.Unregister(_view.DataContext);
            _view.DataContext = null;
            _view = null;
            Hearthstone.Common.WorkSpaceManager.Clear();
        }
    }
}
