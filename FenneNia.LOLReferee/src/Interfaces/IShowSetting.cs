/*
 * Declares one action that opens the live-address settings view.
 */
namespace FenneNia.LOLReferee.Interfaces
{
    /// <summary>
    /// 打开直播地址设置
    /// </summary>
    public interface IShowSetting
    {
        void ShowSettingView();
    }
}
