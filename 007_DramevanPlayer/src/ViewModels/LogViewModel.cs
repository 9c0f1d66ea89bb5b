/*
 * Backs the debrief log panel. It holds the loaded log, scenario, simulation-activity and CPR card
 * files, filters the log on a BackgroundWorker, and exposes the result sorted by When_msec.
 * Setting LogFile or SelectedLogFilterLevel calls RefreshLog, which starts the worker or, if the
 * worker is busy, schedules one rerun for when it completes. A timeline move arrives as a
 * LogTimeChangeMessage and selects every entry in the same whole second as the matched event;
 * picking an entry publishes a TimeLineTimeChangeMessage back. CPR card sessions are browsed
 * through sessionIndex, and Notify raises every property that depends on it. A PrintMessage
 * renders a report into a browser popup through injected JavaScript.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Dramevan.CPRCardData;
using Dramevan.OperationQueue;
using Dramevan.Shared;
using DramevanPlayer.Collections;
using DramevanPlayer.Feed;
using DramevanPlayer.Helpers;
using DramevanPlayer.Messages;
using DramevanPlayer.Model;
using DramevanPlayer.Report;
using DramevanPlayer.Services;
using DramevanPlayer.Utilities;
using Caliburn.Micro;
using Zalrevel.CPRCardDataLib;
using Zalrevel.CPRCardDataLib.Enumerations;
using Zalrevel.ScenarioFileLib;
using Zalrevel.SimulationLib;
using Zalrevel.UnifiedLogLib;
using LiquidTechnologies.Runtime.Net40;
using Telerik.Windows.Controls;

namespace DramevanPlayer.ViewModels
{
    /// <summary>
    /// Exported to MEF under its own type. Through the event aggregator it receives timeline time
    /// changes and print requests.
    /// </summary>
    [Export(typeof(LogViewModel))]
    public class LogViewModel : Screen, 
        IHandle<LogTimeChangeMessage>,
        IHandle<PrintMessage>
    {
        /// <summary>
        /// Serves both directions: the constructor subscribes this instance for incoming messages,
        /// and the same aggregator publishes UI updates, timeline moves, video visibility and CPR
        /// import requests.
        /// </summary>
        private readonly IEventAggregator _events;

        /// <summary>
        /// Created once by SetUpRefreshLogWorker and reused for every refresh. Because RefreshLog
        /// checks IsBusy first, at most one filter pass runs at a time.
        /// </summary>
        private BackgroundWorker _refresLogWorker;
        private readonly IEventLibrary _eventLibrary;
        private readonly IVideoMapper _mapper;
        /// <summary>
        /// Optional and may be null. It is read only by Handle(PrintMessage), which checks its
        /// selected tab before printing.
        /// </summary>
        private DebriefViewModel _parentModel;

        /// <summary>
        /// Order matters here. _refresLogWorker is created last, so the RefreshLog calls triggered
        /// by setting SelectedLogFilterLevel and LogFile below find it null and start no worker.
        /// _filters must exist before SelectedLogFilterLevel notifies LogFilters.
        /// </summary>
        [ImportingConstructor]
        public LogViewModel(IEventAggregator events, IEventLibrary eventLibrary, IVideoMapper mapper, DebriefViewModel parentModel = null)
        {
            _parentModel = parentModel;
            _events = events;
            _eventLibrary = eventLibrary;
            _events.Subscribe(this);
            this._mapper = mapper;
            // Starts as an empty list rather than null, so the view binds to an empty selection.
            SelectedLogItems = new List<LogElementType>();
            LogIsEditable = true;
            CreateLogFilters();
            SelectedLogFilterLevel = LogFilterLevel.Basic;
            _logEntries = new List<LogElementType>();
            _logItemMaxTime = 0;
            // A blank log stamped with the current UTC time and the default manikin and scenario
            // texts, so bindings have an object before a real file is assigned.
            LogFile = new Log();
            LogFile.SessionDateTime_UTC = XmlDateTime.GetCurrentTime();
            LogFile.ManikinUsed = AppResources.LogViewDefaultManikinUsedText;
            LogFile.ScenarioName = AppResources.LogViewDefaultScenarioNameUsedText;
            // A blank activity record, so ServerName, ClassName and CourseName can read it before
            // a real file is loaded.
            SimulationActivityFile = new Simulation();
            SimulationActivityFile.Created = XmlDateTime.GetCurrentTime();
            AddLogItemCommand = new DelegateCommand(a => AddLogItem(a));
            EditLogItemCommand = new DelegateCommand(a => EditLogItem(a));
            // Both steps read SelectedLogEntry, which has no change notification, so the view must
            // set it before invoking the command. The bundle is selected first, then the timeline
            // is moved and paused at that entry.
            SetMultipleSelectionCommand = new DelegateCommand(a =>
            {
                ExtractLogElementsAndSelect(SelectedLogEntry);
                SetTimeLine(SelectedLogEntry);
            });
            SetUpRefreshLogWorker();
        }

        public DebriefViewModel ParentModel
        {
            get { return _parentModel; }
        }

        /// <summary>
        /// Lists the three levels offered in the view; FilterLogItems has a case for each of them.
        /// </summary>
        private void CreateLogFilters()
        {
            _filters = new List<LogFilterLevel>
            {
                LogFilterLevel.Basic,
                LogFilterLevel.Detailed,
                LogFilterLevel.Original
            };
            NotifyOfPropertyChange(() => LogFilters);
        }

        private Log _logFile;

        /// <summary>
        /// Replacing the log always re-filters it on the worker. The worker reads _logFile when it
        /// runs, not when it is scheduled.
        /// </summary>
        public Log LogFile
        {
            get { return _logFile; }
            set
            {
                _logFile = value;
                NotifyOfPropertyChange(() => LogFile);
                RefreshLog();
            }
        }

        public string LogFileCheckSum = string.Empty;

        /// <summary>
        /// Read only by the Original filter level, which shows this file instead of the current log
        /// and turns editing off. Setting it neither notifies nor refreshes, so the displayed list
        /// changes only on the next RefreshLog.
        /// </summary>
        private Log _originalLogFile;

        public Log OriginalLogFile
        {
            get { return _originalLogFile; }
            set
            {
                _originalLogFile = value;
            }
        }

        /// <summary>
        /// Set by InitializeLog to the largest When_msec, or to 0 when there are no recordings. It
        /// is passed as the upper bound to the log item dialog.
        /// </summary>
        private long _logItemMaxTime;

        public long LogItemMaxTime
        {
            get { return _logItemMaxTime; }
            set
            {
                _logItemMaxTime = value;
                NotifyOfPropertyChange(() => LogItemMaxTime);
            }
        }

        /// <summary>
        /// UTC time of the earliest log element, converted from a file time by InitializeLog.
        /// </summary>
        private DateTime _logItemMinTime;

        public DateTime LogItemMinTime
        {
            get { return _logItemMinTime; }
            set
            {
                _logItemMinTime = value;
                NotifyOfPropertyChange(() => LogItemMinTime);
            }
        }

        private bool _logFileLoaded;

        public bool LogFileLoaded
        {
            get { return _logFileLoaded; }
            set
            {
                _logFileLoaded = value;
                NotifyOfPropertyChange(() => LogFileLoaded);
            }
        }

        private bool _originalLogFileLoaded;

        public bool OriginalLogFileLoaded
        {
            get { return _originalLogFileLoaded; }
            set
            {
                _originalLogFileLoaded = value;
                NotifyOfPropertyChange(() => OriginalLogFileLoaded);
            }
        }

        private ScenarioInfo _scenarioInfoFile;

        public ScenarioInfo ScenarioInfoFile
        {
            get { return _scenarioInfoFile; }
            set
            {
                _scenarioInfoFile = value;
                NotifyOfPropertyChange(() => ScenarioInfoFile);
            }
        }

        private bool _scenarioInfoFileLoaded;

        public bool ScenarioInfoFileLoaded
        {
            get { return _scenarioInfoFileLoaded; }
            set
            {
                _scenarioInfoFileLoaded = value;
                NotifyOfPropertyChange(() => ScenarioInfoFileLoaded);
            }
        }

        private ScenarioPatient _scenarioPatientFile;

        public ScenarioPatient ScenarioPatientFile
        {
            get { return _scenarioPatientFile; }
            set
            {
                _scenarioPatientFile = value;
                NotifyOfPropertyChange(() => ScenarioPatientFile);
            }
        }

        private bool _scenarioPatientFileLoaded;

        public bool ScenarioPatientFileLoaded
        {
            get { return _scenarioPatientFileLoaded; }
            set
            {
                _scenarioPatientFileLoaded = value;
                NotifyOfPropertyChange(() => ScenarioPatientFileLoaded);
            }
        }

        private ScenarioFile _scenarioFile;

        public ScenarioFile ScenarioFile
        {
            get { return _scenarioFile; }
            set
            {
                _scenarioFile = value;
                NotifyOfPropertyChange(() => ScenarioFile);
            }
        }

        private bool _scenarioFileLoaded;

        public bool ScenarioFileLoaded
        {
            get { return _scenarioFileLoaded; }
            set
            {
                _scenarioFileLoaded = value;
                NotifyOfPropertyChange(() => ScenarioFileLoaded);
            }
        }

        private Simulation _simulationActivityFile;
        /// <summary>
        /// ServerName, ClassName and CourseName read straight through to this object, so replacing
        /// it also notifies those three.
        /// </summary>
        public Simulation SimulationActivityFile
        {
            get { return _simulationActivityFile; }
            set
            {
                _simulationActivityFile = value;
                NotifyOfPropertyChange(() => SimulationActivityFile);
                NotifyOfPropertyChange(() => ServerName);
                NotifyOfPropertyChange(() => ClassName);
                NotifyOfPropertyChange(() => CourseName);
            }
        }

        private bool _simulationActivityFileLoaded;

        public bool SimulationActivityFileLoaded
        {
            get { return _simulationActivityFileLoaded; }
            set
            {
                _simulationActivityFileLoaded = value;
                NotifyOfPropertyChange(() => SimulationActivityFileLoaded);
            }
        }

        public string SimulationActivityFileCheckSum = string.Empty;
        private BitmapImage _scenarioPatientImage;

        public BitmapImage ScenarioPatientImage
        {
            get { return _scenarioPatientImage; }
            set
            {
                _scenarioPatientImage = value;
                NotifyOfPropertyChange(() => ScenarioPatientImage);
            }
        }

        private BLSResultViewModel _blsResult;

        public BLSResultViewModel BLSResult
        {
            get { return _blsResult; }
            set
            {
                _blsResult = value;
                NotifyOfPropertyChange(() => BLSResult);
            }
        }

        private bool _blsResultLoaded;

        public bool BLSResultLoaded
        {
            get { return _blsResultLoaded; }
            set
            {
                _blsResultLoaded = value;
                NotifyOfPropertyChange(() => BLSResultLoaded);
            }
        }

        /// <summary>
        /// Written only inside the dispatched block of the worker completion. LogEntries re-sorts
        /// it into a new list on every read, so changing the returned list does not alter the
        /// stored one.
        /// </summary>
        private List<LogElementType> _logEntries;
        public List<LogElementType> LogEntries
        {
            get
            {
                return _logEntries.OrderBy(x => x.When_msec).ToList();
            }
        }

        private List<LogElementType> _selectedLogItems;
        public List<LogElementType> SelectedLogItems
        {
            get { return _selectedLogItems; }
            set
            {
                _selectedLogItems = value;
                NotifyOfPropertyChange(() => SelectedLogItems);
            }
        }

        private LogElementType _selectedLogEntry;
        /// <summary>
        /// Set by the view without raising a notification; read when SetMultipleSelectionCommand
        /// runs.
        /// </summary>
        public LogElementType SelectedLogEntry
        {
            get { return _selectedLogEntry; }
            set { _selectedLogEntry = value; }
        }

        private LogFilterLevel _selectedLogFilterLevel;

        /// <summary>
        /// Changing the level notifies and then re-filters. FilterLogItems reads this property on
        /// the worker thread, so the value current when the pass starts is the one used.
        /// </summary>
        public LogFilterLevel SelectedLogFilterLevel
        {
            get { return _selectedLogFilterLevel; }
            set
            {
                _selectedLogFilterLevel = value;
                NotifyOfPropertyChange(() => LogFilters);
                NotifyOfPropertyChange(() => SelectedLogFilterLevel);
                RefreshLog();
            }
        }

        private List<LogFilterLevel> _filters;

        public List<LogFilterLevel> LogFilters
        {
            get { return _filters; }
        }

        /// <summary>
        /// Set true on every RefreshLog call and back to false when a worker pass completes.
        /// </summary>
        private bool _isLoading;

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyOfPropertyChange(() => IsLoading);
            }          
        }

        public string DateTimeFormat
        {
            get
            {
                return App.TimeFormatDefinition;
            }
        }

        /// <summary>
        /// True only when running as SimViewer and CPR data is enabled in the App settings.
        /// </summary>
        public bool EnableCPRData
        {
            get
            {
                return App.IsSimViewer && App.EnableCPRData;
            }
        }

        public bool IsSimViewer
        {
            get
            {
                return App.IsSimViewer;
            }
        }

        public ICommand AddLogItemCommand { get; set; }
        public ICommand EditLogItemCommand { get; set; }
        public ICommand SetMultipleSelectionCommand { get; set; }



        /// <summary>
        /// Leaves full screen before opening the item dialog in New mode on the current log and
        /// scenario. When the dialog completes, it re-filters and publishes an event-log UI update.
        /// The argument is cast straight to LogElementType.
        /// </summary>
        private void AddLogItem(object logitem)
        {
            Application.Current.Host.Content.IsFullScreen = false;
            var logItemDialog = new LogItemDialogViewModel(_eventLibrary, _mapper);
            logItemDialog.ShowDialog((LogElementType)logitem, LogFile, ScenarioFile, LogItemEditMode.New, (() =>
            {
                RefreshLog();
                _events.Publish(new UpdateUIMessage { UIDataTypes = UIDataType.EventLog });
            }), _logItemMaxTime);
        }

        /// <summary>
        /// Same flow as AddLogItem but in Edit mode. Being public, it can be called directly as
        /// well as through EditLogItemCommand.
        /// </summary>
        public void EditLogItem(object logitem)
        {
            Application.Current.Host.Content.IsFullScreen = false;
            var logItemDialog = new LogItemDialogViewModel(_eventLibrary, _mapper);
            logItemDialog.ShowDialog((LogElementType)logitem, LogFile, ScenarioFile, LogItemEditMode.Edit, (() =>
            {
                RefreshLog();
                _events.Publish(new UpdateUIMessage { UIDataTypes = UIDataType.EventLog });
            }), _logItemMaxTime);
        }

        /// <summary>
        /// DoWork runs FilterLogItems on a pool thread against whatever _logFile holds at that
        /// moment. RunWorkerCompleted then queues the list swap on the UI dispatcher, because bound
        /// properties must change on the UI thread.
        /// </summary>
        private  void SetUpRefreshLogWorker()
        {
            _refresLogWorker = new BackgroundWorker();
            _refresLogWorker.DoWork +=
                (sender, e) =>
                {
                    e.Result = FilterLogItems(_logFile.LogElements.LogElementCol);
                };

            _refresLogWorker.RunWorkerCompleted +=
                (sender, e) =>
                {
                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                            {
                                _logEntries = (List<LogElementType>) e.Result;
                                // An empty result also replaces _logEntries and raises the change
                                // notification, so the bound list is cleared.
                                NotifyOfPropertyChange(() => LogEntries);

                                // A RefreshLog request that came in while the worker was busy runs
                                // once here, so the latest filter level or log file wins.
                                // If a pass is already running, the request stays scheduled for
                                // that pass's completion.
                                if (refreshLogScheduled && !_refresLogWorker.IsBusy)
                                {
                                    refreshLogScheduled = false;

                                    RefreshLog();
                                }
                            });
                    // This runs outside the dispatched block, so it executes before the queued
                    // list swap. If that block then reruns a scheduled refresh, RefreshLog sets
                    // IsLoading back to true.
                    IsLoading = false;
                };
        }

        /// <summary>
        /// Set when RefreshLog is called while the worker is busy. Any number of such calls during
        /// one pass collapse into a single rerun.
        /// </summary>
        private bool refreshLogScheduled;

        /// <summary>
        /// Before the worker exists, which is the case during construction, this only sets
        /// IsLoading. When the worker is idle it starts a pass; when it is busy it flags a rerun.
        /// </summary>
        public void RefreshLog()
        {
            IsLoading = true;
            if (_refresLogWorker != null)
            {
                if (_refresLogWorker.IsBusy == false)
                {
                    _refresLogWorker.RunWorkerAsync();
                }
                else
                {
                    refreshLogScheduled = true;
                }
            }
        }

        private bool _logIsEditable;

        public bool LogIsEditable
        {
            get { return _logIsEditable; }
            set
            {
                _logIsEditable = value;
                NotifyOfPropertyChange(() => LogIsEditable);
            }
        }

        /// <summary>
        /// Builds the list for the current level, then sorts it by When_msec. Basic keeps comments,
        /// drug events and events, plus the first and last instructor-feedback items by Id.
        /// Detailed and any unknown level keep everything. Original ignores the given collection
        /// and copies _originalLogFile, giving an empty list when none is set. Each branch also
        /// sets LogIsEditable.
        /// </summary>
        private List<LogElementType> FilterLogItems(Zalrevel.UnifiedLogLib.XmlObjectCollection<LogElementType> xmlObjectCollection)
        {
            var filteredLogElements = new List<LogElementType>();
            switch (SelectedLogFilterLevel)
            {
                case LogFilterLevel.Basic:
                    filteredLogElements =
                        xmlObjectCollection.Where(
                            x => x.LogItem.Comment != null || x.LogItem.DrugEvent != null || x.LogItem.event_ != null)
                            .ToList();
                    // Feedback items are reduced to the two ends of the feedback range. For
                    // example, feedback Ids 4, 9 and 12 add items 4 and 12; a single feedback item
                    // with Id 7 adds only that one.
                    if (xmlObjectCollection.Any(x => x.LogItem.InstructorFeedback != null))
                    {
                        int minIdInstructorFeedback =
                            xmlObjectCollection.Where(x => x.LogItem.InstructorFeedback != null).Min(x => x.Id);
                        int maxIdInstructorFeedback =
                            xmlObjectCollection.Where(x => x.LogItem.InstructorFeedback != null).Max(x => x.Id);
                        // When several elements share the Id, only the first one found is taken.
                        var element1 = xmlObjectCollection.Where(x => x.Id == minIdInstructorFeedback).FirstOrDefault();
                        if (element1 != null)
                            filteredLogElements.Add(element1);
                        var element2 = xmlObjectCollection.Where(x => x.Id == maxIdInstructorFeedback).FirstOrDefault();
                        // The equality check stops a lone feedback item, where min and max Ids are
                        // the same, from being added twice.
                        if (element2 != null && maxIdInstructorFeedback != minIdInstructorFeedback)
                            filteredLogElements.Add(element2);
                    }
                    LogIsEditable = true;
                    break;
                case LogFilterLevel.Detailed:
                    filteredLogElements = xmlObjectCollection.ToList();
                    LogIsEditable = true;
                    break;
                // Only this level makes the log read-only, since it shows the unedited original
                // file rather than the working log.
                case LogFilterLevel.Original:
                    if (_originalLogFile != null)
                        filteredLogElements = _originalLogFile.LogElements.LogElementCol.ToList();
                    LogIsEditable = false;
                    break;
                default:
                    filteredLogElements = xmlObjectCollection.ToList();
                    LogIsEditable = true;
                    break;
            }
            // Every level returns its result in time order, although LogEntries sorts again on
            // read.
            return filteredLogElements.OrderBy(x => x.When_msec).ToList();
        }

        /// <summary>
        /// Adapts the synchronous handler to the async IHandle signature; it runs Handle and
        /// returns an already completed task.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(LogTimeChangeMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        public void Handle(LogTimeChangeMessage message)
        {
            FindLogEntriesNearTime(message);
        }

        /// <summary>
        /// Tries three sources in turn. First the scrubber position mapped through TimeHelper. If
        /// that finds nothing, the last entry with a valid, positive Timestamp at or before
        /// TimeIncludingPauses. Last, the message's Time minus InitialTime. Whatever is found is
        /// then passed to ExtractLogElementsAndSelect.
        /// </summary>
        private void FindLogEntriesNearTime(LogTimeChangeMessage message)
        {
            var time = message.TimeIncludingPauses;
            var lastEvent = _FindLastEventBasedOnSimulationTime(message.ScrubberTime)
                            ?? LogEntries.LastOrDefault(x => x.IsValidTimestamp ? x.Timestamp <= time && x.Timestamp > 0 : false);

            if (lastEvent == null)
            {
                lastEvent = _FindLastEventBasedOnRelativeTime(message);
            }

            ExtractLogElementsAndSelect(lastEvent);
        }

        /// <summary>
        /// Converts the scrubber time to elapsed ticks, then to milliseconds at 10,000 ticks per
        /// ms. For example, 25,000,000 ticks gives 2,500 ms, which selects the last entry with
        /// When_msec ≤ 2500. A non-positive tick count returns null so the caller falls back to the
        /// next source.
        /// </summary>
        private LogElementType _FindLastEventBasedOnSimulationTime(long scrubberTime)
        {
            long elapsedTicks = TimeHelper.ApproximateTicksFromTimeLine(scrubberTime);
            if (elapsedTicks > 0)
            {
                long elapsedTime = elapsedTicks / TimeSpan.TicksPerMillisecond;
                return LogEntries.LastOrDefault(item => item.When_msec <= elapsedTime);
            }
            return null;
        }

        /// <summary>
        /// Treats time as a UTC file time and measures it from the log's session start, truncating
        /// to whole milliseconds as an int. For example, a time 30 s after the session start is
        /// 300,000,000 ticks, which gives 30,000 ms.
        /// </summary>
        private LogElementType _FindLastEventBasedOnLogfiletime(long time)
        {
            var SessionTime = this._logFile.SessionDateTime_UTC.AsUtcDateTime;

            TimeSpan delta = new TimeSpan(time - SessionTime.ToFileTimeUtc());
            int milliSeconds = (int)delta.TotalMilliseconds;

            return LogEntries.LastOrDefault(x => x.When_msec <= milliSeconds);
        }

        /// <summary>
        /// Treats Time and InitialTime as tick values. Their difference, in milliseconds, is
        /// compared against When_msec.
        /// </summary>
        private LogElementType _FindLastEventBasedOnRelativeTime(LogTimeChangeMessage message)
        {
            TimeSpan delta = new TimeSpan(message.Time - message.InitialTime);
            return LogEntries.LastOrDefault(x => x.When_msec <= delta.TotalMilliseconds);
        }

        /// <summary>
        /// Starts as a new element not taken from the log, so the first event that is found is
        /// always processed.
        /// </summary>
        private LogElementType _lastHandledElement = new LogElementType();

        /// <summary>
        /// Skips null and the element handled last, so repeated time messages that land on the same
        /// event do not reset SelectedLogItems.
        /// </summary>
        private void ExtractLogElementsAndSelect(LogElementType lastEvent)
        {
            if (lastEvent != null && lastEvent != _lastHandledElement)
            {
                GetLogElementsWithSameTime(lastEvent.When_msec);
                _lastHandledElement = lastEvent;
            }
        }

        /// <summary>
        /// Selects every entry whose When_msec falls in the same whole second. For example, 12,340
        /// ms is second 12, so entries from 12,000 to 12,999 ms are selected and 13,000 ms is not.
        /// </summary>
        private void GetLogElementsWithSameTime(int milliSeconds)
        {
            var items = new List<LogElementType>();
            // To select the entire bundle, get all items at the same time, give or take decimal-second.
            TimeSpan lastEventTime = TimeSpan.FromMilliseconds(milliSeconds);
            // You can not require that the items have an identical number, floor() to seconds only.
            items = LogEntries.Where(item => Math.Floor(TimeSpan.FromMilliseconds(item.When_msec).TotalSeconds) == Math.Floor(lastEventTime.TotalSeconds)).ToList();

            SelectedLogItems = items; 
        }

        /// <summary>
        /// Publishes the entry's When_msec with Pause = true so the timeline jumps there and stops.
        /// It does nothing when there is no entry or no log.
        /// </summary>
        public void SetTimeLine(LogElementType logItem)
        {
            if (logItem == null || _logFile == null)
                return;

            _events.Publish(new TimeLineTimeChangeMessage { When_Msec = logItem.When_msec, Pause = true });
        }

        /// <summary>
        /// Together these hold the imported card data and its loaded flag; CPRCardDataLoaded
        /// exposes the flag to the view.
        /// </summary>
        private CPRCardData _cprCardData;
        private bool _cprCardDataLoaded;
        public string CPRCardDataCheckSum = string.Empty;

        /// <summary>
        /// The value must be non-null, since its SessionCol is read. The setter moves sessionIndex
        /// to the first session, or to -1 when there are none, then raises all session-dependent
        /// properties through Notify.
        /// </summary>
        public CPRCardData CPRCardData
        {
            get { return _cprCardData; }
            set
            {
                _cprCardData = value;
                if (_cprCardData.SessionCol.Count > 0)
                    sessionIndex = 0;
                else
                    sessionIndex = -1;
                NotifyOfPropertyChange(()=> CPRCardData);
                Notify();
            }
        }

        public bool CPRCardDataLoaded
        {
            get { return _cprCardDataLoaded; }
            set
            {
                _cprCardDataLoaded = value; 
                this.NotifyOfPropertyChange(()=>CPRCardDataLoaded);
            }
        }

        public void ImportCPRCardData()
        {
            _events.Publish(new ImportCPRCardDataMessage());
        }

        /// <summary>
        /// Clamps sessionIndex into range rather than failing. For example, with 3 sessions an
        /// index of 5 gives session 2 and an index of -1 gives session 0. Returns null when there
        /// is no data or no session.
        /// </summary>
        public SessionType Session
        {
            get
            {
                if (CPRCardData == null || CPRCardData.SessionCol.Count == 0)
                    return null;

                int index;
                if (sessionIndex >= CPRCardData.SessionCol.Count)
                    index = CPRCardData.SessionCol.Count - 1;
                else if (sessionIndex < 0)
                    index = 0;
                else
                    index = sessionIndex;

                return CPRCardData.SessionCol[index];
            }           
        }

        /// <summary>
        /// False at index 0 and at -1, so Previous is disabled on the first session and when none
        /// is chosen.
        /// </summary>
        public bool HasPreviousCPRCardSession
        {
            get { return sessionIndex > 0; }
        }

        /// <summary>
        /// For example, with 3 sessions this is true for indices -1, 0 and 1, and false at 2.
        /// </summary>
        public bool HasNextCPRCardSession
        {
            get
            {
                if (CPRCardData == null)
                    return false;

                return sessionIndex < CPRCardData.SessionCol.Count - 1;
            }
        }

        /// <summary>
        /// -1 means no session has been chosen; Session still returns the first one in that state.
        /// </summary>
        int sessionIndex = -1;

        /// <summary>
        /// Formatted with the current culture's short date pattern; null when there is no session.
        /// </summary>
        public string Date
        {
            get
            {
                if (Session == null)
                    return null;
                return Session.TimeStamp.AsDateTime.ToShortDateString();
            }
        }

        /// <summary>
        /// Formatted with the current culture's short time pattern; null when there is no session.
        /// </summary>
        public string Time
        {
            get
            {
                if (Session == null)
                    return null;
                return Session.TimeStamp.AsDateTime.ToShortTimeString();
            }
        }

        /// <summary>
        /// Raises every property derived from the current session. Call it after any change to
        /// sessionIndex or CPRCardData, or the view keeps showing stale values.
        /// </summary>
        private void Notify()
        {
            NotifyOfPropertyChange(() => HasNextCPRCardSession);
            NotifyOfPropertyChange(() => HasPreviousCPRCardSession);
            NotifyOfPropertyChange(() => Session);
            NotifyOfPropertyChange(() => Date);
            NotifyOfPropertyChange(() => Time);
            NotifyOfPropertyChange(() => SessionType);
            NotifyOfPropertyChange(() => Patient);
            NotifyOfPropertyChange(() => Surface);
            NotifyOfPropertyChange(() => DepthBins);
            NotifyOfPropertyChange(() => RateBins);
            NotifyOfPropertyChange(() => PauseBins);
        }

        /// <summary>
        /// Stops at 0, but notifies even when the index did not move.
        /// </summary>
        public void PreviousCPRCardSession()
        {
            if (sessionIndex > 0)
                sessionIndex--;
            Notify();
        }

        /// <summary>
        /// Steps forward up to the last session. An index that is already out of range is clamped
        /// to the last one: with 3 sessions, index 7 becomes 2. Without data the index resets to
        /// -1.
        /// </summary>
        public void NextCPRCardSession()
        {
            if (CPRCardData == null)
                sessionIndex = -1;
            else if (sessionIndex < CPRCardData.SessionCol.Count - 1)
                sessionIndex++;
            else
                sessionIndex = CPRCardData.SessionCol.Count - 1;
            Notify();
        }

        private bool detailed;

        /// <summary>
        /// Assigning the current value returns without notifying. A real change also notifies
        /// CPRCardViewBasic, which is always its inverse.
        /// </summary>
        public bool CPRCardViewDetailed
        {
            get
            {
                return detailed;
            }
            set
            {
                if (value == detailed)
                    return;
                detailed = value;
                NotifyOfPropertyChange(() => CPRCardViewDetailed);
                NotifyOfPropertyChange(() => CPRCardViewBasic);
            }
        }

        public bool CPRCardViewBasic
        {
            get { return !CPRCardViewDetailed; }
            set { CPRCardViewDetailed = !value; }
        }

        /// <summary>
        /// The getter returns null unless the activity file marks the name valid. The setter skips
        /// only when the name is valid and unchanged, so assigning to an unset name always writes
        /// it. SimulationActivityFile must be non-null for both.
        /// </summary>
        public string ServerName
        {
            get
            {
                if (!SimulationActivityFile.IsValidServerName)
                    return null;
                return SimulationActivityFile.ServerName;
            }
            set
            {
                if (SimulationActivityFile.IsValidServerName && value == SimulationActivityFile.ServerName)
                    return;
                SimulationActivityFile.ServerName = value;
                NotifyOfPropertyChange(() => ServerName);
            }
        }

        /// <summary>
        /// Same valid-flag rules as ServerName, applied to the class name.
        /// </summary>
        public string ClassName
        {
            get
            {
                if (!SimulationActivityFile.IsValidClassName)
                    return null;
                return SimulationActivityFile.ClassName;
            }
            set
            {
                if (SimulationActivityFile.IsValidClassName && value == SimulationActivityFile.ClassName)
                    return;
                SimulationActivityFile.ClassName = value;
                NotifyOfPropertyChange(() => ClassName);
            }
        }

        /// <summary>
        /// Same valid-flag rules as ServerName, applied to the course name.
        /// </summary>
        public string CourseName
        {
            get
            {
                if (!SimulationActivityFile.IsValidCourseName)
                    return null;
                return SimulationActivityFile.CourseName;
            }
            set
            {
                if (SimulationActivityFile.IsValidCourseName && value == SimulationActivityFile.CourseName)
                    return;
                SimulationActivityFile.CourseName = value;
                NotifyOfPropertyChange(() => CourseName);
            }
        }

        /// <summary>
        /// Wraps an enum value for selection lists. Equals compares only Id, so the new item built
        /// by a property getter matches the entry of the same value in the matching items list.
        /// </summary>
        public class SessionItem<T>
        {
            public T Id;
            public string DisplayName
            {
                get
                {
                    // Looks up the resource key "<EnumTypeName>_<Value>", for example
                    // "SurfaceType_" followed by the value name. ResourceManager returns null when
                    // no such key exists.
                    return AppResources.ResourceManager.GetString(Id.GetType().Name + "_" + Id.ToString());
                }
            }
            public override string ToString()
            {
                return DisplayName;
            }
            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                return ((SessionItem<T>)obj).Id.Equals(Id);
            }
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Builds a new collection from every SessionTypeType value on each read.
        /// </summary>
        public ObservableCollection<SessionItem<SessionTypeType>> SessionTypeItems
        {
            get
            {
                var result = new ObservableCollection<SessionItem<SessionTypeType>>();
                foreach (var type in EnumHelper.GetValues(typeof(SessionTypeType)))
                {
                    result.Add(new SessionItem<SessionTypeType> { Id = (SessionTypeType)type });
                }
                return result;
            }
        }

        /// <summary>
        /// The getter creates a new wrapper on each read and returns null when the session has no
        /// valid type. The setter writes into the current session, ignores the call when there is
        /// none, and reads value.Id, so value must be non-null.
        /// </summary>
        public SessionItem<SessionTypeType> SessionType
        {
            get
            {
                if(Session == null || !Session.IsValidSessionType)
                    return null;
                return new SessionItem<SessionTypeType> { Id = Session.SessionTypeA };
            }
            set
            {
                if (Session != null)
                {
                    Session.SessionTypeA = value.Id;
                    NotifyOfPropertyChange(() => SessionType);
                }
            }
        }

        /// <summary>
        /// Builds a new collection from every PatientType value on each read.
        /// </summary>
        public ObservableCollection<SessionItem<PatientType>> PatientItems
        {
            get
            {
                var result = new ObservableCollection<SessionItem<PatientType>>();
                foreach (var patient in EnumHelper.GetValues(typeof(PatientType)))
                {
                    result.Add(new SessionItem<PatientType> { Id = (PatientType)patient });
                }
                return result;
            }
        }

        /// <summary>
        /// Same pattern as SessionType, applied to the session's patient type.
        /// </summary>
        public SessionItem<PatientType> Patient
        {
            get
            {
                if(Session == null || !Session.IsValidPatient)
                    return null;
                return new SessionItem<PatientType> { Id = Session.Patient };
            }
            set
            {
                if (Session != null)
                {
                    Session.Patient = value.Id;
                    NotifyOfPropertyChange(() => Patient);
                }
            }
        }

        /// <summary>
        /// Builds a new collection from every SurfaceType value on each read.
        /// </summary>
        public ObservableCollection<SessionItem<SurfaceType>> SurfaceItems
        {
            get
            {
                var result = new ObservableCollection<SessionItem<SurfaceType>>();
                foreach (var surface in EnumHelper.GetValues(typeof(SurfaceType)))
                {
                    result.Add(new SessionItem<SurfaceType> { Id = (SurfaceType)surface });
                }
                return result;
            }
        }

        /// <summary>
        /// Same pattern as SessionType, applied to the session's surface.
        /// </summary>
        public SessionItem<SurfaceType> Surface
        {
            get
            {
                if (Session == null || !Session.IsValidSurface)
                    return null;
                return new SessionItem<SurfaceType> { Id = Session.Surface };
            }
            set
            {
                if (Session != null)
                {
                    Session.Surface = value.Id;
                    NotifyOfPropertyChange(() => Surface);
                }
            }
        }

        /// <summary>
        /// One histogram bar: a range label and the count for that range.
        /// </summary>
        public class Bin
        {
            public string Range { get; set; }
            public int Value { get; set; }
        }

        /// <summary>
        /// Expects at least six depth counts and maps indices 0 to 5 to the labels below. Returns
        /// an empty list when there is no session or no depth collection.
        /// </summary>
        public List<Bin> DepthBins
        {
            get
            {
                var result = new List<Bin>();
                if (Session != null && Session.Depth_mmCol != null)
                {
                    result.Add(new Bin { Range = "< 30", Value = Session.Depth_mmCol[0] });
                    result.Add(new Bin { Range = "30 < 40", Value = Session.Depth_mmCol[1] });
                    result.Add(new Bin { Range = "40 < 50", Value = Session.Depth_mmCol[2] });
                    result.Add(new Bin { Range = "50 < 60", Value = Session.Depth_mmCol[3] });
                    result.Add(new Bin { Range = "60 < 70", Value = Session.Depth_mmCol[4] });
                    result.Add(new Bin { Range = "> 70", Value = Session.Depth_mmCol[5] });
                }
                return result;
            }
        }

        /// <summary>
        /// Same six-slot layout as DepthBins, using the per-minute rate counts.
        /// </summary>
        public List<Bin> RateBins
        {
            get
            {
                var result = new List<Bin>();
                if (Session != null && Session.Rate_perMinuteCol != null)
                {
                    result.Add(new Bin { Range = "< 60", Value = Session.Rate_perMinuteCol[0] });
                    result.Add(new Bin { Range = "60 < 80", Value = Session.Rate_perMinuteCol[1] });
                    result.Add(new Bin { Range = "80 < 100", Value = Session.Rate_perMinuteCol[2] });
                    result.Add(new Bin { Range = "100 < 120", Value = Session.Rate_perMinuteCol[3] });
                    result.Add(new Bin { Range = "120 < 140", Value = Session.Rate_perMinuteCol[4] });
                    result.Add(new Bin { Range = "> 140", Value = Session.Rate_perMinuteCol[5] });
                }
                return result;
            }
        }

        /// <summary>
        /// Same six-slot layout as DepthBins, using the pause counts.
        /// </summary>
        public List<Bin> PauseBins
        {
            get
            {
                var result = new List<Bin>();
                if (Session != null && Session.PauseCol != null)
                {
                    result.Add(new Bin { Range = "< 5", Value = Session.PauseCol[0] });
                    result.Add(new Bin { Range = "5 < 10", Value = Session.PauseCol[1] });
                    result.Add(new Bin { Range = "10 < 15", Value = Session.PauseCol[2] });
                    result.Add(new Bin { Range = "15 < 30", Value = Session.PauseCol[3] });
                    result.Add(new Bin { Range = "30 < 60", Value = Session.PauseCol[4] });
                    result.Add(new Bin { Range = "> 60", Value = Session.PauseCol[5] });
                }
                return result;
            }
        }

        /// <summary>
        /// First removes from cardData, which is the caller's object, every episode whose parsed
        /// timestamp equals an existing session's timestamp. It then shows the episode picker. If
        /// at least one episode is chosen, the current CPR data is replaced by new data holding
        /// only the chosen episodes, and sessionIndex ends on the last one added.
        /// </summary>
        public void SelectEpisode(CardData cardData)
        {
            // Remove episodes that are already in CPR card data
            var toRemove = new List<Episode>();
            if (CPRCardData != null)
            {
                foreach (var episode in cardData.Episodes)
                {
                    bool found = false;
                    foreach (var session in CPRCardData.SessionCol)
                    {
                        DateTime time;
                        // On a parse failure, time is left as DateTime.MinValue and compared in
                        // that form.
                        DateTime.TryParse(episode.TimeStamp, out time);
                        if (session.TimeStamp.AsDateTime == time)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                        toRemove.Add(episode);
                }
            }
            foreach (var episode in toRemove)
            {
                cardData.Episodes.Remove(episode);
            }
            {
                // This callback runs when the picker returns. An empty selection leaves the
                // existing CPR data untouched.
                SelectEpisodeViewModel selectEpisode = new SelectEpisodeViewModel(cardData, selected =>
                    {
                        if (selected.Count() == 0) return;
                        // Assigning empty data sets sessionIndex to -1 through the setter; the
                        // loop below then moves it to each added session in turn.
                        CPRCardData = new CPRCardData();
                        CPRCardDataLoaded = true;
                        foreach (Episode episode in selected)
                        {
                            DateTime timeStamp;
                            // An unparsable episode timestamp becomes DateTime.MinValue in the new
                            // session.
                            DateTime.TryParse(episode.TimeStamp, out timeStamp);
                            var session = new SessionType
                            {
                                CardNo = cardData.CardNo1,
                                TimeStamp = new XmlDateTime(timeStamp),
                                Cycles = episode.SeriesTot,
                                Compressions = episode.Compressions,
                                Duration_Seconds = episode.Duration,
                                AverageDepth_mm = episode.AvgDepth,
                                AverageRate_perMinute = episode.AvgRate,
                                AdequateDepth_Percent = episode.AdqDepth,
                                AdequateRate_Percent = episode.AdqRate,
                                HandsOnTime_Seconds = episode.FlowTime
                            };
                            foreach (var bin in episode.DepthBins)
                            {
                                session.Depth_mmCol.Add(bin);
                            }
                            foreach (var bin in episode.RateBins)
                            {
                                session.Rate_perMinuteCol.Add(bin);
                            }
                            foreach (var bin in episode.PauseBins)
                            {
                                session.PauseCol.Add(bin);
                            }
                            CPRCardData.SessionCol.Add(session);
                            sessionIndex = CPRCardData.SessionCol.Count - 1;
                        }
                        Notify();
                    });
                // The dialog is shown through the shared window manager, which runs the callback
                // above when the dialog returns.
                DramevanPlayer.Utilities.Globals.WindowManager.ShowDialog(selectEpisode);
            }
        }

        private bool _blsTabSelected;

        /// <summary>
        /// Selecting the BLS tab publishes a message that hides the video; leaving the tab shows it
        /// again.
        /// </summary>
        public bool BLSTabSelected
        {
            get
            {
                return _blsTabSelected;
            }
            set
            {
                _blsTabSelected = value;
                ChangeVideoVisibility(!BLSTabSelected);
            }
        }

        private void ChangeVideoVisibility(bool state)
        {
            _events.Publish(new VideoVisibleMessage { IsVisible = state });
        }

        /// <summary>
        /// True only when the activity file lists at least one recording device.
        /// </summary>
        public bool HasRecordings
        {
            get
            {
                return SimulationActivityFile != null
                       && SimulationActivityFile.Recordings != null
                       && SimulationActivityFile.Recordings.DeviceCol.Count > 0;
            }
        }

        /// <summary>
        /// Int64.MaxValue stands in for entries without a valid Timestamp, so Min picks the
        /// earliest real one. If no entry has one, the time is derived by TimeHelper from the entry
        /// with the lowest When_msec. LogItemMaxTime stays 0 without recordings.
        /// </summary>
        public void InitializeLog()
        {
            var firstLogItemTime = LogFile.LogElements.LogElementCol.Min(x => x.IsValidTimestamp ? x.Timestamp : Int64.MaxValue);
            if (firstLogItemTime == Int64.MaxValue)
            {
                var firstLogItem =
                    LogFile.LogElements.LogElementCol.OrderBy(x => x.When_msec).FirstOrDefault();

                firstLogItemTime = TimeHelper.GetLogElementTypeTimeStamp(firstLogItem, LogFile, true);
            }

            // Timestamps are UTC file times, so the same conversion is used here.
            LogItemMinTime = DateTime.FromFileTimeUtc(firstLogItemTime);

            if (!HasRecordings)
            {
                LogItemMaxTime = 0;
            }
            else
            {
                LogItemMaxTime = LogFile.LogElements.LogElementCol.Max(x => x.When_msec);
            }
        }

        /// <summary>
        /// Rebuilds TimeHelper's timestamp-to-tick table from the entries that have a valid
        /// Timestamp, in timestamp order. The clock is anchored at the first timestamp plus the
        /// timeline offset. Each entry's timeline ticks exclude pauses through the mapper unless
        /// hasVitals is set, and each entry also records a fast-forward reference.
        /// </summary>
        public void InitializeTimeStampToTicks(bool hasVitals = false)
        {
            var timeStampIncludingElapsedLogItems =
                LogFile.LogElements.LogElementCol.Where(x => x.IsValidTimestamp);

            var orderedTimeStampIncludingElapsedLogItems =
                timeStampIncludingElapsedLogItems.OrderBy(x => x.Timestamp);

            // clear last collection
            TimeHelper.ClearTimeStampToTicks();

            // When no entry has a valid Timestamp, the table stays empty after clearing.
            if (orderedTimeStampIncludingElapsedLogItems.Count() > 0)
            {
                TimeHelper.InitializeAdjustedDateTime(
                    orderedTimeStampIncludingElapsedLogItems.First().Timestamp + TimelineEventlogHelper.Offset,
                    true);

                foreach (var logElement in orderedTimeStampIncludingElapsedLogItems)
                {
                    var timelineTimeTicks =
                        TimeHelper.ConvertToTimeLineTimeStamp(logElement.Timestamp
                            + TimelineEventlogHelper.Offset);
                    // With vitals the converted ticks are used as they are; otherwise the mapper
                    // removes the paused spans.
                    var timelineTimeTicksExcPauses = hasVitals ? timelineTimeTicks
                        : _mapper.MapTimeExcludePauses(timelineTimeTicks, 1);
                    var logElementTimeWhenMsec = logElement.When_msec;
                    // Adds the mapper's fast-forward seconds for this timestamp, giving the
                    // reference point used while fast-forward runs.
                    var referenceTicksWhenFastForward = timelineTimeTicksExcPauses
                        + _mapper.FastforwardSeconds(logElement.Timestamp);

                    bool fastForwardRunning = false;
                    int fastForwardDurationSeconds = 0;
                    // Only entries that start a fast-forward are flagged, and they carry its
                    // length in seconds.
                    if (logElement.LogItem.FastForwardStart != null)
                    {
                        fastForwardRunning = true;
                        fastForwardDurationSeconds = logElement.LogItem.FastForwardStart.Seconds;
                    }

                    TimeHelper.AddTimeStampToTicks(
                        timelineTimeTicksExcPauses,
                        referenceTicksWhenFastForward,
                        logElementTimeWhenMsec,
                        fastForwardRunning,
                        fastForwardDurationSeconds);
                }
            }
        }

        /// <summary>
        /// Adapts the synchronous print handler to the async IHandle signature and completes
        /// immediately.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(PrintMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        /// <summary>
        /// Does nothing while the parent shows the "BLS Result" tab. Otherwise it builds the report
        /// from the currently filtered LogEntries, defines a page-level JavaScript function if it
        /// is not already there, and calls it with the report HTML.
        /// </summary>
        public void Handle(PrintMessage message)
        {
            if (ParentModel != null && ParentModel.SelectedTabHeading.CompareTo("BLS Result") == 0)
                return;

            string report = SimulationReport.GenerateReport(LogEntries, LogFile, SimulationActivityFile, SelectedLogFilterLevel);

            StringBuilder printLogWindow = new StringBuilder();
            // The typeof guard keeps the function defined only once per page, even though this
            // text is evaluated on every print.
            printLogWindow.Append("if (typeof showPrintWindowSimView === 'undefined') {var showPrintWindowSimView = function (html) {");
            printLogWindow.Append(Environment.NewLine);
            printLogWindow.Append("var w= 777");
            printLogWindow.Append(Environment.NewLine);
            printLogWindow.Append("var h= 799");
            printLogWindow.Append(Environment.NewLine);
            // Centers the popup on the screen using the w and h given above.
            printLogWindow.Append("var left = (screen.width / 2) - (w / 2)");
            printLogWindow.Append(Environment.NewLine);
            printLogWindow.Append("var top = (screen.height / 2) - (h / 2)");
            printLogWindow.Append(Environment.NewLine);
            // Adding a random suffix to the window name usually opens a new popup per print
            // instead of reusing an earlier one.
            printLogWindow.Append("var windowId = Math.floor(Math.random() * 1000)");
            printLogWindow.Append(Environment.NewLine);
            printLogWindow.Append("var win = window.open('', 'SimulationReport' + windowId, 'top=' + top + ',left=' + left + ',toolbar=no,status=no,menubar=no,scrollbars=yes,width=' + w + ',height=' + h + '')");
            printLogWindow.Append(Environment.NewLine);
            printLogWindow.Append("win.document.write(html)");
            printLogWindow.Append(Environment.NewLine);
            printLogWindow.Append(" win.document.close()");
            printLogWindow.Append(Environment.NewLine);
            printLogWindow.Append(" }}");
            // Evaluated in the host page through the browser bridge. This call is outside the try,
            // so only the Invoke below is caught and logged.
            System.Windows.Browser.HtmlPage.Window.Eval(printLogWindow.ToString());
            try
            {
                System.Windows.Browser.HtmlPage.Window.Invoke("showPrintWindowSimView", report);
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);
            }
        }
    }
}
