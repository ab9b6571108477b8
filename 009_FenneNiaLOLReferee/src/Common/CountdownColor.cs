namespace FenneNia.LOLReferee.Common
{
    /// <summary>
    /// 订单倒计时颜色：大于8秒白色，1~8秒黄色，0红色（ColorConverter 可读的颜色串）
    /// </summary>
    public static class CountdownColor
    {
        public const string White = "#FFFFFF";
        public const string Yellow = "#F1E946";
        public const string Red = "#FF0000";

        public static string FromRemainingTime(int remainingTime)
        {
            if (remainingTime > 8)
            {
                return White;
            }
            return remainingTime > 0 ? Yellow : Red;
        }
    }
}
