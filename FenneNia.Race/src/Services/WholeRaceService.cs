/*
 * Drives the public race lobby and the registration flow: listing all races, loading the lobby's
 * filter options, opening team or individual registration, submitting either kind, and checking a
 * race password. Every method builds a CommandModel from a CommandID cast to short and one of the
 * label constants. It passes that CommandModel, with a request body and the caller's two
 * callbacks, to ServiceBase.SendRequest. The class keeps no state, so the order of the
 * registration steps is kept by the caller and not enforced here. Each call only sends its own
 * request.
 */
using FenneNia.Domain.Entity.Race;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Race.Interfaces;
using FenneNia.RequestStr;
using System;

namespace FenneNia.Race.Services
{
    class WholeRaceService : IWholeRaceService
    {
        #region "private/constant/strfield"

        /// <summary>
        /// Labels sent as CommandModel.Name, one per method below.
        /// </summary>
        public const string StrGetMatchAll = "Get Match All";
        public const string StrGetRaceFilterBox = "Get Race Filter Box";
        public const string StrGetRaceRegister = "Get Race Register";
        public const string StrGetIndividualRegister = "Get Individual Register";
        public const string StrSubmitRaceRegister = "Submit Race Register";
        public const string StrSubmitIndividualRegister = "Submit Individual Register";
        public const string StrRaceRegisterPwd = "Race Register Pwd";
        #endregion

        #region FUN: GetWholeRaceList 赛事大厅

        /// <summary>
        /// Unlike the other methods, the caller supplies the finished GetWholeRaceReq, which is
        /// sent exactly as given. Any filtering it carries is therefore set entirely by the caller.
        /// </summary>
        public void GetWholeRaceList(GetWholeRaceReq wholeRaceReq, Action<Exception> onException, Action<byte[]> onResult)
        {
            var commandModel = new CommandModel
            {
                Id = (short) CommandID.ACMD_REQ_MATCH_ALL,
                Name = StrGetMatchAll
            };

            ServiceBase.SendRequest(commandModel, wholeRaceReq, onException, onResult);
        }

        public void GetRaceFilterBox(Action<Exception> onException, Action<byte[]> onResult)
        {
            var commandModel = new CommandModel
            {
                Id = (short) CommandID.ACMD_REQ_CONDITION_MATCH_ALL,
                Name = StrGetRaceFilterBox
            };

            // The request body here is null rather than an empty request object like the one
            // GetHotRaceList sends. This path therefore depends on how ServiceBase.SendRequest
            // handles a null body.
            ServiceBase.SendRequest(commandModel, null, onException, onResult);
        }
        #endregion

        #region FUN: RaceRegisterByPlayerId(团队报名)
        /// <summary>
        /// Opens team registration. The race id and createUser go into a RaceRegisterReq, with
        /// createUser passed as a string, unlike the numeric user ids the other methods send.
        /// </summary>
        public void RaceRegisterByPlayerId(long matchId, string createUser, Action<Exception> onException, Action<byte[]> onResult)
        {
            var commandModel = new CommandModel
            {
                Id = (short) CommandID.ACMD_REQ_BEGIN_REG_MATCH,
                Name = StrGetRaceRegister
            };
            var raceRegisterReq = new RaceRegisterReq
            {
                MatchId = matchId,
                CreateUser = createUser
            };

            ServiceBase.SendRequest(commandModel, raceRegisterReq, onException, onResult);
        }

        #endregion

        #region FUN: IndividualRegisterByPlayerId(单人报名)
        /// <summary>
        /// 单人报名
        /// </summary>
        /// <param name="matchId">比赛Id</param>
        /// <param name="gameId">游戏Id</param>
        /// <param name="userId">游戏角色ID</param>
        /// <param name="onException"></param>
        /// <param name="onResult"></param>
        public void IndividualRegisterByPlayerId(long matchId, long gameId, long userId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Individual counterpart of RaceRegisterByPlayerId. Besides the race id, it sends the
            // game id and the user id, both as long.
            var commandModel = new CommandModel
            {
                Id = (short) CommandID.ACMD_REQ_BEGIN_REG_MATCH_PERSONAL,
                Name = StrGetIndividualRegister
            };
            var individualRegisterReq = new IndividualRegisterReq
            {
                MatchId = matchId,
                GameId = gameId,
                UserId = userId,
            };

            ServiceBase.SendRequest(commandModel, individualRegisterReq, onException, onResult);
        }
        #endregion

