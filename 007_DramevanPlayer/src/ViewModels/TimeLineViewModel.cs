/*
 * Drives the playback timeline. It derives the timeline's start and end from recordings, or from
 * the first and last log elements when there are none, builds chart marker lists and vital-sign
 * series from the log, and turns scrubber moves into seeks. A seek travels through the event
 * aggregator: Seeking stores the scrubber time and stops playback, and Seek publishes a
 * LogTimeChangeMessage and a PlayerInstructionMessage. This class handles that instruction itself
 * by mapping the time to include pauses and telling the sync manager to seek. Media position
 * events from the sync manager flow the other way, moving the scrubber and publishing the matching
 * log time. Marker lists are computed on every read, so views see new values only when a change
 * notification is raised for them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DramevanPlayer.Feed;
using DramevanPlayer.Helpers;
using DramevanPlayer.Messages;
using DramevanPlayer.Model;
using DramevanPlayer.Model.Vitals;
using DramevanPlayer.Utilities;
using Caliburn.Micro;
using Zalrevel.UnifiedLogLib;
using static Zalrevel.UnifiedLogLib.Enumerations;

namespace DramevanPlayer.ViewModels
{
    /// <summary>
    /// Exported through MEF under its concrete type and subscribed to the aggregator in the
    /// constructor, so it receives all three message types it implements IHandle for, including the
    /// PlayerInstructionMessage that its own Seek publishes.
    /// </summary>
    [Export(typeof (TimeLineViewModel))]
    public class TimeLineViewModel : Screen,
                                     IHandle<TimeLineTimeChangeMessage>,
                                     IHandle<UpdateUIMessage>,
                                     IHandle<PlayerInstructionMessage>
    {
        private readonly IEventAggregator _events;
        private readonly IVideoSyncManager _videoSyncManager;
        private readonly IDiagnosticsTracer _tracer;
        /// <summary>
        /// Set by Handle(TimeLineTimeChangeMessage) so that the Seek it triggers does not publish a
        /// LogTimeChangeMessage back to listeners; every Seek call clears it, so it suppresses only
        /// one publication.
        /// </summary>
        private bool _supressTimeLineUpdateOnce;
        private Log _logFile;
        private VitalSigns _vitalSigns;
        private bool isDebriefViewer;

        private List<DeviceRecording> _recordings;

        /// <summary>
        /// Span of the timeline in timeline units. It runs from the earliest recording start to the
        /// mapper's maximum, or from the first to the last log element. It stays 0..0 until
        /// InitializeTimeLine finds either source, and Seek clamps to its Maximum.
        /// </summary>
        private Range _recordingRange = new Range();

        private Range _logRange = new Range();

        private long _timeLineMinimum;

        private long _timeLineMaximum;

        private long _selectedTimeValue;

        private bool _timeLineEnabled;
        private bool _timeLineVisible;
        private bool _chartsVisible;
        private bool _heartRateVitalsVisibility;
        /// <summary>
        /// These min/max range fields are filled by VitalsParser through ref arguments, which
        /// bypasses the property setters, so UpdateEventMarkersAndVitals raises their change
        /// notifications itself.
        /// </summary>
        private int _minHeartRateRange;
        private int _maxHeartRateRange;
        private List<HeartRate> _heartRateVitals;
        private bool _bloodPressureVitalsVisibility;
        private int _minBloodPressureRange;
        private int _maxBloodPressureRange;
        private List<BloodPressure> _bloodPressureVitals;
        private bool _respiratoryRateVitalsVisibility;
        private int _minRespiratoryRateRange;
        private int _maxRespiratoryRateRange;
        private List<RespiratoryRate> _respiratoryRateVitals;
        private bool _spO2VitalsVisibility;
        private List<SpO2> _spO2Vitals;
        private bool _timeLineMaximized;
        private string _vitalsToolTipTime;
        private BloodPressure _bloodPressureTooltip;
        private RespiratoryRate _respiratoryRateTooltip;
        private HeartRate _heartRateTooltip;
        private SpO2 _sPo2Tooltip;

        /// <summary>
        /// Hooks the sync manager's position event here and unhooks it in OnDeactivateAsync. All
        /// four vital series start visible, and LogFile starts as an empty Log rather than null.
        /// </summary>
        [ImportingConstructor]
        public TimeLineViewModel(IEventAggregator events, IVideoSyncManager videosyncmanager,
                                 IDiagnosticsTracer tracer)
        {
            _events = events;
            _tracer = tracer;
            _videoSyncManager = videosyncmanager;
            _videoSyncManager.OnMediaPositionChangedEvent += _videoSyncManager_OnMediaPositionChangedEvent;

            BloodPressureVitalsVisibility = true;
            SpO2VitalsVisibility = true;
            RespiratoryRateVitalsVisibility = true;
            HeartRateVitalsVisibility = true;

            _events.Subscribe(this);
            LogFile = new Log();
        }

        /// <summary>
        /// Replacing the log raises only its own notification; markers and vitals refresh when
        /// UpdateEventMarkersAndVitals or an UpdateUIMessage runs.
        /// </summary>
        public Log LogFile
        {
            get { return _logFile; }
            set
            {
                _logFile = value;
                NotifyOfPropertyChange(() => LogFile);
            }
        }

        /// <summary>
        /// When set, vitals are parsed from this object instead of the log, and marker times no
        /// longer pass through the mapper's pause removal. Setting it raises no notification, so
        /// charts change only once UpdateEventMarkersAndVitals runs.
        /// </summary>
        public VitalSigns VitalSigns
        {
            get { return _vitalSigns; }
            set { _vitalSigns = value; }
        }

        public IVideoMapper VideoMapper
        {
            get { return _videoSyncManager.Mapper; }
        }

        /// <summary>
        /// Set by InitializeTimeLine from the log's GeneratedBy value.
        /// </summary>
        public bool IsDebriefViewer
        {
            get { return isDebriefViewer; }
            set { isDebriefViewer = value; }
        }

        /// <summary>
        /// Rebuilds the four vital series and raises notifications for their ranges and for every
        /// log-derived marker list. Log-sourced samples are parsed with the video mapper up to
        /// TimeLineMaximum, while supplied VitalSigns are parsed between a start and an end time.
        /// Either way, the timeline bounds set by InitializeTimeLine limit the result.
        /// </summary>
        public void UpdateEventMarkersAndVitals()
        {
            if (LogFile == null) return;
            // Populate vitals if present
            List<RespiratoryRate> selectedRespiratoryRates;
            var respiratoryRates = new List<RespiratoryRate>();

            if (VitalSigns == null)
            {

                SpO2Vitals = VitalsParser.ParseSPO2Vitals(LogFile, _videoSyncManager.Mapper, TimeLineMaximum).ToList();

                HeartRateVitals =
                    VitalsParser.ParseHeartRateVitals(LogFile, ref _minHeartRateRange, ref _maxHeartRateRange,
                                                      _videoSyncManager.Mapper, TimeLineMaximum).ToList();

                BloodPressureVitals =
                    VitalsParser.ParseBloodPressureVitals(LogFile, ref _minBloodPressureRange, ref _maxBloodPressureRange,
                                                          _videoSyncManager.Mapper, TimeLineMaximum).ToList();

                selectedRespiratoryRates =
                    VitalsParser.ParseRespiratoryRateVitals(LogFile, ".awRR_BreathsPerMinute",
                                                            ref _minRespiratoryRateRange, ref _maxRespiratoryRateRange,
                                                            _videoSyncManager.Mapper, TimeLineMaximum).ToList();

                if (selectedRespiratoryRates.Count == 0)
                    respiratoryRates =
                        VitalsParser.ParseRespiratoryRateVitals(LogFile, ".RR_BreathsPerMinute", ref _minRespiratoryRateRange,
                                                                ref _maxRespiratoryRateRange, _videoSyncManager.Mapper,
                                                                TimeLineMaximum).ToList();
            }
            else // VitalSigns were supplied externally
            {
                // Starts at the mapper's minimum when the mapper spans any time. For example, a
                // mapper running 5000..9000 gives startTime 5000, while a zero-length mapper falls
                // back to TimeLineMinimum.
                long startTime = (_videoSyncManager.Mapper.Length > 0) ? _videoSyncManager.Mapper.Minimum : TimeLineMinimum;
                long endTime = TimeLineMaximum;

                SpO2Vitals = VitalsParser.ParseSPO2Vitals(VitalSigns, startTime, endTime).ToList();

                HeartRateVitals =
                    VitalsParser.ParseHeartRateVitals(VitalSigns, ref _minHeartRateRange, ref _maxHeartRateRange,
                                                      startTime, endTime).ToList();

                BloodPressureVitals =
                    VitalsParser.ParseBloodPressureVitals(VitalSigns, ref _minBloodPressureRange, ref _maxBloodPressureRange,
                                                          startTime,endTime).ToList();

                selectedRespiratoryRates =
                    VitalsParser.ParseRespiratoryRateVitals(VitalSigns, ".awRR_BreathsPerMinute",
                                                            ref _minRespiratoryRateRange, ref _maxRespiratoryRateRange,
                                                            startTime, endTime).ToList();

                if (selectedRespiratoryRates.Count == 0)
                    respiratoryRates =
                        VitalsParser.ParseRespiratoryRateVitals(VitalSigns, ".RR_BreathsPerMinute", ref _minRespiratoryRateRange,
                                                                ref _maxRespiratoryRateRange, startTime, endTime).ToList();
            }

            // The ".awRR_BreathsPerMinute" series is preferred, and ".RR_BreathsPerMinute" is used
            // only when the preferred series is empty. Both parses write the same min/max
            // respiratory range fields, so the second is parsed only then.
            if (selectedRespiratoryRates.Count > 0)
                RespiratoryRateVitals = selectedRespiratoryRates;
            else
                RespiratoryRateVitals = respiratoryRates;

            // The min/max ranges were written through ref, so their bindings are told here. The
            // marker lists are computed getters and are re-read only because of these
            // notifications.
            NotifyOfPropertyChange(() => MinHeartRateRange);
            NotifyOfPropertyChange(() => MaxHeartRateRange);
            NotifyOfPropertyChange(() => MinBloodPressureRange);
            NotifyOfPropertyChange(() => MaxBloodPressureRange);
            NotifyOfPropertyChange(() => MinRespiratoryRateRange);
            NotifyOfPropertyChange(() => MaxRespiratoryRateRange);
            NotifyOfPropertyChange(() => EventMarkers);
            NotifyOfPropertyChange(() => Bookmarks);
            NotifyOfPropertyChange(() => FastForwardMarkers);
            NotifyOfPropertyChange(() => ContainsVitals);
        }

        /// <summary>
        /// Gets a value indicating whether the timeline contains recordings or vitals
        /// </summary>
        public bool HasContent
        {
            // True when at least one recording is loaded or any vital series has samples; a null
            // recordings list counts as none.
            get
            {
                bool hasContent = false;
                hasContent |= _recordings != null && _recordings.Count > 0;
                hasContent |= ContainsVitals;
                return hasContent;
            }
        }

        public bool ContainsVitals
        {
            get {
                // A null list and an empty list both count as no vitals; one non-empty series out
                // of the four is enough.
                return ((HeartRateVitals != null && HeartRateVitals.Count > 0) || 
                     (BloodPressureVitals != null && BloodPressureVitals.Count > 0) || 
                     (RespiratoryRateVitals != null && RespiratoryRateVitals.Count > 0) || 
                    (SpO2Vitals != null && SpO2Vitals.Count > 0));
            }
        }
        /// <summary>
        /// PauseMarkers returns null without recordings, so replacing the list also re-notifies it.
        /// </summary>
        public List<DeviceRecording> Recordings
        {
            get { return _recordings; }
            set
            {
                _recordings = value;
                NotifyOfPropertyChange(() => Recordings);
                NotifyOfPropertyChange(() => PauseMarkers);
            }
        }

        /// <summary>
        /// Built fresh on each read from every log element whose comment is not a bookmark; returns
        /// null when no log is loaded.
        /// </summary>
        public List<ChartEventMarker> EventMarkers
        {
            get
            {
                if (_logFile==null)
                {
                    return null;
                }
                var returnList = new List<ChartEventMarker>();
                // ToList takes a snapshot, so the loop walks a copy of the element collection
                // rather than the live one.
                foreach (LogElementType item in _logFile.LogElements.LogElementCol.ToList())
                {
                    // A comment whose Message is null still passes here, since the
                    // null-conditional yields null, which differs from "BOOKMARK". Such comments
                    // become event markers and never bookmarks.
                    if (item.LogItem.Comment != null && item.LogItem.Comment.Message?.PrimitiveValue != "BOOKMARK")
                    {
                        ChartEventMarker newEventMarker = CreateChartEventMarker(item);
                        // Feedback tone: Correct marks positive and Incorrect negative. Unset
                        // falls back to the sign of the numeric grade. A grade of 0, or an invalid
                        // comment type, leaves IsFeedbackPositive at its default.
                        if (item.LogItem.Comment.IsValidCommentType)
                        {
                            if (item.LogItem.Comment.CommentTypeA == CorrectnessEnum.Correct)
                            {
                                newEventMarker.IsFeedbackPositive = true;
                            }
                            else if (item.LogItem.Comment.CommentTypeA == CorrectnessEnum.Incorrect)
                            {
                                newEventMarker.IsFeedbackPositive = false;
                            }
                            else if (item.LogItem.Comment.CommentTypeA == CorrectnessEnum.Unset &&
                                     item.LogItem.Comment.IsValidNumericGrade)
                            {
                                if (item.LogItem.Comment.NumericGrade < 0)
                                {
                                    newEventMarker.IsFeedbackPositive = false;
                                }
                                else if (item.LogItem.Comment.NumericGrade > 0)
                                {
                                    newEventMarker.IsFeedbackPositive = true;
                                }
                            }
                        }

                        // Filter out eventmarkers outside of range
                        if (newEventMarker.Time <= TimeLineMaximum && newEventMarker.Time > TimeLineMinimum)
                        {
                            // The range is open at the low end. A marker exactly at
                            // TimeLineMinimum is dropped, and one exactly at TimeLineMaximum is
                            // kept.
                            returnList.Add(newEventMarker);
                        }
                    }
                }

                return returnList;
            }
        }

        /// <summary>
        /// Counterpart of EventMarkers. It keeps only comments whose Message is present and equals
        /// "BOOKMARK", sets no feedback tone, and applies the same (Minimum, Maximum] filter.
        /// </summary>
        public List<ChartEventMarker> Bookmarks
        {
            get
            {
                if (_logFile == null)
                {
                    return null;
                }

                var returnList = new List<ChartEventMarker>();
                foreach (LogElementType item in _logFile.LogElements.LogElementCol.ToList())
                {
                    if (item.LogItem.Comment != null && item.LogItem.Comment.Message != null &&
                        item.LogItem.Comment.Message.PrimitiveValue == "BOOKMARK")
                    {
                        ChartEventMarker newEventMarker = CreateChartEventMarker(item);

                        // Filter out eventmarkers outside of range
                        if (newEventMarker.Time <= TimeLineMaximum && newEventMarker.Time > TimeLineMinimum)
                        {
                            returnList.Add(newEventMarker);
                        }
                    }
                }

                return returnList;
            }
        }

        /// <summary>
        /// Places a log element on the timeline. Its When_msec offset is converted to timeline
        /// units and added to TimeLineMinimum. Only when VitalSigns is null is the result mapped
        /// with pauses excluded. For example, a minimum of 1000 and a converted offset of 40 give
        /// 1040 before mapping.
        /// </summary>
        ChartEventMarker CreateChartEventMarker(LogElementType item)
        {
            long time = TimeLineMinimum + TimeHelper.ConvertToTimeLineTimeStamp(item.When_msec);
            if (VitalSigns == null)
            {
                time = _videoSyncManager.Mapper.MapTimeExcludePauses(time, modifier: 1);
            }
            ChartEventMarker newEventMarker = new ChartEventMarker
                                              {
                                                  Time = time,
                                                  ChartValue = 0
                                              };
            return newEventMarker;
        }

        /// <summary>
        /// One marker per log element with a FastForwardStart. Unlike CreateChartEventMarker, the
        /// time comes from TimeHelper.GetLogElementTypeTimeStamp, then gets the same conditional
        /// pause-excluding mapping and the (Minimum, Maximum] filter.
        /// </summary>
        public List<ChartFastForwardMarker> FastForwardMarkers
        {
            get
            {
                if (_logFile == null)
                {
                    return null;
                }
                var returnList = new List<ChartFastForwardMarker>();
                foreach (var item in _logFile.LogElements.LogElementCol.ToList())
                {
                    if (item.LogItem.FastForwardStart != null)
                    {
                        var time = TimeHelper.GetLogElementTypeTimeStamp(item, _logFile, true);
                        if (VitalSigns == null)
                        {
                            time = _videoSyncManager.Mapper.MapTimeExcludePauses(time, modifier: 1);
                        }
                        
                        // Filter out fastforward markers outside of range
                        if (time <= TimeLineMaximum && time > TimeLineMinimum)
                        {
                            var newEventMarker = new ChartFastForwardMarker
                            {
                                Time = time,
                                ChartValue = 0
                            };
                            returnList.Add(newEventMarker);
                        }
                    }
                }

                return returnList;
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when there are no recordings. Otherwise each pause
        /// interval in the mapper yields a marker at its start time, mapped with pauses excluded.
        /// No range filter is applied here.
        /// </summary>
        public List<ChartPauseMarker> PauseMarkers
        {
            get
            {
                if (Recordings == null || Recordings.Count < 1)
                {
                    return null;
                }

                List<ChartPauseMarker> returnList = new List<ChartPauseMarker>();
                foreach (VideoMapper.Interval currentTime in _videoSyncManager.Mapper.Pauses)
                {
                    returnList.Add(new ChartPauseMarker
                    {
                        Time = _videoSyncManager.Mapper.MapTimeExcludePauses(currentTime.StartTime, modifier: 1),
                        ChartValue = 0
                    });
                }
                return returnList;
            }
        }

        /// <summary>
        /// Both bound setters also notify TimeLineEnd, which mirrors TimeLineMaximum.
        /// </summary>
        public long TimeLineMinimum
        {
            get { return _timeLineMinimum; }
            set
            {
                _timeLineMinimum = value;
                NotifyOfPropertyChange(() => TimeLineMinimum);
                NotifyOfPropertyChange(() => TimeLineEnd);
            }
        }

        public long TimeLineMaximum
        {
            get { return _timeLineMaximum; }
            set
            {
                _timeLineMaximum = value;
                NotifyOfPropertyChange(() => TimeLineMaximum);
                NotifyOfPropertyChange(() => TimeLineEnd);
            }
        }

        /// <summary>
        /// Always equal to TimeLineMaximum.
        /// </summary>
        public long TimeLineEnd
        {
            get
            {
                long end = TimeLineMaximum;
                return end;
            }
        }

        /// <summary>
        /// Scrubber position in timeline units. Handle(TimeLineTimeChangeMessage) writes the field
        /// directly and notifies only after seeking.
        /// </summary>
        public long SelectedTimeValue
        {
            get { return _selectedTimeValue; }
            set
            {
                _selectedTimeValue = value;
                NotifyOfPropertyChange(() => SelectedTimeValue);
            }
        }

        public bool TimeLineEnabled
        {
            get { return _timeLineEnabled; }
            set
            {
                _timeLineEnabled = value;
                NotifyOfPropertyChange(() => TimeLineEnabled);
            }
        }

        public bool TimeLineVisible
        {
            get { return _timeLineVisible; }
            set
            {
                _timeLineVisible = value;
                NotifyOfPropertyChange(() => TimeLineVisible);
            }
        }

        public bool ChartsVisible
        {
            get { return _chartsVisible; }
            set
            {
                _chartsVisible = value;
                NotifyOfPropertyChange(() => ChartsVisible);
            }
        }

        public IVideoSyncManager SyncManager
        {
            get { return _videoSyncManager; }
        }

        public bool ShowDiagnostics
        {
            // Read through from the app-wide flag; nothing here raises a change notification for
            // it.
            get { return App.ShowDiagnostics; }
        }

        /// <summary>
        /// Toggles one chart series; the constructor starts all four visibility flags as true.
        /// </summary>
        public bool HeartRateVitalsVisibility
        {
            get { return _heartRateVitalsVisibility; }
            set
            {
                _heartRateVitalsVisibility = value;
                NotifyOfPropertyChange(() => HeartRateVitalsVisibility);
            }
        }

        public int MinHeartRateRange
        {
            get { return _minHeartRateRange; }
            set
            {
                _minHeartRateRange = value;
                NotifyOfPropertyChange(() => MinHeartRateRange);
            }
        }

        public int MaxHeartRateRange
        {
            get { return _maxHeartRateRange; }
            set
            {
                _maxHeartRateRange = value;
                NotifyOfPropertyChange(() => MaxHeartRateRange);
            }
        }

        /// <summary>
        /// Replaced as a whole by UpdateEventMarkersAndVitals; null until first set.
        /// </summary>
        public List<HeartRate> HeartRateVitals
        {
            get { return _heartRateVitals; }
            set
            {
                _heartRateVitals = value;
                NotifyOfPropertyChange(() => HeartRateVitals);
            }
        }

        public bool BloodPressureVitalsVisibility
        {
            get { return _bloodPressureVitalsVisibility; }
            set
            {
                _bloodPressureVitalsVisibility = value;
                NotifyOfPropertyChange(() => BloodPressureVitalsVisibility);
            }
        }

        public int MinBloodPressureRange
        {
            get { return _minBloodPressureRange; }
            set
            {
                _minBloodPressureRange = value;
                NotifyOfPropertyChange(() => MinBloodPressureRange);
            }
        }

        public int MaxBloodPressureRange
        {
            get { return _maxBloodPressureRange; }
            set
            {
                _maxBloodPressureRange = value;
                NotifyOfPropertyChange(() => MaxBloodPressureRange);
            }
        }

        public List<BloodPressure> BloodPressureVitals
        {
            get { return _bloodPressureVitals; }
            set
            {
                _bloodPressureVitals = value;
                NotifyOfPropertyChange(() => BloodPressureVitals);
            }
        }

        public bool RespiratoryRateVitalsVisibility
        {
            get { return _respiratoryRateVitalsVisibility; }
            set
            {
                _respiratoryRateVitalsVisibility = value;
                NotifyOfPropertyChange(() => RespiratoryRateVitalsVisibility);
            }
        }

        public int MinRespiratoryRateRange
        {
            get { return _minRespiratoryRateRange; }
            set
            {
                _minRespiratoryRateRange = value;
                NotifyOfPropertyChange(() => MinRespiratoryRateRange);
            }
        }

        public int MaxRespiratoryRateRange
        {
            get { return _maxRespiratoryRateRange; }
            set
            {
                _maxRespiratoryRateRange = value;
                NotifyOfPropertyChange(() => MaxRespiratoryRateRange);
            }
        }

        public List<RespiratoryRate> RespiratoryRateVitals
        {
            get { return _respiratoryRateVitals; }
            set
            {
                _respiratoryRateVitals = value;
                NotifyOfPropertyChange(() => RespiratoryRateVitals);
            }
        }

        public bool SpO2VitalsVisibility
        {
            get { return _spO2VitalsVisibility; }
            set
            {
                _spO2VitalsVisibility = value;
                NotifyOfPropertyChange(() => SpO2VitalsVisibility);
            }
        }

        public List<SpO2> SpO2Vitals
        {
            get { return _spO2Vitals; }
            set
            {
                _spO2Vitals = value;
                NotifyOfPropertyChange(() => SpO2Vitals);
            }
        }

        public bool TimeLineMaximized
        {
            get { return _timeLineMaximized; }
            set
            {
                _timeLineMaximized = value;
                NotifyOfPropertyChange(()=>TimeLineMaximized);
            }
        }

        /// <summary>
        /// Represents the time range of recordings that were found.
        /// Therefore the start between the start of the first recordings 
        /// and end of the last recording
        /// </summary>
        public class Range
        {
            public Range()
            {
                Minimum = 0;
                Maximum = 0;
            }

            public Range(long minimum, long maximum)
            {
                Minimum = minimum;
                Maximum = maximum;
            }

            public long Minimum { get; set; }
            public long Maximum { get; set; }

            /// <summary>
            /// Maximum minus Minimum, which is negative if Maximum is the smaller; e.g. Range(100,
            /// 250) has Length 150.
            /// </summary>
            public long Length
            {
                get { return Maximum - Minimum; }
            }

            public bool IsValid
            {
                // Both ends must be strictly positive, so the default 0..0 range, or any range
                // starting at 0, is not valid.
                get { return Minimum > 0 && Maximum > 0; }
            }

            public override string ToString()
            {
                // Formats as min->max, e.g. 100->250.
                return string.Format("{0}->{1}",Minimum,Maximum);
            }
        }
        /// <summary>
        /// Tooltip position as text. UpdateVitalsTooltip parses it as a long and compares it with
        /// each sample's Time.
        /// </summary>
        public string VitalsToolTipTime {
            get {
                return _vitalsToolTipTime;
            }
            set {
                _vitalsToolTipTime = value;
                NotifyOfPropertyChange(() => VitalsToolTipTime);
            }
        }

        /// <summary>
        /// Null when no blood pressure sample lies at or before the tooltip time.
        /// </summary>
        public BloodPressure BloodPressureTooltip {
            get {
                return _bloodPressureTooltip;
            }
            set {
                _bloodPressureTooltip = value;
                NotifyOfPropertyChange(() => BloodPressureTooltip);
            }
        }

        public RespiratoryRate RespiratoryRateTooltip {
            get {
                return _respiratoryRateTooltip;
            }
            set {
                _respiratoryRateTooltip = value;
                NotifyOfPropertyChange(() => RespiratoryRateTooltip);
            }
        }

        public HeartRate HeartRateTooltip {
            get {
                return _heartRateTooltip;
            }
            set {
                _heartRateTooltip = value;
                NotifyOfPropertyChange(() => HeartRateTooltip);
            }
        }

        public SpO2 SPo2Tooltip {
            get {
                return _sPo2Tooltip;
            }
            set {
                _sPo2Tooltip = value;
                NotifyOfPropertyChange(() => SPo2Tooltip);
            }
        }

        /// <summary>
        /// For each of the four series, shows the last sample in list order whose Time is at or
        /// before the tooltip time. Nothing changes when the text is empty, and text that does not
        /// parse leaves tooltipTime at 0. All four vital lists must be non-null, as
        /// UpdateEventMarkersAndVitals leaves them.
        /// </summary>
        public void UpdateVitalsTooltip() {
            if (!string.IsNullOrEmpty(VitalsToolTipTime)) {
                long tooltipTime;
                long.TryParse(VitalsToolTipTime, out tooltipTime);

                // Cleared first so that a series with no qualifying sample shows nothing, rather
                // than the previous tooltip value.
                BloodPressureTooltip = null;
                HeartRateTooltip = null;
                SPo2Tooltip = null;
                RespiratoryRateTooltip = null;

                // Get lastest BloodPressure value
                var lastBloodPressure = BloodPressureVitals.Where(vital => vital.Time <= tooltipTime).LastOrDefault();
                // With samples at Time 10, 20 and 30 and a tooltip time of 25, this picks the
                // sample at 20; at 5 none qualifies and the tooltip stays null.
                if (lastBloodPressure != null) {
                    BloodPressureTooltip = lastBloodPressure;
                }

                // Get lastest HeartRate value
                var lastHeartRate = HeartRateVitals.Where(vital => vital.Time <= tooltipTime).LastOrDefault();
                if (lastHeartRate != null) {
                    HeartRateTooltip = lastHeartRate;
                }

                // Get lastest Spo2 value
                var lastSpo2 = SpO2Vitals.Where(vital => vital.Time <= tooltipTime).LastOrDefault();
                if (lastSpo2 != null) {
                    SPo2Tooltip = lastSpo2;
                }

                // Get lastest RespiratoryRate value
                var lastRespiratoryRate = RespiratoryRateVitals.Where(vital => vital.Time <= tooltipTime).LastOrDefault();
                if (lastRespiratoryRate != null) {
                    RespiratoryRateTooltip = lastRespiratoryRate;
                }
            }
        }

        /// <summary>
        /// Method to publish timeline layout change events to listeners
        /// </summary>
        public void NotifyTimeLineLayoutChanged()
        {
            // Listeners get the value of TimeLineMaximized at the moment of the call, so that
            // property is set before this is called.
            _events.Publish(new TimeLineLayoutChangedMessage { IsExpanded = TimeLineMaximized });
        }

        /// <summary>
        /// Runs on each media position change while the sync manager is started. It converts the
        /// video position to a timeline value, moves the scrubber and publishes the matching log
        /// time with Seeking false. InitialTime is the earliest recording start, so this expects a
        /// non-empty recordings list.
        /// </summary>
        private void _videoSyncManager_OnMediaPositionChangedEvent(object sender, MediaPositionArgs e)
        {
            if (!_videoSyncManager.IsStarted) return;
            // Two conversions: from the video timestamp to the log time base, then from that to
            // timeline units.
            SelectedTimeValue = TimeHelper.ConvertToTimeLineTimeStamp(TimeHelper.ConvertFromSilverlightVideoTimeStamp(e.Time));
            _events.Publish(
                new LogTimeChangeMessage
                    {
                        Time = TimeHelper.ConvertFromTimeLineTimeStamp(SelectedTimeValue),
                        TimeIncludingPauses = ConvertFromTimelineTimeToUtcTimeIncludingPauses(SelectedTimeValue, _videoSyncManager.Mapper),
                        Seeking = false,
                        InitialTime =
                            TimeHelper.ConvertFromTimeLineTimeStamp(_recordings.Min(x => x.StartTime)),
                        ScrubberTime = SelectedTimeValue
                    });
        }

        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            // Unhooks the position handler added in the constructor, so a deactivated screen stops
            // moving the scrubber.
            _videoSyncManager.OnMediaPositionChangedEvent -= _videoSyncManager_OnMediaPositionChangedEvent;
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Timeline value of the pending seek. Seeking or Handle(TimeLineTimeChangeMessage) sets
        /// it, and Seek consumes it and may clamp it.
        /// </summary>
        private long _seekTime;

        /// <summary>
        /// Records the scrubber time for a later Seek and stores in TimeHelper the mapper's
        /// FastforwardSeconds value for that time. It then re-notifies the scrubber and stops
        /// playback with no callback.
        /// </summary>
        public void Seeking()
        {
            _seekTime = SelectedTimeValue;
            long time = TimeHelper.ConvertFromTimeLineTimeStamp(_seekTime);
            TimeHelper.FastforwardSeconds = _videoSyncManager.Mapper.FastforwardSeconds(time);
            NotifyOfPropertyChange(() => SelectedTimeValue);
            _videoSyncManager.Stop(null);
        }

        /// <summary>
        /// Publishes the pending seek. Without recordings, only the log time is announced, with
        /// Seeking false and InitialTime at TimeLineMinimum. With recordings, the time is clamped
        /// to the recording end, a LogTimeChangeMessage with Seeking true goes out, and a
        /// PlayerInstructionMessage carries the seek.
        /// </summary>
        public void Seek(bool pauseAfterSeek = false)
        {
            if (_recordings == null || _recordings.Count == 0)
            {
                if (!_supressTimeLineUpdateOnce)
                    _events.Publish(
                        new LogTimeChangeMessage
                            {
                                Time = TimeHelper.ConvertFromTimeLineTimeStamp(_seekTime),
                                TimeIncludingPauses = ConvertFromTimelineTimeToUtcTimeIncludingPauses(_seekTime, _videoSyncManager.Mapper),
                                Seeking = false,
                                InitialTime =
                                    TimeHelper.ConvertFromTimeLineTimeStamp(TimeLineMinimum),
                                ScrubberTime = SelectedTimeValue
                            });
                // Reset on every Seek call, so the suppression covers only the one seek started by
                // a TimeLineTimeChangeMessage.
                _supressTimeLineUpdateOnce = false;
                return;
            }
            // A seek to or past the recording end lands on the end and forces a pause. For
            // example, with Maximum 9000, a seek to 9500 becomes 9000 with pauseAfterSeek true.
            if (_seekTime >= _recordingRange.Maximum)
            {
                _seekTime = _recordingRange.Maximum;
                pauseAfterSeek = true;
            }
            // Locks on the instance so that the two publications of one seek are not interleaved
            // with those of another Seek reaching this lock. The suppression flag is read and
            // reset inside the same lock.
            lock(this)
            {
                if (!_supressTimeLineUpdateOnce)
                    _events.Publish(
                        new LogTimeChangeMessage
                            {
                                Time = TimeHelper.ConvertFromTimeLineTimeStamp(_seekTime),
                                TimeIncludingPauses = ConvertFromTimelineTimeToUtcTimeIncludingPauses(_seekTime, _videoSyncManager.Mapper),
                                Seeking = true,
                                InitialTime =
                                    TimeHelper.ConvertFromTimeLineTimeStamp(_recordings.Min(x => x.StartTime)),
                                ScrubberTime = SelectedTimeValue
                            });
                _supressTimeLineUpdateOnce = false;

                // Handled by this class's own Handle(PlayerInstructionMessage), as well as by any
                // other subscriber. That handler maps the time to include pauses before seeking
                // the sync manager.
                _events.Publish(new PlayerInstructionMessage
                {
                    Command = PlayerCommand.Seek,
                    SeekTime = _seekTime,
                    PauseAfterSeek = pauseAfterSeek
                });
            }
        }

        /// <summary>
        /// Maps a pause-free timeline value to one that includes pauses, then converts the result
        /// from timeline units to the log time base; used for TimeIncludingPauses in published log
        /// times.
        /// </summary>
        private long ConvertFromTimelineTimeToUtcTimeIncludingPauses(long timelineTime, VideoMapper mapper)
        {
            long resultUtcTimeIncludingPauses = mapper.MapTimeIncludePauses(timelineTime);
            return TimeHelper.ConvertFromTimeLineTimeStamp(resultUtcTimeIncludingPauses);
        }

        /// <summary>
        /// Async entry points for Caliburn.Micro run the synchronous handler and return an already
        /// completed task.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(TimeLineTimeChangeMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        /// <summary>
        /// Moves the timeline to a log time sent from elsewhere. The suppression flag stops the
        /// resulting Seek from echoing a LogTimeChangeMessage, and the field is written directly so
        /// that only one notification fires, after the seek.
        /// </summary>
        public void Handle(TimeLineTimeChangeMessage message)
        {
            _supressTimeLineUpdateOnce = true;
            // The log offset is converted to timeline units, the mapper's fast-forward seconds at
            // that offset are subtracted, and the result is added to TimeLineMinimum. For example,
            // a minimum of 1000, a converted offset of 300 and 20 fast-forward seconds give 1280.
            long time = TimeLineMinimum +
                        (TimeHelper.ConvertToTimeLineTimeStamp((int) message.When_Msec) -
                         _videoSyncManager.Mapper.FastforwardSeconds((int) message.When_Msec));
            _selectedTimeValue = time;

            // Clamped only at the low end, so a result of 980 against a minimum of 1000 becomes
            // 1000. The upper bound is left to Seek's clamp, which applies only when recordings
            // exist.
            if (_selectedTimeValue < TimeLineMinimum)
                _selectedTimeValue = TimeLineMinimum;

            _seekTime = _selectedTimeValue;
            Seek(message.Pause);
            NotifyOfPropertyChange(() => SelectedTimeValue);
        }

        public System.Threading.Tasks.Task HandleAsync(UpdateUIMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        /// <summary>
        /// Recomputes the range from recordings or the log, then re-notifies the four marker lists
        /// so bound views read them again.
        /// </summary>
        public void Handle(UpdateUIMessage message)
        {
            InitializeTimeLine();
            NotifyOfPropertyChange(() => EventMarkers);
            NotifyOfPropertyChange(() => Bookmarks);
            NotifyOfPropertyChange(() => FastForwardMarkers);
            NotifyOfPropertyChange(() => PauseMarkers);
        }

        public System.Threading.Tasks.Task HandleAsync(PlayerInstructionMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        /// <summary>
        /// Runs player commands on the sync manager and ignores any other command. Seek times
        /// arrive as pause-free timeline values, so they are mapped to include pauses and converted
        /// to the log time base first.
        /// </summary>
        public void Handle(PlayerInstructionMessage message)
        {
            switch (message.Command)
            {
                case PlayerCommand.Play:
                    _videoSyncManager.Play();
                    break;
                case PlayerCommand.Stop:
                    _videoSyncManager.Stop(message.Callback);
                    break;
                case PlayerCommand.Pause:
                    _videoSyncManager.Pause(message.Callback);
                    break;
                case PlayerCommand.Seek:
                    long time = _videoSyncManager.Mapper.MapTimeIncludePauses(message.SeekTime);
                    _videoSyncManager.Seek(TimeHelper.ConvertFromTimeLineTimeStamp(time), message.PauseAfterSeek);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Derives the timeline bounds and resets the scrubber to the start. The controls are
        /// hidden and disabled while this runs and shown again at the end. If there are neither
        /// recordings nor log elements, the previous range is kept.
        /// </summary>
        public void InitializeTimeLine()
        {
            IsDebriefViewer = LogFile != null && LogFile.GeneratedBy == "DEBRIEFVIEWER";
            TimeLineEnabled = false;
            TimeLineVisible = false;
            ChartsVisible = false;
            

            // Recordings take precedence: the range starts at the earliest recording StartTime and
            // ends at the mapper's Maximum.
            if (_recordings != null && _recordings.Count > 0)
            {
                // Loop through recordings to find min and max values range.
                _recordingRange = new Range(_recordings.Min(x => x.StartTime), _videoSyncManager.Mapper.Maximum);
            }
            else if (LogFile != null && LogFile.LogElements != null && LogFile.LogElements.LogElementCol.Count > 0)
            {
                // Without recordings, the range runs from the first to the last element in
                // collection order.
                var start = LogFile.LogElements.LogElementCol.FirstOrDefault();
                var end = LogFile.LogElements.LogElementCol.LastOrDefault();

                long minTimestamp, maxTimestamp;
                // Absolute timestamps are used only when both ends carry one. Otherwise both ends
                // are rebuilt as UTC file times from the session start plus each element's
                // When_msec, e.g. session start plus 1500 ms for an element at When_msec 1500.
                if (start.IsValidTimestamp && end.IsValidTimestamp) {
                    minTimestamp = start.Timestamp;
                    maxTimestamp = end.Timestamp;
                }
                else {
                    DateTime sessionDate = LogFile.SessionDateTime_UTC.AsUtcDateTime;
                    minTimestamp = sessionDate.AddMilliseconds(start.When_msec).ToFileTimeUtc();
                    maxTimestamp = sessionDate.AddMilliseconds(end.When_msec).ToFileTimeUtc();
                }

                // Called here with the raw first timestamp, before the conversions below, and
                // again at the end with _recordingRange.Minimum.
                TimeHelper.InitializeAdjustedDateTime(minTimestamp);

                long min = TimeHelper.ConvertToTimeLineTimeStamp(minTimestamp);
                long max = TimeHelper.ConvertToTimeLineTimeStamp(maxTimestamp);
                _recordingRange = new Range(min, max);
            }

            // SelectedTimeValue moves to the new minimum only after both bounds are set.
            SetTimeLineMinMax(_recordingRange.Minimum, _recordingRange.Maximum);

            SelectedTimeValue = TimeLineMinimum;
            TimeLineVisible = true;
            ChartsVisible = true;
            TimeLineEnabled = true;

            TimeHelper.InitializeAdjustedDateTime(_recordingRange.Minimum);
        }

        /// <summary>
        /// Maximum is assigned first, so when the new range lies above the old one, a listener
        /// never sees a minimum above the current maximum. For example, going from 0..0 to
        /// 1000..2000 passes through 0..2000, not 1000..0.
        /// </summary>
        private void SetTimeLineMinMax(long min, long max)
        {
            TimeLineMaximum = max;
            TimeLineMinimum = min;
        }
    }
}
