/*
 * Login reply: Uid and Token, profile name and avatar, level, points and wealth sub-objects, match
 * and referee counts, and channel data. Nothing here creates the nested objects, so each stays
 * null unless the sender fills it.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Main
{
    public class LoginResp : IMessage
    {
        /// <summary>
        /// Uid is an int here while other messages such as AddBuddyResp carry user ids as long;
        /// copying into those widens implicitly, but copying back needs a cast.
        /// </summary>
        public int Uid { get; set; }

        public string Token { get; set; }

        public int Type { get; set; }

        public string UserName { get; set; }

        public int AvatarId { get; set; }

        public string Avatar { get; set; }

        public LevelInfo ExperienceLevelInfo { get; set; }

        public PointsInfo GamePointsInfo { get; set; }

        public Wealthinfo WealthInfo { get; set; }


        public int MatchCount { get; set; }

        public int MaxLevel { get; set; }

        public int NextLevelExperience { get; set; }

        public long RefereeHistoryCount { get; set; }

        public string CommonVideo { get; set; }

        public ChannelInfo ChannelInfo { get; set; }

        public int AcceptReception { get; set; }

        public bool SignStatus { get; set; }
    }
}
