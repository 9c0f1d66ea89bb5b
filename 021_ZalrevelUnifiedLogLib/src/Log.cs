/*
 * Models a session log as a tree of XML-bound objects. Log holds the session header, one
 * LogElementsType holding a collection of LogElementType items, and two ParticipantsType lists of
 * ParticipantType persons. Every class follows one scheme: Init sets defaults, and optional values
 * pair with an IsValid flag whose getter throws while unset. Mandatory child objects are created
 * up front and refuse null. Clone copies child objects through their own Clone, so a copy shares
 * none of them.
 */
using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;

namespace Zalrevel.UnifiedLogLib {

    /// <summary>
    /// The unified event log of one simulation session: the session header and its log elements.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"Log", @"", true, false, ConversionType.type_none, null, false)]
    public class Log : XmlCommonBase {

        /// <summary>
        /// Optional attribute text; m_IsValidGeneratedBy says whether it is set.
        /// </summary>
        protected string m_GeneratedBy;
        protected bool m_IsValidGeneratedBy;
        /// <summary>
        /// Mandatory, so it has no flag. Init gives it an empty DateTime-kind value rather than
        /// null.
        /// </summary>
        protected XmlDateTime m_SessionDateTime_UTC;
        /// <summary>
        /// ScenarioName, ManikinUsed and DeviceUsed are mandatory elements, so they have no flag
        /// and default to the empty string.
        /// </summary>
        protected string m_ScenarioName;
        protected string m_ScenarioLanguage;
        protected bool m_IsValidScenarioLanguage;
        protected string m_SessionLanguage;
        protected bool m_IsValidSessionLanguage;
        /// <summary>
        /// Created in Init under the tags Instructors and Students, so a fresh Log already holds
        /// both lists, empty.
        /// </summary>
        protected ParticipantsType m_Instructors;
        protected ParticipantsType m_Students;
        protected string m_ManikinUsed;
        protected string m_DeviceUsed;
        /// <summary>
        /// Never null after construction, since the setter refuses null.
        /// </summary>
        protected LogElementsType m_LogElements;

        /// <summary>
        /// The default tag Log is also the name ClassFactory maps to this class.
        /// </summary>
        public Log() {
            _elementName = "Log";
            Init();
        }

        /// <summary>
        /// Lets a parent store a Log under another tag; every other field still gets its default
        /// from Init.
        /// </summary>
        public Log(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Called by both constructors, so every Log starts with empty strings, all flags false and
        /// fresh child objects, never null ones.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_GeneratedBy = @"";
            m_IsValidGeneratedBy = false;
            m_SessionDateTime_UTC = new XmlDateTime(XmlDateTime.DateType.DateTime);
            m_ScenarioName = @"";
            m_ScenarioLanguage = @"";
            m_IsValidScenarioLanguage = false;
            m_SessionLanguage = @"";
            m_IsValidSessionLanguage = false;
            m_Instructors = new ParticipantsType("Instructors");
            m_Students = new ParticipantsType("Students");
            m_ManikinUsed = @"";
            m_DeviceUsed = @"";
            m_LogElements = new LogElementsType("LogElements");
        }

