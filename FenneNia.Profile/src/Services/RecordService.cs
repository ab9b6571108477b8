/*
 * Sends two lobby queries: one fetches a user's match records filtered by game, record type, match
 * name and user name, and the other looks a user up by name. Each builds a CommandModel with its
 * lobby command id and a fixed name text, then fills a GetUserRecordInfoReq. It passes both with
 * the callbacks to ServiceBase.SendRequest, and results come back as raw bytes for the caller to
 * parse.
 */
using System;
using FenneNia.Domain.Entity.Profile;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Profile.Interfaces;

namespace FenneNia.Profile.Services
{
    /// <summary>
    /// 个人战绩服务
    /// </summary>
    public class RecordService : IRecordService, IService
    {
        /// <summary>
        /// Name texts that label the two commands.
        /// </summary>
        private const string StrSearchUserInfo = "Search User Info";
        private const string StrUserRecord = "Get User Record";

        public void GetUserRecord(int gameId, int recordType, string matchName, string userName, Action<Exception> onException, Action<byte[]> onResult)
        {
            CommandModel cmd = new CommandModel()
            { 
                Id = (short)LobbyCommand.GetUserRecordInfo,
                Name = StrUserRecord
            };
            GetUserRecordInfoReq req = new GetUserRecordInfoReq()
            {
                GameId = gameId,
                MatchName = matchName,
                RecordType = recordType,
                UserName = userName
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        public void SearchUserInfo(string userName, Action<Exception> onException, Action<byte[]> onResult)
        {
            CommandModel cmd = new CommandModel()
            {
                Id = (short)LobbyCommand.SearchUser,
                Name = StrSearchUserInfo
            };
            // Only UserName is set; the other request fields keep their type defaults.
            GetUserRecordInfoReq req = new GetUserRecordInfoReq()
            {
                UserName = userName
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
