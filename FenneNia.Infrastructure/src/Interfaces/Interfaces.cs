/*
 * Declares two contracts: ICloseable lets a view model ask its view to close, and IWorkSpace
 * describes a named, switchable workspace.
 */
using System;

namespace FenneNia.Infrastructure.Interfaces
{
    /// <summary>
    /// 视图模型请求关闭其视图
    /// </summary>
    public interface ICloseable
    {
        event EventHandler<EventArgs> RequestClose;
    }

    /// <summary>
    /// 一个可切换的工作区
    /// </summary>
    public interface IWorkSpace
    {
        string Name { get; }

        void Refresh();

        void ClearUp();

        void Release();
    }
}
