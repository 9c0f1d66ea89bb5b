// The CPR card data document (CPR card sessions imported into a debrief), in the style of the other
// generated XML libraries: classes described for the XML runtime, which reads and writes them.
using System;
using LiquidTechnologies.Runtime.Net40;
using Zalrevel.CPRCardDataLib.Enumerations;
using ConversionType = LiquidTechnologies.Runtime.Net40.Conversions.ConversionType;

namespace Zalrevel.CPRCardDataLib.Enumerations
{
    /// <summary>
    /// Member names are the XML text. EnumText parses and writes them by name, so renaming a member
    /// changes which text is read and written.
    /// </summary>
    public enum SessionTypeType { Training, Real }
    public enum PatientType { Adult, Child, Infant }
    public enum SurfaceType { Floor, Bed }

    internal static class EnumText
    {
        /// <summary>
        /// Surrounding whitespace is trimmed, and matching is case-sensitive. Unknown names make
        /// Enum.Parse throw, while a numeric string such as "1" parses to the member with that
        /// value (Real). The result is boxed because the attributes below reference these methods
        /// by name on this class.
        /// </summary>
        public static object SessionTypeTypeFromString(string text) { return (SessionTypeType)Enum.Parse(typeof(SessionTypeType), text.Trim()); }
        public static object PatientTypeFromString(string text) { return (PatientType)Enum.Parse(typeof(PatientType), text.Trim()); }
        public static object SurfaceTypeFromString(string text) { return (SurfaceType)Enum.Parse(typeof(SurfaceType), text.Trim()); }
        /// <summary>
        /// Writes the member name, which the parsers above read back unchanged.
        /// </summary>
        public static string ToText(object value) { return value.ToString(); }
    }
}

namespace Zalrevel.CPRCardDataLib
{
    /// <summary>The document: the sessions read from a CPR card.</summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CPRCardData", @"", true, false)]
    public class CPRCardData : XmlGeneratedClass
    {
        /// <summary>
        /// Sets the element name the document is written under, then creates its empty session
        /// collection.
        /// </summary>
        public CPRCardData() { _elementName = "CPRCardData"; Init(); }

        /// <summary>
        /// Init replaces SessionCol with a new empty collection, so a new document holds no
        /// sessions until they are added or read.
        /// </summary>
        protected override void Init() { SessionCol = new XmlCollection<SessionType>("Session", "", 0, -1, false); }

        /// <summary>
        /// Deep copy: each session is cloned with SessionType.Clone, so editing a copied session
        /// leaves the original's sessions untouched.
        /// </summary>
        public override object Clone()
        {
            var clone = new CPRCardData();
            foreach (SessionType s in SessionCol) clone.SessionCol.Add((SessionType)s.Clone());
            return clone;
        }

        [ElementInfoSeqClsCol(@"Session", @"", XmlElementType.Element)]
        public XmlCollection<SessionType> SessionCol { get; private set; }
    }

    /// <summary>One CPR session of a card: its totals, and the depth, rate and pause histograms.</summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"SessionType", @"", true, false)]
    public class SessionType : XmlGeneratedClass
    {
        public SessionType() { _elementName = "Session"; Init(); }

        protected override void Init()
        {
            // A session whose time was never set keeps DateTime.MinValue rather than null.
            TimeStamp = new XmlDateTime(DateTime.MinValue);
            Depth_mmCol = Bins("Depth_mm");
            Rate_perMinuteCol = Bins("Rate_perMinute");
            PauseCol = Bins("Pause");
        }

        /// <summary>
        /// Builds a repeated int element with the given name and collapsed whitespace. All three
        /// histograms share this shape.
        /// </summary>
        private static XmlTypeCollection<int> Bins(string name)
        {
            return new XmlTypeCollection<int>(name, "", ConversionType.Int, 0, -1, null, WhitespaceUtils.WhitespaceRule.Collapse, null);
        }

        public override object Clone()
        {
            // MemberwiseClone copies the string, the ints, the enum values and their IsValid
            // flags. The timestamp and the three lists are then replaced with clones, so the copy
            // shares no mutable object with the original.
            var clone = (SessionType)MemberwiseClone();
            clone.TimeStamp = (XmlDateTime)TimeStamp.Clone();
            clone.Depth_mmCol = (XmlTypeCollection<int>)Depth_mmCol.Clone();
            clone.Rate_perMinuteCol = (XmlTypeCollection<int>)Rate_perMinuteCol.Clone();
            clone.PauseCol = (XmlTypeCollection<int>)PauseCol.Clone();
            return clone;
        }

