/*
 * Defines XML-bound data classes for a manikin capabilities document: a root ManikinCapabilities
 * object holding a collection of manikin groups and ManikinWeights, Responses, Sensors and Events
 * children, plus the event, group, settings and manikin types used beneath it. Each class derives
 * from XmlCommonBase, and the attributes on each class and property give the XML names, namespace,
 * whitespace rule and conversion that the LiquidTechnologies runtime uses to map fields to XML.
 * Every class follows one shape: a constructor stores the element name and calls Init to reset all
 * fields, setters normalise or check a value before storing it, and Clone builds a new instance
 * with the same element name and deep-copies its child objects. Optional value fields pair with an
 * IsValid flag that the getter checks, so reading an unset optional throws instead of returning a
 * default.
 */
using System;
using System.Windows;
using LiquidTechnologies.Runtime.Silverlight50;
using Zalrevel.ManikinCapabilities;

namespace Zalrevel.ManikinCapabilitiesLib
{
#region  Data Types

#region  EventType

/// <summary>
/// Maps an event element with string Id and Type attributes, an IsNegatedEvent flag guarded by a
/// validity flag, a Platforms child that may be null, and a TriggeredAlsoBySensorId child element
/// guarded the same way.
/// </summary>
[XmlObjectInfoAttribute(XmlObjectBase.XmlElementGroupType.Undefined, XmlObjectBase.XmlElementType.Unspecified, "EventType", "http://www.zalrevel.com/ManikinCapabilities", true, false, Conversions.ConversionType.Default, null, false)]  
public class EventType : XmlCommonBase {

    // Protected Attributes
    protected string            m_Id;
    protected string            m_Type;
    /// <summary>
    /// Tracks whether m_IsNegatedEvent holds a set value; while false, the attribute counts as
    /// absent and the IsNegatedEvent getter throws.
    /// </summary>
    protected bool              m_IsValidIsNegatedEvent;
    protected bool              m_IsNegatedEvent;

    // Protected Elements
    protected PlatformsType     m_Platforms;
    /// <summary>
    /// Presence flag for m_TriggeredAlsoBySensorId; without it, an empty string could not be told
    /// apart from an absent element.
    /// </summary>
    protected bool              m_IsValidTriggeredAlsoBySensorId;
    protected string            m_TriggeredAlsoBySensorId;

    // Default Constructor
    public EventType()
    {
        // Without an explicit name, the element name defaults to the type name.
        _elementName = "EventType";       
        Init();
    }

    // Element name constructor
    public EventType(string elementName)
    {
        // The name given here is what Clone passes on, so a copy keeps the element name this
        // instance was built or renamed with.
        _elementName = elementName;       
        Init();
    } // EventType()

    // Initialisation
    protected override void Init()
    {
        Registration.iRegistrationIndicator = 0;
        // Strings start as "" rather than null, so Id and Type can be read before any set; both
        // optional fields also start with their IsValid flags cleared.
        m_Id = "";
        m_Type = "";
        m_IsNegatedEvent = false;
        m_IsValidIsNegatedEvent = false;

        m_Platforms = null;
        m_TriggeredAlsoBySensorId = "";
        m_IsValidTriggeredAlsoBySensorId = false;         

    } // EventType::Init()

    // Cloning
    public override object Clone()
    {
        // Clone goes through the element-name constructor, so Init runs on the copy first and each
        // assignment below overwrites a fresh default.
        EventType cloned = new EventType( _elementName );

        // Strings are immutable, so sharing the references is enough; only object children such as
        // Platforms need their own Clone.
        cloned.m_Id = m_Id;
        cloned.m_Type = m_Type;
        cloned.m_IsNegatedEvent = m_IsNegatedEvent;
        // The value and its IsValid flag are both copied, so an unset optional stays unset in the
        // copy rather than turning into a set false.
        cloned.m_IsValidIsNegatedEvent = m_IsValidIsNegatedEvent;

        // clone Platforms as PlatformsType
        cloned.m_Platforms = null;
        if ( m_Platforms != null ) {
            // Platforms is deep-copied through XmlObjectBase.Clone, so edits to the copy's
            // Platforms leave the source alone; a null source gives a null copy.
            cloned.m_Platforms = (PlatformsType) ((XmlObjectBase)m_Platforms).Clone();
        }
        cloned.m_TriggeredAlsoBySensorId = m_TriggeredAlsoBySensorId;
        cloned.m_IsValidTriggeredAlsoBySensorId = m_IsValidTriggeredAlsoBySensorId;

        return cloned;

    } // EventType::Clone()

