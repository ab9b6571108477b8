/*
 * Asks to create a room, or to join one by name and password, given a team flag and player type;
 * the call ends in an exception or raw reply bytes.
 */
using System;
using FenneNia.Domain;
using FenneNia.Domain.Interfaces;

namespace FenneNia.Hearthstone.Interfaces
{
    interface IEnterRoomService : IService
    {
        void CreateRoomReq(bool isTeam, EnumPlayerType type, System.Action<Exception> onException, System.Action<byte[]> onResult);

        void JoinRoomReq(string roomName, string pwd, bool isTeam, EnumPlayerType type, System.Action<Exception> onException, System.Action<byte[]> onResult);
    }
}
