/*
 * Keeps several player views aligned during live playback, driven by a DispatcherTimer. Views are
 * added and removed under a lock, and ticks are counted only while at least two views are
 * registered. On the sixth counted tick after construction or Reset, Sync pauses every view and
 * moves them to a common position. It then sleeps for a time derived from how far apart they were
 * and plays them all again. The outcome depends on App.IsSimViewer: the toast is shown only when
 * the app is not a sim viewer, and the alignment rule differs between the two modes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Threading;

using Dramevan.Logger;

namespace DramevanPlayer.Feed.Sync
{
    public class Live : ILive
    {
        DispatcherTimer _timer;

        int _numberOfMediaElements;
        long _timerTicks;

        object _lockObject = new object();
        List<View> _views = new List<View>();


        public Live(TimeSpan checkInterval, bool enable)
        {
            _timer = new DispatcherTimer();
            _timer.Interval = checkInterval;
            _timer.Tick += _timer_Tick;
            // With enable false, the timer stays stopped until Start is called.
            if (enable)
            {
                this.Start();
            }
        }

        public void Initialize(int numberOfMediaElements)
        {
            _numberOfMediaElements = numberOfMediaElements;
        }

        public void Start()
        {
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        public bool IsEnabled
        {
            get { return _timer.IsEnabled; }
        }

        public void AddPlayer(DramevanPlayer.ViewModels.PlayerViewModel viewModel, string name)
        {
            lock (_lockObject)
            {
                _views.Add(new View(viewModel, name));
            }
        }

        public void RemovePlayer(DramevanPlayer.ViewModels.PlayerViewModel viewModel)
        {
            lock (_lockObject)
            {
                // Only the first view holding this view model is removed. The loop breaks right
                // after Remove, before the enumerator could move on over the changed list.
                foreach (var view in _views)
                {
                    if (viewModel == view.ViewModel)
                    {
                        _views.Remove(view);
                        break;
                    }
                }
            }
        }

        void _timer_Tick(object sender, EventArgs e)
        {
            // With fewer than two views the counter does not advance, so the count resumes once a
            // second player is added.
            if (this._views.Count < 2)
            {
                return;
            }
            else if (this._timerTicks == 5 && this._timerTicks > 0)
            {
                this.Sync();
            }

            this._timerTicks++;
        }

        public void Reset()
        {
            this._timerTicks = 0;
        }

        void Sync()
        {
            // Show overlayer on screen
            if (false == App.IsSimViewer)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    DramevanPlayer.Utilities.Globals.ToastNotification.ShowMessage(Dramevan.Shared.AppResources.LiveSynchingMessage, duration : 1);
                });
            }

            // Pause
            this._views.ForEach(view => view.Pause());

            if (App.IsSimViewer)
            {
                SyncSessionViewer();
            }
            else
            {
                SyncSimViewServer();
            }
        }

        private void SyncSimViewServer()
        {
            // Move all Views to at max position of 
            TimeSpan max = this._views.Max(view => view.Position);
            TimeSpan newMax = max;

            // Only mics are allowed to lag behind
            IEnumerable<View> mics = this._views.Where(view => view.ViewModel.DeviceType == DramevanPlayer.Model.DeviceType.IpMicrophone);

            foreach (View view in this._views)
            {
                // Only views less than App.BufferingTime seconds behind the leader are moved to
                // it. Views further behind keep their position.
                if ((max - view.Position).TotalSeconds < App.BufferingTime)
                {
                    // Just update the max range to be reported
                    if (view.Position < newMax)
                    {
                        newMax = view.Position;
                    }

                    // Sync devices of the same type (IpMics)
                    if (mics != null)
                    {
                        if (view.Position != max)
                        {
                            view.Position = max;
                        }
                    }
                    else
                    {
                        view.Position = max;
                    }
                    
                }
            }

            // Sleep for times the mics are ahead(original max) of the the rest
            // at least half a second, used..to sync all media..(gui run arbitrarily)
            TimeSpan deltaT = max.Subtract(newMax);
            // The wait is how far the leader was ahead of the slowest moved view, with a floor of
            // 500 ms. For example, a gap of 800 ms waits 800 ms, and a gap of 200 ms waits 500 ms.
            int timeToSleep = (int)deltaT.TotalMilliseconds < 500 ? 500  : (int)deltaT.TotalMilliseconds;
            Thread.Sleep(timeToSleep);

            // Play the lot..
            this._views.ForEach(view => view.Play());
        }

        private void SyncSessionViewer()
        {
            this._views.ForEach(view => view.Pause());

            // Move all Views to at max position of 
            TimeSpan max = this._views.Max(view => view.Position);
            TimeSpan min = this._views.Min(view => view.Position);
            // Here every view jumps to the leader, whatever its lag.
            this._views.ForEach(view => view.Position = max);
            TimeSpan deltaT = max.Subtract(min);

            // At most 1 second delay, used to sync all media (Components don't play immidiately after each other)
            int timeToSleep = (int)deltaT.TotalMilliseconds > 1000 ? 1000 : (int)deltaT.TotalMilliseconds;
            System.Threading.Thread.Sleep(timeToSleep);

            // Play the lot..
            this._views.ForEach(view => view.Play());
        }
    }
}
