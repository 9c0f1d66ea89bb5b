/*
 * Runs one video player: it builds a media element and an HTTP-backed stream source, points the
 * source at a master URI made from the server address, the file ids ordered by start and an
 * optional ssx path, and streams from a seek time. The open completes in a callback that raises
 * the loaded event, finishes the open and then moves onto the UI dispatcher to attach the source
 * to the media element. Discontinuities from the source are also passed to the UI thread, where
 * they move the media position. When the view unloads, the playing state and a resume point just
 * before the last sample are kept and the components are dropped, so the next view load rebuilds
 * them. A static list of weak references lets Shutdown close every live instance.
 */
namespace DramevanPlayer.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Windows.Browser;
    using System.Threading;

    using Zalrevel.SimulationLib;

    using Caliburn.Micro;

    using DramevanPlayer.Services;
    using DramevanPlayer.Helpers;
    using DramevanPlayer.ViewModels.Interfaces;
    using DramevanPlayer.Views;
    using DramevanPlayer.Feed.Logger;
    using DramevanPlayer.Feed.Packets;
    using DramevanPlayer.Feed.Playback;
    using DramevanPlayer.Feed.Statistics;
    using DramevanPlayer.Feed;
    using System.Collections;

    using MediaSampleQueue = DramevanPlayer.Feed.Playback.MediaSampleQueue;
    using CustomMediaStreamSource = DramevanPlayer.Feed.Playback.CustomMediaStreamSource;
    using DramevanPlayer.Model;
    using System.Windows.Media.Imaging;
    using System.ServiceModel;
    
    /// <summary>
    /// Exported for MEF composition; the constructor marked with ImportingConstructor is the one
    /// composition uses.
    /// </summary>
    [Export(typeof(DebriefPlayerViewModel))]
    public class DebriefPlayerViewModel : Screen, ISyncViewModel, IPlayerViewModel
    {
        #region MEF EXPORTED MEMBERS

        /// <summary>
        /// The constructor subscribes this instance here, so it receives the messages the
        /// aggregator publishes.
        /// </summary>
        readonly IEventAggregator _events;

        #endregion

        /// <summary>
        /// Raised from the open callback on whatever thread runs it: once before EndOpen, and again
        /// in the catch when the open fails with AsyncException. The constructor attaches a handler
        /// that reports players left unconnected.
        /// </summary>
        public event EventHandler OnPlayerLoaded;

        /// <summary>
        /// Takes the snapshot under the lock so the constructor and finalizer cannot change the
        /// list while it is being read. Weak references whose targets were collected give null, and
        /// the null check filters them out.
        /// </summary>
        public static void Shutdown()
        {
            lock (_staticList)
            {
                _staticList.Select(w => w.Target as DebriefPlayerViewModel).Where(x => x != null).ToList().ForEach(x => x.Close());
            }
        }

        /// <summary>
        /// Registry of every constructed instance, held through weak references so it does not keep
        /// them alive. The constructor adds entries and the finalizer prunes dead ones; each access
        /// locks on the list itself.
        /// </summary>
        private static List<WeakReference> _staticList = new List<WeakReference>();

        /// <summary>
        /// Stores its inputs and starts nothing; media components are built only when Start runs
        /// from a view load. A patient monitor gets a fixed Uniform stretch. Otherwise, when a
        /// service is given, the stored stretch for the device is fetched asynchronously, and a
        /// "Uniform" result is applied on the UI dispatcher and marked as overridden so
        /// SetDefaultVideoStretch will not replace it.
        /// </summary>
        [ImportingConstructor]
        public DebriefPlayerViewModel(IEnumerable<File> files, string ssxPath, Uri source, IEventAggregator events, IVideoSyncManager syncmanager,
            IDiagnosticsTracer tracer, PlayerType type, IDramevanService service = null, string deviceName = null,
            Func<int, int> unconnectedPlayerHandler = null, int playerId = 0)
        {
            this._files = files;
            this._ssxPath = ssxPath;
            this._source = source;
            // This flag is only ever set here, so each view load, including the one after an
            // unload, calls Start.
            this._startOnLoad = true;

            this._events = events;
            this._syncManager = syncmanager;
            this._type = type;
            this._service = service;
            this._deviceName = deviceName;
            _tracer = tracer;

            _tracer.Debug(0, DiagnosticsTracer.TraceFilterLevel.fMethod, "DebriefPlayerViewModel");

            _sourceErrorMessage = String.Empty;
            _audioSourceErrorMessage = String.Empty;

            // Fills TimestampMin and TimestampMax before anything else reads them.
            FindMinAndMaxTimestamps(files);

            lock (_staticList)
                _staticList.Add(new WeakReference(this));

            _events.Subscribe(this);
            if (type == PlayerType.PatientMonitor)
            {
                StretchIsAdjustable = false;
                VideoStretch = Stretch.Uniform;
            }
            else if (service != null)
            {
                _service.GetSelectedVideoStretch(result =>
                {
                    if (result.Result == "Uniform")
                    {
                        Deployment.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            _videoStretchOverridden = true;
                            SetVideoStretch(Stretch.Uniform);
                        }));
                    }
                },
                _deviceName);
            }
            // IsConnected is read when the event fires. After a failed open, _streamSource has
            // already been nulled, so the handler reports this playerId. After a successful open
            // the source still exists and the handler does nothing.
            OnPlayerLoaded += (o, e) =>
            {
                if (!IsConnected && unconnectedPlayerHandler != null)
                {
                    unconnectedPlayerHandler(playerId);
                }
            };
        }

        /// <summary>
        /// Walks the list backwards so RemoveAt does not shift entries that have not been checked
        /// yet. The stop is queued on the dispatcher because the finalizer does not run on the UI
        /// thread.
        /// </summary>
        ~DebriefPlayerViewModel()
        {
            lock(_staticList)
                for (int i = _staticList.Count - 1; i >= 0; i--)
                    if (!_staticList[i].IsAlive)
                        _staticList.RemoveAt(i);
            
            if(_streamSource != null)
                _streamSource.Close();

            if (_media != null)
            {
                Deployment.Current.Dispatcher.BeginInvoke(new Action(() => _media.Stop()));
            }
        }

        /// <summary>
        /// Closes the source and queues the stop on the dispatcher, so it can be called from any
        /// thread, as Shutdown does. Unlike view_Unloaded, it neither clears the fields nor
        /// detaches handlers.
        /// </summary>
        public void Close()
        {
            if (_streamSource != null)
                _streamSource.Close();

            if (_media != null)
            {
                Deployment.Current.Dispatcher.BeginInvoke(new Action(() => _media.Stop()));
            }
        }
          
        #region PROPERTIES

        /// <summary>
        /// Creates a fresh media element, diagnostics observer, one-second refresh timer and HTTP
        /// stream source, and registers this player with the sync manager. Only Start calls it,
        /// when _streamSource is null: on the first start or after view_Unloaded has cleared it.
        /// AutoPlay copies _autoPlay, so playback that was running at unload resumes after a
        /// reload.
        /// </summary>
        private void InitiateMediaComponents()
        {
            // Players other than the debrief type keep the view aspect until MediaOpened clears
            // it.
            if (Type != PlayerType.DebriefPlayer)
            {
                KeepViewAspect = true;
            }

            _media = new DramevanPlayer.MediaElement();
            _media.Visibility = Visibility.Visible;
            _media.AutoPlay = _autoPlay;
            _media.BufferingTime = new TimeSpan(0);
            _media.CacheMode = new BitmapCache() { RenderAtScale = 5 };
            _media.Volume = 0.5;
            _media.RequestLog();
            // Patient monitors stay locked to Uniform; every other type copies the current stretch
            // onto the new element.
            if (_type == PlayerType.PatientMonitor)
            {
                StretchIsAdjustable = false;
                VideoStretch = Stretch.Uniform;
            }
            else
            {
                _media.Stretch = VideoStretch;
            }
            _media.LogReady += new LogReadyRoutedEventHandler(_mediaElement_LogReady);
            _media.MediaOpened += new RoutedEventHandler(_mediaElement_MediaOpened);
            _media.MediaEnded += new RoutedEventHandler(_mediaElement_MediaEnded);
            _media.MediaFailed += new EventHandler<ExceptionRoutedEventArgs>(_mediaElement_MediaFailed);
            _media.CurrentStateChanged += new RoutedEventHandler(_media_CurrentStateChanged);

            _properties = new Feed.Live.Observer();

            // Stays true until MediaOpened sets it back to false.
            IsLoading = true;

            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, 1);
            _timer.Tick += new EventHandler(UpdatePropertyValues);

            MediaSourceHandlerFactory factory = new MediaSourceHandlerFactory();
            _streamSource = new HttpMediaStreamSource(factory, _tracer);
            _streamSource.eOnDiscontinuity += new HttpMediaStreamSource.tFnOnDiscontinuity(_eOnDiscontinuity);
            _syncManager.AddPlayer(this, new TimeSpan(0, 0, 0, 0, 200)); // 200ms shuffle period 
            _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "InitiateMediaComponents");
        }

        /// <summary>
        /// Takes the earliest Start and the latest End over all files. Files spanning 100–200 and
        /// 150–300 give a minimum of 100 and a maximum of 300. With null or empty input, both keep
        /// their default of 0.
        /// </summary>
        private void FindMinAndMaxTimestamps(IEnumerable<File> files)
        {
            if (null != files && files.Count() > 0)
            {
                TimestampMin = files.Min(x => x.Start);
                TimestampMax = files.Max(x => x.End);
            }
        }

        public long TimestampMax { get; private set; }

        public long TimestampMin { get; private set; }

        /// <summary>
        /// Keeps whether playback was running and a resume point, then stops and drops the media
        /// element and stream source. Clearing setSourceGuard lets the next open attach a source
        /// again, and the next view load goes back through InitiateMediaComponents.
        /// </summary>
        void view_Unloaded(object sender, RoutedEventArgs e)
        {
            _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "view_Unloaded");
            _autoPlay = (_media != null && _media.CurrentState == MediaElementState.Playing);
            if (_streamSource != null)
            {
                // Backs off 5,000,000 from the last sample start, clamped at 0. A last start of
                // 12,000,000 gives 7,000,000; one of 3,000,000 gives 0.
                _nextStartTime = _streamSource.LastSampleStart > 5000 * 1000L ? _streamSource.LastSampleStart - 5000 * 1000L : 0;
                _streamSource.Close();
            }
            if (_media != null)
            {
                _media.Stop();
                _media = null;
            }
            _streamSource = null;

            setSourceGuard = false;
            CleanUpEvents();
        }

        /// <summary>
        /// Lets bindings on MediaState pick up the element's new state.
        /// </summary>
        void _media_CurrentStateChanged(object sender, RoutedEventArgs e)
        {
            NotifyOfPropertyChange(() => MediaState);
            _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "_media_CurrentStateChanged", _media.CurrentState.ToString());
        }

        /// <summary>
        /// When view is non-null it must be a UserControl, or the null result of the cast throws.
        /// It hooks Unloaded, starts from the remembered resume time (0 on the first load), and
        /// then stores the view.
        /// </summary>
        public void CustomOnViewLoaded(object view)
        {
            _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "OnViewLoaded");
            if (view != null)
            {
                (view as System.Windows.Controls.UserControl).Unloaded += view_Unloaded;
            }
            if (_startOnLoad)
            {
                Start(_nextStartTime);
            }
            _view = (FrameworkElement)view;
        }

        /// <summary>
        /// Runs the player's own load logic before the base Screen handling.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            CustomOnViewLoaded(view);
            base.OnViewLoaded(view);
        }

        /// <summary>
        /// Detaches the handlers InitiateMediaComponents attached, for whichever of the media
        /// element, source and timer are still set. Removing with a newly created delegate works
        /// because delegates compare equal when their target and method match.
        /// </summary>
        private void CleanUpEvents()
        {
            _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "CleanUpEvents");
            if (_media != null)
            {
                _media.LogReady -= new LogReadyRoutedEventHandler(_mediaElement_LogReady);
                _media.MediaOpened -= new RoutedEventHandler(_mediaElement_MediaOpened);
                _media.MediaEnded -= new RoutedEventHandler(_mediaElement_MediaEnded);
                _media.MediaFailed -= new EventHandler<ExceptionRoutedEventArgs>(_mediaElement_MediaFailed);
                _media.CurrentStateChanged -= new RoutedEventHandler(_media_CurrentStateChanged);
            }
            if (_streamSource != null)
            {
                _streamSource.eOnDiscontinuity -= new HttpMediaStreamSource.tFnOnDiscontinuity(_eOnDiscontinuity);
            }
            if (_timer != null)
            {
                _timer.Tick -= new EventHandler(UpdatePropertyValues);
            }
        }

        public DramevanPlayer.MediaElement Media { get { return _media; } }
        /// <summary>
        /// Reports Closed when no media element exists, as before Start or after an unload.
        /// </summary>
        public MediaElementState MediaState { get { return _media != null ? _media.CurrentState : MediaElementState.Closed; } }
        public PlayerType Type { get { return _type; } }

        public HttpMediaStreamSource Source
        {
            get
            {
                return _streamSource;
            }
        }

        /// <summary>
        /// Passes straight through to the stream source's ready event, which MediaOpened sets.
        /// There is no null check, so using it while Source is null throws NullReferenceException.
        /// </summary>
        public ManualResetEvent SourceIsReady
        {
            get
            {
                return Source.SourceIsReady;
            }

            set
            {
                Source.SourceIsReady = value;
            }
        }

        /// <summary>
        /// Ignores a value equal to the current one, applies the change, and saves it to the
        /// service for this device. Uniform is saved as "Uniform"; any other stretch is saved as
        /// "UniformToFill".
        /// </summary>
        public Stretch VideoStretch
        {
            get { return _videoStretch; }
            set
            {
                if (value == _videoStretch)
                {
                    return;
                }

                SetVideoStretch(value);

                if (_service != null)
                {
                    _service.PutSelectedVideoStretch(null, _deviceName, VideoStretch == Stretch.Uniform ? "Uniform" : "UniformToFill");
                }
            }
        }

        /// <summary>
        /// Applies the stretch to the current element if one exists and keeps it, so
        /// InitiateMediaComponents can copy it onto the next element. It does not save to the
        /// service, which suits values that come from the service or from defaults.
        /// </summary>
        private void SetVideoStretch(Stretch stretch)
        {
            if (_media != null)
                _media.Stretch = stretch;

            _videoStretch = stretch;
            NotifyOfPropertyChange(() => VideoStretch);
        }

        /// <summary>
        /// Only the service callback in the constructor sets _videoStretchOverridden. Once it has
        /// applied a stored Uniform value, defaults are ignored.
        /// </summary>
        public void SetDefaultVideoStretch(Stretch stretch)
        {
            if (!_videoStretchOverridden)
            {
                SetVideoStretch(stretch);
            }
        }

        public bool StretchIsAdjustable
        {
            get { return _stretchIsAdjustable; }
            set
            {
                _stretchIsAdjustable = value;
                NotifyOfPropertyChange(() => StretchIsAdjustable);
            }
        }

        public bool KeepViewAspect
        {
            set
            {
                _keepViewAspect = value;
                NotifyOfPropertyChange(() => KeepViewAspect);
            }
            get
            {
                return _keepViewAspect;
            }
        }


        /// <summary>
        /// Used as the trace id; it is 0 while no stream source exists.
        /// </summary>
        public int SourceId { get { return (_streamSource != null ? _streamSource.Id : 0); } }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyOfPropertyChange(() => IsLoading);
            }
        }

        public byte[] RawBuffer
        {
            get
            {
                if (Source != null)
                {
                    return Source.RawBuffer;
                }
                return null;
            }
        }

        public bool IsRawBuffer
        {
            get
            {
                return Source != null && Source.IsRawBuffer;
            }
        }

        /// <summary>
        /// An empty string clears the error. The trace logs the error text only when there is one.
        /// </summary>
        public string SourceErrorMessage
        {
            get { return _sourceErrorMessage; }
            set
            {
                _sourceErrorMessage = value;
                NotifyOfPropertyChange(() => SourceErrorMessage);
                if (_sourceErrorMessage == String.Empty)
                {
                    _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "SourceErrorMessage");
                }
                else
                {
                    _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "SourceErrorMessage", "Error='" + _sourceErrorMessage + "'");
                }
            }
        }

        public string AudioSourceErrorMessage
        {
            get { return _audioSourceErrorMessage; }
            set
            {
                _audioSourceErrorMessage = value;
                NotifyOfPropertyChange(() => AudioSourceErrorMessage);
            }
        }

        /// <summary>
        /// When the app-wide flag is on, MediaOpened registers the media observers and _uiSetSource
        /// starts the refresh timer.
        /// </summary>
        public bool ShowDiagnostics { get { return App.ShowDiagnostics; } }
        public Feed.Live.Observer Properties { get { return _properties; } set { _properties = value; NotifyOfPropertyChange(() => Properties); } }

        #endregion

        #region COMMANDS

        /// <summary>
        /// Goes through the VideoStretch setter, so each toggle is also saved. Any stretch other
        /// than Uniform, such as Fill, switches to Uniform.
        /// </summary>
        public void ToggleStretch()
        {
            if (VideoStretch == Stretch.Uniform)
            {
                VideoStretch = Stretch.UniformToFill;
            }
            else
            {
                VideoStretch = Stretch.Uniform;
            }
        }

        #endregion

        #region METHODS

        #region IMPLEMENTATION

        /// <summary>
        /// Does nothing without a source URI. On the first call, or after an unload, it builds the
        /// components and the master URI: source S with files id 7 (start 20) and id 3 (start 10)
        /// gives "S?files=3,7&amp;start=0", plus "&amp;ssxpath=" and the escaped path when one is
        /// set. The start parameter is always 0; the real position goes to BeginStreaming, cast to
        /// ulong, so seekTime must not be negative. A later call keeps the existing source and only
        /// streams from the new time.
        /// </summary>
        public void Start(long seekTime = 0)
        {
            if (_source == null)
            {
                return;
            }

            if (_streamSource == null)
            {
                InitiateMediaComponents();
                StringBuilder path = new StringBuilder();
                path.Append(_source.ToString());
                path.AppendFormat("?files={0}", FilesToString(_files));
                path.AppendFormat("&start={0}", 0.ToString());

                if (!string.IsNullOrEmpty(_ssxPath))
                {
                    path.AppendFormat("&ssxpath={0}", Uri.EscapeDataString(_ssxPath));
                }

                // The master URI must be set before BeginStreaming below reads from the storage
                // reader.
                _streamSource.StorageReader.SetMasterUri(new Uri(path.ToString()));

                _properties.Get<String>("Source").Value = _source.ToString();
                _properties.Get<String>("Files").Value = FilesToString(_files);
                _properties.Get<String>("State").Value = "Connecting";
            }
            _properties.Get<String>("Start").Value = seekTime.ToString();
            // Completion arrives in _BeginOpen_Complete, which may run off the UI thread.
            _streamSource.BeginStreaming((ulong)seekTime, _BeginOpen_Complete, null);
        }

        /// <summary>
        /// Runs on the UI thread, dispatched from _eOnDiscontinuity. The time is read as TimeSpan
        /// ticks, so 10,000,000 moves the position to one second. Nothing happens if the media
        /// element has already been dropped.
        /// </summary>
        void _uiOnDiscontinuity(long time)
        {
            TimeSpan ts = new TimeSpan(time);
            if (_media != null)
            {
                _media.Position = ts;
            }
        }

        #region OBJECT METHODS

        /// <summary>
        /// The timer calls this once a second, and only after ShowDiagnostics has started it. Each
        /// entry flagged as an observer reports its Value as updated; other entries are skipped.
        /// </summary>
        protected void UpdatePropertyValues(object sender, EventArgs e)
        {
            if (_properties == null)
                return;
 
            foreach(Feed.Live.NameBase p in _properties)
            {
                if (p.Observer)
                    p.Updated("Value");
            }
        }

        #endregion

        #region EVENTS

        protected void _mediaElement_LogReady(object sender, LogReadyRoutedEventArgs e)
        {
            _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "_mediaElement_LogReady");
        }

        /// <summary>
        /// Setting SourceIsReady releases any code waiting on that ManualResetEvent. The method
        /// then ends the loading state and releases the aspect lock set for non-debrief players.
        /// </summary>
        protected void _mediaElement_MediaOpened(object sender, RoutedEventArgs e)
        {
            _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "_mediaElement_MediaOpened");
            if (ShowDiagnostics)
            {
                _MediaElementObserver();
            }
            Source.SourceIsReady.Set();
            IsLoading = false;
            KeepViewAspect = false;
        }

        protected void _mediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "_mediaElement_MediaEnded");
        }

        protected void _mediaElement_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "_mediaElement_MediaFailed");
        }

        #endregion

        /// <summary>
        /// Adds four live entries per queue, named "Queue.&lt;type&gt;.Count", Enqueued, Dequeued
        /// and Status. The lambdas read the queue each time they are evaluated, so the values stay
        /// current.
        /// </summary>
        protected void _QueueObserver(MediaSampleQueue msq)
        {
            _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "_QueueObserver");
            _properties.Add(new Feed.Live.NameValueObserver<string>("Queue." + msq.Type + ".Count", () => msq.Count.ToString()));
            _properties.Add(new Feed.Live.NameValueObserver<string>("Queue." + msq.Type + ".Enqueued", () => msq.Enqueued.ToString()));
            _properties.Add(new Feed.Live.NameValueObserver<string>("Queue." + msq.Type + ".Dequeued", () => msq.Dequeued.ToString()));
            _properties.Add(new Feed.Live.NameValueObserver<string>("Queue." + msq.Type + ".Status", () => msq.Status));
        }

        /// <summary>
        /// Runs on each MediaOpened while diagnostics are on. Each lambda reads _media when it is
        /// evaluated, so after an unload the media entries return empty strings.
        /// </summary>
        protected void _MediaElementObserver()
        {
            _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "_MediaElementObserver");
            _properties.Add(new Feed.Live.NameValueObserver<string>("MediaElement.Position", () =>
            {
                if (_media != null)
                {
                    TimeSpan p;
                    p = _media.Position;
                    return _media.Position.ToString();
                }
                else
                {
                    return String.Empty;
                }
            }));
            _properties.Add(new Feed.Live.NameValueObserver<string>("MediaElement.RenderedFramesPerSecond", () =>
            {
                if (_media != null)
                {
                    TimeSpan p;
                    p = _media.Position;
                        return _media.RenderedFramesPerSecond.ToString();
                }
                else
                {
                    return String.Empty;
                }
            }));
            _properties.Add(new Feed.Live.NameValueObserver<string>("MediaElement.AverageRenderedFramesPerSecond", () =>
            {
                if (_media != null)
                {
                    TimeSpan p;
                    p = _media.Position;
                    // Each read averages the previous value with the current rate and rounds to
                    // two decimals. Starting from 0, readings of 30 and then 30 give 15 and then
                    // 22.5, so the result depends on how often it is read.
                    _averageRenderedFramesPerSecond = Math.Round((_averageRenderedFramesPerSecond + _media.RenderedFramesPerSecond) / 2, 2);
                    return _averageRenderedFramesPerSecond.ToString();
                }

                return String.Empty;
            }));
            _properties.Add(new Feed.Live.NameValueObserver<string>("MediaElement.BufferingProgress", () =>
            {
                    if (_media != null)
                    {
                        TimeSpan p;
                        p = _media.Position;
                        return _media.BufferingProgress.ToString();
                    }

                    return string.Empty;
            }));
            _properties.Add(new Feed.Live.NameValueObserver<string>("MediaElement.NaturalWidthAndHeight", () =>
            {
                    if (_media != null)
                    {
                        int width = _media.NaturalVideoWidth;
                        // Gives text such as "640px x 480px".
                        return width.ToString() + "px x " + _media.NaturalVideoHeight.ToString() + "px";
                    }

                    return string.Empty;
            }));
            _properties.Add(new Feed.Live.NameValueObserver<string>("Player.Type", () =>
            {
                // Both player entries ask the sync manager to describe this player.
                return _syncManager.PlayerType(this);
            }));
            _properties.Add(new Feed.Live.NameValueObserver<string>("Player.Sync", () =>
            {
                return _syncManager.SyncStatus(this);
            }));
        }

        /// <summary>
        /// Raises OnPlayerLoaded and then finishes the open. setSourceGuard lets only the first
        /// successful completion since the last unload schedule _uiSetSource, so Start calls made
        /// to seek do not attach the source again. On AsyncException the source is dropped, making
        /// IsConnected false, and the event is raised a second time.
        /// </summary>
        protected void _BeginOpen_Complete(IAsyncResult result)
        {
            try
            {
                _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "_BeginOpen_Complete");

                if (OnPlayerLoaded != null)
                {
                    OnPlayerLoaded(this, null);
                }

                _streamSource.EndOpen(result);

                if (setSourceGuard) return;
                setSourceGuard = true;
                // Queues the AsyncCallback on the UI dispatcher with the result as its one
                // argument, because the media element must be used on that thread.
                Deployment.Current.Dispatcher.BeginInvoke(new AsyncCallback(_uiSetSource), new object[] { result });
            }
            catch(Dramevan.Utilities.AsyncException)
            {
                _streamSource = null;
                if (OnPlayerLoaded != null)
                {
                    OnPlayerLoaded(this, null);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. It adds observers for each non-null queue, attaches the stream
        /// source to the media element and announces the change to Media. Any exception is reported
        /// through State and SourceErrorMessage in a further dispatcher call, using the original
        /// exception that AsyncException.GetOriginal returns.
        /// </summary>
        void _uiSetSource(IAsyncResult result)
        {
            SourceErrorMessage = String.Empty;
            _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "_uiSetSource");
            try
            {
                SourceErrorMessage = String.Empty;
                if (_streamSource.Queues != null)
                {
                    foreach (MediaSampleQueue queue in _streamSource.Queues)
                    {
                        if (queue != null)
                        {
                            _QueueObserver(queue);
                        }
                    }
                }
                _media.SetSource(_streamSource);

                NotifyOfPropertyChange(()=>Media);
                _properties.Get<String>("State").Value = "Connected";
                if (ShowDiagnostics)
                {
                    _timer.Start();
                }
            }
            catch (Exception ex)
            {
                Deployment.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Exception original = Dramevan.Utilities.AsyncException.GetOriginal(ex);
                    _properties.Get<String>("State").Value = "Failed: " + original.Message;
                    SourceErrorMessage = original.Message;
                }));
            }
        }
        #endregion

        #region HELPERS

        /// <summary>
        /// Joins the file ids by ascending Start, separated by commas: id 9 with Start 20 and id 4
        /// with Start 10 give "4,9". The trailing comma is removed when the text is longer than one
        /// character, so a single id 5 gives "5", and no files give "".
        /// </summary>
        private String FilesToString(IEnumerable<File> files)
        {
            StringBuilder fileListString = new StringBuilder();
            foreach (File f in files.OrderBy(x => x.Start).ToList())
            {
                fileListString.Append(f.Id);
                fileListString.Append(",");
            }

            if (fileListString.Length > 1)
            {
                fileListString.Remove(fileListString.Length - 1, 1);
            }

            _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "FilesToString", fileListString.ToString());
            return fileListString.ToString();
        }

        /// <summary>
        /// Raised by the stream source, possibly off the UI thread. It traces the time using the
        /// invariant culture and then hands it to _uiOnDiscontinuity on the dispatcher.
        /// </summary>
        void _eOnDiscontinuity(MediaStreamType type, long time)
        {
            _tracer.Debug(SourceId, DiagnosticsTracer.TraceFilterLevel.fMethod, "_eOnDiscontinuity", "_eOnDiscontinuity: " + (new TimeSpan(time)).ToString("G", CultureInfo.InvariantCulture));
            Deployment.Current.Dispatcher.BeginInvoke(new Action<long>(_uiOnDiscontinuity), new object[] { time });
        }

        #endregion

        #endregion

        #region UI VARIABLES

        public BitmapImage LiveImage
        {
            get
            {
                return null;
            }
        }
       
        #endregion

        #region OBJECT VARIABLES

        private DispatcherTimer _timer;
        private FrameworkElement _view;
        private DramevanPlayer.MediaElement _media;
        private HttpMediaStreamSource _streamSource;
        private double _averageRenderedFramesPerSecond;
        private IEnumerable<File> _files;
        private string _ssxPath;
        private IVideoSyncManager _syncManager;
        private IDiagnosticsTracer _tracer;
        private Feed.Live.Observer _properties;
        private Uri _source;
        private bool _startOnLoad;
        private bool _isLoading;
        private string _sourceErrorMessage;
        /// <summary>
        /// Resume point set in view_Unloaded; it stays 0 until the first unload.
        /// </summary>
        private long _nextStartTime;
        /// <summary>
        /// Playing state captured at unload and copied into AutoPlay on the next rebuild.
        /// </summary>
        private bool _autoPlay;
        private IDramevanService _service;
        private string _deviceName;
        public event EventHandler OnPlayerDecoupling;
        private PlayerType _type;
        private Stretch _videoStretch;
        private bool _videoStretchOverridden;
        private bool _stretchIsAdjustable;
        private bool _keepViewAspect;
        private string _audioSourceErrorMessage;
        /// <summary>
        /// Set by the first successful open and cleared by view_Unloaded; it stops a second
        /// _uiSetSource for the same stream source.
        /// </summary>
        private bool setSourceGuard;

        #endregion

        /// <summary>
        /// Copies the event to a local first, so a handler removed between the check and the call
        /// cannot leave a null to invoke.
        /// </summary>
        public void DecoupleFromUI()
        {
            EventHandler handler = OnPlayerDecoupling;
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// False before the first Start, after an unload and after a failed open, because each of
        /// these leaves _streamSource null.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return _streamSource != null;
            }
        }
    }
}
