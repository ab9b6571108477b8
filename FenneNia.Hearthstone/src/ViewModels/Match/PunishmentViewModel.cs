/*
 * Counts down a punishment. A one-second DispatcherTimer, started in the constructor, decrements
 * the model's RemainingSecond on each tick. When the value reaches zero or less, the timer stops,
 * IsFinished becomes true and RequestClose asks the view to close.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using FenneNia.Domain.Models;
using FenneNia.Hearthstone.Enum;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Services;
using FenneNia.NetCore.Packet;

namespace FenneNia.Hearthstone.ViewModels.Match
{
    internal class PunishmentViewModel : BindableBase, ICloseable
    {
        private bool _isFinished;
        private readonly DispatcherTimer _frozenTimer;

        public PunishmentViewModel(PunishmentModel model)
        {
            PunishmentInfo = model;

            _frozenTimer = new DispatcherTimer();
            _frozenTimer.Interval = TimeSpan.FromSeconds(1);
            _frozenTimer.Tick += FrozenTimerOnTick;
            _frozenTimer.Start();
        }

        public event EventHandler<EventArgs> RequestClose;

        public PunishmentModel PunishmentInfo { get; set; }

        public bool IsFinished
        {
            get { return _isFinished; }
            set { SetProperty(ref _isFinished, value, "IsFinished"); }
        }

        private void FrozenTimerOnTick(object sender, EventArgs e)
        {
            // With no model the timer keeps ticking but nothing changes.
            if (PunishmentInfo == null) return;

            PunishmentInfo.RemainingSecond -= 1;

            // Using <= also ends a countdown that starts at zero or below; for example 3 ticks to
            // 2, 1, 0 and finishes after three seconds, while 0 goes to -1 and finishes on the
            // first tick.
            if (PunishmentInfo.RemainingSecond <= 0)
            {
                _frozenTimer.Stop();
                IsFinished = true;
                if (RequestClose != null)
                {
                    RequestClose(this, EventArgs.Empty);
                }
            }
        }
    }
}
