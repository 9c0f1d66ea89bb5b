// Definition of decoder interface is located in here.
//
namespace Imaging.Decoder
{
    /// <summary>
    /// Struct that contains information about JPEG decoding properties.
    /// </summary>
    public struct tProperties
    {
        /// <summary>
        /// The number of frames in the image.
        /// </summary>
        public uint cFrames;


        /// <summary>
        /// count of pixels in width
        /// </summary>
        public uint cpWidth;

        /// <summary>
        /// count of pixels in height
        /// </summary>
        public uint cpHeight;

        /// <summary>
        /// count of pixels per inch
        /// </summary>
        public double dpiWidth;

        /// <summary>
        /// count of pixels per inch in height
        /// </summary>
        public double dpiHeight;
    }

    /// <summary>
    /// Interface defines functionality for handling decompress JPEG bitmap information.
    /// </summary>
    public interface IDecoder
    {
        /// <summary>
        /// Decodes image from the binary buffer to binary buffer.
        /// </summary>
        void Decode(byte[] source, byte[] dest);


        /// <summary>
        /// Decodes image from the binary buffer to integer buffer.
        /// </summary>
        void Decode(byte[] source, int[] dest);


        /// <summary>
        /// Decodes binary buffer and returns binary buffer.
        /// </summary>
        byte[] DecodeToByte(byte[] source, out tProperties properties);


        /// <summary>
        /// Decodes binary buffer and returns integer buffer.
        /// </summary>
        int[] DecodeToInt(byte[] source, out tProperties properties);
    }
}
