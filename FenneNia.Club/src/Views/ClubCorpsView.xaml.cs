/*
 * User control for the club's team view; its code-behind only loads the markup and adds no logic.
 */
using System.Windows.Controls;
using FenneNia.Club.Interfaces;
using FenneNia.Club.Models;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Club;
using System.Windows;

namespace FenneNia.Club.Views
{
    /// <summary>
    /// ClubCorpsView.xaml 的交互逻辑
    /// </summary>
    public partial class ClubCorpsView : UserControl
    {
        public ClubCorpsView()
        {
            InitializeComponent();
        }
    }
}
