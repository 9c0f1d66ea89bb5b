/*
 * Drives the debrief viewer shell: on view load it fetches a session catalog from the service,
 * downloads eleven named XML documents through FileLoader objects, and, once every loader has
 * completed, parses them and hands the models to the log, timeline, toolbar and camera view
 * models. A background task waits on _allLoaded, and in sim-manager mode also on the media-URI
 * lookup, before AllFilesLoaded runs the Process steps in a fixed order; an optional compression
 * waveform download then ends in DoPostLoadInit. Saving serializes the edited models under an
 * English UI culture and sends them with the catalog's change date. A returned date that differs
 * from the one sent is treated as a conflict. Aggregator messages switch layouts, volume,
 * visibility and CPR card import, and browser script functions are called through HtmlPage when
 * the page defines them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DramevanPlayer.Messages;
using DramevanPlayer.Feed;
using DramevanPlayer.Utilities;
using DramevanPlayer.Services;
using Dramevan.Utilities;
using Dramevan.Web.JsonModel;
using Caliburn.Micro;
using Zalrevel.UnifiedLogLib;
using Zalrevel.ScenarioFileLib;
using Zalrevel.CPRCardDataLib;
using Zalrevel.SimulationLib;
using Dramevan.Shared;
using Dramevan.Web.Helpers;
using DramevanPlayer.Helpers;
using System.Xml.Linq;
using System.Globalization;
using System.Threading.Tasks;
using System.Threading;
using LiquidTechnologies.Runtime.Net40;
using DramevanPlayer.Model;


namespace DramevanPlayer.ViewModels
{
    /// <summary>
    /// Exported to MEF as the IShell implementation. As a Caliburn.Micro conductor it holds one
    /// active template screen at a time. Each IHandle interface is served by a synchronous Handle
    /// method plus a HandleAsync wrapper.
    /// </summary>
    [Export(typeof(IShell))]
    public class DebriefViewModel : Conductor<Screen>, IShell, IHandle<ChangeViewerLayoutMessage>, IHandle<SaveFileMessage>, IHandle<PrintMessage>, IHandle<ImportCPRCardDataMessage>,
                                IHandle<VideoMaximizedStatusMessage>,
                                IHandle<SetVolumeMessage>, IHandle<SetVolumeMutedMessage>, IHandle<DeleteSimulationMessage>,
                                IHandle<VideoVisibleMessage>
    {
        #region embedded class PathResult
        /// <summary>
        /// Pairs a catalog path with a found flag. The not-found instance reports an empty Path, so
        /// callers test Found rather than the string.
        /// </summary>
        private class PathResult
        {
            private string _path;
            private bool _found;

            /// <summary>
            /// The constructors are private, so these factories are the only way to build an
            /// instance; a found result carries the given path and a not-found result carries the
            /// empty string.
            /// </summary>
            public static PathResult CreateFound(String path)
            {
                return new PathResult(path) ;
            }
            public static PathResult CreateNotFound()
            {
                return new PathResult() ;
            }

            private PathResult()
            {
                _found = false ;
                _path = String.Empty ;
            }
            private PathResult(String path)
            {
                _found = true ;
                _path = path ;
            }

            public String Path
            {
                get
                {
                    if (!_found)
                        return String.Empty ;
                    else
                        return _path ;
                }
            }

            public bool Found
            {
                get { return _found ; }
            }
        }
        #endregion embedded class PathResult
        //----------------------------------------------------------
        // 
        #region embedded class FileLoader
        private class FileLoader : AsyncResult
        {
            /// <summary>
            /// Wraps one file download as an AsyncResult whose completion callback is the
            /// AsyncCallback passed in. The result held by the base class is the downloaded Stream,
            /// or nothing.
            /// </summary>
            protected DebriefViewModel _model;
            protected PathResult _path;

            public FileLoader(System.AsyncCallback complete, DebriefViewModel model, PathResult path)
                : base(complete, path)
            {
                _model = model ;
                _path = path ;
            }


            /// <summary>
            /// Starts the download when the catalog listed the file. Otherwise it calls Complete()
            /// straight away, so a missing file still counts toward the all-completed checks in the
            /// owner's callbacks.
            /// </summary>
            public void BeginLoadFile()
            {
                if (_path.Found)
                {
                    System.Action<DramevanServiceResult<Stream>> callbackAction = _LoadComplete ;
                    _model.GetFile(_path.Path, callbackAction) ;
                }
                else
                    Complete() ;
            }

            /// <summary>
            /// A non-200 response completes without a stream, so FileStream is null and the
            /// document counts as not loaded.
            /// </summary>
            public void _LoadComplete(DramevanServiceResult<Stream> e)
            {
                if (e.ResponseCode != 200)
                {
                    Complete() ;
                    return;
                }
                // Stores the stream as the AsyncResult result, which FileStream later casts back.
                Complete(e.Result) ;
            }


            public bool FileFound
            {
                get { return _path.Found ; }
            }
            /// <summary>
            /// Returns null both when no result was stored and when the stored result is not a
            /// Stream, because the failed cast is caught. Callers treat null as "not loaded".
            /// </summary>
            public Stream FileStream
            {
                get
                {
                    Stream s = null ;
                    try {
                        if (_result == null)
                            return null ;
                        s = (Stream)_result ;
                    }
                    catch (Exception) {
                    }
                    return s ;
                }
            }
        } ; 
        #endregion embedded class FileLoader
        //----------------------------------------------------------
        //
        //----------------------------------------------------------
        //
        private readonly IEventAggregator _events ;
        private IDramevanService _service ;
        /// <summary>
        /// Catalog from the last successful GetCatalogAndLoadFiles. Its PathAndFileNames drive
        /// every file lookup, and its ChangeDate is sent with each save as the expected prior date.
        /// </summary>
        private Catalog _sessionFiles ;
        /// <summary>
        /// When non-empty, the viewer is in file mode: catalog and file requests go out with
        /// Guid.Empty instead of the session id, and saves target this path. It is filled from the
        /// ssxPath init parameter or from a Save As dialog.
        /// </summary>
        private String _saveFilePath = "" ;
        /// <summary>
        /// Set from App.IsSimViewer. When true, a save with no known path is turned into a Save As.
        /// </summary>
        private bool _filePathRequired ;
        /// <summary>
        /// While true, CheckIfFilesAreDirty reports clean. It is set during Save As flows and
        /// cleared when the save finishes, fails or is cancelled.
        /// </summary>
        private bool _ignoreDirty ;
        /// <summary>
        /// Records whether the guidelines came from the fallback parser rather than the normal
        /// deserializer.
        /// </summary>
        private bool _usingSimpadBls ;
        private bool _hasPcxFile;
        /// <summary>
        /// Base address for video playback. It stays null until it is looked up through the beacon
        /// link, or until SetupCameras defaults it.
        /// </summary>
        private String _mediaPlaybackUri ;
        //
        private bool _unconnectedPlayerMessageShown = false ;
        /// <summary>
        /// One Boolean per recording device, indexed by the device's position in the sorted list
        /// that SetupCameras builds. unconnectedPlayerHandler marks entries true.
        /// </summary>
        private Array _feedFailure ;
        //
        private bool _DoUpload = false ;
        private ManualResetEvent _WaitOnSaveDone = null ;
        //
        private IDiagnosticsTracer _tracer ;
        private IVideoSyncManager _videoSyncManager ;
        private CultureInfo _currentCulture ;
        private string _sessionId ;
        private BaseTemplateViewModel _choosenTemplate ;
        private ObservableCollection<CameraViewModel> _cameras ;
        private DebriefPlayerViewModel _soundPlayer ;
        private bool _isBusy ;
        private string _busyMessage ;
        private bool _logViewIsVisible ;
        private bool _videoViewVisible ;
        private bool _timeLineVisible ;
        //
        private Dictionary<String, FileLoader> _fileLoaders ;
        /// <summary>
        /// Waveform downloads keyed by the WaveForm they belong to. LoadWaveForms fills it after
        /// the main documents are processed.
        /// </summary>
        private Dictionary<WaveForm, FileLoader> _waveFormLoaders ;
        /// <summary>
        /// Set once by LoadXmlDocComplete when every document loader has completed. The task
        /// created in LoadFiles waits on it.
        /// </summary>
        private ManualResetEvent _allLoaded ;
        /// <summary>
        /// Created only when the media playback URI has to be fetched. It stays null otherwise, and
        /// the load task then skips waiting on it.
        /// </summary>
        private ManualResetEvent _RetrieveMediaPlaybackUriDone ;
        /// <summary>
        /// Stops completion from being signalled twice when several completion callbacks each see
        /// every loader finished. LoadWaveForms resets it for the waveform phase.
        /// </summary>
        private bool _LoadFilesComplete ;
        /// <summary>
        /// Separate locks serve the document and waveform completion callbacks, which may fire on
        /// different threads.
        /// </summary>
        private object _documentLoaderCompleteSync = new object() ;
        private object _waveFormLoaderCompleteSync = new object() ;

        #region embedded class DebriefViewDocument
        /// <summary>
        /// Holds one model object plus three flags set in stages: Found when the catalog listed it,
        /// LoadSuccess when a stream arrived, SerializationSuccess when deserialization worked. The
        /// Process methods read these flags rather than the loaders.
        /// </summary>
        class DebriefViewDocument<DOCUMENT_MODEL_TYPE> where DOCUMENT_MODEL_TYPE : XmlObjectBase
        {
            public bool Found = false ;                     // Whether we found the document, note this may not have been loaded yet
            public bool LoadSuccess = false ;               // True if load succeeded
            public bool SerializationSuccess = false ;      // True if data successfully deserialized from document

            public DOCUMENT_MODEL_TYPE Xml ;
            /// <summary>
            /// Unknown attributes and elements are skipped instead of failing the parse. The same
            /// context is reused when the model is written back or hashed.
            /// </summary>
            public XmlSerializationContext SerializationContext = new XmlSerializationContext()
            {
                IgnoreUnknownAttributes = true,
                IgnoreUnknownElements = true,
            } ;

            public DebriefViewDocument(DOCUMENT_MODEL_TYPE xml)
            {
                this.Xml = xml;
            }
        }
        #endregion embebedded class DebriefViewDocument
        /// <summary>
        /// A fresh set is built in each LoadFiles, so every model starts empty and every flag
        /// starts false on a reload.
        /// </summary>
        class DebriefViewDocuments
        {
            public DebriefViewDocument<Simulation> SimulationActivity = new DebriefViewDocument<Simulation>( new Simulation()) ;

            public DebriefViewDocument<Log> EventLog = new DebriefViewDocument<Log>( new Log()) ;
            /// <summary>
            /// OriginalEventLog keeps the log as first received, separate from the editable
            /// EventLog.
            /// </summary>
            public DebriefViewDocument<Log> OriginalEventLog = new DebriefViewDocument<Log>( new Log()) ;

            public DebriefViewDocument<ScenarioFile> Scenario = new DebriefViewDocument<ScenarioFile>( new ScenarioFile()) ;

            public DebriefViewDocument<ScenarioInfo> ScenarioInfo = new DebriefViewDocument<Zalrevel.ScenarioFileLib.ScenarioInfo>(new ScenarioInfo()) ;

            public DebriefViewDocument<ScenarioPatient> ScenarioPatient = new DebriefViewDocument<Zalrevel.ScenarioFileLib.ScenarioPatient>(new ScenarioPatient()) ;

            public DebriefViewDocument<CPRCardData> CprCardData = new DebriefViewDocument<Zalrevel.CPRCardDataLib.CPRCardData>(new CPRCardData()) ;

            public DebriefViewDocument<EventList> BlsResultEvents = new DebriefViewDocument<Zalrevel.UnifiedLogLib.EventList>(new EventList()) ;
            public DebriefViewDocument<GuideLineSettings> Guidelines = new DebriefViewDocument<Zalrevel.UnifiedLogLib.GuideLineSettings>(new GuideLineSettings()) ;
            public DebriefViewDocument<WaveFormList> BlsResultWaves = new DebriefViewDocument<Zalrevel.UnifiedLogLib.WaveFormList>(new WaveFormList()) ;

            public DebriefViewDocument<VitalSigns> VitalSigns = new DebriefViewDocument<Zalrevel.UnifiedLogLib.VitalSigns>(new VitalSigns()) ;
        }
        DebriefViewDocuments _documents ;
        //
        //----------------------------------------------------------
        // 


        [ImportingConstructor]
        public DebriefViewModel(IEventAggregator events, IDramevanService service, Model.IEventLibrary _eventLibrary, IVideoSyncManager videosyncmanager, IDiagnosticsTracer tracer)
        {
            // The culture comes from a "lang" cookie and is applied to the thread before the child
            // view models are built. SaveFiles switches to English for a while and then restores
            // this value.
            _currentCulture = GetLanguageCulture();
            System.Threading.Thread.CurrentThread.CurrentUICulture = _currentCulture;
            _events = events;
            _service = service;
            _videoSyncManager = videosyncmanager;
            _tracer = tracer;
            CameraViews = new ObservableCollection<CameraViewModel>();
            // The child view models share this event aggregator, so messages they publish reach
            // the Handle methods here once SetupModel subscribes.
            Toolbar = new DebriefToolbarViewModel(_events, tracer, service, this);
            LogView = new LogViewModel(_events, _eventLibrary, videosyncmanager.Mapper,this);
            TimeLineView = new TimeLineViewModel(_events, _videoSyncManager, tracer);
            SoundPlayer = new DebriefPlayerViewModel(null, null, null, _events, _videoSyncManager, tracer, Model.PlayerType.Audio, null, null, null, 0);
            LogViewIsVisible = true;
            VideoViewVisible = true;
            TimeLineVisible = true;

            // Exposes the ScriptableMember members (Shutdown, IsDirty, IsDirtyMessage) to page
            // script under the name DebriefViewer.
            HtmlPage.RegisterScriptableObject("DebriefViewer", this);

            if (App.InitParams != null)
            {
                String sessionIdString = string.Empty;

                // A missing sessionid key leaves sessionIdString null. SessionId then stays null,
                // and GetCatalogAndLoadFiles falls back to the file path or to an empty catalog.
                App.InitParams.TryGetValue("sessionid", out sessionIdString);

                SessionId = sessionIdString;

                String browserSsxPath = null ;
                // ssxPath arrives URL-escaped. Unescaping yields the file path used for file-mode
                // requests, saves and window titles.
                App.InitParams.TryGetValue("ssxPath", out browserSsxPath) ;
                if (browserSsxPath != null)
                    _saveFilePath = Uri.UnescapeDataString(browserSsxPath) ;
            }

            _filePathRequired = App.IsSimViewer;
        }
        public string SelectedTabHeading { get; set; }

        //
        //------------------------------------------------
        //
        [ScriptableMember]
        public void Shutdown()
        {
            // Calls a static shutdown on the player view model type, not on a particular instance.
            DebriefPlayerViewModel.Shutdown();
        }

        #region bindingproperties
        public String SessionId
        {
            get { return _sessionId; }
            set { _sessionId = value; }
        }
        public BaseTemplateViewModel ChoosenTemplate
        {
            get
            {
                return _choosenTemplate;
            }
            set
            {
                _choosenTemplate = value;
                NotifyOfPropertyChange(() => ChoosenTemplate);
            }
        }
        public ObservableCollection<CameraViewModel> CameraViews
        {
            get
            {
                return _cameras;
            }
            set
            {
                _cameras = value;
                NotifyOfPropertyChange(() => CameraViews);
                NotifyOfPropertyChange(() => CameraCount);
            }
        }
        private int CameraCount
        {
            get { return CameraViews.Count(); }
        }
        public DebriefPlayerViewModel SoundPlayer
        {
            get { return _soundPlayer; }
            set
            {
                _soundPlayer = value;
                NotifyOfPropertyChange(() => SoundPlayer);
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                NotifyOfPropertyChange(() => IsBusy);
            }
        }

        public string BusyMessage
        {
            get { return _busyMessage; }
            set
            {
                _busyMessage = value;
                NotifyOfPropertyChange(() => BusyMessage);
            }
        }

        public DebriefToolbarViewModel Toolbar
        {
            get;
            set;
        }

        public LogViewModel LogView
        {
            get;
            set;
        }
        public bool LogViewIsVisible
        {
            get { return _logViewIsVisible; }
            set { _logViewIsVisible = value; NotifyOfPropertyChange(() => LogViewIsVisible); }
        }
        public bool VideoViewVisible
        {
            get { return _videoViewVisible; }
            set { _videoViewVisible = value; NotifyOfPropertyChange(() => VideoViewVisible); }
        }
        public TimeLineViewModel TimeLineView
        {
            get;
            set;
        }
        public bool TimeLineVisible
        {
            get { return _timeLineVisible; }
            set { _timeLineVisible = value; NotifyOfPropertyChange(() => TimeLineVisible); }
        }
        #endregion
        //
        //------------------------------------------------
        //
        protected override void OnViewAttached(object view, object context)
        {
            // Subscribes to the aggregator before the base class attaches the view. Loading does
            // not start until OnViewLoaded.
            SetupModel();
            base.OnViewAttached(view, context);
        }

        protected override void OnViewLoaded(object view)
        {
            // Seeds a simulation-activity checksum before any document exists. UpdateChecksums
            // overwrites it once loading ends.
            LogView.SimulationActivityFileCheckSum = MD5Core.GetHashString("");
            // Starts the catalog fetch and the document load, which finish asynchronously long
            // after this method returns.
            GetCatalogAndLoadFiles();
            base.OnViewLoaded(view);
        }
        //
        //------------------------------------------------
        //

        private void SetupModel()
        {
            _events.Subscribe(this);
        }

        /// <summary>
        /// Rebuilds the player list from the loaded SimulationActivity. It resets sync through the
        /// dispatcher, clears the cameras, creates one camera per video device and a sound player
        /// for audio devices, then picks a layout for the video count.
        /// </summary>
        private void SetupCameras()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() => _videoSyncManager.Reset());

            CameraViews.Clear();
            Toolbar.IsPlaying = false;

            // Counts video devices only, for the layout choice; the loop below also walks audio
            // devices.
            int cameraCounter = LogView.SimulationActivityFile.Recordings.DeviceCol.Where(x => (x.MediaType == Zalrevel.SimulationLib.Enumerations.MediaType.Video)).Count();

            // If we have no media to play back, don't provide any cameras to the player
            if (_mediaPlaybackUri == null)
            {
                if (App.SimViewInSimManager)
                {
                    // If we haven't retrieved the playback location from SIM Manager, then skip (may have been interrupted by threading!)
                    return ;
                }

                // Apparently SimViewer EXE requires a non-null mediaplaybackUri, even then video may not play
                _mediaPlaybackUri = App.SilverlightRootURI;     // Backward compatibility
            }

            int newCameraCentral = 0;
            // Devices are sorted by MediaType, descending, so the counter assigned below reflects
            // the sorted position rather than the order in the file.
            var deviceCol = LogView.SimulationActivityFile.Recordings.DeviceCol.OrderByDescending(x => x.MediaType).ToList();
            // Sized to every device, including audio devices, with every entry false to start.
            _feedFailure = Array.CreateInstance(typeof(Boolean), deviceCol.Count());
            foreach (Device device in deviceCol)
            {
                var files = new List<Zalrevel.SimulationLib.File>();
                foreach (Files file_set in device.FilesCol)
                {
                    foreach (Zalrevel.SimulationLib.File file in file_set.FileCol)
                    {
                        files.Add(file);
                    }
                }

                if (device.MediaType == Zalrevel.SimulationLib.Enumerations.MediaType.Video)
                {
                    PlayerType playerType = PlayerType.Video;
                    // Case-insensitive name check: a device named "Patient Monitor 2" becomes a
                    // PatientMonitor player, and any other name a plain Video player.
                    if (device.DeviceName.ToLower().Contains("patient monitor"))
                        playerType = PlayerType.PatientMonitor;

                    // The handler path is appended directly to the media base, so the base must
                    // end with a slash for the handler to sit under it.
                    Uri sourceUri = new Uri((_mediaPlaybackUri) + "Feed/Playback/PlaybackSource.ashx") ;

                    CameraViewModel testCamera = new CameraViewModel(files, _saveFilePath, sourceUri, _events, _service, _videoSyncManager, _tracer, playerType, unconnectedPlayerHandler, newCameraCentral, device.DeviceName);
                    CameraViews.Add(testCamera);
                }
                else if (device.MediaType == Zalrevel.SimulationLib.Enumerations.MediaType.Audio)
                {
                    // Audio always plays from App.SilverlightRootURI, whatever media URI was
                    // fetched for video. Each audio device replaces the previous SoundPlayer.
                    Uri sourceUri = new Uri(App.SilverlightRootURI + "Feed/Playback/PlaybackSource.ashx") ;
                    DebriefPlayerViewModel playerCamera = new DebriefPlayerViewModel(files, _saveFilePath, sourceUri,
                        _events, _videoSyncManager, _tracer, Model.PlayerType.Audio, null, null, null, 0);
                    SoundPlayer = playerCamera;
                }
                // Incremented for every device, so the index passed to a camera matches its slot
                // in _feedFailure.
                newCameraCentral++;
            }

            // With no video devices, the toolbar layouts are left as they were.
            if (cameraCounter > 0)
            {
                Toolbar.LoadLayouts(cameraCounter);
                Toolbar.AutoSelectLayout(cameraCounter);
            }
        }

        /// <summary>
        /// Called by a camera whose feed cannot connect. The work is queued onto the dispatcher,
        /// and 1 is returned at once.
        /// </summary>
        public int unconnectedPlayerHandler(int id)
        {
            Deployment.Current.Dispatcher.BeginInvoke(
                () =>
                {
                    if (App.SimViewInSimManager)
                    {
                        // Ids beyond the end of the array are ignored rather than written.
                        if (id < _feedFailure.GetLength(0))
                            _feedFailure.SetValue(true, id);

                        // AND them all to determine if all video feeds have failed, and then display an alert
                        Boolean videoMissing = true;
                        // Logical AND over all flags: with three devices and [true, false, true]
                        // the result is false. Only when every entry is true is the video treated
                        // as missing.
                        foreach (Boolean t in _feedFailure)
                        {
                            videoMissing &= t;
                        }

                        if (videoMissing)
                        {
                            // The warning appears at most once per view model lifetime, while the
                            // template is closed each time every feed is reported missing.
                            if (!_unconnectedPlayerMessageShown)
                            {
                                _unconnectedPlayerMessageShown = true;
                                Globals.WindowManager.ShowDialog(
                                    new DialogViewModel(AppResources.SimManagerNoVideoWarningTitle,
                                                        AppResources.SimManagerNoVideoWarning,
                                                        AppResources.DialogViewOKButtonText, null, null), null, null) ;
                            }

                            ChoosenTemplate.TryClose() ;
                        }
                    }
                }
            ) ;

            return 1;
        }

        /// <summary>
        /// Activates the template through the conductor, then hands it the current camera list.
        /// </summary>
        private void SetupTemplate(BaseTemplateViewModel chosentemplate)
        {
            ChoosenTemplate = chosentemplate;
            this.ChangeActiveItem(ChoosenTemplate, true);
            ChoosenTemplate.PrepareCameras(CameraViews);
        }

        //
        //------------------------------------------------
        //
        public System.Threading.Tasks.Task HandleAsync(ChangeViewerLayoutMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        public void Handle(ChangeViewerLayoutMessage message)
        {
            //default the loginview to be visible until a template is set that says not to show the log view
            LogViewIsVisible = true;
            // Layout names map one-to-one to template types. SingleLiveView, SplitView, ThreeView
            // and FourView also hide the log view, matching the set of templates checked in the
            // VideoMaximizedStatusMessage handler.
            switch (message.Layout.Name)
            {
                case "SingleDebriefView":
                    SetupTemplate(new SingleDebriefTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "SingleLiveView":
                    LogViewIsVisible = false;
                    SetupTemplate(new SingleLiveTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "TwoStackedView":
                    SetupTemplate(new TwoStackedTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "TwoStackedBottomSmallView":
                    SetupTemplate(new TwoStackedBottomSmallViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "SplitView":
                    LogViewIsVisible = false;
                    SetupTemplate(new SplitTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "ThreeStackedView":
                    SetupTemplate(new ThreeStackedTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "ThreeStackOneTop":
                    SetupTemplate(new ThreeStackOneTopTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "ThreeView":
                    LogViewIsVisible = false;
                    SetupTemplate(new ThreeTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "FourStackOneTop":
                    SetupTemplate(new FourStackOneTopTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "FourPipView":
                    SetupTemplate(new FourPipTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "FourStackedView":
                    SetupTemplate(new FourStackedTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "FourView":
                    LogViewIsVisible = false;
                    SetupTemplate(new FourTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                // An unknown name keeps the current template, but LogViewIsVisible has already
                // been set to true above.
                default:
                    break;
            }
        }

        /// <summary>
        /// Each HandleAsync runs the matching synchronous Handle and returns an already completed
        /// task.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(ImportCPRCardDataMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        public void Handle(ImportCPRCardDataMessage message)
        {
            // The callback may run off the UI thread, so each UI action is posted to the
            // dispatcher.
            _service.ImportCPRCardData((result) =>
            {
                Dramevan.CPRCardData.CardData cardData = result.Result.cardData;
                // A service error message takes precedence. Missing card data or missing episodes
                // give a generic message, and only complete data reaches LogView.SelectEpisode.
                if (result.Result.errorMessage != null)
                {
                    Deployment.Current.Dispatcher.BeginInvoke(() => Globals.ToastNotification.ShowMessage(result.Result.errorMessage));
                    return;
                }

                if (cardData == null || cardData.Episodes == null)
                {
                    Deployment.Current.Dispatcher.BeginInvoke(() => Globals.ToastNotification.ShowMessage(AppResources.ImportCPRCardDataErrorMessage));
                    return;
                }

                Deployment.Current.Dispatcher.BeginInvoke(() => LogView.SelectEpisode(cardData));

            });
        }

        public System.Threading.Tasks.Task HandleAsync(VideoMaximizedStatusMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        /// <summary>
        /// Maximizing hides the log. Restoring shows it again, unless the active template is one of
        /// the layouts that hide the log by design.
        /// </summary>
        public void Handle(VideoMaximizedStatusMessage message)
        {
            if (message.IsMaximized)
            {
                LogViewIsVisible = false;
                return; 
            }

            if (ActiveItem is FourTemplateViewModel ||
                ActiveItem is ThreeTemplateViewModel ||
                ActiveItem is SplitTemplateViewModel ||
                ActiveItem is SingleLiveTemplateViewModel)
            {
                LogViewIsVisible = false;
                return;
            }

            LogViewIsVisible = true;
        }

        public System.Threading.Tasks.Task HandleAsync(VideoVisibleMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        public void Handle(VideoVisibleMessage message)
        {
            VideoViewVisible = message.IsVisible;
        }


        public System.Threading.Tasks.Task HandleAsync(SetVolumeMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        /// <summary>
        /// Volume and mute apply only to the audio SoundPlayer and do nothing until it has a media
        /// element.
        /// </summary>
        public void Handle(SetVolumeMessage message)
        {
            if (SoundPlayer != null && SoundPlayer.Media != null)
                SoundPlayer.Media.Volume = message.Volume;
        }
        public System.Threading.Tasks.Task HandleAsync(SetVolumeMutedMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        public void Handle(SetVolumeMutedMessage message)
        {
            if (SoundPlayer != null && SoundPlayer.Media != null)
                SoundPlayer.Media.IsMuted = message.IsMuted;
        }
        public System.Threading.Tasks.Task HandleAsync(DeleteSimulationMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        public void Handle(DeleteSimulationMessage message)
        {
            // Runs only if the page defines the script function, passing the session id and the
            // page address.
            var deletefunc = HtmlPage.Window.GetProperty("deleteSimulationFromSilverlight");
            if (deletefunc != null)
                HtmlPage.Window.Invoke("deleteSimulationFromSilverlight", new object[] { SessionId, HtmlPage.Document.DocumentUri });
        }

        public System.Threading.Tasks.Task HandleAsync(PrintMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        /// <summary>
        /// A dirty session is refused with a prompt to save first. The remaining checks end the
        /// handler without further action.
        /// </summary>
        public void Handle(PrintMessage message)
        {
            if (IsDirty)
            {
                Globals.ShowMessage(AppResources.ExportPDFSaveMessage);
                return;
            }

            if (!String.IsNullOrEmpty(_saveFilePath))
                return;

            if (String.IsNullOrEmpty(_sessionId))
                return;
        }

        public System.Threading.Tasks.Task HandleAsync(SaveFileMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        /// <summary>
        /// Decision table. If an upload is requested, the upload event is armed first. If a file
        /// path is required and none is set, a Save As is forced with dirty checks suppressed. If a
        /// path exists, SaveAs follows the message and suppresses dirty checks only when true.
        /// Outside that mode, a plain save runs.
        /// </summary>
        public void Handle(SaveFileMessage message)
        {
            // This must come before SaveFiles, so that a save callback which finishes early
            // signals the fresh event rather than an older one.
            if (message.Upload)
                InitUploadEvent();

            if (_filePathRequired)
            {
                if (String.IsNullOrEmpty(_saveFilePath))
                {
                    _ignoreDirty = true;
                    SaveFiles(true);
                }
                else
                {
                    if (message.SaveAs)
                        _ignoreDirty = true;

                    SaveFiles(message.SaveAs);
                }
            }
            else
            {
                SaveFiles(false) ;
            }

            // Called after the save request has been started. The upload itself waits in a
            // background task until the save callback reports.
            if (message.Upload)
                UploadFilesToSimManager() ;
        }

        /// <summary>
        /// Initializes the upload event. If the upload event has already been initialited it will be replaced.
        /// Can be signalled by SetUploadEvent to initiate an upload or suppress an upload during a save completion.
        /// Should be called before saving files.
        /// </summary>
        private void InitUploadEvent()
        {
            _DoUpload = true;
            _WaitOnSaveDone = new ManualResetEvent(false);
        }
        /// <summary>
        /// Signals the wait event that was initiated by InitUploadEvent.
        /// Should be called when save files operation has finished
        /// </summary>
        /// <param name="upload"></param>
        private void SetUploadEvent(bool upload)
        {
            _DoUpload = upload;
            if (_WaitOnSaveDone != null)
                _WaitOnSaveDone.Set();
        }

        /// <summary>
        /// If an upload event has been initiated, wait to be signalled to upload files, then start the upload.
        /// </summary>
        private void UploadFilesToSimManager()
        {
            // Without upload enabled nothing waits; SetUploadEvent still signals the event with no
            // task listening.
            if (!App.IsSimManUploadEnabled)
                return;

            if (_WaitOnSaveDone == null)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() => Globals.ToastNotification.ShowMessage(AppResources.SimulationUploadInternalErrorMessage));
                return;
            }

            if (String.IsNullOrEmpty(_sessionId))
            {
                Deployment.Current.Dispatcher.BeginInvoke(() => Globals.ToastNotification.ShowMessage(AppResources.SimulationUploadInternalErrorMessage));
                return;
            }

            // The wait runs on a pool task so the UI thread is not blocked. The script call is
            // posted back to the dispatcher because HtmlPage must be used from the UI thread.
            Task.Factory.StartNew(() =>
            {
                _WaitOnSaveDone.WaitOne();
                if (!_DoUpload)
                    return ;

                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    // Runs only when the page defines simManagerExport, passing the session id as
                    // a Guid.
                    var exportSim = HtmlPage.Window.GetProperty("simManagerExport");
                    if (exportSim != null)
                        HtmlPage.Window.Invoke("simManagerExport", new object[] { Guid.Parse(_sessionId) });
                });
            });
        }


        //---------------------------------------------------------------
        private String SaveFileAsDialog(String filename)
        {
            // Returns null when the page has no saveFileAsDialog function. SaveFiles treats null
            // or empty as a cancelled dialog.
            String savePath = null ;
            var saveAsFileProperty = HtmlPage.Window.GetProperty("saveFileAsDialog");
            if (saveAsFileProperty != null)
                savePath = (string)HtmlPage.Window.Invoke("saveFileAsDialog", new object[] { filename });
            return savePath ;
        }
        /// <summary>
        /// SetTitle, LockSSX and UnlockSSX each call the page function only if it exists, so
        /// outside a page that defines them they do nothing.
        /// </summary>
        private void SetTitle(String title)
        {
            var setTitleFunc = HtmlPage.Window.GetProperty("setTitle");
            if (setTitleFunc != null)
                HtmlPage.Window.Invoke("setTitle", new object[] { title });
        }

        private void LockSSX(String ssxPath)
        {
            var lockFileFunc = HtmlPage.Window.GetProperty("lockFile");
            if (lockFileFunc != null)
                HtmlPage.Window.Invoke("lockFile", new object[] { ssxPath });
        }

        private void UnlockSSX()
        {
            var unlockFileFunc = HtmlPage.Window.GetProperty("unlockFile");
            if (unlockFileFunc != null)
                HtmlPage.Window.Invoke("unlockFile");
        }

        /// <summary>
        /// Serializes the edited documents and sends them in one request. The callback then tells
        /// success apart from a change-date conflict.
        /// </summary>
        private void SaveFiles(bool saveAs)
        {
            String savedToFile = "";
            // Save As asks the page for a target, with the simulation name as the suggested file
            // name. A cancel resets the busy and dirty state and releases any waiting upload with
            // "do not upload".
            if (saveAs)
            {
                savedToFile = SaveFileAsDialog(LogView.SimulationActivityFile.SimulationName);
                if (String.IsNullOrEmpty(savedToFile))
                {
                    IsBusy = false;
                    _ignoreDirty = false;
                    SetUploadEvent(false) ;
                    return;
                }
                _saveFilePath = savedToFile;
                if (App.IsSimViewer)
                    SetTitle("Session Viewer" + (App.IsLicensed ? " Full Licensed" : "") + " | " + _saveFilePath);
            }

            // In sim viewer mode, a plain save reuses the known file path as the container path.
            // Otherwise a non-Save-As container path stays empty.
            if (App.IsSimViewer && String.IsNullOrEmpty(savedToFile))
                savedToFile = _saveFilePath ;

            IsBusy = true;
            BusyMessage = AppResources.DebriefViewerBusySavingFilesMessage;
            
            // Serialization runs under an English UI culture, restored to _currentCulture once all
            // streams exist, so the saved XML does not vary with the user's language.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en");
            uint fileCount = 2;	// EventLog.xml and SimulationActivity.xml are always around
            Stream cprCardDataStream = null;
            Stream originalEventLogStream = null;

            // Card data is written only when it has at least one session; the original log is
            // written whenever it exists.
            if (LogView.CPRCardData != null && LogView.CPRCardData.SessionCol.Count > 0)
            {
                cprCardDataStream = LogView.CPRCardData.ToXmlStream(true, SaveOptions.None, System.Text.Encoding.UTF8, EOLType.WindowsCRLF, _documents.CprCardData.SerializationContext);
                fileCount += 1;
            }

            if (LogView.OriginalLogFile != null)
            {
                originalEventLogStream = LogView.OriginalLogFile.ToXmlStream(true, SaveOptions.None, System.Text.Encoding.UTF8, EOLType.WindowsCRLF, _documents.OriginalEventLog.SerializationContext);
                fileCount += 1;
            }

            //Do not save the file at the current culture time. Use English.
            Guid sessionId = Guid.NewGuid() ;
            // Without a session id, a new random Guid identifies the save.
            if (!String.IsNullOrEmpty(_sessionId))            //if it was open in DRAMEVAN
                sessionId = new Guid(_sessionId);

            var fileListNames = new List<string>();
            var data = new List<Stream>();
            Stream eventDataStream = LogView.LogFile.ToXmlStream(true, SaveOptions.None, System.Text.Encoding.UTF8, EOLType.WindowsCRLF, _documents.EventLog.SerializationContext);
            fileListNames.Add("EventLog.xml");
            data.Add(eventDataStream);

            // Active is forced true for the saved copy. The earlier value is kept so that a failed
            // or conflicting save can put it back.
            bool wasActive = LogView.SimulationActivityFile.Active;
            LogView.SimulationActivityFile.Active = true;
            // When a path is known, the stored simulation name follows the file name: a path
            // ending in "Run 3.ssx" gives "Run 3".
            if (!String.IsNullOrEmpty(_saveFilePath))
                LogView.SimulationActivityFile.SimulationName = Path.GetFileNameWithoutExtension(_saveFilePath);
            Stream simulationActivityStream = LogView.SimulationActivityFile.ToXmlStream(true, SaveOptions.None, System.Text.Encoding.UTF8, EOLType.WindowsCRLF, _documents.SimulationActivity.SerializationContext);
            fileListNames.Add("SimulationActivity.xml");
            data.Add(simulationActivityStream);

            if (cprCardDataStream != null)
            {
                fileListNames.Add("CPRCardData.xml");
                data.Add(cprCardDataStream);
            }
            if (originalEventLogStream != null)
            {
                fileListNames.Add("OriginalEventLog.xml");
                data.Add(originalEventLogStream);
            }

            System.Threading.Thread.CurrentThread.CurrentUICulture = _currentCulture;

            DateTime newFileDate = DateTime.UtcNow;
            // Serialization is complete, transmit
            SaveFiles(sessionId, savedToFile, fileListNames, data, _sessionFiles.ChangeDate, newFileDate.ToUniversalTime(), (dt) =>
            {
                // The service returns the change date it recorded. If it equals the date sent here
                // the save counts as applied; otherwise it is a conflict, and the dialog offers
                // OverwriteFiles or a fresh GetCatalogAndLoadFiles.
                var dtExpected = newFileDate;
                if (DateHelper.AreTimesEqual(dt, dtExpected))
                {
                    Deployment.Current.Dispatcher.BeginInvoke(() => Globals.ToastNotification.ShowMessage(AppResources.FilesHasBeenSavedMessage));
                    _sessionFiles.ChangeDate = dt;

                    IsBusy = false;
                    // Reloads the catalog and documents after a successful save, so the models,
                    // checksums and ChangeDate match what was stored.
                    GetCatalogAndLoadFiles();
                    SetUploadEvent(true);
                }
                else
                {
                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        LogView.SimulationActivityFile.Active = wasActive;

                        IsBusy = false;
                        Globals.WindowManager.ShowDialog(
                            new ConflictingFilesDialogViewModel(AppResources.SaveFilesConflictMessage, true, ()=>OverwriteFiles(), ()=>GetCatalogAndLoadFiles())
                            ) ;
                    }) ;
                    // Both outcomes release the upload task with "upload".
                    SetUploadEvent(true);
                }
                _ignoreDirty = false;
            }, wasActive) ;

            // The catalog list is updated locally, so later lookups and AddBLSEventsToLog see
            // EventLog.xml as present. This runs right after the request is sent, not after it
            // succeeds.
            if (!_sessionFiles.PathAndFileNames.Contains("EventLog.xml"))
                _sessionFiles.PathAndFileNames.Add("EventLog.xml");

            // Reports the current save path to the page through its setFileName function.
            HtmlPage.Window.Invoke("setFileName", new string[] { _saveFilePath });
        }

        /// <summary>
        /// Shared transport for every save. On a 200 response it passes the returned change date to
        /// the caller's callback. Other codes show the service message and reset the busy flag,
        /// dirty suppression, Active and upload state here.
        /// </summary>
        private void SaveFiles(Guid sessionId, String containerPath, List<string> fileListNames, List<Stream> data, DateTime changeDate, DateTime newDate, System.Action<DateTime> callbackaction, Boolean? wasActive)
        {
            // Each stream is rewound so the service reads it from the start, wherever
            // serialization left its position.
            foreach (var d in data)
                d.Seek(0, SeekOrigin.Begin) ;
            _service.PutSimulationFiles(sessionId, containerPath, fileListNames, changeDate, newDate, data,
                (e) =>
                {
                    if (e.ResponseCode == 200)
                    {
                        callbackaction(e.ChangeDate);
                        Deployment.Current.Dispatcher.BeginInvoke(
                            () =>
                            {
                                if (App.IsSimViewer)
                                    SetTitle("Session Viewer" + (App.IsLicensed ? " Full Licensed" : "") + " | " + _saveFilePath);
                            }
                        ) ;
                    }
                    else
                    {
                        Deployment.Current.Dispatcher.BeginInvoke(
                            () =>
                            {
                                Globals.ToastNotification.ShowMessage(e.ResponseMessage);
                            }
                        ) ;
                        // A null wasActive means the caller did not touch Active, so nothing is
                        // restored.
                        if (wasActive != null)
                            LogView.SimulationActivityFile.Active = wasActive.Value ;
                        IsBusy = false;
                        _ignoreDirty = false;
                        SetUploadEvent(false);
                    }
                }
            );
        }
        /// <summary>
        /// Resends the current models for every file name already in the catalog, skipping models
        /// that are null. It passes DateTime.MinValue (UTC) as the expected prior change date
        /// instead of the catalog's date.
        /// </summary>
        private void OverwriteFiles()
        {
            IsBusy = true;

            var sessionId = String.IsNullOrEmpty(_sessionId) ? Guid.NewGuid() : new Guid(_sessionId);
            var fileListNames = new List<string>();
            var data = new List<Stream>();
            bool? wasActive = null;

            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en");
            // Matching uses the file-name part of each catalog path, so "x/y/EventLog.xml" selects
            // the event log. Names other than the four handled here are ignored.
            foreach (string truePath in _sessionFiles.PathAndFileNames)
            {
                if (Path.GetFileName(truePath) == "EventLog.xml" && LogView.LogFile != null)
                {
                    fileListNames.Add("EventLog.xml");
                    data.Add(LogView.LogFile.ToXmlStream(true, SaveOptions.None, System.Text.Encoding.UTF8, EOLType.WindowsCRLF, _documents.OriginalEventLog.SerializationContext));
                }
                if (Path.GetFileName(truePath) == "SimulationActivity.xml" && LogView.SimulationActivityFile != null)
                {
                    wasActive = LogView.SimulationActivityFile.Active ;
                    LogView.SimulationActivityFile.Active = true;
                    fileListNames.Add("SimulationActivity.xml");
                    data.Add(LogView.SimulationActivityFile.ToXmlStream(true, SaveOptions.None, System.Text.Encoding.UTF8, EOLType.WindowsCRLF, _documents.SimulationActivity.SerializationContext));
                }
                if (Path.GetFileName(truePath) == "CPRCardData.xml" && LogView.CPRCardData != null)
                {
                    fileListNames.Add("CPRCardData.xml");
                    data.Add(LogView.CPRCardData.ToXmlStream(true, SaveOptions.None, System.Text.Encoding.UTF8, EOLType.WindowsCRLF, _documents.CprCardData.SerializationContext));
                }
                if (Path.GetFileName(truePath) == "OriginalEventLog.xml" && LogView.OriginalLogFile != null)
                {
                    fileListNames.Add("OriginalEventLog.xml");
                    data.Add(LogView.OriginalLogFile.ToXmlStream(true, SaveOptions.None, System.Text.Encoding.UTF8, EOLType.WindowsCRLF, _documents.OriginalEventLog.SerializationContext));
                }
            }

            System.Threading.Thread.CurrentThread.CurrentUICulture = _currentCulture;

            DateTime newFileDate = DateTime.UtcNow ;
            // serialization is complete, transmit
            SaveFiles(sessionId, "" , fileListNames, data, DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc), newFileDate.ToUniversalTime(), (dt) =>
            {
                // After an overwrite only the documents are reloaded. The catalog fetched earlier
                // stays in use, with its ChangeDate updated.
                Deployment.Current.Dispatcher.BeginInvoke(() => Globals.ToastNotification.ShowMessage(AppResources.FilesHasBeenSavedMessage));
                _sessionFiles.ChangeDate = dt;

                IsBusy = false;
                LoadFiles();
            }, wasActive);
        }

        //
        //--------------------------------------------------------------
        /// <summary>
        /// Retrieve a list of files - can be in sim viewer or in SIM
        /// </summary>
        //
        public void GetCatalogAndLoadFiles()
        {
            // On a 200 response the catalog replaces _sessionFiles and loading starts. Any other
            // code shows a message and leaves the previous catalog and documents in place.
            Action<DramevanServiceResult<Catalog>> action = (e) =>
            {
                if (e.ResponseCode == 200)
                {
                    _sessionFiles = e.Result;
                    LoadFiles();
                }
                else
                {
                    Globals.ShowMessage(AppResources.SimulationCatalogFetchErrorMessage);
                }
            };
            // File mode asks with Guid.Empty and session mode with the session id. With neither,
            // an empty catalog dated now is used, so every loader finds nothing and the defaults
            // are built.
            if (!String.IsNullOrEmpty(_saveFilePath))
                _service.GetSimulationCatalog(Guid.Empty, action);
            else if (!String.IsNullOrEmpty(SessionId))
                _service.GetSimulationCatalog(new Guid(SessionId), action);
            else
            {
                _sessionFiles = new Catalog();
                _sessionFiles.ChangeDate = DateTime.Now;
                _sessionFiles.PathAndFileNames = new List<String>() ;
                LoadFiles();
            }
        }
        //
        //--------------------------------------------------------------
        /// <summary>
        /// Retrieve the files given the list of filenames from CatalogResult
        /// </summary>
        /// 
        //
        private void LoadFiles()
        {
            // Resets the timeline helper and creates a fresh document set, so nothing from an
            // earlier load survives a reload.
            TimelineEventlogHelper.Reset();

            _documents = new DebriefViewDocuments() ;

            // Every document loader shares LoadXmlDocComplete as its completion callback.
            var callback = new AsyncCallback(LoadXmlDocComplete);
            _fileLoaders = new Dictionary<String, FileLoader>();

            _LoadFilesComplete = false;

            // Eleven documents are requested; any that the catalog does not list complete at once
            // as not found.
            _fileLoaders.Add("SimulationActivity.xml",  new FileLoader(callback, this, GetSessionFilePath("SimulationActivity.xml"))) ;
            _fileLoaders.Add("EventLog.xml",            new FileLoader(callback, this, GetSessionFilePath("EventLog.xml"))) ;
            _fileLoaders.Add("OriginalEventLog.xml",    new FileLoader(callback, this, GetSessionFilePath("OriginalEventLog.xml"))) ;
            _fileLoaders.Add("Scenario.xml",            new FileLoader(callback, this, GetSessionFilePath("Scenario.xml"))) ;
            _fileLoaders.Add("ScenarioInfo.xml",        new FileLoader(callback, this, GetSessionFilePath("ScenarioInfo.xml"))) ;
            _fileLoaders.Add("ScenarioPatient.xml",     new FileLoader(callback, this, GetSessionFilePath("ScenarioPatient.xml"))) ;
            _fileLoaders.Add("CPRCardData.xml",         new FileLoader(callback, this, GetSessionFilePath("CPRCardData.xml"))) ;
            _fileLoaders.Add("CPREvents.xml",           new FileLoader(callback, this, GetSessionFilePath("CPREvents.xml"))) ;
            _fileLoaders.Add("CPRGuidelines.xml",       new FileLoader(callback, this, GetSessionFilePath("CPRGuidelines.xml"))) ;
            _fileLoaders.Add("CPRWaves.xml",            new FileLoader(callback, this, GetSessionFilePath("CPRWaves.xml"))) ;
            _fileLoaders.Add("VitalSignsLog.xml",       new FileLoader(callback, this, GetSessionFilePath("VitalSignsLog.xml")));
            // Created before any loader starts, since completion callbacks may set it during the
            // BeginLoadFile loop below.
            _allLoaded = new ManualResetEvent(false) ;

            // Cleared here, so the load task waits on the media lookup only when
            // LoadXmlDocComplete creates it. That creation happens under the same lock and before
            // _allLoaded is set, so the task sees it once its first wait returns.
            _RetrieveMediaPlaybackUriDone = null ;
            // AllFilesLoaded therefore runs on a pool thread, not on the UI thread.
            Task.Factory.StartNew(() =>
            {
                _allLoaded.WaitOne() ;

                // We need to wait for the mediaplaybackuri to have been retrieved (because it is used to retrieve audio/video from the web server)
                if (_RetrieveMediaPlaybackUriDone != null)
                    _RetrieveMediaPlaybackUriDone.WaitOne() ;

                AllFilesLoaded() ;
            }) ;

            // Downloads start only after the waiting task and its event exist.
            foreach (var loader in _fileLoaders.Values)
                loader.BeginLoadFile() ;
        }

        /// <summary>
        /// Parses every fetched stream into its model in _documents. Each result is stored in
        /// success, but only the guidelines result changes what happens next.
        /// </summary>
        private void ParseXmlDocuments()
        {
            bool success ;
            success = false ;

            success = tryParseXmlDocument(_documents.CprCardData,           "CPRCardData.xml") ;

            success = tryParseXmlDocument(_documents.BlsResultEvents,       "CPREvents.xml") ;
            // Guidelines pass expectFailure, so a parse error is logged without a dialog; the
            // fallback parser follows.
            success = tryParseXmlDocument(_documents.Guidelines,            "CPRGuidelines.xml", true) ; 

            // Reset on every load. It becomes true only when the fallback parser produced the
            // guidelines.
            _usingSimpadBls = false ;
            if (!success)
            {
                success = tryParseSimpadBlsGuidelinesXml();
                _usingSimpadBls = success ;
            }

            success = tryParseXmlDocument(_documents.EventLog,              "EventLog.xml") ;

            // The original event log goes through its own path, which strips leading whitespace
            // before parsing.
            success = tryParseOriginalEventLogXml();

            success = tryParseXmlDocument(_documents.Scenario,              "Scenario.xml") ;
            success = tryParseXmlDocument(_documents.ScenarioInfo,          "ScenarioInfo.xml") ;
            success = tryParseXmlDocument(_documents.ScenarioPatient,       "ScenarioPatient.xml") ;
            success = tryParseXmlDocument(_documents.SimulationActivity,    "SimulationActivity.xml") ;
            success = tryParseXmlDocument(_documents.BlsResultWaves,        "CPRWaves.xml") ;

            success = tryParseXmlDocument(_documents.VitalSigns,            "VitalSignsLog.xml") ;

            // A blank simulation name is filled from the file path on the dispatcher. In session
            // mode with no path it stays blank.
            if (String.IsNullOrEmpty(LogView.SimulationActivityFile.SimulationName))
            {
                Deployment.Current.Dispatcher.BeginInvoke(
                    () =>
                    {
                        if (!String.IsNullOrEmpty(_saveFilePath))
                            LogView.SimulationActivityFile.SimulationName = Path.GetFileNameWithoutExtension(_saveFilePath);
                    }
                ) ;
            }
        }

        /// <summary>
        /// Returns true only if the catalog listed the file, a stream arrived and deserialization
        /// succeeded. Each stage sets its flag on the document as it passes, so a failure leaves
        /// the later flags false.
        /// </summary>
        private bool tryParseXmlDocument<DOCUMENT_TYPE>(DebriefViewDocument<DOCUMENT_TYPE> document, String id, bool expectFailure = false) where DOCUMENT_TYPE : XmlObjectBase
        {
            // Check document was loaded (that is whether input file was present)
            if (!_fileLoaders.ContainsKey(id))
                return false ;
            if (!_fileLoaders[id].FileFound)
                return false ;
            document.Found = true ;

            // Ensure the file stream is present, and any load error has been handled (i.e. nf our way of checking everything has loaded OK)
            Stream fs = _fileLoaders[id].FileStream;
            if (fs == null)
            {
                return false ;
            }
            document.LoadSuccess = true ;

            // Parse the document
            try
            {
                document.Xml.FromXmlStream(fs, document.SerializationContext) ;
            }
            catch (Exception e)
            {
                // Log
                Deployment.Current.Dispatcher.BeginInvoke(() => App.LogToServer(e));
                // Every failure is logged to the server. The error dialog is skipped only when the
                // caller expects failure.
                if (!expectFailure)
                    Deployment.Current.Dispatcher.BeginInvoke(() => Globals.WindowManager.ShowDialog(
                        new ErrorDialogViewModel(Dramevan.Shared.AppResources.DebriefView_ErrorOccurredMessage, "XML: " + e.ToString()), null, null));
                return false ;
            }

            // Successfully parsed
            document.SerializationSuccess = true ;
            return true ;
        }

        /// <summary>
        /// Second attempt at the guidelines with a different parser. It does anything only when the
        /// stream loaded but normal deserialization failed.
        /// </summary>
        private bool tryParseSimpadBlsGuidelinesXml()
        {
            if (_documents.Guidelines.SerializationSuccess)     // If we already managed to parse it, there's nothing to do
                return false ;

            if (!_documents.Guidelines.LoadSuccess)
                return false;

            try
            {
                Stream fs = _fileLoaders["CPRGuidelines.xml"].FileStream ;
                // The first parse left the stream at its end, so it is rewound before being read
                // again.
                fs.Position = 0 ;        // Reset document for parsing

                GuideLineSettings bls = DramevanPlayer.Helpers.BlsGuidelinesFallbackXmlParser.Create(fs);
                // The fallback result replaces the model object, so the Process steps see it just
                // as if the normal parse had worked.
                _documents.Guidelines.Xml = bls ;

                _documents.Guidelines.SerializationSuccess = true ;
            }
            catch (Exception e)
            {
                // Log
                Deployment.Current.Dispatcher.BeginInvoke(() => App.LogToServer(e));
                Deployment.Current.Dispatcher.BeginInvoke(() => Globals.WindowManager.ShowDialog(
                    new ErrorDialogViewModel(Dramevan.Shared.AppResources.DebriefView_ErrorOccurredMessage, "XML: " + e.ToString()), null, null));
                return false ;
            }

            return true ;
        }

        /// <summary>
        /// Unlike tryParseXmlDocument, Found is set only when a stream exists. A listed but failed
        /// download therefore counts as not found, and ProcessOrCreateOriginalEventLog then builds
        /// a copy from the current log.
        /// </summary>
        private bool tryParseOriginalEventLogXml()
        {
            if (!_fileLoaders.ContainsKey("OriginalEventLog.xml"))
                return false;
            Stream fsOriginalLog = _fileLoaders["OriginalEventLog.xml"].FileStream;
            if (fsOriginalLog == null)
                return false;

            _documents.OriginalEventLog.Found = true ;
            try
            {
                // NOTE: We are doing this a different way (via stream), so we can fix the trailing line issue
                // (If we fix on serialization the original file checksum doesn't match - important for OriginalEventLogFile)
                String xml = CleanXml(fsOriginalLog);
                // LoadSuccess is set only after this parse, so a parse error leaves both
                // LoadSuccess and SerializationSuccess false.
                _documents.OriginalEventLog.Xml.FromXml(xml, _documents.OriginalEventLog.SerializationContext);

                _documents.OriginalEventLog.LoadSuccess = true ;
            }
            catch (Exception e)
            {
                // Log
                Deployment.Current.Dispatcher.BeginInvoke(() => App.LogToServer(e));
                Deployment.Current.Dispatcher.BeginInvoke(() => Globals.WindowManager.ShowDialog(
                    new ErrorDialogViewModel(Dramevan.Shared.AppResources.DebriefView_ErrorOccurredMessage, "XML: " + e.ToString()), null, null));
                return false ;
            }

            _documents.OriginalEventLog.SerializationSuccess = true ;
            return true ;
        }
        //
        //----------------------------------------------
        //------------------------
        private void LoadXmlDocComplete(IAsyncResult ar)
        {    
            // Runs on every document loader completion. The lock keeps the start of the media
            // lookup and the completion flag consistent across callback threads.
            lock (_documentLoaderCompleteSync)      // Prevent threads 
            {
                // In sim-manager mode the playback URI lookup starts as soon as
                // SimulationActivity.xml has completed, even while other files are still
                // downloading.
                if (App.SimViewInSimManager && _mediaPlaybackUri == null && _fileLoaders["SimulationActivity.xml"].IsCompleted)
                {
                    if (_RetrieveMediaPlaybackUriDone == null)      // Prevents retrieval from being run multiple times
                    {
                        _RetrieveMediaPlaybackUriDone = new ManualResetEvent(false);
                        RetrieveMediaPlaybackUri(_fileLoaders["SimulationActivity.xml"].FileStream);
                    }
                }

                // For now, wait on all files being loaded to finish
                // - some files are not strictly required, but as the parsing of documents now relies on the browser cookie, we need to wait

                bool allCompleted = _fileLoaders.Values.Any((loader) => !loader.IsCompleted) ;
                // allCompleted is true while any loader is still pending, so the method returns
                // until the last loader finishes.
                if (allCompleted)
                    return;

                // If two callbacks both see everything completed, only the first sets the event.
                if (!_LoadFilesComplete)
                    _LoadFilesComplete = true ;
                else
                    return;
                _allLoaded.Set();
            }
        }

        /// <summary>
        /// The order of the Process calls matters. The simulation activity sets the recording start
        /// and end that the event log uses for its minimum time and recording items. The event log
        /// must exist before BLS events are added to it, and BLSResult must exist before waveforms
        /// are fetched.
        /// </summary>
        private void AllFilesLoaded()
        {
            ParseXmlDocuments();

            // Do controlling process of load
            ProcessSimulationActivityFile();
            ProcessEventLog() ;
            ProcessBLSResult();
            ProcessScenario() ;
            ProcessScenarioInfo() ;
            ProcessScenarioPatient() ;
            ProcessCPRCardData() ;
            ProcessVitalSigns();
            ProcessScxScenario() ;

            // If we have a bls results file, we need to retrieve waveforms menmtiond within
            if (LogView.BLSResult != null)
                LoadWaveForms() ;
            else
                DoPostLoadInit() ;
        }

        /// <summary>
        /// Only waveforms whose Type is "comp", in any case, and that name an external file get a
        /// loader. The file is looked up in the catalog like the main documents.
        /// </summary>
        private void LoadWaveForms()
        {
            _waveFormLoaders = new Dictionary<WaveForm, FileLoader>() ;
            AsyncCallback callback = LoadWaveFormsComplete;
            
            foreach (WaveForm waveForm in LogView.BLSResult.WaveForms.WaveFormCol)
            {
                if (waveForm.Type.ToLowerInvariant().CompareTo("comp") == 0 && (!String.IsNullOrEmpty(waveForm.ExternalFile.FileName)))
                {
                    _waveFormLoaders.Add(waveForm, new FileLoader(callback, this, GetSessionFilePath(waveForm.ExternalFile.FileName))) ;
                }
            }

            if (_waveFormLoaders.Count > 0)
            {
                // Reset so that LoadWaveFormsComplete can set it once for this phase.
                _LoadFilesComplete = false ;       // Reset flag for load count check

                foreach (FileLoader loader in _waveFormLoaders.Values)
                    loader.BeginLoadFile() ;
            }
            else
                DoPostLoadInit() ;
        }

        private void LoadWaveFormsComplete(IAsyncResult ar)
        {
            lock (_waveFormLoaderCompleteSync)      // Prevent threads 
            {
                // Same pending check as the document callback: it returns until every waveform
                // loader has completed.
                bool allCompleted = _waveFormLoaders.Values.Any((loader) => !loader.IsCompleted) ;
                if (allCompleted)
                    return;

                if (!_LoadFilesComplete)
                    _LoadFilesComplete = true ;
                else
                    return;
            }

            // Temporary - so we don't modify data within data model, but does break normal, could cause issues with fileloader disposal?
            foreach (KeyValuePair<WaveForm, FileLoader> kvp in _waveFormLoaders)
            {
                // Only the first pair enumerated is used. Its stream is null if the download
                // failed or the catalog did not list the file.
                Tuple<WaveForm,Stream> waveFormStreamTuple = new Tuple<WaveForm, Stream>(kvp.Key, kvp.Value.FileStream) ;
                LogView.BLSResult.CompressionWaveData = waveFormStreamTuple ;
                break ;
            }

            DoPostLoadInit();
        }

        /// <summary>
        /// Final load steps, run after the documents and any waveforms are in place.
        /// </summary>
        private void DoPostLoadInit()
        {
            // We want compressions to be processed
            if (LogView.BLSResult != null)
                LogView.BLSResult.ProcessBLSCompressions();

            UpdateLogViewManikinName();

            // For logs where LogHelper.IsSimpad is true, adjusted time is rebased on the log's
            // base time rather than on the recording start set in ParseRecordings.
            if (LogHelper.IsSimpad(LogView.LogFile))
            {
                DramevanPlayer.Helpers.TimeHelper.InitializeAdjustedDateTime(LogHelper.GetBasetime(LogView.LogFile), false);
            }


            Toolbar.IsPrintable = true;

            InitializeTimelineViewAndLogView();

            // Checksums are taken after all load-time edits, so those edits become part of the
            // baseline that CheckIfFilesAreDirty compares against.
            UpdateChecksums();

            // We need to force updates of the Compression[X] display time for the compressions, they may have been inserted before the first compression timestamp
            if (LogView.BLSResult != null)
                LogView.BLSResult.Refresh() ;
        }

        /// <summary>
        /// Stores MD5 hashes of the serialized event log, simulation activity and card data. A null
        /// model leaves its previous checksum untouched.
        /// </summary>
        private void UpdateChecksums()
        {
            if (LogView == null)
                return ;

            if (LogView.LogFile != null)
                LogView.LogFileCheckSum = MD5Core.GetHashString(LogView.LogFile.ToXml(true, SaveOptions.None, EOLType.WindowsCRLF, _documents.EventLog.SerializationContext)) ;

            if (LogView.SimulationActivityFile != null)
                LogView.SimulationActivityFileCheckSum = MD5Core.GetHashString(LogView.SimulationActivityFile.ToXml(true, SaveOptions.None, EOLType.WindowsCRLF, _documents.SimulationActivity.SerializationContext)) ;

            if (LogView.CPRCardData != null)
                LogView.CPRCardDataCheckSum = MD5Core.GetHashString(LogView.CPRCardData.ToXml(true, SaveOptions.None, EOLType.WindowsCRLF, _documents.CprCardData.SerializationContext)) ;
        }

        private void UpdateLogViewManikinName()
        {
            //Having to initialize over and over again breaks the log file. Just need to ensure we only do this once.
            if (null == LogView)
                return;
            if (null == LogView.BLSResult)
                return;
            if (null == LogView.LogFile)
                return;
            // Sets ManikinUsed from the BLS manikin type only when it is empty, so calls after it
            // is set change nothing.
            if (String.IsNullOrEmpty(LogView.LogFile.ManikinUsed))
            {
                LogView.LogFile.ManikinUsed = LogView.BLSResult.ManikinType.ToString();
                LogView.Refresh();
            }
        }

        /// <summary>
        /// Scenario, ScenarioInfo and ScenarioPatient follow one pattern. Not found leaves the
        /// model unset; parsed copies the model to LogView; found but unparsed shows a message,
        /// except for ScenarioInfo, which stays silent.
        /// </summary>
        private void ProcessScenario()
        {
            Console.WriteLine("Loading Scenario") ;

            var result = GetSessionFilePath("Scenario.xml");
            if (!_documents.Scenario.Found)
            {
                LogView.ScenarioFileLoaded = false;
                return;
            }

            if (_documents.Scenario.SerializationSuccess)
            {
                LogView.ScenarioFile = _documents.Scenario.Xml ;
                LogView.ScenarioFileLoaded = true;
            }
            else
            {
                Globals.ShowMessage(AppResources.SimulationActivityFetchErrorMessage);
            }
        }

        //
        //------------------------
        // Queries what Media playback server we should be using from BeaconLink (must be done after App.xml received/valid)
        private void RetrieveMediaPlaybackUri(Stream s)
        {
            // Fetches the playback base URI through the beacon link for the simulation's ServerId.
            // The outer finally signals _RetrieveMediaPlaybackUriDone when no request was started;
            // once one is started, the response callback's finally signals it.
            bool success = false ;
            try
            {
                // A separate model is parsed here, so the main document set is untouched. The
                // stream is then rewound for the normal parse in ParseXmlDocuments.
                DebriefViewDocument<Simulation> document = new DebriefViewDocument<Simulation>( new Simulation()) ;

                // s must be parsed first, as the ServerId we require is within SimulationActivity.xml
                try
                {
                    document.Xml.FromXmlStream(s, document.SerializationContext) ;
                    s.Seek(0, SeekOrigin.Begin) ;
                } catch (Exception) {
                    return ;
                }
                Simulation activity = document.Xml ;
                // With no recording devices no lookup is made, and the default URI logic in
                // SetupCameras applies.
                if (activity.Recordings.DeviceCol.Count() > 0)   // Only if we have media
                {
                    if (!activity.IsValidServerId)
                        return ;

                    // The request has the form "<beacon link>?ServerId=<id>".
                    string beaconLink = App.SimViewBeaconLink, requestString = String.Format("{0}?ServerId={1}", beaconLink, activity.ServerId) ;

                    // Call the server, to obtain a mediaPlaybackUri (using System.Net instead of Hammock as we now want to do this in the background)
                    var webrequest = WebRequest.Create(requestString) ;
                    webrequest.Method = "GET" ;
                    success = true ; 
                    webrequest.BeginGetResponse(new AsyncCallback((asyncResult) => 
                    {
                        try
                        {
                            HttpWebResponse response = (HttpWebResponse)webrequest.EndGetResponse(asyncResult);
                            if (response.StatusCode == HttpStatusCode.OK)
                            {
                                // The response body is read as JSON with a LocalUrl field.
                                System.Json.JsonObject obj = (System.Json.JsonObject)System.Json.JsonValue.Load(response.GetResponseStream());
                                string localUrl = (string)obj["LocalUrl"];
                                // A non-empty LocalUrl other than the fixed default local address
                                // is used only if that host answers. Otherwise _mediaPlaybackUri
                                // stays null.
                                if (localUrl.Count() > 0 && !localUrl.Equals("http://localhost/simview/"))
                                {
                                    // The simview host will not respond if running as a packaged app, so we need to ping the host to see if it is running
                                    // If it is not, we keep the default playback URL
                                    if (PingSimviewHost(localUrl))
                                        _mediaPlaybackUri = localUrl;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            Deployment.Current.Dispatcher.BeginInvoke(
                                () => Globals.WindowManager.ShowDialog(
                                    new DialogViewModel(Dramevan.Shared.AppResources.SimManagerNoVideoWarningTitle,
                                                        "Exception in web response",
                                                        Dramevan.Shared.AppResources.DialogViewOKButtonText, null, null), null, null)
                            ) ;
                        }
                        finally
                        {
                            _RetrieveMediaPlaybackUriDone.Set() ;
                        }

                    })
                    , null) ;
                }

            }
            finally
            {
                if (!success)
                    _RetrieveMediaPlaybackUriDone.Set() ;
            }

            return ;
        }

        /// <summary>
        /// Blocks the calling thread until the request completes; here that is the beacon response
        /// callback thread. Any response that EndGetResponse returns without throwing counts as
        /// reachable, whatever its status.
        /// </summary>
        private bool PingSimviewHost(String url)
        {
            var webrequest = WebRequest.Create(url);
            webrequest.Method = "GET";

            ManualResetEvent pingthehost = new ManualResetEvent(false);
            bool returnvalue = false;
            webrequest.BeginGetResponse(new AsyncCallback((asyncResult) =>
            {
                try
                {
                    // The response will either fail if the server is not running, or we receive and ignore it
                    HttpWebResponse response = (HttpWebResponse)webrequest.EndGetResponse(asyncResult);
                    returnvalue = true;
                }
                catch (Exception)
                {
                }
                finally
                {
                    pingthehost.Set();
                }
            }), null);
            pingthehost.WaitOne();
            return returnvalue;
        }

        /// <summary>
        /// Installs the parsed SimulationActivity in LogView, or builds an in-memory one when the
        /// file is absent. A file that was found but failed to parse shows a message and stops
        /// there.
        /// </summary>
        private void ProcessSimulationActivityFile()
        {
            Console.WriteLine("Loading Simulation Activity file") ;

            var result = GetSessionFilePath("SimulationActivity.xml");
            if (_documents.SimulationActivity.Found)
            {
                if (_documents.SimulationActivity.SerializationSuccess)
                {
                    Simulation activity = _documents.SimulationActivity.Xml ;
                    activity.IsValidCourseName = true;
                    activity.IsValidClassName = true;
                    LogView.SimulationActivityFile = activity;
                    LogView.SimulationActivityFileLoaded = true;
                    // With no PutEndpoint configured, opening a session marks it active and saves
                    // that at once through SetSimulationActive.
                    if (String.IsNullOrEmpty(App.PutEndpoint))
                        SetSimulationActive();

                    // Recordings feed the sync mapper and the timeline before SetupCameras, which
                    // reads LogView.SimulationActivityFile's devices.
                    if (!App.PreventVideo)
                    {
                        if (LogView.SimulationActivityFile.Recordings != null && LogView.SimulationActivityFile.Recordings.DeviceCol.Count > 0)
                        {
                            List<DeviceRecording> recordings = ParseRecordings(LogView.SimulationActivityFile.Recordings);
                            _videoSyncManager.Mapper.Recordings = recordings;
                            TimeLineView.Recordings = recordings;
                            Toolbar.VideoPartsVisible = true;
                            SetupCameras();
                        }
                    }

                    // A session without an event log gets a generated default one.
                    if (!_documents.EventLog.Found)
                        CreateDefaultEventLog() ;
                }
                else
                {
                    Globals.ShowMessage(AppResources.SimulationActivityFetchErrorMessage);
                    return;
                }
            }
            else   // now we couldn't find the file - we produce our own SimulationActivity object to pass around - we no longer write this out
            {
                // Created defaults to now. It is then taken from the event log's session date if
                // readable, and failing that from the EpochTimeInMsec parameter of the first
                // EventLogSet BLS event.
                Simulation sim = _documents.SimulationActivity.Xml ;
                XmlDateTime now = new XmlDateTime(DateTime.UtcNow);
                sim.Created = now;

                // Use the session date of the log file as creation date where it is available
                if (_documents.EventLog != null && _documents.EventLog.Xml != null)
                {
                    try
                    {
                        // AsUtcDateTime is read first, so an out-of-range date throws before
                        // Created is replaced, and the "now" value stays for the fallback check.
                        DateTime logFileDateTime = _documents.EventLog.Xml.SessionDateTime_UTC.AsUtcDateTime;
                        sim.Created = _documents.EventLog.Xml.SessionDateTime_UTC;
                    }
                    catch (ArgumentOutOfRangeException e)
                    {
                        LoggerManager.LogException(e);
                    }
                }

                // Fallback, the log file has no usable date, so we will try to extract a date from the BLS events
                if (sim.Created == now && _documents.BlsResultEvents != null && _documents.BlsResultEvents.Xml != null)
                {
                    // Reached only while Created still equals "now", which means the event log
                    // supplied no date.
                    var bailedEvent = _documents.BlsResultEvents.Xml.EvtCol.Where(x => x.Type == Zalrevel.UnifiedLogLib.Enumerations.TYPEEvent.EventLogSet).FirstOrDefault();
                    if (bailedEvent != null)
                    {
                        var epochParam = bailedEvent.ParamCol.Where(x => x.Type == Zalrevel.UnifiedLogLib.Enumerations.TYPEEventParam.EpochTimeInMsec).FirstOrDefault();
                        if (epochParam != null)
                        {
                            XmlDateTime dt = new XmlDateTime();
                            dt.ParseXSDDateTime(epochParam.Value);
                            sim.Created = dt;
                        }
                    }
                }

                LogView.SimulationActivityFile = sim ;
                LogView.SimulationActivityFileLoaded = true;

                // The built object is marked active and is not written out.
                LogView.SimulationActivityFile.Active = true ;
            }
        }


        private void SetSimulationActive()
        {
            if (!LogView.SimulationActivityFile.Active && !LogView.IsSimViewer) //don't need to set anything if active already, or if we are now operating through sim viewer
            {
                LogView.SimulationActivityFile.Active = true;
                DateTime now = DateTime.UtcNow;
                var filesToSave = new List<string>();
                filesToSave.Add("SimulationActivity.xml");
                var data = new List<Stream>();
                data.Add(LogView.SimulationActivityFile.ToXmlStream());
                Action<DateTime> action = (dt) =>
                {
                    LogView.SimulationActivityFileCheckSum = MD5Core.GetHashString(LogView.SimulationActivityFile.ToXml(true, SaveOptions.None, EOLType.WindowsCRLF, _documents.SimulationActivity.SerializationContext));
                    _sessionFiles.ChangeDate = dt;
                };

                // Saves SimulationActivity.xml alone, with the catalog's change date. On success
                // the callback refreshes its checksum and stores the returned date; wasActive is
                // null, so a failure leaves Active true.
                SaveFiles(Guid.Parse(_sessionId), String.Empty, filesToSave, data, _sessionFiles.ChangeDate, now.ToUniversalTime(), action, null);
            }
        }

        /// <summary>
        /// Makes two passes over every file of every device. The first finds the earliest Start and
        /// the latest End; the second turns each file into a DeviceRecording on the timeline scale.
        /// </summary>
        private List<DeviceRecording> ParseRecordings(Recordings recordings)
        {
            // Start begins at the current tick count and end at 0, so with no files the recording
            // start keeps that value and the end stays 0.
            Int64 startTime = DateTime.UtcNow.Ticks;
            Int64 endTime = 0;
            List<DeviceRecording> returnlist = new List<DeviceRecording>();

            foreach (Device device in recordings.DeviceCol)
            {
                foreach (Files files in device.FilesCol)
                {
                    foreach (Zalrevel.SimulationLib.File file in files.FileCol)
                    {
                        if (file.Start < startTime) startTime = file.Start;
                        if (file.End > endTime) endTime = file.End;
                    }
                }
            }
            TimeHelper.InitializeAdjustedDateTime(startTime, true);

            //the recording data will be adjusted by the start time so the above initialization needs to happen first
            TimelineEventlogHelper.RecordingStart = startTime;
            TimelineEventlogHelper.RecordingEnd = endTime;

            foreach (Device device in recordings.DeviceCol)
            {
                foreach (Files files in device.FilesCol)
                {
                    foreach (Zalrevel.SimulationLib.File file in files.FileCol)
                    {
                        var recording = new DeviceRecording();
                        recording.DeviceId = device.Id.IntValue();
                        recording.DeviceName = device.DeviceName;

                        recording.RecordingId = file.Id;
                        recording.StartTime = (int)TimeHelper.ConvertToTimeLineTimeStamp(file.Start);

                        recording.EndTime = (int)TimeHelper.ConvertToTimeLineTimeStamp(file.End);

                        // Media types other than video and audio leave Type at its default.
                        switch (device.MediaType)
                        {
                            case Zalrevel.SimulationLib.Enumerations.MediaType.Video:
                                recording.Type = DramevanPlayer.Model.MediaType.Video;
                                break;
                            case Zalrevel.SimulationLib.Enumerations.MediaType.Audio:
                                recording.Type = DramevanPlayer.Model.MediaType.Audio;
                                break;
                        }
                        returnlist.Add(recording);
                    }
                }
            }
            return returnlist;
        }

        /// <summary>
        /// An absent card-data file is silent. A parse failure shows the same message resource used
        /// for a failed simulation activity.
        /// </summary>
        private void ProcessCPRCardData()
        {
            Console.WriteLine("Loading CPR Card Data") ;

            if (!_documents.CprCardData.Found)
            {
                return;
            }

            if (_documents.CprCardData.SerializationSuccess)
            {
                LogView.CPRCardData = _documents.CprCardData.Xml ;
                LogView.CPRCardDataLoaded = true;
            }
            else
            {
                Globals.ShowMessage(AppResources.SimulationActivityFetchErrorMessage);
            }
        }

        /// <summary>
        /// Builds a BLSResultViewModel from CPREvents.xml, then attaches the guidelines and the
        /// wave list.
        /// </summary>
        private void ProcessBLSResult()
        {
            Console.WriteLine("Loading BLS Result") ;

            if (!_documents.BlsResultEvents.Found)
            {
                return ;
            }

            if (_documents.BlsResultEvents.SerializationSuccess)
            {
                BLSResultViewModel result = new BLSResultViewModel();

                BLSResultParser.Parse(result, _documents.BlsResultEvents.Xml) ;

                LogView.BLSResult = result;
                LogView.BLSResultLoaded = true;
                // When result.IsRqiOrHeartcode is true the log is marked as not loaded. Other
                // results add their AED and rhythm events to a generated log.
                if (result.IsRqiOrHeartcode)
                {
                    LogView.LogFileLoaded = false;
                }
                else
                {
                    AddBLSEventsToLog();
                }

                // Parse Guidelines
                ProcessBLSResultGuidelines() ;

                // Process again, once we have identified/parsed the wavefiles
                ProcessLoadCPRWaveFile();
            }
            else
            {
                Globals.ShowMessage(AppResources.SimulationBLSResultsFetchErrorMessage);
            }
        }

        /// <summary>
        /// Vital signs go only to the timeline. InitializeTimelineViewAndLogView later checks
        /// whether they were set.
        /// </summary>
        private void ProcessVitalSigns()
        {
            Console.WriteLine("Loading VitalSigns") ;
            if (!_documents.VitalSigns.Found)
                return;

            if (_documents.VitalSigns.SerializationSuccess)
            {
                TimeLineView.VitalSigns = _documents.VitalSigns.Xml ;
            }
        }

        /// <summary>
        /// Attaches the wave list that LoadWaveForms later scans for compression waveforms.
        /// </summary>
        private void ProcessLoadCPRWaveFile()
        {
            Console.WriteLine("Loading BLS Result CPRWavefile") ;

            if (!_documents.BlsResultWaves.Found)
                return ;

            if (_documents.BlsResultWaves.SerializationSuccess)
            {
                WaveFormList wf = _documents.BlsResultWaves.Xml ;
                LogView.BLSResult.WaveForms = wf;
            }
        }

        /// <summary>
        /// Guidelines come from whichever parser succeeded in ParseXmlDocuments.
        /// </summary>
        void ProcessBLSResultGuidelines()
        {
            Console.WriteLine("Loading BLS Result guidelines") ;

            if (!_documents.Guidelines.Found)
                return  ;
            
            if (!_documents.Guidelines.SerializationSuccess)
                return;

            GuideLineSettings settings = _documents.Guidelines.Xml ;
            LogView.BLSResult.Guidelines = settings ;
        }

        private void ProcessScenarioPatient()
        {
            Console.WriteLine("Loading ScenarioPatient") ;
            var result = GetSessionFilePath("ScenarioPatient.xml");
            if (!_documents.ScenarioPatient.Found)
                return;

            if (_documents.ScenarioPatient.SerializationSuccess)
            {
                LogView.ScenarioPatientFile = _documents.ScenarioPatient.Xml ;
                LogView.ScenarioPatientFileLoaded = true;
                // A picture file name starts an image load from the session files.
                if (!String.IsNullOrEmpty(_documents.ScenarioPatient.Xml.PictureFile))
                    LoadScenarioPatientImage(_documents.ScenarioPatient.Xml.PictureFile);
            }
            else
            {
                Globals.ShowMessage(AppResources.SimulationScenarioPatientLoadErrorMessage);
            }
        }

        /// <summary>
        /// Publishes whether any catalog path has an extension ending in "scx", as "Case.scx" does.
        /// </summary>
        private void ProcessScxScenario()
        {
            var result = _sessionFiles.PathAndFileNames.Where(filePath => Path.GetExtension(filePath).EndsWith("scx")).LastOrDefault();
            _hasPcxFile = !(null == result);
            var message = new ScxDetectedMessage { ScxDetected = _hasPcxFile };
            _events.Publish(message);
        }

        /// <summary>
        /// First try to load the patient image from the session files;
        /// if the file doesn't exist or no image is returned, load the default patient image.
        /// </summary>
        private void LoadScenarioPatientImage(string filename)
        {
            Console.WriteLine("Loading Scenario Patient") ;

            // A 200 response with a stream shows that image, and a 200 with no stream uses the
            // built-in placeholder. Other codes leave the image as it was, and a name missing from
            // the catalog goes straight to the placeholder.
            var result = GetSessionFilePath(filename);
            if (result.Found)
            {
                Action<DramevanServiceResult<Stream>> callbackAction = (e) =>
                {
                    if (e.ResponseCode == 200)
                    {
                        if (e.Result != null)
                        {
                            // BitmapImage is created on the UI thread, hence the dispatcher.
                            Deployment.Current.Dispatcher.BeginInvoke(() =>
                            {
                                BitmapImage img = new BitmapImage();
                                img.SetSource(e.Result);
                                LogView.ScenarioPatientImage = img;
                            });
                        }
                        else
                            LoadFallbackPatientImage() ;
                    }
                };
                GetFile(result.Path, callbackAction);
            }
            else
                LoadFallbackPatientImage() ;
        }

        private void LoadFallbackPatientImage()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                BitmapImage img = new BitmapImage();
                // Loaded from a resource embedded in this assembly.
                var resInfo = System.Windows.Application.GetResourceStream(new Uri("DramevanPlayer;component/Images/PatientDummyProfile.png", UriKind.Relative));
                img.SetSource(resInfo.Stream);
                LogView.ScenarioPatientImage = img;
            });
        }

        private void ProcessScenarioInfo()
        {
            Console.WriteLine("Loading Scenario Info") ;

            var result = GetSessionFilePath("ScenarioInfo.xml");
            if (!_documents.ScenarioInfo.Found)
                return;

            if (!_documents.ScenarioInfo.SerializationSuccess)
                return ;

            LogView.ScenarioInfoFile = _documents.ScenarioInfo.Xml ;
            LogView.ScenarioInfoFileLoaded = true;
        }

        /// <summary>
        /// Installs the parsed EventLog: fills missing timestamps, sets up the timeline helpers and
        /// the translation language, and fixes LogItemMinTime. It then adds generated items to
        /// empty or server-generated logs and sets up fast-forwards and the original log.
        /// </summary>
        private void ProcessEventLog()
        {
            Console.WriteLine("Loading Event Log") ;

            var result = GetSessionFilePath("CPREvents.xml");

            result = GetSessionFilePath("EventLog.xml");
            if (_documents.EventLog.Found)
            {
                if (_documents.EventLog.SerializationSuccess)
                {
                    Log convertedFile = _documents.EventLog.Xml ;
                    LogHelper.UpdateMissingTimestamps(convertedFile, null);
                    TimelineEventlogHelper.Initialize(convertedFile);
                    string culture = _currentCulture.Name;
                    // Log text is translated into the culture chosen from the lang cookie.
                    ResourcesManager.LogFileInstance.SetTranslatorLanguageToUse(culture);

                    LogView.LogFile = convertedFile;
                    TimeLineView.LogFile = LogView.LogFile;
                    LogView.LogFileLoaded = true;

                    if (!_documents.SimulationActivity.Found && LogView.LogFile.LogElements.LogElementCol.Count > 0)        // We used SimulationActivity to create scenarios first - but may as well do both (cheaper than ValidateSessionCatalog in relation to time) so no problem
                    {
                        // A log with no elements takes its minimum time from SetLogItemMinTime
                        // below instead.
                        long minTimeStamp = LogView.LogFile.LogElements.LogElementCol.Min(x => x.IsValidTimestamp ? x.Timestamp : Int64.MaxValue);
                        // If every timestamp is invalid, Min yields Int64.MaxValue; the element
                        // with the smallest When_msec then supplies the time through TimeHelper.
                        if (minTimeStamp == Int64.MaxValue)
                        {
                            var item = LogView.LogFile.LogElements.LogElementCol.OrderBy(x => x.When_msec).FirstOrDefault();
                            minTimeStamp = TimeHelper.GetLogElementTypeTimeStamp(item, LogView.LogFile, true) ;
                        }
                        // The minimum is read as a Windows file time, the same format that
                        // ToFileTimeUtc produces elsewhere in this class.
                        LogView.LogItemMinTime = DateTime.FromFileTimeUtc(minTimeStamp);
                    }
                    else
                    {
                        // With a SimulationActivity present, or an empty log, the minimum time
                        // comes from the recording start or from the log's session date.
                        SetLogItemMinTime(LogView.LogFile);
                    }

                    // Logs that are empty or generated by SIMVIEWSERVER get recording status and
                    // instruction items and are relabelled DEBRIEFVIEWER, the label that
                    // AddBLSEventsToLog checks.
                    if (LogView.LogFile.LogElements.LogElementCol.Count == 0 || LogView.LogFile.GeneratedBy == "SIMVIEWSERVER")
                    {
                        AddRecordingStatusLogItems(LogView.LogFile, LogView.LogItemMinTime, TimelineEventlogHelper.RecordingEnd != 0 ? DateTime.FromFileTimeUtc(TimelineEventlogHelper.RecordingEnd) : DateTime.MinValue, _videoSyncManager.Mapper.Pauses);
                        AddLogItemInstructions(LogView.LogFile, LogView.LogItemMinTime);
                        LogView.LogFile.GeneratedBy = "DEBRIEFVIEWER";
                        LogView.RefreshLog();
                    }

                    // Fast-forward ranges come from the final log, after any generated items were
                    // added.
                    _videoSyncManager.Mapper.InitializeFastforwards(LogView.LogFile);

                    ProcessOrCreateOriginalEventLog();
                }
                else
                {
                    Globals.ShowMessage(AppResources.SimulationEventLogLoadErrorMessage);
                }
            }
            else
            {
                CreateDefaultEventLog() ;
            }
        }

        private void AddBLSEventsToLog()
        {
            // The log file is sometimes empty when there is BLS data. Add these events for the AHA metronome events
            if (LogView.LogFile.GeneratedBy == "DEBRIEFVIEWER" && !_sessionFiles.PathAndFileNames.Contains("EventLog.xml")
                && LogView.BLSResult != null && LogView.LogFile != null)
            {
                // Runs only for a log generated here: GeneratedBy is DEBRIEFVIEWER and the catalog
                // has no EventLog.xml. It replaces that log's items with BLS events.
                if (LogView.BLSResult.Events != null || LogView.BLSResult.Shocks != null)
                {
                    List<BLSEvent> eventList = new List<BLSEvent>();
                    eventList.AddRange(LogView.BLSResult.Events);
                    eventList.AddRange(LogView.BLSResult.Shocks); // just has the default type so it wont create any events.

                    if (eventList.Count > 0)
                    {
                        // Clearing removes the recording and instruction items added earlier, so
                        // the rebuilt log holds only items derived from BLS data.
                        LogView.LogFile.LogElements.LogElementCol.Clear();

                        // The first element that relates to any compression is the earliest in time (current and depths).
                        Compression c = LogView.BLSResult.Compressions.OrderBy(x => x.Msecs).FirstOrDefault();
                        // Timestamp example: with LogItemMinTime at 10:00:00 and a first
                        // compression at 1500 ms, the item lands at 10:00:01.5 as a file time,
                        // less TimelineEventlogHelper.Offset.
                        if (null != c)
                        {
                            LogView.LogFile.LogElements.LogElementCol.Add(new LogElementType
                            {
                                When_msec = (int)c.Msecs,
                                LogItem = new AnyLogItemType { event_ = new EventType { EventId = "CPR Started" } },
                                Timestamp = LogView.LogItemMinTime.AddMilliseconds((double)c.Msecs).ToFileTimeUtc() - TimelineEventlogHelper.Offset
                            });
                        }


                        foreach (BLSEvent e in eventList)
                        {
                            string eventId = AddBLSEventsToLog_GetEventId(e);
                            LogElementType item = new LogElementType()
                            {
                                When_msec = (int)e.Msecs,
                                LogItem = new AnyLogItemType() { event_ = new EventType() { EventId = eventId } },
                                Timestamp = LogView.LogItemMinTime.AddMilliseconds((double)e.Msecs).ToFileTimeUtc() - TimelineEventlogHelper.Offset
                            };
                            LogView.LogFile.LogElements.LogElementCol.Add(item);
                        }
                    }
                    LogView.RefreshLog();
                }
            }
        }

        /// <summary>
        /// Maps AED and ECG event types to the text shown in the log.
        /// </summary>
        private string AddBLSEventsToLog_GetEventId(BLSEvent e)
        {
            switch (e.EventType)
            {
                case (BLSEvent.BLSEventType.AED_OKPad): return "OK Pad Placement";
                case (BLSEvent.BLSEventType.AED_NotOKPad): return "Not OK Pad Placement";
                case (BLSEvent.BLSEventType.AED_ShockAdvised): return "Shock Advised";
                case (BLSEvent.BLSEventType.AED_NoShockAdvised): return "No Shock Advised";
                case (BLSEvent.BLSEventType.AED_Error): return "Error";
                case (BLSEvent.BLSEventType.AED_ShockGiven): return "Shock Given";
                case (BLSEvent.BLSEventType.AED_MotionStart): return "Motion Artifact";

                case (BLSEvent.BLSEventType.AED_ECG_ASYSTOLE): return "Asystole";
                case (BLSEvent.BLSEventType.AED_ECG_NoECGRhythm): return "No ECG";
                case (BLSEvent.BLSEventType.AED_ECG_NSR): return "Sinus";
                case (BLSEvent.BLSEventType.AED_ECG_PEA): return "PEA";
                case (BLSEvent.BLSEventType.AED_ECG_VFIB): return "VF";
                case (BLSEvent.BLSEventType.AED_ECG_VTFAST): return "VT Fast";
                case (BLSEvent.BLSEventType.AED_ECG_VTSLOW): return "VT Slow";
                case (BLSEvent.BLSEventType.AED_ECG_BRADYCARDIA): return "Bradycardia";
                case (BLSEvent.BLSEventType.AED_ECG_SVT): return "SVT";
            }
            // Event types with no label keep their raw EventId.
            return e.EventId;           // Else use raw string
        }

        /// <summary>
        /// Builds an empty log dated now and installs it in LogView and the timeline. It adds
        /// recording items, with start and stop only when RecordingEnd is known, plus two
        /// instruction comments.
        /// </summary>
        private void CreateDefaultEventLog()
        {
            Log log = new Log();
            log.SessionDateTime_UTC = new XmlDateTime(DateTime.UtcNow);
            SetLogItemMinTime(log);

            //pass in the video pauses
            AddRecordingStatusLogItems(log, LogView.LogItemMinTime, TimelineEventlogHelper.RecordingEnd != 0 ? DateTime.FromFileTimeUtc(TimelineEventlogHelper.RecordingEnd) : DateTime.MinValue, _videoSyncManager.Mapper.Pauses);
            AddLogItemInstructions(log, LogView.LogItemMinTime);
            log.GeneratedBy = "DEBRIEFVIEWER";
            LogView.LogFile = log;
            LogView.LogFileLoaded = true;
            TimeLineView.LogFile = LogView.LogFile;
        }

        private void SetLogItemMinTime(Log logfile)
        {
            // Cannot be called before data() is initialized
            if (LogView.HasRecordings)
                LogView.LogItemMinTime = DateTime.FromFileTimeUtc(TimelineEventlogHelper.RecordingStart);
            else
                LogView.LogItemMinTime = logfile.SessionDateTime_UTC.AsUtcDateTime;
        }

        /// <summary>
        /// A found and parsed original log is used as it is, and a found but unparsed one shows a
        /// message. When none is found, it is built from the current log.
        /// </summary>
        private void ProcessOrCreateOriginalEventLog()
        {
            Console.WriteLine("Loading Original Event Log");

            if (_documents.OriginalEventLog.Found)
            {        
                if (_documents.OriginalEventLog.SerializationSuccess)
                {
                    LogView.OriginalLogFile = _documents.OriginalEventLog.Xml;
                    LogView.OriginalLogFileLoaded = true;
                    _sessionFiles.PathAndFileNames.Add("OriginalEventLog.xml");
                }
                else
                {
                    Globals.ShowMessage(AppResources.SimulationOriginalEventLogLoadErrorMessage);
                    LogView.OriginalLogFileLoaded = false;
                }
            }
            else
            {
                // OK, original log file not there, so we need to create it !! (By copying LogView.LogFile into it)

                _documents.OriginalEventLog.Xml = new Log() ;
                // The copy goes through ToXml and FromXml, producing a separate object, so later
                // edits to LogFile do not change it.
                _documents.OriginalEventLog.Xml.FromXml(LogView.LogFile.ToXml(true, SaveOptions.None, EOLType.WindowsCRLF), _documents.OriginalEventLog.SerializationContext);
                _documents.OriginalEventLog.Found = true ;
                _documents.OriginalEventLog.LoadSuccess = true ;
                _documents.OriginalEventLog.SerializationSuccess = true ;

                LogView.OriginalLogFile = _documents.OriginalEventLog.Xml;
                LogView.OriginalLogFileLoaded = true;
                // The name is appended to the catalog list, so OverwriteFiles includes the
                // original log.
                _sessionFiles.PathAndFileNames.Add("OriginalEventLog.xml");
            }
        }

        /// <summary>
        /// Adds "Recording started", "paused", "resumed" and "stopped" items. The offsets of pauses
        /// and of the stop exclude the time already spent paused before them.
        /// </summary>
        private static void AddRecordingStatusLogItems(Log logfile, DateTime logMinTime, DateTime logMaxTime, List<VideoMapper.Interval> pauses)
        {
            // A MinValue maximum means no recording end is known, so neither start nor stop items
            // are added, only the pause pairs.
            if (logMaxTime != DateTime.MinValue)
            {
                var logItemStart = LogHelper.CreateInstructorFeedbackLogItem("DEBRIEFVIEWER", "Recording started", 0, logMinTime.ToFileTimeUtc() - TimelineEventlogHelper.Offset);
                logfile.LogElements.LogElementCol.Add(logItemStart);
            }

            int recordingPausesTime = 0;
            int recordingPausesLogTime = 0;
            foreach (var item in pauses)
            {
                TimeSpan timePassedBetweenLogMinAndPauseTime = DateTime.FromFileTimeUtc(TimeHelper.ConvertFromTimeLineTimeStamp(item.StartTime)) - logMinTime;
                // Worked example: pauses at 10 s (5 s long) and 30 s (3 s long) after logMinTime
                // give offsets 10000 ms and 30000-5000=25000 ms; a stop at 60 s then gets
                // 60000-8000=52000 ms.
                recordingPausesLogTime = Convert.ToInt32(timePassedBetweenLogMinAndPauseTime.TotalMilliseconds) - recordingPausesTime;
                var logItemPause = LogHelper.CreateInstructorFeedbackLogItem("DEBRIEFVIEWER", "Recording paused", recordingPausesLogTime, TimeHelper.ConvertFromTimeLineTimeStamp(item.StartTime));
                logfile.LogElements.LogElementCol.Add(logItemPause);

                var logItemResume = LogHelper.CreateInstructorFeedbackLogItem("DEBRIEFVIEWER", "Recording resumed", recordingPausesLogTime, TimeHelper.ConvertFromTimeLineTimeStamp(item.EndTime));
                logfile.LogElements.LogElementCol.Add(logItemResume);
                // Adds Length*1000 after each pause, so later offsets subtract it.
                recordingPausesTime += (int)item.Length * 1000;
            }

            if (logMaxTime != DateTime.MinValue)
            {
                var logItemEnd = LogHelper.CreateInstructorFeedbackLogItem("DEBRIEFVIEWER", "Recording stopped", (int)(logMaxTime - logMinTime).TotalMilliseconds - recordingPausesTime, logMaxTime.ToFileTimeUtc() - TimelineEventlogHelper.Offset);
                logfile.LogElements.LogElementCol.Add(logItemEnd);
            }

            // Items are sorted after adding, since the pauses and the stop are appended after
            // whatever the log already held.
            LogHelper.OrderLogItemsInFile(logfile);
        }

        /// <summary>
        /// Adds two comment items at offsets 1000 and 2000 ms, then fills their missing timestamps
        /// using logMinTime before sorting.
        /// </summary>
        private static void AddLogItemInstructions(Log logfile, DateTime logMinTime)
        {
            var logItemCreated = LogHelper.CreateCommentLogItem("DEBRIEFVIEWER", AppResources.LogFileCreatedCommentText, 1000, Zalrevel.UnifiedLogLib.Enumerations.CorrectnessEnum.NOT_APPLICABLE);
            var logItemInstructions = LogHelper.CreateCommentLogItem("DEBRIEFVIEWER", AppResources.LogFileInstructionCommentText, 2000, Zalrevel.UnifiedLogLib.Enumerations.CorrectnessEnum.NOT_APPLICABLE);
            logfile.LogElements.LogElementCol.Add(logItemCreated);
            logfile.LogElements.LogElementCol.Add(logItemInstructions);
            LogHelper.UpdateMissingTimestamps(logfile, logMinTime);
            LogHelper.OrderLogItemsInFile(logfile);
        }

        /// <summary>
        /// Case-insensitive match on the file-name part of each catalog path, where the first hit
        /// wins. For "Data/eventlog.XML", a request for "EventLog.xml" returns "Data/eventlog.XML".
        /// </summary>
        private PathResult GetSessionFilePath(String filename)
        {
            string truePath = _sessionFiles.PathAndFileNames.Where(c => Path.GetFileName(c.ToLowerInvariant()).Equals(filename.ToLowerInvariant())).FirstOrDefault();
            bool found = (!String.IsNullOrEmpty(truePath)) ;
            PathResult result = (found) ? PathResult.CreateFound(truePath): PathResult.CreateNotFound() ;
            return result;
        }

        /// <summary>
        /// File mode asks with Guid.Empty and calls back as the service does. Session mode posts
        /// the callback to the dispatcher, so FileLoader completions then run on the UI thread.
        /// </summary>
        private void GetFile(String filenamepath, Action<DramevanServiceResult<Stream>> callbackaction)
        {
            if (!String.IsNullOrEmpty(_saveFilePath))
                _service.GetSimulationFile( Guid.Empty, filenamepath, callbackaction);
            else
                _service.GetSimulationFile(new Guid(_sessionId), filenamepath, 
                    (result) =>
                    {
                        Deployment.Current.Dispatcher.BeginInvoke(() => callbackaction(result));
                    }
                );
        }

        /// <summary>
        /// Reads the whole stream from position 0 and decodes it as UTF-8, after skipping the
        /// leading bytes that are in the ignore set.
        /// </summary>
        private static String CleanXml(Stream input)
        {
            Int64 len = input.Length;
            Int64 start = 0;

            // Read the stream
            Int32 length = (Int32)len;
            byte[] cleanInputBytes = input.ReadBytes(ref start, length);

            // Ignore all white space and tabs
            byte[] ignoreByteArray = { 0x0A, 0x0D, 0x20, 0x09 };
            int index = 0;
            while (ignoreByteArray.Contains(cleanInputBytes[index]))
                index++;

            // Get the clean string
            String xmlString = Encoding.UTF8.GetString(cleanInputBytes, index, (Int32)len - index);
            return xmlString;
        }


        #region Save Log Header
        /// <summary>
        /// Read by page script. Only licensed sessions can report dirty.
        /// </summary>
        [ScriptableMember]
        public bool IsDirty
        {
            get
            {
                return App.IsLicensed && CheckIfFilesAreDirty() ;
            }
        }

        [ScriptableMember]
        public string IsDirtyMessage
        {
            get
            {
                return AppResources.DebriefViewerIsDirtyMessage;
            }
        }

        /// <summary>
        /// Checks, in order: the suppression flag; an inactive simulation when no PutEndpoint
        /// exists and a checksum is set; no checksums at all; no documents; then each current hash
        /// against its stored checksum.
        /// </summary>
        private bool CheckIfFilesAreDirty()
        {
            if (_ignoreDirty)
                return false;

            if (LogView.SimulationActivityFile != null 
                && String.IsNullOrEmpty(App.PutEndpoint)          // If we have a PutEndpoint always force a save on navigation/close
                && !LogView.SimulationActivityFile.Active
                && !String.IsNullOrEmpty(LogView.SimulationActivityFileCheckSum))
                return true;
            // Until loading has set a checksum, nothing counts as dirty.
            if (String.IsNullOrEmpty(LogView.LogFileCheckSum) &&
                String.IsNullOrEmpty(LogView.SimulationActivityFileCheckSum) &&
                String.IsNullOrEmpty(LogView.CPRCardDataCheckSum))
                return false ;

            if (_documents == null)
                return false ;

            // A model that is now null compares as an empty string, so a stored checksum against a
            // missing model reports dirty.
            var logFilechksum = (LogView.LogFile == null) ? String.Empty : LogView.LogFile.GetMD5Hash(_documents.EventLog.SerializationContext);
            if (LogView.LogFileCheckSum != logFilechksum)
                return true;

            var simActFilechksum = (LogView.SimulationActivityFile == null) ? String.Empty : LogView.SimulationActivityFile.GetMD5Hash(_documents.SimulationActivity.SerializationContext);
            if (LogView.SimulationActivityFileCheckSum != simActFilechksum)
                return true;

            var cprCardDatachksum = (LogView.CPRCardData == null) ? String.Empty : LogView.CPRCardData.GetMD5Hash(_documents.CprCardData.SerializationContext) ;
            if (LogView.CPRCardDataCheckSum != cprCardDatachksum)
                return true;

            return false;
        }
        #endregion

        /// <summary>
        /// Log timestamps are prepared before the timeline and log are initialized. The timeline is
        /// shown only if it has content once markers and vitals are added.
        /// </summary>
        private void InitializeTimelineViewAndLogView()
        {
            LogView.InitializeTimeStampToTicks(TimeLineView.VitalSigns != null);
            TimeLineView.InitializeTimeLine();
            LogView.InitializeLog();
            TimeLineView.UpdateEventMarkersAndVitals();
            TimeLineVisible = TimeLineView.HasContent;
        }

        /// <summary>
        /// Example: the cookies "a=1; lang=fr-FR" yield fr-FR. A pair with more than one "=" is
        /// skipped, and with no lang key the thread's current UI culture is returned.
        /// </summary>
        private System.Globalization.CultureInfo GetLanguageCulture()
        {
            var tmp = HtmlPage.Document.Cookies.Split(';');
            foreach (var item in tmp)
            {
                string[] kvp = item.Split('=');
                if (kvp.Length == 2 && "lang" == kvp[0].Trim())
                {
                    return new System.Globalization.CultureInfo(kvp[1].Trim());
                }
            }
            return System.Threading.Thread.CurrentThread.CurrentUICulture;
        }
    }
}
