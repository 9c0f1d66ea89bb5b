/*
 * Holds one log item picked from nine possible child elements, as an XML choice where setting any
 * child through its property leaves the other eight null. Each setter first calls ClearChoice,
 * which nulls all nine fields and records the chosen name in _validElement, then renames the given
 * object's element with SetElementName and stores it. Clone rebuilds the object by cloning each
 * non-null child through its own Clone. Init runs from both constructors and touches Registration,
 * so the library's one-time setup happens before any instance is used.
 */
using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;

namespace Zalrevel.UnifiedLogLib {
    /// <summary>
    /// Marks the children as a choice group; type_none means the element carries no text value of
    /// its own, only the selected child.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Choice, XmlObjectBase.XmlElementType.Element, @"AnyLogItemType", @"", true, false, ConversionType.type_none, null, false)]
    public class AnyLogItemType : XmlCommonBase {

        /// <summary>
        /// One field per choice alternative; after any property setter runs, no more than one of
        /// these is non-null.
        /// </summary>
        protected ParameterValuesType m_InitialParameterValues;
        protected ParameterValuesType m_ParameterValues;
        protected CommentType m_Comment;
        protected InstructorFeedbackType m_InstructorFeedback;
        protected CompositeEventStartType m_CompositeEventStart;
        protected EventType m_Event;
        protected DrugEventType m_DrugEvent;
        protected FastForwardStartType m_FastForwardStart;
        protected FastForwardStopType m_FastForwardStop;
        /// <summary>
        /// Name of the selected alternative as recorded by ClearChoice; empty when nothing is
        /// selected.
        /// </summary>
        protected string _validElement;

         ///<summary>
         /// Default constructor
         ///</summary>
        public AnyLogItemType() {
            // Element name used when the object is written without a name from its parent.
            _elementName = "AnyLogItemType";
            Init();
        }

         ///<summary>
         /// Constructor that allows you to override the element name
         ///</summary>
        public AnyLogItemType(string elementName) {
            _elementName = elementName;
            Init();
        }

         /// <summary>
         /// Initialize - automatically called by constructor
         /// </summary>
        protected override void Init() {

            // Assigning to this static field forces Registration's static initializer, and so
            // RegisterLicense, to run first; the 1 it returned is simply overwritten with 0.
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_InitialParameterValues = null;
            m_ParameterValues = null;
            m_Comment = null;
            m_InstructorFeedback = null;
            m_CompositeEventStart = null;
            m_Event = null;
            m_DrugEvent = null;
            m_FastForwardStart = null;
            m_FastForwardStop = null;
            // Starts with no alternative selected, matching ChoiceSelectedElement returning an
            // empty string.
            _validElement = @"";
        }

        /// <summary>
        /// Clear any existing contents of the choice
        /// </summary>
        protected void ClearChoice(string selectedElement) {
            // Setters pass an empty name when clearing, so this leaves the object with every
            // alternative null and no selection.
            m_InitialParameterValues = null;
            m_ParameterValues = null;
            m_Comment = null;
            m_InstructorFeedback = null;
            m_CompositeEventStart = null;
            m_Event = null;
            m_DrugEvent = null;
            m_FastForwardStart = null;
            m_FastForwardStop = null;
            _validElement = selectedElement;
        }

        /// <summary>
        /// Creates a deep copy clone
        /// </summary>
        public override object Clone() {
            // The constructor runs Init, so every field starts null or empty before the copies
            // below are assigned.
            AnyLogItemType clone = new AnyLogItemType(_elementName);
            clone.m_InitialParameterValues = null;
            if (this.m_InitialParameterValues != null) {
                // Cloning the child rather than copying the reference means edits to the clone's
                // children never reach this object; a null child stays null.
                clone.m_InitialParameterValues = (ParameterValuesType) m_InitialParameterValues.Clone();
            }

            clone.m_ParameterValues = null;
            if (this.m_ParameterValues != null) {
                clone.m_ParameterValues = (ParameterValuesType) m_ParameterValues.Clone();
            }

            clone.m_Comment = null;
            if (this.m_Comment != null) {
                clone.m_Comment = (CommentType) m_Comment.Clone();
            }

            clone.m_InstructorFeedback = null;
            if (this.m_InstructorFeedback != null) {
                clone.m_InstructorFeedback = (InstructorFeedbackType) m_InstructorFeedback.Clone();
            }

            clone.m_CompositeEventStart = null;
            if (this.m_CompositeEventStart != null) {
                clone.m_CompositeEventStart = (CompositeEventStartType) m_CompositeEventStart.Clone();
            }

            clone.m_Event = null;
            if (this.m_Event != null) {
                clone.m_Event = (EventType) m_Event.Clone();
            }

            clone.m_DrugEvent = null;
            if (this.m_DrugEvent != null) {
                clone.m_DrugEvent = (DrugEventType) m_DrugEvent.Clone();
            }

            clone.m_FastForwardStart = null;
            if (this.m_FastForwardStart != null) {
                clone.m_FastForwardStart = (FastForwardStartType) m_FastForwardStart.Clone();
            }

            clone.m_FastForwardStop = null;
            if (this.m_FastForwardStop != null) {
                clone.m_FastForwardStop = (FastForwardStopType) m_FastForwardStop.Clone();
            }

            // Strings are immutable, so sharing the selection name between the two objects is
            // harmless.
            clone._validElement = _validElement;
            return clone;
        }

