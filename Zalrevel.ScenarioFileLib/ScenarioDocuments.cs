/*
 * Defines five XML-bound data classes for a scenario. ScenarioFile holds the scenario's settings
 * and an optional EventViews child, and ScenarioInfo holds its type, language, two name lists and
 * a short description. ScenarioPatient holds the patient's attributes and learner brief,
 * NameListType holds a repeatable list of Name strings, and TranslatableStringType holds a text
 * value with a Lang attribute. Each class stores its element name in a constructor and then calls
 * Init to put every field back to its default. Clone builds a new instance under the same element
 * name and copies the fields, cloning child objects rather than sharing them. Optional attributes
 * pair a value field with an m_IsValid flag: setting the value sets the flag, and reading the
 * value while the flag is false throws LtInvalidStateException.
 */
using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;
using Zalrevel.ScenarioFileLib.Xml;

namespace Zalrevel.ScenarioFileLib {

    /// <summary>
    /// A scenario: its settings and its event views (Scenario.xml).
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ScenarioFile", @"", true, false, ConversionType.type_none, null, false)]
    public partial class ScenarioFile : XmlCommonBase {

        /// <summary>
        /// Version has no validity flag, so its getter never throws and returns 0 until a value is
        /// set.
        /// </summary>
        protected int m_Version;
        /// <summary>
        /// Each optional attribute below is a value field plus an m_IsValid flag. The flag, not the
        /// value, records whether the attribute is present, because false, 0 and the empty string
        /// are also legal values.
        /// </summary>
        protected bool m_UsingStrictLegacyConversion;
        protected bool m_IsValidUsingStrictLegacyConversion;
        protected bool m_AutoAirwayHandling;
        protected bool m_IsValidAutoAirwayHandling;
        protected bool m_UseNewPulseLogic;
        protected bool m_IsValidUseNewPulseLogic;
        protected string m_MonitorLayout;
        protected bool m_IsValidMonitorLayout;
        protected uint m_StartExecutionElementStorageId;
        protected bool m_IsValidStartExecutionElementStorageId;
        /// <summary>
        /// Optional child element; null means absent, and Clone gives the copy its own instance.
        /// </summary>
        protected EventViewsType m_EventViews;

        /// <summary>
        /// Uses the class name as the element name and then resets every field through Init, so a
        /// new object starts with no optional attribute present.
        /// </summary>
        public ScenarioFile() {
            _elementName = "ScenarioFile";
            Init();
        }

        /// <summary>
        /// Lets a parent place this object under another element name. Clone uses this constructor,
        /// so a copy keeps the source's name.
        /// </summary>
        public ScenarioFile(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Resets every value to its default and clears every validity flag. Afterwards each
        /// optional getter throws until its value is set, Version reads 0 and EventViews is null.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Version = 0;
            m_UsingStrictLegacyConversion = false;
            m_IsValidUsingStrictLegacyConversion = false;
            m_AutoAirwayHandling = false;
            m_IsValidAutoAirwayHandling = false;
            m_UseNewPulseLogic = false;
            m_IsValidUseNewPulseLogic = false;
            m_MonitorLayout = @"";
            m_IsValidMonitorLayout = false;
            m_StartExecutionElementStorageId = 0;
            m_IsValidStartExecutionElementStorageId = false;
            m_EventViews = null;
        }

