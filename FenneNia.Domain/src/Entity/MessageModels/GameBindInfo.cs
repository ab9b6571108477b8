/*
 * One bound game account: record Id, owning UserId, GameId, the account's uid and nickname in that
 * game, region id and name, and a battle value. Status is an int here while LolAreaInfo keeps its
 * default flag as a bool.
 */
namespace FenneNia.Domain.Entity.MessageModels
{
    public class GameBindInfo
    {
        public long Id { get; set; }
        
        public long UserId { get; set; }

        public int GameId { get; set; }

        public string GameUid { get; set; }
        
        public string GameNickName { get; set; }

        public int RegionId { get; set; }

        public string RegionName { get; set; }

        public int BattleValue { get; set; }

        /// <summary>
        /// 是否为默认战网
        /// </summary>
        public int Status { get; set; }
    }
}
