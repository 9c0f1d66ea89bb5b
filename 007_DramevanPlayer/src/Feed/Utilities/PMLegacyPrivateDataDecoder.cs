/*
 * Pulls a frame width and height out of a private-data blob. The blob must be exactly 16 GUID
 * bytes plus three 32-bit integers, and any other length yields a 0 by 0 size.
 */
using System;
using System.Windows;

namespace DramevanPlayer.Feed.Utilities
{
    public class PMLegacyPrivateDataDecoder
    {
        public static Size ParsePatientMonitorPrivateData(byte[] privateData)
        {
            var noLengthTotalPrefixArrayLength = MjpgPrivateData.ToByteArray().Length;
            int privateDataWidth;
            int privateDataHeight;

            if (12 + noLengthTotalPrefixArrayLength != privateData.Length)
            {
                return new Size(0, 0);
            }

            var guid = MjpgPrivateData;
            var guidData = new byte[guid.ToByteArray().Length];
            Array.Copy(privateData, guidData, guidData.Length);
            var id = new Guid(guidData);

            // Integers are read with BitConverter in machine byte order at offsets 16, 20 and 24.
            // Width and height are the second and third.
            var noLengthTotalPrefix = BitConverter.ToInt32(privateData, noLengthTotalPrefixArrayLength);
            privateDataWidth = BitConverter.ToInt32(privateData, noLengthTotalPrefixArrayLength + 4);
            privateDataHeight = BitConverter.ToInt32(privateData, noLengthTotalPrefixArrayLength + 8);

            return new Size(privateDataWidth, privateDataHeight);
        }
        
        private static readonly Guid MjpgPrivateData = new Guid("2BC5FB10-EAFE-4FC9-8209-F999DFA38CD3");
    }
}
