using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace jalderia.multimedia.foundation.core
{
    /// <summary>
    /// A Media Foundation media type read back from its attribute store, in the layout that
    /// MFGetAttributesAsBlob writes: a header ('IMFA' magic, attribute count), one 32-byte item per
    /// attribute (key GUID, VARTYPE as 64 bits, 8-byte value), and the GUID, string and blob values
    /// at the offsets their items give from the start of the data.
    /// </summary>
    public class MediaType
    {
        public struct PropVariant
        {
            public object data;
        }

        public class Attribute
        {
            public PropVariant var;
        }

        private const uint Magic = 0x494D4641; // 'IMFA'
        private const int HeaderSize = 8;
        private const int ItemSize = 32;

        private const ulong VT_R8 = 5;
        private const ulong VT_UI4 = 19;
        private const ulong VT_UI8 = 21;
        private const ulong VT_LPWSTR = 31;
        private const ulong VT_CLSID = 72;
        private const ulong VT_VECTOR_UI1 = 0x1011;

        private Dictionary<Guid, Attribute> _attributes = new Dictionary<Guid, Attribute>();

        public Dictionary<Guid, Attribute> Attributes
        {
            get { return _attributes; }
        }

        /// <summary>
        /// Data that is not such an attribute store (wrong magic, truncated, unknown value type)
        /// throws InvalidDataException when fThrowOnError is set, and gives null otherwise.
        /// </summary>
        public static MediaType Deserialize(byte[] data, bool fThrowOnError)
        {
            try
            {
                return Read(data);
            }
            catch (InvalidDataException)
            {
                if (fThrowOnError)
                    throw;
                return null;
            }
        }

        private static MediaType Read(byte[] data)
        {
            if (data == null || data.Length < HeaderSize || BitConverter.ToUInt32(data, 0) != Magic)
                throw new InvalidDataException("Not a media type attribute store");

            uint count = BitConverter.ToUInt32(data, 4);
            if ((ulong)HeaderSize + (ulong)count * ItemSize > (ulong)data.Length)
                throw new InvalidDataException("Media type attribute store is truncated");

            MediaType mt = new MediaType();
            for (int i = 0; i < count; i++)
            {
                int item = HeaderSize + i * ItemSize;
                byte[] key = new byte[16];
                Array.Copy(data, item, key, 0, 16);
                ulong vt = BitConverter.ToUInt64(data, item + 16);
                int value = item + 24;

                object v;
                switch (vt)
                {
                    case VT_UI4: v = BitConverter.ToUInt32(data, value); break;
                    case VT_UI8: v = BitConverter.ToUInt64(data, value); break;
                    case VT_R8: v = BitConverter.ToDouble(data, value); break;
                    case VT_CLSID: v = new Guid(Payload(data, value, 16)); break;
                    case VT_LPWSTR: v = Encoding.Unicode.GetString(Payload(data, value, -1)).TrimEnd('\0'); break;
                    case VT_VECTOR_UI1: v = Payload(data, value, -1); break;
                    default: throw new InvalidDataException("Unknown attribute type " + vt);
                }
                mt._attributes[new Guid(key)] = new Attribute { var = new PropVariant { data = v } };
            }
            return mt;
        }

        /// <summary>
        /// Copies a value stored out of line: its item holds the size and the offset from the start
        /// of the data. A fixed size other than -1 must match.
        /// </summary>
        private static byte[] Payload(byte[] data, int value, int fixedSize)
        {
            uint size = BitConverter.ToUInt32(data, value);
            uint offset = BitConverter.ToUInt32(data, value + 4);
            if ((fixedSize >= 0 && size != fixedSize) || (ulong)offset + size > (ulong)data.Length)
                throw new InvalidDataException("Attribute value lies outside the data");
            byte[] payload = new byte[size];
            Array.Copy(data, (int)offset, payload, 0, (int)size);
            return payload;
        }
    }
}
