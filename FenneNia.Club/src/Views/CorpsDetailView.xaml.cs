/*
 * Dialog showing one team and its members; the member list fills in while it is open.
 */
using System.Windows;
using FenneNia.Club.Models;

namespace FenneNia.Club.Views
{
    /// <summary>
    /// 战队详情
    /// </summary>
    public partial class CorpsDetailView : Window
    {
        public CorpsDetailView(CorpsModel corps)
        {
            InitializeComponent();
            DataContext = corps;
        }
    }
}
