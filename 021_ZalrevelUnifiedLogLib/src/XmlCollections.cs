using System;
using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;

namespace Zalrevel.UnifiedLogLib {

    ///<summary>
    /// Collection class that holds a collection of xml object elements
    ///</summary>
    /// <typeparam name="T">LtXmlObject class that must be or derive from XmlObjectBase</typeparam>
    public class XmlObjectCollection<T> : XmlCollection<T> where T : XmlObjectBase, new() {

        ///<summary>
        /// Collection class that holds a collection of xml object elements
        ///</summary>
        /// <param name='elementName'>Element Name</param>
        /// <param name='targetNamespace'>Namespace</param>
        /// <param name='minOccurs'>Minimum occurrence count in a containing collection or list</param>
        /// <param name='maxOccurs'>Maximum occurrence count. Must be -1 for unbounded</param>
        /// <param name='isPseudoElement'>True if this element is an explicit pseudo element and hence does not write itself out to xml</param>
        public XmlObjectCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs, bool isPseudoElement) 
            : base(elementName, targetNamespace, minOccurs, maxOccurs, isPseudoElement) {
        }
    }

    ///<summary>
    /// Collection class that holds a collection of LtXmlObject elements (<see cref="XmlObjectBase"/>)
    ///</summary>
    /// <typeparam name="T">LtXmlObject interface derived from LtXmlObject (<see cref="XmlObjectBase"/>)</typeparam>
    public class XmlAbstractObjectCollection<T> : XmlAbstractCollection<T> where T : XmlObjectInterface {

        ///<summary>
        /// Collection class that derives from an abstract base class and holds a collection of xml object elements
        ///</summary>
        /// <param name='elementName'>Element Name</param>
        /// <param name='targetNamespace'>Namespace</param>
        /// <param name='minOccurs'>Minimum occurrence count in a containing collection or list</param>
        /// <param name='maxOccurs'>Maximum occurrence count. Must be -1 for unbounded</param>
        /// <param name='classFactoryType'>The core work class containing a factory method used to create a new instance of the abstract base instance</param>
        /// <param name='createObjectMethod'>Name of the static method in the class factory</param>
        public XmlAbstractObjectCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs, Type classFactoryType, string createObjectMethod)
            : base(elementName, targetNamespace, minOccurs, maxOccurs, classFactoryType, createObjectMethod) {
        }
    }

    ///<summary>
    /// Collection class that holds object of an enum type
    ///</summary>
    /// <typeparam name="T">Type of the enum</typeparam>
    public class XmlEnumTypeCollection<T> : XmlEnumCollection<T> {

        ///<summary>
        /// Collection class that holds a collection of enum objects
        ///</summary>
        /// <param name='elementName'>Element Name</param>
        /// <param name='targetNamespace'>Namespace</param>
        /// <param name='minOccurs'>Minimum occurrence count in a containing collection or list</param>
        /// <param name='maxOccurs'>Maximum occurrence count. Must be -1 for unbounded</param>
        /// <param name='enumClass'>Class of the enum's parent </param>
        /// <param name='fromStringMethod'>Static method in the parent class that should be called to do the conversion outside of get/set</param>
        /// <param name='toStringMethod'>Static method in the parrent class that should be called to do the conversion outside of get/set</param>
        public XmlEnumTypeCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs, Type enumClass, string fromStringMethod, string toStringMethod) 
            : base(elementName, targetNamespace, minOccurs, maxOccurs, enumClass, fromStringMethod, toStringMethod) {
        }
    }

    ///<summary>
    /// Collection class that holds simple type objects.
    ///</summary>
    public class XmlSimpleTypeCollection<T> : XmlTypeCollection<T> {

        ///<summary>
        /// Collection class that holds a collection of simple type objects
        ///</summary>
        /// <param name='elementName'>Element Name</param>
        /// <param name='targetNamespace'>Namespace</param>
        /// <param name='dataType'>Conversion type</param>
        /// <param name='minOccurs'>Minimum occurrence count in a containing collection or list</param>
        /// <param name='maxOccurs'>Maximum occurrence count. Must be -1 for unbounded</param>
        /// <param name='formatOverride'>Override conversion format flag</param>
        /// <param name='wsRule'>Whitespace rule</param>
        /// <param name='primValues'>Optional facet values</param>
        public XmlSimpleTypeCollection(string elementName, string targetNamespace, ConversionType dataType, int minOccurs, int maxOccurs, string formatOverride, WhitespaceUtils.WhitespaceRule wsRule, PrimitiveRestrictions primValues) 
            : base(elementName, targetNamespace, dataType, minOccurs, maxOccurs, formatOverride, wsRule, primValues) {
        }
    }


    /// <summary>
    /// Common base for every generated data class here, so they share the generated-class behaviour
    /// of the runtime.
    /// </summary>
    public abstract class XmlCommonBase : XmlGeneratedClass {

        protected XmlCommonBase() {
        }
    }
}
