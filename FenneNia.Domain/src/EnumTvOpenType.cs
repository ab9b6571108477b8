/*
 * TV opening kinds. AutoAssignGuideOpen and PlayerType equal Preview (2), AnchorType equals Common
 * (9), and no member holds 4.
 */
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
        AutoAssignGuideOpen = Preview,
        InstantBarrage = 5,
        Vedio = 6,
        N1 = 7,
        Relive = 8,
        Common = 9,
        PlayerType = Preview,   //接待中的玩家
        AnchorType = Common     //接单的接待员（主播）
    }
    #endregion
}
