namespace FenneNia.Race.Models
{
    /// <summary>
    /// 轮次时间类型(MatchAgenda.IntervalType: 1 按周天固定 2 按比赛间隔)
    /// </summary>
    public enum GameIntervalType
    {
        RaceTimeSelection = 1,
        FromAfterFinish = 2
    }

    /// <summary>
    /// 比赛局数
    /// </summary>
    public enum MatchCountType
    {
        BO1 = 1,
        BO3 = 3,
        BO5 = 5
    }

    /// <summary>
    /// 是否(与服务器返回的文本比较, 保持小写)
    /// </summary>
    public enum YesOrNo
    {
        yes,
        no
    }
}