    // Abstract Members

    // Property defining targetNamespace for this type
    protected override string TargetNamespace { get { return "http://www.zalrevel.com/ManikinCapabilities"; } }

    /// <summary>
    /// Restriction indexes in these setters follow declaration order: Id uses 0, Type 1 and
    /// IsNegatedEvent 2.
    /// </summary>
    [AttributeInfoPrimitive("Id", "", Conversions.ConversionType.String, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]  
    public string Id {
        get {
            return m_Id;
        }
        set {
            // Whitespace is handled before the restriction check, so the check sees the same form
            // of the value that gets stored.
            value = WhitespaceUtils.Preserve(value);
            CheckAttributeRestriction(0, value);
            m_Id = value;
        }
    }

    [AttributeInfoPrimitive("Type", "", Conversions.ConversionType.String, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]  
    public string Type {
        get {
            return m_Type;
        }
        set {
            value = WhitespaceUtils.Preserve(value);
            CheckAttributeRestriction(1, value);
            m_Type = value;
        }
    }

    /// <summary>
    /// The third argument names the IsValidIsNegatedEvent property as a string, so the compiler
    /// does not catch a mismatch if that property is renamed.
    /// </summary>
    [AttributeInfoPrimitive("IsNegatedEvent", "", "IsValidIsNegatedEvent", Conversions.ConversionType.Boolean, null, WhitespaceUtils.WhitespaceRule.Collapse, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]  
    public bool IsNegatedEvent {
        get {
            // Reading before any set, or after IsValidIsNegatedEvent was turned off, throws
            // LtInvalidStateException instead of returning the false default.
            if ( ! m_IsValidIsNegatedEvent ) {
                throw new LtInvalidStateException("The Property IsNegatedEvent is not valid. Set IsNegatedEventValid = true");
            }
            return m_IsNegatedEvent;
        }
        set {
            // Storing a value marks the attribute present as a side effect, so callers need no
            // separate IsValid call.
            CheckAttributeRestriction(2, value);
            m_IsValidIsNegatedEvent = true;
            m_IsNegatedEvent = value;
        }
    }

    /// <summary>
    /// Controls whether the IsNegatedEvent attribute is present.
    /// </summary>
    public bool IsValidIsNegatedEvent {
        get {
            return m_IsValidIsNegatedEvent;
        }
        set {
            // Only a change does anything. The value is first reset to false through the
            // IsNegatedEvent setter, which also sets the flag, and then the requested flag is
            // written. For example, with true stored, turning the flag off and on again gives
            // false, not the old true.
            if (value != m_IsValidIsNegatedEvent) {
                IsNegatedEvent = false;
                m_IsValidIsNegatedEvent = value;
            }
        }
    }

    [ElementInfoSeqClsOpt("Platforms", "", XmlObjectBase.XmlElementType.Unspecified, typeof(PlatformsType))]  
    public PlatformsType Platforms {
        get {
            return m_Platforms;
        }
        set {
            // Null removes the child; any other object gets the element name Platforms first,
            // whatever name it was built with.
            if (value == null) {
                m_Platforms = null;
            }
            else {
                SetElementName(((XmlObjectBase)value), "Platforms");
                m_Platforms = value;
            }
        }
    }

    /// <summary>
    /// This is a child element rather than an attribute, but it uses the same IsValid pairing as
    /// IsNegatedEvent.
    /// </summary>
    [ElementInfoSeqPrimOpt("TriggeredAlsoBySensorId", "", "IsValidTriggeredAlsoBySensorId", null, Conversions.ConversionType.String, null, WhitespaceUtils.WhitespaceRule.Preserve, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]  
    public string TriggeredAlsoBySensorId {
        get {
            // Throws while unset; an empty string is a valid set value and is distinct from an
            // absent element.
            if ( ! m_IsValidTriggeredAlsoBySensorId ) {
                throw new LtInvalidStateException("The Property TriggeredAlsoBySensorId is not valid. Set TriggeredAlsoBySensorIdValid = true");
            }
            return m_TriggeredAlsoBySensorId;
        }
        set {
            // Unlike the attribute setters, this one runs the restriction check before whitespace
            // handling, and its index refers to the class's element restrictions rather than its
            // attributes.
            CheckElementRestriction(1, value);
            value = WhitespaceUtils.Preserve(value);
            m_IsValidTriggeredAlsoBySensorId = true;
            m_TriggeredAlsoBySensorId = value;
        }
    }

    public bool IsValidTriggeredAlsoBySensorId {
        get {
            return m_IsValidTriggeredAlsoBySensorId;
        }
        set {
            // Same toggle as IsValidIsNegatedEvent: a change first stores "" through the setter
            // and then writes the requested flag, so switching off and back on yields "", not the
            // earlier text.
            if (value != m_IsValidTriggeredAlsoBySensorId) {
                TriggeredAlsoBySensorId = "";
                m_IsValidTriggeredAlsoBySensorId = value;
            }
        }
    }

    // namespace property
    public override string Namespace { get { return "http://www.zalrevel.com/ManikinCapabilities"; } }

    // GetBase method
    public override XmlObjectBase GetBase()
    {
        // Returns this same instance typed as the base class.
        return (XmlObjectBase) this;
    }

} // EventType

#endregion

#region  ManikinCapabilities

/// <summary>
/// Root object of the document: SchemaVersion and DataVersion attributes, a ManikinGroup
/// collection, and then ManikinWeights, Responses, Sensors and Events children, each of which may
/// be null.
/// </summary>
[XmlObjectInfoAttribute(XmlObjectBase.XmlElementGroupType.Undefined, XmlObjectBase.XmlElementType.Unspecified, "ManikinCapabilities", "http://www.zalrevel.com/ManikinCapabilities", true, false, Conversions.ConversionType.Default, null, false)]  
public class ManikinCapabilities : XmlCommonBase {

    // Protected Attributes
    protected bool              m_IsValidSchemaVersion;
    /// <summary>
    /// Unlike the other flagged attributes in this file, SchemaVersion starts valid with the value
    /// 1, so it can be read right after construction without throwing.
    /// </summary>
    protected uint              m_SchemaVersion;
    protected string            m_DataVersion;

    // Protected Elements
    protected XmlObjectCollection<ManikinGroupType> m_ManikinGroupCol;
    /// <summary>
    /// The four child references below start null and are set only through their properties or by
    /// Clone.
    /// </summary>
    protected ManikinWeightsType m_ManikinWeights;
    protected ResponsesType     m_Responses;
    protected SensorsType       m_Sensors;
    protected EventsType        m_Events;

    // Default Constructor
    public ManikinCapabilities()
    {
        _elementName = "ManikinCapabilities";       
        Init();
    }

    // Element name constructor
    public ManikinCapabilities(string elementName)
    {
        _elementName = elementName;       
        Init();
    } // ManikinCapabilities()

    // Initialisation
    protected override void Init()
    {
        Registration.iRegistrationIndicator = 0;       
        // The default is parsed from the text "1" with the collapse rule, which gives 1u. This
        // matches the default "1" in the SchemaVersion property's metadata.
        m_SchemaVersion = Conversions.ui4FromString("1", WhitespaceUtils.WhitespaceRule.Collapse);
        m_IsValidSchemaVersion = true;
        m_DataVersion = "";
        // The group collection starts empty and has no setter, so outside code changes it only
        // through the collection's own members.
        m_ManikinGroupCol = new XmlObjectCollection<ManikinGroupType>("ManikinGroup", "", 0, -1, false);

        m_ManikinWeights = null;
        m_Responses = null;
        m_Sensors = null;
        m_Events = null;         

    } // ManikinCapabilities::Init()

    // Cloning
    public override object Clone()
    {
        ManikinCapabilities cloned = new ManikinCapabilities( _elementName );

        cloned.m_SchemaVersion = m_SchemaVersion;
        cloned.m_IsValidSchemaVersion = m_IsValidSchemaVersion;
        cloned.m_DataVersion = m_DataVersion;

        // Each group is cloned into the copy's collection in source order, so the copy holds new
        // group objects rather than shared ones.
        foreach (ManikinGroupType m_ManikinGroupColItem in m_ManikinGroupCol) {
            cloned.m_ManikinGroupCol.Add((ManikinGroupType) ((XmlObjectBase)m_ManikinGroupColItem).Clone());
        }
        // clone ManikinWeights as ManikinWeightsType
        cloned.m_ManikinWeights = null;
        // Each child is cloned only when present, and a null child stays null in the copy; the
        // same pattern repeats for Responses, Sensors and Events.
        if ( m_ManikinWeights != null ) {
            cloned.m_ManikinWeights = (ManikinWeightsType) ((XmlObjectBase)m_ManikinWeights).Clone();
        }
        // clone Responses as ResponsesType
        cloned.m_Responses = null;
        if ( m_Responses != null ) {
            cloned.m_Responses = (ResponsesType) ((XmlObjectBase)m_Responses).Clone();
        }
        // clone Sensors as SensorsType
        cloned.m_Sensors = null;
        if ( m_Sensors != null ) {
            cloned.m_Sensors = (SensorsType) ((XmlObjectBase)m_Sensors).Clone();
        }
        // clone Events as EventsType
        cloned.m_Events = null;
        if ( m_Events != null ) {
            cloned.m_Events = (EventsType) ((XmlObjectBase)m_Events).Clone();
        }
        return cloned;

    } // ManikinCapabilities::Clone()

    // Abstract Members

    // Property defining targetNamespace for this type
    protected override string TargetNamespace { get { return "http://www.zalrevel.com/ManikinCapabilities"; } }

    /// <summary>
    /// The metadata names IsValidSchemaVersion as the flag property and carries "1" as the default,
    /// matching what Init and IsValidSchemaVersion store.
    /// </summary>
    [AttributeInfoPrimitive("SchemaVersion", "", "IsValidSchemaVersion", Conversions.ConversionType.UInt32, null, WhitespaceUtils.WhitespaceRule.Collapse, "1", "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]  
    public uint SchemaVersion {
        get {
            // Because Init starts the flag true, this throws only after IsValidSchemaVersion has
            // been set false.
            if ( ! m_IsValidSchemaVersion ) {
                throw new LtInvalidStateException("The Property SchemaVersion is not valid. Set SchemaVersionValid = true");
            }
            return m_SchemaVersion;
        }
        set {
            // Once the restriction check has run, storing the value also marks the attribute
            // present.
            CheckAttributeRestriction(0, value);
            m_IsValidSchemaVersion = true;
            m_SchemaVersion = value;
        }
    }

    public bool IsValidSchemaVersion {
        get {
            return m_IsValidSchemaVersion;
        }
        set {
            // A change resets the value to 1 through the SchemaVersion setter, which sets the flag
            // true, and then writes the requested flag. For example, with SchemaVersion 3, setting
            // false gives value 1 with the flag off, and setting true again reads 1, not 3.
            if (value != m_IsValidSchemaVersion) {
                SchemaVersion = Conversions.ui4FromString("1", WhitespaceUtils.WhitespaceRule.Collapse);
                m_IsValidSchemaVersion = value;
            }
        }
    }

    [AttributeInfoPrimitive("DataVersion", "", Conversions.ConversionType.String, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]  
    public string DataVersion {
        get {
            return m_DataVersion;
        }
        set {
            // DataVersion has no IsValid flag, so this getter never throws; whitespace is handled
            // before the check, as in the other string attributes.
            value = WhitespaceUtils.Preserve(value);
            CheckAttributeRestriction(1, value);
            m_DataVersion = value;
        }
    }

    /// <summary>
    /// Read-only: groups are added or removed on the returned collection, which cannot itself be
    /// swapped out.
    /// </summary>
    [ElementInfoSeqClsCol("ManikinGroup", "", XmlObjectBase.XmlElementType.Unspecified)]   
    public XmlObjectCollection<ManikinGroupType> ManikinGroupCol {
        get {
            return m_ManikinGroupCol;
        }
    }

    [ElementInfoSeqClsOpt("ManikinWeights", "", XmlObjectBase.XmlElementType.Unspecified, typeof(ManikinWeightsType))]  
    public ManikinWeightsType ManikinWeights {
        get {
            return m_ManikinWeights;
        }
        set {
            // Same rule as the other child setters: null clears the child, and a non-null object
            // is given the element name ManikinWeights before it is stored.
            if (value == null) {
                m_ManikinWeights = null;
            }
            else {
                SetElementName(((XmlObjectBase)value), "ManikinWeights");
                m_ManikinWeights = value;
            }
        }
    }

    [ElementInfoSeqClsOpt("Responses", "", XmlObjectBase.XmlElementType.Unspecified, typeof(ResponsesType))]  
    public ResponsesType Responses {
        get {
            return m_Responses;
        }
        set {
            // Assigning null removes the Responses child, and Clone then gives the copy none
            // either.
            if (value == null) {
                m_Responses = null;
            }
            else {
                SetElementName(((XmlObjectBase)value), "Responses");
                m_Responses = value;
            }
        }
    }

    [ElementInfoSeqClsOpt("Sensors", "", XmlObjectBase.XmlElementType.Unspecified, typeof(SensorsType))]  
    public SensorsType Sensors {
        get {
            return m_Sensors;
        }
        set {
            // A non-null object is given the element name Sensors before it is stored, whatever
            // name it was built with.
            if (value == null) {
                m_Sensors = null;
            }
            else {
                SetElementName(((XmlObjectBase)value), "Sensors");
                m_Sensors = value;
            }
        }
    }

    [ElementInfoSeqClsOpt("Events", "", XmlObjectBase.XmlElementType.Unspecified, typeof(EventsType))]  
    public EventsType Events {
        get {
            return m_Events;
        }
        set {
            // Null clears Events; otherwise the object takes the element name Events.
            if (value == null) {
                m_Events = null;
            }
            else {
                SetElementName(((XmlObjectBase)value), "Events");
                m_Events = value;
            }
        }
    }

    // namespace property
    public override string Namespace { get { return "http://www.zalrevel.com/ManikinCapabilities"; } }

    // GetBase method
    public override XmlObjectBase GetBase()
    {
        return (XmlObjectBase) this;
    }

} // ManikinCapabilities

#endregion

#region  ManikinGroupType

/// <summary>
/// A named group whose members are values of Enumerations.ManikinNameEnum, not ManikinType objects.
/// </summary>
[XmlObjectInfoAttribute(XmlObjectBase.XmlElementGroupType.Undefined, XmlObjectBase.XmlElementType.Unspecified, "ManikinGroupType", "http://www.zalrevel.com/ManikinCapabilities", true, false, Conversions.ConversionType.Default, null, false)]  
public class ManikinGroupType : XmlCommonBase {

    // Protected Attributes
    protected string            m_Name;

    // Protected Elements
    protected XmlEnumTypeCollection<Enumerations.ManikinNameEnum> m_ManikinCol;

    // Default Constructor
    public ManikinGroupType()
    {
        _elementName = "ManikinGroupType";       
        Init();
    }

    // Element name constructor
    public ManikinGroupType(string elementName)
    {
        _elementName = elementName;       
        Init();
    } // ManikinGroupType()

    // Initialisation
    protected override void Init()
    {
        Registration.iRegistrationIndicator = 0;
        m_Name = "";

        // The enum collection receives the Enumerations type and the names of its conversion
        // methods as strings, so renaming ManikinNameEnumFromString or ManikinNameEnumToString is
        // not caught by the compiler. Its third argument is 1, where the object collections in
        // this file pass 0.
        m_ManikinCol = new XmlEnumTypeCollection<Enumerations.ManikinNameEnum>("Manikin", "", 1, -1, typeof(Enumerations), "ManikinNameEnumFromString", "ManikinNameEnumToString");         

    } // ManikinGroupType::Init()

    // Cloning
    public override object Clone()
    {
        ManikinGroupType cloned = new ManikinGroupType( _elementName );
        cloned.m_Name = m_Name;
        // Enum values are value types, so adding them directly builds an independent collection
        // without any Clone calls.
        foreach (Enumerations.ManikinNameEnum m_ManikinColItem in m_ManikinCol) {
            cloned.m_ManikinCol.Add(m_ManikinColItem);
        }

        return cloned;

    } // ManikinGroupType::Clone()

    // Abstract Members

    // Property defining targetNamespace for this type
    protected override string TargetNamespace { get { return "http://www.zalrevel.com/ManikinCapabilities"; } }

    [AttributeInfoPrimitive("Name", "", Conversions.ConversionType.String, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]  
    public string Name {
        get {
            return m_Name;
        }
        set {
            value = WhitespaceUtils.Preserve(value);
            CheckAttributeRestriction(0, value);
            m_Name = value;
        }
    }

    /// <summary>
    /// Get-only like the other collections; members change only through the returned collection.
    /// </summary>
    [ElementInfoSeqEnumCol("Manikin", "")]   
    public XmlEnumTypeCollection<Enumerations.ManikinNameEnum> ManikinCol {
        get {
            return m_ManikinCol;
        }
    }

    // namespace property
    public override string Namespace { get { return "http://www.zalrevel.com/ManikinCapabilities"; } }

    // GetBase method
    public override XmlObjectBase GetBase()
    {
        return (XmlObjectBase) this;
    }

} // ManikinGroupType

#endregion

#region  ManikinSpecificSettingsType

/// <summary>
/// Ties a Manikin name string to a Settings child. Unlike the other child objects in this file,
/// Settings is created in Init, and its setter runs a null check before storing.
/// </summary>
[XmlObjectInfoAttribute(XmlObjectBase.XmlElementGroupType.Undefined, XmlObjectBase.XmlElementType.Unspecified, "ManikinSpecificSettingsType", "http://www.zalrevel.com/ManikinCapabilities", true, false, Conversions.ConversionType.Default, null, false)]  
public class ManikinSpecificSettingsType : XmlCommonBase {

    // Protected Attributes
    protected string            m_Manikin;

    // Protected Elements
    protected SettingsType      m_Settings;

    // Default Constructor
    public ManikinSpecificSettingsType()
    {
        _elementName = "ManikinSpecificSettingsType";       
        Init();
    }

    // Element name constructor
    public ManikinSpecificSettingsType(string elementName)
    {
        _elementName = elementName;       
        Init();
    } // ManikinSpecificSettingsType()

    // Initialisation
    protected override void Init()
    {
        Registration.iRegistrationIndicator = 0;
        m_Manikin = "";

        // Settings is built with the element name Settings, so a fresh instance already has this
        // child and reading it does not return null.
        m_Settings = new SettingsType("Settings");

    } // ManikinSpecificSettingsType::Init()

    // Cloning
    public override object Clone()
    {
        ManikinSpecificSettingsType cloned = new ManikinSpecificSettingsType( _elementName );
        cloned.m_Manikin = m_Manikin;
        // clone Settings as SettingsType
        cloned.m_Settings = null;
        // The null check keeps Clone working even when m_Settings is null.
        if ( m_Settings != null ) {
            cloned.m_Settings = (SettingsType) ((XmlObjectBase)m_Settings).Clone();
        }
        return cloned;

    } // ManikinSpecificSettingsType::Clone()

    // Abstract Members

    // Property defining targetNamespace for this type
    protected override string TargetNamespace { get { return "http://www.zalrevel.com/ManikinCapabilities"; } }

    [AttributeInfoPrimitive("Manikin", "", Conversions.ConversionType.String, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]  
    public string Manikin {
        get {
            return m_Manikin;
        }
        set {
            value = WhitespaceUtils.Preserve(value);
            CheckAttributeRestriction(0, value);
            m_Manikin = value;
        }
    }

    [ElementInfoSeqClsMnd("Settings", "", XmlObjectBase.XmlElementType.Unspecified, typeof(SettingsType), false)]   
    public SettingsType Settings {
        get {
            return m_Settings;
        }
        set {
            // Throw_IfPropertyIsNull runs before anything is stored; if it returns, a non-null
            // value takes the element name Settings and is then assigned.
            Throw_IfPropertyIsNull(value, "Settings");
            if (value != null)
                SetElementName(((XmlObjectBase)value), "Settings");
            m_Settings = value;
        }
    }

    // namespace property
    public override string Namespace { get { return "http://www.zalrevel.com/ManikinCapabilities"; } }

    // GetBase method
    public override XmlObjectBase GetBase()
    {
        return (XmlObjectBase) this;
    }

} // ManikinSpecificSettingsType

#endregion

#region  ManikinsType

/// <summary>
/// Wraps a collection of Manikin elements, each a ManikinType object with a Name attribute.
/// </summary>
[XmlObjectInfoAttribute(XmlObjectBase.XmlElementGroupType.Undefined, XmlObjectBase.XmlElementType.Unspecified, "ManikinsType", "http://www.zalrevel.com/ManikinCapabilities", true, false, Conversions.ConversionType.Default, null, false)]  
public class ManikinsType : XmlCommonBase {

    // Protected Elements
    protected XmlObjectCollection<ManikinType> m_ManikinCol;

    // Default Constructor
    public ManikinsType()
    {
        _elementName = "ManikinsType";       
        Init();
    }

    // Element name constructor
    public ManikinsType(string elementName)
    {
        _elementName = elementName;       
        Init();
    } // ManikinsType()

    // Initialisation
    protected override void Init()
    {
        Registration.iRegistrationIndicator = 0;
        // Starts empty, and the collection has no setter, so it is filled through ManikinCol.
        m_ManikinCol = new XmlObjectCollection<ManikinType>("Manikin", "", 0, -1, false);

    } // ManikinsType::Init()

    // Cloning
    public override object Clone()
    {
        ManikinsType cloned = new ManikinsType( _elementName );

        // Each ManikinType is cloned, so the copy's entries are separate objects whose names can
        // change independently.
        foreach (ManikinType m_ManikinColItem in m_ManikinCol) {
            cloned.m_ManikinCol.Add((ManikinType) ((XmlObjectBase)m_ManikinColItem).Clone());
        }
        return cloned;

    } // ManikinsType::Clone()

    // Abstract Members

    // Property defining targetNamespace for this type
    protected override string TargetNamespace { get { return "http://www.zalrevel.com/ManikinCapabilities"; } }

    [ElementInfoSeqClsCol("Manikin", "", XmlObjectBase.XmlElementType.Unspecified)]   
    public XmlObjectCollection<ManikinType> ManikinCol {
        get {
            return m_ManikinCol;
        }
    }

    // namespace property
    public override string Namespace { get { return "http://www.zalrevel.com/ManikinCapabilities"; } }

    // GetBase method
    public override XmlObjectBase GetBase()
    {
        return (XmlObjectBase) this;
    }

} // ManikinsType

#endregion

#region  ManikinType

/// <summary>
/// A Manikin element carrying only a Name attribute, which starts as "".
/// </summary>
[XmlObjectInfoAttribute(XmlObjectBase.XmlElementGroupType.Undefined, XmlObjectBase.XmlElementType.Unspecified, "ManikinType", "http://www.zalrevel.com/ManikinCapabilities", true, false, Conversions.ConversionType.Default, null, false)]  
public class ManikinType : XmlCommonBase {

    // Protected Attributes
    protected string            m_Name;

    // Default Constructor
    public ManikinType()
    {
        _elementName = "ManikinType";       
        Init();
    }

    // Element name constructor
    public ManikinType(string elementName)
    {
        _elementName = elementName;       
        Init();
    } // ManikinType()

    // Initialisation
    protected override void Init()
    {
        Registration.iRegistrationIndicator = 0;
        m_Name = "";


    } // ManikinType::Init()

    // Cloning
    public override object Clone()
    {
        // Name is the only field, so the copy needs just this string assignment after the
        // constructor has run.
        ManikinType cloned = new ManikinType( _elementName );
        cloned.m_Name = m_Name;

        return cloned;

    } // ManikinType::Clone()

    // Abstract Members

    // Property defining targetNamespace for this type
    protected override string TargetNamespace { get { return "http://www.zalrevel.com/ManikinCapabilities"; } }

    [AttributeInfoPrimitive("Name", "", Conversions.ConversionType.String, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]  
    public string Name {
        get {
            return m_Name;
        }
        set {
            value = WhitespaceUtils.Preserve(value);
            CheckAttributeRestriction(0, value);
            m_Name = value;
        }
    }

    // namespace property
    public override string Namespace { get { return "http://www.zalrevel.com/ManikinCapabilities"; } }

    // GetBase method
    public override XmlObjectBase GetBase()
    {
        return (XmlObjectBase) this;
    }

} // ManikinType

#endregion

#region  ManikinWeightsType

/// <summary>
/// Holds a DefaultWeight collection of ManikinWeightType objects; ManikinCapabilities reaches it
/// through its ManikinWeights child.
/// </summary>
[XmlObjectInfoAttribute(XmlObjectBase.XmlElementGroupType.Undefined, XmlObjectBase.XmlElementType.Unspecified, "ManikinWeightsType", "http://www.zalrevel.com/ManikinCapabilities", true, false, Conversions.ConversionType.Default, null, false)]  
public class ManikinWeightsType : XmlCommonBase {

    // Protected Elements
    protected XmlObjectCollection<ManikinWeightType> m_DefaultWeightCol;

    // Default Constructor
    public ManikinWeightsType()
    {
        _elementName = "ManikinWeightsType";       
        Init();
    }

    // Element name constructor
    public ManikinWeightsType(string elementName)
    {
        _elementName = elementName;       
        Init();
    } // ManikinWeightsType()

    // Initialisation
    protected override void Init()
    {
        Registration.iRegistrationIndicator = 0;       
        // The collection's element name is DefaultWeight, not the type name, and it starts empty.
        m_DefaultWeightCol = new XmlObjectCollection<ManikinWeightType>("DefaultWeight", "", 0, -1, false);

    } // ManikinWeightsType::Init()

    // Cloning
    public override object Clone()
    {
        ManikinWeightsType cloned = new ManikinWeightsType( _elementName );

        // Each weight entry is deep-copied, so changing a weight in the copy leaves the source
        // untouched.
        foreach (ManikinWeightType m_DefaultWeightColItem in m_DefaultWeightCol) {
            cloned.m_DefaultWeightCol.Add((ManikinWeightType) ((XmlObjectBase)m_DefaultWeightColItem).Clone());
        }
        return cloned;

    } // ManikinWeightsType::Clone()

    // Abstract Members

    // Property defining targetNamespace for this type
    protected override string TargetNamespace { get { return "http://www.zalrevel.com/ManikinCapabilities"; } }

    [ElementInfoSeqClsCol("DefaultWeight", "", XmlObjectBase.XmlElementType.Unspecified)]   
    public XmlObjectCollection<ManikinWeightType> DefaultWeightCol {
        get {
            return m_DefaultWeightCol;
        }
    }

    // namespace property
    public override string Namespace { get { return "http://www.zalrevel.com/ManikinCapabilities"; } }

    // GetBase method
    public override XmlObjectBase GetBase()
    {
        return (XmlObjectBase) this;
    }

} // ManikinWeightsType

#endregion

#endregion

} // Namespace Zalrevel::ManikinCapabilitiesLib
