/*
 * Holds the workspace shown on the main page and swaps it when a "ChangeWorkSpace" message names
 * another one. It reuses instances kept in WorkSpaceManager under their Name and creates them on
 * first use.
 */
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.MVVM;
using FenneNia.LOLReferee.Common;

namespace FenneNia.LOLReferee.ViewModels
{
    /// <summary>
    /// 主页面视图模型
    /// </summary>
    public class MainViewModel : BindableBase
    {
        #region 构造

        public MainViewModel()
        {
            // Each new instance takes over Shown, so only the most recently constructed one acts
            // on the message, and older ones return early in ChangeWorkSpace.
            Shown = this;
            MessageManager.HandleMessage<string>("ChangeWorkSpace", ChangeWorkSpace);
        }
        #endregion

        #region 成员
        #region 属性

        /// <summary>
        /// 正在显示的主页面（TvGreetings 也响应 "ChangeWorkSpace"，只有显示中的模块切换）
        /// </summary>
        internal static MainViewModel Shown { get; set; }

        private IWorkSpace _currWorkSpace;
        /// <summary>
        /// 当前工作空间
        /// </summary>
        public IWorkSpace CurrWorkSpace
        {
            get
            {
                if (_currWorkSpace == null)
                {
                    _currWorkSpace = new RefereeViewModel();
                }
                // Registers the workspace under its Name on every read, so the default referee
                // workspace can be found through WorkSpaceManager.GetByKey even before any switch.
                WorkSpaceManager.Add(_currWorkSpace.Name, _currWorkSpace);
                return _currWorkSpace;
            }
            set { SetProperty(ref _currWorkSpace, value); }
        }
        #endregion 
        #endregion

        #region 界面交互事件

        /// <summary>
        /// 跳转界面
        /// </summary>
        /// <param name="name"></param>
        private void ChangeWorkSpace(string name)
        {
            if (Shown != this)
            {
                return;
            }
            var currWorkSpace = WorkSpaceManager.GetByKey(name);
            if (currWorkSpace == null)
            {
                switch (name)
                {
                    case "裁判":
                        currWorkSpace = new RefereeViewModel();
                        break;
                    case "记录":
                        currWorkSpace = new HistoryOrdersViewModel();
                        break;
                    case "接管":
                        currWorkSpace = new TakeoverViewModel();
                        break;
                    // An unknown name falls back to a new referee workspace, which is then
                    // registered under "裁判" rather than under the unknown name.
                    default:
                        currWorkSpace = new RefereeViewModel();
                        break;
                }
            }
            CurrWorkSpace = currWorkSpace;
            WorkSpaceManager.Add(currWorkSpace.Name, currWorkSpace);
        }
        #endregion
    }
}
