/*
 * Holds one wizard step for CreateRaceViewModel: its position, the view name that NextControl
 * switches on, its display label and the data model validated before moving on. Setting IsPast
 * repaints the step's text, bar and circle brushes, so finished and current steps stand apart from
 * later ones.
 */
using System.Windows.Media;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Race.Interfaces;

namespace FenneNia.Race.ViewModels
{
    public class CreateStep : BindableBase
    {

        private bool _isPast;

        private Brush _fontColor;
        private Brush _barColor;
        private Brush _roundColor;

        private ICreateRace _raceData;

        /// <summary>
        /// Zero-based position; CreateRaceViewModel compares it with neighbouring steps and with
        /// Steps.Count - 1 to find the last step.
        /// </summary>
        public int StepIndex { get; set; }
        public string StepName { get; set; }
        public string StepDisplayName { get; set; }

        /// <summary>
        /// IsPast raises no change notice for itself; the view sees it only through the three
        /// brushes. All three are replaced on every set, even when the value does not change.
        /// </summary>
        public bool IsPast
        {
            get
            {
                return _isPast;
            }
            set
            {
                if (value)
                {
                    FontColor = new SolidColorBrush(Color.FromRgb(252, 254, 49));
                    BarColor = new SolidColorBrush(Color.FromRgb(252, 254, 49));
                    RoundColor = new SolidColorBrush(Color.FromRgb(252, 254, 49));
                }
                else
                {
                    FontColor = new SolidColorBrush(Colors.White);
                    BarColor = new SolidColorBrush(Color.FromRgb(70, 165, 219));
                    RoundColor = new SolidColorBrush(Color.FromRgb(70, 165, 219));
                }
                _isPast = value;
            }
        }

        public Brush FontColor
        {
            get { return _fontColor; }
            set
            {
                _fontColor = value;
                OnPropertyChanged(() => FontColor);
            }
        }
        public Brush BarColor
        {
            get { return _barColor; }
            set
            {
                _barColor = value;
                OnPropertyChanged(() => BarColor);
            }
        }
        public Brush RoundColor
        {
            get { return _roundColor; }
            set
            {
                _roundColor = value;
                OnPropertyChanged(() => RoundColor);
            }
        }

        public ICreateRace RaceData
        {
            get { return _raceData; }
            set
            {
                SetProperty(ref _raceData, value);
            }
        }
    }
}
