// Stand-in for the LiquidTechnologies XML data-binding runtime, which no registry serves: the
// members that the product's generated XML classes call. It reads and writes their documents by
// the metadata attributes on the generated properties. This file is the Silverlight50 flavour; the
// project writes the Net40 flavour from it at build time, with only the namespace changed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace LiquidTechnologies.Runtime.Silverlight50.Schema
{
    /// <summary>Holds the schema-document namespace that generated files import.</summary>
    public static class SchemaNamespace
    {
    }
}

namespace LiquidTechnologies.Runtime.Silverlight50.BadgerFish
{
    /// <summary>Holds the JSON (BadgerFish) namespace that generated files import.</summary>
    public static class BadgerFishNamespace
    {
    }
}

namespace LiquidTechnologies.Runtime.Silverlight50
{
    public class LtException : Exception
    {
        public LtException(string message) : base(message) { }
        public LtException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>A value that its type or its schema rules do not allow.</summary>
    public class LtInvalidValueException : LtException
    {
        public LtInvalidValueException(string message) : base(message) { }
    }

    /// <summary>A property read while it holds no value.</summary>
    public class LtInvalidStateException : LtException
    {
        public LtInvalidStateException(string message) : base(message) { }
    }

    /// <summary>A document whose structure breaks the schema: missing, unknown or extra items.</summary>
    public class LtValidationException : LtException
    {
        public LtValidationException(string message) : base(message) { }
    }

    public enum SchemaType { XSD, XMLSchema }

    public class XmlSerializationContext
    {
        private static readonly XmlSerializationContext _default = new XmlSerializationContext();

        public static XmlSerializationContext Default { get { return _default; } }

        public SchemaType SchemaType { get; set; }

        /// <summary>Prefixes for the schema namespaces, as the generated registrations set them.</summary>
        public Dictionary<string, string> NamespaceAliases { get; } = new Dictionary<string, string>();

        public bool IgnoreUnknownAttributes { get; set; }

        public bool IgnoreUnknownElements { get; set; }

        /// <summary>When false, an optional attribute that is not set is written with its schema default.</summary>
        public bool NoOptionalAttributeDefaultOutput { get; set; } = true;

        /// <summary>When true, each written element carries xsi:type with its schema type.</summary>
        public bool WriteTypeAttribute { get; set; }
    }

    public static class WhitespaceUtils
    {
        public enum WhitespaceRule { Preserve, Replace, Collapse, preserve, collapse, PreserveWhitespace, ePRESERVE, eCOLLAPSE }

        public static string Preserve(string value)
        {
            return value;
        }

        /// <summary>XSD collapse: tabs and line breaks become spaces, runs of spaces one, ends trimmed.</summary>
        public static string Collapse(string value)
        {
            if (value == null)
                return null;
            var collapsed = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                bool space = c == ' ' || c == (char)9 || c == (char)10 || c == (char)13;
                if (!space)
                    collapsed.Append(c);
                else if (collapsed.Length > 0 && collapsed[collapsed.Length - 1] != ' ')
                    collapsed.Append(' ');
            }
            return collapsed.ToString().TrimEnd(' ');
        }

        internal static string Apply(string value, WhitespaceRule rule)
        {
            return (rule == WhitespaceRule.Collapse || rule == WhitespaceRule.collapse || rule == WhitespaceRule.eCOLLAPSE) ? Collapse(value) : value;
        }
    }

    /// <summary>XSD lexical forms of the primitive types, in the invariant culture.</summary>
    public class Conversions
    {
        /// <summary>
        /// The generated code names the primitive kinds in several spellings; the runtime converts
        /// by the CLR type of the property, so these only need to exist.
        /// </summary>
        public enum ConversionType
        {
            TypeNotSet, Undefined, Default, None, NoSpecifiedXs, Error, String, XsString, StringXs, Convert,
            Integer, Int, Long, UInt32, Boolean, Bool, Double, DateTime, XmlSignedInteger, XsdDouble,
            eNONE, eSTRING, eBOOLEAN, eDOUBLE, type_none, type_string, type_unsignedByte,
            StringFromString, IntFromString
        }

        public static string stringFromString(string value, WhitespaceUtils.WhitespaceRule rule)
        {
            return WhitespaceUtils.Apply(value, rule);
        }

        public static bool booleanFromString(string value, WhitespaceUtils.WhitespaceRule rule)
        {
            switch (WhitespaceUtils.Collapse(value))
            {
                case "true":
                case "1":
                    return true;
                case "false":
                case "0":
                    return false;
            }
            throw new LtInvalidValueException("Invalid boolean value [" + value + "]");
        }

        public static string booleanToString(bool value)
        {
            return value ? "true" : "false";
        }

        public static BigInteger integerFromString(string value, WhitespaceUtils.WhitespaceRule rule)
        {
            return BigInteger.Parse(value);
        }

        public static double r8FromString(string value, WhitespaceUtils.WhitespaceRule rule)
        {
            try
            {
                return XmlConvert.ToDouble(WhitespaceUtils.Collapse(value));
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentNullException)
            {
                throw new LtInvalidValueException("Invalid double value [" + value + "]");
            }
        }

        public static string r8ToString(double value)
        {
            return XmlConvert.ToString(value);
        }

        public static uint ui4FromString(string value, WhitespaceUtils.WhitespaceRule rule)
        {
            return (uint)XmlBinder.FromText(value, typeof(uint), WhitespaceUtils.WhitespaceRule.Collapse);
        }
    }

    /// <summary>xs:integer: an integer of any size.</summary>
    public struct BigInteger : IComparable, IComparable<BigInteger>, IEquatable<BigInteger>
    {
        private readonly System.Numerics.BigInteger _value;

        private BigInteger(System.Numerics.BigInteger value)
        {
            _value = value;
        }

        public static BigInteger Parse(string text)
        {
            System.Numerics.BigInteger value;
            string collapsed = WhitespaceUtils.Collapse(text);
            if (collapsed == null || !System.Numerics.BigInteger.TryParse(collapsed, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value))
                throw new LtInvalidValueException("Invalid integer value [" + text + "]");
            return new BigInteger(value);
        }

