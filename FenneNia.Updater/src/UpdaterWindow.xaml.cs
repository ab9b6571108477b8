/*
 * Builds the updater window and hands the command-line arguments, unchanged, to a new
 * UpdaterViewModel that becomes its DataContext.
 */
using System.Windows;
using FenneNia.Updater.ViewModels;

namespace FenneNia.Updater
{
    /// <summary>
    /// 更新窗口：下载、校验并解压更新包
    /// </summary>
    public partial class UpdaterWindow : Window
    {
        public UpdaterWindow(string[] args)
        {
            InitializeComponent();
            DataContext = new UpdaterViewModel(args);
        }
    }
}
