/*
 * Window code-behind that only loads its XAML; its behaviour lives in the markup.
 */
using System.Windows;

namespace FenneNia.LOLReferee.Views
{
    /// <summary>
    /// 裁判创建或加入英雄联盟房间
    /// </summary>
    public partial class CreateToWarView : Window
    {
        public CreateToWarView()
        {
            InitializeComponent();
        }
    }
}
