using System;
using System.Threading.Tasks;

namespace Dramevan.Web.Helpers
{
    /// <summary>
    /// Timer som håller reda på hur lång en inspelning pågått via MaxRecordingTimeSpan.
    /// </summary>
    /// <example>
    /// 
    ///         _maxRecordingTimer.MaxRecordingEvent += OnStopRecording;
    ///         _maxRecordingTimer.Start();
    ///         _maxRecordingTimer.Stop();
    /// </example>
    public class MaxRecordingTimer
    {
        /// <summary>
        /// MaxRecordingEvent
        /// </summary>
        public event EventHandler MaxRecordingEvent;
        
        /// <summary>
        /// Default time span är två timmar
        /// </summary>
        internal static TimeSpan DEFAULT_MAXRECORDING_TIMESPAN = new TimeSpan(2, 00, 00); // Two hours

        /// <summary>
        /// Start does not reset this stopwatch, so elapsed time builds up across Start calls until
        /// Stop resets it.
        /// </summary>
        System.Diagnostics.Stopwatch _stopwatch;

        /// <summary>
        /// Task som körs async, för att vänta på maxrecordingevent.
        /// </summary>
        Task _task;
        
        /// <summary>
        /// Token som möjliggör en awaitable task att göra iterationer
        /// </summary>
        private System.Threading.CancellationTokenSource _cancellationToken;

        /// <summary>
        /// Ctor
        /// </summary>
        public MaxRecordingTimer()
        {
            _stopwatch = new System.Diagnostics.Stopwatch();
        }

        /// <summary>
        /// Start
        /// </summary>
        public void Start()
        {
            _stopwatch.Start();

            // Om den fortfarande körs, stäng av och starta om.
            if (_task != null)
            {
                // Cancels the previous polling loop, whose continuation then sees its cancelled
                // token and does not fire the event.
                _cancellationToken.Cancel();
                _task = null;
            }

            _cancellationToken = new System.Threading.CancellationTokenSource();
            // Captured locally so the loop and continuation check their own token, not a later
            // replacement.
            var cts = _cancellationToken;
            
            if (_task == null)
            {
                // Polls once a minute, so the event fires up to a minute after the time limit or
                // the free-space threshold is crossed. If space is already below the threshold, it
                // fires at once.
                _task = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Stoppa inte timern förens maxtiden passerat eller diskutrymmet tagit slut
                    while (SystemHealthHelper.GetAmountFreeDiscSpace() > Helpers.SiteConfiguration.FreeSpaceThresholdStopRecording && (_stopwatch.Elapsed < Helpers.SiteConfiguration.MaxRecordingTimeSpan) && !cts.IsCancellationRequested)
                    {
                        System.Threading.Thread.Sleep(TimeSpan.FromMinutes(1));
                    }
                }, cts.Token)
                .ContinueWith((x) =>
                {
                    // Properly stop timer and fire event
                    if (MaxRecordingEvent != null)
                    {
                        // Fires only when time or disc space ran out, never after Stop or a
                        // restart. Only this path stops the stopwatch.
                        if (!cts.IsCancellationRequested)
                        {
                            _stopwatch.Stop();
                            MaxRecordingEvent(this, EventArgs.Empty);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Avsluta Timernn och nollställ stopwatchen
        /// </summary>
        public void Stop()
        {
            // Reset also stops the stopwatch, so the next Start counts from zero.
            _stopwatch.Reset();
            if (_cancellationToken != null)
            {
                _cancellationToken.Cancel();
                _task = null;
            }
        }
    }
}
