/*
 * Setting kinds numbered 0 to 7. The summary describes only the first three.
 */
namespace FenneNia.Domain
{
    /// <summary>
    /// 游戏设置类型
    /// 0: 综合设置, 1：游戏设置，2：平台设置
    /// </summary>
    public enum EnumSettingType
    {
        Synthesis = 0,

        Game = 1,

        Platform = 2,

        None = 3,
        GameInfo = 4,
        Hearthstone = 5,
        HsSetting = 6,
        GameSetting = 7
    }
}