        [ElementInfoSeqPrimMnd(@"CardNo", @"", null, ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string CardNo { get; set; } = "";
        [ElementInfoSeqPrimMnd(@"TimeStamp", @"", null, ConversionType.DateTime, null, WhitespaceUtils.WhitespaceRule.Collapse, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public XmlDateTime TimeStamp { get; set; }
        /// <summary>
        /// Named SessionTypeA because C# forbids a member with the enclosing class's name.
        /// Assigning any value, even the default Training, sets IsValidSessionType, and the
        /// attribute names that flag to the runtime.
        /// </summary>
        [ElementInfoSeqEnumOpt(@"SessionType", @"", @"IsValidSessionType", null, typeof(EnumText), "SessionTypeTypeFromString", "ToText")]
        public SessionTypeType SessionTypeA { get { return _sessionType; } set { _sessionType = value; IsValidSessionType = true; } }
        private SessionTypeType _sessionType;
        /// <summary>
        /// Setting this back to false leaves the stored value as it was.
        /// </summary>
        public bool IsValidSessionType { get; set; }
        [ElementInfoSeqEnumOpt(@"Patient", @"", @"IsValidPatient", null, typeof(EnumText), "PatientTypeFromString", "ToText")]
        public PatientType Patient { get { return _patient; } set { _patient = value; IsValidPatient = true; } }
        private PatientType _patient;
        public bool IsValidPatient { get; set; }
        [ElementInfoSeqEnumOpt(@"Surface", @"", @"IsValidSurface", null, typeof(EnumText), "SurfaceTypeFromString", "ToText")]
        public SurfaceType Surface { get { return _surface; } set { _surface = value; IsValidSurface = true; } }
        private SurfaceType _surface;
        public bool IsValidSurface { get; set; }
        [ElementInfoSeqPrimMnd(@"Cycles", @"", null, ConversionType.Int, null, WhitespaceUtils.WhitespaceRule.Collapse, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int Cycles { get; set; }
        [ElementInfoSeqPrimMnd(@"Compressions", @"", null, ConversionType.Int, null, WhitespaceUtils.WhitespaceRule.Collapse, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int Compressions { get; set; }
        [ElementInfoSeqPrimMnd(@"Duration_Seconds", @"", null, ConversionType.Int, null, WhitespaceUtils.WhitespaceRule.Collapse, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int Duration_Seconds { get; set; }
        [ElementInfoSeqPrimMnd(@"AverageDepth_mm", @"", null, ConversionType.Int, null, WhitespaceUtils.WhitespaceRule.Collapse, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int AverageDepth_mm { get; set; }
        [ElementInfoSeqPrimMnd(@"AverageRate_perMinute", @"", null, ConversionType.Int, null, WhitespaceUtils.WhitespaceRule.Collapse, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int AverageRate_perMinute { get; set; }
        /// <summary>
        /// Stored as a plain int; nothing here limits it to 0-100.
        /// </summary>
        [ElementInfoSeqPrimMnd(@"AdequateDepth_Percent", @"", null, ConversionType.Int, null, WhitespaceUtils.WhitespaceRule.Collapse, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int AdequateDepth_Percent { get; set; }
        [ElementInfoSeqPrimMnd(@"AdequateRate_Percent", @"", null, ConversionType.Int, null, WhitespaceUtils.WhitespaceRule.Collapse, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int AdequateRate_Percent { get; set; }
        [ElementInfoSeqPrimMnd(@"HandsOnTime_Seconds", @"", null, ConversionType.Int, null, WhitespaceUtils.WhitespaceRule.Collapse, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int HandsOnTime_Seconds { get; set; }
        /// <summary>
        /// Each repeated Depth_mm element adds one int, in document order. The private setter means
        /// the list is replaced only by Init or Clone.
        /// </summary>
        [ElementInfoSeqPrimCol(@"Depth_mm", @"")]
        public XmlTypeCollection<int> Depth_mmCol { get; private set; }
        [ElementInfoSeqPrimCol(@"Rate_perMinute", @"")]
        public XmlTypeCollection<int> Rate_perMinuteCol { get; private set; }
        /// <summary>
        /// Like the two lists above, built by Bins and copied separately in Clone.
        /// </summary>
        [ElementInfoSeqPrimCol(@"Pause", @"")]
        public XmlTypeCollection<int> PauseCol { get; private set; }
    }
}
