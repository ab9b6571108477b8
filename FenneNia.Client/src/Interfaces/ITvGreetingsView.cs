/*
 * What the reception view model needs of its dialog: closing it.
 */
namespace FenneNia.Client.Interfaces
{
    /// <summary>
    /// 主播接待视图
    /// </summary>
    public interface ITvGreetingsView
    {
        void CloseTvGreetingsView();
    }
}
