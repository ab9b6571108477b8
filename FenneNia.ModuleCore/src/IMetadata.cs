/*
 * Read-only view of the values CustomAttribute exports, which MEF fills from an export's metadata
 * by matching these property names.
 */
namespace FenneNia.ModuleCore
{
    // 可通过反射获取元数据信息

    /// <summary>
    /// 游戏模块信息
    /// </summary>
    public interface IMetadata
    {
        int Type { get; }

        int Index { get; }

        string Uid { get; }

        string DisplayName { get; }

        string NickName { get; }

        string IconPath { get; }

        string BackgroundImage { get; }

        bool IsLeftRegionVisible { get; }
    }
}
