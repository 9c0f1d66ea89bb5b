/*
 * Holds the event-view part of a scenario file as an object tree for the LiquidTechnologies XML
 * runtime, with one class per schema type. The attributes on each class and property give the
 * element and attribute names that the runtime uses to map the tree. EventViewsType lists
 * EventViewType objects, and each of those holds optional Categories, which break down into
 * CategoryType and then ViewItemsType lists of AnyViewItemType. AnyViewItemType is a choice: a
 * typed event, a drug event, or a CompositeViewItemType that wraps another ViewItemsType, so the
 * tree can nest to any depth. Every class follows one pattern: the constructors set the element
 * name and call Init, Clone makes a deep copy, and each optional value-type attribute is paired
 * with an IsValid flag whose getter throws while the flag is unset.
 */
using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;
using Zalrevel.ScenarioFileLib.Xml;

namespace Zalrevel.ScenarioFileLib {

    /// <summary>
    /// The event views of a scenario; the first is its event library.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"EventViewsType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class EventViewsType : XmlCommonBase {

        /// <summary>
        /// EventView children in document order. The field is created once in Init and never
        /// replaced, so EventViewCol always returns this same collection, and callers add and
        /// remove views on it in place.
        /// </summary>
        protected XmlObjectCollection<EventViewType> m_EventViewCol;

        /// <summary>
        /// The parameterless form names the element after the schema type itself. Parents and Clone
        /// use the other constructor to pass the tag the object actually sits under. Both
        /// constructors must run Init, because the collection only comes into being there.
        /// </summary>
        public EventViewsType() {
            _elementName = "EventViewsType";
            Init();
        }