        public static implicit operator BigInteger(int value) { return new BigInteger(value); }
        public static implicit operator BigInteger(long value) { return new BigInteger(value); }
        public static explicit operator int(BigInteger value) { return (int)value._value; }
        public static explicit operator long(BigInteger value) { return (long)value._value; }
        public static explicit operator double(BigInteger value) { return (double)value._value; }

        public static bool operator ==(BigInteger a, BigInteger b) { return a._value == b._value; }
        public static bool operator !=(BigInteger a, BigInteger b) { return a._value != b._value; }
        public static bool operator <(BigInteger a, BigInteger b) { return a._value < b._value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a._value > b._value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a._value <= b._value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a._value >= b._value; }

        public int CompareTo(BigInteger other) { return _value.CompareTo(other._value); }
        public int CompareTo(object obj) { return obj is BigInteger ? CompareTo((BigInteger)obj) : 1; }
        public bool Equals(BigInteger other) { return _value == other._value; }
        public override bool Equals(object obj) { return obj is BigInteger && Equals((BigInteger)obj); }
        public override int GetHashCode() { return _value.GetHashCode(); }
        public override string ToString() { return _value.ToString(CultureInfo.InvariantCulture); }
    }

    /// <summary>An xs:dateTime (or xs:date, xs:time) value with the lexical form it is written in.</summary>
    public class XmlDateTime : ICloneable
    {
        public enum DateType { DateTime, Date, Time }

        private DateTime _value;
        private DateType _type;

        public XmlDateTime() : this(DateType.DateTime)
        {
        }

        public XmlDateTime(DateType type)
        {
            _type = type;
        }

        public XmlDateTime(DateTime value)
        {
            _value = value;
            _type = DateType.DateTime;
        }

        public static XmlDateTime GetCurrentTime()
        {
            return new XmlDateTime(DateTime.Now);
        }

        public DateType Type { get { return _type; } }

        public DateTime AsDateTime { get { return _value; } }

        /// <summary>The value in UTC; a value without a zone is taken as UTC already.</summary>
        public DateTime AsUtcDateTime
        {
            get { return _value.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(_value, DateTimeKind.Utc) : _value.ToUniversalTime(); }
        }

        public void SetDateTime(XmlDateTime value, DateType type)
        {
            _value = value._value;
            _type = type;
        }

        public void ParseXSDDateTime(string text)
        {
            _value = Parse(text)._value;
            _type = DateType.DateTime;
        }

        internal static XmlDateTime Parse(string text)
        {
            return new XmlDateTime((DateTime)XmlBinder.FromText(text, typeof(DateTime), WhitespaceUtils.WhitespaceRule.Collapse));
        }

        public object Clone()
        {
            return new XmlDateTime(_value) { _type = _type };
        }

        public override string ToString()
        {
            switch (_type)
            {
                case DateType.Date:
                    return _value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case DateType.Time:
                    return _value.ToString("HH:mm:ss.FFFFFFFK", CultureInfo.InvariantCulture);
                default:
                    return XmlConvert.ToString(_value, XmlDateTimeSerializationMode.RoundtripKind);
            }
        }
    }

    /// <summary>XSD facets of a primitive value; "" or "-1" means the facet is not set.</summary>
    public class PrimitiveRestrictions
    {
        private readonly string _pattern, _totalDigits, _fractionDigits, _minInclusive, _maxInclusive,
            _minExclusive, _maxExclusive, _length, _minLength, _maxLength;

        public PrimitiveRestrictions(string pattern, string totalDigits, string fractionDigits, string minInclusive, string maxInclusive,
            string minExclusive, string maxExclusive, string length, string minLength, string maxLength)
        {
            _pattern = pattern;
            _totalDigits = totalDigits;
            _fractionDigits = fractionDigits;
            _minInclusive = minInclusive;
            _maxInclusive = maxInclusive;
            _minExclusive = minExclusive;
            _maxExclusive = maxExclusive;
            _length = length;
            _minLength = minLength;
            _maxLength = maxLength;
        }

        private static bool IsSet(string facet)
        {
            return !string.IsNullOrEmpty(facet) && facet != "-1";
        }

        internal void Check(string name, object value)
        {
            if (value == null)
                return;
            string text = XmlBinder.ToText(value);
            if (IsSet(_pattern) && !Regex.IsMatch(text, "^(?:" + _pattern + ")$"))
                Fail(name, text, "does not match the pattern " + _pattern);
            int length = text.Length;
            if (IsSet(_length) && length != int.Parse(_length, CultureInfo.InvariantCulture))
                Fail(name, text, "must have the length " + _length);
            if (IsSet(_minLength) && length < int.Parse(_minLength, CultureInfo.InvariantCulture))
                Fail(name, text, "is shorter than " + _minLength);
            if (IsSet(_maxLength) && length > int.Parse(_maxLength, CultureInfo.InvariantCulture))
                Fail(name, text, "is longer than " + _maxLength);
            decimal number;
            if (!decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return;
            if (IsSet(_minInclusive) && number < decimal.Parse(_minInclusive, CultureInfo.InvariantCulture))
                Fail(name, text, "is below " + _minInclusive);
            if (IsSet(_maxInclusive) && number > decimal.Parse(_maxInclusive, CultureInfo.InvariantCulture))
                Fail(name, text, "is above " + _maxInclusive);
            if (IsSet(_minExclusive) && number <= decimal.Parse(_minExclusive, CultureInfo.InvariantCulture))
                Fail(name, text, "must be above " + _minExclusive);
            if (IsSet(_maxExclusive) && number >= decimal.Parse(_maxExclusive, CultureInfo.InvariantCulture))
                Fail(name, text, "must be below " + _maxExclusive);
            string digits = text.TrimStart('-', '+');
            int point = digits.IndexOf('.');
            if (IsSet(_totalDigits) && digits.Replace(".", "").TrimStart('0').Length > int.Parse(_totalDigits, CultureInfo.InvariantCulture))
                Fail(name, text, "has more than " + _totalDigits + " digits");
            if (IsSet(_fractionDigits) && point >= 0 && digits.Length - point - 1 > int.Parse(_fractionDigits, CultureInfo.InvariantCulture))
                Fail(name, text, "has more than " + _fractionDigits + " fraction digits");
        }

        private static void Fail(string name, string text, string reason)
        {
            throw new LtInvalidValueException("The value [" + text + "] of " + name + " " + reason);
        }
    }

