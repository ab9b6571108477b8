/*
 * The game account read from the game client's LOL_LOCAL_PLAYER_INFO block during binding.
 */
namespace FenneNia.LOL.Models
{
    public class AccountModel
    {
        public int RegionId { get; set; }
        public string RegionName { get; set; }
        public long PlayerId { get; set; }
        public string NickName { get; set; }
        public int Level { get; set; }
        public string TierLevel { get; set; }
        public string Tier { get; set; }
    }
}
