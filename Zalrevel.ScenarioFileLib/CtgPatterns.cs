/*
 * Maps CTG pattern XML onto objects: a CtgPatterns library holds Pattern elements, each a
 * CtgPatternType with a Name attribute and Parameter elements, and each parameter is a
 * CtgParameterType with Id and Value attributes. Each constructor sets the element name and calls
 * Init, which gives every field an empty string or an empty collection, so a new object starts
 * with no null field. Clone rebuilds the whole tree item by item, so a copy can be edited without
 * touching its source. Each setter checks a value against its attribute's restriction, then stores
 * it with its whitespace preserved.
 */
using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;
using Zalrevel.ScenarioFileLib.Xml;

namespace Zalrevel.ScenarioFileLib {

    /// <summary>
    /// A library of CTG (fetal monitor) patterns: the presets of the CTG editor, and the patterns
    /// a simulation uses.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CtgPatterns", @"", true, false, ConversionType.type_none, null, false)]
    public partial class CtgPatterns : XmlCommonBase {

        /// <summary>
        /// The element name given to this collection, Pattern, is the same one the PatternCol
        /// attribute names.
        /// </summary>
        protected XmlObjectCollection<CtgPatternType> m_PatternCol;

        public CtgPatterns() {
            _elementName = "CtgPatterns";
            Init();
        }

        /// <summary>
        /// Lets a library be read or written under another element name; Clone passes the current
        /// one on, so a copy keeps it.
        /// </summary>
        public CtgPatterns(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_PatternCol = new XmlObjectCollection<CtgPatternType>("Pattern", "", 0, -1, false);
        }

        /// <summary>
        /// The clone's Init has already made an empty collection, and clearing it leaves the copy
        /// with exactly the source's patterns; each pattern is cloned in turn, so the copy shares
        /// no pattern or parameter with the source.
        /// </summary>
        public override object Clone() {
            CtgPatterns clone = new CtgPatterns(_elementName);
            clone.m_PatternCol.Clear();
            foreach (CtgPatternType item in m_PatternCol) {
                clone.m_PatternCol.Add((CtgPatternType)item.Clone());
            }
            return clone;
        }

        /// <summary>
        /// Empty: these elements and attributes belong to no XML namespace.
        /// </summary>
        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsCol(@"Pattern", @"", XmlElementType.Element)]
        public XmlObjectCollection<CtgPatternType> PatternCol {
            get { return m_PatternCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// One CTG pattern: its name and the values it sets. A pattern also stands alone, as the
    /// editor hands it on, under the element name it has in a library (Pattern).
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"Pattern", @"", true, false, ConversionType.type_none, null, false)]
    public partial class CtgPatternType : XmlCommonBase {

        protected string m_Name;
        protected XmlObjectCollection<CtgParameterType> m_ParameterCol;

        public CtgPatternType() {
            _elementName = "Pattern";
            Init();
        }

        public CtgPatternType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// The name starts as an empty string, not null, and the parameter list starts empty, so
        /// reading either before anything is set gives an empty value.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Name = @"";
            m_ParameterCol = new XmlObjectCollection<CtgParameterType>("Parameter", "", 0, -1, false);
        }

        public override object Clone() {
            // Name is a string, which cannot change, so sharing it ties nothing together; the
            // parameters are cloned one by one.
            CtgPatternType clone = new CtgPatternType(_elementName);
            clone.m_Name = m_Name;
            clone.m_ParameterCol.Clear();
            foreach (CtgParameterType item in m_ParameterCol) {
                clone.m_ParameterCol.Add((CtgParameterType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"Name", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Name {
            get {
                return m_Name;
            }
            set {
                // Restriction 0 is this class's only attribute, Name; the value is checked as
                // given and then stored with its whitespace kept.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Name = value;
            }
        }

        [ElementInfoSeqClsCol(@"Parameter", @"", XmlElementType.Element)]
        public XmlObjectCollection<CtgParameterType> ParameterCol {
            get { return m_ParameterCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// One value a CTG pattern sets, by the id of the fetal monitor's value.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CtgParameterType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class CtgParameterType : XmlCommonBase {

        protected string m_Id;
        protected string m_Value;

        /// <summary>
        /// Standing alone, a parameter is written under the element name CtgParameterType; inside a
        /// pattern, the collection and the ParameterCol attribute name the element Parameter
        /// instead.
        /// </summary>
        public CtgParameterType() {
            _elementName = "CtgParameterType";
            Init();
        }

        public CtgParameterType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Id = @"";
            m_Value = @"";
        }

        /// <summary>
        /// Both fields are strings, so copying them field by field gives a full copy.
        /// </summary>
        public override object Clone() {
            CtgParameterType clone = new CtgParameterType(_elementName);
            clone.m_Id = m_Id;
            clone.m_Value = m_Value;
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
                // Id is checked as restriction 0 and Value, below, as 1, in the order the class
                // declares them.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Id = value;
            }
        }

        [AttributeInfoPrimitive(@"Value", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Value {
            get {
                return m_Value;
            }
            set {
                // The value is stored with its whitespace unchanged, so a value such as " 120 "
                // keeps its spaces.
                CheckAttributeRestriction(1, value);
                value = WhitespaceUtils.Preserve(value);
                m_Value = value;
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
