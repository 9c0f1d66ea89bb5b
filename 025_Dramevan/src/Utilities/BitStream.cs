/*
 * Reads a byte array one bit at a time, most significant bit first, for callers that parse
 * bit-packed data. GetBit is the only method that advances the underlying stream; GetBits repeats
 * it, and PeekBits wraps GetBits by saving and restoring the current byte, the bit offset and the
 * stream position. The Position, Length and Remaining properties are measured in bits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Dramevan.Utilities
{
    class BitStream : IDisposable
    {
        private MemoryStream s;

        /// <summary>
        /// Holds the byte currently being split into bits; it stays null until the first read.
        /// </summary>
        private byte? b = null;

        /// <summary>
        /// Counts the bits already taken from the current byte, running from 1 to 8 once a byte is
        /// loaded.
        /// </summary>
        private int pos;

        private bool disposed;

        public BitStream(byte[] bytes)
        {
            s = new MemoryStream(bytes) { Position = 0 };
        }

        public bool? GetBit()
        {
            bool? rBit = null;
            int rByte;
            // A new byte is fetched before the first read and again after all eight bits are used,
            // when pos is 8; pos then restarts at 0.
            if (!b.HasValue || pos % 8 == 0)
            {
                rByte = s.ReadByte();
                if (rByte == -1) return null;
                b = Convert.ToByte(rByte);
                pos = 0;
            }
            // Shifting by 7 - pos takes bits from high to low, so the byte 0xA0 yields true,
            // false, true, false and then four false bits.
            rBit = Convert.ToBoolean(b & (1 << (7 - pos)));
            pos++;
            return rBit;
        }

        public bool[] GetBits(int n)
        {
            var bits = new List<bool>();
            // At the end of the stream the loop stops early, so the array can be shorter than n.
            for (int i = 0; i < n; i++)
            {
                var bit = GetBit();
                if (!bit.HasValue)
                {
                    break;
                }
                bits.Add(bit.Value);
            }
            return bits.ToArray();
        }

        public bool[] PeekBits(int n)
        {
            // Saving all three pieces of state lets the read be undone exactly.
            var sb = b;
            var sp = pos;
            var ss = s.Position;
            var bits = GetBits(n);
            b = sb;
            pos = sp;
            s.Position = ss;
            return bits;
        }

        public long Position
        {
            get
            {
                // Gives the index of the last bit read: after the first bit, the stream position
                // is 1 and pos is 1, so this gives 0.
                return (s.Position - 1) * 8 + (pos - 1);
            }
        }

        public long Length
        {
            get
            {
                return s.Length * 8;
            }
        }

        public long Remaining
        {
            get
            {
                return Length - Position;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing && s != null)
                {
                    s.Close();
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
