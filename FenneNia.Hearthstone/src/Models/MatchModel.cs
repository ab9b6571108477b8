/*
 * Describes one matched game: its id, the blue and red players and the selected type. The
 * constructor creates the three nested objects so callers can fill them directly; MatchId starts
 * null.
 */
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Models.Hearthstone;

namespace FenneNia.Hearthstone.Models
{
    internal class MatchModel
    {
        public MatchModel(){
            SelectedType = new TypeModel();
            BluePlayer  = new PlayerProfileModel();
            RedPlayer = new PlayerProfileModel();
        }

        public string MatchId { get; set; }
        public PlayerProfileModel BluePlayer { get; set; }
        public PlayerProfileModel RedPlayer { get; set; }
        public TypeModel SelectedType { get; set; }
    }
}
