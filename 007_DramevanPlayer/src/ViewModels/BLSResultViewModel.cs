/*
 * Builds everything a CPR session result screen shows and exposes it as bindable properties on a
 * Caliburn.Micro screen: guideline ranges, compression depth and rate series, ventilation summary
 * bars, hands-off gaps, shock and event markers, and score text. Several setters do work as well
 * as store a value. Guidelines derives the ranges and graph axes, Compressions records the deepest
 * compression, Ventilations appends the summary bars and EventTimes computes the hands-off gaps.
 * Because of this, CompCount and CprProtocol must be set before Guidelines, the ventilation
 * percentages before Ventilations, and TotalSessionMilliSeconds before EventTimes.
 * ProcessBLSCompressions then walks the compressions in time order and fills the depth and rate
 * series, merging in raw depth samples from a wave stream when one applies.
 */
namespace DramevanPlayer.ViewModels
{
    using DramevanPlayer.Helpers;
    using DramevanPlayer.Model;
    using System;
    using Caliburn.Micro;
    using System.Linq;
    using Dramevan.Shared;
    using Zalrevel.UnifiedLogLib;
    using static Zalrevel.UnifiedLogLib.Enumerations;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Exported through MEF under its own type. The parameterless constructor is the importing
    /// constructor, so the container creates the screen with the defaults below until the session
    /// properties are assigned.
    /// </summary>
    [Export(typeof(BLSResultViewModel))]
    public class BLSResultViewModel : Screen
    {
        /// <summary>
        /// Padding added below and above the correct compression-rate range to give the rate
        /// graph's axis; the default 100 to 120 per minute gives an axis of 90 to 130.
        /// </summary>
        private static int COMPRESSION_MEANRATE_YAXIS_PADDING = 10;
        /// <summary>
        /// Divisor for MaxZoomRange, allowing one horizontal zoom step per 30 seconds of session; a
        /// 95-second session allows a zoom of 3.
        /// </summary>
        private static int MAX_HORIZONTALZOOM_MILLISECONDS = 30000;
        /// <summary>
        /// A gap of at least this many milliseconds between one event's end and the next event's
        /// start is recorded as a hands-off period by DetermineHandsOffTime.
        /// </summary>
        private static int HANDS_OFF_THRESHOLD_MILLISECONDS = 4000;
        /// <summary>
        /// Fixed Value given to every hands-off, shock and event point, so each kind of marker
        /// plots at a constant height.
        /// </summary>
        private static int HANDS_OFF_FAKE_GRAPH_VALUE = 2;
        private static int SHOCKS_FAKE_GRAPH_VALUE = 2;
        private static int EVENTS_FAKE_GRAPH_VALUE = 0;

        /// <summary>
        /// Defaults used until Guidelines supplies valid values: a correct compression rate of 100
        /// to 120 per minute, a correct depth of 0 to 50 and an acceptable release depth of 5. The
        /// depth label properties show these depths in mm.
        /// </summary>
        private static int COMP_MEAN_RATE_CORRECT_DEFAULT_MIN = 100;
        private static int COMP_MEAN_RATE_CORRECT_DEFAULT_MAX = 120;
        /// <summary>
        /// A low bound of 0 makes AddCompressionDepth treat the high bound as the minimum accepted
        /// depth, so with these defaults any depth from 50 to 1000 counts as correct.
        /// </summary>
        private static int COMP_DEPTH_CORRECT_MIN = 0;
        private static int COMP_DEPTH_CORRECT_MAX = 50;
        private static int COMP_ACCEPT_RELEASE_DEPTH = 5;

        /// <summary>
        /// Default correct ventilation volume in ml. In the constructor it also sets the
        /// ventilation graph's y axis to 0 to 1100, which is High plus Low.
        /// </summary>
        private static int VENT_VOLUME_CORRECT_MIN = 400;
        private static int VENT_VOLUME_CORRECT_MAX = 700;
        /// <summary>
        /// Fallback ventilation rates that VentRateMin and VentRateMax return when no guideline
        /// value has been assigned: 4 to 8 when the session has compressions, 4 to 15 when it has
        /// ventilations only.
        /// </summary>
        private static int VENT_MEAN_RATE_CORRECT_MIN = 4;
        private static int VENT_MEAN_RATE_CORRECT_MAX = 8;
        private static int VENT_MEAN_RATE_CORRECT_MIN_VENT_ONLY = 4;
        private static int VENT_MEAN_RATE_CORRECT_MAX_VENT_ONLY = 15;

        /// <summary>
        /// Public default score bands that ScoreExplanationText uses whenever either instance
        /// threshold is 0.
        /// </summary>
        public static int CatergoryThresholdBasicDefault = 50;
        public static int CatergoryThresholdAdvancedDefault = 75;

        /// <summary>
        /// The wave form description paired with the stream of raw depth samples.
        /// ProcessBLSCompressions reads the stream from its current position to its end, only when
        /// IsRqiOrHeartcode is false, and leaves it open.
        /// </summary>
        public Tuple<WaveForm, Stream> CompressionWaveData { get; set; }

