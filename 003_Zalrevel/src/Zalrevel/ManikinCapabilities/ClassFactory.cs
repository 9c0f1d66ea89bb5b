/*
 * Maps XML names in one namespace to generated classes and builds the matching object from an XML
 * string, a stream or an element. The static constructor fills _nsMap once, keyed by namespace URI
 * and then by local name. The string and stream overloads parse a document and pass its root to
 * FromXmlElement. The overloads without a context use XmlSerializationContext.Default.
 * FromXmlElement takes the name from xsi:type when one is present and from the element itself
 * otherwise, creates the object through ClassFactoryHelper, and has that object load its own
 * content.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;
using LiquidTechnologies.Runtime.Silverlight50;
using Zalrevel.ManikinCapabilitiesLib;

namespace Zalrevel.ManikinCapabilities
{
     // Creates generated objects from XML
    public static class ClassFactory
    {
        /// <summary>
        /// The outer key is a namespace URI and the inner key is a local name. Only one namespace
        /// is registered below, so names in any other namespace have no entry in this map.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Type>> _nsMap = new Dictionary<string, Dictionary<string, Type>>();

        /// <summary>
        /// Runs once, before the class is first used. Dictionary.Add throws on a duplicate key, so
        /// each name may appear only once in m.
        /// </summary>
        static ClassFactory() 
        {
	        Dictionary<string, Type> m;

	        m = new Dictionary<string, Type>();
            // The keys mix element names such as "ManikinCapabilities" with type names such as
            // "SettingsType", because a lookup may use either the element's own name or its
            // xsi:type value.
            m.Add("DependentSettingsGroupType", typeof(Zalrevel.ManikinCapabilitiesLib.DependentSettingsGroupType));
            m.Add("DependentSettingsType", typeof(Zalrevel.ManikinCapabilitiesLib.DependentSettingsType));
            m.Add("EnumRangeType", typeof(Zalrevel.ManikinCapabilitiesLib.EnumRangeType));
            m.Add("EventsType", typeof(Zalrevel.ManikinCapabilitiesLib.EventsType));
            m.Add("EventType", typeof(Zalrevel.ManikinCapabilitiesLib.EventType));
            m.Add("ManikinCapabilities", typeof(Zalrevel.ManikinCapabilitiesLib.ManikinCapabilities));
            m.Add("ManikinGroupType", typeof(Zalrevel.ManikinCapabilitiesLib.ManikinGroupType));
            m.Add("ManikinSpecificSettingsType", typeof(Zalrevel.ManikinCapabilitiesLib.ManikinSpecificSettingsType));
            m.Add("ManikinsType", typeof(Zalrevel.ManikinCapabilitiesLib.ManikinsType));
            m.Add("ManikinType", typeof(Zalrevel.ManikinCapabilitiesLib.ManikinType));
            m.Add("ManikinWeightsType", typeof(Zalrevel.ManikinCapabilitiesLib.ManikinWeightsType));
            m.Add("ManikinWeightType", typeof(Zalrevel.ManikinCapabilitiesLib.ManikinWeightType));
            m.Add("MapEnumToNumericsType", typeof(Zalrevel.ManikinCapabilitiesLib.MapEnumToNumericsType));
            m.Add("MapEnumToNumericType", typeof(Zalrevel.ManikinCapabilitiesLib.MapEnumToNumericType));
            m.Add("NumericRangeType", typeof(Zalrevel.ManikinCapabilitiesLib.NumericRangeType));
            m.Add("PlatformsType", typeof(Zalrevel.ManikinCapabilitiesLib.PlatformsType));
            m.Add("PlatformType", typeof(Zalrevel.ManikinCapabilitiesLib.PlatformType));
            m.Add("ResponsesType", typeof(Zalrevel.ManikinCapabilitiesLib.ResponsesType));
            m.Add("ResponseType", typeof(Zalrevel.ManikinCapabilitiesLib.ResponseType));
            m.Add("ResponseType_Choice", typeof(Zalrevel.ManikinCapabilitiesLib.ResponseType_Choice));
            m.Add("ResponseType_Choice_Seq", typeof(Zalrevel.ManikinCapabilitiesLib.ResponseType_Choice_Seq));
            m.Add("SensorsType", typeof(Zalrevel.ManikinCapabilitiesLib.SensorsType));
            m.Add("SensorType", typeof(Zalrevel.ManikinCapabilitiesLib.SensorType));
            m.Add("SettingsType", typeof(Zalrevel.ManikinCapabilitiesLib.SettingsType));
            m.Add("SettingsType_Choice", typeof(Zalrevel.ManikinCapabilitiesLib.SettingsType_Choice));
            // The key must equal the element's NamespaceName string exactly, or no type in m can
            // be found.
            _nsMap.Add("http://www.zalrevel.com/ManikinCapabilities", m);
        }

        // Create an XmlObjectBase object from a string of XML
        public static XmlObjectBase FromXml(string xmlIn)
        {
            return FromXml(xmlIn, XmlSerializationContext.Default);
        }

        /// <summary>
        /// Create an XmlObjectBase object from a string of XML
        /// </summary>
        /// <param name="xmlIn">Xml in</param>
        /// <param name="context">specific context</param>
        public static XmlObjectBase FromXml(string xmlIn, XmlSerializationContext context)
        {
            // Only the document root is converted here; the object created for it loads its own
            // children in its FromXmlElement.
            return FromXmlElement(XmlObjectBase.LoadXmlDocument(xmlIn, context).Root, context);
        }

        /// <summary>
        /// Create an XmlObjectBase object from a stream containing XML
        /// </summary>
        /// <param name="stream">stream containing XML</param>
        public static XmlObjectBase FromXmlStream(Stream stream)
        {
            return FromXmlStream(stream, XmlSerializationContext.Default);
        }

        /// <summary>
        /// Create an XmlObjectBase object from a stream containing XML
        /// </summary>
        /// <param name="stream">stream containing XML</param>
        /// <param name="context">specific context</param>
        public static XmlObjectBase FromXmlStream(Stream stream, XmlSerializationContext context)
        {
            // Same path as the string overload, except the document is read from the stream.
            return FromXmlElement(XmlObjectBase.LoadXmlDocument(stream, context).Root, context);
        }

        // Create an XmlObjectBase object from an XElement that defines and XmlObjectBase
        public static XmlObjectBase FromXmlElement(XElement xmlParent)
        {
            return FromXmlElement(xmlParent, XmlSerializationContext.Default);
        }

        // Create an XmlObjectBase object from an XElement that defines and XmlObjectBase
        public static XmlObjectBase FromXmlElement(XElement xmlParent, XmlSerializationContext context)
        {
            String localName;
            String namespaceName;

            if (ClassFactoryHelper.GetElementType(xmlParent) == "")
            {
                localName = xmlParent.Name.LocalName;
                namespaceName = xmlParent.Name.NamespaceName;
            }
            else
            {
                // use the xsi:type attribute for the element name and namespace
                localName = ClassFactoryHelper.GetElementType(xmlParent);
                // With xsi:type="p:SettingsType", the local name is "SettingsType" and the
                // namespace is whatever GetElementTypeNamespaceUri returns for that attribute.
                namespaceName = ClassFactoryHelper.GetElementTypeNamespaceUri(xmlParent);
            }

            // The null check below covers a name and namespace pair with no registered class.
            XmlObjectBase data = ClassFactoryHelper.CreateObject(_nsMap, localName, namespaceName, context);

            if (data == null)
            {
                // The message names the unmatched pair, local name first and then namespace.
                throw new LtException(string.Format("Failed load the element {0}:{1}. No appropriate class exists to load the data into. Ensure that the XML document complies with the schema.", localName, namespaceName));
            }

            // Load the data from the XML into the new object
            data.FromXmlElement(xmlParent, context);

            return data;   
        }
    }
}
