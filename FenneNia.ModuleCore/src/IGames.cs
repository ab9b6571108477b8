/*
 * Contract for game modules: beyond IModule, a module builds its main game screen as a WPF element
 * on request and later releases it.
 */
using System.Windows;

namespace FenneNia.ModuleCore
{
    public interface IGames : IModule
    {
        /// <summary>
        /// 注册游戏主界面
        /// </summary>
        /// <param name="obj">可能是PSModelBase, RetailModelBase, RestModelBase，也有可能是null</param>
        /// <returns></returns>
        UIElement RegisteGameView(object obj);

        /// <summary>
        /// 取消注册游戏主界面
        /// </summary>
        void UnRegisteGameView();
    }
}
