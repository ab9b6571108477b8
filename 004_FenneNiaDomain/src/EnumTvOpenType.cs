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

        Preview = 2,
        BtnClickOpen = 3,
        AutoAssignGuideOpen = 4,
        InstantBarrage = 5,
        Vedio = 6,
        N1 = 7,
        Relive = 8,
        Common = 9,
        PlayerType = 10,
        AnchorType = 11
    }
    #endregion
}
