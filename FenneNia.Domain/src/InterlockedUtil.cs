using System.Threading;

namespace FenneNia.Domain
{
    /// <summary>
    /// Interlock 工具类
    /// </summary>
    public class InterlockedUtil
    {
        // ReSharper disable once InconsistentNaming
        private static int _seqId = 0;

        /// <summary>
        /// 生成下一个交互seqId
        /// </summary>
        /// <returns>int</returns>
        public static int NextRequestSeqId()
        {
            // >=0
            return Interlocked.Increment(ref _seqId) & int.MaxValue;
        }
    }
}
