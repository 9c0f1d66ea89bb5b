/*
 * Reads and writes a simulation XML document of recordings, devices, file groups and files as
 * typed objects that build on an XML runtime library. ClassFactory turns a string, stream or
 * element into the matching object: it picks the root's name, or a type name the runtime reports,
 * looks it up in a table of no-namespace names, creates that object and lets it fill itself. Every
 * model constructor reads a static registration field, so runtime registration and default-context
 * setup happen before any object is built. The objects nest as Recordings → Device → Files → File,
 * and each Clone copies its children one by one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LiquidTechnologies.Runtime.Net40;
using System.Xml.Linq;


namespace Zalrevel.SimulationLib
{
    /// <summary>
    /// Entry point for loading XML whose root is not known ahead of time; each overload ends in
    /// FromXmlElement, and the ones without a context use the runtime's default context.
    /// </summary>
    public static class ClassFactory
    {
        public static LiquidTechnologies.Runtime.Net40.XmlObjectBase FromXml ( string xmlIn ) 
        {
            return FromXml ( xmlIn , LiquidTechnologies.Runtime.Net40.XmlSerializationContext.Default ) ;
        }
 
        /// <summary>
        /// Parses the whole string into an XDocument first, so input that is not well formed fails
        /// here before any object is created; only the root element is then mapped.
        /// </summary>
        public static LiquidTechnologies.Runtime.Net40.XmlObjectBase FromXml ( string xmlIn , LiquidTechnologies.Runtime.Net40.XmlSerializationContext context ) 
        {
            XDocument xmlDoc = LiquidTechnologies.Runtime.Net40.XmlObjectBase.LoadXmlDocument ( xmlIn , context ) ;
            return FromXmlElement ( xmlDoc.Root , context ) ;
        }
        
        public static LiquidTechnologies.Runtime.Net40.XmlObjectBase FromXmlStream ( Stream stream ) 
        {
            return FromXmlStream ( stream , LiquidTechnologies.Runtime.Net40.XmlSerializationContext.Default ) ;
        }

        /// <summary>
        /// Same path as the string overload but reads the document from the stream; the stream's
        /// position and lifetime stay with the caller.
        /// </summary>
        public static LiquidTechnologies.Runtime.Net40.XmlObjectBase FromXmlStream ( Stream stream , LiquidTechnologies.Runtime.Net40.XmlSerializationContext context ) 
        {
            XDocument xmlDoc = LiquidTechnologies.Runtime.Net40.XmlObjectBase.LoadXmlDocument ( stream , context ) ;
            return FromXmlElement ( xmlDoc.Root , context ) ;
        }

        public static LiquidTechnologies.Runtime.Net40.XmlObjectBase FromXmlElement ( XElement xmlParent ) 
        {
            return FromXmlElement ( xmlParent , LiquidTechnologies.Runtime.Net40.XmlSerializationContext.Default ) ;
        }
        
        /// <summary>
        /// Finds the class for one element, creates it through the name table and hands the element
        /// to that object to fill its own fields and children.
        /// </summary>
        public static LiquidTechnologies.Runtime.Net40.XmlObjectBase FromXmlElement ( XElement xmlParent , LiquidTechnologies.Runtime.Net40.XmlSerializationContext context ) 
        {
            LiquidTechnologies.Runtime.Net40.XmlObjectBase returnObject = null ;
            string elementName ;
            string elementNamespace ;
            // The helper is called twice, here and in the else branch. An empty result means the
            // element's own name and namespace are the lookup key. For example, <Recordings> with
            // no namespace gives the key ("Recordings", "").
            if (LiquidTechnologies.Runtime.Net40.ClassFactoryHelper.GetElementType(xmlParent) == "")
            {
                elementName = xmlParent.Name.LocalName;
                elementNamespace = xmlParent.Name.NamespaceName;
            }
            else
            {
                // A non-empty type name from the helper takes the place of the element name, so
                // the created class follows that type rather than the tag.
                elementName = LiquidTechnologies.Runtime.Net40.ClassFactoryHelper.GetElementType(xmlParent);
                elementNamespace = LiquidTechnologies.Runtime.Net40.ClassFactoryHelper.GetElementTypeNamespaceUri(xmlParent);
            };

            // Looks up elementNamespace in _nsMap and then elementName in the inner table. Only
            // the five names registered under the "" namespace can match.
            returnObject = LiquidTechnologies.Runtime.Net40.ClassFactoryHelper.CreateObject(_nsMap, elementName, elementNamespace, context);

            // A name or namespace that is not in the table gives no object. This turns that into
            // an exception that names the element, instead of failing later on a null.
            if (returnObject is null)
            {
                 throw new LiquidTechnologies.Runtime.Net40.LtException(string.Format("Failed load the element {0}:{1}. No appropriate class exists to load the data into. Ensure that the XML document complies with the schema.", elementName, elementNamespace));
            }
            
            // The new object reads the attributes and child elements itself; the factory only
            // chooses and creates the type.
            returnObject.FromXmlElement(xmlParent, context);
            return returnObject;
        }


       /// <summary>
       /// Namespace URI → (element or type name → class). It is filled once in the static
       /// constructor and only read after that.
       /// </summary>
       private static Dictionary<string, Dictionary<string, System.Type>> _nsMap;

       /// <summary>
       /// All five model classes are registered under the empty namespace, which matches the ""
       /// TargetNamespace each class returns. Adding a class means adding its name here, or
       /// FromXmlElement throws for it.
       /// </summary>
       static ClassFactory()
       {
            _nsMap = new Dictionary<string, Dictionary<string, System.Type>>();
            Dictionary<string, System.Type> nmspaceDict = null;
            
            nmspaceDict = new Dictionary<string, System.Type>();
                        nmspaceDict.Add("Device", typeof(Zalrevel.SimulationLib.Device)); 
                        nmspaceDict.Add("File", typeof(Zalrevel.SimulationLib.File)); 
                        nmspaceDict.Add("Files", typeof(Zalrevel.SimulationLib.Files)); 
                        nmspaceDict.Add("Recordings", typeof(Zalrevel.SimulationLib.Recordings)); 
                        nmspaceDict.Add("Simulation", typeof(Zalrevel.SimulationLib.Simulation)); 
            _nsMap.Add("", nmspaceDict);
       }
    }


    /// <summary>
    /// String conversion for the MediaType attribute. Device's enum metadata refers to these
    /// methods by name, so renaming them breaks attribute reading and writing.
    /// </summary>
    public class Enumerations
    {
        /// <summary>
        /// Maps each member to its lowercase XML text; a cast value outside the two members throws
        /// instead of writing an unknown token.
        /// </summary>
        public static System.String MediaTypeToString(MediaType enumValue)
        {
            switch (enumValue)
            {
                case MediaType.Video:
                    return "video";
                case MediaType.Audio:
                    return "audio";
                default:
                    throw new LiquidTechnologies.Runtime.Net40.LtInvalidValueException("Unknown enumeration value for Zalrevel.SimulationLib.Enumerations.MediaType [" + enumValue.ToString() + "]");
            }
        }

        public static MediaType MediaTypeFromString(string enumValue)
         {
            // Whitespace is collapsed before matching, so " video " gives Video. Matching is still
            // case-sensitive, so "Video" throws.
            switch (LiquidTechnologies.Runtime.Net40.WhitespaceUtils.Collapse(enumValue))
            {
                case "video":
                    return MediaType.Video;
                case "audio":
                    return MediaType.Audio;
                default:
                    // The message quotes the raw input as passed in, not the collapsed text that
                    // was matched.
                    throw new LiquidTechnologies.Runtime.Net40.LtInvalidValueException("Unknown enumeration value for Zalrevel.SimulationLib.Enumerations.MediaType [" + enumValue + "]");
           }
        }

        /// <summary>
        /// Builds the XML spellings of all members, here "video" and "audio", in the order the
        /// reflection helper returns them.
        /// </summary>
        public static List<System.String> MediaTypeNames()
        {
            List<System.String> names = new List<System.String>();
            System.Type type = typeof(MediaType);
            foreach (MediaType val in EnumHelper.GetValues(type)) {
                names.Add(MediaTypeToString(val));
            }
            return names;
        }

        public enum MediaType
        {
            Video,
            Audio
        }

        /// <summary>
        /// Collects enum member values by reflection and rejects any type that is not an enum with
        /// ArgumentException.
        /// </summary>
        public static class EnumHelper
        {
            public static object[] GetValues(Type enumType)
            {
                if (!enumType.IsEnum)
                {
                    throw new ArgumentException("Type '" + enumType.Name + "' is not an enum.");
                }
                List<object> lst = new List<object>();
                foreach (var fi in enumType.GetFields()) {
                    // Only the constant fields are the members. The instance field that every enum
                    // holds for its underlying value is not literal and is skipped here.
                    if (fi.IsLiteral) {
                        // The argument is ignored for static fields, so passing the Type object
                        // here does not change the value read.
                        var value = fi.GetValue(enumType);
                        lst.Add(value);
                    }
                }
                return lst.ToArray();
            }
        }
    }
 
 
    /// <summary>
    /// Holds one-time runtime setup, run by the static field initializer the first time the field
    /// is touched.
    /// </summary>
    internal class Registration
    {
        private static System.Int32 RegisterLicense()
        {
            // Registers with the runtime, naming the schema file, before the default serialization
            // context is changed below.
            LiquidTechnologies.Runtime.Net40.XmlObjectBase.Register("Trial 16/07/2015", "Simulation.xsd", "LICENSE-KEY-PLACEHOLDER") ;
	 // Sets the default context used by every overload without a context parameter to XSD schema
	 // handling.
	 LiquidTechnologies.Runtime.Net40.XmlSerializationContext.Default.SchemaType = LiquidTechnologies.Runtime.Net40.SchemaType.XSD;
            // Checks first, so the alias is added only once and a mapping already present for "xs"
            // is kept; Add would throw on a duplicate key.
            if (!LiquidTechnologies.Runtime.Net40.XmlSerializationContext.Default.NamespaceAliases.ContainsKey("xs") ) 
            {
                LiquidTechnologies.Runtime.Net40.XmlSerializationContext.Default.NamespaceAliases.Add(  "xs" , "http://www.w3.org/2001/XMLSchema-instance" ) ;
            }
            // The return value only gives the static field something to hold; the setup is a side
            // effect of running this method.
            return 1;
        }
 
        /// <summary>
        /// Reading or writing this field makes the runtime run the initializer before the access,
        /// which is why every model Init assigns it.
        /// </summary>
        public static System.Int32 iRegistrationIndicator = RegisterLicense();
    }

    /// <summary>
    /// Shared base of all model classes in this namespace; it adds nothing to the runtime's
    /// generated-class base.
    /// </summary>
    public abstract class XmlCommonBase: XmlGeneratedClass
    {
        protected XmlCommonBase ( ) : base()
        {
        }

    }


    /// <summary>
    /// These collection types only pass their constructor arguments on to runtime bases. The
    /// constructors are internal, so collections are created only inside this assembly, for example
    /// in the model Init methods.
    /// </summary>
    public class XmlObjectCollection<T> : XmlCollection<T> where T : XmlObjectBase, new()
    {
        internal XmlObjectCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs, bool isPseudoElement) : base(elementName, targetNamespace, minOccurs, maxOccurs, isPseudoElement)
        {
        }
    }

    public class XmlAbstractObjectCollection<T> : XmlAbstractCollection<T> where T : XmlObjectInterface
    {
        internal XmlAbstractObjectCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs, System.Type classFactoryType, string createObjectMethod) : base(elementName, targetNamespace, minOccurs, maxOccurs, classFactoryType, createObjectMethod)
        {
        }
    }

    public class XmlEnumTypeCollection<T> : XmlEnumCollection<T>
    {
        internal XmlEnumTypeCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs, System.Type enumClass, string fromStringMethod, string toStringMethod) : base(elementName, targetNamespace, minOccurs, maxOccurs, enumClass, fromStringMethod, toStringMethod)
        {
        }

    }

    public class XmlSimpleTypeCollection<T> : XmlTypeCollection<T>
    {
        internal XmlSimpleTypeCollection(string elementName, string targetNamespace, Conversions.ConversionType dataType, int minOccurs, int maxOccurs, System.String formatOverride, WhitespaceUtils.WhitespaceRule wsRule, PrimitiveRestrictions primValues) : base(elementName, targetNamespace, dataType, minOccurs, maxOccurs, formatOverride, wsRule, primValues) 
        {
        }
    }


    /// <summary>
    /// One device element: a numeric Id, an optional DeviceName, a MediaType and any number of
    /// Files groups.
    /// </summary>
    public class Device: XmlCommonBase
    {
        /// <summary>
        /// Unlike DeviceName, Id has no validity flag, so it always has a value and starts at 0.
        /// </summary>
        protected BigInteger m_Id;
        protected System.Boolean m_IsValidDeviceName = false;
        protected System.String m_DeviceName = "";
        protected Zalrevel.SimulationLib.Enumerations.MediaType m_MediaType = Zalrevel.SimulationLib.Enumerations.MediaType.Video;
        /// <summary>
        /// Children under the element name "Files" with no namespace; 0 and -1 are passed as the
        /// occurrence bounds.
        /// </summary>
        protected XmlObjectCollection<Zalrevel.SimulationLib.Files> m_FilesCol;

        public Device ( ) : base() 
        {
            _elementName = "Device";
            Init();
        }

        public Device( System.String elementName) : base() 
        {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Runs from both constructors, after the base constructor, and resets every field to its
        /// default.
        /// </summary>
        protected override void Init()
        {
            // The assigned value is not used; accessing the field triggers Registration's static
            // setup before the first object exists.
            Registration.iRegistrationIndicator = 0;
            m_Id = (BigInteger)0;
            m_IsValidDeviceName = false;
            m_DeviceName = "";
            m_MediaType = Zalrevel.SimulationLib.Enumerations.MediaType.Video;
            m_FilesCol = new XmlObjectCollection<Zalrevel.SimulationLib.Files>("Files", "", 0, -1, false);
        }


      /// <summary>
      /// Deep copy: scalar fields are copied, and each Files child is cloned so the two trees share
      /// no child objects. A new object through the constructor also gets a fresh empty collection.
      /// </summary>
      override public System.Object Clone() {
            Device newobj = new Device(_elementName);

            newobj.m_Id = m_Id;
            newobj.m_DeviceName = m_DeviceName;
            newobj.m_IsValidDeviceName = m_IsValidDeviceName;
            newobj.m_MediaType = m_MediaType;
            foreach (Zalrevel.SimulationLib.Files FilesCol in m_FilesCol)
            { 
                newobj.m_FilesCol.Add((Zalrevel.SimulationLib.Files)FilesCol.Clone());
             }
            return newobj;
        }

        protected override string TargetNamespace { get { return ""; } }


        /// <summary>
        /// The metadata marks this as an Integer attribute with collapsed whitespace and gives no
        /// validity property, which matches Id having no flag.
        /// </summary>
        [AttributeInfoPrimitive("Id", "", Conversions.ConversionType.Integer, null , WhitespaceUtils.WhitespaceRule.Collapse , null , "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
        public BigInteger Id
        {
            get 
            {
                return m_Id;
            }
            set 
            {
                // The runtime checks attribute restriction 0, Id's slot, before the value is
                // stored or change listeners are told.
                CheckAttributeRestriction(0, value);
                m_Id = value;
                NotifyPropertyChanged("Id");
            }
        }



        [AttributeInfoPrimitive("DeviceName", "", "IsValidDeviceName", Conversions.ConversionType.String, null , WhitespaceUtils.WhitespaceRule.Preserve , null , "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
        public System.String DeviceName
        {
            get 
            {
                // Reading an unset optional attribute throws instead of returning the "" default,
                // so callers must check IsValidDeviceName first.
                if (!m_IsValidDeviceName) 
                {
                    throw new LiquidTechnologies.Runtime.Net40.LtInvalidStateException("The Property DeviceName is not valid. Set DeviceNameValid = true");
                }
                return m_DeviceName;
            }
            set 
            {
                CheckAttributeRestriction(1, value);
                // The restriction check sees the raw value, and Preserve is applied only to the
                // stored text. Setting any value, even "", marks the attribute present.
                value = WhitespaceUtils.Preserve(value);
                m_IsValidDeviceName = true;
                m_DeviceName = value;
                NotifyPropertyChanged("DeviceName");
            }
        }

        /// <summary>
        /// Switches whether DeviceName is present.
        /// </summary>
        public System.Boolean IsValidDeviceName
        {
            get {
                return m_IsValidDeviceName;
            }
            set {
                // A change goes through the DeviceName setter with "", which clears the text and
                // sets the flag to true; the next line then stores the requested state. Turning it
                // off leaves "" with the flag false, and turning it on gives a present empty name.
                if (value != m_IsValidDeviceName) {
                    DeviceName = "";
                    m_IsValidDeviceName = value;
                }
             }
        }


        /// <summary>
        /// The runtime finds the conversion methods by name on Enumerations, so the attribute reads
        /// and writes as "video" or "audio".
        /// </summary>
        [AttributeInfoEnum("MediaType", "", typeof(Zalrevel.SimulationLib.Enumerations), "MediaTypeFromString", "MediaTypeToString", null)]
        public Zalrevel.SimulationLib.Enumerations.MediaType MediaType
        {
            get 
            {
                return m_MediaType;
            }
            set 
            {
                // There is no restriction check or validity flag, so MediaType is always present
                // and starts as Video.
                m_MediaType = value;
                NotifyPropertyChanged("MediaType");
            }
        }



        /// <summary>
        /// Read-only: callers change the children by editing this collection, not by replacing it.
        /// </summary>
        [ElementInfoSeqClsCol("Files", "", XmlObjectBase.XmlElementType.Class)]
        public XmlObjectCollection<Zalrevel.SimulationLib.Files> FilesCol 
        { 
            get { 
                return m_FilesCol; 
            }
        }


        public override System.String Namespace { get { return ""; } }

        public override XmlObjectBase GetBase()
        {
            return this;
        }
    }

    /// <summary>
    /// One file element with three optional attributes, Id, Start and End, each with its own
    /// validity flag that works like Device's DeviceName.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Class, "File", "", true, false, Conversions.ConversionType.Error, null, false)]
    public class File: XmlCommonBase
    {
        protected System.Boolean m_IsValidId = false;
        protected System.String m_Id = "";
        protected System.Boolean m_IsValidStart = false;
        protected System.Int64 m_Start = 0;
        protected System.Boolean m_IsValidEnd = false;
        protected System.Int64 m_End = 0;

        public File ( ) : base() 
        {
            _elementName = "File";
            Init();
        }

        public File( System.String elementName) : base() 
        {
            _elementName = elementName;
            Init();
        }

        protected override void Init()
        {
            Registration.iRegistrationIndicator = 0;
            m_IsValidId = false;
            m_Id = "";
            m_IsValidStart = false;
            m_Start = 0;
            m_IsValidEnd = false;
            m_End = 0;
        }


      /// <summary>
      /// Copies each value with its flag, so an attribute that is absent stays absent in the copy.
      /// </summary>
      override public System.Object Clone() {
            File newobj = new File(_elementName);

            newobj.m_Id = m_Id;
            newobj.m_IsValidId = m_IsValidId;
            newobj.m_Start = m_Start;
            newobj.m_IsValidStart = m_IsValidStart;
            newobj.m_End = m_End;
            newobj.m_IsValidEnd = m_IsValidEnd;
            return newobj;
        }

        protected override string TargetNamespace { get { return ""; } }


        [AttributeInfoPrimitive("Id", "", "IsValidId", Conversions.ConversionType.String, null , WhitespaceUtils.WhitespaceRule.Preserve , null , "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
        public System.String Id
        {
            get 
            {
                if (!m_IsValidId) 
                {
                    throw new LiquidTechnologies.Runtime.Net40.LtInvalidStateException("The Property Id is not valid. Set IdValid = true");
                }
                return m_Id;
            }
            set 
            {
                // Restriction slot 0 here is File's Id; Start uses 1 and End uses 2, so each class
                // numbers its attributes on their own.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidId = true;
                m_Id = value;
                NotifyPropertyChanged("Id");
            }
        }

        public System.Boolean IsValidId
        {
            get {
                return m_IsValidId;
            }
            set {
                // Same pattern as Device: the setter call clears the text to "" and marks it
                // present, and the requested state then overwrites the flag.
                if (value != m_IsValidId) {
                    Id = "";
                    m_IsValidId = value;
                }
             }
        }


        /// <summary>
        /// Stored as a 64-bit integer with collapsed whitespace; the getter throws while the flag
        /// is false, even though the stored value is 0.
        /// </summary>
        [AttributeInfoPrimitive("Start", "", "IsValidStart", Conversions.ConversionType.Long, null , WhitespaceUtils.WhitespaceRule.Collapse , null , "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
        public System.Int64 Start
        {
            get 
            {
                if (!m_IsValidStart) 
                {
                    throw new LiquidTechnologies.Runtime.Net40.LtInvalidStateException("The Property Start is not valid. Set StartValid = true");
                }
                return m_Start;
            }
            set 
            {
                CheckAttributeRestriction(1, value);
                m_IsValidStart = true;
                m_Start = value;
                NotifyPropertyChanged("Start");
            }
        }

        public System.Boolean IsValidStart
        {
            get {
                return m_IsValidStart;
            }
            set {
                if (value != m_IsValidStart) {
                    // Clearing or setting the flag resets Start to 0 through the setter, so after
                    // IsValidStart = true the value reads 0 until it is set.
                    Start = 0;
                    m_IsValidStart = value;
                }
             }
        }


        [AttributeInfoPrimitive("End", "", "IsValidEnd", Conversions.ConversionType.Long, null , WhitespaceUtils.WhitespaceRule.Collapse , null , "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
        public System.Int64 End
        {
            get 
            {
                if (!m_IsValidEnd) 
                {
                    throw new LiquidTechnologies.Runtime.Net40.LtInvalidStateException("The Property End is not valid. Set EndValid = true");
                }
                return m_End;
            }
            set 
            {
                CheckAttributeRestriction(2, value);
                m_IsValidEnd = true;
                m_End = value;
                NotifyPropertyChanged("End");
            }
        }

        public System.Boolean IsValidEnd
        {
            get {
                return m_IsValidEnd;
            }
            set {
                if (value != m_IsValidEnd) {
                    // Same reset as Start: toggling the flag stores 0 before the new flag state is
                    // applied.
                    End = 0;
                    m_IsValidEnd = value;
                }
             }
        }


        public override System.String Namespace { get { return ""; } }

        public override XmlObjectBase GetBase()
        {
            return this;
        }
    }

    /// <summary>
    /// A grouping element that holds only a sequence of File children under the name "File".
    /// </summary>
    public class Files: XmlCommonBase
    {
        protected XmlObjectCollection<Zalrevel.SimulationLib.File> m_FileCol;

        public Files ( ) : base() 
        {
            _elementName = "Files";
            Init();
        }

        public Files( System.String elementName) : base() 
        {
            _elementName = elementName;
            Init();
        }

        protected override void Init()
        {
            Registration.iRegistrationIndicator = 0;
            // A new empty collection on each Init, so a fresh Files starts with no File entries.
            m_FileCol = new XmlObjectCollection<Zalrevel.SimulationLib.File>("File", "", 0, -1, false);
        }


      /// <summary>
      /// Clones each File so the copy's entries can change without touching the source.
      /// </summary>
      override public System.Object Clone() {
            Files newobj = new Files(_elementName);

            foreach (Zalrevel.SimulationLib.File FileCol in m_FileCol)
            { 
                newobj.m_FileCol.Add((Zalrevel.SimulationLib.File)FileCol.Clone());
             }
            return newobj;
        }

        protected override string TargetNamespace { get { return ""; } }


        [ElementInfoSeqClsCol("File", "", XmlObjectBase.XmlElementType.Class)]
        public XmlObjectCollection<Zalrevel.SimulationLib.File> FileCol 
        { 
            get { 
                return m_FileCol; 
            }
        }


        public override System.String Namespace { get { return ""; } }

        public override XmlObjectBase GetBase()
        {
            return this;
        }
    }

    /// <summary>
    /// Collection element of Device children, in the same nesting pattern as Device holding Files.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Class, "Recordings", "", true, false, Conversions.ConversionType.Error, null, false)]
    public class Recordings: XmlCommonBase
    {
        protected XmlObjectCollection<Zalrevel.SimulationLib.Device> m_DeviceCol;

        public Recordings ( ) : base() 
        {
            _elementName = "Recordings";
            Init();
        }

        public Recordings( System.String elementName) : base() 
        {
            _elementName = elementName;
            Init();
        }

        protected override void Init()
        {
            Registration.iRegistrationIndicator = 0;
            // Each Recordings starts with an empty Device list named "Device" in no namespace.
            m_DeviceCol = new XmlObjectCollection<Zalrevel.SimulationLib.Device>("Device", "", 0, -1, false);
        }


      /// <summary>
      /// Clones each Device, and through Device.Clone every Files and File below it, so the whole
      /// subtree is copied.
      /// </summary>
      override public System.Object Clone() {
            Recordings newobj = new Recordings(_elementName);

            foreach (Zalrevel.SimulationLib.Device DeviceCol in m_DeviceCol)
            { 
                newobj.m_DeviceCol.Add((Zalrevel.SimulationLib.Device)DeviceCol.Clone());
             }
            return newobj;
        }

        protected override string TargetNamespace { get { return ""; } }


        [ElementInfoSeqClsCol("Device", "", XmlObjectBase.XmlElementType.Class)]
        public XmlObjectCollection<Zalrevel.SimulationLib.Device> DeviceCol 
        { 
            get { 
                return m_DeviceCol; 
            }
        }


        public override System.String Namespace { get { return ""; } }

        public override XmlObjectBase GetBase()
        {
            return this;
        }
    }
}
