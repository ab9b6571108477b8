/*
 * Declares account-binding requests: fetching bound accounts, binding by nickname and unbinding by
 * numeric account id, each answered through exception and byte-array callbacks.
 */
using System;
using FenneNia.Domain.Interfaces;

namespace FenneNia.Hearthstone.Interfaces
{
    interface IRelaAccountService : IService
    {
        void GetBindAccountReq(System.Action<Exception> onException, System.Action<byte[]> onResult);

        void BindingAccountReq(string nickName, System.Action<Exception> onException, System.Action<byte[]> onResult);

        void UnbounAccountReq(long accountId, System.Action<Exception> onException, System.Action<byte[]> onResult);
    }
}
