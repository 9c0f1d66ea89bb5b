/*
 * Adds and reads a fixed 20-byte header in front of file content. The header is a four-byte
 * marker, then the file date from DateTime.ToBinary in BitConverter's machine byte order, then
 * eight zero bytes, followed by the payload. ContainsMetaData tests for the marker,
 * ExtractFileDate reads the date back with DateTime.FromBinary, and ExtractFile returns the bytes
 * after the header. Each method copies the whole input into an array and rewinds it, so one
 * seekable stream can be passed through them in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Dramevan.Web.Helpers
{
    static public class SimulationFileStreamHelper
    {
        /// <summary>
        /// Written first by AppendStreamMetadata and compared with a stream's first four bytes by
        /// ContainsMetaData.
        /// </summary>
        static private byte[] metadatamarker = {16, 33, 35, 52};

        static public Stream AppendStreamMetadata(Stream data, DateTime fileDate)
        {
            byte[] array = StreamToArray(data);
            
            byte[] dateByte = BitConverter.GetBytes(fileDate.ToBinary());

            byte[] dummy1 = new byte[4]; // dummy bytes
            byte[] dummy2 = new byte[4]; // dummy bytes

            // The header is 4 + 8 + 4 + 4 = 20 bytes, so a 100-byte payload becomes a 120-byte
            // stream.
            byte[] newarray = new byte[metadatamarker.Length + dateByte.Length + dummy1.Length + dummy2.Length + array.Length];
            Array.Copy(metadatamarker, 0, newarray, 0, metadatamarker.Length);
            Array.Copy(dateByte, 0, newarray, metadatamarker.Length, dateByte.Length);
            Array.Copy(dummy1, 0, newarray, metadatamarker.Length + dateByte.Length, dummy1.Length);
            Array.Copy(dummy2, 0, newarray, metadatamarker.Length + dateByte.Length + dummy1.Length, dummy2.Length);
            Array.Copy(array, 0, newarray, metadatamarker.Length + dateByte.Length + dummy1.Length + dummy2.Length, array.Length);
            return new MemoryStream(newarray);
        }

        static public bool ContainsMetaData(Stream data)
        {
            byte[] array = StreamToArray(data);
            // Input shorter than the marker gives false instead of failing in Array.Copy.
            if (array.Length < metadatamarker.Length)
            {
                return false;
            }
            byte[] slice = new byte[4];
            Array.Copy(array, 0, slice, 0, 4);
            if (slice.SequenceEqual(metadatamarker))
            {
                return true;
            }
            return false;
        }

        static public DateTime ExtractFileDate(Stream data)
        {
            byte[] array = StreamToArray(data);
            byte[] slice = new byte[8];
            // Assumes the header is present; input shorter than 12 bytes makes Array.Copy throw.
            Array.Copy(array, 4, slice, 0, 8);
            return DateTime.FromBinary(BitConverter.ToInt64(slice, 0));
        }

        static public Stream ExtractFile(Stream data)
        {
            byte[] array = StreamToArray(data);
            // Skips the 20-byte header; input shorter than 20 bytes gives a negative length and
            // throws.
            byte[] extractedArray = new byte[array.Length - metadatamarker.Length - sizeof(long) - sizeof(int) - sizeof(int)];
            Array.Copy(array, metadatamarker.Length + sizeof(long) + sizeof(int) + sizeof(int), extractedArray, 0, array.Length - metadatamarker.Length - sizeof(long) - sizeof(int) - sizeof(int));

            return new MemoryStream(extractedArray);
        }

        static private byte[] StreamToArray(Stream input)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                input.CopyTo(ms);
                // Rewinds the input to the start whatever its earlier position, so each method can
                // take the same stream. CopyTo reads from the current position, and a stream that
                // cannot seek throws here.
                input.Seek(0, SeekOrigin.Begin);
                return ms.ToArray();
            }
        }
    }
}
