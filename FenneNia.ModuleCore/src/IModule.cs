namespace FenneNia.ModuleCore
{
    /// <summary>
    /// 所有模块（系统、游戏、裁判）的标记接口
    /// </summary>
    public interface IModule
    {
    }
}
