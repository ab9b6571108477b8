/*
 * Routes all logging through one log4net logger named "FenneNia", whose appenders and levels come
 * from the log4net configuration. The Format variants hand the format and arguments straight to
 * log4net.
 */
using log4net;

namespace FenneNia.Infrastructure.LogerHepler
{
    /// <summary>
    /// 日志，写入 log4net（配置见各程序的 .config）
    /// </summary>
    public static class Loger
    {
        private static readonly ILog Log = LogManager.GetLogger("FenneNia");

        public static void Debug(object message) => Log.Debug(message);

        public static void DebugFormat(string format, params object[] args) => Log.DebugFormat(format, args);

        public static void Info(object message) => Log.Info(message);

        public static void InfoFormat(string format, params object[] args) => Log.InfoFormat(format, args);

        public static void Error(object message) => Log.Error(message);

        public static void ErrorFormat(string format, params object[] args) => Log.ErrorFormat(format, args);
    }
}