        /// <summary>
        /// True only for the seven listed simulation types. Any other int, including the initial
        /// 0xFFFF, is not valid; both IsRqiOrHeartcode and CprProtocolVisible test this.
        /// </summary>
        private static bool IsSimulationTypeValid(SimulationTypeEnum type)
        {
            switch (type)
            {
                case SimulationTypeEnum.RqiBLS:
                case SimulationTypeEnum.RqiRAST:
                case SimulationTypeEnum.RqiACLS:
                case SimulationTypeEnum.HcBLS:
                case SimulationTypeEnum.HcRAST:
                case SimulationTypeEnum.HcACLS:
                case SimulationTypeEnum.SimpadBls:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Starts as the Invalid simulation type, so CprProtocolVisible is true and
        /// IsRqiOrHeartcode is false until SimulationType is set.
        /// </summary>
        private int _simulationType = 0xFFFF; //SimulationType.Invalid
        /// <summary>
        /// -1 matches neither 4 nor 6, so CprProtocolTwoRescuer is false until a protocol is set.
        /// </summary>
        private int _cprProtocol = -1;

        [ImportingConstructor]
        public BLSResultViewModel()
        {
            Zoom = new Size(1.0, 1.0);
            PanOffset = new Point(0, 0);

            // Only the depth lists are created here. The rate lists are created lazily by
            // AddCompressionRate, so CompressionsForMeanRateCorrect and
            // CompressionsForMeanRateWrong stay null until ProcessBLSCompressions runs.
            VentilationSummaryItems = new List<GraphDataPoint>();
            _compressionsDepthCorrect = new List<GraphDataPoint>();
            _compressionsDepthWrong = new List<GraphDataPoint>();

            CompressionMeanRateCorrectRange = new Range(COMP_MEAN_RATE_CORRECT_DEFAULT_MIN, COMP_MEAN_RATE_CORRECT_DEFAULT_MAX);
            CompressionCorrectDepth = new Range(COMP_DEPTH_CORRECT_MIN, COMP_DEPTH_CORRECT_MAX);
            CompressionAcceptableReleaseDepth = COMP_ACCEPT_RELEASE_DEPTH;

            VentilationCorrectVolume = new Range(VENT_VOLUME_CORRECT_MIN, VENT_VOLUME_CORRECT_MAX);
            VentilationActualVolRange = new Range(0, 0);

            // Derives both graph axes from the defaults so they are usable before Guidelines is
            // assigned; SetRanges recomputes them later.
            SetVentilationGraphRange();
            SetCompressionMeanRateGraphRange();
        }

        /// <summary>
        /// Turns the three ventilation volume percentages into two summary bars at positions 1 and
        /// 2. For example, 60% correct and 40% too much gives bars of 73 and 90. The percentage
        /// properties are read here, so they must be set before Ventilations, whose setter calls
        /// this.
        /// </summary>
        private void DetermineValuesForVentilationsSummaryGraph()
        {
            Tuple<int, int> values = VentilationSummaryModel.GetValues(VentCorrectVolumePercentage, VentTooMuchVolumePercentage, VentNotEnoughVolumePercentage);

            AddValueToSummaryItems(values.Item1, 1);
            AddValueToSummaryItems(values.Item2, 2);
        }

        /// <summary>
        /// Appends one bar whose Time is the index. Earlier bars are kept, so each assignment of
        /// Ventilations adds two more.
        /// </summary>
        private void AddValueToSummaryItems(int value, int index)
        {
            VentilationSummaryItems.Add(new GraphDataPoint
            {
                Time = index,
                Value = value,
                Color = GetSummaryItemColor(value)
            });
        }

        /// <summary>
        /// Returns the name of a colour resource. A value counts as OK only when it lies strictly
        /// between 25 and 75, so 73 is OK while 90, 23 and 0 are not.
        /// </summary>
        private string GetSummaryItemColor(int value)
        {
            if (VentilationSummaryModel.IsValueOk(value))
            {
                return "VentilationOKColor";
            }
            return "VentilationNOKColor";
        }

        /// <summary>
        /// Assigning non-null guidelines re-derives every range from them; assigning null keeps the
        /// ranges already in place.
        /// </summary>
        public GuideLineSettings Guidelines
        {
            get
            {
                return _guidelines;
            }
            set
            {
                _guidelines = value;

                if (_guidelines != null)
                {
                    SetRanges();
                }

                this.NotifyOfPropertyChange(() => this.Guidelines);
            }
        }

        public WaveFormList WaveForms { get; set; }

        /// <summary>
        /// Copies each valid guideline pair into its matching range and keeps the current value
        /// wherever a minimum or maximum is not valid. Values are read with double.Parse, which
        /// uses the current culture. The ventilation rate pair chosen depends on CompCount and
        /// CprProtocol, so both must be set before Guidelines. The method ends by recomputing both
        /// graph axes from the new ranges.
        /// </summary>
        private void SetRanges()
        {
            if (Guidelines.CompressionRateMin.IsValidValue && Guidelines.CompressionRateMax.IsValidValue)
            {
                CompressionMeanRateCorrectRange = new Range(double.Parse(Guidelines.CompressionRateMin.Value), double.Parse(Guidelines.CompressionRateMax.Value));
            }

            if (Guidelines.CompressionDepthMin.IsValidValue && Guidelines.CompressionDepthMax.IsValidValue)
            {
                var lowValue = double.Parse(Guidelines.CompressionDepthMin.Value);
                var highValue = double.Parse(Guidelines.CompressionDepthMax.Value);

                // Depths count as binary-depth values when the unit is missing or invalid, as well
                // as when it is explicitly the binary-depths unit.
                bool isBinaryDepthsUnit = false;
                isBinaryDepthsUnit |= !this.Guidelines.CompressionDepthMin.IsValidUnit;
                isBinaryDepthsUnit |= (this.Guidelines.CompressionDepthMin.IsValidUnit && this.Guidelines.CompressionDepthMin.Unit == TYPEUnit.ENUM_GLUNIT_BINARYDEPTHS);

                // Binary depth values are always defined in cm
                if (isBinaryDepthsUnit)
                {
                    // The flag also makes GetBinaryCompressionValues divide every wave sample by
                    // 100, so the trace stays on the same scale as the range. For example,
                    // guideline depths of 5000 and 6000 become 50 and 60. Once set, the flag stays
                    // true for this instance.
                    _divideBinaryDepthValueBy100 = true;
                    lowValue = lowValue / 100;
                    highValue = highValue / 100;
                }

                CompressionCorrectDepth = new Range(lowValue, highValue);
            }

            if (Guidelines.CompressionAcceptableReleaseDepth.IsValidValue)
            {
                var releaseDepth = double.Parse(Guidelines.CompressionAcceptableReleaseDepth.Value);

                // The same unit rule as for the depth range applies here, so a release depth of
                // 500 in binary depths becomes 5.
                bool isBinaryDepthsUnit = false;
                isBinaryDepthsUnit |= !this.Guidelines.CompressionAcceptableReleaseDepth.IsValidUnit;
                isBinaryDepthsUnit |= (this.Guidelines.CompressionAcceptableReleaseDepth.IsValidUnit && this.Guidelines.CompressionAcceptableReleaseDepth.Unit == TYPEUnit.ENUM_GLUNIT_BINARYDEPTHS);

                // Binary depth values are always defined in cm
                if (isBinaryDepthsUnit)
                {
                    _divideBinaryDepthValueBy100 = true;
                    releaseDepth = releaseDepth / 100;
                }

                CompressionAcceptableReleaseDepth = releaseDepth;
            }

            // Ventilation volumes are used as given, with no unit conversion.
            if (Guidelines.VentilationVolumeMin.IsValidValue && Guidelines.VentilationVolumeMax.IsValidValue)
            {
                VentilationCorrectVolume = new Range(double.Parse(Guidelines.VentilationVolumeMin.Value), double.Parse(Guidelines.VentilationVolumeMax.Value));
            }

            // With compressions present, CprProtocol chooses between the two-rescuer and
            // one-rescuer CPR rates; with CompCount 0 the ventilations-only rates apply. If the
            // chosen pair is not valid, VentRateMin and VentRateMax keep any earlier values or
            // fall back to their defaults.
            var rateSelect = CompCount > 0 ? ((CprProtocolTwoRescuer) ? CprRateModelSelect.CprTwoRescuer : CprRateModelSelect.CprOneRescuer) : CprRateModelSelect.VentilationsOnly;
            switch (rateSelect)
            {
                case CprRateModelSelect.VentilationsOnly:
                    if (Guidelines.VentilationRateMaxForVentilationsOnly.IsValidValue
                        && Guidelines.VentilationRateMinForVentilationsOnly.IsValidValue)
                    {
                        VentRateMax = double.Parse(Guidelines.VentilationRateMaxForVentilationsOnly.Value);
                        VentRateMin = double.Parse(Guidelines.VentilationRateMinForVentilationsOnly.Value);
                    }
                    break;

                case CprRateModelSelect.CprOneRescuer:
                    if (Guidelines.VentilationRateMaxDuringCPR.IsValidValue
                        && Guidelines.VentilationRateMinDuringCPR.IsValidValue)
                    {
                        VentRateMax = double.Parse(Guidelines.VentilationRateMaxDuringCPR.Value);
                        VentRateMin = double.Parse(Guidelines.VentilationRateMinDuringCPR.Value);
                    }
                    break;

                case CprRateModelSelect.CprTwoRescuer:
                    if (Guidelines.VentilationRateMaxDuringTwoRescuerCPR.IsValidValue
                        && Guidelines.VentilationRateMinDuringTwoRescuerCPR.IsValidValue)
                    {
                        VentRateMax = double.Parse(Guidelines.VentilationRateMaxDuringTwoRescuerCPR.Value);
                        VentRateMin = double.Parse(Guidelines.VentilationRateMinDuringTwoRescuerCPR.Value);
                    }
                    break;
            }

            // The axes are recomputed last so they reflect the ranges just set; for example, a
            // ventilation volume of 300 to 600 gives a y axis of 0 to 900.
            SetVentilationGraphRange();
            SetCompressionMeanRateGraphRange();
        }

        public Point PanOffset
        {
            get
            {
                return _panOffset;
            }
            set
            {
                // Notifies the view only when the value really changes, so reassigning the same
                // offset does not refresh it.
                if (_panOffset != value)
                {
                    _panOffset = value;
                    this.NotifyOfPropertyChange(() => this.PanOffset);
                }
            }
        }

        public Size Zoom
        {
            get
            {
                return _zoom;
            }
            set
            {
                if (_zoom != value)
                {
                    _zoom = value;
                    this.NotifyOfPropertyChange(() => this.Zoom);
                }
            }
        }

        /// <summary>
        /// Width holds the largest horizontal zoom factor: the session length divided by 30 seconds
        /// using integer division. So 95000 ms gives 3, and anything under 30000 ms gives 0, which
        /// is raised to 1. Height stays at 1.
        /// </summary>
        public Size MaxZoomRange
        {
            get
            {
                double maxZoomY = TotalSessionMilliSeconds / MAX_HORIZONTALZOOM_MILLISECONDS;

                if (maxZoomY == 0)
                {
                    maxZoomY = 1;
                }

                // Just keep horizonatal
                var maxZoomRange = new Size(maxZoomY, 1);

                return maxZoomRange;
            }
        }

        /// <summary>
        /// The ventilation y axis runs from 0 to the sum of the correct volume bounds; for example,
        /// 400 plus 700 gives 0 to 1100.
        /// </summary>
        private void SetVentilationGraphRange()
        {
            double y = VentilationCorrectVolume.High + VentilationCorrectVolume.Low;
            VentilationYAxisRange = new Range(0, y);
        }

        /// <summary>
        /// This axis also sets the bounds that LimitCompressionRateWithinGraph clamps rate points
        /// against, so it must be updated before ProcessBLSCompressions runs.
        /// </summary>
        private void SetCompressionMeanRateGraphRange()
        {
            CompressionMeanRateRange = new Range(CompressionMeanRateCorrectRange.Low - COMPRESSION_MEANRATE_YAXIS_PADDING, CompressionMeanRateCorrectRange.High + COMPRESSION_MEANRATE_YAXIS_PADDING);
        }

        public int CompCount { get; set; }

        public int CompMeanDepth { get; set; }

        public int CompStdDeviationDepth { get; set; }

        public int CompCorrectReleasePercentage { get; set; }

        public int CompCorrectDepthPercentage { get; set; }

        public int CompCorrectRatePercentage { get; set; }

        public int CompMeanRate { get; set; }

        /// <summary>
        /// Maps a compression rate to one of three needle positions: 17 for slow, 50 for within
        /// range and 83 for fast.
        /// </summary>
        private static class CompressionMeanRate
        {
            private enum NeedlePosition
            {
                Slow = 17,
                Ok = 50,
                Fast = 83
            }

            /// <summary>
            /// The range is inclusive at both ends. With 100 to 120, a rate of 120 gives 50, 121
            /// gives 83 and 99 gives 17. Note that the upper bound comes before the lower one in
            /// the parameters.
            /// </summary>
            public static int GetNeedlePos(double meanRate, double upperCorrectRate, double lowerCorrectRate)
            {
                if (meanRate >= lowerCorrectRate && meanRate <= upperCorrectRate)
                {
                    return (int)NeedlePosition.Ok;
                }

                if (meanRate > upperCorrectRate)
                {
                    return (int)NeedlePosition.Fast;
                }

                return (int)NeedlePosition.Slow;
            }
        }

        public int PcntCompMeanRate
        {
            get
            {
                // Compares CompMeanRate with the current correct rate range, so guideline rates
                // only take effect after Guidelines has been set.
                return (int)CompressionMeanRate.GetNeedlePos(CompMeanRate, CompressionMeanRateCorrectRange.High, CompressionMeanRateCorrectRange.Low);
            }
        }

        public Range CompressionCorrectDepth { get; set; }

        public double CompressionAcceptableReleaseDepth { get; set; }

        public double NegativeMaxDepth
        {
            get
            {
                // Takes the larger of the deepest recorded compression and the correct-depth low
                // bound, negates it and adds a 10% margin. For example, a maximum depth of 62 with
                // a low bound of 50 gives -68.2. With no compressions assigned, _maxDepth is 0.
                return Math.Max(_maxDepth, this.CompressionCorrectDepth.Low) * -1.1;
            }
        }

        private List<GraphDataPoint> _compressionsDepthCorrect;
        private List<GraphDataPoint> _compressionsDepthWrong;
        private List<Compression> _compressions;
        /// <summary>
        /// Set by SetRanges when guideline depths are in binary-depth units, and read by
        /// GetBinaryCompressionValues to scale wave samples the same way.
        /// </summary>
        private bool _divideBinaryDepthValueBy100 = false;
        /// <summary>
        /// Largest CompDepth, with null depths counted as 0; set by the Compressions setter.
        /// </summary>
        private double _maxDepth;
        private List<GraphDataPoint> _compressionsForMeanRateCorrect;
        private List<GraphDataPoint> _compressionsForMeanRateWrong;
        private Point _panOffset;
        private Size _zoom;
        /// <summary>
        /// Release point of the previous parsed compression, held in the field for its outcome (OK
        /// or NOK) while the other field is null. AddCompressionDepth adds it to the next
        /// compression's series only when the outcome changes, so the trace stays joined.
        /// </summary>
        private GraphDataPoint _lastOKDepthDataPoint = null;
        private GraphDataPoint _lastNOKDepthDataPoint = null;
        private GuideLineSettings _guidelines;
        /// <summary>
        /// Cursor into the wave sample list, shared by successive AddCompressionDepth calls and
        /// reset to 0 by ProcessBLSCompressions.
        /// </summary>
        private int _binaryDataPos = 0;
        /// <summary>
        /// Null means no guideline value has been assigned, so VentRateMin and VentRateMax return
        /// their defaults.
        /// </summary>
        private double? _ventRateMin = null;
        private double? _ventRateMax = null;
        private List<Ventilation> _ventilations;
        private List<GraphDataPoint> _ventilationsCorrect;
        private List<GraphDataPoint> _ventilationsWrong;
        private List<Tuple<long, long>> _eventTimes;
        private List<GraphDataPoint> _handsOffPoints;
        private string _participant;
        private string _manikingName;
        bool _excludeFlowFraction;

        /// <summary>
        /// Returns a new list sorted by Time on every read, so points can be added out of order, as
        /// AddCompressionDepth does with its joining points.
        /// </summary>
        public List<GraphDataPoint> CompressionsDepthCorrect
        {
            get
            {
                return _compressionsDepthCorrect.OrderBy(x => x.Time).ToList();
            }
        }

        public List<GraphDataPoint> CompressionsDepthWrong
        {
            get
            {
                return _compressionsDepthWrong.OrderBy(x => x.Time).ToList();
            }
        }

        /// <summary>
        /// Shows the range value as stored, so after a binary-depth division a guideline of 5000
        /// appears as 50mm.
        /// </summary>
        public string CompressionCorrectDepthLowLabel
        {
            get
            {
                return string.Format("{0}mm", this.CompressionCorrectDepth.Low);
            }
        }

        public string CompressionCorrectDepthHighLabel
        {
            get
            {
                return string.Format("{0}mm", this.CompressionCorrectDepth.High);
            }
        }

        /// <summary>
        /// Setting a non-empty list records its deepest compression for NegativeMaxDepth; a null or
        /// empty list keeps the earlier maximum. ProcessBLSCompressions needs this list to be set.
        /// </summary>
        public List<Compression> Compressions
        {
            get
            {
                return _compressions;
            }
            set
            {
                _compressions = value;

                if (_compressions != null && _compressions.Count > 0)
                {
                    _maxDepth = _compressions.Max(r => r.CompDepth ?? 0);
                }
            }
        }

        public List<GraphDataPoint> CompressionsForMeanRateCorrect
        {
            get { return _compressionsForMeanRateCorrect; }
        }

        public List<GraphDataPoint> CompressionsForMeanRateWrong
        {
            get { return _compressionsForMeanRateWrong; }
        }

        public Range CompressionMeanRateCorrectRange { get; set; }

        public Range CompressionMeanRateRange { get; set; }

        public string CompressionMeanRateRangeLowLabel
        {
            get
            {
                return string.Format("{0}/min", this.CompressionMeanRateCorrectRange.Low);
            }
        }

        public string CompressionMeanRateRangeHighLabel
        {
            get
            {
                return string.Format("{0}/min", this.CompressionMeanRateCorrectRange.High);
            }
        }

        /// <summary>
        /// Decodes the wave stream into absolute depth values, one per sample of BitsPerSample / 8
        /// bytes. Samples are read with BitConverter as 16, 32 or 64-bit integers, and any other
        /// size decodes as 0. Leading zero samples are skipped and counted as preroll, so the list
        /// starts at the first nonzero sample. Returns null if either argument is null, the sample
        /// rate is 0 or every sample is zero.
        /// </summary>
        private List<double> GetBinaryCompressionValues(WaveForm w, Stream s, out int msInterval, out int msPreroll)
        {
            msInterval = 0;
            msPreroll = 0;

            int prerollIterations = 0;

            if (w == null || s == null)
            {
                return null;
            }

            if (w.SampleRate == 0)
            {
                return null;
            }

            List<double> values = null;

            int size = w.BitsPerSample / 8;
            int hz = w.SampleRate;
            // Uses integer division, so the fraction is dropped: 100 Hz gives 10 ms and 300 Hz
            // gives 3 ms.
            msInterval = 1000 / hz;

            bool validValuesFound = false;

            var r = new BinaryReader(s);
            if (r != null)
            {
                byte[] bytes;

                // Stops at the first short read, so trailing bytes that make up less than one
                // sample are ignored.
                while ((bytes = r.ReadBytes(size)).Length == size)
                {
                    dynamic val = 0;
                    switch (size)
                    {
                        case 2:
                            val = BitConverter.ToInt16(bytes, 0);
                            break;

                        case 4:
                            val = BitConverter.ToInt32(bytes, 0);
                            break;

                        case 8:
                            val = BitConverter.ToInt64(bytes, 0);
                            break;
                    }

                    // Once a nonzero sample has been seen, every later sample is kept, including
                    // zeros.
                    if (!validValuesFound)
                    {
                        validValuesFound = val != 0;
                    }

                    if (validValuesFound)
                    {
                        double v = Math.Abs((double)val);

                        if (_divideBinaryDepthValueBy100)
                        {
                            v = v / 100;
                        }

                        if (values == null)
                        {
                            values = new List<double>();
                        }

                        values.Add(v);
                    }
                    else
                    {
                        prerollIterations++;
                    }
                }
            }

            // Time of the first kept sample: 50 leading zero samples at 10 ms give 500 ms, which
            // AddCompressionDepth adds to every sample time.
            msPreroll = prerollIterations * msInterval;

            return values;
        }

        /// <summary>
        /// Fills the depth and rate series from Compressions. Raw depth samples are read only when
        /// wave data is present and IsRqiOrHeartcode is false; otherwise depthValuesList stays null
        /// and the depth series hold only the parsed peak and release points. The series are not
        /// cleared first, so repeated calls append to them.
        /// </summary>
        public void ProcessBLSCompressions()
        {
            int msInterval = 0;
            int msPreroll = 0;
            List<double> depthValuesList = null;

            if ((this.CompressionWaveData != null) &&
                (!this.IsRqiOrHeartcode))
            {
                bool runForBLS = true;
                if (this.IsRqiOrHeartcode)
                {
                    runForBLS = false;
                }
                if (runForBLS)
                {
                    depthValuesList = GetBinaryCompressionValues(this.CompressionWaveData.Item1, this.CompressionWaveData.Item2, out msInterval, out msPreroll);
                }
            }

            // The sample cursor must restart here because AddCompressionDepth moves it forward
            // across all compressions in a single pass.
            _binaryDataPos = 0;

            /// Make sure that all CompEndTime has valid values
            ProcessMissingCompressionEndTimes();

            // Sorting by start time matters because the sample cursor only moves forward, so each
            // compression consumes the samples that follow the previous one.
            foreach (Compression comp in this.Compressions.OrderBy(c => c.Msecs))
            {
                AddCompressionRate(comp);
                AddCompressionDepth(comp, depthValuesList, msInterval, msPreroll);
            }
        }

        /// <summary>
        /// There may be some compression end times that contain an empty value.
        /// Make sure all end times have a valid value.
        /// </summary>
        private void ProcessMissingCompressionEndTimes()
        {
            // Fills each missing EndTime in start-time order. It uses the next compression's start
            // when both have the same Type, and its own start otherwise. For example, a
            // compression at 1000 ms followed by one of the same type at 1600 ms gets EndTime
            // 1600, but 1000 if the next one's type differs. Math.Max keeps EndTime from falling
            // before Msecs. The Compression objects are changed in place.
            Compression previousCompression = null;

            foreach (Compression currentComp in this.Compressions.OrderBy(c => c.Msecs))
            {
                if (previousCompression != null)
                {
                    if (!previousCompression.EndTime.HasValue)
                    {
                        previousCompression.EndTime = Math.Max(previousCompression.Msecs,
                            (previousCompression.Type == currentComp.Type) ? currentComp.Msecs : previousCompression.Msecs);
                    }
                }
                previousCompression = currentComp;
            }

            // The last compression has no successor, so a missing EndTime becomes its own start
            // time.
            if (previousCompression != null)
            {
                if (!previousCompression.EndTime.HasValue)
                {
                    previousCompression.EndTime = previousCompression.Msecs;
                }
            }
        }

        /// <summary>
        /// Adds one compression to the depth trace. A parsed compression goes to the correct or
        /// wrong series based on depth, release depth and hand position, and the other series gets
        /// value-less points at its start and end. When sample data is given, it is taken from the
        /// shared cursor: rising samples before the peak, then the peak, then release samples
        /// before EndTime, then the release point.
        /// </summary>
        private void AddCompressionDepth(Compression comp, List<double> binaryData, int msInterval, int msPreroll)
        {
            GraphDataPoint start = new GraphDataPoint { Time = comp.Msecs };
            GraphDataPoint end = new GraphDataPoint { Time = comp.EndTime };

            if (_compressionsDepthCorrect == null)
            {
                _compressionsDepthCorrect = new List<GraphDataPoint>();
            }

            if (_compressionsDepthWrong == null)
            {
                _compressionsDepthWrong = new List<GraphDataPoint>();
            }

            if (comp.Type == Compression.CType.PARSED)
            {
                GraphDataPoint depth = new GraphDataPoint();
                GraphDataPoint releaseDepth = new GraphDataPoint();

                depth.Value = comp.CompDepth;
                depth.Time = comp.CompPeakTime;

                releaseDepth.Value = comp.CompReleaseDepth;
                releaseDepth.Time = comp.EndTime;

                // A correct-depth low bound of 0 means only a minimum depth is set, and the
                // accepted band becomes High to 1000. For example, with a range of 0 to 50 a depth
                // of 55 is inside, while with 50 to 60 a depth of 65 is outside.
                var lowDepth = (0 == this.CompressionCorrectDepth.Low) ? this.CompressionCorrectDepth.High : this.CompressionCorrectDepth.Low;
                var highDepth = (0 == this.CompressionCorrectDepth.Low) ? 1000 : this.CompressionCorrectDepth.High;

                // A null hand-position error counts as correct. A null CompDepth makes the depth
                // comparisons false, so that compression counts as wrong.
                var handPositionIsCorrect = !(comp.CompHandposError ?? false);
                var isDepthCorrect = (handPositionIsCorrect)
                        && (comp.CompDepth <= highDepth && comp.CompDepth >= lowDepth)
                        && (comp.CompReleaseDepth <= this.CompressionAcceptableReleaseDepth);

                // correct names the series this compression belongs to and error names the other
                // one, whatever the outcome. lastDataPoint is the previous compression's release
                // point, but only when that compression had the opposite outcome.
                List<GraphDataPoint> correct = null;
                List<GraphDataPoint> error = null;
                GraphDataPoint lastDataPoint = null;

                if (isDepthCorrect)
                {
                    correct = _compressionsDepthCorrect;
                    error = _compressionsDepthWrong;
                    lastDataPoint = _lastNOKDepthDataPoint;
                }
                else
                {
                    correct = _compressionsDepthWrong;
                    error = _compressionsDepthCorrect;
                    lastDataPoint = _lastOKDepthDataPoint;
                }

                // Sample time is msPreroll plus cursor times msInterval; with 500 ms preroll and a
                // 10 ms interval, cursor 3 is at 530 ms. Samples shallower than the peak and
                // earlier than the peak time are added, except those before this compression
                // starts.
                while (binaryData != null && _binaryDataPos < binaryData.Count)
                {
                    var newTimeMsec = msPreroll + (_binaryDataPos * msInterval);
                    var newDepth = binaryData[_binaryDataPos++];

                    if (newDepth < depth.Value && newTimeMsec < depth.Time)
                    {
                        if (comp.Msecs <= newTimeMsec)
                        {
                            correct.Add(new GraphDataPoint { Time = newTimeMsec, Value = newDepth });
                        }
                    }
                    else
                    {
                        // The sample that ended the rise was already consumed by the read above,
                        // and this moves the cursor one sample further before leaving the rise
                        // phase.
                        _binaryDataPos++; // step on to next data value
                        break;
                    }
                }

                correct.Add(depth);

                // The release phase keeps samples deeper than the release depth up to EndTime,
                // without checking them against the compression's start.
                while (binaryData != null && _binaryDataPos < binaryData.Count)
                {
                    var releaseTimeMsec = msPreroll + (_binaryDataPos * msInterval);
                    var rDepth = binaryData[_binaryDataPos++];

                    if (rDepth > releaseDepth.Value && releaseTimeMsec < releaseDepth.Time)
                    {
                        correct.Add(new GraphDataPoint { Time = releaseTimeMsec, Value = rDepth });
                    }
                    else
                    {
                        _binaryDataPos++; // step on to next data value
                        break;
                    }
                }

                correct.Add(releaseDepth);

                // Gives the other series value-less points spanning this compression.
                error.Add(start);
                error.Add(end);

                // Joining point: the previous compression's release point, added when the outcome
                // changed, so this series starts where the other one left off once the list is
                // sorted by time.
                if (lastDataPoint != null)
                {
                    correct.Add(lastDataPoint);
                }

                // Stores this release point under its outcome and clears the other, so the next
                // compression joins to it only if its own outcome differs. Compressions that are
                // not parsed leave both fields unchanged.
                if (isDepthCorrect)
                {
                    _lastNOKDepthDataPoint = null;
                    _lastOKDepthDataPoint = new GraphDataPoint { Time = releaseDepth.Time, Value = releaseDepth.Value };
                }
                else
                {
                    _lastOKDepthDataPoint = null;
                    _lastNOKDepthDataPoint = new GraphDataPoint { Time = releaseDepth.Time, Value = releaseDepth.Value };
                }
            }
            else
            {
                // Compressions that are not parsed get value-less points in both series.
                _compressionsDepthCorrect.Add(start);
                _compressionsDepthCorrect.Add(end);

                _compressionsDepthWrong.Add(start);
                _compressionsDepthWrong.Add(end);
            }
        }

        /// <summary>
        /// Adds one compression to the rate graph. For a parsed compression, the wrong series
        /// always gets its clamped rate from Msecs to EndTime. The correct series gets the same
        /// points only when the rate is within the correct range, and value-less points otherwise.
        /// For example, with 100 to 120, a rate of 110 appears in both series and 125 only in the
        /// wrong one.
        /// </summary>
        private void AddCompressionRate(Compression comp)
        {
            GraphDataPoint start = new GraphDataPoint { Time = comp.Msecs };
            GraphDataPoint end = new GraphDataPoint { Time = comp.EndTime };

            if (_compressionsForMeanRateCorrect == null)
            {
                _compressionsForMeanRateCorrect = new List<GraphDataPoint>();
            }

            if (_compressionsForMeanRateWrong == null)
            {
                _compressionsForMeanRateWrong = new List<GraphDataPoint>();
            }

            if (comp.Type == Compression.CType.PARSED)
            {
                // The range is inclusive at both ends, and a null CompMeanRate makes both
                // comparisons false, so it counts as wrong.
                bool rateIsCorrect = comp.CompMeanRate <= this.CompressionMeanRateCorrectRange.High && comp.CompMeanRate >= this.CompressionMeanRateCorrectRange.Low;

                GraphDataPoint start2 = new GraphDataPoint { Time = comp.Msecs, Value = this.LimitCompressionRateWithinGraph(comp.CompMeanRate) };
                GraphDataPoint end2 = new GraphDataPoint { Time = comp.EndTime, Value = this.LimitCompressionRateWithinGraph(comp.CompMeanRate) };

                _compressionsForMeanRateWrong.Add(start2);
                _compressionsForMeanRateWrong.Add(end2);

                if (rateIsCorrect)
                {
                    _compressionsForMeanRateCorrect.Add(start2);
                    _compressionsForMeanRateCorrect.Add(end2);
                }
                else
                {
                    _compressionsForMeanRateCorrect.Add(start);
                    _compressionsForMeanRateCorrect.Add(end);
                }
            }
            else
            {
                _compressionsForMeanRateCorrect.Add(start);
                _compressionsForMeanRateCorrect.Add(end);

                _compressionsForMeanRateWrong.Add(start);
                _compressionsForMeanRateWrong.Add(end);
            }
        }

        /// <summary>
        /// Keeps rate points just inside the graph's axis. With the default axis of 90 to 130, a
        /// rate of 140 or 130 becomes 129 and 85 becomes 91; rates inside the axis, and null, pass
        /// through unchanged.
        /// </summary>
        private double? LimitCompressionRateWithinGraph(double? compRate)
        {
            if (compRate != null)
            {
                if (compRate >= this.CompressionMeanRateRange.High)
                {
                    return this.CompressionMeanRateRange.High - 1;
                }

                if (compRate <= this.CompressionMeanRateRange.Low)
                {
                    return this.CompressionMeanRateRange.Low + 1;
                }
            }

            return compRate;
        }

        public List<GraphDataPoint> VentilationSummaryItems { get; set; }

        public Range VentilationActualVolRange { get; set; }

        public int VentCount { get; set; }

        public int VentMeanVolume { get; set; }

        public string VentMeanVolumeUnit { get; set; }

        /// <summary>
        /// Uses the same three needle positions as CompressionMeanRate, applied to ventilation
        /// rates.
        /// </summary>
        private static class VentilationMeanRate
        {
            public static int GetNeedlePos(double meanRate, double upperCorrectRate, double lowerCorrectRate)
            {
                if (meanRate >= lowerCorrectRate && meanRate <= upperCorrectRate)
                {
                    return (int)NeedlePosition.SweetSpot;
                }

                if (meanRate > upperCorrectRate)
                {
                    return (int)NeedlePosition.High;
                }

                return (int)NeedlePosition.Low;
            }

            private enum NeedlePosition
            {
                Low = 17,
                SweetSpot = 50,
                High = 83
            }
        }

        public int PcntMeanRate
        {
            get
            {
                // For example, a mean of 10 per minute, with compressions present and no guideline
                // rate, is checked against 4 to 8 and returns 83.
                return (int)VentilationMeanRate.GetNeedlePos(this.VentMeanRate, this.VentRateMax, this.VentRateMin);
            }
        }

        public int VentMeanRate { get; set; }

        public string VentMeanRateUnit { get; set; }

        /// <summary>
        /// Returns the assigned value or, if there is none, a default chosen from CompCount at read
        /// time, so the default changes when CompCount changes.
        /// </summary>
        public double VentRateMin
        {
            get
            {
                if (_ventRateMin == null)
                {
                    if (CompCount > 0)
                    {
                        return VENT_MEAN_RATE_CORRECT_MIN;
                    }
                    else
                    {
                        return VENT_MEAN_RATE_CORRECT_MIN_VENT_ONLY;
                    }
                }
                else
                {
                    return (double)_ventRateMin;
                }
            }
            set
            {
                _ventRateMin = value;
                this.NotifyOfPropertyChange(() => this.VentRateMin);
            }
        }

        public double VentRateMax
        {
            get
            {
                if (_ventRateMax == null)
                {
                    if (CompCount > 0)
                    {
                        return VENT_MEAN_RATE_CORRECT_MAX;
                    }
                    else
                    {
                        return VENT_MEAN_RATE_CORRECT_MAX_VENT_ONLY;
                    }
                }
                else
                {
                    return (double)_ventRateMax;
                }
            }
            set
            {
                _ventRateMax = value;
                this.NotifyOfPropertyChange(() => this.VentRateMax);
            }
        }

        public int VentTooMuchVolumePercentage { get; set; }

        public int VentCorrectVolumePercentage { get; set; }

        public int VentNotEnoughVolumePercentage { get; set; }

        /// <summary>
        /// Setting the list also appends summary bars from the current percentages; the list itself
        /// is only stored.
        /// </summary>
        public List<Ventilation> Ventilations
        {
            get
            {
                return _ventilations;
            }
            set
            {
                _ventilations = value;
                DetermineValuesForVentilationsSummaryGraph();
            }
        }

        public Range VentilationCorrectVolume { get; set; }

        public Range VentilationYAxisRange { get; set; }

        /// <summary>
        /// Returns a copy sorted by Time, made on every read from the backing list.
        /// </summary>
        public List<GraphDataPoint> VentilationsCorrect
        {
            get
            {
                return _ventilationsCorrect.OrderBy(x => x.Time).ToList();
            }
        }

        public List<GraphDataPoint> VentilationsWrong
        {
            get
            {
                return _ventilationsWrong.OrderBy(x => x.Time).ToList();
            }
        }

        public string VentilationVolumeLowLabel
        {
            get
            {
                return string.Format("{0}ml", VentilationCorrectVolume.Low);
            }
        }

        public string VentilationVolumeHighLabel
        {
            get
            {
                return string.Format("{0}ml", VentilationCorrectVolume.High);
            }
        }

        /// <summary>
        /// Each tuple holds an event's start and end in milliseconds. Assigning recomputes
        /// HandsOffPoints, so TotalSessionMilliSeconds must be set first and the list must not be
        /// null.
        /// </summary>
        public List<Tuple<long, long>> EventTimes
        {
            get
            {
                return _eventTimes;
            }
            set
            {
                _eventTimes = value;
                DetermineHandsOffTime();
            }
        }

        public List<GraphDataPoint> HandsOffPoints
        {
            get
            {
                return _handsOffPoints;
            }
        }

        /// <summary>
        /// Rebuilds the hands-off series: value-less points at 0 and at the session end, then one
        /// point spanning each gap of at least 4000 ms from an event's end to the next event's
        /// start. For example, events (1000, 3000) and (8000, 9000) give a point from 3000 to 8000,
        /// while a gap of 3999 ms gives none. Events are taken in list order and are not sorted.
        /// </summary>
        private void DetermineHandsOffTime()
        {
            _handsOffPoints = new List<GraphDataPoint>();
            long? previousTimeStamp = null;

            _handsOffPoints.Add(new GraphDataPoint { Time = 0 });
            _handsOffPoints.Add(new GraphDataPoint { Time = TotalSessionMilliSeconds });

            foreach (Tuple<long, long> tuple in _eventTimes)
            {
                if (previousTimeStamp != null)
                {
                    // A negative duration, from overlapping or out-of-order events, falls below
                    // the threshold and adds nothing.
                    long? duration = tuple.Item1 - previousTimeStamp;

                    if (duration >= HANDS_OFF_THRESHOLD_MILLISECONDS)
                    {
                        _handsOffPoints.Add(new GraphDataPoint { Time = previousTimeStamp, EndTime = tuple.Item1, Value = HANDS_OFF_FAKE_GRAPH_VALUE });
                    }
                }

                previousTimeStamp = tuple.Item2;
            }
        }

        #region shocks

        public List<BLSEvent> Shocks { get; set; }

        /// <summary>
        /// Builds a new list on every read. Each shock becomes a point at its time, with Id holding
        /// its event type as an int.
        /// </summary>
        public List<GraphDataPoint> ShockDataPoints
        {
            get
            {
                if (Shocks == null)
                {
                    return null;
                }
                return Shocks.Select(x => new GraphDataPoint { Time = x.Msecs, Value = SHOCKS_FAKE_GRAPH_VALUE, Id = (int)x.EventType }).ToList();
            }
        }

        public List<BLSEvent> Events { get; set; }

        /// <summary>
        /// Builds a new list on every read, looking up each description from the event id through
        /// the log file translations of ResourcesManager.
        /// </summary>
        public List<GraphDataPoint> EventPoints
        {
            get
            {
                if (this.Events != null)
                {
                    return this.Events.Select(x => new GraphDataPoint { Time = x.Msecs, Value = EVENTS_FAKE_GRAPH_VALUE, Description = ResourcesManager.LogFileInstance.TryTranslate(x.EventId) }).ToList();
                }

                return null;
            }
        }

        public void EventClicked()
        {

        }

        #endregion // shocks

        public double OverallScore { get; set; }

        public double CompOverallScore { get; set; }

        public double VentOverallScore { get; set; }

        public double CategoryThresholdBasic { get; set; }

        public double CategoryThresholdAdvanced { get; set; }

        /// <summary>
        /// Fills the tooltip's three placeholders with score bands. If either threshold is 0, the
        /// defaults give 75-100, 50-74 and 0-49; thresholds of 60 and 80 give 80-100, 60-79 and
        /// 0-59. Each band ends one below the start of the next.
        /// </summary>
        public string ScoreExplanationText
        {
            get
            {
                string text = AppResources.LogViewBLSResultOverallScorePerformaceLevelTooltip;

                if ((this.CategoryThresholdBasic == 0) || (this.CategoryThresholdAdvanced == 0))
                {
                    text = text.Replace("{AdvancedLevel}", Range(CatergoryThresholdAdvancedDefault, 100));
                    text = text.Replace("{IntermediateLevel}", Range(CatergoryThresholdBasicDefault, CatergoryThresholdAdvancedDefault - 1));
                    text = text.Replace("{BasicLevel}", Range(0, CatergoryThresholdBasicDefault - 1));
                    return text;
                }

                text = text.Replace("{AdvancedLevel}", Range(CategoryThresholdAdvanced, 100));
                text = text.Replace("{IntermediateLevel}", Range(CategoryThresholdBasic, CategoryThresholdAdvanced - 1));
                text = text.Replace("{BasicLevel}", Range(0, CategoryThresholdBasic - 1));

                return text;
            }
        }

        /// <summary>
        /// The int overload serves the default thresholds and the double overload the instance
        /// thresholds, whose text follows the current culture's number format.
        /// </summary>
        private string Range(int start, int end)
        {
            return start.ToString() + "-" + end.ToString();
        }

        private string Range(double start, double end)
        {
            return start.ToString() + "-" + end.ToString();
        }

        /// <summary>
        /// An assigned name takes priority. Otherwise the temporary session user name is tried,
        /// then a name matched from App.SsxPath, and finally a fixed text. Exceptions in either
        /// lookup are swallowed, and the next source is tried.
        /// </summary>
        public string Participant
        {
            get
            {
                if (_participant != null)
                {
                    return _participant;
                }
                else
                {
                    string participant = "User name not available";
                    try
                    {
                        if (!string.IsNullOrEmpty(TempInfo.TempInfoInstance.UserName))
                        {
                            participant = string.Format(TempInfo.TempInfoInstance.UserName);
                            return participant;
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        string userNameChars = @"[A-Za-z0-9]+";
                        string dateTime = @"[0-9]+";

                        // Matches names such as bls_session_trainee7_1-2-3-4-5-6.ssx and captures
                        // trainee7. The name part allows only letters and digits, and the
                        // unescaped dot matches any character.
                        var pattern = string.Format(@"bls_session_(?<userName>{0})_{1}-{1}-{1}-{1}-{1}-{1}.ssx", userNameChars, dateTime);
                        var match = Regex.Match(App.SsxPath, pattern);
                        if (match.Success)
                        {
                            var group = match.Groups["userName"];
                            if (group != null)
                            {
                                participant = group.Value;
                            }
                        }
                    }
                    catch
                    {
                    }

                    return participant;
                }
            }
            set
            {
                _participant = value;
            }
        }

        public int TotalSessionSeconds { get; set; }

        public long TotalSessionMilliSeconds { get; set; }

        public int Cycles { get; set; }

        public int InactivityTimeSeconds { get; set; }

        public int InactivityAverageTimeSeconds { get; set; }

        public double FlowTimePercentage { get; set; }

        public double CorrectHandPositionPercentage { get; set; }

        public int ManikinType { get; set; }

        public int ManikinStiffness { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public TimeSpan TotalTime { get; set; }

        private enum ManikinTypeEnum
        {
            ALS_SIM = 1,
            MCK_BASIC = 2,
            SOUNDS_TRAINER = 3,
            MCK_ADULT_MALE = 4,
            MCK_ADULT_FEMALE = 5,
            MCK_CHILD = 6,
            BP_TRAINER = 7,
            MCK_INFANT = 8,
            ECG_TRAINER = 9,
            RA_SIM = 20,
            SIM_JUNIOR = 21,
            SIM_MOM = 22,
            ADV_SKILLTRAINER = 23,
            SIM_NEW_B = 30,
            SIM_NEW_B_ADV = 31,
            RESUSCI_ANNE_PLUS = 40,
            RESUSCI_BABY = 41,
            RESUSCI_ANNE_PLUS_CPR_D = 42,
            NOT_DEFINED = 255
        }

        /// <summary>
        /// Selects which pair of ventilation rate guidelines SetRanges reads.
        /// </summary>
        private enum CprRateModelSelect
        {
            VentilationsOnly = 0,
            CprOneRescuer = 1,
            CprTwoRescuer = 2
        }

        public string ManikinName
        {
            get
            {
                return _manikingName;
            }
            set
            {
                // Also notifies BLSResultTabTitle, because the title is derived from the name.
                _manikingName = value;
                this.NotifyOfPropertyChange(() => this.ManikinName);
                this.NotifyOfPropertyChange(() => this.BLSResultTabTitle);
            }
        }

        /// <summary>
        /// Returns the alternative title when the name contains "skill" in any letter case; a null
        /// name gives the standard title.
        /// </summary>
        public string BLSResultTabTitle
        {
            get
            {
                if (ManikinName == null)
                {
                    return AppResources.LogViewBLSResultTabHeaderTitle;
                }

                if (ManikinName.ToLowerInvariant().Contains("skill"))
                {
                    return AppResources.LogViewBLSResultTabHeaderTitle_SkillReporter;
                }

                return AppResources.LogViewBLSResultTabHeaderTitle;
            }
        }

        public int SimulationType
        {
            get
            {
                return _simulationType;
            }
            set
            {
                _simulationType = value;
                this.NotifyOfPropertyChange(() => this.SimulationType);
            }
        }

        public int CprProtocol
        {
            get
            {
                return _cprProtocol;
            }
            // Also notifies CprProtocolTwoRescuer. SetRanges reads this value, so it must be set
            // before Guidelines.
            set
            {
                _cprProtocol = value;
                this.NotifyOfPropertyChange(() => this.CprProtocol);
                this.NotifyOfPropertyChange(() => this.CprProtocolTwoRescuer);
            }
        }

        /// <summary>
        /// Only the protocol values 4 and 6 count as two-rescuer.
        /// </summary>
        public bool CprProtocolTwoRescuer
        {
            get
            {
                switch (_cprProtocol)
                {
                    case 4:
                    case 6:
                        return true;
                }
                return false;
            }
        }

        public bool ExcludeFlowFraction
        {
            get
            {
                return _excludeFlowFraction;
            }
            // Also notifies IncludeFlowFraction, which is the inverse of this flag.
            set
            {
                _excludeFlowFraction = value;
                this.NotifyOfPropertyChange(() => this.ExcludeFlowFraction);
                this.NotifyOfPropertyChange(() => this.IncludeFlowFraction);
            }
        }

        public bool IncludeFlowFraction
        {
            get
            {
                return !_excludeFlowFraction;
            }
        }

        /// <summary>
        /// True for the BLS and ACLS types of both the Rqi and Hc groups. The RAST types, SimpadBls
        /// and any invalid value give false.
        /// </summary>
        public bool IsRqiOrHeartcode
        {
            get
            {
                var simType = (SimulationTypeEnum)_simulationType;
                var validSimType = IsSimulationTypeValid(simType);
                if (!validSimType)
                {
                    return false;
                }

                switch (simType)
                {
                    case SimulationTypeEnum.RqiBLS:
                    case SimulationTypeEnum.RqiACLS:
                    case SimulationTypeEnum.HcBLS:
                    case SimulationTypeEnum.HcACLS:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// True only when the simulation type is not one of the seven valid types, which includes
        /// the initial 0xFFFF.
        /// </summary>
        public bool CprProtocolVisible
        {
            get
            {
                var simType = (SimulationTypeEnum)_simulationType;
                var validSimType = IsSimulationTypeValid(simType);

                return (!validSimType);
            }
        }

        /// <summary>
        /// Always returns Collapsed.
        /// </summary>
        public Visibility ShowDebugComponents
        {
            get
            {
                var retVal = Visibility.Collapsed;
                return retVal;
            }
        }

        /// <summary>
        /// Values match the int held by SimulationType; 0xFFFF is the initial value.
        /// </summary>
        private enum SimulationTypeEnum
        {
            RqiBLS = 0,
            RqiRAST = 1,
            RqiACLS = 2,
            HcBLS = 3,
            HcRAST = 4,
            HcACLS = 5,
            SimpadBls = 6,
            Invalid = 0xFFFF
        };

        /// <summary>
        /// Turns the volume percentages into two bar heights for the summary graph, by first
        /// classifying them into a State.
        /// </summary>
        private static class VentilationSummaryModel
        {
            private enum State
            {
                TooLittle_TooMuch,
                Ok_TooMuch,
                TooMuch_TooMuch,
                TooLittle_Ok,
                TooLittle_TooLittle,
                Ok_Ok,
                Empty
            }

            #region Models

            /// <summary>
            /// Fixed bar heights per outcome, used in pairs by GetValues. IsValueOk's bounds of 25
            /// and 75 decide the colour of each bar.
            /// </summary>
            static Tuple<int, int> VENT_TOOMUCH_PERCENTAGE = new Tuple<int, int>(90, 85);

            static Tuple<int, int> VENT_TOOLITTLE_PERCENTAGE = new Tuple<int, int>(23, 20);

            static Tuple<int, int> VENT_OK_PERCENTAGE = new Tuple<int, int>(73, 58);

            static Tuple<int, int> VENT_OK_PERCENTILE = new Tuple<int, int>(25, 75);

            #endregion // Models

            /// <summary>
            /// Checks the cases in order, so too much together with too little wins over everything
            /// else. For example, percentages of 60, 30 and 10 (correct, too much, not enough) give
            /// TooLittle_TooMuch. All zeros give Empty, and correct alone gives Ok_Ok.
            /// </summary>
            private static State GetState(int ventCorrectVolumePercentage, int ventTooMuchVolumePercentage, int ventNotEnoughVolumePercentage)
            {
                if (ventTooMuchVolumePercentage > 0 && ventNotEnoughVolumePercentage > 0)
                {
                    return State.TooLittle_TooMuch;
                }
                if (ventTooMuchVolumePercentage > 0 && ventCorrectVolumePercentage > 0)
                {
                    return State.Ok_TooMuch;
                }
                if (ventTooMuchVolumePercentage > 0)
                {
                    return State.TooMuch_TooMuch;
                }

                if (ventNotEnoughVolumePercentage > 0 && ventCorrectVolumePercentage > 0)
                {
                    return State.TooLittle_Ok;
                }
                if (ventNotEnoughVolumePercentage > 0)
                {
                    return State.TooLittle_TooLittle;
                }

                if (ventCorrectVolumePercentage == 0)
                {
                    return State.Empty;
                }

                return State.Ok_Ok;
            }

            /// <summary>
            /// Maps the state to upper and lower bar heights. For example, Ok_TooMuch gives 73 and
            /// 90, TooLittle_TooLittle gives 20 and 23, Ok_Ok gives 73 and 58, and Empty gives 0
            /// and 0.
            /// </summary>
            public static Tuple<int, int> GetValues(int ventCorrectVolumePercentage, int ventTooMuchVolumePercentage, int ventNotEnoughVolumePercentage)
            {

                int upper = 0;
                int lower = 0;

                var state = GetState(ventCorrectVolumePercentage, ventTooMuchVolumePercentage, ventNotEnoughVolumePercentage);
                switch (state)
                {
                    case State.TooLittle_TooMuch:
                        upper = VENT_TOOLITTLE_PERCENTAGE.Item1;
                        lower = VENT_TOOMUCH_PERCENTAGE.Item1;
                        break;

                    case State.Ok_TooMuch:
                        upper = VENT_OK_PERCENTAGE.Item1;
                        lower = VENT_TOOMUCH_PERCENTAGE.Item1;
                        break;

                    case State.TooMuch_TooMuch:
                        upper = VENT_TOOMUCH_PERCENTAGE.Item1;
                        lower = VENT_TOOMUCH_PERCENTAGE.Item2;
                        break;

                    case State.TooLittle_Ok:
                        upper = VENT_TOOLITTLE_PERCENTAGE.Item1;
                        lower = VENT_OK_PERCENTAGE.Item1;
                        break;

                    case State.TooLittle_TooLittle:
                        upper = VENT_TOOLITTLE_PERCENTAGE.Item2;
                        lower = VENT_TOOLITTLE_PERCENTAGE.Item1;
                        break;

                    case State.Ok_Ok:
                        upper = VENT_OK_PERCENTAGE.Item1;
                        lower = VENT_OK_PERCENTAGE.Item2;
                        break;

                    case State.Empty:
                        upper = 0;
                        lower = 0;
                        break;
                }

                return Tuple.Create<int, int>(upper, lower);
            }

            /// <summary>
            /// Both bounds are strict, so 25 and 75 themselves are not OK.
            /// </summary>
            public static bool IsValueOk(int value)
            {
                if (value > VENT_OK_PERCENTILE.Item1 && value < VENT_OK_PERCENTILE.Item2)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
