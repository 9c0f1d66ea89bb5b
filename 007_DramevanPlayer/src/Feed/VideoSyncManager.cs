/*
 * Keeps a set of registered media views playing in step with one selected main player. Views are
 * added with a per-view tolerance. The main player is chosen lazily on first access: it favours
 * the widest timestamp span and passes over patient monitors when other views are active. Play
 * runs a BackgroundWorker that waits for each active view's SourceIsReady handle, then aligns all
 * positions and starts a DispatcherTimer. On each tick the timer skips pause intervals from the
 * VideoMapper, broadcasts the mapped position, watches for the main player no longer advancing,
 * and moves slaves that drifted beyond tolerance. Seek clears latencies and the tick counter
 * before pausing or restarting playback.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using System.Linq;
using System.Text;
using Dramevan.Shared;
using DramevanPlayer.Model;
using static DramevanPlayer.Utilities.Globals;
using DramevanPlayer.ViewModels.Interfaces;
using DramevanPlayer.Helpers;
using Caliburn.Micro;
using System.Collections.Generic;
using System.Threading;


namespace DramevanPlayer.Feed
{
    /// <summary>
    /// Reference documents of interest:
    /// 1) Notes and commments about the Media Control Object itself:
    //     http://msdn.microsoft.com/en-us/library/cc903907(v=vs.95).aspx 
    /// </summary>
    public class VideoSyncManager : PropertyChangedBase, IVideoSyncManager
    {
        #region Members

        #region Non Interface Members
        /// <summary>
        /// Every registered view, the main player included; each SlavePlayer holds its view,
        /// tolerance, Main/Slave label, active flag and latency samples. AddPlayer, Reset and the
        /// activity update work on it inside lock(this).
        /// </summary>
        private ObservableCollection<SlavePlayer> MediaPlayers { get; set; }

        private Helpers.IDiagnosticsTracer _tracer;
        private IEventAggregator _events;

        //----------------------------------------------------------------------------------
        // Configurable Controls
        //----------------------------------------------------------------------------------
        private TimeSpan _mediaAdjustmentInterval;
        /// <summary>
        /// Time of the last slave repositioning. Sync skips non-forced adjustments until
        /// _mediaAdjustmentInterval has passed since then. It starts at DateTime.MinValue, so the
        /// first check is never throttled.
        /// </summary>
        private DateTime _lastAdjustment;

        /// <summary>
        /// Set by Seek. If it is still false when the worker's wait completes, the completion
        /// handler seeks to 0 before playing. Nothing in this class sets it back to false.
        /// </summary>
        private bool _streamHasBeenSeeked;

        //----------------------------------------------------------------------------------
        // Read Only Control that enables broadcast of media position events.
        //----------------------------------------------------------------------------------
        public event EventHandler<MediaPositionArgs> OnMediaPositionChangedEvent;

        //----------------------------------------------------------------------------------
        // Configurable control for Sync logic
        //----------------------------------------------------------------------------------
        private bool _useComputedLatencies;

        //----------------------------------------------------------------------------------
        // The selected media player used for sync'ing (set in the InitializeMainPlayer() method)
        //----------------------------------------------------------------------------------
        private ISyncViewModel _mainPlayer;
        /// <summary>
        /// Reading MainPlayer can trigger main player selection, so this check may change the
        /// Main/Slave labels as a side effect.
        /// </summary>
        public bool IsPlaying
        {
            get { return MainPlayer != null && MainPlayer.Media != null && MainPlayer.Media.CurrentState == System.Windows.Media.MediaElementState.Playing; }
        }

        //----------------------------------------------------------------------------------
        // The Timer control which is responsible for initating the checks wich ensure the media stay sync'd
        //----------------------------------------------------------------------------------
        private DispatcherTimer Timer;

        /// <summary>
        /// Supplies the timeline mapping used on each tick: pause intervals to skip, pause-free
        /// times for the position event, fast-forward seconds, and the recording's minimum and
        /// maximum.
        /// </summary>
        public VideoMapper Mapper
        {
            get { return _mapper; }
            set
            {
                this._mapper = value;
            }
        }
        private VideoMapper _mapper = new VideoMapper();
        #endregion


        //----------------------------------------------------------------------------------
        // Introduced due to Silverlight limiton not allowing a separate AppDomain
        // being created to perform the Sync'ing prior to looping. Also Created
        // due to windows message pump blocking of CPU execution
        //----------------------------------------------------------------------------------
        private BackgroundWorker _worker;
        #endregion

        /// <summary>
        /// mediaSyncCheckInterval is the timer period and minimumAdjustmentInterval throttles
        /// repositioning in Sync. useComputedLatencies chooses latency-offset alignment instead of
        /// copying the main position exactly.
        /// </summary>
        public VideoSyncManager(
            TimeSpan mediaSyncCheckInterval, 
            TimeSpan minimumAdjustmentInterval, 
            bool useComputedLatencies, 
            IDiagnosticsTracer tracer,
            IEventAggregator eventaggregator)
        {
            _tracer = tracer;
            _events = eventaggregator;

            _mediaAdjustmentInterval = minimumAdjustmentInterval;

            _useComputedLatencies = useComputedLatencies;

            MediaPlayers = new ObservableCollection<SlavePlayer>();

            // DispatcherTimer raises Tick on the dispatcher thread, so timer_Tick can touch the
            // media elements directly.
            Timer = new DispatcherTimer();
            Timer.Interval = mediaSyncCheckInterval;
            Timer.Tick += new EventHandler(timer_Tick);

            // WorkerDoWork runs the blocking readiness wait off the UI thread;
            // WorkerDoWorkCompleted continues playback using its boolean result.
            _worker = new BackgroundWorker();
            _worker.DoWork += WorkerDoWork;
            _worker.RunWorkerCompleted += WorkerDoWorkCompleted;
            _worker.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// e.Result holds the bool from WaitForMediaInitialized. It is true when all awaited views
        /// signalled ready in time, and false on timeout or when no view was active.
        /// </summary>
        private void WorkerDoWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var isSuccess = (bool)e.Result;
            _tracer.Debug(DiagnosticsLevel.Verbose, DiagnosticsType.Sync, "VideoSyncManager", "WaitForMediaInitialized - wait is over=" + isSuccess);
            if (isSuccess)
            {
                // A first Play without any earlier Seek starts every view at position 0, paused,
                // before InternalPlay aligns and starts them.
                if (!_streamHasBeenSeeked)
                {
                    Seek(0, true);
                }
                InternalPlay();
            }
            else
            {
                // The failure branch clears IsBusy on the dispatcher and shows the wait error
                // message; playback is not started.
                Deployment.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                                                                         {
                                                                             _tracer.Debug(DiagnosticsLevel.Verbose, DiagnosticsType.Sync, "VideoSyncManager", "WaitForMediaInitialized timed out!");
                                                                             ToastNotification.ShowMessage(AppResources.InitializingStreamWaitErrorMessage,
                                                                                                                        ToastNotification.MessageType.Info, 5);
                                                                             IsBusy = false;
                                                                         }));
            }
        }

        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = WaitForMediaInitialized();
        }

        /// <summary>
        /// A view that is already registered (compared by reference) is ignored, so repeated calls
        /// keep the first tolerance.
        /// </summary>
        public void AddPlayer(ISyncViewModel player, TimeSpan tolerance)
        {
            lock (this)
            {
                if (IsAdded(player))
                {
                    return;
                }
                MediaPlayers.Add(new SlavePlayer
                {
                    PlayerView = player,
                    Tolerance = tolerance,
                });
            }
        }

        /// <summary>
        /// Returns the "Main" or "Slave" label assigned by SelectBestMainPlayer, or an empty string
        /// for a view that was never added.
        /// </summary>
        public string PlayerType(ISyncViewModel syncPlayer)
        {
            foreach (var mediaPlayer in MediaPlayers)
            {
                if (mediaPlayer.PlayerView == syncPlayer)
                {
                    return mediaPlayer.Type;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Passes the current main player to the view's SlavePlayer; reading MainPlayer here may
        /// select one. "Not initialized" means the view was never added.
        /// </summary>
        public string SyncStatus(ISyncViewModel syncPlayer)
        {
            foreach (var mediaPlayer in MediaPlayers)
            {
                if (mediaPlayer.PlayerView == syncPlayer)
                {
                    return mediaPlayer.SyncStatus(MainPlayer, _useComputedLatencies);
                }
            }

            return "Not initialized";
        }

        public void MediaReady(ISyncViewModel model)
        {
        }

        private bool IsAdded(ISyncViewModel newPlayer)
        {
            foreach (var mediaPlayer in MediaPlayers)
            {
                if (mediaPlayer.PlayerView == newPlayer)
                {
                    return true;
                }
            }
            return false;
        }

        // Sometimes a patient monitor for example cannot initialize the source until after manual loading
        // the video and video details form the tree of information on the left pane.
        // One of the reasons is because the patient monitor does not contain any embedded EKG timestamps
        // to synchronize to, requiring all such details to be loaded fropm the overview.avf file
        // correctly setting the patient monitors StartTimeStamp and EndTimeStamp.
        private bool WaitForMediaInitialized()
        {
            // Activity is refreshed first, so views still loading are not waited on.
            UpdateActiveStateForAllPlayers();
            var handles = new List<WaitHandle>();
            lock (this)
            {
                foreach (var mediaPlayer in MediaPlayers)
                {
                    if (mediaPlayer.IsActive)
                    {
                        handles.Add(mediaPlayer.PlayerView.SourceIsReady);
                    }
                }
            }

            // With no active view there is nothing to play; returning false sends the completion
            // handler into its error branch.
            if (handles.Count == 0)
            {
                _tracer.Debug(DiagnosticsLevel.Verbose, DiagnosticsType.Sync, "VideoSyncManager", "WaitForMediaInitialized nothing to wait for!");
                return false;
            }

            _tracer.Debug(DiagnosticsLevel.Verbose, DiagnosticsType.Sync, "VideoSyncManager", "WaitForMediaInitialized is waiting on handles to complete.");

            // Blocks the worker thread until every handle is signalled or 8000 milliseconds pass,
            // and returns false on timeout.
            return WaitHandle.WaitAll(handles.ToArray(), 8000);
        }

        // Synchs call back to all media views using the configured Worker instance
        public void Play()
        {
            // Ignored while an earlier wait is still running or when no main player can be chosen,
            // so overlapping Play calls start only one wait.
            if (_worker != null && !_worker.IsBusy && MainPlayer != null)
            {
                _worker.RunWorkerAsync();
            }
        }
        private void InternalPlay()
        {
            if (MainPlayer == null)
            {
                return;
            }
            // Every valid view, the main one included, takes the main's position before any of
            // them starts, so they all begin from one point.
            var seekPosition = MainPlayer.Media.Position;
            foreach (var mediaPlayer in MediaPlayers)
            {
                if (mediaPlayer.IsValid)
                {
                    mediaPlayer.PlayerView.Media.Position = seekPosition;
                }
            }

            foreach (var mediaPlayer in MediaPlayers)
            {
                if (mediaPlayer.IsValid)
                {
                    mediaPlayer.PlayerView.Media.Play();
                }
            }

            Start();
            // Makes the next Sync reposition every slave, even those inside tolerance and before
            // the adjustment interval has elapsed.
            _forceSync = true;
            _tracer.Debug(DiagnosticsLevel.Verbose, DiagnosticsType.Sync, "VideoSyncManager", "Play");
            // Clears the busy flag that Seek sets when it resumes playback.
            IsBusy = false;
        }

        public bool IsStarted
        {
            get
            {
                return Timer.IsEnabled;
            }
        }

        public void Start()
        {
            Timer.Start();
        }

        // Sychs call back to all media views to pause based upon latest position
        public void Pause(System.Action callback = null)
        {
            // With the timer stopped, no tick runs Sync or the end-of-recording check while the
            // views are paused.
            Timer.Stop();
            foreach (var mediaPlayer in MediaPlayers)
            {
                if (mediaPlayer.IsValid)
                {
                    mediaPlayer.PlayerView.Media.Pause();
                }
            }
            _tracer.Debug(DiagnosticsLevel.Verbose, DiagnosticsType.Sync, "VideoSyncManager", "Pause");
            if (callback != null)
            {
                callback();
            }
        }

        // Sychs call back to all media views to stop based upon latest position
        public void Stop(System.Action callback = null)
        {
            // As in Pause, the timer stops first so no tick repositions views while they stop.
            Timer.Stop();
            foreach (var mediaPlayer in MediaPlayers)
            {
                if (mediaPlayer.IsValid)
                {
                    mediaPlayer.PlayerView.Media.Stop();
                }
            }
            _tracer.Debug(DiagnosticsLevel.Verbose, DiagnosticsType.Sync, "VideoSyncManager", "Stop");
            if (callback != null)
            {
                callback();
            }
        }

        // Manages the seeking for all media views
        public void Seek(long position, bool pauseAfterSeek)
        {
            // Records that a start position has been chosen, so the worker's completion does not
            // rewind to 0.
            _streamHasBeenSeeked = true;

            _tracer.Debug(DiagnosticsLevel.Verbose, DiagnosticsType.Sync, "Seek", "*****************************************************************************************************");
            Timer.Stop();

            // Restarting the tick count lets ComputeLatencies reach its threshold of 10 again,
            // which forces one resync once fresh latency samples exist.
            _syncTick = 0;

            if (!pauseAfterSeek)
            {
                // Only a seek that resumes playback sets busy; InternalPlay or the wait-failure
                // branch clears it. A paused seek leaves IsBusy unchanged.
                IsBusy = true;
            }

            foreach (var mediaPlayer in MediaPlayers)
            {
                if (mediaPlayer.PlayerView != null)
                {
                    // Latency samples taken at the old position are discarded, so each view
                    // collects new ones after it is started at the new position.
                    mediaPlayer.ClearLatency();
                    mediaPlayer.PlayerView.Start(position);
                }
            }

            _tracer.Debug(DiagnosticsLevel.Verbose, DiagnosticsType.Sync, "VideoSyncManager", "Seeking to " + position);

            if (pauseAfterSeek)
            {
                Pause();
            }
            else
            {
                // Play only starts the worker. Playback actually resumes after the readiness wait,
                // in WorkerDoWorkCompleted.
                Play();
            }


            // Updates the shared fast-forward value for the new position at once, without waiting
            // for the next tick.
            TimeHelper.FastforwardSeconds = Mapper.FastforwardSeconds(position);
        }

        // Releases all resources in use by all media views
        public void Reset()
        {
            // Stops each SlavePlayer and empties the list under the lock. Clearing MainPlayer
            // makes the next read pick a main from whatever views are registered later.
            Timer.Stop();
            lock (this)
            {
                foreach (var mediaPlayer in MediaPlayers)
                {
                    mediaPlayer.Stop();
                }
                MediaPlayers.Clear();
            }
            MainPlayer = null;
            _tracer.Debug(DiagnosticsLevel.Verbose, DiagnosticsType.Sync, "VideoSyncManager", "The syncmanager has been reset!");
        }

        // Calculates the MediaPlay to use as the master
        private ISyncViewModel MainPlayer
        {
            // While _mainPlayer is null, each read refreshes activity and picks the best view if
            // any are registered; with none registered it stays null. The setter only stores the
            // value, so assigning null forces a new selection on the next read.
            get
            {
                if (_mainPlayer == null)
                {
                    UpdateActiveStateForAllPlayers();
                    if (MediaPlayers.Count > 0)
                    {
                        _mainPlayer = SelectBestMainPlayer();
                    }
                }
                return _mainPlayer;
            }
            set
            {
                if (_mainPlayer != value)
                {
                    _mainPlayer = value;
                }
            }
        }

        // Synchronize the IsActive property of all media views based upons the
        // duration/time span of each view.
        private void UpdateActiveStateForAllPlayers()
        {
            // A view counts as active only when it exists and is not loading. This overwrites the
            // inactive flag HandleEndOfRecording puts on an ended main player.
            lock (this)
            {
                foreach (var mediaPlayer in MediaPlayers)
                {
                    mediaPlayer.IsActive = true;
                    if (mediaPlayer.PlayerView == null || mediaPlayer.PlayerView.IsLoading)
                    {
                        mediaPlayer.IsActive = false;
                    }
                }
            }
        }

        /// <summary>
        /// Requires at least one registered view. It labels every view "Slave", then labels the
        /// chosen one "Main". A view replaces the current pick only when its TimestampMax -
        /// TimestampMin beats the pick's span by more than 20000000, so near-equal spans keep the
        /// earlier view. Example: spans 50000000, 60000000 and 80000000 pick index 0 (gap 50000000
        /// over 0), skip the second (gap 10000000), then pick index 2 (gap 30000000). If no active
        /// view qualifies, index 0 is returned even when it is inactive.
        /// </summary>
        private ISyncViewModel SelectBestMainPlayer()
        {
            var index = 0;
            var offsetTime = 0L;
            // Counted first so the patient-monitor exclusion below applies only when another
            // active view exists.
            var activePlayerCount = 0;
            for (var i = 0; i < MediaPlayers.Count; i++)
            {
                if (MediaPlayers[i].IsActive)
                {
                    activePlayerCount++;
                }
            }
            for (var i = 0; i < MediaPlayers.Count; i++)
            {
                MediaPlayers[i].Type = "Slave";
                if (MediaPlayers[i].IsActive)
                {
                    if (activePlayerCount > 1)
                    {
                        if (MediaPlayers[i].PlayerView.Type == DramevanPlayer.Model.PlayerType.PatientMonitor)
                        {
                            // Never select a Patient Monitor
                            // as the main player unless it is the only
                            // active media element.
                            continue;
                        }
                    }
                        var time = MediaPlayers[i].PlayerView.TimestampMax - MediaPlayers[i].PlayerView.TimestampMin;
                        if (time - offsetTime > 20000000L)
                        {
                            index = i;
                            offsetTime = time;
                        }

                }
            }

            MediaPlayers[index].Type = "Main";

            return MediaPlayers[index].PlayerView;
        }

        /// <summary>
        /// Rebuilt on every read: all registered views except the one whose PlayerView is the
        /// current main, compared by reference. Reading it may trigger main selection.
        /// </summary>
        private List<SlavePlayer> SlavePlayers
        {
            get
            {
                var slavePlayers = new List<SlavePlayer>();

                foreach (var mediaPlayer in MediaPlayers)
                {
                    if (mediaPlayer.PlayerView != MainPlayer)
                    {
                        slavePlayers.Add(mediaPlayer);
                    }
                }

                return slavePlayers;
            }
        }

        #region Major Event Handlers

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                NotifyOfPropertyChange(() => IsBusy);
            }
        }
        private bool _isBusy;
        #endregion

        // Event handler for sync'ing media players. This is where Latencies are computed and where attempts at seeking occur.
        private long _syncTick;
        protected virtual void timer_Tick(object sender, EventArgs e)
        {
            if (MainPlayer == null || MainPlayer.Media == null)
            {
                return;
            }
            var playerPosition = MainPlayer.Media.Position;
            // Integer division truncates to whole seconds for the interval lookup; for example,
            // 12.7 s gives 12.
            long timestamp = playerPosition.Ticks / TimeSpan.TicksPerSecond;
            var interval = Mapper.GetInterval(timestamp);
            if (interval != null)
            {
                if (interval.IsPause)
                {
                    // Inside a pause interval the main jumps forward by the interval's Time.
                    // Slaves are brought along by Sync once they fall outside tolerance.
                    MainPlayer.Media.Position += interval.Time;
                }
            }

            if (OnMediaPositionChangedEvent != null)
            {
                // The event carries the position with pauses excluded. A mapped value of 0 or less
                // raises nothing and skips the fast-forward update.
                var ticks = Mapper.MapTimeExcludePauses(MainPlayer.Media.Position.Ticks, TimeSpan.TicksPerSecond);
                if (ticks > 0)
                {
                    OnMediaPositionChangedEvent(this, new MediaPositionArgs { Time = ticks });
                    ComputeFastforward(MainPlayer.Media.Position.Ticks);
                }
            }

            HandleEndOfRecording();
            // Post-increment means the first tick after a Seek passes 0, so the eleventh tick
            // passes 10.
            Sync(_syncTick++);
        }

        /// <summary>
        /// Remaining time seen on the previous tick, and how many ticks in a row have repeated it.
        /// A repeat means the main player's position did not move.
        /// </summary>
        private TimeSpan _lastDiffTime;
        private int _diffcounter;

        private void HandleEndOfRecording()
        {
            // Determine if no further media is playing:
            long maxTimestamp = TimeHelper.ConvertFromTimeLineTimeStamp(Mapper.Maximum);
            // A negative result from either TimeHelper conversion means there is no usable value,
            // so the check is skipped for this tick.
            if (maxTimestamp < 0)
            {
                return;
            }
            var position = MainPlayer.Media.Position;
            var currentTimestamp = TimeHelper.ConvertFromSilverlightVideoTimeStamp(position.Ticks);
            if (currentTimestamp < 0)
            {
                return;
            }
            TimeSpan t = TimeSpan.FromTicks(maxTimestamp - currentTimestamp);
            // The same remaining time on consecutive ticks means the main player has not advanced
            // since the last tick.
            if (t == _lastDiffTime)
            {
                if (!ShouldChangeMainPlayer())
                {
                    _diffcounter++;
                    // Needs four repeats in a row. With remaining time X on five consecutive ticks
                    // the counter goes 1, 2, 3, 4, and the fifth tick triggers the rewind.
                    if (_diffcounter > 3)
                    {
                        TimeHelper.FastforwardSeconds = 0;
                        // Broadcasts the recording's start, publishes a Pause command and seeks
                        // every view to 0, paused. If the start converts to a negative value, only
                        // the fast-forward value and the counter are reset.
                        long timestamp = TimeHelper.ConvertToSilverlightVideoTimeStamp(TimeHelper.ConvertFromTimeLineTimeStamp(Mapper.Minimum));
                        if (timestamp >= 0)
                        {
                            if (OnMediaPositionChangedEvent != null)
                            {
                                OnMediaPositionChangedEvent(this, new MediaPositionArgs { Time = timestamp });
                            }
                            _events.Publish(new DramevanPlayer.Messages.PlayerInstructionMessage { Command = Messages.PlayerCommand.Pause });
                            Seek(0, true);
                        }
                        _diffcounter = 0;
                    }
                }
                else
                {
                    // Switch main player to the longest one we have left.
                    foreach (var mediaPlayer in MediaPlayers)
                    {
                        // Deactivating the old main keeps SelectBestMainPlayer from choosing it
                        // again. The flag stays until the next UpdateActiveStateForAllPlayers.
                        if (mediaPlayer.Type == "Main")
                        {
                            mediaPlayer.IsActive = false;
                            mediaPlayer.Type = "Slave";
                            break;
                        }
                    }
                    MainPlayer = SelectBestMainPlayer();
                    _diffcounter = 0;
                    // The remaining time is recomputed from the new main's position, so the next
                    // tick compares against that value rather than the ended player's.
                    currentTimestamp = TimeHelper.ConvertFromSilverlightVideoTimeStamp(MainPlayer.Media.Position.Ticks);
                    t = TimeSpan.FromTicks(maxTimestamp - currentTimestamp);
                    _lastDiffTime = t;
                }
            }
            else
            {
                _diffcounter = 0;
            }
            _lastDiffTime = t;
        }

        /// <summary>
        /// Any slave that ends later than the main player makes the result true.
        /// </summary>
        private bool ShouldChangeMainPlayer()
        {
            var mainTimestampMax = MainPlayer.TimestampMax;
            var change = false;
            foreach (var slavePlayer in SlavePlayers)
            {
                change = change || mainTimestampMax < slavePlayer.PlayerView.TimestampMax;
            }

            return change;
        }

        private void ComputeFastforward(long ticks)
        {
            // A negative conversion leaves the shared fast-forward value unchanged.
            var timestamp = TimeHelper.ConvertFromSilverlightVideoTimeStamp(ticks);
            if (timestamp >= 0)
            {
                TimeHelper.FastforwardSeconds = _mapper.FastforwardSeconds(timestamp);
            }
        }
        private void Sync(long syncTick)
        {
            if (MainPlayer == null || MainPlayer.Media == null)
            {
                return;
            }

            // Samples are taken on every tick, before the throttle check, so latency averages keep
            // building even while no adjustment is allowed.
            if (_useComputedLatencies)
            {
                ComputeLatencies(MainPlayer, syncTick, 10);
            }

            // Non-forced adjustments wait until _mediaAdjustmentInterval has passed since the last
            // one. Example: with the last adjustment at second 5 and a 2-second interval, checks
            // at seconds 6 and 7 return early and second 8 may adjust.
            if (DateTime.Now <= _lastAdjustment + _mediaAdjustmentInterval && !_forceSync)
            {
                return;
            }

            var forcedSync = _forceSync;
            var isAdjustment = false;

            foreach (var slavePlayer in SlavePlayers)
            {
                if (slavePlayer == null || !slavePlayer.IsValid)
                {
                    continue;
                }
                var currentState = slavePlayer.PlayerView.Media.CurrentState;
                if (currentState == System.Windows.Media.MediaElementState.Buffering ||
                     (currentState == System.Windows.Media.MediaElementState.Closed))
                {
                    // It works best to not touch a switching player because touchieng it then causes a
                    // second update of the EKG each time the player switches in
                    continue;
                }

                var mainPosition = MainPlayer.Media.Position;
                var adjustPosition = slavePlayer.PlayerView.Media.Position;

                // A slave is moved when it is outside the window from main - Tolerance to main +
                // Tolerance, or whenever a sync is forced. Example: main at 10.0 s with tolerance
                // 0.5 s, a slave at 10.4 s stays and one at 10.7 s is moved.
                if (adjustPosition > mainPosition.Add(slavePlayer.Tolerance) || adjustPosition < mainPosition.Subtract(slavePlayer.Tolerance) || _forceSync)
                {
                    if (_useComputedLatencies)
                    {
                        // With computed latencies, a slave that has no average yet is not moved,
                        // but it still counts as an adjustment below.
                        if (slavePlayer.HasAverageLatency)
                        {
                            long average = slavePlayer.AverageLatency;
                            slavePlayer.Latency = average;
                            // new TimeSpan(long) reads Latency as ticks, so the slave is placed at
                            // the main position plus its average latency.
                            slavePlayer.PlayerView.Media.Position = MainPlayer.Media.Position.Add(new TimeSpan(slavePlayer.Latency));
                        }
                    }
                    else
                    {
                        slavePlayer.PlayerView.Media.Position = MainPlayer.Media.Position;
                    }

                    _lastAdjustment = DateTime.Now;
                    isAdjustment = true;
                }
            }

            if (isAdjustment)
            {
                // _forceSync is cleared only after at least one slave met the adjustment
                // condition, so a forced sync with no eligible slave stays pending for later
                // ticks.
                if (forcedSync)
                {
                    _forceSync = false;
                }
            }
        }

        private void ComputeLatencies(ISyncViewModel mainPlayer, long frameTick, long frameThreshold)
        {
            var sampleReached = true;
            foreach (var slavePlayer in SlavePlayers)
            {
                // Each slave records one sample against the main player on every tick.
                // sampleReached stays true only if every slave has an average.
                slavePlayer.StoreLatency(mainPlayer);
                if (!slavePlayer.HasAverageLatency)
                {
                    sampleReached = false;
                }
            }
            // This forces a sync only on tick 10 after a Seek. If averages are not ready by then,
            // this path does not force one again until the next Seek resets the count.
            if (sampleReached && frameTick == frameThreshold)
            {
                _forceSync = true;
            }
        }

        /// <summary>
        /// Set by InternalPlay and ComputeLatencies, and cleared by Sync after an adjustment. While
        /// it is true, Sync bypasses both the tolerance window and the throttle.
        /// </summary>
        private bool _forceSync;

        // For debugging
        private void DisplayTimings(long frameTick)
        {
            var builder = new StringBuilder();
            foreach (var slavePlayer in SlavePlayers)
            {

                if (slavePlayer != null && slavePlayer.IsValid)
                {
                    // Positive when the slave lags the main. Each entry is the element number
                    // padded to width 2 and the difference padded to width 20.
                    var time = MainPlayer.Media.Position - slavePlayer.PlayerView.Media.Position;
                    builder.AppendFormat("{0,2}={1, 20}", slavePlayer.ElementNumber, time);
                }
                else
                {
                    builder.AppendFormat("{0,2}={1, 20}", slavePlayer.ElementNumber, " ");
                }
            }
        }
    }
}
