using System;
using System.Collections.Generic;
using LiquidTechnologies.Runtime.Silverlight50;
namespace Zalrevel.ManikinCapabilities {
    // Common base class for all generated classes in this namespace
    public abstract class XmlCommonBase : XmlGeneratedClass {}

    // List of Objects derived from XmlObjectBase
    public class XmlObjectCollection<T>: XmlCollection<T> where T : XmlObjectBase, new()
    {
       public XmlObjectCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs, bool isPseudoElement)
            : base(	elementName, targetNamespace, minOccurs, maxOccurs, isPseudoElement)
       {
       }
    }

    // List of Objects derived from XmlObjectInterface but not XmlObjectBase 
    public class XmlAbstractObjectCollection<T>: XmlAbstractCollection<T> where T : XmlObjectInterface
    {
       public XmlAbstractObjectCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs, Type classFactoryType, string createObjectMethod)
            : base(	elementName, targetNamespace, minOccurs, maxOccurs, 
                   classFactoryType, createObjectMethod)
       {
       }
    }

    // List of xml enums E.G enumType = <xsd:enumeration value="Work, Play"/>
    public class XmlEnumTypeCollection<T>: XmlEnumCollection<T>
    {
        public XmlEnumTypeCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs,
            Type enumClass, string fromStringMethod, string toStringMethod)
            : base(	elementName, targetNamespace, minOccurs, maxOccurs, enumClass, fromStringMethod, toStringMethod)
        {
        }
    }

    // List of simple objects E.G is boolean, DateTime etc
    public class XmlSimpleTypeCollection<T> : XmlTypeCollection<T>
	{
		public XmlSimpleTypeCollection(string elementName, string targetNamespace, 
            Conversions.ConversionType dataType, int minOccurs, int maxOccurs, string formatOverride, WhitespaceUtils.WhitespaceRule wsRule,
            PrimitiveRestrictions primValues)
			: base(	elementName, targetNamespace, dataType, minOccurs, maxOccurs, formatOverride, wsRule, primValues)
		{
  		}
	}

    #region Register the License and set the new namespace to use an alias with XPath
    /// <summary>
    /// Its static initializer runs once on first access to iRegistrationIndicator and sets global
    /// serializer state.
    /// </summary>
    internal class Registration
    {
        public static int iRegistrationIndicator = RegisterLicense();
    
        static int RegisterLicense()
        {
	        // Must run before any generated object is loaded or written; the key string is passed
	        // through as given.
	        XmlObjectBase.Register("Example Licensee (3 * Developer Edition Concurrent)"
		        , "ManikinCapabilities.xsd", "YOUR-LICENSE-KEY");
            
            // This changes the shared default context, which every FromXml overload without a
            // context argument uses.
            XmlSerializationContext.Default.SchemaType= SchemaType.XMLSchema;

            // Add a new namespace ALIAS to allow us to use XPath in the .NET libraries
            XmlSerializationContext.Default.NamespaceAliases.Add("ManikinCapabilitiesLib", "http://www.zalrevel.com/ManikinCapabilities");
            // The return value only exists so the static field initializer can trigger this
            // method.
            return 1;
        }
    }
    #endregion
}
