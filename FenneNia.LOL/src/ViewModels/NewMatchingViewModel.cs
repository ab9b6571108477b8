/*
 * Switches the inner content of the matching view between the preparation view and ReadyGoView,
 * driven by names on the "LolOpenView" channel. It shares that channel with NewLOLModuleViewModel,
 * and each side acts only on names listed in its own switch.
 */
using System;
using System.Windows.Controls;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Messaging;
using FenneNia.LOL.Common;
using FenneNia.LOL.Views;

namespace FenneNia.LOL.ViewModels
{
    /// <summary>
    /// 请求匹配界面的灵魂
    /// </summary>
    public class NewMatchingViewModel : LoLViewModelBase
    {
        #region Property

        private UserControl _contentControl;
        public UserControl ContentControl
        {
            get
            {
                return _contentControl;
            }
            set
            {
                if (Equals(_contentControl, value))
                {
                    return;
                }
                _contentControl = value;
                OnPropertyChanged(() => ContentControl);
            }
        }

        /// <summary>
        /// 上线准备的视图
        /// </summary>
        public UserControl GetReadyToWar { get; set; }
        /// <summary>
        /// 出征界面
        /// </summary>
        public UserControl ReadyGoView { get; set; }
        #endregion
        public NewMatchingViewModel()
        {
            GetReadyToWar = new GetReadyToWar();
            ReadyGoView = new ReadyGoView();
            // ContentControl stays null until a "GetReadyToWar" or "ReadyGoView" message arrives.
            MessageManager.HandleMessage<string>("LolOpenView", OpenViewCallback);
        }

        private void OpenViewCallback(String viewModel)
        {
            switch(viewModel)
            {
                case "GetReadyToWar":
                    ContentControl = GetReadyToWar;
                    // ExpanderItemViewModel checks for this value before any bind, unbind or
                    // default change.
                    UserInfo.ShowViewType = ViewType.GetReadyToWar;
                    break;
                case "ReadyGoView":
                    ContentControl = ReadyGoView;
                    UserInfo.ShowViewType = ViewType.ReadyGoView;
                    break;
            }
        }
    }
}
