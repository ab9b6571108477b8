/*
 * Enum choosing how a schedule item's time is shown.
 */
namespace FenneNia.Race.Models
{
    /// <summary>
    /// No member is 0, so default(ShowTimeModel) matches none of them.
    /// </summary>
    public enum ShowTimeModel
    {
        Calendar=1,//点击出现 日期    依据倒计时是否存在
        CountDown=2,//倒计时 出现     依据 结束时间 不为空
        TextGoOn=3,//进行中        依据 IsRunning 是否为真
        TextEnd=4,//结束           依据 IsFinish
        Error=5//异常           存在(进行中，倒计时，itemstatus)都不为空时 出现   
    }
}
