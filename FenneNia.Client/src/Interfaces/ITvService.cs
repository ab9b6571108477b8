/*
 * Contract of the TV service: change the TV address (116).
 */
using System;

namespace FenneNia.Client.Interfaces
{
    public interface ITvService
    {
        void ChangeTvAddressRatioArgs(Action<Exception> onException, Action<byte[]> onResult);
    }
}
