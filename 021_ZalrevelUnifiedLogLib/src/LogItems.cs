/*
 * Defines XML-bound classes for log items: parameter readings, translatable text, named arguments,
 * instructor feedback, events, drug events, and the start and stop of a fast-forward, each derived
 * from XmlCommonBase. Every class follows one pattern: both constructors set the element name and
 * call Init, which resets every field. Clone builds a new instance under the same element name,
 * copies the fields, and clones complex children and collection items. Attributes paired with an
 * IsValid flag are optional; their getters throw LtInvalidStateException while the flag is false.
 * Every attribute setter passes the value to CheckAttributeRestriction with its index before
 * storing it.
 */
using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;

namespace Zalrevel.UnifiedLogLib {

    /// <summary>
    /// Parameter values reported at one moment, such as the vital signs a manikin sends.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ParameterValuesType", @"", true, false, ConversionType.type_none, null, false)]
    public class ParameterValuesType : XmlCommonBase {

        /// <summary>
        /// Stored reporter text. It only counts while m_IsValidReporter is true; otherwise the
        /// attribute is absent and the getter throws.
        /// </summary>
        protected string m_Reporter;
        /// <summary>
        /// Presence flag for the optional Reporter attribute. Init sets it false, and any
        /// successful write to Reporter sets it true.
        /// </summary>
        protected bool m_IsValidReporter;
        /// <summary>
        /// Child ParameterValue elements. Init creates the collection, and the property only has a
        /// getter, so callers change its items rather than replacing it.
        /// </summary>
        protected XmlObjectCollection<ParameterValueType> m_ParameterValueCol;

        /// <summary>
        /// The parameterless constructor names the element after the type, whereas the collection
        /// in Init gives its items the name ParameterValue.
        /// </summary>
        public ParameterValuesType() {
            _elementName = "ParameterValuesType";
            Init();
        }

        /// <summary>
        /// Clone uses this overload so the copy keeps the original's element name, whatever a
        /// parent gave it.
        /// </summary>
        public ParameterValuesType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Resets the object to its empty state: Reporter absent with empty text, and a fresh empty
        /// collection. Both constructors call it, so a new object never holds a null collection.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Reporter = @"";
            m_IsValidReporter = false;
            m_ParameterValueCol = new XmlObjectCollection<ParameterValueType>("ParameterValue", "", 0, -1, false);
        }

        /// <summary>
        /// Deep copy. The reporter text and its flag are copied as they are, so an absent Reporter
        /// stays absent in the copy. Each ParameterValue item is cloned, so edits to the copy's
        /// items never reach this object.
        /// </summary>
        public override object Clone() {
            ParameterValuesType clone = new ParameterValuesType(_elementName);
            clone.m_Reporter = m_Reporter;
            clone.m_IsValidReporter = m_IsValidReporter;
            clone.m_ParameterValueCol.Clear();
            // Items are added in source order, which keeps the sequence of ParameterValue
            // elements. Three source items give three new, independent items.
            foreach (ParameterValueType item in m_ParameterValueCol) {
                clone.m_ParameterValueCol.Add((ParameterValueType)item.Clone());
            }
            return clone;
        }