        ///<summary>
        /// The namespace for this element: = ""
        ///</summary>
        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoChoiceClsOpt(@"InitialParameterValues", @"", XmlElementType.Element, typeof(ParameterValuesType))]
        public ParameterValuesType InitialParameterValues {
            get {
                return m_InitialParameterValues;
            }
            set {
                // Clearing runs before the null check, so assigning null here clears whichever
                // alternative was selected, not only this one. Example: with Comment set, setting
                // InitialParameterValues to null leaves Comment null and ChoiceSelectedElement
                // empty.
                ClearChoice(value == null ? "" : "InitialParameterValues");
                if (value == null) {
                    m_InitialParameterValues = null;
                    return;
                }

                // Both this property and ParameterValues hold a ParameterValuesType, so the
                // element name set here is what tells the two apart when the child is written. The
                // caller's object itself is stored and renamed, so it should not also sit under
                // another parent.
                SetElementName(value, "InitialParameterValues");
                m_InitialParameterValues = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"ParameterValues", @"", XmlElementType.Element, typeof(ParameterValuesType))]
        public ParameterValuesType ParameterValues {
            get {
                return m_ParameterValues;
            }
            set {
                // Setting this after InitialParameterValues nulls InitialParameterValues and
                // changes ChoiceSelectedElement to "ParameterValues".
                ClearChoice(value == null ? "" : "ParameterValues");
                if (value == null) {
                    m_ParameterValues = null;
                    return;
                }

                // Renames the shared ParameterValuesType instance to this tag, overriding any name
                // it got from InitialParameterValues.
                SetElementName(value, "ParameterValues");
                m_ParameterValues = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"Comment", @"", XmlElementType.Element, typeof(CommentType))]
        public CommentType Comment {
            get {
                return m_Comment;
            }
            set {
                // As with the other alternatives, a non-null value replaces any earlier selection
                // and null clears every alternative.
                ClearChoice(value == null ? "" : "Comment");
                if (value == null) {
                    m_Comment = null;
                    return;
                }

                SetElementName(value, "Comment");
                m_Comment = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"InstructorFeedback", @"", XmlElementType.Element, typeof(InstructorFeedbackType))]
        public InstructorFeedbackType InstructorFeedback {
            get {
                return m_InstructorFeedback;
            }
            set {
                ClearChoice(value == null ? "" : "InstructorFeedback");
                if (value == null) {
                    m_InstructorFeedback = null;
                    return;
                }

                // The element name is taken from this property rather than from the child type's
                // default name.
                SetElementName(value, "InstructorFeedback");
                m_InstructorFeedback = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"CompositeEventStart", @"", XmlElementType.Element, typeof(CompositeEventStartType))]
        public CompositeEventStartType CompositeEventStart {
            get {
                return m_CompositeEventStart;
            }
            set {
                ClearChoice(value == null ? "" : "CompositeEventStart");
                if (value == null) {
                    m_CompositeEventStart = null;
                    return;
                }

                SetElementName(value, "CompositeEventStart");
                m_CompositeEventStart = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"Event", @"", XmlElementType.Element, typeof(EventType))]
        public EventType event_ {
            get {
                return m_Event;
            }
            set {
                // ChoiceSelectedElement reports "event_" for this alternative, while the child
                // element is renamed "Event" below; code that compares the selection name must use
                // "event_".
                ClearChoice(value == null ? "" : "event_");
                if (value == null) {
                    m_Event = null;
                    return;
                }

                SetElementName(value, "Event");
                m_Event = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"DrugEvent", @"", XmlElementType.Element, typeof(DrugEventType))]
        public DrugEventType DrugEvent {
            get {
                return m_DrugEvent;
            }
            set {
                // Example: setting DrugEvent while event_ holds a value nulls m_Event, so only the
                // drug event remains selected.
                ClearChoice(value == null ? "" : "DrugEvent");
                if (value == null) {
                    m_DrugEvent = null;
                    return;
                }

                SetElementName(value, "DrugEvent");
                m_DrugEvent = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"FastForwardStart", @"", XmlElementType.Element, typeof(FastForwardStartType))]
        public FastForwardStartType FastForwardStart {
            get {
                return m_FastForwardStart;
            }
            set {
                // The start and stop alternatives exclude each other too; setting this drops any
                // stored FastForwardStop.
                ClearChoice(value == null ? "" : "FastForwardStart");
                if (value == null) {
                    m_FastForwardStart = null;
                    return;
                }

                SetElementName(value, "FastForwardStart");
                m_FastForwardStart = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"FastForwardStop", @"", XmlElementType.Element, typeof(FastForwardStopType))]
        public FastForwardStopType FastForwardStop {
            get {
                return m_FastForwardStop;
            }
            set {
                // Null here clears the whole choice, including a FastForwardStart set earlier.
                ClearChoice(value == null ? "" : "FastForwardStop");
                if (value == null) {
                    m_FastForwardStop = null;
                    return;
                }

                SetElementName(value, "FastForwardStop");
                m_FastForwardStop = value;
            }
        }

        ///<summary>
        /// Selects the currently selected element
        ///</summary>
        public string ChoiceSelectedElement {
            // Returns the name given to ClearChoice by the last property set, or an empty string
            // after construction or after any alternative was set to null.
            get {
                return _validElement;
            }
        }

        ///<summary>
        /// The namespace of this element
        ///</summary>
        public override string Namespace {
            get { return @""; }
        }

        ///<summary>
        /// Get a reference to the base LtXmlObject class (always the base of an xml object)
        ///</summary>
        ///<returns>
        /// An abstract type of the base class
        ///</returns>
        public override XmlObjectBase GetBase() {
            // Returns the object itself, because this class already derives from XmlObjectBase.
            return this;
        }
    }
}
