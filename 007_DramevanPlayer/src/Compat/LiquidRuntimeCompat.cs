// Members of the XML runtime's Silverlight build that the player calls and that the runtime
// stand-in (stubs/LiquidTechnologies.Runtime, another part's) lacks: the line-end choice of ToXml,
// the context-free element calls, collection IndexOf/RemoveAt, BigInteger.IntValue, and the
// document checksum GetMD5Hash (as in UpdateChecksums).
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Zalrevel.UnifiedLogLib;

namespace LiquidTechnologies.Runtime.Net40
{
    public enum EOLType { WindowsCRLF, UnixLF }

    public static class XmlObjectBaseCompat
    {
        extension(XmlObjectBase obj)
        {
            /// <summary>The document's XML with the chosen line ends (the declaration is always written).</summary>
            public string ToXml(bool includeDocHeader, SaveOptions options, EOLType eolType, XmlSerializationContext context = null)
            {
                string xml = obj.ToXml();
                if (!includeDocHeader && xml.StartsWith("<?xml")) xml = xml.Substring(xml.IndexOf("?>") + 2).TrimStart();
                xml = xml.Replace("\r\n", "\n");
                return eolType == EOLType.WindowsCRLF ? xml.Replace("\n", "\r\n") : xml;
            }

            public Stream ToXmlStream(bool includeDocHeader, SaveOptions options, Encoding encoding, EOLType eolType, XmlSerializationContext context)
            {
                return new MemoryStream(encoding.GetBytes(obj.ToXml(includeDocHeader, options, eolType, context)));
            }

            public XElement ToXmlElement() { return XElement.Parse(obj.ToXml()); }

            public void FromXmlElement(XElement element) { obj.FromXmlElement(element, XmlSerializationContext.Default); }

            /// <summary>MD5 of the document as it is saved (CRLF line ends).</summary>
            public string GetMD5Hash(XmlSerializationContext context)
            {
                return DramevanPlayer.MD5Core.GetHashString(obj.ToXml(true, SaveOptions.None, EOLType.WindowsCRLF, context));
            }
        }

        public static int IndexOf<T>(this XmlCollectionBase<T> collection, T item)
        {
            for (int i = 0; i < collection.Count; i++)
                if (Equals(collection[i], item)) return i;
            return -1;
        }

        public static void RemoveAt<T>(this XmlCollectionBase<T> collection, int index) { collection.Remove(collection[index]); }

        public static int IntValue(this BigInteger value) { return (int)value; }
    }
}

namespace Zalrevel.UnifiedLogLib
{
    public static class LogCompat
    {
        /// <summary>
        /// Called after an item is added to the log ("track event binding"). What the original bound
        /// is not in the checkout; the log's items need no binding to be saved and shown here.
        /// </summary>
        public static void PostInit(this Log log) { }
    }
}
