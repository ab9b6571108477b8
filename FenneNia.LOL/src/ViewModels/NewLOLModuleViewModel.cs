/*
 * Holds the LoL module's main content area and switches it between views by name. Names arrive on
 * the "LolOpenView" message channel, and each switch records the shown view in
 * UserInfo.ShowViewType, which ExpanderItemViewModel checks before allowing account actions. The
 * matching case sends "GetReadyToWar" on the same channel so that NewMatchingViewModel shows its
 * preparation view inside it.
 */
using System.Windows.Controls;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Messaging;
using FenneNia.LOL.Common;
using FenneNia.LOL.Views;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.LOL.ViewModels
{
    /// <summary>
    /// 客户单英雄联盟版块的灵魂
    /// </summary>
    public class NewLOLModuleViewModel : LoLViewModelBase
    {
        #region Property
        UserControl _contentControl;
        public UserControl ContentControl
        {
            get
            {
                return _contentControl;
            }
            set
            {
                // The Equals check skips the change notification when the same view is set again.
                if (Equals(_contentControl, value))
                {
                    return;
                }
                _contentControl = value;
                OnPropertyChanged(() => ContentControl);
            }
        }
        /// <summary>
        /// 上线流程展示的视图（已经登录到好友）
        /// </summary>
        public UserControl NewMatchingView { set; get; }
        /// <summary>
        /// 结果结算界面视图
        /// </summary>
        public UserControl NewResultView { get; set; }
        /// <summary>
        /// 托管界面视图
        /// </summary>
        public UserControl TakeoverView { get; set; }
        /// <summary>
        /// 游戏房间界面视图
        /// </summary>
        public UserControl InBattleView { get; set; }
        /// <summary>
        /// 出征界面视图（正在开始游戏中）
        /// </summary>
        public UserControl ToWarView { get; set; }
        /// <summary>
        /// 正在开启投降或者结束游戏对战
        /// </summary>
        public UserControl VoteEscView { get; set; }
        #endregion
        public NewLOLModuleViewModel()
        {
            // Every view except ToWarView is built once here and reused on each switch, so the
            // same control instances come back on every visit.
            NewMatchingView = new NewMatchingView();
            NewResultView = new NewResultView();
            TakeoverView = new TakeoverView();
            InBattleView = new InBattleView();
            VoteEscView = new VoteEscView();

            // Called directly because this instance's handler is registered only on the next line.
            OpenViewCallback("MatchingView");
            
            MessageManager.HandleMessage<string>("LolOpenView", OpenViewCallback);
        }


        /// <summary>
        /// 当前界面的跳转
        /// </summary>
        /// <param name="viewName"></param>
        private void OpenViewCallback(string viewName)
        {
            // Names with no matching case leave the current view unchanged.
            switch (viewName)
            {
                case "MatchingView":
                    ContentControl = NewMatchingView;
                    UserInfo.ShowViewType = ViewType.NewMatchingView;
                    // This switch has no case for the follow-up name and ignores it;
                    // NewMatchingViewModel handles it and sets ShowViewType to GetReadyToWar, the
                    // value that the account actions require.
                    MessageManager.SendMessage("LolOpenView", "GetReadyToWar");
                    break;
                // Handled the same as MatchingView; both names lead to the same view.
                case "NewMatchingView":
                    ContentControl = NewMatchingView;
                    UserInfo.ShowViewType = ViewType.NewMatchingView;
                    MessageManager.SendMessage("LolOpenView", "GetReadyToWar");
                    break;
                case "NewResultView":
                    ContentControl = NewResultView;
                    UserInfo.ShowViewType = ViewType.NewResultView;
                    break;
                case "TakeoverView":
                    ContentControl = TakeoverView;
                    UserInfo.ShowViewType = ViewType.TakeoverView;
                    break;
                case "InBattleView":
                    ContentControl = InBattleView;
                    UserInfo.ShowViewType = ViewType.InBattleView;
                    break;
                case "VoteEscView":
                    ContentControl = VoteEscView;
                    UserInfo.ShowViewType = ViewType.VoteEscView;
                    break;
                case "ToWarView":

                    // ToWarView is built on first use only and reused after that.
                    if(ToWarView == null)
                    {
                        ToWarView = new ToWarView();
                    }
                    ContentControl = ToWarView;
                    UserInfo.ShowViewType = ViewType.ToWarView;
                    break;
            }
        }
    }
}
