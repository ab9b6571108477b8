/*
 * One player slot of the team panel, the room lists and the match/result lists. UserId 0 marks an
 * empty slot. Ready and Status raise change notifications, because pushes change them after binding.
 */
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.LOL.Models
{
    public class QueueModel : BindableBase
    {
        private bool _ready;
        private int _status;

        public long UserId { get; set; }
        public string UserName { get; set; }
        public string LolNickName { get; set; }
        public int AvatarId { get; set; }
        public string Avatars { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// 游戏中的阵营（UserInfo.TeamLeft / TeamRight，结果中为 100/200）
        /// </summary>
        public int Team { get; set; }
        public int GamePoint { get; set; }
        public string HeroName { get; set; }
        public int Kills { get; set; }
        public int Deaths { get; set; }
        public int Assists { get; set; }
        /// <summary>
        /// 1 胜 2 负
        /// </summary>
        public int Win { get; set; }
        public string KillsCount { get; set; }
        public string KAD { get; set; }

        public bool Ready
        {
            get { return _ready; }
            set { SetProperty(ref _ready, value); }
        }

        public int Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value); }
        }
    }
}
