/*
 * Contract for fetching a user's game records and searching users by name; each call answers with
 * raw bytes or an exception.
 */
using System;

namespace FenneNia.Profile.Interfaces
{
    /// <summary>
    /// 个人战绩服务
    /// </summary>
    public interface IRecordService
    {
        void GetUserRecord(int gameId, int recordType, string matchName, string userName, Action<Exception> onException, Action<byte[]> onResult);

        void SearchUserInfo(string userName, Action<Exception> onException, Action<byte[]> onResult);
    }
}
