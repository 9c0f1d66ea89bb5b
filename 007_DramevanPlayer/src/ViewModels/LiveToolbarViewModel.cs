/*
 * Runs the live-view toolbar. It starts, pauses and closes recording sessions through
 * IDramevanService and mirrors the recording state pushed by ILiveServiceAgent. It also keeps
 * volume and mute in local storage and handles full screen and camera layouts. The constructor
 * wires the timer, page scripting and the full-screen event; ActivateModel must then be called to
 * subscribe to the live-service streams. The _sessionId, _recordingOwner and IsRecording state is
 * shared by these streams, the toggle commands and the asynchronous service callbacks. Starting
 * creates a session first when none exists; closing a session sends the browser to that session's
 * details page.
 */
namespace DramevanPlayer.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using DramevanPlayer.Helpers;
    using DramevanPlayer.Messages;
    using DramevanPlayer.Model;
    using DramevanPlayer.Services;
    using DramevanPlayer.Utilities;
    using Dramevan.Shared;
    using Caliburn.Micro;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Threading;
    using System.Reactive.Linq;

    [Export(typeof(LiveToolbarViewModel))]
    public class LiveToolbarViewModel : Screen
    {
        #region Private Members
        private IEventAggregator _events;
        private IDramevanService _service;
        private ILiveServiceAgent _liveService;

        /// <summary>
        /// True once this toolbar has started a recording or taken one over. While it is false,
        /// IsRemoteRecording reads true and stopping asks for confirmation first.
        /// </summary>
        private bool _recordingOwner = false;

        /// <summary>
        /// Ticks once per second while recording, adding one second to RecordingTimeElapsed between
        /// the rounded values pushed by RecordingElapsed.
        /// </summary>
        private DispatcherTimer _recordingElapsedTimer = new DispatcherTimer();

        /// <summary>
        /// Guid.Empty means there is no session. The value comes from the CurrentSimulationId
        /// stream or from SessionCreate, and RedirectToDetails clears it.
        /// </summary>
        private Guid _sessionId;
        private List<Layout> _layouts;
        private Layout _selectedLayout;

        private bool _isRecording;
        private bool _canStartRecording;
        private bool _isRecordingStarted;
        /// <summary>
        /// _volumeMem holds the last chosen volume so unmuting can restore it; _volume is the value
        /// the view shows, which is 0 while muted.
        /// </summary>
        private double _volumeMem;
        private double _volume;
        private bool _isMuted;
        private TimeSpan _recordingTimeElapsed = new TimeSpan();
        private bool _isFullScreen;
        private bool _isRecordingControlsAvailable = true;
        #endregion Private Members

        #region Initialization

        [ImportingConstructor]
        public LiveToolbarViewModel(IEventAggregator events, IDramevanService service, ILiveServiceAgent liveservice)
        {
            _service = service;
            _events = events;
            _liveService = liveservice;
            _recordingOwner = false;

            _recordingElapsedTimer.Interval = TimeSpan.FromMilliseconds(1000);
            _recordingElapsedTimer.Tick += new EventHandler(_recordingElapsedTimer_Tick);

            // Exposes the [ScriptableMember] members to the hosting page's JavaScript under the
            // name LiveViewerToolbar.
            HtmlPage.RegisterScriptableObject("LiveViewerToolbar", this);

            IsRecordingControlsAvailable = true;

            Application.Current.Host.Content.FullScreenChanged += new EventHandler(Content_FullScreenChanged);

            // The fields are set directly rather than through the setters, so restoring does not
            // write back to storage or publish volume messages. For example, a stored 0.8 with
            // muted true gives Volume 0.0 and keeps 0.8 for unmuting.
            _volumeMem = LocalStorageModel.GetVolume(0.5);
            _isMuted = LocalStorageModel.GetIsMuted();
            _volume = _isMuted ? 0.0 : _volumeMem;
            NotifyOfPropertyChange(() => Volume);
            NotifyOfPropertyChange(() => IsMuted);
        }

        public void ActivateModel()
        {
            // Each new simulation id replaces _sessionId, which later decides whether
            // StartRecordingSession creates a session or only sends start.
            _liveService.CurrentSimulationId.Subscribe(t =>
            {
                _sessionId = t;
            });

            // Each pushed flag updates IsRecording, which recomputes CanStartRecording, and starts
            // or stops the elapsed timer. It then publishes a camera status: Recording when true,
            // Ready when false with no session, and Paused when false with a session.
            _liveService.IsRecording.Subscribe(t =>
            {
                IsRecording = t;
                if (IsRecording)
                {
                    IsRecordingStarted = true;
                    _recordingElapsedTimer.Start();
                }
                else
                {
                    IsRecordingStarted = false;
                    _recordingElapsedTimer.Stop();
                }

                if (t)
                    _events.Publish(new CameraStatusMessage { Status = CameraStates.Recording });
                else
                    if (_sessionId == Guid.Empty)
                        _events.Publish(new CameraStatusMessage { Status = CameraStates.Ready });
                    else
                        _events.Publish(new CameraStatusMessage { Status = CameraStates.Paused });

            });

            _liveService.RecordingElapsed.Subscribe(t =>
            {
                RecordingTimeElapsed = RoundSeconds(t);
            });
        }

        /// <summary>
        /// Rounds to whole seconds with Math.Round's default to-even rule, so 12.6 s becomes 13 s
        /// and 12.5 s becomes 12 s.
        /// </summary>
        private static TimeSpan RoundSeconds(TimeSpan t)
        {
            return TimeSpan.FromSeconds(Math.Round(t.TotalSeconds, 0));
        }
        #endregion Initialization

        /// <summary>
        /// Visible only when the application runs without elevated permissions.
        /// </summary>
        public Visibility NotRunningElevated => Application.Current.HasElevatedPermissions ? Visibility.Collapsed : Visibility.Visible;

        #region Public Properties

        public Guid SessionId
        {
            get
            {
                return _sessionId;
            }
        }

        public List<Layout> Layouts
        {
            get
            {
                return _layouts;
            }
            set
            {
                _layouts = value;
                NotifyOfPropertyChange(() => Layouts);
            }
        }

        public Layout SelectedLayout
        {
            get
            {
                return _selectedLayout;
            }
            set
            {
                _selectedLayout = value;
                NotifyOfPropertyChange(() => SelectedLayout);
                // Every assignment publishes the layout change, including when the same layout is
                // set again; ChangeLayout skips null.
                ChangeLayout(SelectedLayout);
            }
        }

        [ScriptableMember]
        public bool IsRecording
        {
            get
            {
                return _isRecording;
            }
            set
            {
                _isRecording = value;
                NotifyOfPropertyChange(() => IsRecording);
                UpdateCanStartRecording();
            }
        }

        [ScriptableMember]
        public bool IsRemoteRecording
        {
            get
            {
                return !_recordingOwner;
            }
        }

        /// <summary>
        /// The backing value is a public auto-property. ActiveCameras does not raise its own change
        /// notification and only recomputes CanStartRecording.
        /// </summary>
        public int _activeCameras { get; set; }
        public int ActiveCameras
        {
            get
            {
                return _activeCameras;
            }
            set
            {
                _activeCameras = value;
                UpdateCanStartRecording();
            }
        }

        private void UpdateCanStartRecording()
        {
            // For example, 2 cameras while not recording gives true, and 0 cameras or an active
            // recording gives false.
            CanStartRecording = ActiveCameras > 0 && !IsRecording;
        }

        public bool CanStartRecording
        {
            get
            {
                return _canStartRecording;
            }
            set
            {
                _canStartRecording = value;
                NotifyOfPropertyChange(() => CanStartRecording);
            }
        }

        [ScriptableMember]
        public bool IsSimViewer
        {
            get
            {
                return App.IsSimViewer;
            }
        }

        public bool IsRecordingStarted
        {
            get
            {
                return _isRecordingStarted;
            }
            set
            {
                _isRecordingStarted = value;
                NotifyOfPropertyChange(() => IsRecordingStarted);
            }
        }

        public double Volume
        {
            get
            {
                return _volume;
            }
            set
            {
                // Setting any volume also unmutes: both values are saved to storage, and the muted
                // message is published before the new volume.
                _volumeMem = _volume = value;

                _isMuted = false;
                LocalStorageModel.SetIsMuted(false);
                LocalStorageModel.SetVolume(_volume);

                _events.Publish(new SetVolumeMutedMessage() { IsMuted = false });
                _events.Publish(new SetVolumeMessage { Volume = _volumeMem });

                NotifyOfPropertyChange(() => Volume);
                NotifyOfPropertyChange(() => IsMuted);
            }
        }

        public bool IsMuted
        {
            get
            {
                return _isMuted;
            }
            set
            {
                // Muting shows 0 but stores _volumeMem, so a volume of 0.6 that is muted and then
                // unmuted comes back as 0.6 from memory and from storage.
                _isMuted = value;

                if (_isMuted)
                    _volume = 0;
                else
                    _volume = _volumeMem;

                LocalStorageModel.SetIsMuted(_isMuted);
                LocalStorageModel.SetVolume(_volumeMem);

                _events.Publish(new SetVolumeMutedMessage() { IsMuted = _isMuted });

                NotifyOfPropertyChange(() => Volume);
                NotifyOfPropertyChange(() => IsMuted);
            }
        }

        public TimeSpan RecordingTimeElapsed
        {
            get
            {
                return _recordingTimeElapsed;
            }
            set
            {
                _recordingTimeElapsed = value;
                NotifyOfPropertyChange(() => RecordingTimeElapsed);
            }
        }

        /// <summary>
        /// Only ToggleFullScreen changes the value; a host full-screen change just re-notifies the
        /// current value.
        /// </summary>
        public bool IsFullScreen
        {
            get
            {
                return _isFullScreen;
            }
        }

        private void Content_FullScreenChanged(object sender, EventArgs e)
        {
            NotifyOfPropertyChange(() => IsFullScreen);
        }

        private void _recordingElapsedTimer_Tick(object sender, EventArgs e)
        {
            RecordingTimeElapsed = _recordingTimeElapsed.Add(TimeSpan.FromMilliseconds(1000));
        }

        public bool IsRecordingControlsAvailable
        {
            get
            {
                return _isRecordingControlsAvailable;
            }
            set
            {
                _isRecordingControlsAvailable = value;
                NotifyOfPropertyChange(() => IsRecordingControlsAvailable);
            }
        }
        #endregion Public Properties

        #region State Handling

        [ScriptableMember]
        public void UpdateIsOperatedRemotelyState(bool isOperatedRemotely)
        {
            // Controls are hidden only in SimViewer mode while the session is operated remotely;
            // every other combination shows them.
            if (IsSimViewer)
            {
                if (isOperatedRemotely)
                {
                    IsRecordingControlsAvailable = false;
                    return;
                }
            }
            IsRecordingControlsAvailable = true;
        }

        public void ToggleRecording()
        {
            // Stopping someone else's recording first needs OK from the user, after which this
            // toolbar takes ownership. Stopping from here pauses the session instead of closing
            // it.
            if (IsRecording)
            {
                if (!_recordingOwner)
                {
                    MessageBoxResult r = Globals.MessageBox(AppResources.PlayerChangeStateOnRecordingWarning, "", MessageBoxButton.OKCancel);
                    if (r == MessageBoxResult.Cancel)
                        return;
                    _recordingOwner = true;
                }
                IsRecording = false;
                StopRecordingSession(true);
            }
            else
            {
                // In SimViewer mode without a license, the warning is shown and recording does not
                // start when the user answers OK.
                if (App.IsSimViewer && !App.IsLicensed)
                {
                    MessageBoxResult r = Globals.MessageBox(AppResources.LicenseMissingOnRecording, AppResources.LicenseMissingOnRecordingTitle, MessageBoxButton.OK);
                    if (r == MessageBoxResult.OK)
                        return;
                }

                // The state is set before the service call; StartRecordingSession sets it back to
                // false if the server rejects the request.
                IsRecording = true;
                IsRecordingStarted = true;
                StartRecordingSession();
            }
        }

        public void StopRecording()
        {
            // Takes ownership of another client's recording the same way ToggleRecording does,
            // then asks a second question before closing the session.
            if (!_recordingOwner)
            {
                MessageBoxResult r = Globals.MessageBox(AppResources.PlayerChangeStateOnRecordingWarning, "", MessageBoxButton.OKCancel);
                if (r == MessageBoxResult.Cancel)
                    return;
                _recordingOwner = true;
            }

            // The dialog is shown through the dispatcher. The action given to it clears
            // IsRecording and closes the session instead of pausing it.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                var dialog = new DialogViewModel(AppResources.StopRecordingMessageTitle, AppResources.StopRecordingMessageText, AppResources.DialogViewYesButtonText, AppResources.DialogViewNoButtonText, () =>
                {
                    IsRecording = false;
                    StopRecordingSession(false);
                });
                Globals.WindowManager.ShowDialog(dialog);
            });
        }

        private void StartRecordingSession()
        {
            // This runs in two steps. Without a session, SessionCreate is called and the returned
            // text is parsed as a Guid; the method then calls itself, which takes the else branch
            // and sends start.
            if (_sessionId == Guid.Empty)
            {
                _recordingOwner = true;
                _service.SessionCreate(result =>
                {
                    if (result.ResponseCode == 200)
                    {
                        // Text that cannot be parsed leaves Guid.Empty, which leads to the
                        // create-error message instead of calling the method again.
                        _sessionId = Guid.Empty;
                        Guid.TryParse(result.Result, out _sessionId);
                        if (_sessionId != Guid.Empty)
                        {
                            StartRecordingSession();
                        }
                        else
                        {
                            // failed to create session
                            Globals.ShowMessage(AppResources.SessionCreateErrorMessage);
                        }
                    }
                    else
                    {
                        // A failing response's Result is tried as a resource key for a localized
                        // message, and the generic create-error text is used when no such key
                        // exists.
                        var resultString = AppResources.ResourceManager.GetString(result.Result);
                        Globals.ShowMessage(resultString ?? AppResources.SessionCreateErrorMessage);
                        IsRecording = false;
                        IsRecordingStarted = false;
                    }
                });
            }
            else
            {
                _service.SessionRecord(_sessionId, "start", result =>
                {
                    if (result.ResponseCode != 200)
                    {
                        var resultString = AppResources.ResourceManager.GetString(result.Result);
                        Globals.ShowMessage(resultString ?? AppResources.SessionStartErrorMessage);
                        IsRecording = false;
                        IsRecordingStarted = false;
                    }
                });
            }
        }

        private void StopRecordingSession(bool pause)
        {
            // Without a session there is nothing to stop.
            if (_sessionId == Guid.Empty)
                return;

            // A pause sends stop and keeps the session for later starts; otherwise the session is
            // closed, and on success the browser moves to its details page.
            if (pause)
            {
                _service.SessionRecord(_sessionId, "stop", result =>
                {
                    if (result.ResponseCode != 200)
                    {
                        Globals.ShowMessage(AppResources.SessionStopErrorMessage);
                    }
                    else
                    {
                        _events.Publish(new CameraStatusMessage { Status = CameraStates.Paused });
                    }
                });
            }
            else
            {
                // The id is captured before the asynchronous close so the redirect uses the closed
                // session even if _sessionId changes meanwhile.
                string sessionIdtemp = _sessionId.ToString();
                _service.SessionClose(_sessionId, true, sessioncloseresult =>
                {
                    if (sessioncloseresult.ResponseCode != 200)
                    {
                        Globals.ShowMessage(AppResources.SessionCloseErrorMessage);
                    }
                    else
                    {
                        _events.Publish(new CameraStatusMessage { Status = CameraStates.Ready });
                        Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            RedirectToDetails(sessionIdtemp);
                        });
                        // The fields are set directly, so no IsRecording notification or
                        // CanStartRecording update comes from this callback.
                        _isRecording = false;
                        _recordingOwner = false;
                    }
                });
            }
        }

        /// <summary>
        /// Navigates to App.SilverlightRootURI + "Simulation/Details/" + guid and clears the
        /// session so the next start creates a new one.
        /// </summary>
        private void RedirectToDetails(string guid)
        {
            HtmlPage.Window.Navigate(new Uri(App.SilverlightRootURI + "Simulation/Details/" + guid));
            _sessionId = Guid.Empty;
        }

        public void ToggleFullScreen()
        {
            ((ScriptObject)HtmlPage.Window).Invoke("toggleHtmlFullscreen", null);
            // Starts from false, so if getHtmlFullscreen throws, the toolbar reports not full
            // screen.
            _isFullScreen = false;
            try
            {
                _isFullScreen = (bool)((ScriptObject)HtmlPage.Window).Invoke("getHtmlFullscreen", null);
            }
            catch
            {
            }
            NotifyOfPropertyChange(() => IsFullScreen);
        }
        #endregion State Handling

        #region Layouts

        public void LoadLayouts(int activecameras)
        {
            // Keeps only layouts made for exactly this number of active cameras. CanStartRecording
            // is re-notified, not recomputed.
            Layouts = ViewerLayouts.GetAvailableLiveLayouts().Where(x => x.CameraAmount == activecameras).ToList();
            NotifyOfPropertyChange(() => CanStartRecording);
        }

        public void AutoSelectLayout(int activecameras)
        {
            // With no active cameras the selection is left untouched. Otherwise Layouts must
            // already be loaded, because the callback filters it.
            if (activecameras == 0)
                return;
            _service.GetSelectedLayout(result =>
            {
                string layoutId = result.Result;
                Layout l = null;
                // A stored layout id that matches and fits the camera count always wins. The
                // comparison ignores case.
                if (!string.IsNullOrEmpty(layoutId))
                    l = Layouts.Where(x => x.CameraAmount == activecameras && x.Id.ToString().ToLowerInvariant() == layoutId.ToLowerInvariant()).FirstOrDefault();
                // The first fitting layout is used only when the current selection is missing or
                // has a different camera count. If the current selection already fits and the
                // stored id is not found, l stays null and the selection is cleared.
                if (SelectedLayout == null || SelectedLayout.CameraAmount != activecameras)
                    if (l == null)
                        l = Layouts.Where(x => x.CameraAmount == activecameras).FirstOrDefault();

                SelectedLayout = l;
            }, ViewerType.Viewer);
        }

        public void ChangeLayout(Layout layout)
        {
            if (layout != null)
                _events.Publish(new ChangeViewerLayoutMessage { Layout = layout });
        }

        public void SaveSelectedLayout()
        {
            // Sends the selected layout's id for ViewerType.Viewer only when a layout is selected.
            if (SelectedLayout != null)
                _service.PutSelectedLayout(result =>
                {
                    int code = result.ResponseCode;
                }, SelectedLayout.Id, ViewerType.Viewer);
        }
        #endregion Layouts

    }
}
