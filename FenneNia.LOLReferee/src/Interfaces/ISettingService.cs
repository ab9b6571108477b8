/*
 * Declares writing and reading the referee configuration, with replies coming back as raw bytes or
 * an exception.
 */
using System;

namespace FenneNia.LOLReferee.Interfaces
{
    /// <summary>
    /// 裁判配置（直播地址）服务
    /// </summary>
    public interface ISettingService
    {
        void SetRefereeConfigReq(string content, int type, Action<Exception> onException, Action<byte[]> onResult);

        void GetRefereeConfigReq(Action<Exception> onException, Action<byte[]> onResult);
    }
}
