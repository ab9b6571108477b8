/*
 * One segment of the club experience progress bar; only its width notifies bound views when it
 * changes.
 */
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Club.Models
{
    /// <summary>
    /// 俱乐部经验进度条的一段
    /// </summary>
    public class LevelInfoModel : BindableBase
    {
        private double _prgBarWidth;

        public int MaxLevel { get; set; }
        public int LevelValue { get; set; }

        public double PrgBarWidth { get => _prgBarWidth; set => SetProperty(ref _prgBarWidth, value); }
    }
}
