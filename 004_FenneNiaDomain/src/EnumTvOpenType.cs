namespace FenneNia.Domain
{
    #region TV打开模块Enum
    /// <summary>
    /// TV打开类型
    /// </summary>
    public enum EnumTvOpenType
    {
        Greetings = 0,  //招呼
        TvLive = 1,     //直播
    }
    #endregion
}
