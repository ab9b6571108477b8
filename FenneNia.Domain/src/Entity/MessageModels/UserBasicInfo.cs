/*
 * A player's basic profile, used in the red and blue side lists of MatchSuccessResp: ids, names,
 * avatar, contact fields, confirm status and game points.
 */
namespace FenneNia.Domain.Entity.MessageModels
{
    public class UserBasicInfo
    {
        public long UserId { get; set; }

        public string UserName { get; set; }

        public int AvatarId { get; set; }

        public string Avatars { get; set; }

        public string GameNickName { get; set; }

        public string Email { get; set; }

        public string Mobile { get; set; }

        public int ConfirmStatus { get; set; } // 0：未确认；1：已确认

        public int GamePoint { get; set; }

        /// <summary>
        /// Returns UserName alone, so anything that formats this object shows just the name, or
        /// null when UserName is unset.
        /// </summary>
        public override string ToString()
        {
            return this.UserName;
        }
    }
}