        /// <summary>
        /// Copies the fields directly and bypasses the setters, so CheckAttributeRestriction is not
        /// run again. Validity flags carry over as they are, including a stored value whose flag is
        /// false.
        /// </summary>
        public override object Clone() {
            ScenarioFile clone = new ScenarioFile(_elementName);
            clone.m_Version = m_Version;
            clone.m_UsingStrictLegacyConversion = m_UsingStrictLegacyConversion;
            clone.m_IsValidUsingStrictLegacyConversion = m_IsValidUsingStrictLegacyConversion;
            clone.m_AutoAirwayHandling = m_AutoAirwayHandling;
            clone.m_IsValidAutoAirwayHandling = m_IsValidAutoAirwayHandling;
            clone.m_UseNewPulseLogic = m_UseNewPulseLogic;
            clone.m_IsValidUseNewPulseLogic = m_IsValidUseNewPulseLogic;
            clone.m_MonitorLayout = m_MonitorLayout;
            clone.m_IsValidMonitorLayout = m_IsValidMonitorLayout;
            clone.m_StartExecutionElementStorageId = m_StartExecutionElementStorageId;
            clone.m_IsValidStartExecutionElementStorageId = m_IsValidStartExecutionElementStorageId;
            // Starts from null and clones only when the source has a child, so the copy never
            // holds the same EventViews instance as the source.
            clone.m_EventViews = null;
            if (m_EventViews != null) {
                clone.m_EventViews = (EventViewsType)m_EventViews.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// This attribute info names no validity property, unlike the optional attributes below,
        /// which pass an IsValid property name as their third argument.
        /// </summary>
        [AttributeInfoPrimitive(@"Version", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int Version {
            get {
                return m_Version;
            }
            set {
                // The index passed to CheckAttributeRestriction is the attribute's position in
                // this class's declaration order, starting at 0 here and counting up to 5 for
                // StartExecutionElementStorageId. The check runs before the field is changed.
                CheckAttributeRestriction(0, value);
                m_Version = value;
            }
        }

        [AttributeInfoPrimitive(@"UsingStrictLegacyConversion", @"", @"IsValidUsingStrictLegacyConversion", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool UsingStrictLegacyConversion {
            get {
                // Reading an attribute that was never set, or was marked invalid, throws instead
                // of returning the default false.
                if (!m_IsValidUsingStrictLegacyConversion) {
                    throw new LtInvalidStateException("The Property UsingStrictLegacyConversion is not valid. Set UsingStrictLegacyConversionValid = true");
                }
                return m_UsingStrictLegacyConversion;
            }
            set {
                CheckAttributeRestriction(1, value);
                // Setting any value, even false, marks the attribute present.
                m_IsValidUsingStrictLegacyConversion = true;
                m_UsingStrictLegacyConversion = value;
            }
        }

        /// <summary>
        /// A change of the flag goes through the value setter. It first stores false through
        /// UsingStrictLegacyConversion, which forces the flag true, and only then writes the
        /// requested flag. For example, setting false on a present true leaves the value false and
        /// the flag false, while setting true on an absent attribute yields a present false.
        /// Setting the flag to its current value does nothing, so the stored value survives.
        /// </summary>
        public bool IsValidUsingStrictLegacyConversion {
            get { return m_IsValidUsingStrictLegacyConversion; }
            set {
                if (value != m_IsValidUsingStrictLegacyConversion) {
                    // Must stay before the flag assignment: the setter sets the flag to true and
                    // would otherwise undo a request for false.
                    UsingStrictLegacyConversion = false;
                    m_IsValidUsingStrictLegacyConversion = value;
                }
            }
        }

        [AttributeInfoPrimitive(@"AutoAirwayHandling", @"", @"IsValidAutoAirwayHandling", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool AutoAirwayHandling {
            get {
                if (!m_IsValidAutoAirwayHandling) {
                    throw new LtInvalidStateException("The Property AutoAirwayHandling is not valid. Set AutoAirwayHandlingValid = true");
                }
                return m_AutoAirwayHandling;
            }
            set {
                CheckAttributeRestriction(2, value);
                m_IsValidAutoAirwayHandling = true;
                m_AutoAirwayHandling = value;
            }
        }

        /// <summary>
        /// Same toggle as IsValidUsingStrictLegacyConversion: a change stores false through the
        /// setter and then writes the requested flag.
        /// </summary>
        public bool IsValidAutoAirwayHandling {
            get { return m_IsValidAutoAirwayHandling; }
            set {
                if (value != m_IsValidAutoAirwayHandling) {
                    AutoAirwayHandling = false;
                    m_IsValidAutoAirwayHandling = value;
                }
            }
        }

        [AttributeInfoPrimitive(@"UseNewPulseLogic", @"", @"IsValidUseNewPulseLogic", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool UseNewPulseLogic {
            get {
                if (!m_IsValidUseNewPulseLogic) {
                    throw new LtInvalidStateException("The Property UseNewPulseLogic is not valid. Set UseNewPulseLogicValid = true");
                }
                return m_UseNewPulseLogic;
            }
            set {
                CheckAttributeRestriction(3, value);
                m_IsValidUseNewPulseLogic = true;
                m_UseNewPulseLogic = value;
            }
        }

        /// <summary>
        /// Same toggle again. Assigning the current flag value leaves UseNewPulseLogic untouched.
        /// </summary>
        public bool IsValidUseNewPulseLogic {
            get { return m_IsValidUseNewPulseLogic; }
            set {
                if (value != m_IsValidUseNewPulseLogic) {
                    UseNewPulseLogic = false;
                    m_IsValidUseNewPulseLogic = value;
                }
            }
        }

        [AttributeInfoPrimitive(@"MonitorLayout", @"", @"IsValidMonitorLayout", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string MonitorLayout {
            get {
                if (!m_IsValidMonitorLayout) {
                    throw new LtInvalidStateException("The Property MonitorLayout is not valid. Set MonitorLayoutValid = true");
                }
                return m_MonitorLayout;
            }
            set {
                CheckAttributeRestriction(4, value);
                // Strings pass through WhitespaceUtils.Preserve, matching the Preserve rule in the
                // attribute info. The restriction check sees the value before this step.
                value = WhitespaceUtils.Preserve(value);
                m_IsValidMonitorLayout = true;
                m_MonitorLayout = value;
            }
        }

        public bool IsValidMonitorLayout {
            get { return m_IsValidMonitorLayout; }
            set {
                if (value != m_IsValidMonitorLayout) {
                    // The reset sends the empty string through the restriction check and Preserve
                    // before the flag is written. Marking the layout valid on an absent attribute
                    // therefore yields a present empty string.
                    MonitorLayout = @"";
                    m_IsValidMonitorLayout = value;
                }
            }
        }

        /// <summary>
        /// Unsigned, so a negative id cannot be stored. A reset through
        /// IsValidStartExecutionElementStorageId stores 0.
        /// </summary>
        [AttributeInfoPrimitive(@"StartExecutionElementStorageId", @"", @"IsValidStartExecutionElementStorageId", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public uint StartExecutionElementStorageId {
            get {
                if (!m_IsValidStartExecutionElementStorageId) {
                    throw new LtInvalidStateException("The Property StartExecutionElementStorageId is not valid. Set StartExecutionElementStorageIdValid = true");
                }
                return m_StartExecutionElementStorageId;
            }
            set {
                CheckAttributeRestriction(5, value);
                m_IsValidStartExecutionElementStorageId = true;
                m_StartExecutionElementStorageId = value;
            }
        }

        public bool IsValidStartExecutionElementStorageId {
            get { return m_IsValidStartExecutionElementStorageId; }
            set {
                if (value != m_IsValidStartExecutionElementStorageId) {
                    // Resets to 0 through the setter, which runs restriction index 5 on that 0
                    // before the requested flag is written.
                    StartExecutionElementStorageId = 0;
                    m_IsValidStartExecutionElementStorageId = value;
                }
            }
        }

        /// <summary>
        /// Optional child with no validity flag; presence is simply null versus non-null.
        /// </summary>
        [ElementInfoSeqClsOpt(@"EventViews", @"", XmlElementType.Element, typeof(EventViewsType))]
        public EventViewsType EventViews {
            get { return m_EventViews; }
            set {
                if (value != null) {
                    // A non-null child is renamed to EventViews when it is assigned, so an object
                    // built under another element name takes this slot's name. The object itself
                    // is stored, not a copy, and assigning null clears the child without a rename.
                    SetElementName(value, "EventViews");
                }
                m_EventViews = value;
            }
        }

        /// <summary>
        /// Namespace and TargetNamespace both return the same empty value as the namespace argument
        /// in the class attribute.
        /// </summary>
        public override string Namespace {
            get { return @""; }
        }

        /// <summary>
        /// Returns the object itself as its XmlObjectBase.
        /// </summary>
        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// What a scenario is for: its type, language and manikins (ScenarioInfo.xml).
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ScenarioInfo", @"", true, false, ConversionType.type_none, null, false)]
    public partial class ScenarioInfo : XmlCommonBase {

        /// <summary>
        /// ScenarioType, DefaultLanguage and TargetedManikin have no validity flags. Their getters
        /// never throw and read back the empty string set in Init until assigned.
        /// </summary>
        protected string m_ScenarioType;
        protected string m_DefaultLanguage;
        protected string m_TargetedManikin;
        /// <summary>
        /// HasPatientDescription is the only attribute here with a presence flag.
        /// </summary>
        protected bool m_HasPatientDescription;
        protected bool m_IsValidHasPatientDescription;
        /// <summary>
        /// Both name lists and the description are optional child elements, null when absent.
        /// </summary>
        protected NameListType m_SupportedDevices;
        protected NameListType m_AllowedManikins;
        protected TranslatableStringType m_ShortDescription;

        public ScenarioInfo() {
            _elementName = "ScenarioInfo";
            Init();
        }

        public ScenarioInfo(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Empties the three strings, clears HasPatientDescription's flag and drops all three
        /// children.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_ScenarioType = @"";
            m_DefaultLanguage = @"";
            m_TargetedManikin = @"";
            m_HasPatientDescription = false;
            m_IsValidHasPatientDescription = false;
            m_SupportedDevices = null;
            m_AllowedManikins = null;
            m_ShortDescription = null;
        }

        /// <summary>
        /// Each of the three children is cloned only when present, so the copy holds its own
        /// NameListType and TranslatableStringType instances. Strings are shared, which does no
        /// harm because .NET strings are immutable.
        /// </summary>
        public override object Clone() {
            ScenarioInfo clone = new ScenarioInfo(_elementName);
            clone.m_ScenarioType = m_ScenarioType;
            clone.m_DefaultLanguage = m_DefaultLanguage;
            clone.m_TargetedManikin = m_TargetedManikin;
            clone.m_HasPatientDescription = m_HasPatientDescription;
            clone.m_IsValidHasPatientDescription = m_IsValidHasPatientDescription;
            clone.m_SupportedDevices = null;
            if (m_SupportedDevices != null) {
                clone.m_SupportedDevices = (NameListType)m_SupportedDevices.Clone();
            }
            clone.m_AllowedManikins = null;
            if (m_AllowedManikins != null) {
                clone.m_AllowedManikins = (NameListType)m_AllowedManikins.Clone();
            }
            clone.m_ShortDescription = null;
            if (m_ShortDescription != null) {
                clone.m_ShortDescription = (TranslatableStringType)m_ShortDescription.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// No IsValid argument in this attribute info, so the getter below has no presence check.
        /// </summary>
        [AttributeInfoPrimitive(@"ScenarioType", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string ScenarioType {
            get {
                return m_ScenarioType;
            }
            set {
                // Indexes 0, 1 and 2 for the three strings and 3 for HasPatientDescription follow
                // the attributes' declaration order.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_ScenarioType = value;
            }
        }

        [AttributeInfoPrimitive(@"DefaultLanguage", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string DefaultLanguage {
            get {
                return m_DefaultLanguage;
            }
            set {
                CheckAttributeRestriction(1, value);
                value = WhitespaceUtils.Preserve(value);
                m_DefaultLanguage = value;
            }
        }

        [AttributeInfoPrimitive(@"TargetedManikin", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string TargetedManikin {
            get {
                return m_TargetedManikin;
            }
            set {
                CheckAttributeRestriction(2, value);
                value = WhitespaceUtils.Preserve(value);
                m_TargetedManikin = value;
            }
        }

        [AttributeInfoPrimitive(@"HasPatientDescription", @"", @"IsValidHasPatientDescription", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool HasPatientDescription {
            get {
                if (!m_IsValidHasPatientDescription) {
                    throw new LtInvalidStateException("The Property HasPatientDescription is not valid. Set HasPatientDescriptionValid = true");
                }
                return m_HasPatientDescription;
            }
            set {
                CheckAttributeRestriction(3, value);
                m_IsValidHasPatientDescription = true;
                m_HasPatientDescription = value;
            }
        }

        /// <summary>
        /// A change stores false through HasPatientDescription, which runs restriction index 3, and
        /// then writes the requested flag. An unchanged flag keeps the stored value.
        /// </summary>
        public bool IsValidHasPatientDescription {
            get { return m_IsValidHasPatientDescription; }
            set {
                if (value != m_IsValidHasPatientDescription) {
                    HasPatientDescription = false;
                    m_IsValidHasPatientDescription = value;
                }
            }
        }

        /// <summary>
        /// SupportedDevices and AllowedManikins use the same NameListType class. The element name
        /// given by the setter is what sets the two lists apart.
        /// </summary>
        [ElementInfoSeqClsOpt(@"SupportedDevices", @"", XmlElementType.Element, typeof(NameListType))]
        public NameListType SupportedDevices {
            get { return m_SupportedDevices; }
            set {
                if (value != null) {
                    // Renames only a non-null list. Assigning the same object to both slots would
                    // leave it with whichever name was set last.
                    SetElementName(value, "SupportedDevices");
                }
                m_SupportedDevices = value;
            }
        }

        [ElementInfoSeqClsOpt(@"AllowedManikins", @"", XmlElementType.Element, typeof(NameListType))]
        public NameListType AllowedManikins {
            get { return m_AllowedManikins; }
            set {
                if (value != null) {
                    SetElementName(value, "AllowedManikins");
                }
                m_AllowedManikins = value;
            }
        }

        /// <summary>
        /// ShortDescription is stored as given, after being renamed, so later edits through the
        /// caller's reference show up here.
        /// </summary>
        [ElementInfoSeqClsOpt(@"ShortDescription", @"", XmlElementType.Element, typeof(TranslatableStringType))]
        public TranslatableStringType ShortDescription {
            get { return m_ShortDescription; }
            set {
                if (value != null) {
                    SetElementName(value, "ShortDescription");
                }
                m_ShortDescription = value;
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
    /// The patient of a scenario and the brief the learners get (ScenarioPatient.xml).
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ScenarioPatient", @"", true, false, ConversionType.type_none, null, false)]
    public partial class ScenarioPatient : XmlCommonBase {

        /// <summary>
        /// Every attribute in this class with an m_IsValid partner throws on read until set.
        /// AgeUnit, WeightUnit, HeightUnit and PictureFile have no flag and always read back.
        /// </summary>
        protected string m_Name;
        protected bool m_IsValidName;
        protected int m_Age;
        protected bool m_IsValidAge;
        /// <summary>
        /// The unit enums have no validity flag and default in Init to Years, Kilograms and
        /// Centimeters, so they read back even when Age, Weight or Height is absent.
        /// </summary>
        protected Enumerations.AgeUnitEnum m_AgeUnit;
        protected double m_Weight;
        protected bool m_IsValidWeight;
        protected Enumerations.WeightUnitEnum m_WeightUnit;
        protected double m_Height;
        protected bool m_IsValidHeight;
        protected Enumerations.HeightUnitEnum m_HeightUnit;
        /// <summary>
        /// Sex has a validity flag. Its stored default, Female, carries no meaning until the flag
        /// is set.
        /// </summary>
        protected Enumerations.SexEnum m_Sex;
        protected bool m_IsValidSex;
        protected string m_PictureFile;
        protected bool m_ShowAtStart;
        protected bool m_IsValidShowAtStart;
        protected bool m_AvailableAtSimulation;
        protected bool m_IsValidAvailableAtSimulation;
        /// <summary>
        /// Optional brief element, null when absent.
        /// </summary>
        protected TranslatableStringType m_LearnerBrief;

        public ScenarioPatient() {
            _elementName = "ScenarioPatient";
            Init();
        }

        public ScenarioPatient(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Sets numbers to 0, strings to empty and units to their first defaults, clears every flag
        /// and drops the brief.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Name = @"";
            m_IsValidName = false;
            m_Age = 0;
            m_IsValidAge = false;
            m_AgeUnit = Enumerations.AgeUnitEnum.Years;
            m_Weight = 0;
            m_IsValidWeight = false;
            m_WeightUnit = Enumerations.WeightUnitEnum.Kilograms;
            m_Height = 0;
            m_IsValidHeight = false;
            m_HeightUnit = Enumerations.HeightUnitEnum.Centimeters;
            m_Sex = Enumerations.SexEnum.Female;
            m_IsValidSex = false;
            m_PictureFile = @"";
            m_ShowAtStart = false;
            m_IsValidShowAtStart = false;
            m_AvailableAtSimulation = false;
            m_IsValidAvailableAtSimulation = false;
            m_LearnerBrief = null;
        }

        /// <summary>
        /// Copies units and flags as they are and clones LearnerBrief only when present, so the
        /// copy never shares the brief object.
        /// </summary>
        public override object Clone() {
            ScenarioPatient clone = new ScenarioPatient(_elementName);
            clone.m_Name = m_Name;
            clone.m_IsValidName = m_IsValidName;
            clone.m_Age = m_Age;
            clone.m_IsValidAge = m_IsValidAge;
            clone.m_AgeUnit = m_AgeUnit;
            clone.m_Weight = m_Weight;
            clone.m_IsValidWeight = m_IsValidWeight;
            clone.m_WeightUnit = m_WeightUnit;
            clone.m_Height = m_Height;
            clone.m_IsValidHeight = m_IsValidHeight;
            clone.m_HeightUnit = m_HeightUnit;
            clone.m_Sex = m_Sex;
            clone.m_IsValidSex = m_IsValidSex;
            clone.m_PictureFile = m_PictureFile;
            clone.m_ShowAtStart = m_ShowAtStart;
            clone.m_IsValidShowAtStart = m_IsValidShowAtStart;
            clone.m_AvailableAtSimulation = m_AvailableAtSimulation;
            clone.m_IsValidAvailableAtSimulation = m_IsValidAvailableAtSimulation;
            clone.m_LearnerBrief = null;
            if (m_LearnerBrief != null) {
                clone.m_LearnerBrief = (TranslatableStringType)m_LearnerBrief.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"Name", @"", @"IsValidName", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Name {
            get {
                if (!m_IsValidName) {
                    throw new LtInvalidStateException("The Property Name is not valid. Set NameValid = true");
                }
                return m_Name;
            }
            set {
                // Index 0; the other indexes in this class skip the enum attributes, which make no
                // restriction call.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidName = true;
                m_Name = value;
            }
        }

        public bool IsValidName {
            get { return m_IsValidName; }
            set {
                if (value != m_IsValidName) {
                    Name = @"";
                    m_IsValidName = value;
                }
            }
        }

        /// <summary>
        /// Age is an int with no range limit in the setter beyond whatever
        /// CheckAttributeRestriction applies.
        /// </summary>
        [AttributeInfoPrimitive(@"Age", @"", @"IsValidAge", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int Age {
            get {
                if (!m_IsValidAge) {
                    throw new LtInvalidStateException("The Property Age is not valid. Set AgeValid = true");
                }
                return m_Age;
            }
            set {
                CheckAttributeRestriction(1, value);
                m_IsValidAge = true;
                m_Age = value;
            }
        }

        public bool IsValidAge {
            get { return m_IsValidAge; }
            set {
                if (value != m_IsValidAge) {
                    Age = 0;
                    m_IsValidAge = value;
                }
            }
        }

        /// <summary>
        /// Enum attributes are converted through the named methods on Enumerations. This setter
        /// runs no restriction check and keeps no validity flag.
        /// </summary>
        [AttributeInfoEnum(@"AgeUnit", @"", typeof(Enumerations), @"AgeUnitEnumFromString", @"AgeUnitEnumToString", null)]
        public Enumerations.AgeUnitEnum AgeUnit {
            get {
                return m_AgeUnit;
            }
            set {
                m_AgeUnit = value;
            }
        }

        [AttributeInfoPrimitive(@"Weight", @"", @"IsValidWeight", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public double Weight {
            get {
                if (!m_IsValidWeight) {
                    throw new LtInvalidStateException("The Property Weight is not valid. Set WeightValid = true");
                }
                return m_Weight;
            }
            set {
                // Index 3, because AgeUnit takes position 2 without calling the check. Likewise
                // Height uses 5 after WeightUnit at 4, and PictureFile uses 8 after HeightUnit at
                // 6 and Sex at 7.
                CheckAttributeRestriction(3, value);
                m_IsValidWeight = true;
                m_Weight = value;
            }
        }

        public bool IsValidWeight {
            get { return m_IsValidWeight; }
            set {
                if (value != m_IsValidWeight) {
                    // The reset stores 0 through the setter, so Weight's restriction check runs on
                    // 0 before the flag is written.
                    Weight = 0;
                    m_IsValidWeight = value;
                }
            }
        }

        [AttributeInfoEnum(@"WeightUnit", @"", typeof(Enumerations), @"WeightUnitEnumFromString", @"WeightUnitEnumToString", null)]
        public Enumerations.WeightUnitEnum WeightUnit {
            get {
                return m_WeightUnit;
            }
            set {
                m_WeightUnit = value;
            }
        }

        [AttributeInfoPrimitive(@"Height", @"", @"IsValidHeight", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public double Height {
            get {
                if (!m_IsValidHeight) {
                    throw new LtInvalidStateException("The Property Height is not valid. Set HeightValid = true");
                }
                return m_Height;
            }
            set {
                CheckAttributeRestriction(5, value);
                m_IsValidHeight = true;
                m_Height = value;
            }
        }

        public bool IsValidHeight {
            get { return m_IsValidHeight; }
            set {
                if (value != m_IsValidHeight) {
                    // Height resets to 0 through its setter, which leaves HeightUnit unchanged.
                    Height = 0;
                    m_IsValidHeight = value;
                }
            }
        }

        [AttributeInfoEnum(@"HeightUnit", @"", typeof(Enumerations), @"HeightUnitEnumFromString", @"HeightUnitEnumToString", null)]
        public Enumerations.HeightUnitEnum HeightUnit {
            get {
                return m_HeightUnit;
            }
            set {
                m_HeightUnit = value;
            }
        }

        /// <summary>
        /// Unlike the primitive attributes, this setter calls no restriction check; assigning any
        /// value marks Sex present.
        /// </summary>
        [AttributeInfoEnum(@"Sex", @"", @"IsValidSex", typeof(Enumerations), @"SexEnumFromString", @"SexEnumToString", null)]
        public Enumerations.SexEnum Sex {
            get {
                if (!m_IsValidSex) {
                    throw new LtInvalidStateException("The Property Sex is not valid. Set SexValid = true");
                }
                return m_Sex;
            }
            set {
                m_IsValidSex = true;
                m_Sex = value;
            }
        }

        public bool IsValidSex {
            get { return m_IsValidSex; }
            set {
                if (value != m_IsValidSex) {
                    // Stores Female through the setter before writing the flag. After IsValidSex =
                    // false the field holds Female, but the getter throws.
                    Sex = Enumerations.SexEnum.Female;
                    m_IsValidSex = value;
                }
            }
        }

        /// <summary>
        /// No validity flag, so an unset picture reads back as the empty string from Init.
        /// </summary>
        [AttributeInfoPrimitive(@"PictureFile", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string PictureFile {
            get {
                return m_PictureFile;
            }
            set {
                // Index 8, after the four enum attributes that make no restriction call.
                CheckAttributeRestriction(8, value);
                value = WhitespaceUtils.Preserve(value);
                m_PictureFile = value;
            }
        }

        [AttributeInfoPrimitive(@"ShowAtStart", @"", @"IsValidShowAtStart", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool ShowAtStart {
            get {
                if (!m_IsValidShowAtStart) {
                    throw new LtInvalidStateException("The Property ShowAtStart is not valid. Set ShowAtStartValid = true");
                }
                return m_ShowAtStart;
            }
            set {
                CheckAttributeRestriction(9, value);
                m_IsValidShowAtStart = true;
                m_ShowAtStart = value;
            }
        }

        /// <summary>
        /// A change stores false through ShowAtStart with index 9 and then writes the requested
        /// flag.
        /// </summary>
        public bool IsValidShowAtStart {
            get { return m_IsValidShowAtStart; }
            set {
                if (value != m_IsValidShowAtStart) {
                    ShowAtStart = false;
                    m_IsValidShowAtStart = value;
                }
            }
        }

        [AttributeInfoPrimitive(@"AvailableAtSimulation", @"", @"IsValidAvailableAtSimulation", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool AvailableAtSimulation {
            get {
                if (!m_IsValidAvailableAtSimulation) {
                    throw new LtInvalidStateException("The Property AvailableAtSimulation is not valid. Set AvailableAtSimulationValid = true");
                }
                return m_AvailableAtSimulation;
            }
            set {
                CheckAttributeRestriction(10, value);
                m_IsValidAvailableAtSimulation = true;
                m_AvailableAtSimulation = value;
            }
        }

        /// <summary>
        /// Same pattern with index 10. Setting the flag to true on an absent value makes
        /// AvailableAtSimulation read false.
        /// </summary>
        public bool IsValidAvailableAtSimulation {
            get { return m_IsValidAvailableAtSimulation; }
            set {
                if (value != m_IsValidAvailableAtSimulation) {
                    AvailableAtSimulation = false;
                    m_IsValidAvailableAtSimulation = value;
                }
            }
        }

        /// <summary>
        /// The brief is renamed to LearnerBrief and stored by reference, and null clears it.
        /// </summary>
        [ElementInfoSeqClsOpt(@"LearnerBrief", @"", XmlElementType.Element, typeof(TranslatableStringType))]
        public TranslatableStringType LearnerBrief {
            get { return m_LearnerBrief; }
            set {
                if (value != null) {
                    SetElementName(value, "LearnerBrief");
                }
                m_LearnerBrief = value;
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
    /// A list of names, such as the manikins a scenario allows.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"NameListType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class NameListType : XmlCommonBase {

        /// <summary>
        /// Holds the repeated Name child elements as strings. The collection is created once per
        /// instance in Init and exposed through a getter only.
        /// </summary>
        protected XmlSimpleTypeCollection<string> m_NameCol;

        public NameListType() {
            _elementName = "NameListType";
            Init();
        }

        public NameListType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            // The collection is given its element name, string conversion and the Preserve
            // whitespace rule when it is built.
            m_NameCol = new XmlSimpleTypeCollection<string>("Name", "", ConversionType.type_string, 0, -1, null, WhitespaceUtils.WhitespaceRule.Preserve, new PrimitiveRestrictions(@"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1"));
        }

        /// <summary>
        /// The clone's constructor already built a fresh collection through Init. Clearing it and
        /// then adding each item copies the names in order, so adding to or removing from one list
        /// leaves the other unchanged.
        /// </summary>
        public override object Clone() {
            NameListType clone = new NameListType(_elementName);
            clone.m_NameCol.Clear();
            foreach (var item in m_NameCol) {
                clone.m_NameCol.Add(item);
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Getter only: callers add, remove or clear names on the returned collection instead of
        /// replacing it.
        /// </summary>
        [ElementInfoSeqPrimCol(@"Name", @"")]
        public XmlSimpleTypeCollection<string> NameCol {
            get { return m_NameCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// A text with the language it is written in.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"TranslatableStringType", @"", true, false, ConversionType.type_string, null, false)]
    public partial class TranslatableStringType : XmlCommonBase {

        /// <summary>
        /// Lang is the only attribute. The text itself is kept in _primitiveValue, and the class
        /// attribute uses type_string conversion where the other classes here use type_none.
        /// </summary>
        protected string m_Lang;
        protected bool m_IsValidLang;
        /// <summary>
        /// Text content, with no validity flag; it starts empty.
        /// </summary>
        protected string _primitiveValue;

        public TranslatableStringType() {
            _elementName = "TranslatableStringType";
            Init();
        }

        public TranslatableStringType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Clears the Lang flag and empties both strings.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Lang = @"";
            m_IsValidLang = false;
            _primitiveValue = @"";
        }

        /// <summary>
        /// Both fields are strings, so copying the fields gives a fully separate object.
        /// </summary>
        public override object Clone() {
            TranslatableStringType clone = new TranslatableStringType(_elementName);
            clone.m_Lang = m_Lang;
            clone.m_IsValidLang = m_IsValidLang;
            clone._primitiveValue = _primitiveValue;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"Lang", @"", @"IsValidLang", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Lang {
            get {
                if (!m_IsValidLang) {
                    throw new LtInvalidStateException("The Property Lang is not valid. Set LangValid = true");
                }
                return m_Lang;
            }
            set {
                // Lang is this class's only attribute, so its index is 0.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidLang = true;
                m_Lang = value;
            }
        }

        public bool IsValidLang {
            get { return m_IsValidLang; }
            set {
                if (value != m_IsValidLang) {
                    // A change stores the empty string through the Lang setter and then writes the
                    // requested flag. Marking Lang valid on an absent attribute therefore yields a
                    // present empty language.
                    Lang = @"";
                    m_IsValidLang = value;
                }
            }
        }

        /// <summary>
        /// The text setter applies Preserve but, unlike Lang, runs no restriction check and keeps
        /// no flag, so the getter never throws.
        /// </summary>
        public string PrimitiveValue {
            get { return _primitiveValue; }
            set { _primitiveValue = WhitespaceUtils.Preserve(value); }
        }

        public override string Namespace {
            get { return @""; }
        }

        /// <summary>
        /// Returns the object itself as its XmlObjectBase.
        /// </summary>
        public override XmlObjectBase GetBase() {
            return this;
        }
    }
}
