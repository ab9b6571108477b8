/*
 * Holds one match type's data for binding, and opens its detail view through ShowDetailsCmd when a
 * view is attached.
 */
#region

using FenneNia.Domain.Models.Hearthstone;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Infrastructure.MVVM;
using System.Windows.Input;

#endregion

namespace FenneNia.Hearthstone.ViewModels
{
    /// <summary>
    /// 炉石游戏类型（免费场，标准情景、休闲情景）VM
    /// </summary>
    internal class MatchTypeViewModel : BindableBase
    {
        public MatchTypeViewModel()
        {
            // Created here so GameEnterViewModel's nested initializer can fill its members
            // straight away.
            TypeData = new TypeModel();
            ShowDetailsCmd = new RelayCommand(ShowDetailsInvoke);
        }

        public IMatchTypeView View { get; set; }

        /// <summary>
        /// 显示详细信息
        /// </summary>
        public ICommand ShowDetailsCmd { get; set; }

        /// <summary>
        /// 游戏资料
        /// </summary>
        public TypeModel TypeData { get; set; }

        private void ShowDetailsInvoke()
        {
            // Without an attached view the command does nothing.
            if (View == null)
            {
                return;
            }

            View.ShowTypeDetailsView();
        }
    }
}
