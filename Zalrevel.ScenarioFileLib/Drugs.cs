/*
 * Models the drug part of a scenario as objects bound to XML elements. A DrugEventType holds an Id
 * and a collection of DrugAdminType entries. Each DrugAdminType holds flags, a list of
 * DoseAdjustEnum values, an optional DrugConcentrationType and a DrugDoseOrRateType that Init
 * creates up front. All four classes follow one pattern: a constructor stores the element name,
 * Init resets every field, and each attribute setter passes the new value to
 * CheckAttributeRestriction with its own index before storing it. Clone rebuilds the tree, cloning
 * child objects rather than sharing them.
 */
using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;
using Zalrevel.ScenarioFileLib.Xml;

namespace Zalrevel.ScenarioFileLib {

    /// <summary>
    /// A drug and the ways it can be given.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"DrugEventType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class DrugEventType : XmlCommonBase {

        /// <summary>
        /// Attribute text. Init sets it to the empty string rather than null, and the setter stores
        /// whatever WhitespaceUtils.Preserve returns.
        /// </summary>
        protected string m_Id;
        /// <summary>
        /// The DrugAdmin children. Init creates this collection and no setter replaces it, so
        /// callers change its contents through DrugAdminCol instead of assigning a new collection.
        /// </summary>
        protected XmlObjectCollection<DrugAdminType> m_DrugAdminCol;

        /// <summary>
        /// Names the element after the type. A parent that holds this object under another element
        /// name uses the other constructor.
        /// </summary>
        public DrugEventType() {
            _elementName = "DrugEventType";
            Init();
        }

