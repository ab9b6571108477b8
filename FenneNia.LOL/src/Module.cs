/*
 * MEF-exported IGames entry point for this game. On registration the host passes the signed-in
 * player model, which is stored in the static UserInfo before the main NewLOLModuleView is
 * created. Unregistering clears that view's DataContext and drops the reference.
 */
using System.ComponentModel.Composition;
using System.Windows;

using FenneNia.LOL.Common;
using FenneNia.LOL.Views;
using FenneNia.ModuleCore;

namespace FenneNia.LOL
{
    [CustomAttribute(2, 0, "FD90104E-55DA-4bb9-96BF-46B46A02BCF6", "英雄联盟", "LOL", "pack://application:,,,/FenneNia.Resources;Component/Images/LOL/logo_lol.png", @"pack://application:,,,/FenneNia.Resources;Component/Images/LOL/bk_main.jpg", true)]
    [Export(typeof(IGames))]
    class Module : IGames
    {
        private NewLOLModuleView _view;

        public UIElement RegisteGameView(object obj)
        {
            if (obj == null) return null;
            // A non-null argument that is not a PlayerModel throws InvalidCastException here,
            // before UserInfo is touched.
            var userModel = (Domain.Models.PlayerModel)obj;
            UserInfo.Uid = userModel.Uid;
            UserInfo.UserModel = userModel;

            this._view = new NewLOLModuleView();
            return this._view;
        }

        public void UnRegisteGameView()
        {
            if (this._view == null) return;
            this._view.DataContext = null;
            this._view = null;
        }
    }
}