        public EventViewsType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Clone depends on this too: its constructor call runs Init, so each clone gets a fresh,
        /// empty collection of its own instead of sharing this one.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            // The collection starts empty, so a view list with no EventView children shows up as a
            // count of zero, never as null.
            m_EventViewCol = new XmlObjectCollection<EventViewType>("EventView", "", 0, -1, false);
        }

        /// <summary>
        /// Makes a deep copy by cloning each view in turn and adding it in the same order, so the
        /// first view is still first in the copy. Changes to the clone's views never reach this
        /// object's views.
        /// </summary>
        public override object Clone() {
            EventViewsType clone = new EventViewsType(_elementName);
            // The clone's collection is already empty from Init. Clearing it anyway ensures the
            // copy holds only the cloned items that follow.
            clone.m_EventViewCol.Clear();
            foreach (EventViewType item in m_EventViewCol) {
                clone.m_EventViewCol.Add((EventViewType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// The attribute marks the collection as repeated EventView elements within the sequence.
        /// The property has no setter because the collection object itself never changes.
        /// </summary>
        [ElementInfoSeqClsCol(@"EventView", @"", XmlElementType.Element)]
        public XmlObjectCollection<EventViewType> EventViewCol {
            get { return m_EventViewCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        /// <summary>
        /// Returns the object itself. Every class in this file answers GetBase the same way.
        /// </summary>
        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// One view of events: categories of view items, and the frames that run.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"EventViewType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class EventViewType : XmlCommonBase {

        /// <summary>
        /// The display name, categories and frames of one view. Each is optional and stays null
        /// until a setter assigns it, so callers must test for null before reading through it.
        /// </summary>
        protected TranslatableStringType m_DisplayName;
        protected CategoriesType m_Categories;
        protected ExecutionElementsType m_Frames;

        public EventViewType() {
            _elementName = "EventViewType";
            Init();
        }

        public EventViewType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Resets all three children to null, so a new view starts with no display name, categories
        /// or frames.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_DisplayName = null;
            m_Categories = null;
            m_Frames = null;
        }

        /// <summary>
        /// Clones each non-null child separately. A missing child stays null in the copy, so the
        /// clone has the same shape as the original without sharing any child object with it.
        /// </summary>
        public override object Clone() {
            EventViewType clone = new EventViewType(_elementName);
            clone.m_DisplayName = null;
            if (m_DisplayName != null) {
                clone.m_DisplayName = (TranslatableStringType)m_DisplayName.Clone();
            }
            clone.m_Categories = null;
            if (m_Categories != null) {
                clone.m_Categories = (CategoriesType)m_Categories.Clone();
            }
            clone.m_Frames = null;
            if (m_Frames != null) {
                clone.m_Frames = (ExecutionElementsType)m_Frames.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsOpt(@"DisplayName", @"", XmlElementType.Element, typeof(TranslatableStringType))]
        public TranslatableStringType DisplayName {
            get { return m_DisplayName; }
            // A non-null value is first given the tag DisplayName through SetElementName, so an
            // object built with any element name fits this slot. A null value skips that call and
            // just empties the slot.
            set {
                if (value != null) {
                    SetElementName(value, "DisplayName");
                }
                m_DisplayName = value;
            }
        }

        [ElementInfoSeqClsOpt(@"Categories", @"", XmlElementType.Element, typeof(CategoriesType))]
        public CategoriesType Categories {
            get { return m_Categories; }
            // The setter stores the reference it is given, not a copy, so later changes to the
            // passed CategoriesType show up in this view as well.
            set {
                if (value != null) {
                    SetElementName(value, "Categories");
                }
                m_Categories = value;
            }
        }

        [ElementInfoSeqClsOpt(@"Frames", @"", XmlElementType.Element, typeof(ExecutionElementsType))]
        public ExecutionElementsType Frames {
            get { return m_Frames; }
            // Frames holds an ExecutionElementsType under the tag Frames. As with the other two
            // slots, assigning null removes it.
            set {
                if (value != null) {
                    SetElementName(value, "Frames");
                }
                m_Frames = value;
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
    /// The categories of an event view.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CategoriesType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class CategoriesType : XmlCommonBase {

        /// <summary>
        /// Category children in order. The collection is made in Init and exposed read-only through
        /// CategoryCol, so the field is never null after construction.
        /// </summary>
        protected XmlObjectCollection<CategoryType> m_CategoryCol;

        public CategoriesType() {
            _elementName = "CategoriesType";
            Init();
        }

        public CategoriesType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Each construction, including the one inside Clone, builds a new empty collection, which
        /// is what keeps clones from sharing a list.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_CategoryCol = new XmlObjectCollection<CategoryType>("Category", "", 0, -1, false);
        }

        /// <summary>
        /// Every category is cloned and appended in turn. A category list of three entries comes
        /// back as three new objects in the same order.
        /// </summary>
        public override object Clone() {
            CategoriesType clone = new CategoriesType(_elementName);
            clone.m_CategoryCol.Clear();
            foreach (CategoryType item in m_CategoryCol) {
                clone.m_CategoryCol.Add((CategoryType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsCol(@"Category", @"", XmlElementType.Element)]
        public XmlObjectCollection<CategoryType> CategoryCol {
            get { return m_CategoryCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// A category of events: its correct treatment first, then its related events.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CategoryType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class CategoryType : XmlCommonBase {

        /// <summary>
        /// An optional display name plus any number of ViewItems lists. The summary orders them as
        /// correct treatment first, then related events, so the position in m_ViewItemsCol carries
        /// meaning and reordering changes what each list stands for.
        /// </summary>
        protected TranslatableStringType m_DisplayName;
        protected XmlObjectCollection<ViewItemsType> m_ViewItemsCol;

        public CategoryType() {
            _elementName = "CategoryType";
            Init();
        }

        public CategoryType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// The display name starts null and the list collection starts empty.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_DisplayName = null;
            m_ViewItemsCol = new XmlObjectCollection<ViewItemsType>("ViewItems", "", 0, -1, false);
        }

        /// <summary>
        /// The display name is copied only when present. Each ViewItems list is cloned in order, so
        /// the first list, the treatment list, is still first in the copy.
        /// </summary>
        public override object Clone() {
            CategoryType clone = new CategoryType(_elementName);
            clone.m_DisplayName = null;
            if (m_DisplayName != null) {
                clone.m_DisplayName = (TranslatableStringType)m_DisplayName.Clone();
            }
            clone.m_ViewItemsCol.Clear();
            foreach (ViewItemsType item in m_ViewItemsCol) {
                clone.m_ViewItemsCol.Add((ViewItemsType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsOpt(@"DisplayName", @"", XmlElementType.Element, typeof(TranslatableStringType))]
        public TranslatableStringType DisplayName {
            get { return m_DisplayName; }
            set {
                // Assigning a name renames it to DisplayName. Null clears the name without any
                // call to SetElementName.
                if (value != null) {
                    SetElementName(value, "DisplayName");
                }
                m_DisplayName = value;
            }
        }

        /// <summary>
        /// The collection of ViewItems elements. Add or remove lists through this collection,
        /// because it has no setter.
        /// </summary>
        [ElementInfoSeqClsCol(@"ViewItems", @"", XmlElementType.Element)]
        public XmlObjectCollection<ViewItemsType> ViewItemsCol {
            get { return m_ViewItemsCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// A list of view items.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ViewItemsType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class ViewItemsType : XmlCommonBase {

        /// <summary>
        /// A list of view items under an optional name. The same type is used for a category's
        /// lists and inside a CompositeViewItemType, which is how view items can nest.
        /// </summary>
        protected TranslatableStringType m_DisplayName;
        protected XmlObjectCollection<AnyViewItemType> m_ViewItemCol;

        public ViewItemsType() {
            _elementName = "ViewItemsType";
            Init();
        }

        public ViewItemsType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// The name starts null and the item collection starts empty, so an empty list serialises
        /// no ViewItem children from this object.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_DisplayName = null;
            m_ViewItemCol = new XmlObjectCollection<AnyViewItemType>("ViewItem", "", 0, -1, false);
        }

        /// <summary>
        /// Deep copies the name and every item in order. Because items may be composites holding
        /// their own ViewItemsType, this recursion copies the whole nested tree below.
        /// </summary>
        public override object Clone() {
            ViewItemsType clone = new ViewItemsType(_elementName);
            clone.m_DisplayName = null;
            if (m_DisplayName != null) {
                clone.m_DisplayName = (TranslatableStringType)m_DisplayName.Clone();
            }
            clone.m_ViewItemCol.Clear();
            foreach (AnyViewItemType item in m_ViewItemCol) {
                clone.m_ViewItemCol.Add((AnyViewItemType)item.Clone());
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [ElementInfoSeqClsOpt(@"DisplayName", @"", XmlElementType.Element, typeof(TranslatableStringType))]
        public TranslatableStringType DisplayName {
            get { return m_DisplayName; }
            set {
                // Renames a non-null name object to DisplayName before storing it.
                if (value != null) {
                    SetElementName(value, "DisplayName");
                }
                m_DisplayName = value;
            }
        }

        /// <summary>
        /// ViewItem elements of the choice type AnyViewItemType. Each entry picks one of its eight
        /// alternatives.
        /// </summary>
        [ElementInfoSeqClsCol(@"ViewItem", @"", XmlElementType.Element)]
        public XmlObjectCollection<AnyViewItemType> ViewItemCol {
            get { return m_ViewItemCol; }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }

    /// <summary>
    /// One item of an event view: an event of one kind, a drug, or a composite of items.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Choice, XmlObjectBase.XmlElementType.Element, @"AnyViewItemType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class AnyViewItemType : XmlCommonBase {

        /// <summary>
        /// The optional IncludeInView attribute. m_IsValidIncludeInView records whether the value
        /// has been set, since a plain bool cannot tell "false" apart from "absent".
        /// </summary>
        protected bool m_IncludeInView;
        protected bool m_IsValidIncludeInView;
        /// <summary>
        /// The eight alternatives of the choice, from BoolEvent to CompositeViewItem. The setters
        /// keep at most one of them non-null.
        /// </summary>
        protected BoolEventType m_BoolEvent;
        protected IntEventType m_IntEvent;
        protected DoubleEventType m_DoubleEvent;
        protected EnumEventType m_EnumEvent;
        protected StringEventType m_StringEvent;
        protected SimpleEventType m_event_;
        protected DrugEventType m_DrugEvent;
        protected CompositeViewItemType m_CompositeViewItem;
        /// <summary>
        /// Name of the chosen alternative, as passed by the last setter to ClearChoice. It is empty
        /// when nothing is chosen, and ChoiceSelectedElement reports it.
        /// </summary>
        protected string _validElement;

        public AnyViewItemType() {
            _elementName = "AnyViewItemType";
            Init();
        }

        public AnyViewItemType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Fills all eight slots with fresh objects named after their elements and leaves the
        /// selection empty. The first setter call on any slot nulls all of them through
        /// ClearChoice.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_IncludeInView = false;
            m_IsValidIncludeInView = false;
            m_BoolEvent = new BoolEventType("BoolEvent");
            m_IntEvent = new IntEventType("IntEvent");
            m_DoubleEvent = new DoubleEventType("DoubleEvent");
            m_EnumEvent = new EnumEventType("EnumEvent");
            m_StringEvent = new StringEventType("StringEvent");
            m_event_ = new SimpleEventType("Event");
            m_DrugEvent = new DrugEventType("DrugEvent");
            m_CompositeViewItem = new CompositeViewItemType("CompositeViewItem");
            _validElement = @"";
        }

        /// <summary>
        /// Copies the attribute and its flag, clones each slot that is non-null, and copies the
        /// selection name, so the clone reports the same chosen alternative as this object.
        /// </summary>
        public override object Clone() {
            AnyViewItemType clone = new AnyViewItemType(_elementName);
            clone.m_IncludeInView = m_IncludeInView;
            clone.m_IsValidIncludeInView = m_IsValidIncludeInView;
            clone.m_BoolEvent = null;
            if (m_BoolEvent != null) {
                clone.m_BoolEvent = (BoolEventType)m_BoolEvent.Clone();
            }
            clone.m_IntEvent = null;
            if (m_IntEvent != null) {
                clone.m_IntEvent = (IntEventType)m_IntEvent.Clone();
            }
            clone.m_DoubleEvent = null;
            if (m_DoubleEvent != null) {
                clone.m_DoubleEvent = (DoubleEventType)m_DoubleEvent.Clone();
            }
            clone.m_EnumEvent = null;
            if (m_EnumEvent != null) {
                clone.m_EnumEvent = (EnumEventType)m_EnumEvent.Clone();
            }
            clone.m_StringEvent = null;
            if (m_StringEvent != null) {
                clone.m_StringEvent = (StringEventType)m_StringEvent.Clone();
            }
            clone.m_event_ = null;
            if (m_event_ != null) {
                clone.m_event_ = (SimpleEventType)m_event_.Clone();
            }
            clone.m_DrugEvent = null;
            if (m_DrugEvent != null) {
                clone.m_DrugEvent = (DrugEventType)m_DrugEvent.Clone();
            }
            clone.m_CompositeViewItem = null;
            if (m_CompositeViewItem != null) {
                clone.m_CompositeViewItem = (CompositeViewItemType)m_CompositeViewItem.Clone();
            }
            clone._validElement = _validElement;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"IncludeInView", @"", @"IsValidIncludeInView", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool IncludeInView {
            get {
                if (!m_IsValidIncludeInView) {
                    throw new LtInvalidStateException("The Property IncludeInView is not valid. Set IncludeInViewValid = true");
                }
                return m_IncludeInView;
            }
            set {
                // The restriction check, for attribute index 0, runs before anything is stored. If
                // it throws, both the value and the flag keep their old state.
                CheckAttributeRestriction(0, value);
                m_IsValidIncludeInView = true;
                m_IncludeInView = value;
            }
        }

        /// <summary>
        /// A flag that already equals the requested value changes nothing. A new flag value goes
        /// through the IncludeInView setter with false, which sets the flag true, and then the flag
        /// is overwritten. For example, turning the flag from true to false leaves the value false
        /// and the flag false, and turning it from false to true yields a valid false. Either way
        /// the stored value is reset.
        /// </summary>
        public bool IsValidIncludeInView {
            get { return m_IsValidIncludeInView; }
            set {
                if (value != m_IsValidIncludeInView) {
                    IncludeInView = false;
                    m_IsValidIncludeInView = value;
                }
            }
        }

        [ElementInfoChoiceClsOpt(@"BoolEvent", @"", XmlElementType.Element, typeof(BoolEventType))]
        public BoolEventType BoolEvent {
            get { return m_BoolEvent; }
            set {
                // ClearChoice nulls all eight slots and records "BoolEvent" as the selection. If
                // IntEvent was chosen before, it is null afterwards and ChoiceSelectedElement
                // reads "BoolEvent".
                ClearChoice(value == null ? "" : "BoolEvent");
                // A null value returns here with every slot null and the selection empty. Setting
                // any one alternative to null therefore clears whichever alternative was chosen,
                // not only this one.
                if (value == null) {
                    m_BoolEvent = null;
                    return;
                }
                if (value != null) {
                    // The new event object gets the tag BoolEvent, whatever name it was built
                    // with.
                    SetElementName(value, "BoolEvent");
                }
                m_BoolEvent = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"IntEvent", @"", XmlElementType.Element, typeof(IntEventType))]
        public IntEventType IntEvent {
            get { return m_IntEvent; }
            set {
                // The same choice rule applies: assigning an IntEvent discards any other
                // alternative, and assigning null empties the whole choice.
                ClearChoice(value == null ? "" : "IntEvent");
                if (value == null) {
                    m_IntEvent = null;
                    return;
                }
                if (value != null) {
                    SetElementName(value, "IntEvent");
                }
                m_IntEvent = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"DoubleEvent", @"", XmlElementType.Element, typeof(DoubleEventType))]
        public DoubleEventType DoubleEvent {
            get { return m_DoubleEvent; }
            set {
                // Assigning a DoubleEvent sets the selection to "DoubleEvent" and nulls the other
                // seven slots before storing the value.
                ClearChoice(value == null ? "" : "DoubleEvent");
                if (value == null) {
                    m_DoubleEvent = null;
                    return;
                }
                if (value != null) {
                    SetElementName(value, "DoubleEvent");
                }
                m_DoubleEvent = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"EnumEvent", @"", XmlElementType.Element, typeof(EnumEventType))]
        public EnumEventType EnumEvent {
            get { return m_EnumEvent; }
            set {
                // Choosing EnumEvent drops the current alternative. The enumeration values stay
                // inside the EnumEventType object that is passed in.
                ClearChoice(value == null ? "" : "EnumEvent");
                if (value == null) {
                    m_EnumEvent = null;
                    return;
                }
                if (value != null) {
                    SetElementName(value, "EnumEvent");
                }
                m_EnumEvent = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"StringEvent", @"", XmlElementType.Element, typeof(StringEventType))]
        public StringEventType StringEvent {
            get { return m_StringEvent; }
            set {
                // Choosing StringEvent works the same way: every other slot is cleared first, so
                // exactly this slot is non-null afterwards.
                ClearChoice(value == null ? "" : "StringEvent");
                if (value == null) {
                    m_StringEvent = null;
                    return;
                }
                if (value != null) {
                    SetElementName(value, "StringEvent");
                }
                m_StringEvent = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"Event", @"", XmlElementType.Element, typeof(SimpleEventType))]
        public SimpleEventType event_ {
            get { return m_event_; }
            set {
                // The property is event_ while the element tag is Event. ClearChoice receives the
                // string "event_", and SetElementName below receives the tag "Event".
                ClearChoice(value == null ? "" : "event_");
                if (value == null) {
                    m_event_ = null;
                    return;
                }
                if (value != null) {
                    SetElementName(value, "Event");
                }
                m_event_ = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"DrugEvent", @"", XmlElementType.Element, typeof(DrugEventType))]
        public DrugEventType DrugEvent {
            get { return m_DrugEvent; }
            set {
                // Choosing DrugEvent clears the other alternatives. DrugEventType is defined
                // elsewhere and is only stored and cloned here.
                ClearChoice(value == null ? "" : "DrugEvent");
                if (value == null) {
                    m_DrugEvent = null;
                    return;
                }
                if (value != null) {
                    SetElementName(value, "DrugEvent");
                }
                m_DrugEvent = value;
            }
        }

        [ElementInfoChoiceClsOpt(@"CompositeViewItem", @"", XmlElementType.Element, typeof(CompositeViewItemType))]
        public CompositeViewItemType CompositeViewItem {
            get { return m_CompositeViewItem; }
            set {
                // A composite item brings its own nested ViewItems list. Selecting it clears any
                // simple event held in the other slots.
                ClearChoice(value == null ? "" : "CompositeViewItem");
                if (value == null) {
                    m_CompositeViewItem = null;
                    return;
                }
                if (value != null) {
                    SetElementName(value, "CompositeViewItem");
                }
                m_CompositeViewItem = value;
            }
        }

        /// <summary>
        /// Nulls every alternative, then records the given name. Only the setters above call it,
        /// each passing either its own name or an empty string for null.
        /// </summary>
        protected void ClearChoice(string selectedElement) {
            m_BoolEvent = null;
            m_IntEvent = null;
            m_DoubleEvent = null;
            m_EnumEvent = null;
            m_StringEvent = null;
            m_event_ = null;
            m_DrugEvent = null;
            m_CompositeViewItem = null;
            _validElement = selectedElement;
        }

        /// <summary>
        /// Read-only view of the selection. It changes only through the choice setters and Clone.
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
    /// An event without a value.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"SimpleEventType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class SimpleEventType : XmlCommonBase, IEventType {

        /// <summary>
        /// The event's Id attribute. Init sets it to an empty string rather than null.
        /// </summary>
        protected string m_Id;

        public SimpleEventType() {
            _elementName = "SimpleEventType";
            Init();
        }

        public SimpleEventType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Only the Id is reset, so a new simple event has an empty Id.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Id = @"";
        }

        /// <summary>
        /// Copies the Id reference, which is enough because strings are immutable.
        /// </summary>
        public override object Clone() {
            SimpleEventType clone = new SimpleEventType(_elementName);
            clone.m_Id = m_Id;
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
                // The restriction check sees the raw value, and after that the preserve whitespace
                // rule from the attribute is applied before storing.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Id = value;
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
    /// An event with a true or false value.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"BoolEventType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class BoolEventType : XmlCommonBase, IValueEventType {

        /// <summary>
        /// Id, the optional AutoSetTo and Unit attributes each paired with a validity flag, and an
        /// optional UnsetEvent child that starts null.
        /// </summary>
        protected string m_Id;
        protected bool m_AutoSetTo;
        protected bool m_IsValidAutoSetTo;
        protected string m_Unit;
        protected bool m_IsValidUnit;
        protected UnsetEventType m_UnsetEvent;

        public BoolEventType() {
            _elementName = "BoolEventType";
            Init();
        }

        public BoolEventType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Every flag starts false, so AutoSetTo and Unit throw on read until they are assigned.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Id = @"";
            m_AutoSetTo = false;
            m_IsValidAutoSetTo = false;
            m_Unit = @"";
            m_IsValidUnit = false;
            m_UnsetEvent = null;
        }

        /// <summary>
        /// Copies the attribute fields and their flags directly, and clones the UnsetEvent only
        /// when it is present.
        /// </summary>
        public override object Clone() {
            BoolEventType clone = new BoolEventType(_elementName);
            clone.m_Id = m_Id;
            clone.m_AutoSetTo = m_AutoSetTo;
            clone.m_IsValidAutoSetTo = m_IsValidAutoSetTo;
            clone.m_Unit = m_Unit;
            clone.m_IsValidUnit = m_IsValidUnit;
            clone.m_UnsetEvent = null;
            if (m_UnsetEvent != null) {
                clone.m_UnsetEvent = (UnsetEventType)m_UnsetEvent.Clone();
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
                // Id is attribute index 0. The indexes count the attribute properties in
                // declaration order, so AutoSetTo is 1 and Unit is 2.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Id = value;
            }
        }

        [AttributeInfoPrimitive(@"AutoSetTo", @"", @"IsValidAutoSetTo", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool AutoSetTo {
            // Throws while the flag is false. Check IsValidAutoSetTo before reading a value loaded
            // from a file that may not carry it.
            get {
                if (!m_IsValidAutoSetTo) {
                    throw new LtInvalidStateException("The Property AutoSetTo is not valid. Set AutoSetToValid = true");
                }
                return m_AutoSetTo;
            }
            set {
                // A value that fails the check at index 1 throws before the flag is raised,
                // leaving the previous state intact.
                CheckAttributeRestriction(1, value);
                m_IsValidAutoSetTo = true;
                m_AutoSetTo = value;
            }
        }

        public bool IsValidAutoSetTo {
            get { return m_IsValidAutoSetTo; }
            // Changing the flag routes through the AutoSetTo setter with false. Whichever way the
            // flag flips, the stored value ends up false, and only the flag differs.
            set {
                if (value != m_IsValidAutoSetTo) {
                    AutoSetTo = false;
                    m_IsValidAutoSetTo = value;
                }
            }
        }

        [AttributeInfoPrimitive(@"Unit", @"", @"IsValidUnit", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Unit {
            // Reading an unset Unit throws instead of returning the empty default.
            get {
                if (!m_IsValidUnit) {
                    throw new LtInvalidStateException("The Property Unit is not valid. Set UnitValid = true");
                }
                return m_Unit;
            }
            set {
                // The check at index 2 runs on the raw string, then the value is
                // whitespace-preserved, marked valid and stored.
                CheckAttributeRestriction(2, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidUnit = true;
                m_Unit = value;
            }
        }

        public bool IsValidUnit {
            get { return m_IsValidUnit; }
            // Flipping the flag stores an empty Unit through the setter, so re-enabling it later
            // yields an empty string, not the earlier unit.
            set {
                if (value != m_IsValidUnit) {
                    Unit = @"";
                    m_IsValidUnit = value;
                }
            }
        }

        [ElementInfoSeqClsOpt(@"UnsetEvent", @"", XmlElementType.Element, typeof(UnsetEventType))]
        public UnsetEventType UnsetEvent {
            get { return m_UnsetEvent; }
            // The unset event is optional. A non-null value is renamed to UnsetEvent, and null
            // removes it.
            set {
                if (value != null) {
                    SetElementName(value, "UnsetEvent");
                }
                m_UnsetEvent = value;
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
    /// An event with a whole-number value in a range.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"IntEventType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class IntEventType : XmlCommonBase, IValueEventType {

        /// <summary>
        /// Id, an optional preselected value, required MinValue and MaxValue, an optional Unit and
        /// an optional UnsetEvent. Only the preselected value and the unit carry validity flags.
        /// </summary>
        protected string m_Id;
        protected int m_PreselectedValue;
        protected bool m_IsValidPreselectedValue;
        protected int m_MinValue;
        protected int m_MaxValue;
        protected string m_Unit;
        protected bool m_IsValidUnit;
        protected UnsetEventType m_UnsetEvent;

        public IntEventType() {
            _elementName = "IntEventType";
            Init();
        }

        public IntEventType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Min and max both start at 0 and the preselected value starts invalid, so a fresh event
        /// has the range 0..0.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Id = @"";
            m_PreselectedValue = 0;
            m_IsValidPreselectedValue = false;
            m_MinValue = 0;
            m_MaxValue = 0;
            m_Unit = @"";
            m_IsValidUnit = false;
            m_UnsetEvent = null;
        }

        /// <summary>
        /// Copies the range and the optional fields with their flags, and clones the UnsetEvent
        /// only when it exists.
        /// </summary>
        public override object Clone() {
            IntEventType clone = new IntEventType(_elementName);
            clone.m_Id = m_Id;
            clone.m_PreselectedValue = m_PreselectedValue;
            clone.m_IsValidPreselectedValue = m_IsValidPreselectedValue;
            clone.m_MinValue = m_MinValue;
            clone.m_MaxValue = m_MaxValue;
            clone.m_Unit = m_Unit;
            clone.m_IsValidUnit = m_IsValidUnit;
            clone.m_UnsetEvent = null;
            if (m_UnsetEvent != null) {
                clone.m_UnsetEvent = (UnsetEventType)m_UnsetEvent.Clone();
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
                // Attribute index 0. PreselectedValue, MinValue, MaxValue and Unit follow as 1 to
                // 4.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Id = value;
            }
        }

        [AttributeInfoPrimitive(@"PreselectedValue", @"", @"IsValidPreselectedValue", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int PreselectedValue {
            // Throws until a preselected value has been set or its flag turned on.
            get {
                if (!m_IsValidPreselectedValue) {
                    throw new LtInvalidStateException("The Property PreselectedValue is not valid. Set PreselectedValueValid = true");
                }
                return m_PreselectedValue;
            }
            set {
                // The check at index 1 runs before the flag is raised. Nothing here compares the
                // value with MinValue or MaxValue.
                CheckAttributeRestriction(1, value);
                m_IsValidPreselectedValue = true;
                m_PreselectedValue = value;
            }
        }

        public bool IsValidPreselectedValue {
            get { return m_IsValidPreselectedValue; }
            // Flipping the flag stores 0 through the setter, so after toggling the preselected
            // value is 0 whether or not it lies in the range.
            set {
                if (value != m_IsValidPreselectedValue) {
                    PreselectedValue = 0;
                    m_IsValidPreselectedValue = value;
                }
            }
        }

        [AttributeInfoPrimitive(@"MinValue", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int MinValue {
            get {
                return m_MinValue;
            }
            set {
                // Stored after the check at index 2. No ordering against MaxValue is enforced, so
                // setting min 10 and max 5 is accepted as is.
                CheckAttributeRestriction(2, value);
                m_MinValue = value;
            }
        }

        [AttributeInfoPrimitive(@"MaxValue", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public int MaxValue {
            get {
                return m_MaxValue;
            }
            set {
                // Index 3. Like MinValue, it is stored as given without reference to the other
                // bound.
                CheckAttributeRestriction(3, value);
                m_MaxValue = value;
            }
        }

        [AttributeInfoPrimitive(@"Unit", @"", @"IsValidUnit", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Unit {
            // Throws while the unit is unset.
            get {
                if (!m_IsValidUnit) {
                    throw new LtInvalidStateException("The Property Unit is not valid. Set UnitValid = true");
                }
                return m_Unit;
            }
            set {
                // Unit is attribute index 4 in this class, unlike index 2 in BoolEventType,
                // because two numeric attributes come before it.
                CheckAttributeRestriction(4, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidUnit = true;
                m_Unit = value;
            }
        }

        public bool IsValidUnit {
            get { return m_IsValidUnit; }
            // Toggling the flag leaves an empty unit.
            set {
                if (value != m_IsValidUnit) {
                    Unit = @"";
                    m_IsValidUnit = value;
                }
            }
        }

        [ElementInfoSeqClsOpt(@"UnsetEvent", @"", XmlElementType.Element, typeof(UnsetEventType))]
        public UnsetEventType UnsetEvent {
            get { return m_UnsetEvent; }
            // Optional UnsetEvent, renamed on assignment and removable with null.
            set {
                if (value != null) {
                    SetElementName(value, "UnsetEvent");
                }
                m_UnsetEvent = value;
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
    /// An event with a decimal value in a range.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"DoubleEventType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class DoubleEventType : XmlCommonBase, IValueEventType {

        /// <summary>
        /// The same layout as IntEventType, with double values for the preselected value and the
        /// range.
        /// </summary>
        protected string m_Id;
        protected double m_PreselectedValue;
        protected bool m_IsValidPreselectedValue;
        protected double m_MinValue;
        protected double m_MaxValue;
        protected string m_Unit;
        protected bool m_IsValidUnit;
        protected UnsetEventType m_UnsetEvent;

        public DoubleEventType() {
            _elementName = "DoubleEventType";
            Init();
        }

        public DoubleEventType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// The numeric fields start at 0.0 and the preselected value starts invalid.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Id = @"";
            m_PreselectedValue = 0;
            m_IsValidPreselectedValue = false;
            m_MinValue = 0;
            m_MaxValue = 0;
            m_Unit = @"";
            m_IsValidUnit = false;
            m_UnsetEvent = null;
        }

        /// <summary>
        /// Field-by-field copy plus a clone of the UnsetEvent when present. Numeric values copy
        /// exactly.
        /// </summary>
        public override object Clone() {
            DoubleEventType clone = new DoubleEventType(_elementName);
            clone.m_Id = m_Id;
            clone.m_PreselectedValue = m_PreselectedValue;
            clone.m_IsValidPreselectedValue = m_IsValidPreselectedValue;
            clone.m_MinValue = m_MinValue;
            clone.m_MaxValue = m_MaxValue;
            clone.m_Unit = m_Unit;
            clone.m_IsValidUnit = m_IsValidUnit;
            clone.m_UnsetEvent = null;
            if (m_UnsetEvent != null) {
                clone.m_UnsetEvent = (UnsetEventType)m_UnsetEvent.Clone();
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
                // Attribute index 0, followed by PreselectedValue at 1, MinValue at 2, MaxValue at
                // 3 and Unit at 4.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Id = value;
            }
        }

        [AttributeInfoPrimitive(@"PreselectedValue", @"", @"IsValidPreselectedValue", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public double PreselectedValue {
            // Throws until the value is set, so a 0.0 read from here is always a value that was
            // really set.
            get {
                if (!m_IsValidPreselectedValue) {
                    throw new LtInvalidStateException("The Property PreselectedValue is not valid. Set PreselectedValueValid = true");
                }
                return m_PreselectedValue;
            }
            set {
                // Runs the check at index 1, then stores the value and marks it valid. No range
                // test against MinValue or MaxValue happens here.
                CheckAttributeRestriction(1, value);
                m_IsValidPreselectedValue = true;
                m_PreselectedValue = value;
            }
        }

        public bool IsValidPreselectedValue {
            get { return m_IsValidPreselectedValue; }
            // Flipping the flag assigns the int literal 0, widened to 0.0, through the setter
            // before the flag takes its new value.
            set {
                if (value != m_IsValidPreselectedValue) {
                    PreselectedValue = 0;
                    m_IsValidPreselectedValue = value;
                }
            }
        }

        [AttributeInfoPrimitive(@"MinValue", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public double MinValue {
            get {
                return m_MinValue;
            }
            set {
                // Index 2, stored without comparison to MaxValue.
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
                // Index 3, stored as given.
                CheckAttributeRestriction(3, value);
                m_MaxValue = value;
            }
        }

        [AttributeInfoPrimitive(@"Unit", @"", @"IsValidUnit", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Unit {
            // Throws while no unit has been set.
            get {
                if (!m_IsValidUnit) {
                    throw new LtInvalidStateException("The Property Unit is not valid. Set UnitValid = true");
                }
                return m_Unit;
            }
            set {
                // Index 4, whitespace-preserved, then marked valid.
                CheckAttributeRestriction(4, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidUnit = true;
                m_Unit = value;
            }
        }

        public bool IsValidUnit {
            get { return m_IsValidUnit; }
            // Toggling resets the unit to an empty string.
            set {
                if (value != m_IsValidUnit) {
                    Unit = @"";
                    m_IsValidUnit = value;
                }
            }
        }

        [ElementInfoSeqClsOpt(@"UnsetEvent", @"", XmlElementType.Element, typeof(UnsetEventType))]
        public UnsetEventType UnsetEvent {
            get { return m_UnsetEvent; }
            // Renames a non-null UnsetEvent and stores it. Null removes it.
            set {
                if (value != null) {
                    SetElementName(value, "UnsetEvent");
                }
                m_UnsetEvent = value;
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
    /// An event with one (or several) of a list of values.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"EnumEventType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class EnumEventType : XmlCommonBase, IValueEventType {

        /// <summary>
        /// Id, the optional AllowMultiple and Unit attributes with their flags, the list of allowed
        /// values, and an optional UnsetEvent.
        /// </summary>
        protected string m_Id;
        protected bool m_AllowMultiple;
        protected bool m_IsValidAllowMultiple;
        protected string m_Unit;
        protected bool m_IsValidUnit;
        protected XmlObjectCollection<EnumValueType> m_EnumValueCol;
        protected UnsetEventType m_UnsetEvent;

        public EnumEventType() {
            _elementName = "EnumEventType";
            Init();
        }

        public EnumEventType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// The value list starts empty, and the two optional attributes start unset.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Id = @"";
            m_AllowMultiple = false;
            m_IsValidAllowMultiple = false;
            m_Unit = @"";
            m_IsValidUnit = false;
            m_EnumValueCol = new XmlObjectCollection<EnumValueType>("EnumValue", "", 0, -1, false);
            m_UnsetEvent = null;
        }

        /// <summary>
        /// Copies the attributes and flags, clones each EnumValue in order so the choice order is
        /// kept, and clones the UnsetEvent if present.
        /// </summary>
        public override object Clone() {
            EnumEventType clone = new EnumEventType(_elementName);
            clone.m_Id = m_Id;
            clone.m_AllowMultiple = m_AllowMultiple;
            clone.m_IsValidAllowMultiple = m_IsValidAllowMultiple;
            clone.m_Unit = m_Unit;
            clone.m_IsValidUnit = m_IsValidUnit;
            clone.m_EnumValueCol.Clear();
            foreach (EnumValueType item in m_EnumValueCol) {
                clone.m_EnumValueCol.Add((EnumValueType)item.Clone());
            }
            clone.m_UnsetEvent = null;
            if (m_UnsetEvent != null) {
                clone.m_UnsetEvent = (UnsetEventType)m_UnsetEvent.Clone();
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
                // Attribute index 0, then AllowMultiple at 1 and Unit at 2.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Id = value;
            }
        }

        [AttributeInfoPrimitive(@"AllowMultiple", @"", @"IsValidAllowMultiple", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool AllowMultiple {
            // Throws until AllowMultiple is set. Code deciding between one and several selections
            // must check IsValidAllowMultiple first.
            get {
                if (!m_IsValidAllowMultiple) {
                    throw new LtInvalidStateException("The Property AllowMultiple is not valid. Set AllowMultipleValid = true");
                }
                return m_AllowMultiple;
            }
            set {
                // Checked at index 1 before the flag and the value are updated.
                CheckAttributeRestriction(1, value);
                m_IsValidAllowMultiple = true;
                m_AllowMultiple = value;
            }
        }

        public bool IsValidAllowMultiple {
            get { return m_IsValidAllowMultiple; }
            // Toggling stores false through the setter, so single selection is what remains after
            // a flip.
            set {
                if (value != m_IsValidAllowMultiple) {
                    AllowMultiple = false;
                    m_IsValidAllowMultiple = value;
                }
            }
        }

        [AttributeInfoPrimitive(@"Unit", @"", @"IsValidUnit", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Unit {
            // Reading an unset unit throws.
            get {
                if (!m_IsValidUnit) {
                    throw new LtInvalidStateException("The Property Unit is not valid. Set UnitValid = true");
                }
                return m_Unit;
            }
            set {
                // Index 2, preserved and marked valid.
                CheckAttributeRestriction(2, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidUnit = true;
                m_Unit = value;
            }
        }

        public bool IsValidUnit {
            get { return m_IsValidUnit; }
            // Toggling leaves an empty unit.
            set {
                if (value != m_IsValidUnit) {
                    Unit = @"";
                    m_IsValidUnit = value;
                }
            }
        }

        /// <summary>
        /// The allowed values, each an EnumValueType carrying its text and a PreselectInView flag.
        /// Edit it in place through this property.
        /// </summary>
        [ElementInfoSeqClsCol(@"EnumValue", @"", XmlElementType.Element)]
        public XmlObjectCollection<EnumValueType> EnumValueCol {
            get { return m_EnumValueCol; }
        }

        [ElementInfoSeqClsOpt(@"UnsetEvent", @"", XmlElementType.Element, typeof(UnsetEventType))]
        public UnsetEventType UnsetEvent {
            get { return m_UnsetEvent; }
            // Optional UnsetEvent, renamed on assignment and cleared by null.
            set {
                if (value != null) {
                    SetElementName(value, "UnsetEvent");
                }
                m_UnsetEvent = value;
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
    /// An event with a text value.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"StringEventType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class StringEventType : XmlCommonBase, IValueEventType {

        /// <summary>
        /// Only Id, an optional Unit and an optional UnsetEvent. The text value itself is not held
        /// in this object.
        /// </summary>
        protected string m_Id;
        protected string m_Unit;
        protected bool m_IsValidUnit;
        protected UnsetEventType m_UnsetEvent;

        public StringEventType() {
            _elementName = "StringEventType";
            Init();
        }

        public StringEventType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// The Id and unit start empty, the unit starts unset, and there is no unset event.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Id = @"";
            m_Unit = @"";
            m_IsValidUnit = false;
            m_UnsetEvent = null;
        }

        /// <summary>
        /// Copies the strings and the flag, and clones the UnsetEvent when there is one.
        /// </summary>
        public override object Clone() {
            StringEventType clone = new StringEventType(_elementName);
            clone.m_Id = m_Id;
            clone.m_Unit = m_Unit;
            clone.m_IsValidUnit = m_IsValidUnit;
            clone.m_UnsetEvent = null;
            if (m_UnsetEvent != null) {
                clone.m_UnsetEvent = (UnsetEventType)m_UnsetEvent.Clone();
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
                // Attribute index 0, with Unit at index 1.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Id = value;
            }
        }

        [AttributeInfoPrimitive(@"Unit", @"", @"IsValidUnit", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Unit {
            // Throws while the unit is unset.
            get {
                if (!m_IsValidUnit) {
                    throw new LtInvalidStateException("The Property Unit is not valid. Set UnitValid = true");
                }
                return m_Unit;
            }
            set {
                // Index 1 here, because StringEventType has no other attributes between Id and
                // Unit.
                CheckAttributeRestriction(1, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidUnit = true;
                m_Unit = value;
            }
        }

        public bool IsValidUnit {
            get { return m_IsValidUnit; }
            // Toggling resets the unit to an empty string through the setter.
            set {
                if (value != m_IsValidUnit) {
                    Unit = @"";
                    m_IsValidUnit = value;
                }
            }
        }

        [ElementInfoSeqClsOpt(@"UnsetEvent", @"", XmlElementType.Element, typeof(UnsetEventType))]
        public UnsetEventType UnsetEvent {
            get { return m_UnsetEvent; }
            // Renames a non-null UnsetEvent before storing it.
            set {
                if (value != null) {
                    SetElementName(value, "UnsetEvent");
                }
                m_UnsetEvent = value;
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
    /// One value of an enumeration event.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"EnumValueType", @"", true, false, ConversionType.type_string, null, false)]
    public partial class EnumValueType : XmlCommonBase {

        /// <summary>
        /// PreselectInView has no validity flag and defaults to false. _primitiveValue is the
        /// element's text content, matching the type_string conversion named on the class.
        /// </summary>
        protected bool m_PreselectInView;
        protected string _primitiveValue;

        public EnumValueType() {
            _elementName = "EnumValueType";
            Init();
        }

        public EnumValueType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Both fields reset, so a new value has empty text and is not preselected.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_PreselectInView = false;
            _primitiveValue = @"";
        }

        /// <summary>
        /// A shallow copy is enough here, because both fields are a bool and an immutable string.
        /// </summary>
        public override object Clone() {
            EnumValueType clone = new EnumValueType(_elementName);
            clone.m_PreselectInView = m_PreselectInView;
            clone._primitiveValue = _primitiveValue;
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"PreselectInView", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool PreselectInView {
            get {
                return m_PreselectInView;
            }
            set {
                // The only attribute of this type, so its restriction index is 0.
                CheckAttributeRestriction(0, value);
                m_PreselectInView = value;
            }
        }

        /// <summary>
        /// The text of the value. Unlike the attributes, its setter runs no restriction check and
        /// only applies the preserve whitespace rule.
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
    /// The event logged when a value event is unset, and whether the event itself is still shown.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"UnsetEventType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class UnsetEventType : XmlCommonBase {

        /// <summary>
        /// The Id of the event logged on unset, and ShowMainEvent. Neither has a validity flag, so
        /// both always read without throwing.
        /// </summary>
        protected string m_Id;
        protected bool m_ShowMainEvent;

        public UnsetEventType() {
            _elementName = "UnsetEventType";
            Init();
        }

        public UnsetEventType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// The Id starts empty and ShowMainEvent starts false.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Id = @"";
            m_ShowMainEvent = false;
        }

        /// <summary>
        /// Copies both fields directly, since there are no child objects to clone.
        /// </summary>
        public override object Clone() {
            UnsetEventType clone = new UnsetEventType(_elementName);
            clone.m_Id = m_Id;
            clone.m_ShowMainEvent = m_ShowMainEvent;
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
                // Index 0, with ShowMainEvent at index 1. The value is checked before the
                // whitespace rule is applied.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_Id = value;
            }
        }

        [AttributeInfoPrimitive(@"ShowMainEvent", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool ShowMainEvent {
            get {
                return m_ShowMainEvent;
            }
            set {
                // Checked at index 1, then stored.
                CheckAttributeRestriction(1, value);
                m_ShowMainEvent = value;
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
    /// View items shown together as one.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"CompositeViewItemType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class CompositeViewItemType : XmlCommonBase {

        /// <summary>
        /// The optional ShowAsSimple attribute with its flag, and a mandatory ViewItems child
        /// holding the items grouped together.
        /// </summary>
        protected bool m_ShowAsSimple;
        protected bool m_IsValidShowAsSimple;
        protected ViewItemsType m_ViewItems;

        public CompositeViewItemType() {
            _elementName = "CompositeViewItemType";
            Init();
        }

        public CompositeViewItemType(string elementName) {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Unlike the optional children elsewhere, ViewItems is created here with the tag
        /// ViewItems, so a new composite already holds an empty list.
        /// </summary>
        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_ShowAsSimple = false;
            m_IsValidShowAsSimple = false;
            m_ViewItems = new ViewItemsType("ViewItems");
        }

        /// <summary>
        /// Copies the attribute and its flag and clones the nested list. Because ViewItemsType
        /// clones its items, nested composites are copied all the way down.
        /// </summary>
        public override object Clone() {
            CompositeViewItemType clone = new CompositeViewItemType(_elementName);
            clone.m_ShowAsSimple = m_ShowAsSimple;
            clone.m_IsValidShowAsSimple = m_IsValidShowAsSimple;
            clone.m_ViewItems = null;
            if (m_ViewItems != null) {
                clone.m_ViewItems = (ViewItemsType)m_ViewItems.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"ShowAsSimple", @"", @"IsValidShowAsSimple", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public bool ShowAsSimple {
            // Throws until ShowAsSimple is set.
            get {
                if (!m_IsValidShowAsSimple) {
                    throw new LtInvalidStateException("The Property ShowAsSimple is not valid. Set ShowAsSimpleValid = true");
                }
                return m_ShowAsSimple;
            }
            set {
                // Index 0 is checked before the flag is raised.
                CheckAttributeRestriction(0, value);
                m_IsValidShowAsSimple = true;
                m_ShowAsSimple = value;
            }
        }

        public bool IsValidShowAsSimple {
            get { return m_IsValidShowAsSimple; }
            // Toggling resets ShowAsSimple to false through the setter.
            set {
                if (value != m_IsValidShowAsSimple) {
                    ShowAsSimple = false;
                    m_IsValidShowAsSimple = value;
                }
            }
        }

        /// <summary>
        /// Mandatory element: the attribute marks it as required, and the setter rejects null.
        /// </summary>
        [ElementInfoSeqClsMnd(@"ViewItems", @"", XmlElementType.Element, typeof(ViewItemsType), false)]
        public ViewItemsType ViewItems {
            get { return m_ViewItems; }
            set {
                // Throw_IfPropertyIsNull runs first, so a null value is refused before the field
                // changes, and the setter never clears the list.
                Throw_IfPropertyIsNull(value, "ViewItems");
                if (value != null) {
                    SetElementName(value, "ViewItems");
                }
                // Stores the given list reference after renaming it to ViewItems. The earlier list
                // is no longer held by this object.
                m_ViewItems = value;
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
