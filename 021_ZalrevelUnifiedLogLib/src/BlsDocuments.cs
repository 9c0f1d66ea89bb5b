/*
 * Typed classes for three session XML documents: an event list of events with parameters, a
 * waveform list whose entries point to external sample files, and vital signs made of time and
 * value pairs. Each class derives from XmlCommonBase and carries metadata on the class and its
 * properties that maps fields to XML attributes and child elements. Every constructor sets the
 * element name and then calls Init, which resets fields to defaults and creates empty child
 * collections. Clone builds a deep copy through the same constructor. The optional attributes of
 * Param keep validity flags whose getters throw while the value is unset.
 */
using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;

namespace Zalrevel.UnifiedLogLib {

    /// <summary>
    /// The CPR events of a session (CPREvents.xml).
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"EventList", @"", true, false, ConversionType.type_none, null, false)]
    public class EventList : XmlCommonBase {

        /// <summary>
        /// Created in Init and exposed only through the read-only EvtCol, so callers fill this same
        /// instance and it is never null after construction.
        /// </summary>
        protected XmlObjectCollection<Evt> m_EvtCol;

        /// <summary>
        /// The parameterless constructor gives the root its schema element name, while the other
        /// lets the type be written under a different name. Both must end in Init, or the
        /// collection would be null.
        /// </summary>
        public EventList() {
            _elementName = "EventList";
            Init();
        }

        public EventList(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_EvtCol = new XmlObjectCollection<Evt>("Evt", "", 0, -1, false);
        }

        /// <summary>
        /// The clone's constructor already ran Init, so its collection exists and is empty. Each
        /// Evt is then cloned in turn, so the copy shares no child objects with the original.
        /// </summary>
        public override object Clone() {
            EventList clone = new EventList(_elementName);
            clone.m_EvtCol.Clear();
            foreach (Evt item in m_EvtCol) {
                clone.m_EvtCol.Add((Evt)item.Clone());
            }
            return clone;
        }

        /// <summary>
        /// Empty target namespace: the element is in no XML namespace, the same value Namespace
        /// returns.
        /// </summary>
        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// The element name in the metadata matches the item name given to the collection in Init.
        /// </summary>
        [ElementInfoSeqClsCol(@"Evt", @"", XmlElementType.Element)]
        public XmlObjectCollection<Evt> EvtCol {
            get { return m_EvtCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        /// <summary>
        /// Returns the object itself; every class in this file does the same.
        /// </summary>
        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// One CPR event at a session time, with its parameters.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"Evt", @"", true, false, ConversionType.type_none, null, false)]
    public class Evt : XmlCommonBase {

        /// <summary>
        /// Defaults from Init are Type event_, Msecs 0 and no parameters.
        /// </summary>
        protected Enumerations.TYPEEvent m_Type;
        protected long m_Msecs;
        protected XmlObjectCollection<Param> m_ParamCol;

        public Evt() {
            _elementName = "Evt";
            Init();
        }

        public Evt(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Type = Enumerations.TYPEEvent.event_;
            m_Msecs = 0;
            m_ParamCol = new XmlObjectCollection<Param>("Param", "", 0, -1, false);
        }

        /// <summary>
        /// Copies Type and Msecs by value and clones each Param, so editing a parameter of the copy
        /// leaves the original untouched.
        /// </summary>
        public override object Clone() {
            Evt clone = new Evt(_elementName);
            clone.m_Type = m_Type;
            clone.m_Msecs = m_Msecs;
            clone.m_ParamCol.Clear();
            foreach (Param item in m_ParamCol) {
                clone.m_ParamCol.Add((Param)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoEnum(@"Type", @"", typeof(Enumerations), @"TYPEEventFromString", @"TYPEEventToString", null)]
        public Enumerations.TYPEEvent Type {
            get {
                return m_Type;
            }
            // No restriction check for the enum, so any value is stored as given.
            set {
                m_Type = value;
            }
        }

        [AttributeInfoPrimitive(@"Msecs", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public long Msecs {
            get {
                return m_Msecs;
            }
            set {
                // Index 1 is this attribute's position after Type. If this call throws, the
                // assignment below is not reached and the old value stays.
                CheckAttributeRestriction(1, value);
                m_Msecs = value;
            }
        }

        [ElementInfoSeqClsCol(@"Param", @"", XmlElementType.Element)]
        public XmlObjectCollection<Param> ParamCol {
            get { return m_ParamCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// One parameter of a CPR event, with its unit when it has one.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"Param", @"", true, false, ConversionType.type_none, null, false)]
    public class Param : XmlCommonBase {

        /// <summary>
        /// Value and Units are optional. Each has a flag saying whether it holds a real value, and
        /// both flags are false after Init even though the fields hold "" and None.
        /// </summary>
        protected Enumerations.TYPEEventParam m_Type;
        protected string m_Value;
        protected bool m_IsValidValue;
        protected Enumerations.TYPEUnit m_Units;
        protected bool m_IsValidUnits;

        public Param() {
            _elementName = "Param";
            Init();
        }

        public Param(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            // Type defaults to CompRate. Value and Units start invalid, so reading either of them
            // throws until it is set.
            m_Type = Enumerations.TYPEEventParam.CompRate;
            m_Value = @"";
            m_IsValidValue = false;
            m_Units = Enumerations.TYPEUnit.None;
            m_IsValidUnits = false;
        }

        /// <summary>
        /// Copies the fields directly, not through the setters, so the validity flags carry over as
        /// they are and no restriction check or whitespace step runs again.
        /// </summary>
        public override object Clone() {
            Param clone = new Param(_elementName);
            clone.m_Type = m_Type;
            clone.m_Value = m_Value;
            clone.m_IsValidValue = m_IsValidValue;
            clone.m_Units = m_Units;
            clone.m_IsValidUnits = m_IsValidUnits;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoEnum(@"Type", @"", typeof(Enumerations), @"TYPEEventParamFromString", @"TYPEEventParamToString", null)]
        public Enumerations.TYPEEventParam Type {
            get {
                return m_Type;
            }
            set {
                m_Type = value;
            }
        }

        /// <summary>
        /// Unlike the required attributes, this metadata also names the IsValidValue flag next to
        /// the property.
        /// </summary>
        [AttributeInfoPrimitive(@"Value", @"", @"IsValidValue", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Value {
            get {
                // An unset Value is never read as an empty string; callers test IsValidValue
                // first.
                if (!m_IsValidValue) {
                    throw new LtInvalidStateException("The Property Value is not valid. Set ValueValid = true");
                }
                return m_Value;
            }
            set {
                CheckAttributeRestriction(1, value);
                value = WhitespaceUtils.Preserve(value);
                // Any assigned value, even "", marks Value as valid.
                m_IsValidValue = true;
                m_Value = value;
            }
        }

        public bool IsValidValue {
            get { return m_IsValidValue; }
            set {
                // Changing the flag resets the text, and setting it to its current value does
                // nothing and keeps the text. Example: with Value "12", IsValidValue = false sets
                // Value to "" (which briefly makes the flag true) and then sets the flag to false.
                if (value != m_IsValidValue) {
                    // Goes through the Value setter, which sets the flag to true; the next line
                    // then stores the requested flag.
                    Value = @"";
                    m_IsValidValue = value;
                }
            }
        }

        [AttributeInfoEnum(@"Units", @"", @"IsValidUnits", typeof(Enumerations), @"TYPEUnitFromString", @"TYPEUnitToString", null)]
        public Enumerations.TYPEUnit Units {
            get {
                // Same guard as for Value: Units has no default that reads as set.
                if (!m_IsValidUnits) {
                    throw new LtInvalidStateException("The Property Units is not valid. Set UnitsValid = true");
                }
                return m_Units;
            }
            set {
                // Assigning any unit, even None, marks Units as valid.
                m_IsValidUnits = true;
                m_Units = value;
            }
        }

        public bool IsValidUnits {
            get { return m_IsValidUnits; }
            set {
                // Mirrors IsValidValue: a change resets Units to None through its setter and then
                // stores the requested flag.
                if (value != m_IsValidUnits) {
                    Units = Enumerations.TYPEUnit.None;
                    m_IsValidUnits = value;
                }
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
    /// The recorded CPR waveforms of a session (CPRWaves.xml).
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"WaveFormList", @"", true, false, ConversionType.type_none, null, false)]
    public class WaveFormList : XmlCommonBase {

        /// <summary>
        /// Filled in place through the read-only WaveFormCol, in document order.
        /// </summary>
        protected XmlObjectCollection<WaveForm> m_WaveFormCol;

        public WaveFormList() {
            _elementName = "WaveFormList";
            Init();
        }

        public WaveFormList(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_WaveFormCol = new XmlObjectCollection<WaveForm>("WaveForm", "", 0, -1, false);
        }

        /// <summary>
        /// Each WaveForm is cloned, and its ExternalFile with it.
        /// </summary>
        public override object Clone() {
            WaveFormList clone = new WaveFormList(_elementName);
            clone.m_WaveFormCol.Clear();
            foreach (WaveForm item in m_WaveFormCol) {
                clone.m_WaveFormCol.Add((WaveForm)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsCol(@"WaveForm", @"", XmlElementType.Element)]
        public XmlObjectCollection<WaveForm> WaveFormCol {
            get { return m_WaveFormCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// One waveform, stored in an external sample file.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"WaveForm", @"", true, false, ConversionType.type_none, null, false)]
    public class WaveForm : XmlCommonBase {

        /// <summary>
        /// Type is free text here, not an enum as in Evt and Param.
        /// </summary>
        protected string m_Type;
        protected int m_SampleRate;
        protected int m_BitsPerSample;
        protected ExternalFileType m_ExternalFile;

        public WaveForm() {
            _elementName = "WaveForm";
            Init();
        }

        public WaveForm(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Type = @"";
            m_SampleRate = 0;
            m_BitsPerSample = 0;
            // A new WaveForm already holds the mandatory child, under the element name
            // ExternalFile.
            m_ExternalFile = new ExternalFileType("ExternalFile");
        }

        public override object Clone() {
            WaveForm clone = new WaveForm(_elementName);
            clone.m_Type = m_Type;
            clone.m_SampleRate = m_SampleRate;
            clone.m_BitsPerSample = m_BitsPerSample;
            // The ExternalFile made by the clone's Init is dropped. It is replaced by a copy of
            // the original's, or left null when the original's is null.
            clone.m_ExternalFile = null;
            if (m_ExternalFile != null) {
                clone.m_ExternalFile = (ExternalFileType)m_ExternalFile.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"Type", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Type {
            get {
                return m_Type;
            }
            set {
                // String attributes pass through WhitespaceUtils.Preserve before storing. The
                // index follows the attribute order: Type 0, SampleRate 1, BitsPerSample 2.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Type = value;
            }
        }

        [AttributeInfoPrimitive(@"SampleRate", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int SampleRate {
            get {
                return m_SampleRate;
            }
            set {
                CheckAttributeRestriction(1, value);
                m_SampleRate = value;
            }
        }

        [AttributeInfoPrimitive(@"BitsPerSample", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int BitsPerSample {
            get {
                return m_BitsPerSample;
            }
            set {
                CheckAttributeRestriction(2, value);
                m_BitsPerSample = value;
            }
        }

        /// <summary>
        /// A mandatory child element, typed ExternalFileType but written as ExternalFile.
        /// </summary>
        [ElementInfoSeqClsMnd(@"ExternalFile", @"", XmlElementType.Element, typeof(ExternalFileType), false)]
        public ExternalFileType ExternalFile {
            get { return m_ExternalFile; }
            set {
                // Throw_IfPropertyIsNull runs before anything changes. A non-null value is given
                // the element name ExternalFile, so an object built under another name is still
                // written in the right place.
                Throw_IfPropertyIsNull(value, "ExternalFile");
                if (value != null) {
                    SetElementName(value, "ExternalFile");
                }
                m_ExternalFile = value;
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
    /// The file that holds a waveform's samples.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ExternalFileType", @"", true, false, ConversionType.type_none, null, false)]
    public class ExternalFileType : XmlCommonBase {

        /// <summary>
        /// The sample file's name as plain attribute text, "" after Init.
        /// </summary>
        protected string m_FileName;

        /// <summary>
        /// Defaults to the element name ExternalFile rather than the type name, matching how
        /// WaveForm creates it.
        /// </summary>
        public ExternalFileType() {
            _elementName = "ExternalFile";
            Init();
        }

        public ExternalFileType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_FileName = @"";
        }

        /// <summary>
        /// Only the file name is copied.
        /// </summary>
        public override object Clone() {
            ExternalFileType clone = new ExternalFileType(_elementName);
            clone.m_FileName = m_FileName;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"FileName", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string FileName {
            get {
                return m_FileName;
            }
            set {
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_FileName = value;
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
    /// The vital-sign trends of a session (VitalSignsLog.xml).
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VitalSigns", @"", true, false, ConversionType.type_none, null, false)]
    public class VitalSigns : XmlCommonBase {

        /// <summary>
        /// Each entry is one vital sign together with its series of values.
        /// </summary>
        protected XmlObjectCollection<VitalSignType> m_VitalSignCol;

        public VitalSigns() {
            _elementName = "VitalSigns";
            Init();
        }

        public VitalSigns(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_VitalSignCol = new XmlObjectCollection<VitalSignType>("VitalSign", "", 0, -1, false);
        }

        /// <summary>
        /// Deep copy: each VitalSignType is cloned, and with it its VT points.
        /// </summary>
        public override object Clone() {
            VitalSigns clone = new VitalSigns(_elementName);
            clone.m_VitalSignCol.Clear();
            foreach (VitalSignType item in m_VitalSignCol) {
                clone.m_VitalSignCol.Add((VitalSignType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsCol(@"VitalSign", @"", XmlElementType.Element)]
        public XmlObjectCollection<VitalSignType> VitalSignCol {
            get { return m_VitalSignCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// The values of one vital sign over the session.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VitalSignType", @"", true, false, ConversionType.type_none, null, false)]
    public class VitalSignType : XmlCommonBase {

        /// <summary>
        /// Id identifies the vital sign as free text; the VT entries hold its series in document
        /// order.
        /// </summary>
        protected string m_Id;
        protected XmlObjectCollection<VTType> m_VTCol;

        /// <summary>
        /// The default element name VitalSign matches the item name of the VitalSigns collection,
        /// even though the type is named VitalSignType.
        /// </summary>
        public VitalSignType() {
            _elementName = "VitalSign";
            Init();
        }

        public VitalSignType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Id = @"";
            m_VTCol = new XmlObjectCollection<VTType>("VT", "", 0, -1, false);
        }

        /// <summary>
        /// Copies Id and clones every VT point, so the two series can be edited independently.
        /// </summary>
        public override object Clone() {
            VitalSignType clone = new VitalSignType(_elementName);
            clone.m_Id = m_Id;
            clone.m_VTCol.Clear();
            foreach (VTType item in m_VTCol) {
                clone.m_VTCol.Add((VTType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"Id", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Id {
            get {
                return m_Id;
            }
            set {
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Id = value;
            }
        }

        [ElementInfoSeqClsCol(@"VT", @"", XmlElementType.Element)]
        public XmlObjectCollection<VTType> VTCol {
            get { return m_VTCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// One value (V) of a vital sign at a session time in seconds (T).
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VTType", @"", true, false, ConversionType.type_none, null, false)]
    public class VTType : XmlCommonBase {

        /// <summary>
        /// T is whole seconds held in a long, and V is a double; both are 0 after Init.
        /// </summary>
        protected long m_T;
        protected double m_V;

        /// <summary>
        /// VT is the item name used by the VitalSignType collection, not the type name.
        /// </summary>
        public VTType() {
            _elementName = "VT";
            Init();
        }

        public VTType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_T = 0;
            m_V = 0;
        }

        /// <summary>
        /// Both fields are plain values, so copying the fields is a full copy.
        /// </summary>
        public override object Clone() {
            VTType clone = new VTType(_elementName);
            clone.m_T = m_T;
            clone.m_V = m_V;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"T", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public long T {
            get {
                return m_T;
            }
            set {
                // T has index 0 and V index 1, their order among the attributes.
                CheckAttributeRestriction(0, value);
                m_T = value;
            }
        }

        [AttributeInfoPrimitive(@"V", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public double V {
            get {
                return m_V;
            }
            set {
                CheckAttributeRestriction(1, value);
                m_V = value;
            }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }
}
