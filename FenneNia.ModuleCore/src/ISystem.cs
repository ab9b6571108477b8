/*
 * Contract for system modules: the host requests the system screen as a WPF element, passing an
 * optional model object, and later releases it.
 */
using System.Windows;

namespace FenneNia.ModuleCore
{
    public interface ISystem : IModule
    {
        /// <summary>
        /// 注册系统界面
        /// </summary>
        /// <param name="obj">可能是PSModelBase, RetailModelBase, RestModelBase，也有可能是null</param>
        /// <returns></returns>
        UIElement RegisteSysView(object obj);

        /// <summary>
        /// 取消注册系统界面
        /// </summary>
        void UnRegisteSysView();
    }
}
