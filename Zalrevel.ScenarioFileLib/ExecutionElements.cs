/*
 * These classes map parts of a scenario file's XML to objects: a list of frames, each with a
 * storage id and an optional group of responses set on entry; the eight response kinds; handler
 * conditions; and user-defined variables. Every class follows the same pattern: both constructors
 * set `_elementName` and then call `Init`, which resets every field to its default. `Clone` makes
 * a deep copy by building a new instance under the same element name and cloning each non-null
 * child or collection item. Child setters rename the assigned object to the element name of its
 * slot. Attribute setters run `CheckAttributeRestriction` with the attribute's position before
 * storing the value.
 */
using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;
using Zalrevel.ScenarioFileLib.Xml;

namespace Zalrevel.ScenarioFileLib {

    /// <summary>
    /// The frames of an event view.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ExecutionElementsType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class ExecutionElementsType : XmlCommonBase {

        /// <summary>
        /// Holds the frames in document order. `Init` creates the collection and the property only
        /// returns it, so callers add and remove items rather than replace the collection. Its
        /// element name "ExecutionElement" is the name each item is read and written under.
        /// </summary>
        protected XmlObjectCollection<ExecutionElementType> m_ExecutionElementCol;

        /// <summary>
        /// The type name is the default element name. A parent that holds this object under another
        /// name uses the string constructor, or renames it through `SetElementName`.
        /// </summary>
        public ExecutionElementsType() {
            _elementName = "ExecutionElementsType";
            Init();
        }

