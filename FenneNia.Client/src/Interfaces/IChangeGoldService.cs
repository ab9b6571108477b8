/*
 * Contract of the diamond-to-gold service: read the ratio table (111) and convert (112).
 */
using System;

namespace FenneNia.Client.Interfaces
{
    /// <summary>
    /// 充值Service接口
    /// </summary>
    public interface IChangeGoldService
    {
        void GetConvertRatioArgs(Action<Exception> onException, Action<byte[]> onResult);

        void ConvertRatioArgs(int diamond, int gold, Action<Exception> onException, Action<byte[]> onResult);
    }
}
