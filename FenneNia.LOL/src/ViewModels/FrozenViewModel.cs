/*
 * Counts down a forfeit lockout. The constructor takes the forfeit count and the seconds left, and
 * the forfeit count is mapped to a lockout length in SecondCount. A one-second UI timer then
 * decrements RemainingSecond. When RemainingSecond reaches zero the timer stops and CloseWin is
 * called.
 */
using System;
using System.Windows.Threading;

namespace FenneNia.LOL.ViewModels
{
    public class FrozenViewModel : LoLViewModelBase
    {
        /// <summary>
        /// Must be assigned before the countdown ends, because the tick handler calls it without a
        /// null check.
        /// </summary>
        public Action CloseWin;
        private DispatcherTimer _btnTextTimer;

        private int _myGiveUp;

        private int _mySecondCount;

        private int _myRemainingSecond;

        /// <summary>
        /// Setting GiveUp picks SecondCount: 1 gives 60 seconds, 2 gives 120, 3 gives 240, 4 gives
        /// 600, 5 gives 1800 and anything above 5 gives 86400. Zero or negative leaves SecondCount
        /// as it was.
        /// </summary>
        public int GiveUp
        {
            get { return _myGiveUp; }
            set
            {
                // Because the field starts at 0, constructing with giveUp 0 leaves SecondCount at
                // 0.
                if (_myGiveUp == value)
                {
                    return;
                }

                _myGiveUp = value;

                if (value > 5)
                {
                    SecondCount = 24 * 3600;
                }
                else
                {
                    switch (value)
                    {
                        case 1:
                            SecondCount = 1 * 60;
                            break;
                        case 2:
                            SecondCount = 2 * 60;
                            break;
                        case 3:
                            SecondCount = 4 * 60;
                            break;
                        case 4:
                            SecondCount = 10 * 60;
                            break;
                        case 5:
                            SecondCount = 30 * 60;
                            break;
                    }
                }

                OnPropertyChanged(() => GiveUp);
            }
        }

        public int SecondCount
        {
            get { return _mySecondCount; }
            set
            {
                if (_mySecondCount == value)
                {
                    return;
                }

                _mySecondCount = value;

                OnPropertyChanged(() => SecondCount);
            }
        }

        public int RemainingSecond
        {
            get { return _myRemainingSecond; }
            set
            {
                if (_myRemainingSecond == value)
                {
                    return;
                }

                _myRemainingSecond = value;

                OnPropertyChanged(() => RemainingSecond);
            }
        }
        public FrozenViewModel(int giveUp, int remainingSecond)
        {
            GiveUp = giveUp;
            RemainingSecond = remainingSecond;

            if (_btnTextTimer != null)
            {
                _btnTextTimer.Stop();
                _btnTextTimer = null;
            }

            _btnTextTimer = new DispatcherTimer {
                //间隔1秒
                Interval = new TimeSpan(0, 0, 0, 1)
            };

            _btnTextTimer.Tick +=
                delegate
                {
                // The countdown runs from RemainingSecond, not SecondCount. With remainingSecond 3
                // the ticks give 2, 1 and 0, and the window closes on the third tick. A starting
                // value of 0 or less closes on the first tick.
                RemainingSecond -= 1;

                if (RemainingSecond <= 0)
                {
                _btnTextTimer.Stop();
                CloseWin();
                }
            };

            _btnTextTimer.Start();
        }


    }
}