        /// <summary>
        /// Builds the copy through the named constructor to keep the tag, then overwrites each
        /// field. Strings are shared because they are immutable, while the date and the child
        /// objects get their own copies.
        /// </summary>
        public override object Clone() {
            Log clone = new Log(_elementName);
            clone.m_GeneratedBy = m_GeneratedBy;
            clone.m_IsValidGeneratedBy = m_IsValidGeneratedBy;
            clone.m_SessionDateTime_UTC = (XmlDateTime)m_SessionDateTime_UTC.Clone();
            clone.m_ScenarioName = m_ScenarioName;
            clone.m_ScenarioLanguage = m_ScenarioLanguage;
            clone.m_IsValidScenarioLanguage = m_IsValidScenarioLanguage;
            clone.m_SessionLanguage = m_SessionLanguage;
            clone.m_IsValidSessionLanguage = m_IsValidSessionLanguage;
            // If a child reference is null, the clone keeps null rather than the fresh object its
            // constructor made.
            clone.m_Instructors = null;
            if (m_Instructors != null) {
                clone.m_Instructors = (ParticipantsType)m_Instructors.Clone();
            }
            clone.m_Students = null;
            if (m_Students != null) {
                clone.m_Students = (ParticipantsType)m_Students.Clone();
            }
            clone.m_ManikinUsed = m_ManikinUsed;
            clone.m_DeviceUsed = m_DeviceUsed;
            clone.m_LogElements = null;
            if (m_LogElements != null) {
                clone.m_LogElements = (LogElementsType)m_LogElements.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Optional attribute: while IsValidGeneratedBy is false, the getter throws.
        /// </summary>
        [AttributeInfoPrimitive(@"GeneratedBy", @"", @"IsValidGeneratedBy", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string GeneratedBy {
            get {
                if (!m_IsValidGeneratedBy) {
                    throw new LtInvalidStateException("The Property GeneratedBy is not valid. Set GeneratedByValid = true");
                }
                return m_GeneratedBy;
            }
            set {
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidGeneratedBy = true;
                m_GeneratedBy = value;
            }
        }

        public bool IsValidGeneratedBy {
            get { return m_IsValidGeneratedBy; }
            set {
                if (value != m_IsValidGeneratedBy) {
                    // Going through the setter sets the flag true and stores "", and the next line
                    // applies the requested flag, so turning it off clears the old text.
                    GeneratedBy = @"";
                    m_IsValidGeneratedBy = value;
                }
            }
        }

        /// <summary>
        /// Mandatory attribute with no flag. The Collapse rule trims and squeezes whitespace in the
        /// text before it is read as a date.
        /// </summary>
        [AttributeInfoPrimitive(@"SessionDateTime_UTC", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public XmlDateTime SessionDateTime_UTC {
            get {
                return m_SessionDateTime_UTC;
            }
            set {
                // Null is rejected, so the header always has a date object.
                Throw_IfPropertyIsNull(value, "SessionDateTime_UTC");
                m_SessionDateTime_UTC = value;
            }
        }

        /// <summary>
        /// Mandatory element with no flag; an unset name is the empty string.
        /// </summary>
        [ElementInfoSeqPrimMnd(@"ScenarioName", @"", null, ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string ScenarioName {
            get {
                return m_ScenarioName;
            }
            set {
                // The element restriction index counts this class's primitive elements in order:
                // ScenarioName 0, ScenarioLanguage 1, SessionLanguage 2, ManikinUsed 3, DeviceUsed
                // 4.
                CheckElementRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_ScenarioName = value;
            }
        }

        /// <summary>
        /// Optional element flagged by IsValidScenarioLanguage; the getter throws until it is set.
        /// </summary>
        [ElementInfoSeqPrimOpt(@"ScenarioLanguage", @"", @"IsValidScenarioLanguage", null, ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string ScenarioLanguage {
            get {
                if (!m_IsValidScenarioLanguage) {
                    throw new LtInvalidStateException("The Property ScenarioLanguage is not valid. Set ScenarioLanguageValid = true");
                }
                return m_ScenarioLanguage;
            }
            set {
                CheckElementRestriction(1, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidScenarioLanguage = true;
                m_ScenarioLanguage = value;
            }
        }

        public bool IsValidScenarioLanguage {
            get { return m_IsValidScenarioLanguage; }
            set {
                if (value != m_IsValidScenarioLanguage) {
                    ScenarioLanguage = @"";
                    m_IsValidScenarioLanguage = value;
                }
            }
        }

        /// <summary>
        /// Same optional pattern as ScenarioLanguage, with its own flag and restriction index 2.
        /// </summary>
        [ElementInfoSeqPrimOpt(@"SessionLanguage", @"", @"IsValidSessionLanguage", null, ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string SessionLanguage {
            get {
                if (!m_IsValidSessionLanguage) {
                    throw new LtInvalidStateException("The Property SessionLanguage is not valid. Set SessionLanguageValid = true");
                }
                return m_SessionLanguage;
            }
            set {
                CheckElementRestriction(2, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidSessionLanguage = true;
                m_SessionLanguage = value;
            }
        }

        public bool IsValidSessionLanguage {
            get { return m_IsValidSessionLanguage; }
            set {
                if (value != m_IsValidSessionLanguage) {
                    SessionLanguage = @"";
                    m_IsValidSessionLanguage = value;
                }
            }
        }

        [ElementInfoSeqClsMnd(@"Instructors", @"", XmlElementType.Element, typeof(ParticipantsType), false)]
        public ParticipantsType Instructors {
            get { return m_Instructors; }
            set {
                // Throw_IfPropertyIsNull refuses null, so this mandatory list can be replaced but
                // never removed.
                Throw_IfPropertyIsNull(value, "Instructors");
                if (value != null) {
                    // Renames the incoming object to Instructors. For example, new
                    // ParticipantsType() starts with the tag ParticipantsType and is written as
                    // Instructors once assigned here.
                    SetElementName(value, "Instructors");
                }
                m_Instructors = value;
            }
        }

        [ElementInfoSeqClsMnd(@"Students", @"", XmlElementType.Element, typeof(ParticipantsType), false)]
        public ParticipantsType Students {
            get { return m_Students; }
            set {
                Throw_IfPropertyIsNull(value, "Students");
                if (value != null) {
                    // Same renaming for Students, whatever tag the object was built with.
                    SetElementName(value, "Students");
                }
                m_Students = value;
            }
        }

        [ElementInfoSeqPrimMnd(@"ManikinUsed", @"", null, ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string ManikinUsed {
            get {
                return m_ManikinUsed;
            }
            set {
                CheckElementRestriction(3, value);
                value = WhitespaceUtils.Preserve(value);
                m_ManikinUsed = value;
            }
        }

        [ElementInfoSeqPrimMnd(@"DeviceUsed", @"", null, ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string DeviceUsed {
            get {
                return m_DeviceUsed;
            }
            set {
                // Index 4: DeviceUsed is the fifth primitive element of this class.
                CheckElementRestriction(4, value);
                value = WhitespaceUtils.Preserve(value);
                m_DeviceUsed = value;
            }
        }

        [ElementInfoSeqClsMnd(@"LogElements", @"", XmlElementType.Element, typeof(LogElementsType), false)]
        public LogElementsType LogElements {
            get { return m_LogElements; }
            set {
                Throw_IfPropertyIsNull(value, "LogElements");
                if (value != null) {
                    // A LogElementsType built with another tag is renamed to LogElements here.
                    SetElementName(value, "LogElements");
                }
                m_LogElements = value;
            }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// The log elements of a session, in the order they were logged.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"LogElementsType", @"", true, false, ConversionType.type_none, null, false)]
    public class LogElementsType : XmlCommonBase {

        /// <summary>
        /// Never replaced after Init, since LogElementCol has only a getter; callers add and remove
        /// items in this one collection.
        /// </summary>
        protected XmlObjectCollection<LogElementType> m_LogElementCol;

        public LogElementsType() {
            _elementName = "LogElements";
            Init();
        }

        public LogElementsType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            // Items are read and written as LogElement tags, which matches LogElementType's
            // default tag.
            m_LogElementCol = new XmlObjectCollection<LogElementType>("LogElement", "", 0, -1, false);
        }

        /// <summary>
        /// Clones each item in turn, so edits to the copy's elements leave the source untouched.
        /// </summary>
        public override object Clone() {
            LogElementsType clone = new LogElementsType(_elementName);
            clone.m_LogElementCol.Clear();
            foreach (LogElementType item in m_LogElementCol) {
                clone.m_LogElementCol.Add((LogElementType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsCol(@"LogElement", @"", XmlElementType.Element)]
        public XmlObjectCollection<LogElementType> LogElementCol {
            get { return m_LogElementCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// One logged item with its id, its session time (When_msec), its optional wall-clock time
    /// (Timestamp, a UTC file time) and its edit status.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"LogElementType", @"", true, false, ConversionType.type_none, null, false)]
    public class LogElementType : XmlCommonBase {

        /// <summary>
        /// Id and When_msec are mandatory plain ints that default to 0; only Timestamp and Level
        /// carry a validity flag.
        /// </summary>
        protected int m_Id;
        protected long m_Timestamp;
        protected bool m_IsValidTimestamp;
        /// <summary>
        /// Milliseconds held in an int reach at most 2,147,483,647, about 24.8 days of session
        /// time.
        /// </summary>
        protected int m_When_msec;
        /// <summary>
        /// Mandatory enum attribute that starts at ORIGINAL; its setter takes any member without a
        /// check.
        /// </summary>
        protected Enumerations.EditStatusEnum m_EditStatus;
        protected string m_Level;
        protected bool m_IsValidLevel;
        /// <summary>
        /// Optional children: null means absent, and both setters accept null.
        /// </summary>
        protected AnyLogItemType m_LogItem;
        protected TranslatableStringType m_DebriefComment;

        public LogElementType() {
            _elementName = "LogElement";
            Init();
        }

        public LogElementType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Id = 0;
            m_Timestamp = 0;
            m_IsValidTimestamp = false;
            m_When_msec = 0;
            m_EditStatus = Enumerations.EditStatusEnum.ORIGINAL;
            m_Level = @"";
            m_IsValidLevel = false;
            m_LogItem = null;
            m_DebriefComment = null;
        }

        public override object Clone() {
            LogElementType clone = new LogElementType(_elementName);
            clone.m_Id = m_Id;
            clone.m_Timestamp = m_Timestamp;
            clone.m_IsValidTimestamp = m_IsValidTimestamp;
            clone.m_When_msec = m_When_msec;
            clone.m_EditStatus = m_EditStatus;
            clone.m_Level = m_Level;
            clone.m_IsValidLevel = m_IsValidLevel;
            clone.m_LogItem = null;
            if (m_LogItem != null) {
                clone.m_LogItem = (AnyLogItemType)m_LogItem.Clone();
            }
            clone.m_DebriefComment = null;
            if (m_DebriefComment != null) {
                clone.m_DebriefComment = (TranslatableStringType)m_DebriefComment.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Collapse lets attribute text such as " 42 " read as 42.
        /// </summary>
        [AttributeInfoPrimitive(@"Id", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int Id {
            get {
                return m_Id;
            }
            set {
                // Attribute restriction indexes follow declaration order: Id 0, Timestamp 1,
                // When_msec 2, Level 4. EditStatus, which would be 3, has no check.
                CheckAttributeRestriction(0, value);
                m_Id = value;
            }
        }

        [AttributeInfoPrimitive(@"Timestamp", @"", @"IsValidTimestamp", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public long Timestamp {
            get {
                if (!m_IsValidTimestamp) {
                    throw new LtInvalidStateException("The Property Timestamp is not valid. Set TimestampValid = true");
                }
                return m_Timestamp;
            }
            set {
                // The check runs before the flag is set, so if it throws, the old value and flag
                // remain.
                CheckAttributeRestriction(1, value);
                m_IsValidTimestamp = true;
                m_Timestamp = value;
            }
        }

        public bool IsValidTimestamp {
            get { return m_IsValidTimestamp; }
            set {
                if (value != m_IsValidTimestamp) {
                    // Resets to 0 through the setter, which runs the check on 0 and flags the
                    // value valid; the next line then applies the requested flag.
                    Timestamp = 0;
                    m_IsValidTimestamp = value;
                }
            }
        }

        [AttributeInfoPrimitive(@"When_msec", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int When_msec {
            get {
                return m_When_msec;
            }
            set {
                CheckAttributeRestriction(2, value);
                m_When_msec = value;
            }
        }

        [AttributeInfoEnum(@"EditStatus", @"", typeof(Enumerations), @"EditStatusEnumFromString", @"EditStatusEnumToString", null)]
        public Enumerations.EditStatusEnum EditStatus {
            get {
                return m_EditStatus;
            }
            set {
                m_EditStatus = value;
            }
        }

        [AttributeInfoPrimitive(@"Level", @"", @"IsValidLevel", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Level {
            get {
                if (!m_IsValidLevel) {
                    throw new LtInvalidStateException("The Property Level is not valid. Set LevelValid = true");
                }
                return m_Level;
            }
            set {
                CheckAttributeRestriction(4, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidLevel = true;
                m_Level = value;
            }
        }

        public bool IsValidLevel {
            get { return m_IsValidLevel; }
            set {
                if (value != m_IsValidLevel) {
                    // As with Timestamp, the setter clears the text to "" before the requested
                    // flag is stored.
                    Level = @"";
                    m_IsValidLevel = value;
                }
            }
        }

        [ElementInfoSeqClsOpt(@"LogItem", @"", XmlElementType.Element, typeof(AnyLogItemType))]
        public AnyLogItemType LogItem {
            get { return m_LogItem; }
            set {
                // A non-null item is renamed to LogItem whatever its own tag; null simply clears
                // the child.
                if (value != null) {
                    SetElementName(value, "LogItem");
                }
                m_LogItem = value;
            }
        }

        [ElementInfoSeqClsOpt(@"DebriefComment", @"", XmlElementType.Element, typeof(TranslatableStringType))]
        public TranslatableStringType DebriefComment {
            get { return m_DebriefComment; }
            set {
                if (value != null) {
                    // Same renaming for DebriefComment, so any TranslatableStringType assigned
                    // here is written under that tag.
                    SetElementName(value, "DebriefComment");
                }
                m_DebriefComment = value;
            }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// The persons of one role (instructors or students) in a session.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ParticipantsType", @"", true, false, ConversionType.type_none, null, false)]
    public class ParticipantsType : XmlCommonBase {

        protected XmlObjectCollection<ParticipantType> m_PersonCol;

        public ParticipantsType() {
            // The default tag is ParticipantsType, not Instructors or Students; Log's setters
            // rename it when it is assigned.
            _elementName = "ParticipantsType";
            Init();
        }

        public ParticipantsType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            // Each person is read and written as a Person tag, the default tag of ParticipantType.
            m_PersonCol = new XmlObjectCollection<ParticipantType>("Person", "", 0, -1, false);
        }

        /// <summary>
        /// Copies item by item, as LogElementsType does, so the clone owns its own persons.
        /// </summary>
        public override object Clone() {
            ParticipantsType clone = new ParticipantsType(_elementName);
            clone.m_PersonCol.Clear();
            foreach (ParticipantType item in m_PersonCol) {
                clone.m_PersonCol.Add((ParticipantType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsCol(@"Person", @"", XmlElementType.Element)]
        public XmlObjectCollection<ParticipantType> PersonCol {
            get { return m_PersonCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// One named participant.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ParticipantType", @"", true, false, ConversionType.type_none, null, false)]
    public class ParticipantType : XmlCommonBase {

        protected string m_Name;

        public ParticipantType() {
            // The default tag Person matches the tag the Person collection uses, so a new
            // ParticipantType can be added as it is.
            _elementName = "Person";
            Init();
        }

        public ParticipantType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Name = @"";
        }

        public override object Clone() {
            ParticipantType clone = new ParticipantType(_elementName);
            clone.m_Name = m_Name;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Mandatory Name attribute with no flag. Preserve keeps spaces, so " x" stays " x".
        /// </summary>
        [AttributeInfoPrimitive(@"Name", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Name {
            get {
                return m_Name;
            }
            set {
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Name = value;
            }
        }

        public override string Namespace {
            get { return @""; }
        }

        /// <summary>
        /// As in every class here, the object is its own base.
        /// </summary>
        public override XmlObjectBase GetBase() {
            return this;
        }
    }
}
