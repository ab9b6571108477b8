/*
 * Contract for referee modules that pairs creating the referee screen as a WPF element with
 * releasing it later.
 */
using System.Windows;

namespace FenneNia.ModuleCore
{
    public interface IReferee : IModule
    {
        /// <summary>
        /// 注册裁判界面
        /// </summary>
        /// <returns></returns>
        UIElement RegisteRefereeView(object obj);

        /// <summary>
        /// 取消注册裁判界面
        /// </summary>
        void UnRegisteRefereeView();
    }
}
