using LiquidTechnologies.Runtime.Net40;

namespace Zalrevel.DrugFile
{
    // List of Objects derived from XmlObjectBase
    public class XmlObjectCollection<T> : XmlCollection<T> where T : XmlObjectBase, new()
    {
        /// <summary>
        /// Only forwards the element's name, namespace, occurrence limits and pseudo-element flag.
        /// T must have a public parameterless constructor.
        /// </summary>
        public XmlObjectCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs, bool isPseudoElement)
            : base(elementName, targetNamespace, minOccurs, maxOccurs, isPseudoElement)
        {
        }
    }
}
