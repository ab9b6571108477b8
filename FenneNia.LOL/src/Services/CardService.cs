/*
 * Requests the match-mode list with Version 0 and passes the raw reply bytes to the caller's
 * callback without parsing them.
 */
using System;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.LOL.Interfaces;

namespace FenneNia.LOL.Services
{
    public class CardService : BaseService, ICardService
    {
        public void GetMatchModelListArgs(Action<byte[]> onResult)
        {
            var req = new GetMatchModelListArgsReq() { Version = 0 };
            SendRequest(req, 22, onResult, "GetMatchModelListArgs");
        }
    }
}
