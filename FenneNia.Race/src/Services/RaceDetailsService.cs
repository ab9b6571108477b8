/*
 * Sends the read-only requests behind a race's details view: its rules, its team registrations and
 * its individual registrations. Every method takes only the race id and wraps it in a request's
 * MatchId. It sends that request, with a CommandModel and the caller's callbacks, through
 * ServiceBase.SendRequest, and responses arrive as bytes on onResult. The class holds only
 * constant labels, so the methods can run in any order and share nothing.
 */
using FenneNia.Domain.Entity.Race;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Race.Interfaces;
using FenneNia.RequestStr;
using System;

namespace FenneNia.Race.Services
{
    public class RaceDetailsService : IRaceDetailsService
    {
        #region "Private/Constant/StrField
        private const string StrRaceDetailsRule = "Get Race Details Rule";
        private const string StrViewRegistration = "Get View Registration";
        private const string StrIndividualRegistration = "Get Individual Registration";
        #endregion

        #region FUN: GetRaceDetailsRule
        /// <summary>
        /// The race id is placed in MatchId of a RaceDetailsRuleReq; the rules come back only as
        /// bytes through onResult.
        /// </summary>
        public void GetRaceDetailsRule(long raceId, Action<Exception> onException, Action<byte[]> onResult)
        {
            CommandModel commandModel = new CommandModel()
            {
                Id = (short)CommandID.ACMD_REQ_MATCH_DETAILS_RULE,
                Name = StrRaceDetailsRule
            };

            RaceDetailsRuleReq raceDetailsReq = new RaceDetailsRuleReq
            {
                MatchId = raceId,
            };

            ServiceBase.SendRequest(commandModel, raceDetailsReq, onException, onResult);
        }
        #endregion

        #region FUN: GetViewRegistration
        /// <summary>
        /// Team registrations for a race. The request body is the same type that the individual
        /// variant below uses.
        /// </summary>
        public void GetViewRegistration(long raceId, Action<Exception> onException, Action<byte[]> onResult)
        {
            CommandModel commandModel = new CommandModel
            {
                Id = (short)CommandID.ACMD_REQ_VIEW_REGISTRATION,
                Name = StrViewRegistration
            };

            ViewRegistrationReq viewRegistrationReq = new ViewRegistrationReq
            {
                MatchId = raceId
            };
            ServiceBase.SendRequest(commandModel, viewRegistrationReq, onException, onResult);
        }
        #endregion

        #region FUN: GetViewIndividualRegistration
        /// <summary>
        /// ACMD_REQ_VIEW_REGISTRATION_PERSONAL
        /// </summary>
        /// <param name="raceId"></param>
        /// <param name="onException"></param>
        /// <param name="onResult"></param>
        public void GetViewIndividualRegistration(long raceId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Reuses ViewRegistrationReq from the team version, so the two calls send identical
            // bodies and differ only in command id and label. Changing that request type affects
            // both calls.
            CommandModel commandModel = new CommandModel
            {
                Id = (short)CommandID.ACMD_REQ_VIEW_REGISTRATION_PERSONAL,
                Name = StrIndividualRegistration
            };

            ViewRegistrationReq viewRegistrationReq = new ViewRegistrationReq
            {
                MatchId = raceId
            };
            ServiceBase.SendRequest(commandModel, viewRegistrationReq, onException, onResult);
        }
        #endregion
    }
}
