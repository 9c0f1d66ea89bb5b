using System;
using LiquidTechnologies.Runtime.Net40;

namespace Zalrevel.ScenarioFileLib
{
    /// <summary>
    /// Registers the runtime licence and the schema once, through the static field initialiser;
    /// every generated class touches it in Init.
    /// </summary>
    internal class Registration
    {
        public static int iRegistrationIndicator = RegisterLicense();

        private static int RegisterLicense()
        {
            XmlObjectBase.Register("Zalrevel Medical AS (3 * Developer Edition Concurrent)", "ScenarioFile.xsd", "YOUR_LIQUID_LICENSE_KEY");
            XmlSerializationContext.Default.SchemaType = SchemaType.XSD;
            if (!XmlSerializationContext.Default.NamespaceAliases.ContainsKey("xs"))
                XmlSerializationContext.Default.NamespaceAliases.Add("xs", "http://www.w3.org/2001/XMLSchema-instance");
            return 1;
        }
    }

    /// <summary>The kinds of event a view item can hold.</summary>
    public interface IEventType
    {
    }

    /// <summary>An event with a value, and the unit the value is shown in.</summary>
    public interface IValueEventType : IEventType
    {
        bool IsValidUnit { get; set; }

        string Unit { get; set; }
    }

    /// <summary>The kinds of condition a handler can test.</summary>
    public interface IConditionType
    {
    }
}

// The generated helpers stand in a namespace of their own, so that importing the library does not
// make them clash with the same helpers of the other XML libraries.
namespace Zalrevel.ScenarioFileLib.Xml
{
    public abstract class XmlCommonBase : XmlGeneratedClass
    {
    }

    public class XmlObjectCollection<T> : XmlCollection<T> where T : XmlObjectBase, new()
    {
        public XmlObjectCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs, bool isPseudoElement)
            : base(elementName, targetNamespace, minOccurs, maxOccurs, isPseudoElement)
        {
        }
    }

    public class XmlEnumTypeCollection<T> : XmlEnumCollection<T>
    {
        public XmlEnumTypeCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs, Type enumClass, string fromStringMethod, string toStringMethod)
            : base(elementName, targetNamespace, minOccurs, maxOccurs, enumClass, fromStringMethod, toStringMethod)
        {
        }
    }

    public class XmlSimpleTypeCollection<T> : XmlTypeCollection<T>
    {
        public XmlSimpleTypeCollection(string elementName, string targetNamespace, Conversions.ConversionType dataType, int minOccurs, int maxOccurs, string formatOverride, WhitespaceUtils.WhitespaceRule wsRule, PrimitiveRestrictions primValues)
            : base(elementName, targetNamespace, dataType, minOccurs, maxOccurs, formatOverride, wsRule, primValues)
        {
        }
    }
}