        /// <summary>
        /// Clone calls this with the source's _elementName, so a copy keeps the element name of its
        /// source even when that differs from the type name.
        /// </summary>
        public DrugEventType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Both constructors call this after setting _elementName. Each call builds a new empty
        /// collection, so any DrugAdmin items held before are dropped rather than kept.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Id = @"";
            m_DrugAdminCol = new XmlObjectCollection<DrugAdminType>("DrugAdmin", "", 0, -1, false);
        }

        /// <summary>
        /// Deep copy: the new object gets the same element name and Id, and every DrugAdminType is
        /// cloned, so editing the copy's entries leaves the source untouched. Strings are shared,
        /// which is harmless because they are immutable.
        /// </summary>
        public override object Clone() {
            DrugEventType clone = new DrugEventType(_elementName);
            clone.m_Id = m_Id;
            // The constructor's Init already left this collection empty; clearing it first keeps
            // the copy to exactly the source items, in source order.
            clone.m_DrugAdminCol.Clear();
            foreach (DrugAdminType item in m_DrugAdminCol) {
                clone.m_DrugAdminCol.Add((DrugAdminType)item.Clone());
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
                // Index 0 identifies the Id attribute; every attribute setter in these classes
                // passes its own index, counted from 0 in declaration order. The check runs before
                // the field is written, so if it throws, the old value stays.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Id = value;
            }
        }

        /// <summary>
        /// Getter only: the same collection object serves for the life of this DrugEventType unless
        /// Init runs again, so a reference held by a caller stays current.
        /// </summary>
        [ElementInfoSeqClsCol(@"DrugAdmin", @"", XmlElementType.Element)]
        public XmlObjectCollection<DrugAdminType> DrugAdminCol {
            get { return m_DrugAdminCol; }
        }

        /// <summary>
        /// Empty, like TargetNamespace above, so these elements carry no XML namespace.
        /// </summary>
        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// One way of giving a drug: its route, dose or rate, and concentration.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"DrugAdminType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class DrugAdminType : XmlCommonBase {

        /// <summary>
        /// Stored as plain text. The route is not checked against any enum here.
        /// </summary>
        protected string m_RouteEnumId;
        /// <summary>
        /// IncludeInView and PreselectInView have no IsValid flag, so they can always be read and
        /// default to false.
        /// </summary>
        protected bool m_IncludeInView;
        protected bool m_PreselectInView;
        /// <summary>
        /// Value and presence flag for the optional StopAdmin attribute. The getter returns
        /// m_StopAdmin only while m_IsValidStopAdmin is true.
        /// </summary>
        protected bool m_StopAdmin;
        protected bool m_IsValidStopAdmin;
        protected bool m_ShowPatientWeight;
        protected bool m_IsValidShowPatientWeight;
        /// <summary>
        /// Same value-and-flag pairing as StopAdmin, for the optional display-name text.
        /// </summary>
        protected string m_VSIITmpDisplayName;
        protected bool m_IsValidVSIITmpDisplayName;
        protected XmlEnumTypeCollection<Enumerations.DoseAdjustEnum> m_AllowAdjustingCol;
        /// <summary>
        /// Null means the optional Concentration element is absent; Init leaves it null.
        /// </summary>
        protected DrugConcentrationType m_Concentration;
        /// <summary>
        /// Init fills this with an object, so a fresh DrugAdminType already has a DoseOrRate child
        /// with zeroed values.
        /// </summary>
        protected DrugDoseOrRateType m_DoseOrRate;

        public DrugAdminType() {
            _elementName = "DrugAdminType";
            Init();
        }

        public DrugAdminType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Resets to the state of a new object. All three optional attributes are marked invalid,
        /// so on a new object, reading StopAdmin, ShowPatientWeight or VSIITmpDisplayName throws
        /// until a value is assigned.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_RouteEnumId = @"";
            m_IncludeInView = false;
            m_PreselectInView = false;
            m_StopAdmin = false;
            m_IsValidStopAdmin = false;
            m_ShowPatientWeight = false;
            m_IsValidShowPatientWeight = false;
            m_VSIITmpDisplayName = @"";
            m_IsValidVSIITmpDisplayName = false;
            // The converter method names are passed as strings, so the compiler does not tie them
            // to Enumerations.DoseAdjustEnumFromString and DoseAdjustEnumToString. Renaming those
            // methods needs this line changed too.
            m_AllowAdjustingCol = new XmlEnumTypeCollection<Enumerations.DoseAdjustEnum>("AllowAdjusting", "", 0, -1, typeof(Enumerations), "DoseAdjustEnumFromString", "DoseAdjustEnumToString");
            m_Concentration = null;
            // Built with the element name DoseOrRate, the same name the DoseOrRate setter gives to
            // any object assigned later.
            m_DoseOrRate = new DrugDoseOrRateType("DoseOrRate");
        }

        /// <summary>
        /// Deep copy of every field. Enum items are copied by value and both child objects are
        /// cloned, so the copy shares no mutable object with the source.
        /// </summary>
        public override object Clone() {
            DrugAdminType clone = new DrugAdminType(_elementName);
            clone.m_RouteEnumId = m_RouteEnumId;
            clone.m_IncludeInView = m_IncludeInView;
            clone.m_PreselectInView = m_PreselectInView;
            clone.m_StopAdmin = m_StopAdmin;
            // Copying the IsValid flags directly, and not through the properties, keeps an unset
            // optional attribute unset in the copy; assigning through StopAdmin would mark it
            // present.
            clone.m_IsValidStopAdmin = m_IsValidStopAdmin;
            clone.m_ShowPatientWeight = m_ShowPatientWeight;
            clone.m_IsValidShowPatientWeight = m_IsValidShowPatientWeight;
            clone.m_VSIITmpDisplayName = m_VSIITmpDisplayName;
            clone.m_IsValidVSIITmpDisplayName = m_IsValidVSIITmpDisplayName;
            clone.m_AllowAdjustingCol.Clear();
            foreach (var item in m_AllowAdjustingCol) {
                clone.m_AllowAdjustingCol.Add(item);
            }
            // Set to null first so that a source with no Concentration gives a copy with none.
            clone.m_Concentration = null;
            if (m_Concentration != null) {
                clone.m_Concentration = (DrugConcentrationType)m_Concentration.Clone();
            }
            // Replaces the DoseOrRate the constructor created. When the source holds null here,
            // the copy does too.
            clone.m_DoseOrRate = null;
            if (m_DoseOrRate != null) {
                clone.m_DoseOrRate = (DrugDoseOrRateType)m_DoseOrRate.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"RouteEnumId", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string RouteEnumId {
            get {
                return m_RouteEnumId;
            }
            set {
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_RouteEnumId = value;
            }
        }

        [AttributeInfoPrimitive(@"IncludeInView", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool IncludeInView {
            get {
                return m_IncludeInView;
            }
            set {
                // Index 1 for IncludeInView. The bool setters skip the WhitespaceUtils call that
                // the string setters make.
                CheckAttributeRestriction(1, value);
                m_IncludeInView = value;
            }
        }

        [AttributeInfoPrimitive(@"PreselectInView", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool PreselectInView {
            get {
                return m_PreselectInView;
            }
            set {
                CheckAttributeRestriction(2, value);
                m_PreselectInView = value;
            }
        }

        [AttributeInfoPrimitive(@"StopAdmin", @"", @"IsValidStopAdmin", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool StopAdmin {
            get {
                // Unset means absent, not false: the getter throws LtInvalidStateException until a
                // value is assigned or IsValidStopAdmin is turned on.
                if (!m_IsValidStopAdmin) {
                    throw new LtInvalidStateException("The Property StopAdmin is not valid. Set StopAdminValid = true");
                }
                return m_StopAdmin;
            }
            set {
                CheckAttributeRestriction(3, value);
                // Any assignment, including false, marks the attribute present.
                m_IsValidStopAdmin = true;
                m_StopAdmin = value;
            }
        }

        public bool IsValidStopAdmin {
            get { return m_IsValidStopAdmin; }
            // Changing the flag in either direction first writes false through StopAdmin, which
            // also runs CheckAttributeRestriction(3, false), and then stores the requested flag.
            // Trace: valid and true, flag set to false, gives value false and flag false; setting
            // the flag back to true gives value false and flag true. Setting the flag to its
            // current value does nothing.
            set {
                if (value != m_IsValidStopAdmin) {
                    StopAdmin = false;
                    m_IsValidStopAdmin = value;
                }
            }
        }

        [AttributeInfoPrimitive(@"ShowPatientWeight", @"", @"IsValidShowPatientWeight", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool ShowPatientWeight {
            get {
                // Same rule as StopAdmin: reading before any assignment throws.
                if (!m_IsValidShowPatientWeight) {
                    throw new LtInvalidStateException("The Property ShowPatientWeight is not valid. Set ShowPatientWeightValid = true");
                }
                return m_ShowPatientWeight;
            }
            set {
                CheckAttributeRestriction(4, value);
                m_IsValidShowPatientWeight = true;
                m_ShowPatientWeight = value;
            }
        }

        public bool IsValidShowPatientWeight {
            get { return m_IsValidShowPatientWeight; }
            // Works like IsValidStopAdmin: a change of flag resets the stored value to false
            // before storing the flag.
            set {
                if (value != m_IsValidShowPatientWeight) {
                    ShowPatientWeight = false;
                    m_IsValidShowPatientWeight = value;
                }
            }
        }

        [AttributeInfoPrimitive(@"VSIITmpDisplayName", @"", @"IsValidVSIITmpDisplayName", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string VSIITmpDisplayName {
            get {
                if (!m_IsValidVSIITmpDisplayName) {
                    throw new LtInvalidStateException("The Property VSIITmpDisplayName is not valid. Set VSIITmpDisplayNameValid = true");
                }
                return m_VSIITmpDisplayName;
            }
            // Goes through WhitespaceUtils.Preserve, like the other string attributes, and then
            // marks itself present.
            set {
                CheckAttributeRestriction(5, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidVSIITmpDisplayName = true;
                m_VSIITmpDisplayName = value;
            }
        }

        public bool IsValidVSIITmpDisplayName {
            get { return m_IsValidVSIITmpDisplayName; }
            // A change of flag resets the text to the empty string through the property setter,
            // then stores the flag. Turning the flag off and on again therefore yields an empty
            // but valid name.
            set {
                if (value != m_IsValidVSIITmpDisplayName) {
                    VSIITmpDisplayName = @"";
                    m_IsValidVSIITmpDisplayName = value;
                }
            }
        }

        /// <summary>
        /// Getter only; AllowAdjusting values are added to and removed from this collection.
        /// </summary>
        [ElementInfoSeqEnumCol(@"AllowAdjusting", @"")]
        public XmlEnumTypeCollection<Enumerations.DoseAdjustEnum> AllowAdjustingCol {
            get { return m_AllowAdjustingCol; }
        }

        [ElementInfoSeqClsOpt(@"Concentration", @"", XmlElementType.Element, typeof(DrugConcentrationType))]
        public DrugConcentrationType Concentration {
            get { return m_Concentration; }
            // Null is accepted and removes the optional element. A non-null value is first passed
            // to SetElementName with Concentration, because the object may have been built under
            // another element name. It is then stored as given, not copied.
            set {
                if (value != null) {
                    SetElementName(value, "Concentration");
                }
                m_Concentration = value;
            }
        }

        [ElementInfoSeqClsMnd(@"DoseOrRate", @"", XmlElementType.Element, typeof(DrugDoseOrRateType), false)]
        public DrugDoseOrRateType DoseOrRate {
            get { return m_DoseOrRate; }
            // Null goes to Throw_IfPropertyIsNull before anything is stored. A non-null value gets
            // the DoseOrRate element name and is stored as given, not copied.
            set {
                Throw_IfPropertyIsNull(value, "DoseOrRate");
                if (value != null) {
                    SetElementName(value, "DoseOrRate");
                }
                m_DoseOrRate = value;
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
    /// A drug concentration: value per dividend unit and divisor unit.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"DrugConcentrationType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class DrugConcentrationType : XmlCommonBase {

        /// <summary>
        /// Numeric concentration. Init sets it to 0, and both unit strings start empty.
        /// </summary>
        protected double m_ConcentrationValue;
        protected string m_DividendUnit;
        protected string m_DivisorUnit;

        public DrugConcentrationType() {
            _elementName = "DrugConcentrationType";
            Init();
        }

        public DrugConcentrationType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_ConcentrationValue = 0;
            m_DividendUnit = @"";
            m_DivisorUnit = @"";
        }

        /// <summary>
        /// All fields are numbers or strings, so a field-by-field copy is already independent of
        /// the source.
        /// </summary>
        public override object Clone() {
            DrugConcentrationType clone = new DrugConcentrationType(_elementName);
            clone.m_ConcentrationValue = m_ConcentrationValue;
            clone.m_DividendUnit = m_DividendUnit;
            clone.m_DivisorUnit = m_DivisorUnit;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"ConcentrationValue", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public double ConcentrationValue {
            get {
                return m_ConcentrationValue;
            }
            set {
                // No range check here beyond CheckAttributeRestriction; zero and negative values
                // are stored unless that call throws.
                CheckAttributeRestriction(0, value);
                m_ConcentrationValue = value;
            }
        }

        [AttributeInfoPrimitive(@"DividendUnit", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string DividendUnit {
            get {
                return m_DividendUnit;
            }
            set {
                CheckAttributeRestriction(1, value);
                value = WhitespaceUtils.Preserve(value);
                m_DividendUnit = value;
            }
        }

        [AttributeInfoPrimitive(@"DivisorUnit", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string DivisorUnit {
            get {
                return m_DivisorUnit;
            }
            set {
                CheckAttributeRestriction(2, value);
                value = WhitespaceUtils.Preserve(value);
                m_DivisorUnit = value;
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
    /// The dose of a drug, or its rate for an infusion.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"DrugDoseOrRateType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class DrugDoseOrRateType : XmlCommonBase {

        /// <summary>
        /// DefaultValue, MinValue and MaxValue all start at 0, and each setter looks only at its
        /// own value. Nothing in this class compares DefaultValue with MinValue or MaxValue.
        /// </summary>
        protected double m_DefaultValue;
        protected int m_DisplayDecimals;
        protected double m_MinValue;
        protected double m_MaxValue;
        /// <summary>
        /// Stored only as a flag; no code in this class reads it for arithmetic.
        /// </summary>
        protected bool m_IsRelativePatientWeight;
        protected string m_InfusionRateUnit;
        /// <summary>
        /// Starts at 0 like the other numbers; this class stores the factor but never multiplies by
        /// it.
        /// </summary>
        protected double m_ConversionFactorToISO;

        public DrugDoseOrRateType() {
            _elementName = "DrugDoseOrRateType";
            Init();
        }

        public DrugDoseOrRateType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Every numeric field starts at 0, the flag at false and the unit at the empty string.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_DefaultValue = 0;
            m_DisplayDecimals = 0;
            m_MinValue = 0;
            m_MaxValue = 0;
            m_IsRelativePatientWeight = false;
            m_InfusionRateUnit = @"";
            m_ConversionFactorToISO = 0;
        }

        /// <summary>
        /// Plain field copy; every field is a number, a bool or a string.
        /// </summary>
        public override object Clone() {
            DrugDoseOrRateType clone = new DrugDoseOrRateType(_elementName);
            clone.m_DefaultValue = m_DefaultValue;
            clone.m_DisplayDecimals = m_DisplayDecimals;
            clone.m_MinValue = m_MinValue;
            clone.m_MaxValue = m_MaxValue;
            clone.m_IsRelativePatientWeight = m_IsRelativePatientWeight;
            clone.m_InfusionRateUnit = m_InfusionRateUnit;
            clone.m_ConversionFactorToISO = m_ConversionFactorToISO;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"DefaultValue", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public double DefaultValue {
            get {
                return m_DefaultValue;
            }
            set {
                CheckAttributeRestriction(0, value);
                m_DefaultValue = value;
            }
        }

        [AttributeInfoPrimitive(@"DisplayDecimals", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int DisplayDecimals {
            get {
                return m_DisplayDecimals;
            }
            set {
                // DisplayDecimals is the only int attribute; the other numeric attributes are
                // doubles.
                CheckAttributeRestriction(1, value);
                m_DisplayDecimals = value;
            }
        }

        [AttributeInfoPrimitive(@"MinValue", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public double MinValue {
            get {
                return m_MinValue;
            }
            set {
                CheckAttributeRestriction(2, value);
                m_MinValue = value;
            }
        }

        [AttributeInfoPrimitive(@"MaxValue", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public double MaxValue {
            get {
                return m_MaxValue;
            }
            set {
                CheckAttributeRestriction(3, value);
                m_MaxValue = value;
            }
        }

        [AttributeInfoPrimitive(@"IsRelativePatientWeight", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool IsRelativePatientWeight {
            get {
                return m_IsRelativePatientWeight;
            }
            set {
                CheckAttributeRestriction(4, value);
                m_IsRelativePatientWeight = value;
            }
        }

        [AttributeInfoPrimitive(@"InfusionRateUnit", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string InfusionRateUnit {
            get {
                return m_InfusionRateUnit;
            }
            set {
                CheckAttributeRestriction(5, value);
                value = WhitespaceUtils.Preserve(value);
                m_InfusionRateUnit = value;
            }
        }

        [AttributeInfoPrimitive(@"ConversionFactorToISO", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public double ConversionFactorToISO {
            get {
                return m_ConversionFactorToISO;
            }
            set {
                CheckAttributeRestriction(6, value);
                m_ConversionFactorToISO = value;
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
