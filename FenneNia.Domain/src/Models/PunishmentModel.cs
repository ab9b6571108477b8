/*
 * Tracks how many times a player gave up and the resulting ban length, for binding. Setting
 * GiveUpCount also sets FrozenSecond from a fixed ladder. RemainingSecond is independent of both
 * and only changes when assigned directly.
 */
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Domain.Models
{
    public class PunishmentModel : BindableBase
    {
        private int _giveUpCount;

        private int _frozenSecond;

        private int _remainingSecond;


        /// <summary>
        /// 弃权次数
        /// </summary>
        public int GiveUpCount
        {
            get => _giveUpCount;
            set
            {
                // The ladder is 1→60, 2→120, 3→240, 4→600 and 5→1800 seconds; any count above 5
                // (e.g. 7) gives 86400. A count of 0 or a negative count matches no case and
                // leaves FrozenSecond unchanged.
                _giveUpCount = value;
                if (_giveUpCount > 5)
                {
                    FrozenSecond = 86400;
                }
                else
                {
                    switch (value)
                    {
                        case 1:
                            FrozenSecond = 60;
                            break;
                        case 2:
                            FrozenSecond = 120;
                            break;
                        case 3:
                            FrozenSecond = 240;
                            break;
                        case 4:
                            FrozenSecond = 600;
                            break;
                        case 5:
                            FrozenSecond = 1800;
                            break;
                    }
                }
                // GiveUpCount raises a change on every assignment, even an unchanged one, and only
                // after FrozenSecond has raised its own change.
                OnPropertyChanged(() => GiveUpCount);
            }
        }

        /// <summary>
        /// 禁赛时间
        /// </summary>
        public int FrozenSecond
        {
            get => _frozenSecond;
            set => SetProperty(ref _frozenSecond, value);
        }

        /// <summary>
        /// 剩余时间
        /// </summary>
        public int RemainingSecond
        {
            get => _remainingSecond;
            set => SetProperty(ref _remainingSecond, value);
        }


    }
}
