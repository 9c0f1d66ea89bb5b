/*
 * Packs a bool array into bytes, treating the first bool as the most significant bit.
 */
using System;
using System.Collections;
using System.Linq;

namespace Dramevan.Utilities
{
    class BitByteConverter
    {
        public static byte[] GetBytes(bool[] bits, int minSize = 1)
        {
            var returnValue = new byte[Math.Max(minSize, (int)Math.Ceiling(bits.Length/8.0))];
            // Reversing makes the last bool bit 0 of byte 0, so
            // {true,false,false,false,false,false,false,false} gives 128.
            var array = new BitArray(Enumerable.Reverse(bits).ToArray());
            array.CopyTo(returnValue, 0);
            return returnValue;
        }

        public static byte GetByte(bool[] bits)
        {
            return GetBytes(bits).First();
        }
    }
}