    public interface XmlObjectInterface
    {
        XmlObjectBase GetBase();
    }

    #region Metadata attributes

    /// <summary>What the runtime reads from a generated property's metadata attribute.</summary>
    public abstract class XmlMemberInfoAttribute : Attribute
    {
        internal enum Shape { Primitive, Enum, Class, Collection }

        internal string Name;
        internal string Namespace;
        internal bool IsAttribute;
        internal Shape Kind;
        internal bool Mandatory;
        internal bool InAll;
        internal string IsValidProperty;
        internal XmlObjectBase.XmlElementType ElementType;
        internal Type ClassType;
        internal Type EnumClass;
        internal string FromStringMethod;
        internal string ToStringMethod;
        internal WhitespaceUtils.WhitespaceRule Whitespace;
        internal PrimitiveRestrictions Restrictions;
        internal string Default;

        internal XmlMemberInfoAttribute(string name, string ns)
        {
            Name = name;
            Namespace = ns ?? "";
        }

        internal XmlMemberInfoAttribute Enum(Type enumClass, string fromString, string toString)
        {
            Kind = Shape.Enum;
            EnumClass = enumClass;
            FromStringMethod = fromString;
            ToStringMethod = toString;
            return this;
        }

        internal XmlMemberInfoAttribute Class(XmlObjectBase.XmlElementType elementType, Type classType, bool mandatory)
        {
            Kind = Shape.Class;
            ElementType = elementType;
            ClassType = classType;
            Mandatory = mandatory;
            return this;
        }

