using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;
using Zalrevel.ScenarioFileLib.Xml;

namespace Zalrevel.ScenarioFileLib {

    /// <summary>
    /// The frames of an event view.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ExecutionElementsType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class ExecutionElementsType : XmlCommonBase {

        protected XmlObjectCollection<ExecutionElementType> m_ExecutionElementCol;

        public ExecutionElementsType() {
            _elementName = "ExecutionElementsType";
            Init();
        }

        public ExecutionElementsType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_ExecutionElementCol = new XmlObjectCollection<ExecutionElementType>("ExecutionElement", "", 0, -1, false);
        }

        public override object Clone() {
            ExecutionElementsType clone = new ExecutionElementsType(_elementName);
            clone.m_ExecutionElementCol.Clear();
            foreach (ExecutionElementType item in m_ExecutionElementCol) {
                clone.m_ExecutionElementCol.Add((ExecutionElementType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsCol(@"ExecutionElement", @"", XmlElementType.Element)]
        public XmlObjectCollection<ExecutionElementType> ExecutionElementCol {
            get { return m_ExecutionElementCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// A frame, by its storage id, with the responses set on entering it.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ExecutionElementType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class ExecutionElementType : XmlCommonBase {

        protected uint m_StorageId;
        protected ResponseGroupType m_EntryResponse;

        public ExecutionElementType() {
            _elementName = "ExecutionElementType";
            Init();
        }

        public ExecutionElementType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_StorageId = 0;
            m_EntryResponse = null;
        }

        public override object Clone() {
            ExecutionElementType clone = new ExecutionElementType(_elementName);
            clone.m_StorageId = m_StorageId;
            clone.m_EntryResponse = null;
            if (m_EntryResponse != null) {
                clone.m_EntryResponse = (ResponseGroupType)m_EntryResponse.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"StorageId", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public uint StorageId {
            get {
                return m_StorageId;
            }
            set {
                CheckAttributeRestriction(0, value);
                m_StorageId = value;
            }
        }

        [ElementInfoSeqClsOpt(@"EntryResponse", @"", XmlElementType.Element, typeof(ResponseGroupType))]
        public ResponseGroupType EntryResponse {
            get { return m_EntryResponse; }
            set {
                if (value != null) {
                    SetElementName(value, "EntryResponse");
                }
                m_EntryResponse = value;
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
    /// A group of responses the simulator sets together.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ResponseGroupType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class ResponseGroupType : XmlCommonBase {

        protected ResponsesType m_Responses;

        public ResponseGroupType() {
            _elementName = "ResponseGroupType";
            Init();
        }

        public ResponseGroupType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Responses = null;
        }

        public override object Clone() {
            ResponseGroupType clone = new ResponseGroupType(_elementName);
            clone.m_Responses = null;
            if (m_Responses != null) {
                clone.m_Responses = (ResponsesType)m_Responses.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsOpt(@"Responses", @"", XmlElementType.Element, typeof(ResponsesType))]
        public ResponsesType Responses {
            get { return m_Responses; }
            set {
                if (value != null) {
                    SetElementName(value, "Responses");
                }
                m_Responses = value;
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
    /// The responses of a group, by kind.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ResponsesType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class ResponsesType : XmlCommonBase {

        protected SingleValueResponsesType m_SingleValueResponses;

        public ResponsesType() {
            _elementName = "ResponsesType";
            Init();
        }

        public ResponsesType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_SingleValueResponses = null;
        }

        public override object Clone() {
            ResponsesType clone = new ResponsesType(_elementName);
            clone.m_SingleValueResponses = null;
            if (m_SingleValueResponses != null) {
                clone.m_SingleValueResponses = (SingleValueResponsesType)m_SingleValueResponses.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsOpt(@"SingleValueResponses", @"", XmlElementType.Element, typeof(SingleValueResponsesType))]
        public SingleValueResponsesType SingleValueResponses {
            get { return m_SingleValueResponses; }
            set {
                if (value != null) {
                    SetElementName(value, "SingleValueResponses");
                }
                m_SingleValueResponses = value;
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
    /// Responses that each set one value.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"SingleValueResponsesType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class SingleValueResponsesType : XmlCommonBase {

        protected XmlObjectCollection<SingleValueResponseType> m_SingleValueResponseCol;

        public SingleValueResponsesType() {
            _elementName = "SingleValueResponsesType";
            Init();
        }

        public SingleValueResponsesType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_SingleValueResponseCol = new XmlObjectCollection<SingleValueResponseType>("SingleValueResponse", "", 0, -1, false);
        }

        public override object Clone() {
            SingleValueResponsesType clone = new SingleValueResponsesType(_elementName);
            clone.m_SingleValueResponseCol.Clear();
            foreach (SingleValueResponseType item in m_SingleValueResponseCol) {
                clone.m_SingleValueResponseCol.Add((SingleValueResponseType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsCol(@"SingleValueResponse", @"", XmlElementType.Element)]
        public XmlObjectCollection<SingleValueResponseType> SingleValueResponseCol {
            get { return m_SingleValueResponseCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// A response (AllResponsesEnum id) and the value it is set to.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"SingleValueResponseType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class SingleValueResponseType : XmlCommonBase {

        protected string m_Id;
        protected string m_NewValue;

        public SingleValueResponseType() {
            _elementName = "SingleValueResponseType";
            Init();
        }

        public SingleValueResponseType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Id = @"";
            m_NewValue = @"";
        }

        public override object Clone() {
            SingleValueResponseType clone = new SingleValueResponseType(_elementName);
            clone.m_Id = m_Id;
            clone.m_NewValue = m_NewValue;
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

        [AttributeInfoPrimitive(@"NewValue", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string NewValue {
            get {
                return m_NewValue;
            }
            set {
                CheckAttributeRestriction(1, value);
                value = WhitespaceUtils.Preserve(value);
                m_NewValue = value;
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
    /// The conditions of a handler.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ConditionsType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class ConditionsType : XmlCommonBase {

        protected XmlObjectCollection<AnyConditionType> m_ConditionCol;

        public ConditionsType() {
            _elementName = "ConditionsType";
            Init();
        }

        public ConditionsType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_ConditionCol = new XmlObjectCollection<AnyConditionType>("Condition", "", 0, -1, false);
        }

        public override object Clone() {
            ConditionsType clone = new ConditionsType(_elementName);
            clone.m_ConditionCol.Clear();
            foreach (AnyConditionType item in m_ConditionCol) {
                clone.m_ConditionCol.Add((AnyConditionType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsCol(@"Condition", @"", XmlElementType.Element)]
        public XmlObjectCollection<AnyConditionType> ConditionCol {
            get { return m_ConditionCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// One condition, of one of the condition kinds.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Choice, XmlObjectBase.XmlElementType.Element, @"AnyConditionType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class AnyConditionType : XmlCommonBase {

        protected TimeoutConditionType m_TimeoutCondition;
        protected string _validElement;

        public AnyConditionType() {
            _elementName = "AnyConditionType";
            Init();
        }

        public AnyConditionType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_TimeoutCondition = new TimeoutConditionType("TimeoutCondition");
            _validElement = @"";
        }

        public override object Clone() {
            AnyConditionType clone = new AnyConditionType(_elementName);
            clone.m_TimeoutCondition = null;
            if (m_TimeoutCondition != null) {
                clone.m_TimeoutCondition = (TimeoutConditionType)m_TimeoutCondition.Clone();
            }
            clone._validElement = _validElement;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoChoiceClsOpt(@"TimeoutCondition", @"", XmlElementType.Element, typeof(TimeoutConditionType))]
        public TimeoutConditionType TimeoutCondition {
            get { return m_TimeoutCondition; }
            set {
                ClearChoice(value == null ? "" : "TimeoutCondition");
                if (value == null) {
                    m_TimeoutCondition = null;
                    return;
                }
                if (value != null) {
                    SetElementName(value, "TimeoutCondition");
                }
                m_TimeoutCondition = value;
            }
        }

        protected void ClearChoice(string selectedElement) {
            m_TimeoutCondition = null;
            _validElement = selectedElement;
        }

        public string ChoiceSelectedElement {
            get { return _validElement; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// A condition on a timer: true once it passes the given seconds.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"TimeoutConditionType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class TimeoutConditionType : XmlCommonBase, IConditionType {

        protected string m_TimerId;
        protected Enumerations.TimeoutOperatorEnum m_TestOperator;
        protected Enumerations.TimeoutEnum m_TypeOfTimeout;
        protected uint m_Seconds;

        public TimeoutConditionType() {
            _elementName = "TimeoutConditionType";
            Init();
        }

        public TimeoutConditionType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_TimerId = @"";
            m_TestOperator = Enumerations.TimeoutOperatorEnum.GreaterThan;
            m_TypeOfTimeout = Enumerations.TimeoutEnum.Accumulated;
            m_Seconds = 0;
        }

        public override object Clone() {
            TimeoutConditionType clone = new TimeoutConditionType(_elementName);
            clone.m_TimerId = m_TimerId;
            clone.m_TestOperator = m_TestOperator;
            clone.m_TypeOfTimeout = m_TypeOfTimeout;
            clone.m_Seconds = m_Seconds;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"TimerId", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string TimerId {
            get {
                return m_TimerId;
            }
            set {
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_TimerId = value;
            }
        }

        [AttributeInfoEnum(@"TestOperator", @"", typeof(Enumerations), @"TimeoutOperatorEnumFromString", @"TimeoutOperatorEnumToString", null)]
        public Enumerations.TimeoutOperatorEnum TestOperator {
            get {
                return m_TestOperator;
            }
            set {
                m_TestOperator = value;
            }
        }

        [AttributeInfoEnum(@"TypeOfTimeout", @"", typeof(Enumerations), @"TimeoutEnumFromString", @"TimeoutEnumToString", null)]
        public Enumerations.TimeoutEnum TypeOfTimeout {
            get {
                return m_TypeOfTimeout;
            }
            set {
                m_TypeOfTimeout = value;
            }
        }

        [AttributeInfoPrimitive(@"Seconds", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public uint Seconds {
            get {
                return m_Seconds;
            }
            set {
                CheckAttributeRestriction(3, value);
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
}
