/*
 * Shows one referee module at a time inside a ContentControl, chosen by the player's referee type.
 * RegisteSysView loads IReferee exports from the application base directory through MEF, shows the
 * matching module and then follows "RfShowOrHideModule" messages. ShowModule swaps modules, and
 * UnRegisteSysView undoes the whole setup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FenneNia.Domain;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.ModuleCore;

namespace FenneNia.LOLReferee
{
    /// <summary>
    /// “主播”页：按裁判类型显示裁判模块（后援制作人为 TvGreetings，其余为 LOLReferee），
    /// 类型改变（RfShowOrHideModule）时切换
    /// </summary>
    [Export(typeof(ISystem))]
    [CustomAttribute(0, 0, "5E2B7C1D-3A4F-4B8E-8D2C-6F1A9E7B3C50", "主播", "Referees", "", "", true)]
    class RefereeHost : ISystem
    {
        private ContentControl _host;
        private PlayerModel _player;
        private CompositionContainer _container;
        private Lazy<IReferee, IMetadata> _current;

        [ImportMany]
        private IEnumerable<Lazy<IReferee, IMetadata>> _modules;

        public UIElement RegisteSysView(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            _player = (PlayerModel)obj;
            _container = new CompositionContainer(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory));
            try
            {
                // If composition throws, only the stack trace is logged and _modules may stay
                // null; ShowModule's null-conditional then finds nothing, and the host stays
                // empty.
                _container.ComposeParts(this);
            }
            catch (Exception ex)
            {
                Loger.ErrorFormat("(LOLReferee)Load Referee Modules Exception. {0}", ex.StackTrace);
            }
            _host = new ContentControl();
            // This call must come after _host is created, because ShowModule writes its Content.
            ShowModule(_player.RefereeInfo.Type);
            Messenger.Default.Register<EnumRefereeType>(this, "RfShowOrHideModule", ShowModule);
            return _host;
        }

        public void UnRegisteSysView()
        {
            if (_host == null)
            {
                return;
            }
            // Unsubscribing first stops a late message from calling ShowModule on a nulled _host.
            Messenger.Default.Unregister(this);
            if (_current != null)
            {
                _current.Value.UnRegisteRefereeView();
                _current = null;
            }
            _host.Content = null;
            _host = null;
            _container.Dispose();
        }

        private void ShowModule(EnumRefereeType type)
        {
            // TvGreetings selects the "TvGreetings" export; every other type falls back to
            // "LOLReferee".
            var nickName = type == EnumRefereeType.TvGreetings ? "TvGreetings" : "LOLReferee";
            // The match on metadata NickName is ordinal and case-sensitive, and the first of
            // several matching exports wins.
            var module = _modules?.FirstOrDefault(o => string.Equals(o.Metadata.NickName, nickName));
            // Lazy instances compare by reference, so the same module keeps its view; no match
            // while nothing is shown also returns here.
            if (module == _current)
            {
                return;
            }
            if (_current != null)
            {
                _current.Value.UnRegisteRefereeView();
            }
            _current = module;
            // Value creates the module on first use; with no match, the host content becomes null.
            _host.Content = module?.Value.RegisteRefereeView(_player);
        }
    }
}
