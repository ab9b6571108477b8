/*
 * Holds the profile area's current workspace and swaps it when a "ChangeWorkSpace" message names
 * another one, reusing workspaces kept in WorkSpaceManager.
 */
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Profile.Common;

namespace FenneNia.Profile.ViewModels
{
    /// <summary>
    /// 个人主页VM
    /// </summary>
    public class MainViewModel : BindableBase
    {       
        #region [Constructor]

        /// <summary>
        /// Constructor
        /// </summary>
        public MainViewModel()
        {
            // Any string sent with the "ChangeWorkSpace" token is taken as the name of the
            // workspace to show.
            Messenger.Default.Register<string>(this, "ChangeWorkSpace", ChangeWorkSpace);          
        }        

        #endregion

        #region [Properties]

        private IWorkSpace _currWorkSpace;

        /// <summary>
        /// 当前工作区域
        /// </summary>
        public IWorkSpace CurrWorkSpace
        {
            get
            {
                // When nothing is set yet, the getter creates a ProfileViewModel as the default.
                if (_currWorkSpace == null)
                    _currWorkSpace = new ProfileViewModel();
                // Runs on every read, registering the current workspace under its Name each time.
                WorkSpaceManager.Add(_currWorkSpace.Name, _currWorkSpace);
                return _currWorkSpace;
            }
            set { SetProperty(ref _currWorkSpace, value); }
        }

        #endregion

        #region [Methods]

        /// <summary>
        /// 切换工作区域
        /// </summary>
        /// <param name="name"></param>
        private void ChangeWorkSpace(string name)
        {
            // A workspace already held under that name is reused; only "个人主页" builds a new
            // ProfileViewModel when none is held.
            IWorkSpace workSpace = WorkSpaceManager.GetByKey(name);
            if (workSpace == null)
            {
                switch (name)
                {
                    case "个人主页":
                        workSpace = new ProfileViewModel();
                        break;
                }
            }
            // An unknown name keeps the current workspace.
            if (workSpace == null)
                return;
            // The setter raises change notification, so the bound view switches to the new
            // workspace.
            CurrWorkSpace = workSpace;
            WorkSpaceManager.Add(workSpace.Name, workSpace);
        }

        #endregion
    }
}
