/*
 * Contract of the referee configuration service: set (43) and get (44).
 */
using System;
using FenneNia.Domain;

namespace FenneNia.Client.Interfaces
{
    /// <summary>
    /// 裁判配置Service接口
    /// </summary>
    public interface IRefereeService
    {
        void SetRefereeConfigReq(string content, EnumRefereeType type, Action<Exception> onException, Action<byte[]> onResult);

        void GetRefereeConfigReq(Action<Exception> onException, Action<byte[]> onResult);
    }
}
