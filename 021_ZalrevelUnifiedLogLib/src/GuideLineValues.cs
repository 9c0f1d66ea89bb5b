/*
 * Models guideline settings, each an XML element with a string value attribute, an optional unit
 * attribute and text content. All the behaviour sits in the abstract base: validity flags guard
 * the optional attributes, setters run the restriction check and the whitespace rule, and Clone
 * copies every field. Each concrete class adds only its XmlObjectInfo metadata and two
 * constructors. The parameterless constructor uses the class's own tag, and the other lets a
 * parent store it under a different tag.
 */
using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;

namespace Zalrevel.UnifiedLogLib {

    /// <summary>
    /// A guideline setting: a value attribute, an optional unit attribute and simple content, as in
    /// AedTimeShock. Each setting of GuideLineSettings is its own element class derived from this.
    /// </summary>
    public abstract class GuideLineValueType : XmlCommonBase {

        /// <summary>
        /// Pairs with m_Value: while it is false, the Value getter throws and the value attribute
        /// is unset.
        /// </summary>
        protected bool m_IsValidValue;
        protected string m_Value;
        /// <summary>
        /// Starts as TYPEUnit.None and can only be read once m_IsValidUnit is true.
        /// </summary>
        protected Enumerations.TYPEUnit m_Unit;
        protected bool m_IsValidUnit;
        /// <summary>
        /// Text content of the element. Unlike the attributes it has no validity flag, so the empty
        /// string is its unset state.
        /// </summary>
        protected string _primitiveValue;

        /// <summary>
        /// Stores the tag to write, then resets every other field through Init.
        /// </summary>
        protected GuideLineValueType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Also reached from the constructor, so after construction Value and Unit both report
        /// invalid and both getters throw until they are set.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Value = @"";
            m_IsValidValue = false;
            m_Unit = Enumerations.TYPEUnit.None;
            m_IsValidUnit = false;
            _primitiveValue = @"";
        }

        /// <summary>
        /// Every member is a value or a string, so a member-wise copy is a deep copy.
        /// </summary>
        public override object Clone() {
            // The copy keeps the element name and both validity flags, so a clone of an unset
            // setting is still unset. MemberwiseClone keeps the runtime type, so cloning a
            // VentilationVolumeMax gives a VentilationVolumeMax.
            return MemberwiseClone();
        }

