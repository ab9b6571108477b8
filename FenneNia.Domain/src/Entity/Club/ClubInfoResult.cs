/*
 * Extends the club details in GetClubResp with member and team counts, a user name and the list of
 * games the club is linked to.
 */
using System.Collections.Generic;

namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    /// 俱乐部信息
    /// </summary>
    public class ClubInfoResult : GetClubResp
    {
        public string CountClubMembers { get; set; }
        public string UserName { get; set; }
        public string CountClubTeam { get; set; }
        public List<GameInfoResult> GameInfos { get; set; }
    }

    public class GameInfoResult
    {
        public string GameName { get; set; }
    }
}
