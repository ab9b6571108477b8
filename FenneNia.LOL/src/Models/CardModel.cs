/*
 * One match mode card, copied from the server's MatchInfo. FreeGold changes after binding (free-gold
 * credit), so it raises a change notification.
 */
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.LOL.Models
{
    public class CardModel : BindableBase
    {
        /// <summary>
        /// Backs FreeGold, the only value here written through SetProperty.
        /// </summary>
        private long _freeGold;

        /// <summary>
        /// Like the other plain auto-properties in this class, Sort raises no change notification,
        /// so set these fields before the card is bound.
        /// </summary>
        public int Sort { get; set; }
        public string ModelName { get; set; }
        public string HeadIcon { get; set; }
        public string BackgroundImage { get; set; }
        public string GoldImage { get; set; }
        public string MapName { get; set; }
        public int BetGold { get; set; }
        public int MinLevel { get; set; }
        public int MinPoints { get; set; }
        public int WinGold { get; set; }
        public string GameType { get; set; }
        public string EstimateGameTime { get; set; }
        public bool Enabled { get; set; }
        public string DetailHeadIcon { get; set; }
        public string DetailBackgroundImage { get; set; }
        public int LoseEarnGold { get; set; }
        /// <summary>
        /// MaxEarnGold and FreeGold are long, while BetGold, WinGold and LoseEarnGold are int.
        /// </summary>
        public long MaxEarnGold { get; set; }

        public long FreeGold
        {
            get { return _freeGold; }
            // Changes go through SetProperty, so bindings to FreeGold follow credits made after
            // the card is shown.
            set { SetProperty(ref _freeGold, value); }
        }
    }
}