        internal XmlMemberInfoAttribute Primitive(WhitespaceUtils.WhitespaceRule rule, string[] facets)
        {
            Kind = Shape.Primitive;
            Whitespace = rule;
            Restrictions = new PrimitiveRestrictions(facets[0], facets[1], facets[2], facets[3], facets[4], facets[5], facets[6], facets[7], facets[8], facets[9]);
            return this;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class XmlObjectInfoAttribute : Attribute
    {
        internal readonly XmlObjectBase.XmlElementGroupType GroupType;
        internal readonly XmlObjectBase.XmlElementType ElementType;

        public XmlObjectInfoAttribute(XmlObjectBase.XmlElementGroupType groupType, XmlObjectBase.XmlElementType elementType, string elementName, string targetNamespace, bool isGlobal, bool isAbstract)
        {
            GroupType = groupType;
            ElementType = elementType;
        }

        public XmlObjectInfoAttribute(XmlObjectBase.XmlElementGroupType groupType, XmlObjectBase.XmlElementType elementType, string elementName, string targetNamespace, bool isGlobal, bool isAbstract,
            Conversions.ConversionType contentType, string formatOverride, bool isMixed)
            : this(groupType, elementType, elementName, targetNamespace, isGlobal, isAbstract)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeInfoPrimitiveAttribute : XmlMemberInfoAttribute
    {
        public AttributeInfoPrimitiveAttribute(string name, string ns, Conversions.ConversionType type, string formatOverride, WhitespaceUtils.WhitespaceRule rule, string defaultValue,
            string pattern, string totalDigits, string fractionDigits, string minInclusive, string maxInclusive, string minExclusive, string maxExclusive, string length, string minLength, string maxLength)
            : this(name, ns, null, type, formatOverride, rule, defaultValue, pattern, totalDigits, fractionDigits, minInclusive, maxInclusive, minExclusive, maxExclusive, length, minLength, maxLength)
        {
        }

        public AttributeInfoPrimitiveAttribute(string name, string ns, string isValidProperty, Conversions.ConversionType type, string formatOverride, WhitespaceUtils.WhitespaceRule rule, string defaultValue,
            string pattern, string totalDigits, string fractionDigits, string minInclusive, string maxInclusive, string minExclusive, string maxExclusive, string length, string minLength, string maxLength)
            : base(name, ns)
        {
            IsAttribute = true;
            IsValidProperty = isValidProperty;
            Default = defaultValue;
            Primitive(rule, new[] { pattern, totalDigits, fractionDigits, minInclusive, maxInclusive, minExclusive, maxExclusive, length, minLength, maxLength });
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeInfoEnumAttribute : XmlMemberInfoAttribute
    {
        public AttributeInfoEnumAttribute(string name, string ns, Type enumClass, string fromStringMethod, string toStringMethod, string defaultValue)
            : this(name, ns, null, enumClass, fromStringMethod, toStringMethod, defaultValue)
        {
        }

        public AttributeInfoEnumAttribute(string name, string ns, string isValidProperty, Type enumClass, string fromStringMethod, string toStringMethod, string defaultValue)
            : base(name, ns)
        {
            IsAttribute = true;
            IsValidProperty = isValidProperty;
            Default = defaultValue;
            Enum(enumClass, fromStringMethod, toStringMethod);
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ElementInfoSeqClsOptAttribute : XmlMemberInfoAttribute
    {
        public ElementInfoSeqClsOptAttribute(string name, string ns, XmlObjectBase.XmlElementType elementType, Type classType)
            : base(name, ns) { Class(elementType, classType, false); }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ElementInfoSeqClsMndAttribute : XmlMemberInfoAttribute
    {
        public ElementInfoSeqClsMndAttribute(string name, string ns, XmlObjectBase.XmlElementType elementType, Type classType, bool isAbstract)
            : base(name, ns) { Class(elementType, classType, true); }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ElementInfoChoiceClsOptAttribute : XmlMemberInfoAttribute
    {
        public ElementInfoChoiceClsOptAttribute(string name, string ns, XmlObjectBase.XmlElementType elementType, Type classType)
            : base(name, ns) { Class(elementType, classType, false); }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ElementInfoAllClsMndAttribute : XmlMemberInfoAttribute
    {
        public ElementInfoAllClsMndAttribute(string name, string ns, XmlObjectBase.XmlElementType elementType, Type classType, bool isAbstract)
            : base(name, ns) { Class(elementType, classType, true); InAll = true; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ElementInfoAllClsOptAttribute : XmlMemberInfoAttribute
    {
        public ElementInfoAllClsOptAttribute(string name, string ns, XmlObjectBase.XmlElementType elementType, Type classType)
            : base(name, ns) { Class(elementType, classType, false); InAll = true; }
    }

    /// <summary>A collection property; the collection object holds its element name and bounds.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ElementInfoSeqClsColAttribute : XmlMemberInfoAttribute
    {
        public ElementInfoSeqClsColAttribute(string name, string ns, XmlObjectBase.XmlElementType elementType)
            : base(name, ns) { Kind = Shape.Collection; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ElementInfoSeqEnumColAttribute : XmlMemberInfoAttribute
    {
        public ElementInfoSeqEnumColAttribute(string name, string ns)
            : base(name, ns) { Kind = Shape.Collection; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ElementInfoSeqPrimColAttribute : XmlMemberInfoAttribute
    {
        public ElementInfoSeqPrimColAttribute(string name, string ns)
            : base(name, ns) { Kind = Shape.Collection; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ElementInfoSeqEnumMndAttribute : XmlMemberInfoAttribute
    {
        public ElementInfoSeqEnumMndAttribute(string name, string ns, string defaultValue, Type enumClass, string fromStringMethod, string toStringMethod)
            : base(name, ns) { Enum(enumClass, fromStringMethod, toStringMethod); Mandatory = true; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ElementInfoSeqEnumOptAttribute : XmlMemberInfoAttribute
    {
        public ElementInfoSeqEnumOptAttribute(string name, string ns, string isValidProperty, string defaultValue, Type enumClass, string fromStringMethod, string toStringMethod)
            : base(name, ns) { Enum(enumClass, fromStringMethod, toStringMethod); IsValidProperty = isValidProperty; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ElementInfoSeqPrimMndAttribute : XmlMemberInfoAttribute
    {
        public ElementInfoSeqPrimMndAttribute(string name, string ns, string defaultValue, Conversions.ConversionType type, string formatOverride, WhitespaceUtils.WhitespaceRule rule,
            string pattern, string totalDigits, string fractionDigits, string minInclusive, string maxInclusive, string minExclusive, string maxExclusive, string length, string minLength, string maxLength)
            : base(name, ns)
        {
            Primitive(rule, new[] { pattern, totalDigits, fractionDigits, minInclusive, maxInclusive, minExclusive, maxExclusive, length, minLength, maxLength });
            Mandatory = true;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ElementInfoSeqPrimOptAttribute : XmlMemberInfoAttribute
    {
        public ElementInfoSeqPrimOptAttribute(string name, string ns, string isValidProperty, string defaultValue, Conversions.ConversionType type, string formatOverride, WhitespaceUtils.WhitespaceRule rule,
            string pattern, string totalDigits, string fractionDigits, string minInclusive, string maxInclusive, string minExclusive, string maxExclusive, string length, string minLength, string maxLength)
            : base(name, ns)
        {
            Primitive(rule, new[] { pattern, totalDigits, fractionDigits, minInclusive, maxInclusive, minExclusive, maxExclusive, length, minLength, maxLength });
            IsValidProperty = isValidProperty;
        }
    }

    #endregion

    #region Collections

    /// <summary>What the runtime needs of every collection to read and write its items.</summary>
    internal interface IXmlCollection
    {
        string ElementName { get; }
        int Count { get; }
        int MinOccurs { get; }
        int MaxOccurs { get; }
        void ReadItem(XElement element, XmlSerializationContext context);
        void WriteItems(XElement parent, XNamespace ns);
    }

    public abstract class XmlCollectionBase<T> : IEnumerable<T>, IXmlCollection
    {
        protected List<T> _items = new List<T>();
        private readonly string _elementName;
        private readonly string _namespace;
        private readonly int _minOccurs;
        private readonly int _maxOccurs;

        protected XmlCollectionBase(string elementName, string targetNamespace, int minOccurs, int maxOccurs)
        {
            _elementName = elementName;
            _namespace = targetNamespace ?? "";
            _minOccurs = minOccurs;
            _maxOccurs = maxOccurs;
        }

        public int Count { get { return _items.Count; } }

        public T this[int index] { get { return _items[index]; } set { _items[index] = value; } }

        public virtual void Add(T item)
        {
            _items.Add(item);
        }

        public void Insert(int index, T item)
        {
            _items.Insert(index, item);
        }

        public bool Remove(T item)
        {
            return _items.Remove(item);
        }

        public void Clear()
        {
            _items.Clear();
        }

        /// <summary>A copy of the collection holding copies of its items.</summary>
        public object Clone()
        {
            var copy = (XmlCollectionBase<T>)MemberwiseClone();
            copy._items = _items.Select(item => item is ICloneable cloneable ? (T)cloneable.Clone() : item).ToList();
            return copy;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        string IXmlCollection.ElementName { get { return _elementName; } }
        int IXmlCollection.MinOccurs { get { return _minOccurs; } }
        int IXmlCollection.MaxOccurs { get { return _maxOccurs; } }

        void IXmlCollection.ReadItem(XElement element, XmlSerializationContext context)
        {
            _items.Add(ReadItem(element, context));
        }

        void IXmlCollection.WriteItems(XElement parent, XNamespace ns)
        {
            XNamespace itemNs = _namespace.Length > 0 ? (XNamespace)_namespace : ns;
            foreach (T item in _items)
                parent.Add(WriteItem(item, itemNs + _elementName));
        }

        protected abstract T ReadItem(XElement element, XmlSerializationContext context);

        protected abstract XElement WriteItem(T item, XName name);
    }

    /// <summary>Items that are generated classes.</summary>
    public class XmlCollection<T> : XmlCollectionBase<T> where T : XmlObjectBase, new()
    {
        public XmlCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs, bool isPseudoElement)
            : base(elementName, targetNamespace, minOccurs, maxOccurs)
        {
        }

        protected override T ReadItem(XElement element, XmlSerializationContext context)
        {
            T item = new T();
            item.FromXmlElement(element, context);
            return item;
        }

        protected override XElement WriteItem(T item, XName name)
        {
            return XmlBinder.Write(item, name);
        }
    }

    /// <summary>Items of an interface type, created from XML by a named class-factory method.</summary>
    public class XmlAbstractCollection<T> : XmlCollectionBase<T> where T : XmlObjectInterface
    {
        private readonly Type _classFactoryType;
        private readonly string _createObjectMethod;

        public XmlAbstractCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs, Type classFactoryType, string createObjectMethod)
            : base(elementName, targetNamespace, minOccurs, maxOccurs)
        {
            _classFactoryType = classFactoryType;
            _createObjectMethod = createObjectMethod;
        }

        protected override T ReadItem(XElement element, XmlSerializationContext context)
        {
            return (T)XmlBinder.InvokeStatic(_classFactoryType, _createObjectMethod, element, context);
        }

        protected override XElement WriteItem(T item, XName name)
        {
            return XmlBinder.Write(item.GetBase(), name);
        }
    }

    /// <summary>Enumeration items, converted by the named methods of the enumerations class.</summary>
    public class XmlEnumCollection<T> : XmlCollectionBase<T>
    {
        private readonly Type _enumClass;
        private readonly string _fromStringMethod;
        private readonly string _toStringMethod;

        public XmlEnumCollection(string elementName, string targetNamespace, int minOccurs, int maxOccurs, Type enumClass, string fromStringMethod, string toStringMethod)
            : base(elementName, targetNamespace, minOccurs, maxOccurs)
        {
            _enumClass = enumClass;
            _fromStringMethod = fromStringMethod;
            _toStringMethod = toStringMethod;
        }

        protected override T ReadItem(XElement element, XmlSerializationContext context)
        {
            return (T)XmlBinder.InvokeStatic(_enumClass, _fromStringMethod, element.Value);
        }

        protected override XElement WriteItem(T item, XName name)
        {
            return new XElement(name, (string)XmlBinder.InvokeStatic(_enumClass, _toStringMethod, item));
        }
    }

    /// <summary>Primitive items, converted by their CLR type.</summary>
    public class XmlTypeCollection<T> : XmlCollectionBase<T>
    {
        private readonly WhitespaceUtils.WhitespaceRule _rule;
        private readonly PrimitiveRestrictions _restrictions;

        public XmlTypeCollection(string elementName, string targetNamespace, Conversions.ConversionType dataType, int minOccurs, int maxOccurs,
            string formatOverride, WhitespaceUtils.WhitespaceRule wsRule, PrimitiveRestrictions primValues)
            : base(elementName, targetNamespace, minOccurs, maxOccurs)
        {
            _rule = wsRule;
            _restrictions = primValues;
        }

        public override void Add(T item)
        {
            if (_restrictions != null)
                _restrictions.Check("an item of " + ((IXmlCollection)this).ElementName, item);
            base.Add(item);
        }

        protected override T ReadItem(XElement element, XmlSerializationContext context)
        {
            T item = (T)XmlBinder.FromText(element.Value, typeof(T), _rule);
            if (_restrictions != null)
                _restrictions.Check("an item of " + element.Name.LocalName, item);
            return item;
        }

        protected override XElement WriteItem(T item, XName name)
        {
            return new XElement(name, XmlBinder.ToText(item));
        }
    }

    #endregion

    public abstract class XmlObjectBase : XmlObjectInterface, ICloneable, INotifyPropertyChanged
    {
        public enum XmlElementGroupType { Undefined, Global, Element, Sequence, XsdSeq, Choice, All, eNONE }

        /// <summary>Group and PseudoElement members have no element of their own: their children stand in the parent.</summary>
        public enum XmlElementType { Unspecified, Element, Global, Class, Complex, ComplexTypeSimple, Tree, eELEMENT, Group, PseudoElement }

        protected string _elementName;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Licences are not checked by this stand-in: registration is accepted as given.</summary>
        public static void Register(string licensee, string schema, string key)
        {
        }

        protected virtual void Init()
        {
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        protected virtual string TargetNamespace { get { return ""; } }

        public virtual string Namespace { get { return TargetNamespace; } }

        public virtual XmlObjectBase GetBase()
        {
            return this;
        }

        internal string ElementName { get { return _elementName; } set { _elementName = value; } }

        internal string ChildNamespace { get { return TargetNamespace ?? ""; } }

        internal void Reset()
        {
            Init();
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void SetElementName(XmlObjectBase child, string elementName)
        {
            child._elementName = elementName;
        }

        protected void Throw_IfPropertyIsNull(object value, string propertyName)
        {
            if (value == null)
                throw new LtInvalidValueException("The property " + propertyName + " is mandatory and cannot be null");
        }

        protected void CheckAttributeRestriction(int index, object value)
        {
            XmlBinder.CheckRestriction(GetType(), true, index, value);
        }

        protected void CheckElementRestriction(int index, object value)
        {
            XmlBinder.CheckRestriction(GetType(), false, index, value);
        }

        public static XDocument LoadXmlDocument(string xml, XmlSerializationContext context)
        {
            try
            {
                return XDocument.Parse(xml, LoadOptions.None);
            }
            catch (XmlException ex)
            {
                throw new LtException("The document is not well-formed XML: " + ex.Message, ex);
            }
        }

        public static XDocument LoadXmlDocument(Stream stream, XmlSerializationContext context)
        {
            try
            {
                return XDocument.Load(stream, LoadOptions.None);
            }
            catch (XmlException ex)
            {
                throw new LtException("The document is not well-formed XML: " + ex.Message, ex);
            }
        }

        public void FromXml(string xml)
        {
            FromXml(xml, XmlSerializationContext.Default);
        }

        public void FromXml(string xml, XmlSerializationContext context)
        {
            FromRoot(LoadXmlDocument(xml, context).Root, context);
        }

        public void FromXmlStream(Stream stream)
        {
            FromXmlStream(stream, XmlSerializationContext.Default);
        }

        public void FromXmlStream(Stream stream, XmlSerializationContext context)
        {
            FromRoot(LoadXmlDocument(stream, context).Root, context);
        }

        private void FromRoot(XElement root, XmlSerializationContext context)
        {
            if (root.Name.LocalName != _elementName)
                throw new LtValidationException("Expected the element " + _elementName + " but found " + root.Name.LocalName);
            FromXmlElement(root, context);
        }

        /// <summary>Replaces this object's content with the element's.</summary>
        public void FromXmlElement(XElement element, XmlSerializationContext context)
        {
            XmlBinder.Read(this, element, context ?? XmlSerializationContext.Default);
        }

        public string ToXml()
        {
            var writer = new Utf8StringWriter();
            using (XmlWriter xml = XmlWriter.Create(writer, new XmlWriterSettings { Indent = true }))
                ToXmlDocument().Save(xml);
            return writer.ToString();
        }

        public Stream ToXmlStream()
        {
            var stream = new MemoryStream();
            ToXmlStream(stream);
            stream.Position = 0;
            return stream;
        }

        /// <summary>Writes the XML into the given stream (left open, at the end of what was written).</summary>
        public void ToXmlStream(Stream stream)
        {
            using (XmlWriter xml = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false), CloseOutput = false }))
                ToXmlDocument().Save(xml);
        }

        public void ToXmlFile(string fileName, XmlSerializationContext ctx = null)
        {
            XmlBinder.Writing = ctx ?? XmlSerializationContext.Default;
            try
            {
                using (XmlWriter xml = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
                    ToXmlDocument().Save(xml);
            }
            finally
            {
                XmlBinder.Writing = XmlSerializationContext.Default;
            }
        }

        private XDocument ToXmlDocument()
        {
            return new XDocument(new XDeclaration("1.0", "utf-8", null), XmlBinder.Write(this, (XNamespace)ChildNamespace + _elementName));
        }

        private sealed class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding { get { return Encoding.UTF8; } }
        }
    }

    public abstract class XmlGeneratedClass : XmlObjectBase
    {
        protected XmlGeneratedClass()
        {
        }
    }

    /// <summary>Helpers that the generated class factories call.</summary>
    public static class ClassFactoryHelper
    {
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>The local name of the element's xsi:type, or "" when it has none.</summary>
        public static string GetElementType(XElement element)
        {
            string type = TypeName(element);
            if (type == null)
                return "";
            int colon = type.IndexOf(':');
            return colon < 0 ? type : type.Substring(colon + 1);
        }

        public static string GetElementTypeNamespaceUri(XElement element)
        {
            string type = TypeName(element);
            if (type == null)
                return "";
            int colon = type.IndexOf(':');
            XNamespace ns = element.GetNamespaceOfPrefix(colon < 0 ? "" : type.Substring(0, colon)) ?? element.GetDefaultNamespace();
            return ns.NamespaceName;
        }

        private static string TypeName(XElement element)
        {
            XAttribute type = element.Attribute(Xsi + "type");
            return type == null ? null : type.Value.Trim();
        }

        /// <summary>A new object of the class mapped to the name, or null when none is mapped.</summary>
        public static XmlObjectBase CreateObject(Dictionary<string, Dictionary<string, Type>> map, string localName, string ns, XmlSerializationContext context)
        {
            Dictionary<string, Type> types;
            Type type;
            if (!map.TryGetValue(ns ?? "", out types) || !types.TryGetValue(localName, out type))
                return null;
            var created = (XmlObjectBase)Activator.CreateInstance(type);
            created.ElementName = localName;
            return created;
        }
    }

    /// <summary>Reads and writes generated objects by the metadata on their properties.</summary>
    internal static class XmlBinder
    {
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        private sealed class Member
        {
            public PropertyInfo Property;
            public XmlMemberInfoAttribute Info;
            public PropertyInfo IsValid;
        }

        private static readonly Dictionary<Type, List<Member>> _members = new Dictionary<Type, List<Member>>();

        /// <summary>The attributed properties of the type, base classes first, each in declaration order.</summary>
        private static List<Member> Members(Type type)
        {
            lock (_members)
            {
                List<Member> members;
                if (_members.TryGetValue(type, out members))
                    return members;
                members = new List<Member>();
                var chain = new Stack<Type>();
                for (Type t = type; t != null && t != typeof(XmlObjectBase); t = t.BaseType)
                    chain.Push(t);
                foreach (Type t in chain)
                {
                    foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).OrderBy(p => p.MetadataToken))
                    {
                        var info = (XmlMemberInfoAttribute)p.GetCustomAttributes(typeof(XmlMemberInfoAttribute), true).FirstOrDefault();
                        if (info != null)
                            members.Add(new Member { Property = p, Info = info, IsValid = info.IsValidProperty == null ? null : type.GetProperty(info.IsValidProperty) });
                    }
                }
                _members[type] = members;
                return members;
            }
        }

        private static XmlObjectBase.XmlElementGroupType GroupType(Type type)
        {
            var info = (XmlObjectInfoAttribute)type.GetCustomAttributes(typeof(XmlObjectInfoAttribute), true).FirstOrDefault();
            return info == null ? XmlObjectBase.XmlElementGroupType.Sequence : info.GroupType;
        }

        /// <summary>A member whose class has no element of its own: its children stand in the parent.</summary>
        private static bool IsGroup(Member m)
        {
            if (m.Info.Kind != XmlMemberInfoAttribute.Shape.Class)
                return false;
            if (m.Info.ElementType == XmlObjectBase.XmlElementType.Group || m.Info.ElementType == XmlObjectBase.XmlElementType.PseudoElement)
                return true;
            var info = (XmlObjectInfoAttribute)m.Info.ClassType.GetCustomAttributes(typeof(XmlObjectInfoAttribute), true).FirstOrDefault();
            return info != null && (info.ElementType == XmlObjectBase.XmlElementType.Group || info.ElementType == XmlObjectBase.XmlElementType.PseudoElement);
        }

        private static bool IsSet(XmlObjectBase obj, Member m)
        {
            return m.IsValid == null || (bool)m.IsValid.GetValue(obj, null);
        }

        private static PropertyInfo ContentProperty(Type type)
        {
            return type.GetProperty("PrimitiveValue", BindingFlags.Public | BindingFlags.Instance);
        }

        internal static void CheckRestriction(Type type, bool attribute, int index, object value)
        {
            List<Member> members = Members(type).Where(m => m.Info.IsAttribute == attribute).ToList();
            if (index >= 0 && index < members.Count && members[index].Info.Restrictions != null)
                members[index].Info.Restrictions.Check(members[index].Info.Name, value);
        }

        #region Reading

        internal static void Read(XmlObjectBase obj, XElement element, XmlSerializationContext context)
        {
            Type type = obj.GetType();
            obj.Reset();
            obj.ElementName = element.Name.LocalName;
            List<Member> members = Members(type);

            var known = new HashSet<string>();
            foreach (Member m in members.Where(x => x.Info.IsAttribute))
            {
                known.Add(m.Info.Name);
                XAttribute attribute = element.Attributes().FirstOrDefault(a => !a.IsNamespaceDeclaration && a.Name.LocalName == m.Info.Name);
                if (attribute != null)
                    SetValue(obj, m, attribute.Value);
            }
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace == Xsi || known.Contains(attribute.Name.LocalName))
                    continue;
                if (!context.IgnoreUnknownAttributes)
                    throw new LtValidationException("Unknown attribute " + attribute.Name.LocalName + " on the element " + element.Name.LocalName);
            }

            PropertyInfo content = ContentProperty(type);
            if (content != null)
                Set(obj, content, element.Value);

            var reader = new ParticleReader { Children = element.Elements().ToList(), Context = context, Owner = type, Parent = element };
            reader.ReadGroup(obj, type);
            reader.SkipUnknown();
            if (reader.Pos < reader.Children.Count)
                throw new LtValidationException("Unexpected element " + reader.Children[reader.Pos].Name.LocalName + " in the element " + element.Name.LocalName);
        }

        /// <summary>Matches the child elements against the members in schema order.</summary>
        private sealed class ParticleReader
        {
            public List<XElement> Children;
            public XmlSerializationContext Context;
            public Type Owner;
            public XElement Parent;
            public int Pos;

            private string Current { get { return Pos < Children.Count ? Children[Pos].Name.LocalName : null; } }

            public void SkipUnknown()
            {
                while (Context.IgnoreUnknownElements && Pos < Children.Count && !Knows(Owner, Current))
                    Pos++;
            }

            /// <summary>Reads the members of a class or inlined group; false when nothing of it appeared.</summary>
            public bool ReadGroup(XmlObjectBase obj, Type type)
            {
                List<Member> members = Members(type).Where(m => !m.Info.IsAttribute).ToList();
                int start = Pos;
                XmlObjectBase.XmlElementGroupType group = GroupType(type);
                if (group == XmlObjectBase.XmlElementGroupType.Choice)
                {
                    SkipUnknown();
                    Member branch = members.FirstOrDefault(m => Current != null && Starts(m, Current));
                    if (branch != null)
                        ReadMember(obj, branch);
                    return branch != null;
                }
                if (group == XmlObjectBase.XmlElementGroupType.All || members.Any(m => m.Info.InAll))
                {
                    var seen = new HashSet<Member>();
                    while (true)
                    {
                        SkipUnknown();
                        Member next = members.FirstOrDefault(m => !seen.Contains(m) && Current != null && Starts(m, Current));
                        if (next == null)
                            break;
                        seen.Add(next);
                        ReadMember(obj, next);
                    }
                    foreach (Member m in members.Where(m => m.Info.Mandatory && !seen.Contains(m)))
                        Missing(m);
                    return seen.Count > 0;
                }
                foreach (Member m in members)
                {
                    SkipUnknown();
                    ReadMember(obj, m);
                }
                return Pos > start;
            }

            private void ReadMember(XmlObjectBase obj, Member m)
            {
                XmlMemberInfoAttribute info = m.Info;
                switch (info.Kind)
                {
                    case XmlMemberInfoAttribute.Shape.Collection:
                        var collection = (IXmlCollection)m.Property.GetValue(obj, null);
                        while (Current == collection.ElementName)
                        {
                            collection.ReadItem(Children[Pos++], Context);
                            SkipUnknown();
                        }
                        if (collection.Count < collection.MinOccurs)
                            throw new LtValidationException("The element " + Parent.Name.LocalName + " needs at least " + collection.MinOccurs + " " + collection.ElementName + " element(s)");
                        if (collection.MaxOccurs >= 0 && collection.Count > collection.MaxOccurs)
                            throw new LtValidationException("The element " + Parent.Name.LocalName + " allows at most " + collection.MaxOccurs + " " + collection.ElementName + " element(s)");
                        return;
                    case XmlMemberInfoAttribute.Shape.Class:
                        if (Current == null || !Starts(m, Current))
                            break;
                        var child = (XmlObjectBase)Activator.CreateInstance(info.ClassType);
                        if (IsGroup(m))
                            ReadGroup(child, info.ClassType);
                        else
                            child.FromXmlElement(Children[Pos++], Context);
                        Set(obj, m.Property, child);
                        return;
                    default:
                        if (Current != info.Name)
                            break;
                        SetValue(obj, m, Children[Pos++].Value);
                        return;
                }
                if (info.Mandatory)
                    Missing(m);
            }

            private void Missing(Member m)
            {
                throw new LtValidationException("The mandatory element " + m.Info.Name + " is missing from the element " + Parent.Name.LocalName);
            }
        }

        /// <summary>Whether an element of this name can begin the member.</summary>
        private static bool Starts(Member m, string name)
        {
            if (!IsGroup(m))
                return m.Info.Name == name;
            Type type = m.Info.ClassType;
            List<Member> members = Members(type).Where(x => !x.Info.IsAttribute).ToList();
            if (GroupType(type) != XmlObjectBase.XmlElementGroupType.Sequence && GroupType(type) != XmlObjectBase.XmlElementGroupType.XsdSeq)
                return members.Any(x => Starts(x, name));
            foreach (Member x in members)
            {
                if (Starts(x, name))
                    return true;
                if (x.Info.Mandatory)
                    return false;
            }
            return false;
        }

        /// <summary>Whether the class, with its inlined groups, has a child element of this name.</summary>
        private static bool Knows(Type type, string name)
        {
            foreach (Member m in Members(type).Where(x => !x.Info.IsAttribute))
            {
                if (IsGroup(m) ? Knows(m.Info.ClassType, name) : m.Info.Name == name)
                    return true;
            }
            return false;
        }

        private static void SetValue(XmlObjectBase obj, Member m, string text)
        {
            object value = m.Info.Kind == XmlMemberInfoAttribute.Shape.Enum
                ? InvokeStatic(m.Info.EnumClass, m.Info.FromStringMethod, text)
                : FromText(text, m.Property.PropertyType, m.Info.Whitespace);
            Set(obj, m.Property, value);
        }

        private static void Set(object obj, PropertyInfo property, object value)
        {
            try
            {
                property.SetValue(obj, value, null);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        internal static object InvokeStatic(Type type, string method, params object[] args)
        {
            MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
                .First(x => x.Name == method && x.GetParameters().Length == args.Length);
            try
            {
                return m.Invoke(null, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>Converts XML text to a value of the CLR type.</summary>
        internal static object FromText(string text, Type type, WhitespaceUtils.WhitespaceRule rule)
        {
            if (type == typeof(string))
                return WhitespaceUtils.Apply(text, rule);
            if (type == typeof(bool))
                return Conversions.booleanFromString(text, rule);
            if (type == typeof(BigInteger))
                return BigInteger.Parse(text);
            if (type == typeof(XmlDateTime))
                return XmlDateTime.Parse(text);
            string value = WhitespaceUtils.Collapse(text);
            try
            {
                if (type == typeof(double)) return XmlConvert.ToDouble(value);
                if (type == typeof(float)) return XmlConvert.ToSingle(value);
                if (type == typeof(decimal)) return XmlConvert.ToDecimal(value);
                if (type == typeof(int)) return XmlConvert.ToInt32(value);
                if (type == typeof(uint)) return XmlConvert.ToUInt32(value);
                if (type == typeof(long)) return XmlConvert.ToInt64(value);
                if (type == typeof(ulong)) return XmlConvert.ToUInt64(value);
                if (type == typeof(short)) return XmlConvert.ToInt16(value);
                if (type == typeof(ushort)) return XmlConvert.ToUInt16(value);
                if (type == typeof(byte)) return XmlConvert.ToByte(value);
                if (type == typeof(sbyte)) return XmlConvert.ToSByte(value);
                if (type == typeof(DateTime)) return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.RoundtripKind);
                if (type == typeof(TimeSpan)) return XmlConvert.ToTimeSpan(value);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentNullException)
            {
                throw new LtInvalidValueException("Invalid " + type.Name + " value [" + text + "]");
            }
            throw new LtException("No conversion from XML text to " + type.FullName);
        }

        /// <summary>The XML text of a primitive value.</summary>
        internal static string ToText(object value)
        {
            if (value is bool) return Conversions.booleanToString((bool)value);
            if (value is double) return Conversions.r8ToString((double)value);
            if (value is float) return XmlConvert.ToString((float)value);
            if (value is DateTime) return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
            if (value is TimeSpan) return XmlConvert.ToString((TimeSpan)value);
            if (value is IFormattable) return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            return value == null ? "" : value.ToString();
        }

        #endregion

        #region Writing

        /// <summary>The context of the document being written (ToXmlFile sets it).</summary>
        [ThreadStatic] private static XmlSerializationContext writing;

        internal static XmlSerializationContext Writing
        {
            get { return writing ?? XmlSerializationContext.Default; }
            set { writing = value; }
        }

        internal static XElement Write(XmlObjectBase obj, XName name)
        {
            var element = new XElement(name);
            if (Writing.WriteTypeAttribute)
                element.SetAttributeValue(XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance") + "type", obj.GetType().Name);
            WriteContent(obj, element);
            return element;
        }

        private static void WriteContent(XmlObjectBase obj, XElement element)
        {
            Type type = obj.GetType();
            // Children stand in their parent's namespace: one schema's document keeps one namespace.
            XNamespace childNs = element.Name.Namespace;
            foreach (Member m in Members(type))
            {
                XmlMemberInfoAttribute info = m.Info;
                XNamespace ns = info.Namespace.Length > 0 ? (XNamespace)info.Namespace : childNs;
                if (info.IsAttribute)
                {
                    object value = IsSet(obj, m) ? m.Property.GetValue(obj, null) : null;
                    string text = value != null ? Text(m, value) : Writing.NoOptionalAttributeDefaultOutput || info.Default == "" ? null : info.Default;
                    if (text != null)
                        element.SetAttributeValue(info.Namespace.Length > 0 ? ns + info.Name : (XName)info.Name, text);
                    continue;
                }
                if (info.Kind == XmlMemberInfoAttribute.Shape.Collection)
                {
                    ((IXmlCollection)m.Property.GetValue(obj, null)).WriteItems(element, childNs);
                    continue;
                }
                object member = IsSet(obj, m) ? m.Property.GetValue(obj, null) : null;
                if (member == null)
                {
                    if (info.Mandatory)
                        throw new LtValidationException("The mandatory element " + info.Name + " of " + element.Name.LocalName + " has no value");
                    continue;
                }
                if (info.Kind != XmlMemberInfoAttribute.Shape.Class)
                    element.Add(new XElement(ns + info.Name, Text(m, member)));
                else if (IsGroup(m))
                    WriteContent((XmlObjectBase)member, element);
                else
                    element.Add(Write((XmlObjectBase)member, ns + info.Name));
            }
            PropertyInfo content = ContentProperty(type);
            if (content != null)
                element.Add(ToText(content.GetValue(obj, null)));
        }

        private static string Text(Member m, object value)
        {
            return m.Info.Kind == XmlMemberInfoAttribute.Shape.Enum
                ? (string)InvokeStatic(m.Info.EnumClass, m.Info.ToStringMethod, value)
                : ToText(value);
        }

        #endregion
    }
}
