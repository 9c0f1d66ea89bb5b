/*
 * A view model that plays one live media source: audio, video or a patient-monitor feed. Start
 * builds a fresh HttpMediaStreamSource and MediaElement, registers the player with the live-sync
 * object, and opens the source asynchronously. When the open completes, MJPEG sources are drawn
 * frame by frame on each render pass; any other source is handed to the MediaElement on the UI
 * dispatcher. Stream errors, view unloads and restarts all go through the same teardown, which
 * detaches handlers, stops the timer and drops the media objects. A one-second diagnostics timer
 * refreshes the observable Properties list, and camera status messages decide which error text a
 * patient monitor shows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DramevanPlayer.Feed.Live;
using DramevanPlayer.Feed.Sync;
using DramevanPlayer.Helpers;
using DramevanPlayer.Messages;
using DramevanPlayer.Model;
using DramevanPlayer.Services;
using Caliburn.Micro;
using DramevanPlayer.ViewModels.Interfaces;
using System.Windows.Threading;

namespace DramevanPlayer.ViewModels
{
  [Export(typeof(PlayerViewModel))]
  public class PlayerViewModel : Screen, IPlayerViewModel, IHandle<CameraStatusMessage>
  {
    /// <summary>
    /// Raised when the asynchronous open completes. For MJPEG sources it is raised again once the
    /// render hook has been attached on the UI dispatcher.
    /// </summary>
    public event EventHandler OnPlayerLoaded;
    public event EventHandler OnPlayerDecoupling;

    #region Data members

    private readonly IEventAggregator _events;
    private DispatcherTimer _timer;
    /// <summary>
    /// Recreated on every Start. The previous instance is closed by the teardown before a new one
    /// replaces it.
    /// </summary>
    private HttpMediaStreamSource _streamSource;
    private ILive _liveSync;
    private MediaElement _media;
    private Utilities.DebugLog debugLog = new Utilities.DebugLog("PlayerViewModel");
    /// <summary>
    /// Running average that the diagnostics observer updates each time it reads the current frame
    /// rate. It is never reset when the stream restarts.
    /// </summary>
    private double _averageRenderedFramesPerSecond = 0;

    IDramevanService _service;
    private string _deviceName;

    private DeviceType _deviceType;

    private Uri _source;
    private PlayerType _type;
    private bool _keepViewAspect;
    private bool _startOnLoad;
    private Stretch _videoStretch;
    /// <summary>
    /// Set once the stored preference comes back as "Uniform". SetDefaultVideoStretch then stops
    /// overwriting the user's choice.
    /// </summary>
    private bool _videoStretchOverridden;
    private bool _stretchIsAdjustable;
    private String _sourceErrorMessage;
    private String _audioSourceErrorMessage;
    /// <summary>
    /// Checked at the end of teardown. When true, the flag is cleared and the player starts again
    /// at once.
    /// </summary>
    private bool _restartStreamOnUnload;
    /// <summary>
    /// Only read by _eOnErrorMessage. It starts as Paused until a CameraStatusMessage arrives.
    /// </summary>
    private CameraStates _cameraState = CameraStates.Paused;

    #endregion


    #region Constructors

    /// <summary>
    /// Composition constructor. It leaves _service and _deviceName unset, so the device type keeps
    /// its default value and no stored stretch preference is loaded.
    /// </summary>
    [ImportingConstructor]
    public PlayerViewModel(Uri source, IEventAggregator events, ILive liveSync, PlayerType type)
    {
      _source = source;
      _events = events;
      _restartStreamOnUnload = false;
      _startOnLoad = true;
      _liveSync = liveSync;
      _type = type;
      _audioSourceErrorMessage = String.Empty;
      _sourceErrorMessage = String.Empty;

      // Registers for CameraStatusMessage delivery through Handle.
      _events.Subscribe(this);
    }

    public PlayerViewModel(Uri source, IEventAggregator events, ILive liveSync, PlayerType type, IDramevanService service, string deviceName)
    {
      _source = source;
      _events = events;
      _restartStreamOnUnload = false;
      _startOnLoad = true;
      _liveSync = liveSync;
      _type = type;
      _service = service;
      _deviceName = deviceName;

      // Must run before anything reads DeviceType. deviceName must be non-null for Audio and Video
      // players, because SetDeviceType lowercases it.
      SetDeviceType(type, deviceName);

      _audioSourceErrorMessage = String.Empty;
      _sourceErrorMessage = String.Empty;

      _events.Subscribe(this);

      if (type == PlayerType.PatientMonitor)
      {
        StretchIsAdjustable = false;
        // Goes through the property setter, so this also stores "Uniform" as the device's
        // preference through the service.
        VideoStretch = Stretch.Uniform;
      }
      else
      {
        // The service answers asynchronously. The stretch is applied on the UI dispatcher because
        // it raises property change notifications and may touch the MediaElement. Any answer other
        // than "Uniform" leaves the default in place.
        _service.GetSelectedVideoStretch((result) => {
          if (result.Result == "Uniform")
          {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
              _videoStretchOverridden = true;
              SetVideoStretch(Stretch.Uniform);
            });
          }
        }, _deviceName);
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Builds every per-session object that Start needs: the stream source, a new MediaElement, its
    /// event handlers, the Properties list and the diagnostics timer. It must run before Properties
    /// is read in Start.
    /// </summary>
    private void InitiateMediaComponents()
    {
      debugLog.WriteLine("InitiateMediaComponents");
      CreateStreamSource();

      switch (Type)
      {
        case PlayerType.Audio:
          KeepViewAspect = false;
          break;
        default:
          KeepViewAspect = true;
          break;
      }

      _media = new MediaElement();
      _media.Visibility = Visibility.Visible;
      _media.AutoPlay = false;
      // The buffering time is App.BufferingTime seconds, clamped to the range 1..5. Out-of-range
      // values fall back to 1 second. For example, 3 gives 3 s, while 0 or 7 gives 1 s.
      _media.BufferingTime = new TimeSpan(0, 0, App.BufferingTime < 1 || App.BufferingTime > 5 ? 1 : App.BufferingTime);
      _media.CacheMode = new BitmapCache { RenderAtScale = 5.0d };

      _media.Volume = 0.5d;
      // Video players always start at half volume. Only audio players restore the stored volume
      // and mute state below.
      _media.RequestLog();

      // Restore the stored volume for audio only
      if (_type == PlayerType.Audio)
      {
        _media.Volume = LocalStorageModel.GetVolume(0.5d);
        _media.IsMuted = LocalStorageModel.GetIsMuted();
      }

      if (_type == PlayerType.PatientMonitor)
      {
        StretchIsAdjustable = false;
        // Uses SetVideoStretch rather than the property setter, so nothing is written back to the
        // service here.
        SetVideoStretch(Stretch.Uniform);
      }
      else
      {
        _media.Stretch = VideoStretch;
      }

      _media.LogReady += _mediaElement_LogReady;
      _media.MediaOpened += _mediaElement_MediaOpened;
      _media.MediaEnded += _mediaElement_MediaEnded;
      _media.MediaFailed += _mediaElement_MediaFailed;
      _media.CurrentStateChanged += _media_CurrentStateChanged;

      Properties = new Observer();
      // The first diagnostics entry. MediaOpened and _uiSetSource add more entries once the stream
      // is live.
      Properties.Add(new NameValueObserver<String>("DebugLog", () => { return (debugLog == null) ? String.Empty : debugLog.ToString(); }));

      _timer = new DispatcherTimer();
      _timer.Interval = new TimeSpan(0, 0, 1);
      _timer.Tick += UpdatePropertyValues;
      // The timer is always created so teardown can stop it. It only ticks when diagnostics are
      // enabled.
      if (ShowDiagnostics)
        _timer.Start();

      // Determine audio/video nature of the source
      HttpMediaStreamSource.HasAudio = (_type == PlayerType.Audio);
      // Registration is keyed by the source URI. Every teardown path calls RemovePlayer to balance
      // this.
      _liveSync.AddPlayer(this, _source.ToString());
    }

    /// <summary>
    /// Wires the stream source's discontinuity, error and reset callbacks to this view model, and
    /// shares its debug log. Bindings are then told that StreamSource changed.
    /// </summary>
    private void CreateStreamSource()
    {
      _streamSource = new HttpMediaStreamSource();
      _streamSource.debugLog = debugLog;
      _streamSource.eOnDiscontinuity += _eOnDiscontinuity;
      _streamSource.eOnErrorMessage += _eOnErrorMessage;
      _streamSource.eOnResetMessage += _eOnResetMessage;
      NotifyOfPropertyChange(() => StreamSource);
    }

    void _media_CurrentStateChanged(object sender, RoutedEventArgs e)
    {
      NotifyOfPropertyChange(() => MediaState);
    }

    void view_Unloaded(object sender, RoutedEventArgs e)
    {
      CloseStream();
    }

    /// <summary>
    /// The view must be a UserControl, because the cast throws otherwise. Unloading that view tears
    /// the stream down through CloseStream.
    /// </summary>
    public void CustomOnViewLoaded(Object view)
    {
      if (view != null)
      {
        ((UserControl)view).Unloaded += view_Unloaded;
      }

      if (_startOnLoad)
      {
        Start();
      }
    }

    protected override void OnViewLoaded(Object view)
    {
      CustomOnViewLoaded(view);
      base.OnViewLoaded(view);
    }

    /// <summary>
    /// Teardown order matters. The source is closed and unregistered first. Handlers are detached
    /// while _media and _timer are still set, and only then are those fields cleared. If
    /// RestartStreamOnUnload was set, Start runs again straight afterwards.
    /// </summary>
    private void CloseStream()
    {
      debugLog.WriteLine("CloseStream");
      if (_streamSource != null)
      {
        _streamSource.Close();
      }
      _liveSync.RemovePlayer(this);
      CleanUpEvents();

      if (_timer != null)
      {
        _timer.Stop();
        _timer = null;
      }
      if (_media != null)
      {
        _media.Stop();
        _media = null;
      }

      if (_restartStreamOnUnload)
      {
        _restartStreamOnUnload = false;
        Start();
      }
    }

    /// <summary>
    /// Runs the same teardown as CloseStream. Because the restart flag is set up front, it always
    /// ends by calling Start again with fresh media components.
    /// </summary>
    private void RestartStream()
    {
      _restartStreamOnUnload = true;
      debugLog.WriteLine("CloseStream");
      if (_streamSource != null)
      {
        _streamSource.Close();
      }
      _liveSync.RemovePlayer(this);
      CleanUpEvents();

      if (_timer != null)
      {
        _timer.Stop();
        _timer = null;
      }
      if (_media != null)
      {
        _media.Stop();
        _media = null;
      }

      if (_restartStreamOnUnload)
      {
        _restartStreamOnUnload = false;
        Start();
      }
    }

    private void CleanUpEvents()
    {
      debugLog.WriteLine("CleanUpEvents");
      // Runs even when _media and _streamSource are null. This means teardown always resets the
      // live-sync state.
      _liveSync.Reset();
      if (_media != null)
      {
        _media.LogReady -= _mediaElement_LogReady;
        _media.MediaOpened -= _mediaElement_MediaOpened;
        _media.MediaEnded -= _mediaElement_MediaEnded;
        _media.MediaFailed -= _mediaElement_MediaFailed;
        _media.CurrentStateChanged -= _media_CurrentStateChanged;
      }
      if (_streamSource != null)
      {
        _streamSource.eOnDiscontinuity -= _eOnDiscontinuity;
        _streamSource.eOnErrorMessage -= _eOnErrorMessage;
      }
      if (_timer != null)
      {
        _timer.Tick -= UpdatePropertyValues;
      }

      // Removing this handler is harmless if it was never attached, which is the case for
      // non-MJPEG sources.
      CompositionTarget.Rendering -= CompositionTarget_Rendering;
    }

    public MediaElement Media
    {
      get { return _media; }
    }

    /// <summary>
    /// MJPEG sources always report Playing, because their frames are drawn by the rendering hook
    /// rather than by the MediaElement. Otherwise the MediaElement's state is reported, or Closed
    /// once it has been released.
    /// </summary>
    public MediaElementState MediaState
    {
      get
      {
        return // Player state
            ((_streamSource != null) 
                && (_streamSource.MediaSourceSubType == dramevanWorkerManager.Media.MediaTypes.guidMediaSubType_VideoMJPEG)) ? MediaElementState.Playing :
            (_media != null) ? _media.CurrentState : MediaElementState.Closed;
      }
    }

    public PlayerType Type
    {
      get { return _type; }
    }

    public bool KeepViewAspect
    {
      get { return _keepViewAspect; }
      set
      {
        _keepViewAspect = value;
        NotifyOfPropertyChange(() => KeepViewAspect);
      }
    }

    public bool StartOnLoad
    {
      get { return _startOnLoad; }
      set { _startOnLoad = value; }
    }

    /// <summary>
    /// Assigning this property also persists the choice through the service, stored as "Uniform"
    /// for Uniform and "UniformToFill" for anything else. Use SetVideoStretch to change the display
    /// without storing it.
    /// </summary>
    public Stretch VideoStretch
    {
      get
      {
        return _videoStretch;
      }
      set
      {
        SetVideoStretch(value);
        _service.PutSelectedVideoStretch(null, _deviceName, VideoStretch == Stretch.Uniform ? "Uniform" : "UniformToFill");
      }
    }

    /// <summary>
    /// Updates the live MediaElement if there is one and keeps the value so the next
    /// InitiateMediaComponents applies it.
    /// </summary>
    public void SetVideoStretch(Stretch stretch)
    {
      if (_media != null) _media.Stretch = stretch;

      _videoStretch = stretch;
      NotifyOfPropertyChange(() => VideoStretch);
    }

    public void SetDefaultVideoStretch(Stretch stretch)
    {
      if (!_videoStretchOverridden)
        SetVideoStretch(stretch);
    }

    public bool StretchIsAdjustable
    {
      get
      {
        return _stretchIsAdjustable;
      }
      set
      {
        _stretchIsAdjustable = value;
        NotifyOfPropertyChange(() => StretchIsAdjustable);
      }
    }

    public string SourceErrorMessage
    {
      get { return _sourceErrorMessage; }
      set
      {
        _sourceErrorMessage = value;
        NotifyOfPropertyChange(() => SourceErrorMessage);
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

    public bool RestartStreamOnUnload
    {
      get { return _restartStreamOnUnload; }
      set { _restartStreamOnUnload = value; }
    }

    public bool ShowDiagnostics
    {
      get { return App.ShowDiagnostics; }
    }

    private Observer _properties = null;
    public Observer Properties
    {
      get { return _properties; }
      set
      {
        _properties = value;
        NotifyOfPropertyChange(() => Properties);
      }
    }

    /// <summary>
    /// Flips between Uniform and UniformToFill through the persisting setter. Any other stretch
    /// value becomes Uniform.
    /// </summary>
    public void ToggleStretch()
    {
      if (VideoStretch == Stretch.Uniform)
        VideoStretch = Stretch.UniformToFill;
      else
        VideoStretch = Stretch.Uniform;
    }

    #endregion


    #region Event handlers

    /// <summary>
    /// The time is in ticks. The seek is marshalled to the UI dispatcher because the MediaElement
    /// may only be touched there.
    /// </summary>
    void _eOnDiscontinuity(MediaStreamType type, long time)
    {
      debugLog.WriteLine("_eOnDiscontinuity: " + new TimeSpan(time).ToString("G", CultureInfo.InvariantCulture));
      Deployment.Current.Dispatcher.BeginInvoke(new Action<long>(_uiOnDiscontinuity), time);
    }

    /// <summary>
    /// Picks the text to show from the player type. Audio errors go to their own message. A patient
    /// monitor whose camera is not recording shows a fixed resource string instead of the raw
    /// message. In every case the stream is then closed.
    /// </summary>
    public void _eOnErrorMessage(String message)
    {
      if (Type == PlayerType.Audio)
      {
        AudioSourceErrorMessage = "Audio: " + message;
      }
      else if (Type == PlayerType.PatientMonitor && _cameraState != CameraStates.Recording)
      {
        SourceErrorMessage = Dramevan.Shared.AppResources.PlayerView_AvailableRecordingStarted;
      }
      else
      {
        SourceErrorMessage = message;
      }
      _properties.Get<String>("State").Value = message;
      CloseStream();

      debugLog.WriteLine("_eOnErrorMessage: " + message);
    }

    public void _eOnResetMessage()
    {
      // Only the message is set; the stream is left running.
      SourceErrorMessage = Dramevan.Shared.AppResources.VideoStreamsConsumingTooMuchMemory_ErrorMessage;
    }

    #endregion

    private void _uiOnDiscontinuity(long time)
    {
      TimeSpan pos = new TimeSpan(time);
      debugLog.WriteLine("_uiOnDiscontinuity: " + pos.ToString("G", CultureInfo.InvariantCulture));

      // Negative positions are ignored, as are discontinuities that arrive after teardown has
      // released the MediaElement.
      if (_media != null && time >= (long)0)
      {
        _media.Position = pos;
      }
    }

    protected void UpdatePropertyValues(object sender, EventArgs e)
    {
      // It is possible that the main UI thread has disconnected us (has set Properties to null)
      // and we are about to detach this method from the event.
      if (_properties == null)
        return;

      // Each entry flagged as an observer raises a change for "Value", so bindings re-read its
      // getter once per tick.
      foreach (NameBase name in _properties)
      {
        if (name.Observer)
          name.Updated("Value");
      }
    }

    protected void _mediaElement_LogReady(object sender, LogReadyRoutedEventArgs e)
    {
      debugLog.WriteLine("_mediaElement_LogReady:" + e.ToString());
    }

    protected void _mediaElement_MediaOpened(object sender, RoutedEventArgs e)
    {
      debugLog.WriteLine("_mediaElement_MediaOpened");

      // These observers read _media lazily and return empty text once it has been released.
      if (ShowDiagnostics)
      {
        _properties.Add(new NameValueObserver<String>("MediaElement.Position", () =>
        {
          return (_media != null) ? _media.Position.ToString("G", CultureInfo.InvariantCulture) : String.Empty;
        }));
        _properties.Add(new NameValueObserver<String>("MediaElement.RenderedFramesPerSecond", () =>
        {
          return (_media != null) ? _media.RenderedFramesPerSecond.ToString(CultureInfo.InvariantCulture) : String.Empty;
        }));

        _properties.Add(new NameValueObserver<String>("MediaElement.AverageRenderedFramesPerSecond", () =>
        {
          if (_media != null)
          {
            // Each read averages the previous value with the current rate and rounds to two
            // decimals. Starting from 0 with a steady 30 fps, successive reads give 15, 22.5,
            // 26.25.
            _averageRenderedFramesPerSecond = Math.Round((_averageRenderedFramesPerSecond + _media.RenderedFramesPerSecond) / 2, 2);
            return _averageRenderedFramesPerSecond.ToString(CultureInfo.InvariantCulture);
          }
          else
            return String.Empty;
        }));

        _properties.Add(new NameValueObserver<String>("MediaElement.BufferingProgress", () =>
        {
          return (_media != null) ? _media.BufferingProgress.ToString(CultureInfo.InvariantCulture) : String.Empty;
        }));
        _properties.Add(new NameValueObserver<String>("MediaElement.BufferingTime", () =>
        {
          return (_media != null) ? _media.BufferingTime.ToString("G", CultureInfo.InvariantCulture) : String.Empty;
        }));
        _properties.Add(new NameValueObserver<String>("MediaElement.CurrentState", () =>
        {
          return (_media != null) ? _media.CurrentState.ToString() : String.Empty;
        }));
        _properties.Add(new NameValueObserver<String>("MediaElement.DroppedFramesPerSecond", () =>
        {
          return (_media != null) ? _media.DroppedFramesPerSecond.ToString(CultureInfo.InvariantCulture) : String.Empty;
        }));
        _properties.Add(new NameValueObserver<String>("MediaElement.NaturalDuration", () =>
        {
          return (_media != null) ? _media.NaturalDuration.TimeSpan.ToString("G", CultureInfo.InvariantCulture) : String.Empty;
        }));
        _properties.Add(new NameValueObserver<String>("MediaElement.BufferingTime", () =>
        {
          return (_media != null) ? _media.BufferingTime.ToString("G", CultureInfo.InvariantCulture) : String.Empty;
        }));

        _properties.Add(new NameValueObserver<String>("MediaElement.Natural_Width_x_Height", () =>
        {
          return (_media == null) ? String.Empty :
              String.Format("{0} x {1}", _media.NaturalVideoWidth, _media.NaturalVideoHeight);
        }));
        _properties.Add(new NameValueObserver<String>("MediaElement.Aspect", () =>
        {
          if (_media != null)
          {
            // Reduces the natural size by its greatest common divisor. For example, 1920 x 1080
            // has a GCD of 120, giving 16:9. A zero result shows N/A instead of dividing by zero.
            int gcd = RatioHelper.GCD(_media.NaturalVideoWidth, _media.NaturalVideoHeight);
            return (gcd == 0) ? "N/A" :
              String.Format("{0}:{1}", _media.NaturalVideoWidth / gcd, _media.NaturalVideoHeight / gcd);
          }
          return String.Empty;
        }));
      }

      KeepViewAspect = false;

      // The stream source is started before MediaElement.Play, because AutoPlay is off and nothing
      // plays until both are told to.
      _streamSource.Play();
      _media.Play();
    }

    protected void _mediaElement_MediaEnded(object sender, RoutedEventArgs e)
    {
      debugLog.WriteLine("_mediaElement_MediaEnded");
    }

    protected void _mediaElement_MediaFailed(object sender, ExceptionRoutedEventArgs e)
    {
      debugLog.WriteLine("_mediaElement_MediaFailed: " + e.ToString());
    }

    /// <summary>
    /// Adds four diagnostics entries per queue, named after the queue's Type. Each getter reads the
    /// queue's counters live on every refresh.
    /// </summary>
    protected void _QueueObserver(MediaStreamQueue msq)
    {
      _properties.Add(new NameValueObserver<String>("Queue." + msq.Type + ".Count", () =>
      {
        return msq.Count.ToString();
      }));
      _properties.Add(new NameValueObserver<String>("Queue." + msq.Type + ".Enqueued", () =>
      {
        return msq.Enqueued.ToString();
      }));
      _properties.Add(new NameValueObserver<String>("Queue." + msq.Type + ".Dequeued", () =>
      {
        return msq.Dequeued.ToString();
      }));
      _properties.Add(new NameValueObserver<String>("Queue." + msq.Type + ".Status", () =>
      {
        return msq.Status;
      }));
    }

    /// <summary>
    /// Completion callback of BeginOpen. MJPEG sources skip MediaElement.SetSource entirely: a
    /// per-frame render hook is attached on the UI dispatcher instead. Other sources finish opening
    /// in _uiSetSource, also on the dispatcher.
    /// </summary>
    protected void _BeginOpen_Complete(IAsyncResult result)
    {
      if (OnPlayerLoaded != null) OnPlayerLoaded(this, null);

      if (StreamSource.MediaSourceSubType == dramevanWorkerManager.Media.MediaTypes.guidMediaSubType_VideoMJPEG)
      {
        Deployment.Current.Dispatcher.BeginInvoke(new Action(() =>
          {
            CompositionTarget.Rendering += CompositionTarget_Rendering;
            if (OnPlayerLoaded != null) OnPlayerLoaded(this, null);
          }));

        NotifyOfPropertyChange(() => MediaState);
      }
      else
        Deployment.Current.Dispatcher.BeginInvoke(new AsyncCallback(_uiSetSource), result);
    }

    private void _uiSetSource(IAsyncResult result)
    {
      debugLog.WriteLine("_uiSetSource");
      SourceErrorMessage = String.Empty;
      try
      {
        // EndOpen is inside the try block, so failures from the open itself are caught. The user
        // then sees a generic connection error, while the State diagnostics entry records the
        // exception detail.
        _streamSource.EndOpen(result);

        foreach (MediaStreamQueue msq in _streamSource.Queues)
          if (msq != null)
            _QueueObserver(msq);

        _media.SetSource(_streamSource);
        NotifyOfPropertyChange(() => Media);

        _properties.Get<String>("State").Value = "Connected";
      }
      catch (Exception e)
      {
        // The exception is copied to a local so the queued lambda captures it.
        var exception = e;
        Deployment.Current.Dispatcher.BeginInvoke(() =>
        {
          var original = Dramevan.Utilities.AsyncException.GetOriginal(exception);
          _properties.Get<String>("State").Value = "Failed: " + original.Message;
          SourceErrorMessage = Dramevan.Shared.AppResources.GenericMediaSourceConnectionErrorMessage;
        });
      }
    }

    /// <summary>
    /// Start the video.
    /// You must call this method after the application
    /// has initialized and called OnViewLoaded() callback.
    /// </summary>
    public void Start()
    {
      debugLog.WriteLine("Start");
      SourceErrorMessage = String.Empty;
      AudioSourceErrorMessage = String.Empty;

      if (_source != null)
      {
        InitiateMediaComponents();

        _properties.Get<String>("Source").Value = _source.ToString();
        _properties.Get<String>("State").Value = "Connecting";

        _streamSource.BeginOpen(_source, _BeginOpen_Complete, null);
      }
    }

    public void DecoupleFromUI()
    {
      // Notifies listeners so they can release references to this player's visuals. The stream
      // itself is left running.
      if (OnPlayerDecoupling != null) OnPlayerDecoupling.Invoke(this, new EventArgs());
    }

    private void CompositionTarget_Rendering(object sender, EventArgs args)
    {
      // Called once per UI frame while an MJPEG source is open, so that each decoded frame is
      // pushed for display.
      StreamSource.Render();
    }

    public HttpMediaStreamSource StreamSource { get { return _streamSource; } }

    /// <summary>
    /// Throws if read before Start has created the stream source.
    /// </summary>
    public BitmapImage LiveImage { get { return StreamSource.LiveImage; } }

    /// <summary>
    /// Handles the message synchronously and returns an already-completed task.
    /// </summary>
    public System.Threading.Tasks.Task HandleAsync(CameraStatusMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
    public void Handle(CameraStatusMessage message)
    {
      _cameraState = message.Status;
    }

    public bool IsConnected { get { return true; } }

    public DeviceType DeviceType
    {
      get
      {
        return _deviceType;
      }
    }

    /// <summary>
    /// The device type is found by a case-insensitive substring search of the device name. For
    /// Video players the patient-monitor check runs first, so a name containing both substrings
    /// counts as a patient monitor. Any other player type leaves the default device type.
    /// </summary>
    private void SetDeviceType(PlayerType type, string deviceName)
    {
      switch (type)
      {
        case PlayerType.Audio:
          if (deviceName.ToLower().Contains("axis"))
            _deviceType = DeviceType.IpMicrophone;
          else
            _deviceType = DeviceType.UsbMicrophone;
          break;
        case PlayerType.Video:

          if (deviceName.ToLower().Contains("patient monitor"))
            _deviceType = DeviceType.ZalrevelPatientMonitor;
          else if (deviceName.ToLower().Contains("axis"))
            _deviceType = DeviceType.IpCamera;
          else
            _deviceType = DeviceType.UsbCamera;

          break;
        case PlayerType.PatientMonitor:
          _deviceType = DeviceType.ZalrevelPatientMonitor;
          break;
        default:
          break;
      }
    }
  }
}