        /// <summary>
        /// Sets `_elementName` before `Init`, because `Init` and later serialization work on an
        /// object whose name is already fixed. `Clone` uses this constructor so a copy keeps the
        /// original's element name.
        /// </summary>
        public ExecutionElementsType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Runs from both constructors after the element name is set. Calling it again replaces the
        /// collection with a new empty one, which drops every frame the object held.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_ExecutionElementCol = new XmlObjectCollection<ExecutionElementType>("ExecutionElement", "", 0, -1, false);
        }

        /// <summary>
        /// The copy's collection is emptied and then filled with a clone of each item, in the same
        /// order. Changing a frame in the copy leaves the original frame as it was.
        /// </summary>
        public override object Clone() {
            ExecutionElementsType clone = new ExecutionElementsType(_elementName);
            clone.m_ExecutionElementCol.Clear();
            foreach (ExecutionElementType item in m_ExecutionElementCol) {
                clone.m_ExecutionElementCol.Add((ExecutionElementType)item.Clone());
            }
            return clone;
        }

        /// <summary>
        /// An empty target namespace means these elements are read and written without a namespace.
        /// Every class in this file returns the same value.
        /// </summary>
        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Tells the XML runtime that this collection is written as a run of repeated
        /// "ExecutionElement" elements inside this element's sequence.
        /// </summary>
        [ElementInfoSeqClsCol(@"ExecutionElement", @"", XmlElementType.Element)]
        public XmlObjectCollection<ExecutionElementType> ExecutionElementCol {
            get { return m_ExecutionElementCol; }
        }

        /// <summary>
        /// Returns the same empty namespace as `TargetNamespace`, so callers see the element as
        /// unqualified.
        /// </summary>
        public override string Namespace {
            get { return @""; }
        }

        /// <summary>
        /// Returns this instance itself, the object the runtime works on for this element.
        /// </summary>
        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// A frame, by its storage id, with the responses set on entering it.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ExecutionElementType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class ExecutionElementType : XmlCommonBase {

        /// <summary>
        /// The frame's storage id. Because it is a `uint`, negative values cannot be stored. `Init`
        /// sets it to 0.
        /// </summary>
        protected uint m_StorageId;
        /// <summary>
        /// Null means the frame has no EntryResponse element. `Init` starts it as null, unlike the
        /// collections, which start as empty objects.
        /// </summary>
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
            // Copies the storage id by value and deep-clones the entry response only when one is
            // present. A frame without responses therefore gives a copy that also has none.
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

        /// <summary>
        /// Registered with the Collapse whitespace rule, unlike the string attributes in this file,
        /// which use Preserve.
        /// </summary>
        [AttributeInfoPrimitive(@"StorageId", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public uint StorageId {
            get {
                return m_StorageId;
            }
            set {
                // The first argument is the attribute's position among the class's attributes: 0
                // here, 3 for `Seconds` after `TimerId`, `TestOperator` and `TypeOfTimeout`. The
                // check runs before the field is assigned.
                CheckAttributeRestriction(0, value);
                m_StorageId = value;
            }
        }

        /// <summary>
        /// Marks `EntryResponse` as an optional child element of type `ResponseGroupType` within
        /// the sequence.
        /// </summary>
        [ElementInfoSeqClsOpt(@"EntryResponse", @"", XmlElementType.Element, typeof(ResponseGroupType))]
        public ResponseGroupType EntryResponse {
            get { return m_EntryResponse; }
            // Renames a non-null value to "EntryResponse", so a group built under any other name
            // is written under this one. Assigning null removes the element and skips the rename.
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

        /// <summary>
        /// The group's only child. Null means the group has no Responses element, which is what
        /// `Init` gives.
        /// </summary>
        protected ResponsesType m_Responses;

        public ResponseGroupType() {
            _elementName = "ResponseGroupType";
            Init();
        }

        public ResponseGroupType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Leaves `m_Responses` null. A new group therefore has no responses until one is assigned.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Responses = null;
        }

        /// <summary>
        /// Deep-clones the `Responses` child when present, so editing a response kind in the copy
        /// does not reach the original group.
        /// </summary>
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
            // Renames a non-null value to "Responses" before storing it. A `ResponsesType` made
            // with its default name "ResponsesType" is still written as Responses once assigned
            // here.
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

        /// <summary>
        /// Each response kind is its own optional child, and null means the element is absent.
        /// Three slots share `SingleValueResponsesType`, and two each share `FileResponseType` and
        /// `NameListType`. The element name each setter assigns is therefore what tells same-typed
        /// kinds apart in the file.
        /// </summary>
        protected CommentResponsesType m_CommentResponses;
        protected FileResponseType m_HandlerResponse;
        protected SingleValueResponsesType m_TimerVariableResponses;
        protected SingleValueResponsesType m_UserDefinedVariableResponses;
        protected NameListType m_MediaResponses;
        protected SingleValueResponsesType m_SingleValueResponses;
        protected FileResponseType m_TrendResponse;
        protected NameListType m_VocalSoundResponses;

        public ResponsesType() {
            _elementName = "ResponsesType";
            Init();
        }

        public ResponsesType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Sets all eight kinds to null, so a new `ResponsesType` is written with no child
        /// elements.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_CommentResponses = null;
            m_HandlerResponse = null;
            m_TimerVariableResponses = null;
            m_UserDefinedVariableResponses = null;
            m_MediaResponses = null;
            m_SingleValueResponses = null;
            m_TrendResponse = null;
            m_VocalSoundResponses = null;
        }

        /// <summary>
        /// Each of the eight children is cloned on its own: first set to null, then cloned if the
        /// source has it. A source with only `TrendResponse` gives a copy with only a cloned
        /// `TrendResponse`.
        /// </summary>
        public override object Clone() {
            ResponsesType clone = new ResponsesType(_elementName);
            clone.m_CommentResponses = null;
            if (m_CommentResponses != null) {
                clone.m_CommentResponses = (CommentResponsesType)m_CommentResponses.Clone();
            }
            clone.m_HandlerResponse = null;
            if (m_HandlerResponse != null) {
                clone.m_HandlerResponse = (FileResponseType)m_HandlerResponse.Clone();
            }
            clone.m_TimerVariableResponses = null;
            if (m_TimerVariableResponses != null) {
                clone.m_TimerVariableResponses = (SingleValueResponsesType)m_TimerVariableResponses.Clone();
            }
            clone.m_UserDefinedVariableResponses = null;
            if (m_UserDefinedVariableResponses != null) {
                clone.m_UserDefinedVariableResponses = (SingleValueResponsesType)m_UserDefinedVariableResponses.Clone();
            }
            clone.m_MediaResponses = null;
            if (m_MediaResponses != null) {
                clone.m_MediaResponses = (NameListType)m_MediaResponses.Clone();
            }
            clone.m_SingleValueResponses = null;
            if (m_SingleValueResponses != null) {
                clone.m_SingleValueResponses = (SingleValueResponsesType)m_SingleValueResponses.Clone();
            }
            clone.m_TrendResponse = null;
            if (m_TrendResponse != null) {
                clone.m_TrendResponse = (FileResponseType)m_TrendResponse.Clone();
            }
            clone.m_VocalSoundResponses = null;
            if (m_VocalSoundResponses != null) {
                clone.m_VocalSoundResponses = (NameListType)m_VocalSoundResponses.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Each setter below follows the same rule: a non-null value is renamed to its slot's
        /// element name, and null just empties the slot.
        /// </summary>
        [ElementInfoSeqClsOpt(@"CommentResponses", @"", XmlElementType.Element, typeof(CommentResponsesType))]
        public CommentResponsesType CommentResponses {
            get { return m_CommentResponses; }
            set {
                if (value != null) {
                    SetElementName(value, "CommentResponses");
                }
                m_CommentResponses = value;
            }
        }

        /// <summary>
        /// `HandlerResponse` and `TrendResponse` hold the same `FileResponseType`; only the element
        /// name assigned by the setter separates them.
        /// </summary>
        [ElementInfoSeqClsOpt(@"HandlerResponse", @"", XmlElementType.Element, typeof(FileResponseType))]
        public FileResponseType HandlerResponse {
            get { return m_HandlerResponse; }
            set {
                if (value != null) {
                    SetElementName(value, "HandlerResponse");
                }
                m_HandlerResponse = value;
            }
        }

        [ElementInfoSeqClsOpt(@"TimerVariableResponses", @"", XmlElementType.Element, typeof(SingleValueResponsesType))]
        public SingleValueResponsesType TimerVariableResponses {
            get { return m_TimerVariableResponses; }
            set {
                if (value != null) {
                    SetElementName(value, "TimerVariableResponses");
                }
                m_TimerVariableResponses = value;
            }
        }

        [ElementInfoSeqClsOpt(@"UserDefinedVariableResponses", @"", XmlElementType.Element, typeof(SingleValueResponsesType))]
        public SingleValueResponsesType UserDefinedVariableResponses {
            get { return m_UserDefinedVariableResponses; }
            set {
                if (value != null) {
                    SetElementName(value, "UserDefinedVariableResponses");
                }
                m_UserDefinedVariableResponses = value;
            }
        }

        [ElementInfoSeqClsOpt(@"MediaResponses", @"", XmlElementType.Element, typeof(NameListType))]
        public NameListType MediaResponses {
            get { return m_MediaResponses; }
            set {
                if (value != null) {
                    SetElementName(value, "MediaResponses");
                }
                m_MediaResponses = value;
            }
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

        [ElementInfoSeqClsOpt(@"TrendResponse", @"", XmlElementType.Element, typeof(FileResponseType))]
        public FileResponseType TrendResponse {
            get { return m_TrendResponse; }
            set {
                if (value != null) {
                    SetElementName(value, "TrendResponse");
                }
                m_TrendResponse = value;
            }
        }

        [ElementInfoSeqClsOpt(@"VocalSoundResponses", @"", XmlElementType.Element, typeof(NameListType))]
        public NameListType VocalSoundResponses {
            get { return m_VocalSoundResponses; }
            set {
                if (value != null) {
                    SetElementName(value, "VocalSoundResponses");
                }
                m_VocalSoundResponses = value;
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

        /// <summary>
        /// Holds the single-value responses in order. `Init` creates it empty, and its items are
        /// read and written as repeated "SingleValueResponse" elements.
        /// </summary>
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

        /// <summary>
        /// Copies each response by cloning it. Since `SingleValueResponseType` holds only strings,
        /// the copy's items are independent of the original's.
        /// </summary>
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

        /// <summary>
        /// The id of the response to set, held as a string and empty by default.
        /// </summary>
        protected string m_Id;
        /// <summary>
        /// The value the response is set to, also kept as text and empty by default.
        /// </summary>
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

        /// <summary>
        /// Copies both strings. Strings cannot be changed in place, so the copy shares no state
        /// that could change.
        /// </summary>
        public override object Clone() {
            SingleValueResponseType clone = new SingleValueResponseType(_elementName);
            clone.m_Id = m_Id;
            clone.m_NewValue = m_NewValue;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Preserve keeps the attribute text as written, with no trimming or collapsing of
        /// whitespace.
        /// </summary>
        [AttributeInfoPrimitive(@"Id", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Id {
            get {
                return m_Id;
            }
            set {
                // Position 0 is checked against the raw value, and then `WhitespaceUtils.Preserve`
                // is applied before the value is stored.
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
                // `NewValue` is the second attribute, so its restriction check uses position 1.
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

        /// <summary>
        /// The handler's conditions in order. Each item is an `AnyConditionType` written as a
        /// "Condition" element, and the collection starts empty.
        /// </summary>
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

        /// <summary>
        /// Clones each condition, which in turn clones whichever timeout or event condition it
        /// holds.
        /// </summary>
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

        /// <summary>
        /// With `m_EventCondition`, this is one of the two arms of the choice. The setters keep at
        /// most one of them non-null.
        /// </summary>
        protected TimeoutConditionType m_TimeoutCondition;
        protected EventConditionType m_EventCondition;
        /// <summary>
        /// The name of the chosen element: "TimeoutCondition", "EventCondition", or empty when no
        /// arm was set through a setter. `ChoiceSelectedElement` exposes it.
        /// </summary>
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
            // `Init` creates a `TimeoutCondition` named "TimeoutCondition" but leaves
            // `_validElement` empty. A new instance therefore returns a timeout condition from its
            // getter while `ChoiceSelectedElement` is "".
            m_TimeoutCondition = new TimeoutConditionType("TimeoutCondition");
            m_EventCondition = null;
            _validElement = @"";
        }

        /// <summary>
        /// Copies both arms and `_validElement` directly, without the setters. The copy has the
        /// same state as the source, including the default timeout with an empty selection.
        /// </summary>
        public override object Clone() {
            AnyConditionType clone = new AnyConditionType(_elementName);
            clone.m_TimeoutCondition = null;
            if (m_TimeoutCondition != null) {
                clone.m_TimeoutCondition = (TimeoutConditionType)m_TimeoutCondition.Clone();
            }
            clone.m_EventCondition = null;
            if (m_EventCondition != null) {
                clone.m_EventCondition = (EventConditionType)m_EventCondition.Clone();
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
                // `ClearChoice` nulls both arms and records the selection before the new value is
                // stored. With an `EventCondition` set, assigning a timeout leaves
                // `EventCondition` null and the selection as "TimeoutCondition".
                ClearChoice(value == null ? "" : "TimeoutCondition");
                // Assigning null leaves both arms null and the selection empty, so the condition
                // holds neither kind.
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

        [ElementInfoChoiceClsOpt(@"EventCondition", @"", XmlElementType.Element, typeof(EventConditionType))]
        public EventConditionType EventCondition {
            get { return m_EventCondition; }
            set {
                // Mirrors the `TimeoutCondition` setter: any existing timeout is dropped, and the
                // selection becomes "EventCondition", or "" for null.
                ClearChoice(value == null ? "" : "EventCondition");
                if (value == null) {
                    m_EventCondition = null;
                    return;
                }
                if (value != null) {
                    SetElementName(value, "EventCondition");
                }
                m_EventCondition = value;
            }
        }

        /// <summary>
        /// Shared by both setters. It empties the choice and stores the name passed in, and that
        /// name is all `ChoiceSelectedElement` reports.
        /// </summary>
        protected void ClearChoice(string selectedElement) {
            m_TimeoutCondition = null;
            m_EventCondition = null;
            _validElement = selectedElement;
        }

        /// <summary>
        /// Read-only view of `_validElement`. Only `ClearChoice` and `Clone` change it.
        /// </summary>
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

        /// <summary>
        /// The id of the timer the condition tests, empty by default.
        /// </summary>
        protected string m_TimerId;
        /// <summary>
        /// The test operator. `Init` sets `GreaterThan`, matching the summary's "true once it
        /// passes the given seconds".
        /// </summary>
        protected Enumerations.TimeoutOperatorEnum m_TestOperator;
        /// <summary>
        /// The kind of timeout. `Init` sets `Accumulated`.
        /// </summary>
        protected Enumerations.TimeoutEnum m_TypeOfTimeout;
        /// <summary>
        /// The limit in whole seconds, as a `uint`, starting at 0.
        /// </summary>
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

        /// <summary>
        /// Every field is a value or a string, so copying them gives an independent condition.
        /// </summary>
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
                // `TimerId` is the first attribute, so its restriction check uses position 0.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_TimerId = value;
            }
        }

        /// <summary>
        /// Read and written through `TimeoutOperatorEnumFromString` and
        /// `TimeoutOperatorEnumToString` in `Enumerations`. The setter has no restriction check and
        /// stores any value of the enum.
        /// </summary>
        [AttributeInfoEnum(@"TestOperator", @"", typeof(Enumerations), @"TimeoutOperatorEnumFromString", @"TimeoutOperatorEnumToString", null)]
        public Enumerations.TimeoutOperatorEnum TestOperator {
            get {
                return m_TestOperator;
            }
            set {
                m_TestOperator = value;
            }
        }

        /// <summary>
        /// Converted through `TimeoutEnumFromString` and `TimeoutEnumToString`. The setter stores
        /// the value without a check.
        /// </summary>
        [AttributeInfoEnum(@"TypeOfTimeout", @"", typeof(Enumerations), @"TimeoutEnumFromString", @"TimeoutEnumToString", null)]
        public Enumerations.TimeoutEnum TypeOfTimeout {
            get {
                return m_TypeOfTimeout;
            }
            set {
                m_TypeOfTimeout = value;
            }
        }

        /// <summary>
        /// Registered with the Collapse whitespace rule, like `StorageId`, the other `uint`
        /// attribute in this file.
        /// </summary>
        [AttributeInfoPrimitive(@"Seconds", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public uint Seconds {
            get {
                return m_Seconds;
            }
            set {
                // Position 3 makes `Seconds` the fourth attribute, after `TimerId`, `TestOperator`
                // and `TypeOfTimeout`.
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

    /// <summary>
    /// A condition on an event: true when the event with the id occurs.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"EventConditionType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class EventConditionType : XmlCommonBase, IConditionType {

        /// <summary>
        /// The id of the event the condition waits for, empty by default.
        /// </summary>
        protected string m_EventId;

        public EventConditionType() {
            _elementName = "EventConditionType";
            Init();
        }

        public EventConditionType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_EventId = @"";
        }

        public override object Clone() {
            EventConditionType clone = new EventConditionType(_elementName);
            clone.m_EventId = m_EventId;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"EventId", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string EventId {
            get {
                return m_EventId;
            }
            set {
                // Runs the restriction check for the class's only attribute, position 0, and then
                // applies the Preserve whitespace rule.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_EventId = value;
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
    /// Comments written to the log when the group is set.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CommentResponsesType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class CommentResponsesType : XmlCommonBase {

        /// <summary>
        /// The comments in order, each a `TranslatableStringType` written as a "Comment" element.
        /// The collection starts empty.
        /// </summary>
        protected XmlObjectCollection<TranslatableStringType> m_CommentCol;

        public CommentResponsesType() {
            _elementName = "CommentResponsesType";
            Init();
        }

        public CommentResponsesType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_CommentCol = new XmlObjectCollection<TranslatableStringType>("Comment", "", 0, -1, false);
        }

        /// <summary>
        /// Each comment is cloned, so editing a copied comment does not change the original group.
        /// </summary>
        public override object Clone() {
            CommentResponsesType clone = new CommentResponsesType(_elementName);
            clone.m_CommentCol.Clear();
            foreach (TranslatableStringType item in m_CommentCol) {
                clone.m_CommentCol.Add((TranslatableStringType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsCol(@"Comment", @"", XmlElementType.Element)]
        public XmlObjectCollection<TranslatableStringType> CommentCol {
            get { return m_CommentCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// A response that starts a file (a handler or a trend) by its name.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"FileResponseType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class FileResponseType : XmlCommonBase {

        /// <summary>
        /// The file's name as a string, empty by default. The same type serves both the handler and
        /// the trend slots.
        /// </summary>
        protected string m_FileName;

        public FileResponseType() {
            _elementName = "FileResponseType";
            Init();
        }

        public FileResponseType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_FileName = @"";
        }

        public override object Clone() {
            FileResponseType clone = new FileResponseType(_elementName);
            clone.m_FileName = m_FileName;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Whitespace in the name is preserved, so leading or trailing spaces in the attribute are
        /// kept in the stored value.
        /// </summary>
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
    /// The variables a scenario defines (timers and others).
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"UserDefinedVariablesType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class UserDefinedVariablesType : XmlCommonBase {

        /// <summary>
        /// The scenario's variables in order, written as repeated "UserDefinedVariable" elements.
        /// The collection starts empty.
        /// </summary>
        protected XmlObjectCollection<UserDefinedVariableType> m_UserDefinedVariableCol;

        public UserDefinedVariablesType() {
            _elementName = "UserDefinedVariablesType";
            Init();
        }

        public UserDefinedVariablesType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_UserDefinedVariableCol = new XmlObjectCollection<UserDefinedVariableType>("UserDefinedVariable", "", 0, -1, false);
        }

        /// <summary>
        /// Clones each variable. Since a variable holds only strings and an enum, the copy's
        /// variables are independent.
        /// </summary>
        public override object Clone() {
            UserDefinedVariablesType clone = new UserDefinedVariablesType(_elementName);
            clone.m_UserDefinedVariableCol.Clear();
            foreach (UserDefinedVariableType item in m_UserDefinedVariableCol) {
                clone.m_UserDefinedVariableCol.Add((UserDefinedVariableType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsCol(@"UserDefinedVariable", @"", XmlElementType.Element)]
        public XmlObjectCollection<UserDefinedVariableType> UserDefinedVariableCol {
            get { return m_UserDefinedVariableCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// A variable of the scenario: its id, type and initial value.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"UserDefinedVariableType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class UserDefinedVariableType : XmlCommonBase {

        /// <summary>
        /// The variable's id, empty by default.
        /// </summary>
        protected string m_Id;
        /// <summary>
        /// The variable's type. `Init` sets `Timer`, so a new variable is a timer until `Type` is
        /// set.
        /// </summary>
        protected Enumerations.VariableTypeEnum m_Type;
        /// <summary>
        /// The initial value, kept as text whatever the variable's type.
        /// </summary>
        protected string m_InitialValue;

        public UserDefinedVariableType() {
            _elementName = "UserDefinedVariableType";
            Init();
        }

        public UserDefinedVariableType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Id = @"";
            m_Type = Enumerations.VariableTypeEnum.Timer;
            m_InitialValue = @"";
        }

        public override object Clone() {
            UserDefinedVariableType clone = new UserDefinedVariableType(_elementName);
            clone.m_Id = m_Id;
            clone.m_Type = m_Type;
            clone.m_InitialValue = m_InitialValue;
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

        /// <summary>
        /// Converted through `VariableTypeEnumFromString` and `VariableTypeEnumToString` in
        /// `Enumerations`. The setter stores any enum value without a check.
        /// </summary>
        [AttributeInfoEnum(@"Type", @"", typeof(Enumerations), @"VariableTypeEnumFromString", @"VariableTypeEnumToString", null)]
        public Enumerations.VariableTypeEnum Type {
            get {
                return m_Type;
            }
            set {
                m_Type = value;
            }
        }

        [AttributeInfoPrimitive(@"InitialValue", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string InitialValue {
            get {
                return m_InitialValue;
            }
            set {
                // `InitialValue` is the third attribute, after `Id` and `Type`, so its check uses
                // position 2.
                CheckAttributeRestriction(2, value);
                value = WhitespaceUtils.Preserve(value);
                m_InitialValue = value;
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
