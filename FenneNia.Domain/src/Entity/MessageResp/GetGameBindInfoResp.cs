/*
 * Lists the user's GameBindInfo records. The constructor starts the public list empty, so an empty
 * reply can be looped over without a null check.
 */
using System.Collections.Generic;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.MessageResp
{
    public class GetGameBindInfoResp : IMessage
    {
        public List<GameBindInfo> GameBindInfos;

        public GetGameBindInfoResp()
        {
            this.GameBindInfos = new List<GameBindInfo>();
        }
    }
}