        /// <summary>
        /// Empty, so these elements carry no namespace.
        /// </summary>
        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Binds the lowercase XML attribute value to this property and names IsValidValue as its
        /// flag by string, so a rename must keep the two equal. Preserve keeps the text exactly as
        /// given.
        /// </summary>
        [AttributeInfoPrimitive(@"value", @"", @"IsValidValue", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Value {
            get {
                if (!m_IsValidValue) {
                    throw new LtInvalidStateException("The Property value is not valid. Set valueValid = true");
                }
                return m_Value;
            }
            set {
                // The restriction check runs on the raw string, before the flag is set. If it
                // throws, both the flag and the old value stay as they were.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidValue = true;
                m_Value = value;
            }
        }

        /// <summary>
        /// Acts as a switch that only does anything when the flag actually changes.
        /// </summary>
        public bool IsValidValue {
            get { return m_IsValidValue; }
            set {
                if (value != m_IsValidValue) {
                    // Goes through the Value setter, which sets the flag true and stores "", and
                    // the next line then applies the requested flag. Setting false therefore wipes
                    // the old text, while setting true on an unset value gives a valid empty
                    // string.
                    Value = @"";
                    m_IsValidValue = value;
                }
            }
        }

        /// <summary>
        /// Maps the unit attribute through Enumerations.TYPEUnitFromString and TYPEUnitToString,
        /// both named by string, with IsValidUnit as its flag.
        /// </summary>
        [AttributeInfoEnum(@"unit", @"", @"IsValidUnit", typeof(Enumerations), @"TYPEUnitFromString", @"TYPEUnitToString", null)]
        public Enumerations.TYPEUnit Unit {
            get {
                if (!m_IsValidUnit) {
                    throw new LtInvalidStateException("The Property unit is not valid. Set unitValid = true");
                }
                return m_Unit;
            }
            set {
                // No restriction check here, unlike Value: any TYPEUnit member, None included, is
                // stored and marks the unit valid.
                m_Unit = value;
                m_IsValidUnit = true;
            }
        }

        public bool IsValidUnit {
            get { return m_IsValidUnit; }
            set {
                if (value != m_IsValidUnit) {
                    // Same pattern as IsValidValue: the stored unit falls back to None whichever
                    // way the flag turns.
                    Unit = Enumerations.TYPEUnit.None;
                    m_IsValidUnit = value;
                }
            }
        }

        public string PrimitiveValue {
            get { return _primitiveValue; }
            // Each write goes through the Preserve rule, as Value does.
            set { _primitiveValue = WhitespaceUtils.Preserve(value); }
        }

        /// <summary>
        /// Same empty namespace as TargetNamespace.
        /// </summary>
        public override string Namespace {
            get { return @""; }
        }

        /// <summary>
        /// The object is its own base for the runtime, so GetBase returns this.
        /// </summary>
        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// The element name in this attribute and the default tag in the constructor below are the same
    /// string; keep them in step when renaming, as each class in this file does. type_string here,
    /// against type_none on the Log classes, goes with the text these classes keep in
    /// PrimitiveValue.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CompressionDetectForce", @"", true, false, ConversionType.type_string, null, false)]
    public class CompressionDetectForce : GuideLineValueType {
        /// <summary>
        /// Used when the element appears under its own tag. The constructor that takes a name
        /// serves parents that store it under another tag.
        /// </summary>
        public CompressionDetectForce() : base("CompressionDetectForce") { }
        public CompressionDetectForce(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CompressionInactivityLevel0TimeoutCPR", @"", true, false, ConversionType.type_string, null, false)]
    public class CompressionInactivityLevel0TimeoutCPR : GuideLineValueType {
        public CompressionInactivityLevel0TimeoutCPR() : base("CompressionInactivityLevel0TimeoutCPR") { }
        /// <summary>
        /// Example: new CompressionInactivityLevel0TimeoutCPR("X") reads and writes the tag X, with
        /// the same value, unit and text handling as the default tag.
        /// </summary>
        public CompressionInactivityLevel0TimeoutCPR(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CompressionInactivityLevel0TimeoutVentilationsOnly", @"", true, false, ConversionType.type_string, null, false)]
    public class CompressionInactivityLevel0TimeoutVentilationsOnly : GuideLineValueType {
        public CompressionInactivityLevel0TimeoutVentilationsOnly() : base("CompressionInactivityLevel0TimeoutVentilationsOnly") { }
        public CompressionInactivityLevel0TimeoutVentilationsOnly(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CompressionInactivityLevel1Timeout", @"", true, false, ConversionType.type_string, null, false)]
    public class CompressionInactivityLevel1Timeout : GuideLineValueType {
        public CompressionInactivityLevel1Timeout() : base("CompressionInactivityLevel1Timeout") { }
        public CompressionInactivityLevel1Timeout(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CompressionInactivityLevel2Timeout", @"", true, false, ConversionType.type_string, null, false)]
    public class CompressionInactivityLevel2Timeout : GuideLineValueType {
        /// <summary>
        /// IsValidValue starts false, so reading Value on a fresh
        /// CompressionInactivityLevel2Timeout throws LtInvalidStateException until Value or
        /// IsValidValue is set.
        /// </summary>
        public CompressionInactivityLevel2Timeout() : base("CompressionInactivityLevel2Timeout") { }
        public CompressionInactivityLevel2Timeout(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CompressionInactivityLevel3Timeout", @"", true, false, ConversionType.type_string, null, false)]
    public class CompressionInactivityLevel3Timeout : GuideLineValueType {
        public CompressionInactivityLevel3Timeout() : base("CompressionInactivityLevel3Timeout") { }
        public CompressionInactivityLevel3Timeout(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CompressionRateMax", @"", true, false, ConversionType.type_string, null, false)]
    public class CompressionRateMax : GuideLineValueType {
        public CompressionRateMax() : base("CompressionRateMax") { }
        public CompressionRateMax(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CompressionRateMin", @"", true, false, ConversionType.type_string, null, false)]
    public class CompressionRateMin : GuideLineValueType {
        /// <summary>
        /// Value is a string, so a figure is stored as text, such as "100". Anything that needs a
        /// number must parse it.
        /// </summary>
        public CompressionRateMin() : base("CompressionRateMin") { }
        public CompressionRateMin(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CompressionRateTarget", @"", true, false, ConversionType.type_string, null, false)]
    public class CompressionRateTarget : GuideLineValueType {
        public CompressionRateTarget() : base("CompressionRateTarget") { }
        public CompressionRateTarget(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CompressionTooDeepIsValid", @"", true, false, ConversionType.type_string, null, false)]
    public class CompressionTooDeepIsValid : GuideLineValueType {
        /// <summary>
        /// The name reads like a yes/no setting, but the value attribute is still a plain string,
        /// and nothing in this class converts or checks it as a boolean.
        /// </summary>
        public CompressionTooDeepIsValid() : base("CompressionTooDeepIsValid") { }
        public CompressionTooDeepIsValid(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CompressionsBetweenVentilations", @"", true, false, ConversionType.type_string, null, false)]
    public class CompressionsBetweenVentilations : GuideLineValueType {
        /// <summary>
        /// A distinct tag from VentilationsBetweenCompressions despite sharing its words.
        /// ClassFactory-style lookups go by the exact tag.
        /// </summary>
        public CompressionsBetweenVentilations() : base("CompressionsBetweenVentilations") { }
        public CompressionsBetweenVentilations(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CompressionsBetweenVentilationsTwoRescuer", @"", true, false, ConversionType.type_string, null, false)]
    public class CompressionsBetweenVentilationsTwoRescuer : GuideLineValueType {
        public CompressionsBetweenVentilationsTwoRescuer() : base("CompressionsBetweenVentilationsTwoRescuer") { }
        public CompressionsBetweenVentilationsTwoRescuer(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"EvaluationType", @"", true, false, ConversionType.type_string, null, false)]
    public class EvaluationType : GuideLineValueType {
        /// <summary>
        /// Despite the Type ending, this is an element class like its neighbours and derives from
        /// GuideLineValueType. It is not a base for other settings.
        /// </summary>
        public EvaluationType() : base("EvaluationType") { }
        public EvaluationType(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"GuidelinesID", @"", true, false, ConversionType.type_string, null, false)]
    public class GuidelinesID : GuideLineValueType {
        /// <summary>
        /// The identifier is held like any other setting: a string value, an optional unit that
        /// defaults to None, and text content.
        /// </summary>
        public GuidelinesID() : base("GuidelinesID") { }
        public GuidelinesID(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"IsOfficial", @"", true, false, ConversionType.type_string, null, false)]
    public class IsOfficial : GuideLineValueType {
        /// <summary>
        /// Another yes/no-style name kept as a string value; the Unit normally stays unset, since
        /// only IsValidUnit or the Unit setter marks it valid.
        /// </summary>
        public IsOfficial() : base("IsOfficial") { }
        public IsOfficial(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"MinimumAcceptedFlowtimePercentageCompressionsOnly", @"", true, false, ConversionType.type_string, null, false)]
    public class MinimumAcceptedFlowtimePercentageCompressionsOnly : GuideLineValueType {
        /// <summary>
        /// Under Preserve, a value of " 80" keeps its leading space; it is not trimmed to "80".
        /// </summary>
        public MinimumAcceptedFlowtimePercentageCompressionsOnly() : base("MinimumAcceptedFlowtimePercentageCompressionsOnly") { }
        public MinimumAcceptedFlowtimePercentageCompressionsOnly(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"MinimumAcceptedFlowtimePercentageSingleRescuerCPR", @"", true, false, ConversionType.type_string, null, false)]
    public class MinimumAcceptedFlowtimePercentageSingleRescuerCPR : GuideLineValueType {
        public MinimumAcceptedFlowtimePercentageSingleRescuerCPR() : base("MinimumAcceptedFlowtimePercentageSingleRescuerCPR") { }
        public MinimumAcceptedFlowtimePercentageSingleRescuerCPR(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"MinimumAcceptedFlowtimePercentageTwoRescuerCPR", @"", true, false, ConversionType.type_string, null, false)]
    public class MinimumAcceptedFlowtimePercentageTwoRescuerCPR : GuideLineValueType {
        public MinimumAcceptedFlowtimePercentageTwoRescuerCPR() : base("MinimumAcceptedFlowtimePercentageTwoRescuerCPR") { }
        public MinimumAcceptedFlowtimePercentageTwoRescuerCPR(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"NumPreVentilations", @"", true, false, ConversionType.type_string, null, false)]
    public class NumPreVentilations : GuideLineValueType {
        public NumPreVentilations() : base("NumPreVentilations") { }
        /// <summary>
        /// Reading Unit on a fresh NumPreVentilations throws, so check IsValidUnit before reading
        /// it.
        /// </summary>
        public NumPreVentilations(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"UseAbsoluteDepth", @"", true, false, ConversionType.type_string, null, false)]
    public class UseAbsoluteDepth : GuideLineValueType {
        public UseAbsoluteDepth() : base("UseAbsoluteDepth") { }
        /// <summary>
        /// Like the other yes/no names, UseAbsoluteDepth stores whatever string it is given, after
        /// the restriction check.
        /// </summary>
        public UseAbsoluteDepth(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"UsingDefaultValues", @"", true, false, ConversionType.type_string, null, false)]
    public class UsingDefaultValues : GuideLineValueType {
        public UsingDefaultValues() : base("UsingDefaultValues") { }
        public UsingDefaultValues(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"UsingHandPosForScore", @"", true, false, ConversionType.type_string, null, false)]
    public class UsingHandPosForScore : GuideLineValueType {
        public UsingHandPosForScore() : base("UsingHandPosForScore") { }
        /// <summary>
        /// The text content, if any, goes to PrimitiveValue and is kept apart from the value
        /// attribute.
        /// </summary>
        public UsingHandPosForScore(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationDetectVolume", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationDetectVolume : GuideLineValueType {
        public VentilationDetectVolume() : base("VentilationDetectVolume") { }
        public VentilationDetectVolume(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationInactivityTimeout", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationInactivityTimeout : GuideLineValueType {
        public VentilationInactivityTimeout() : base("VentilationInactivityTimeout") { }
        public VentilationInactivityTimeout(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationInflationTimeMax", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationInflationTimeMax : GuideLineValueType {
        public VentilationInflationTimeMax() : base("VentilationInflationTimeMax") { }
        /// <summary>
        /// Setting IsValidValue to false on this object clears its stored value to "" before
        /// marking it unset.
        /// </summary>
        public VentilationInflationTimeMax(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationInflationTimeMin", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationInflationTimeMin : GuideLineValueType {
        public VentilationInflationTimeMin() : base("VentilationInflationTimeMin") { }
        public VentilationInflationTimeMin(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationRateMaxDuringCPR", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationRateMaxDuringCPR : GuideLineValueType {
        public VentilationRateMaxDuringCPR() : base("VentilationRateMaxDuringCPR") { }
        /// <summary>
        /// The ...DuringCPR, ...DuringTwoRescuerCPR and ...ForVentilationsOnly classes are separate
        /// element types. Each tag maps to exactly one class here.
        /// </summary>
        public VentilationRateMaxDuringCPR(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationRateMaxDuringTwoRescuerCPR", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationRateMaxDuringTwoRescuerCPR : GuideLineValueType {
        public VentilationRateMaxDuringTwoRescuerCPR() : base("VentilationRateMaxDuringTwoRescuerCPR") { }
        public VentilationRateMaxDuringTwoRescuerCPR(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationRateMaxForVentilationsOnly", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationRateMaxForVentilationsOnly : GuideLineValueType {
        public VentilationRateMaxForVentilationsOnly() : base("VentilationRateMaxForVentilationsOnly") { }
        public VentilationRateMaxForVentilationsOnly(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationRateMinDuringCPR", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationRateMinDuringCPR : GuideLineValueType {
        public VentilationRateMinDuringCPR() : base("VentilationRateMinDuringCPR") { }
        public VentilationRateMinDuringCPR(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationRateMinDuringTwoRescuerCPR", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationRateMinDuringTwoRescuerCPR : GuideLineValueType {
        public VentilationRateMinDuringTwoRescuerCPR() : base("VentilationRateMinDuringTwoRescuerCPR") { }
        /// <summary>
        /// Cloning keeps any custom tag passed to this constructor, since the copied fields include
        /// the element name.
        /// </summary>
        public VentilationRateMinDuringTwoRescuerCPR(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationRateMinForVentilationsOnly", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationRateMinForVentilationsOnly : GuideLineValueType {
        public VentilationRateMinForVentilationsOnly() : base("VentilationRateMinForVentilationsOnly") { }
        public VentilationRateMinForVentilationsOnly(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationRateTargetDuringCPR", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationRateTargetDuringCPR : GuideLineValueType {
        public VentilationRateTargetDuringCPR() : base("VentilationRateTargetDuringCPR") { }
        public VentilationRateTargetDuringCPR(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationRateTargetDuringTwoRescuerCPR", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationRateTargetDuringTwoRescuerCPR : GuideLineValueType {
        public VentilationRateTargetDuringTwoRescuerCPR() : base("VentilationRateTargetDuringTwoRescuerCPR") { }
        public VentilationRateTargetDuringTwoRescuerCPR(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationRateTargetForVentilationsOnly", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationRateTargetForVentilationsOnly : GuideLineValueType {
        public VentilationRateTargetForVentilationsOnly() : base("VentilationRateTargetForVentilationsOnly") { }
        public VentilationRateTargetForVentilationsOnly(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationVolumeMax", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationVolumeMax : GuideLineValueType {
        public VentilationVolumeMax() : base("VentilationVolumeMax") { }
        /// <summary>
        /// A cloned VentilationVolumeMax is independent: changing its Value or Unit leaves the
        /// source unchanged, because the copied fields are strings, flags and an enum.
        /// </summary>
        public VentilationVolumeMax(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationVolumeMin", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationVolumeMin : GuideLineValueType {
        public VentilationVolumeMin() : base("VentilationVolumeMin") { }
        public VentilationVolumeMin(string elementName) : base(elementName) { }
    }

    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"VentilationsBetweenCompressions", @"", true, false, ConversionType.type_string, null, false)]
    public class VentilationsBetweenCompressions : GuideLineValueType {
        public VentilationsBetweenCompressions() : base("VentilationsBetweenCompressions") { }
        /// <summary>
        /// A new setting needs another class like this one: an XmlObjectInfo carrying the tag, and
        /// a pair of constructors that pass that tag to the base.
        /// </summary>
        public VentilationsBetweenCompressions(string elementName) : base(elementName) { }
    }
}
