/*
 * Declares sending a room invite to a user and accepting one by sender uid and room name, each
 * reporting through exception and byte-array callbacks.
 */
using System;
using FenneNia.Domain.Interfaces;

namespace FenneNia.Hearthstone.Interfaces
{
    interface IInviteJoinService : IService
    {
        void InviteJoinRoomReq(long uid, string name, System.Action<Exception> onException, System.Action<byte[]> onResult);

        void AcceptInviteJoinRoomReq(long fromUid, string roomName, System.Action<Exception> onException, System.Action<byte[]> onResult);
    }
}
