namespace MediaParsers
{
    /// <summary>Big-endian (network order) reads, as codec data (e.g. H.264 parameter set lengths) stores numbers.</summary>
    public static class BitConverterBE
    {
        public static ushort ToUInt16(byte[] value, int startIndex) => (ushort)((value[startIndex] << 8) | value[startIndex + 1]);

        public static uint ToUInt32(byte[] value, int startIndex) =>
            ((uint)value[startIndex] << 24) | ((uint)value[startIndex + 1] << 16) | ((uint)value[startIndex + 2] << 8) | value[startIndex + 3];
    }
}
