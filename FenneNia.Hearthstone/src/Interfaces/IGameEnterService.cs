/*
 * Asks for the match model list of a version, answered by an exception or raw bytes.
 */
using System;
using FenneNia.Domain.Interfaces;

namespace FenneNia.Hearthstone.Interfaces
{
    interface IGameEnterService : IService
    {
        void GetMatchModelList(int version, System.Action<Exception> onException, System.Action<byte[]> onResult);
    }
}
