using System.Media;

namespace FenneNia.Infrastructure
{
    /// <summary>
    /// 提示音（系统声音）
    /// </summary>
    public static class AppSounds
    {
        /// <summary>出错</summary>
        public static SystemSound Error => SystemSounds.Hand;

        /// <summary>匹配成功</summary>
        public static SystemSound Match => SystemSounds.Exclamation;

        /// <summary>新消息</summary>
        public static SystemSound New => SystemSounds.Asterisk;

        /// <summary>裁判接单</summary>
        public static SystemSound TakeOver => SystemSounds.Beep;
    }
}
