/*
 * Makes a deep copy of an object by writing it with the data-contract serializer to memory and
 * reading it back, turning Entity Framework proxies into their entity types; also gives the JSON
 * date minimum.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace CSharp.Library.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>A deep copy through the data-contract serializer (Entity Framework proxies are copied as their entity types).</summary>
        public static T CloneBySerialize<T>(this T source)
        {
            // The resolver is needed because a proxy is a runtime subtype the serializer for T
            // does not know.
            var serializer = new DataContractSerializer(typeof(T), new DataContractSerializerSettings { DataContractResolver = new ProxyResolver() });
            using (var buffer = new MemoryStream())
            {
                serializer.WriteObject(buffer, source);
                // Rewinds so that ReadObject starts at the first written byte, not at the end of
                // the stream.
                buffer.Position = 0;
                return (T)serializer.ReadObject(buffer);
            }
        }

        // Writes a generated proxy type as its base type.
        private class ProxyResolver : DataContractResolver
        {
            /// <summary>
            /// Walks up through base types, since a proxy's base type may itself be a proxy.
            /// </summary>
            public override bool TryResolveType(Type type, Type declaredType, DataContractResolver knownTypeResolver, out XmlDictionaryString typeName, out XmlDictionaryString typeNamespace)
            {
                while (type.Namespace == "System.Data.Entity.DynamicProxies") type = type.BaseType;
                return knownTypeResolver.TryResolveType(type, declaredType, null, out typeName, out typeNamespace);
            }

            /// <summary>
            /// Names written for proxies are their entity types' names, so the copy is built from
            /// plain entity types.
            /// </summary>
            public override Type ResolveName(string typeName, string typeNamespace, Type declaredType, DataContractResolver knownTypeResolver)
                => knownTypeResolver.ResolveName(typeName, typeNamespace, declaredType, null);
        }
    }

    public static class DateTimeExtension
    {
        /// <summary>The earliest time JSON dates ("/Date(ms)/", milliseconds since 1970) express: 1970-01-01 UTC.</summary>
        public static DateTime JsonMinValue() => new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Ignores the value it is called on and returns the same fixed time as the static method.
        /// </summary>
        public static DateTime JsonMinValue(this DateTime value) => JsonMinValue();
    }
}