        #region FUN: SubmitRaceRegister(提交团队报名)
        /// <summary>
        /// Sends the team registration. The chosen members travel as a single string in PlayIds,
        /// alongside the team and race ids, the leader contact fields and applyFee, all copied
        /// unchanged into SubmitRaceRegisterReq.
        /// </summary>
        public void SubmitRaceRegister(long playerId, long teamId, string playIds, long matchId, string teamLeaderQq, string teamLeaderPhone, double applyFee, Action<Exception> onException, Action<byte[]> onResult)
        {
            var commandModel = new CommandModel
            {
                Id = (short) CommandID.ACMD_REQ_USER_REGISTER_MATCH,
                Name = StrSubmitRaceRegister
            };

            var submitRaceRegisterReq = new SubmitRaceRegisterReq
            {
                UserId = playerId,
                TeamId = teamId,
                PlayIds = playIds,
                MatchId = matchId,
                TeamLeaderQq = teamLeaderQq,
                TeamLeaderPhone = teamLeaderPhone,
                ApplyFee = applyFee,
            };

            ServiceBase.SendRequest(commandModel, submitRaceRegisterReq, onException, onResult);
        }

        #endregion

        #region FUN: SubmitIndividualRegister(提交单人报名)
        /// <summary>
        /// 提交单人报名
        /// </summary>
        /// <param name="playerId"></param>
        /// <param name="playIds"></param>
        /// <param name="matchId"></param>
        /// <param name="teamLeaderQq"></param>
        /// <param name="teamLeaderPhone"></param>
        /// <param name="applyFee">报名费用</param>
        /// <param name="onException"></param>
        /// <param name="onResult"></param>
        public void SubmitIndividualRegister(long playerId, long playIds, long matchId, string teamLeaderQq, string teamLeaderPhone, double applyFee, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Unlike the team submit, PlayIds is a single long and there is no team id. The leader
            // contact fields and the fee are still sent, copied unchanged.
            var commandModel = new CommandModel
            {
                Id = (short) CommandID.ACMD_REQ_USER_REGISTER_MATCH_PERSONAL,
                Name = StrSubmitIndividualRegister
            };

            var submitIndividualRegisterReq = new SubmitIndividualRegisterReq
            {
                UserId = playerId,
                PlayIds = playIds,
                MatchId = matchId,
                TeamLeaderQq = teamLeaderQq,
                TeamLeaderPhone = teamLeaderPhone,
                ApplyFee = applyFee,
            };
            ServiceBase.SendRequest(commandModel, submitIndividualRegisterReq, onException, onResult);
        }
        #endregion

        #region FUN: CheckRaceRegisterPwd(赛事报名密码)
        /// <summary>
        /// Sends the race id and the entered password in a RaceRegisterPwdReq. The outcome is known
        /// only from the bytes returned through onResult, because nothing is compared locally.
        /// </summary>
        public void CheckRaceRegisterPwd(long matchId, string racePwd, Action<Exception> onException, Action<byte[]> onResult)
        {
            var commandModel = new CommandModel
            {
                Id = (short) CommandID.ACMD_REQ_CHK_MATCH_PWD,
                Name = StrRaceRegisterPwd
            };
            var raceRegisterPwdReq = new RaceRegisterPwdReq {MatchId = matchId, MatchPwd = racePwd};

            ServiceBase.SendRequest(commandModel, raceRegisterPwdReq, onException, onResult);
        }
        #endregion
    }
}
