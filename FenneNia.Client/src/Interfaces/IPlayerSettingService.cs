/*
 * Contract of the player settings service: accept invites (87) and accept reception (97).
 */
using System;

namespace FenneNia.Client.Interfaces
{
    public interface IPlayerSettingService
    {
        void IsAcceptPlayerInvite(long userId, int inviteType, Action<Exception> onException, Action<byte[]> onResult);

        void IsAcceptReception(int status, Action<Exception> onException, Action<byte[]> onResult);
    }
}
