using System.Windows.Controls;

namespace FenneNia.UI.Controls
{
    /// <summary>
    /// 图片按钮（内容为图片的普通按钮）
    /// </summary>
    public class ImagesButton : Button
    {
    }
}
