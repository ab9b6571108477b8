/*
 * Hosts whichever workspace the module shows and switches it when any code sends the
 * "ChangeWorkSpace" message with a workspace name, reusing instances cached in WorkSpaceManager.
 */
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.MVVM;
using FenneNia.TvGreetings.Common;

namespace FenneNia.TvGreetings.ViewModels
{
    public class MainViewModel : BindableBase
    {
        private IWorkSpace _currWorkSpace;
        public MainViewModel()
        {
            Shown = this;
            MessageManager.HandleMessage<string>("ChangeWorkSpace", ChangeWorkSpace);
        }

        /// <summary>
        /// 正在显示的主页面（LOLReferee 也响应 "ChangeWorkSpace"，只有显示中的模块切换）
        /// </summary>
        internal static MainViewModel Shown { get; set; }

        /// <summary>
        /// 当前界面
        /// </summary>
        public IWorkSpace CurrWorkSpace
        {
            get
            {
                // The referee view is created lazily on first read, and the getter registers the
                // current workspace on every read; WorkSpaceManager.Add ignores the duplicates.
                if (_currWorkSpace == null)
                {
                    _currWorkSpace = new RefereeViewModel();
                }
                WorkSpaceManager.Add(_currWorkSpace.Name, _currWorkSpace);
                return _currWorkSpace;
            }
            set { SetProperty(ref _currWorkSpace, value); }
        }

        /// <summary>
        /// 切换界面
        /// </summary>
        /// <param name="name"></param>
        private void ChangeWorkSpace(string name)
        {
            if (Shown != this)
            {
                return;
            }
            var o = WorkSpaceManager.GetByKey(name);
            // A name with no cached instance builds a new view model. The records name yields
            // HistoryOrdersViewModel, and every other name, including the takeover constant, falls
            // back to RefereeViewModel.
            if (o == null)
            {
                switch (name)
                {
                    case WorkSpaceManager.WorkSpaceReferee:
                        o = new RefereeViewModel();
                        break;
                    case WorkSpaceManager.WorkSpaceOrders:
                        o = new HistoryOrdersViewModel();
                        break;
                    default:
                        o = new RefereeViewModel();
                        break;
                }
            }
            CurrWorkSpace = o;
            WorkSpaceManager.Add(o.Name,o);
        }
    }
}
