/*
 * Game list reply. Each GetGameResult pairs a game id, held as a string, with the game's name.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class GetGameListResp : IMessage
    {
        public List<GetGameResult> GetGames { get; set; }
    }

    /// <summary>
    /// 游戏
    /// </summary>
    public class GetGameResult
    {
        public string GameId { get; set; }
        public string GameName { get; set; }
    }
}
