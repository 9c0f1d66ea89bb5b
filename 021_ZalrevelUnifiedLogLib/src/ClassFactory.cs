/*
 * Turns an XML document, given as a string or a stream, into the matching object of this library.
 * Both loading paths parse the text and pass the root element to FromXmlElement. That method picks
 * a type from a static table, keyed first by namespace and then by element name, creates an
 * instance and lets the instance read the element. Overloads without a context use
 * XmlSerializationContext.Default.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using LiquidTechnologies.Runtime.Net40;

namespace Zalrevel.UnifiedLogLib {

    /// <summary>
    /// Creates the generated object that a document's root element names; callers cast the result
    /// to the class they expect.
    /// </summary>
    public static class ClassFactory {

        /// <summary>
        /// The outer key is a namespace URI and the inner key is a local element name. Only the
        /// empty namespace is filled, which matches the empty Namespace of the classes listed.
        /// </summary>
        private static Dictionary<string, Dictionary<string, System.Type>> _nsMap;

        /// <summary>
        /// Runs once, before the class is first used. Dictionary.Add throws on a repeated name, so
        /// each tag can appear only once.
        /// </summary>
        static ClassFactory() {
            _nsMap = new Dictionary<string, Dictionary<string, System.Type>>();
            Dictionary<string, System.Type> nmspaceDict = new Dictionary<string, System.Type>();
            nmspaceDict.Add("EventList", typeof(EventList));
            nmspaceDict.Add("GuideLineSettings", typeof(GuideLineSettings));
            nmspaceDict.Add("Log", typeof(Log));
            // The tag LogElement maps to LogElementType, so a document whose root is LogElement
            // loads as that class.
            nmspaceDict.Add("LogElement", typeof(LogElementType));
            nmspaceDict.Add("VitalSigns", typeof(VitalSigns));
            nmspaceDict.Add("WaveFormList", typeof(WaveFormList));
            _nsMap.Add("", nmspaceDict);
        }

        public static XmlObjectBase FromXml(string xmlIn) {
            return FromXml(xmlIn, XmlSerializationContext.Default);
        }

        public static XmlObjectBase FromXml(string xmlIn, XmlSerializationContext context) {
            return FromXmlElement(XmlObjectBase.LoadXmlDocument(xmlIn, context).Root, context);
        }

        public static XmlObjectBase FromXmlStream(Stream stream) {
            return FromXmlStream(stream, XmlSerializationContext.Default);
        }

        public static XmlObjectBase FromXmlStream(Stream stream, XmlSerializationContext context) {
            return FromXmlElement(XmlObjectBase.LoadXmlDocument(stream, context).Root, context);
        }

        public static XmlObjectBase FromXmlElement(XElement xmlParent, XmlSerializationContext context) {
            string elementName;
            string elementNamespace;
            // An xsi:type on the element wins over its tag name.
            if (ClassFactoryHelper.GetElementType(xmlParent) == "") {
                elementName = xmlParent.Name.LocalName;
                elementNamespace = xmlParent.Name.NamespaceName;
            }
            else {
                elementName = ClassFactoryHelper.GetElementType(xmlParent);
                elementNamespace = ClassFactoryHelper.GetElementTypeNamespaceUri(xmlParent);
            }

            // Example: a root <Log> with no xsi:type and no namespace gives "Log" and "", and so a
            // Log. A root the table lacks gives null and the exception below.
            XmlObjectBase returnObject = ClassFactoryHelper.CreateObject(_nsMap, elementName, elementNamespace, context);
            if (returnObject == null) {
                throw new LtException(string.Format("Failed load the element {0}:{1}. No appropriate class exists to load the data into. Ensure that the XML document complies with the schema.", elementName, elementNamespace));
            }

            // The new object fills itself from the same element, using the same context.
            returnObject.FromXmlElement(xmlParent, context);
            return returnObject;
        }
    }
}