        /// <summary>
        /// Empty namespace: the element and its attributes belong to no XML namespace, matching the
        /// empty namespace arguments in the metadata.
        /// </summary>
        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Metadata naming the XML attribute Reporter, linking it to the IsValidReporter flag that
        /// records whether it is present, and keeping its whitespace as given.
        /// </summary>
        [AttributeInfoPrimitive(@"Reporter", @"", @"IsValidReporter", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Reporter {
            // Reading an absent Reporter throws instead of returning the empty default, so check
            // IsValidReporter first when the element may leave the attribute out.
            get {
                if (!m_IsValidReporter) {
                    throw new LtInvalidStateException("The Property Reporter is not valid. Set ReporterValid = true");
                }
                return m_Reporter;
            }
            // The restriction check runs before anything is stored, so if it throws, the old text
            // and flag stay as they were. On success the flag becomes true, which makes the
            // attribute present even for an empty string.
            set {
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidReporter = true;
                m_Reporter = value;
            }
        }

        /// <summary>
        /// Toggles presence. On a change it first writes an empty Reporter through the setter,
        /// which forces the flag true, and only then stores the requested flag; swapping those two
        /// lines would leave the flag true after a request for false. Setting the flag to its
        /// current value does nothing, so IsValidReporter = true on a present attribute keeps the
        /// old text.
        /// </summary>
        public bool IsValidReporter {
            get { return m_IsValidReporter; }
            set {
                if (value != m_IsValidReporter) {
                    Reporter = @"";
                    m_IsValidReporter = value;
                }
            }
        }

        /// <summary>
        /// Marks the collection as a repeating sequence of ParameterValue child elements inside
        /// this element.
        /// </summary>
        [ElementInfoSeqClsCol(@"ParameterValue", @"", XmlElementType.Element)]
        public XmlObjectCollection<ParameterValueType> ParameterValueCol {
            get { return m_ParameterValueCol; }
        }

        /// <summary>
        /// Matches TargetNamespace: the element is reported as being in no namespace.
        /// </summary>
        public override string Namespace {
            get { return @""; }
        }

        /// <summary>
        /// Returns the object itself as its base; every class here does the same.
        /// </summary>
        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// One parameter and its value; both read as empty text when the element leaves them out.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ParameterValueType", @"", true, false, ConversionType.type_none, null, false)]
    public class ParameterValueType : XmlCommonBase {

        /// <summary>
        /// ParamId and ParamValue have no presence flags. Both start as empty strings, and their
        /// getters always return the stored text.
        /// </summary>
        protected string m_ParamId;
        protected string m_ParamValue;

        /// <summary>
        /// The default element name is ParameterValue, the same name ParameterValuesType's
        /// collection gives its items, so a standalone instance and a collection item share one
        /// element name.
        /// </summary>
        public ParameterValueType() {
            _elementName = "ParameterValue";
            Init();
        }

        public ParameterValueType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_ParamId = @"";
            m_ParamValue = @"";
        }

        /// <summary>
        /// Copies both strings. Strings are immutable, so sharing them keeps the clone independent.
        /// </summary>
        public override object Clone() {
            ParameterValueType clone = new ParameterValueType(_elementName);
            clone.m_ParamId = m_ParamId;
            clone.m_ParamValue = m_ParamValue;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"ParamId", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string ParamId {
            get {
                return m_ParamId;
            }
            set {
                // Index 0 is this class's first attribute; ParamValue uses index 1, following
                // declaration order.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_ParamId = value;
            }
        }

        [AttributeInfoPrimitive(@"ParamValue", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string ParamValue {
            get {
                return m_ParamValue;
            }
            set {
                // Index 1: ParamValue is the second attribute of this class.
                CheckAttributeRestriction(1, value);
                value = WhitespaceUtils.Preserve(value);
                m_ParamValue = value;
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
    /// A text with the language it is written in.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"TranslatableStringType", @"", true, false, ConversionType.type_string, null, false)]
    public class TranslatableStringType : XmlCommonBase {

        /// <summary>
        /// Optional language attribute. The getter throws until a value is set or IsValidLang is
        /// turned on.
        /// </summary>
        protected string m_Lang;
        protected bool m_IsValidLang;
        /// <summary>
        /// Text content of the element itself. The class metadata declares a string conversion for
        /// this type, where the other types declare none.
        /// </summary>
        protected string _primitiveValue;

        /// <summary>
        /// The parameterless constructor uses the type name. InstructorFeedbackType builds its
        /// default instance with the name Feedback instead.
        /// </summary>
        public TranslatableStringType() {
            _elementName = "TranslatableStringType";
            Init();
        }

        public TranslatableStringType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Lang = @"";
            m_IsValidLang = false;
            _primitiveValue = @"";
        }

        /// <summary>
        /// All three fields are strings or a flag, so a field-by-field copy is complete; an absent
        /// Lang stays absent.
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

        /// <summary>
        /// Optional attribute tied to IsValidLang, with whitespace kept as given.
        /// </summary>
        [AttributeInfoPrimitive(@"Lang", @"", @"IsValidLang", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Lang {
            get {
                if (!m_IsValidLang) {
                    throw new LtInvalidStateException("The Property Lang is not valid. Set LangValid = true");
                }
                return m_Lang;
            }
            // The check comes first, so a rejected value leaves the old language and flag in
            // place. An accepted value, even an empty one, marks Lang present.
            set {
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidLang = true;
                m_Lang = value;
            }
        }

        /// <summary>
        /// Same ordering as the other flags: Lang = "" forces the flag true, then the requested
        /// value is stored. Turning it on gives an empty language, and turning it off clears the
        /// old one.
        /// </summary>
        public bool IsValidLang {
            get { return m_IsValidLang; }
            set {
                if (value != m_IsValidLang) {
                    Lang = @"";
                    m_IsValidLang = value;
                }
            }
        }

        /// <summary>
        /// Always readable, defaulting to empty. Unlike the attribute setters, no restriction check
        /// runs here, only the whitespace step.
        /// </summary>
        public string PrimitiveValue {
            get { return _primitiveValue; }
            set { _primitiveValue = WhitespaceUtils.Preserve(value); }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// Named arguments of a message.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"NameValuesType", @"", true, false, ConversionType.type_none, null, false)]
    public class NameValuesType : XmlCommonBase {

        /// <summary>
        /// NameValue children. Init creates the collection, and the property only has a getter.
        /// </summary>
        protected XmlObjectCollection<NameValueType> m_NameValueCol;

        public NameValuesType() {
            // The default element name is the type name. InstructorFeedbackType stores its
            // instance under the name Arguments.
            _elementName = "NameValuesType";
            Init();
        }

        public NameValuesType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_NameValueCol = new XmlObjectCollection<NameValueType>("NameValue", "", 0, -1, false);
        }

        /// <summary>
        /// Deep copy. Each NameValue is cloned, so an argument edited through the copy leaves this
        /// object unchanged, and the argument order is kept.
        /// </summary>
        public override object Clone() {
            NameValuesType clone = new NameValuesType(_elementName);
            clone.m_NameValueCol.Clear();
            foreach (NameValueType item in m_NameValueCol) {
                clone.m_NameValueCol.Add((NameValueType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Declares the collection as a repeating NameValue child sequence.
        /// </summary>
        [ElementInfoSeqClsCol(@"NameValue", @"", XmlElementType.Element)]
        public XmlObjectCollection<NameValueType> NameValueCol {
            get { return m_NameValueCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// One named argument.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"NameValueType", @"", true, false, ConversionType.type_none, null, false)]
    public class NameValueType : XmlCommonBase {

        /// <summary>
        /// Name and Value are required attributes without flags. Both default to empty strings and
        /// can always be read.
        /// </summary>
        protected string m_Name;
        protected string m_Value;

        public NameValueType() {
            // The default element name is NameValue, the same name NameValuesType's collection
            // uses for its items.
            _elementName = "NameValue";
            Init();
        }

        public NameValueType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Name = @"";
            m_Value = @"";
        }

        /// <summary>
        /// Both fields are strings, so copying them makes a fully independent clone.
        /// </summary>
        public override object Clone() {
            NameValueType clone = new NameValueType(_elementName);
            clone.m_Name = m_Name;
            clone.m_Value = m_Value;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// First attribute, checked under index 0.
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

        /// <summary>
        /// Second attribute, checked under index 1.
        /// </summary>
        [AttributeInfoPrimitive(@"Value", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Value {
            get {
                return m_Value;
            }
            set {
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

    /// <summary>
    /// Feedback that the instructor gave, with its arguments.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"InstructorFeedbackType", @"", true, false, ConversionType.type_none, null, false)]
    public class InstructorFeedbackType : XmlCommonBase {

        /// <summary>
        /// Reporter here is a required attribute with no flag, unlike ParameterValuesType and
        /// FastForwardStartType, where it is optional.
        /// </summary>
        protected string m_Reporter;
        protected string m_Tag;
        /// <summary>
        /// Presence flag for Tag. It starts false, so reading Tag on a new object throws.
        /// </summary>
        protected bool m_IsValidTag;
        /// <summary>
        /// Mandatory child. Init fills it with an empty TranslatableStringType named Feedback, so a
        /// new object already has one.
        /// </summary>
        protected TranslatableStringType m_Feedback;
        /// <summary>
        /// Optional child; null means the Arguments element is absent.
        /// </summary>
        protected NameValuesType m_Arguments;

        public InstructorFeedbackType() {
            _elementName = "InstructorFeedbackType";
            Init();
        }

        public InstructorFeedbackType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Reporter = @"";
            m_Tag = @"";
            m_IsValidTag = false;
            m_Feedback = new TranslatableStringType("Feedback");
            m_Arguments = null;
        }

        /// <summary>
        /// Copies the attributes and clones both children when present. A null Arguments stays
        /// null, and the cloned Feedback keeps its element name because
        /// TranslatableStringType.Clone passes it on.
        /// </summary>
        public override object Clone() {
            InstructorFeedbackType clone = new InstructorFeedbackType(_elementName);
            clone.m_Reporter = m_Reporter;
            clone.m_Tag = m_Tag;
            clone.m_IsValidTag = m_IsValidTag;
            // The clone's Init created a default Feedback; setting null first drops it, and it is
            // replaced by a clone of this object's Feedback when there is one.
            clone.m_Feedback = null;
            if (m_Feedback != null) {
                clone.m_Feedback = (TranslatableStringType)m_Feedback.Clone();
            }
            clone.m_Arguments = null;
            if (m_Arguments != null) {
                clone.m_Arguments = (NameValuesType)m_Arguments.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"Reporter", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Reporter {
            get {
                return m_Reporter;
            }
            set {
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Reporter = value;
            }
        }

        /// <summary>
        /// Optional attribute checked under index 1, after Reporter at index 0.
        /// </summary>
        [AttributeInfoPrimitive(@"Tag", @"", @"IsValidTag", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Tag {
            get {
                if (!m_IsValidTag) {
                    throw new LtInvalidStateException("The Property Tag is not valid. Set TagValid = true");
                }
                return m_Tag;
            }
            set {
                CheckAttributeRestriction(1, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidTag = true;
                m_Tag = value;
            }
        }

        /// <summary>
        /// Turning the flag on stores an empty Tag; turning it off clears the old tag before the
        /// flag goes false.
        /// </summary>
        public bool IsValidTag {
            get { return m_IsValidTag; }
            set {
                if (value != m_IsValidTag) {
                    Tag = @"";
                    m_IsValidTag = value;
                }
            }
        }

        /// <summary>
        /// Declared as a mandatory single child of type TranslatableStringType.
        /// </summary>
        [ElementInfoSeqClsMnd(@"Feedback", @"", XmlElementType.Element, typeof(TranslatableStringType), false)]
        public TranslatableStringType Feedback {
            get { return m_Feedback; }
            // The value goes through Throw_IfPropertyIsNull. A non-null value is then passed to
            // SetElementName with Feedback, the name Init gives the default child.
            set {
                Throw_IfPropertyIsNull(value, "Feedback");
                if (value != null) {
                    SetElementName(value, "Feedback");
                }
                m_Feedback = value;
            }
        }

        /// <summary>
        /// Declared as an optional single child of type NameValuesType.
        /// </summary>
        [ElementInfoSeqClsOpt(@"Arguments", @"", XmlElementType.Element, typeof(NameValuesType))]
        public NameValuesType Arguments {
            get { return m_Arguments; }
            // Accepts null to remove the child. A non-null value is passed to SetElementName with
            // Arguments before it is stored.
            set {
                if (value != null) {
                    SetElementName(value, "Arguments");
                }
                m_Arguments = value;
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
    /// An event that occurred, with its values.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"EventType", @"", true, false, ConversionType.type_none, null, false)]
    public class EventType : XmlCommonBase, IGradeableLogItemType {

        /// <summary>
        /// Role and Alias are optional, each followed by its flag; Reporter and EventId are
        /// required and can always be read.
        /// </summary>
        protected string m_Role;
        protected bool m_IsValidRole;
        protected string m_Reporter;
        protected string m_EventId;
        protected string m_Alias;
        protected bool m_IsValidAlias;
        /// <summary>
        /// Optional grade. After Init it is 0 with its flag false, so reading NumericGrade on a new
        /// event throws.
        /// </summary>
        protected int m_NumericGrade;
        protected bool m_IsValidNumericGrade;
        /// <summary>
        /// Repeated EventValue text elements.
        /// </summary>
        protected XmlSimpleTypeCollection<string> m_EventValueCol;

        public EventType() {
            _elementName = "EventType";
            Init();
        }

        public EventType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Role = @"";
            m_IsValidRole = false;
            m_Reporter = @"";
            m_EventId = @"";
            m_Alias = @"";
            m_IsValidAlias = false;
            m_NumericGrade = 0;
            m_IsValidNumericGrade = false;
            // The collection carries its own element name, string conversion, Preserve whitespace
            // rule and restrictions, which apply to every EventValue it holds.
            m_EventValueCol = new XmlSimpleTypeCollection<string>("EventValue", "", ConversionType.type_string, 0, -1, null, WhitespaceUtils.WhitespaceRule.Preserve, new PrimitiveRestrictions(@"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1"));
        }

        /// <summary>
        /// Event values are added as they are rather than cloned, since strings can't change. The
        /// copy still gets its own collection, so adding to one list doesn't affect the other.
        /// </summary>
        public override object Clone() {
            EventType clone = new EventType(_elementName);
            clone.m_Role = m_Role;
            clone.m_IsValidRole = m_IsValidRole;
            clone.m_Reporter = m_Reporter;
            clone.m_EventId = m_EventId;
            clone.m_Alias = m_Alias;
            clone.m_IsValidAlias = m_IsValidAlias;
            clone.m_NumericGrade = m_NumericGrade;
            clone.m_IsValidNumericGrade = m_IsValidNumericGrade;
            clone.m_EventValueCol.Clear();
            foreach (string item in m_EventValueCol) {
                clone.m_EventValueCol.Add(item);
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Role is this class's first attribute, so its checks use index 0.
        /// </summary>
        [AttributeInfoPrimitive(@"Role", @"", @"IsValidRole", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Role {
            get {
                if (!m_IsValidRole) {
                    throw new LtInvalidStateException("The Property Role is not valid. Set RoleValid = true");
                }
                return m_Role;
            }
            set {
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidRole = true;
                m_Role = value;
            }
        }

        public bool IsValidRole {
            get { return m_IsValidRole; }
            set {
                if (value != m_IsValidRole) {
                    Role = @"";
                    m_IsValidRole = value;
                }
            }
        }

        /// <summary>
        /// Required attribute. It has index 1 here because Role comes first in this class.
        /// </summary>
        [AttributeInfoPrimitive(@"Reporter", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Reporter {
            get {
                return m_Reporter;
            }
            set {
                CheckAttributeRestriction(1, value);
                value = WhitespaceUtils.Preserve(value);
                m_Reporter = value;
            }
        }

        /// <summary>
        /// Required identifier, checked under index 2.
        /// </summary>
        [AttributeInfoPrimitive(@"EventId", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string EventId {
            get {
                return m_EventId;
            }
            set {
                CheckAttributeRestriction(2, value);
                value = WhitespaceUtils.Preserve(value);
                m_EventId = value;
            }
        }

        /// <summary>
        /// Optional alias, checked under index 3 and tracked by IsValidAlias.
        /// </summary>
        [AttributeInfoPrimitive(@"Alias", @"", @"IsValidAlias", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Alias {
            get {
                if (!m_IsValidAlias) {
                    throw new LtInvalidStateException("The Property Alias is not valid. Set AliasValid = true");
                }
                return m_Alias;
            }
            set {
                CheckAttributeRestriction(3, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidAlias = true;
                m_Alias = value;
            }
        }

        /// <summary>
        /// Turning the flag on gives an empty Alias. Turning it off clears the old alias and then
        /// the flag.
        /// </summary>
        public bool IsValidAlias {
            get { return m_IsValidAlias; }
            set {
                if (value != m_IsValidAlias) {
                    Alias = @"";
                    m_IsValidAlias = value;
                }
            }
        }

        /// <summary>
        /// The metadata gives the grade the Collapse whitespace rule, while the string attributes
        /// keep their whitespace.
        /// </summary>
        [AttributeInfoPrimitive(@"NumericGrade", @"", @"IsValidNumericGrade", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int NumericGrade {
            get {
                if (!m_IsValidNumericGrade) {
                    throw new LtInvalidStateException("The Property NumericGrade is not valid. Set NumericGradeValid = true");
                }
                return m_NumericGrade;
            }
            // The int goes straight to the restriction check under index 4; no whitespace step
            // applies to a number.
            set {
                CheckAttributeRestriction(4, value);
                m_IsValidNumericGrade = true;
                m_NumericGrade = value;
            }
        }

        /// <summary>
        /// Same ordering as the string flags: NumericGrade = 0 forces the flag true, then the
        /// requested value is stored. Turning the grade on gives 0, and turning it off discards the
        /// old grade.
        /// </summary>
        public bool IsValidNumericGrade {
            get { return m_IsValidNumericGrade; }
            set {
                if (value != m_IsValidNumericGrade) {
                    NumericGrade = 0;
                    m_IsValidNumericGrade = value;
                }
            }
        }

        /// <summary>
        /// Marks the collection as a repeating sequence of EventValue elements of simple type.
        /// </summary>
        [ElementInfoSeqPrimCol(@"EventValue", @"")]
        public XmlSimpleTypeCollection<string> EventValueCol {
            get { return m_EventValueCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// A drug given: the drug, its route and its dose.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"DrugEventType", @"", true, false, ConversionType.type_none, null, false)]
    public class DrugEventType : XmlCommonBase, IGradeableLogItemType {

        /// <summary>
        /// Reporter, DrugId and RouteEnumId are required and always readable. Role, Alias,
        /// DoseAndUnit, Dose_ISO, Started and NumericGrade are optional, each followed by its flag.
        /// </summary>
        protected string m_Reporter;
        protected string m_Role;
        protected bool m_IsValidRole;
        protected string m_DrugId;
        protected string m_RouteEnumId;
        protected string m_Alias;
        protected bool m_IsValidAlias;
        /// <summary>
        /// The text dose and the numeric Dose_ISO are stored and flagged separately. Nothing here
        /// keeps one in step with the other, so setting one leaves the other absent.
        /// </summary>
        protected string m_DoseAndUnit;
        protected bool m_IsValidDoseAndUnit;
        protected double m_Dose_ISO;
        protected bool m_IsValidDose_ISO;
        /// <summary>
        /// Optional bool. Reading it needs the flag, so an absent Started is different from a
        /// present false.
        /// </summary>
        protected bool m_Started;
        protected bool m_IsValidStarted;
        protected int m_NumericGrade;
        protected bool m_IsValidNumericGrade;

        public DrugEventType() {
            _elementName = "DrugEventType";
            Init();
        }

        public DrugEventType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Resets all fifteen fields: the required strings to empty, and every optional value to
        /// its default with its flag false.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Reporter = @"";
            m_Role = @"";
            m_IsValidRole = false;
            m_DrugId = @"";
            m_RouteEnumId = @"";
            m_Alias = @"";
            m_IsValidAlias = false;
            m_DoseAndUnit = @"";
            m_IsValidDoseAndUnit = false;
            m_Dose_ISO = 0;
            m_IsValidDose_ISO = false;
            m_Started = false;
            m_IsValidStarted = false;
            m_NumericGrade = 0;
            m_IsValidNumericGrade = false;
        }

        /// <summary>
        /// Copies all fifteen fields one by one. There are no child objects, so this copy is
        /// complete; a field added to the class must also be copied here and reset in Init.
        /// </summary>
        public override object Clone() {
            DrugEventType clone = new DrugEventType(_elementName);
            clone.m_Reporter = m_Reporter;
            clone.m_Role = m_Role;
            clone.m_IsValidRole = m_IsValidRole;
            clone.m_DrugId = m_DrugId;
            clone.m_RouteEnumId = m_RouteEnumId;
            clone.m_Alias = m_Alias;
            clone.m_IsValidAlias = m_IsValidAlias;
            clone.m_DoseAndUnit = m_DoseAndUnit;
            clone.m_IsValidDoseAndUnit = m_IsValidDoseAndUnit;
            clone.m_Dose_ISO = m_Dose_ISO;
            clone.m_IsValidDose_ISO = m_IsValidDose_ISO;
            clone.m_Started = m_Started;
            clone.m_IsValidStarted = m_IsValidStarted;
            clone.m_NumericGrade = m_NumericGrade;
            clone.m_IsValidNumericGrade = m_IsValidNumericGrade;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Indices run 0 to 8 in declaration order. Here Reporter is 0 and Role is 1, the reverse
        /// of EventType, so an index from one class doesn't carry over to another.
        /// </summary>
        [AttributeInfoPrimitive(@"Reporter", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Reporter {
            get {
                return m_Reporter;
            }
            set {
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Reporter = value;
            }
        }

        /// <summary>
        /// Optional role, index 1. Any accepted write marks it present.
        /// </summary>
        [AttributeInfoPrimitive(@"Role", @"", @"IsValidRole", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Role {
            get {
                if (!m_IsValidRole) {
                    throw new LtInvalidStateException("The Property Role is not valid. Set RoleValid = true");
                }
                return m_Role;
            }
            set {
                CheckAttributeRestriction(1, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidRole = true;
                m_Role = value;
            }
        }

        public bool IsValidRole {
            get { return m_IsValidRole; }
            set {
                if (value != m_IsValidRole) {
                    Role = @"";
                    m_IsValidRole = value;
                }
            }
        }

        /// <summary>
        /// Required drug identifier, index 2.
        /// </summary>
        [AttributeInfoPrimitive(@"DrugId", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string DrugId {
            get {
                return m_DrugId;
            }
            set {
                CheckAttributeRestriction(2, value);
                value = WhitespaceUtils.Preserve(value);
                m_DrugId = value;
            }
        }

        /// <summary>
        /// Required route identifier, index 3.
        /// </summary>
        [AttributeInfoPrimitive(@"RouteEnumId", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string RouteEnumId {
            get {
                return m_RouteEnumId;
            }
            set {
                CheckAttributeRestriction(3, value);
                value = WhitespaceUtils.Preserve(value);
                m_RouteEnumId = value;
            }
        }

        /// <summary>
        /// Optional alias, index 4.
        /// </summary>
        [AttributeInfoPrimitive(@"Alias", @"", @"IsValidAlias", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Alias {
            get {
                if (!m_IsValidAlias) {
                    throw new LtInvalidStateException("The Property Alias is not valid. Set AliasValid = true");
                }
                return m_Alias;
            }
            set {
                CheckAttributeRestriction(4, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidAlias = true;
                m_Alias = value;
            }
        }

        public bool IsValidAlias {
            get { return m_IsValidAlias; }
            set {
                if (value != m_IsValidAlias) {
                    Alias = @"";
                    m_IsValidAlias = value;
                }
            }
        }

        /// <summary>
        /// Optional dose text, index 5, with its whitespace kept.
        /// </summary>
        [AttributeInfoPrimitive(@"DoseAndUnit", @"", @"IsValidDoseAndUnit", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string DoseAndUnit {
            get {
                if (!m_IsValidDoseAndUnit) {
                    throw new LtInvalidStateException("The Property DoseAndUnit is not valid. Set DoseAndUnitValid = true");
                }
                return m_DoseAndUnit;
            }
            set {
                CheckAttributeRestriction(5, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidDoseAndUnit = true;
                m_DoseAndUnit = value;
            }
        }

        public bool IsValidDoseAndUnit {
            get { return m_IsValidDoseAndUnit; }
            set {
                if (value != m_IsValidDoseAndUnit) {
                    DoseAndUnit = @"";
                    m_IsValidDoseAndUnit = value;
                }
            }
        }

        /// <summary>
        /// A double with the Collapse whitespace rule in the metadata; the setter checks it under
        /// index 6.
        /// </summary>
        [AttributeInfoPrimitive(@"Dose_ISO", @"", @"IsValidDose_ISO", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public double Dose_ISO {
            get {
                if (!m_IsValidDose_ISO) {
                    throw new LtInvalidStateException("The Property Dose_ISO is not valid. Set Dose_ISOValid = true");
                }
                return m_Dose_ISO;
            }
            set {
                CheckAttributeRestriction(6, value);
                m_IsValidDose_ISO = true;
                m_Dose_ISO = value;
            }
        }

        /// <summary>
        /// The reset runs through the setter before the flag is written. Turning the flag on
        /// therefore stores a dose of 0, and turning it off discards the previous dose.
        /// </summary>
        public bool IsValidDose_ISO {
            get { return m_IsValidDose_ISO; }
            set {
                if (value != m_IsValidDose_ISO) {
                    Dose_ISO = 0;
                    m_IsValidDose_ISO = value;
                }
            }
        }

        /// <summary>
        /// Optional flag value, index 7. A present Started can be true or false.
        /// </summary>
        [AttributeInfoPrimitive(@"Started", @"", @"IsValidStarted", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool Started {
            get {
                if (!m_IsValidStarted) {
                    throw new LtInvalidStateException("The Property Started is not valid. Set StartedValid = true");
                }
                return m_Started;
            }
            set {
                CheckAttributeRestriction(7, value);
                m_IsValidStarted = true;
                m_Started = value;
            }
        }

        /// <summary>
        /// Turning it on yields Started = false; turning it off stores false and clears the flag.
        /// </summary>
        public bool IsValidStarted {
            get { return m_IsValidStarted; }
            set {
                if (value != m_IsValidStarted) {
                    Started = false;
                    m_IsValidStarted = value;
                }
            }
        }

        /// <summary>
        /// Optional grade, index 8, the last attribute of this class.
        /// </summary>
        [AttributeInfoPrimitive(@"NumericGrade", @"", @"IsValidNumericGrade", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int NumericGrade {
            get {
                if (!m_IsValidNumericGrade) {
                    throw new LtInvalidStateException("The Property NumericGrade is not valid. Set NumericGradeValid = true");
                }
                return m_NumericGrade;
            }
            set {
                CheckAttributeRestriction(8, value);
                m_IsValidNumericGrade = true;
                m_NumericGrade = value;
            }
        }

        /// <summary>
        /// Same pattern as EventType: enabling gives a grade of 0, and disabling drops the stored
        /// grade.
        /// </summary>
        public bool IsValidNumericGrade {
            get { return m_IsValidNumericGrade; }
            set {
                if (value != m_IsValidNumericGrade) {
                    NumericGrade = 0;
                    m_IsValidNumericGrade = value;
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
    /// The start of a fast-forward over the given number of seconds.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"FastForwardStartType", @"", true, false, ConversionType.type_none, null, false)]
    public class FastForwardStartType : XmlCommonBase {

        /// <summary>
        /// Reporter is optional here, unlike InstructorFeedbackType and the event types, where
        /// Reporter has no flag.
        /// </summary>
        protected string m_Reporter;
        protected bool m_IsValidReporter;
        /// <summary>
        /// Required number of seconds, readable at once and 0 after Init.
        /// </summary>
        protected int m_Seconds;

        public FastForwardStartType() {
            _elementName = "FastForwardStartType";
            Init();
        }

        public FastForwardStartType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Reporter = @"";
            m_IsValidReporter = false;
            m_Seconds = 0;
        }

        /// <summary>
        /// Three plain fields, so a field-by-field copy is complete; an absent Reporter stays
        /// absent.
        /// </summary>
        public override object Clone() {
            FastForwardStartType clone = new FastForwardStartType(_elementName);
            clone.m_Reporter = m_Reporter;
            clone.m_IsValidReporter = m_IsValidReporter;
            clone.m_Seconds = m_Seconds;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Optional attribute at index 0, tied to IsValidReporter.
        /// </summary>
        [AttributeInfoPrimitive(@"Reporter", @"", @"IsValidReporter", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Reporter {
            get {
                if (!m_IsValidReporter) {
                    throw new LtInvalidStateException("The Property Reporter is not valid. Set ReporterValid = true");
                }
                return m_Reporter;
            }
            set {
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidReporter = true;
                m_Reporter = value;
            }
        }

        /// <summary>
        /// Turning it on gives an empty Reporter. Turning it off clears the text before the flag
        /// goes false.
        /// </summary>
        public bool IsValidReporter {
            get { return m_IsValidReporter; }
            set {
                if (value != m_IsValidReporter) {
                    Reporter = @"";
                    m_IsValidReporter = value;
                }
            }
        }

        /// <summary>
        /// Collapse whitespace rule and index 1. There is no presence flag, so an object never
        /// given Seconds reports 0.
        /// </summary>
        [AttributeInfoPrimitive(@"Seconds", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int Seconds {
            get {
                return m_Seconds;
            }
            set {
                CheckAttributeRestriction(1, value);
                m_Seconds = value;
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
    /// The end of a fast-forward, with the time that really elapsed.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"FastForwardStopType", @"", true, false, ConversionType.type_none, null, false)]
    public class FastForwardStopType : XmlCommonBase {

        /// <summary>
        /// Seconds is optional here, while in FastForwardStartType it is required, so check
        /// IsValidSeconds before reading it.
        /// </summary>
        protected int m_Seconds;
        protected bool m_IsValidSeconds;
        /// <summary>
        /// Required elapsed time. It is stored in a long, so it can hold values beyond the int
        /// range that Seconds has.
        /// </summary>
        protected long m_ReallyElapsed_msec;

        public FastForwardStopType() {
            _elementName = "FastForwardStopType";
            Init();
        }

        public FastForwardStopType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Seconds = 0;
            m_IsValidSeconds = false;
            m_ReallyElapsed_msec = 0;
        }

        /// <summary>
        /// Copies the value, its flag and the elapsed time. An absent Seconds stays absent in the
        /// copy.
        /// </summary>
        public override object Clone() {
            FastForwardStopType clone = new FastForwardStopType(_elementName);
            clone.m_Seconds = m_Seconds;
            clone.m_IsValidSeconds = m_IsValidSeconds;
            clone.m_ReallyElapsed_msec = m_ReallyElapsed_msec;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Optional attribute, index 0, with the Collapse whitespace rule.
        /// </summary>
        [AttributeInfoPrimitive(@"Seconds", @"", @"IsValidSeconds", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int Seconds {
            get {
                if (!m_IsValidSeconds) {
                    throw new LtInvalidStateException("The Property Seconds is not valid. Set SecondsValid = true");
                }
                return m_Seconds;
            }
            set {
                CheckAttributeRestriction(0, value);
                m_IsValidSeconds = true;
                m_Seconds = value;
            }
        }

        /// <summary>
        /// Turning the flag on stores 0 seconds; turning it off resets the value to 0 and then
        /// clears the flag.
        /// </summary>
        public bool IsValidSeconds {
            get { return m_IsValidSeconds; }
            set {
                if (value != m_IsValidSeconds) {
                    Seconds = 0;
                    m_IsValidSeconds = value;
                }
            }
        }

        /// <summary>
        /// Required attribute at index 1, always readable and 0 after Init.
        /// </summary>
        [AttributeInfoPrimitive(@"ReallyElapsed_msec", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public long ReallyElapsed_msec {
            get {
                return m_ReallyElapsed_msec;
            }
            set {
                CheckAttributeRestriction(1, value);
                m_ReallyElapsed_msec = value;
            }
        }

        public override string Namespace {
            get { return @""; }
        }

        /// <summary>
        /// Returns this object as its base, like every other class in the file.
        /// </summary>
        public override XmlObjectBase GetBase() {
            return this;
        }
    }
}
