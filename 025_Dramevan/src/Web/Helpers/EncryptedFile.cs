/*
 * Reads and writes text files through a Crypt stream set up with the class's static key and
 * initialization vector. Read returns null for a missing path and decrypts a file whose name ends
 * in .cy9 in any letter case. Any other file is read as it is, and the bytes are decoded as UTF-8.
 * Write turns the string into a UTF-8 stream, encrypts it into memory through WriteHelper and
 * copies the result into a new file, whatever the file's extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;
using Simbox;

namespace Dramevan.Web.Helpers
{
    public class EncryptedFile
    {
        /// <summary>
        /// Read and Write use these same two static arrays for every file.
        /// </summary>
        private static byte[] codeKey = new byte[24];
        private static byte[] initializationVector = new byte[8];

        private bool RepairHardwareId()
        {
            Simbox.Client.Licensing aLicHandler = new Simbox.Client.Licensing("simview");

            return aLicHandler.repairHardwareId();
        }

        public static string Read(string filePath)
        {
            if (!System.IO.File.Exists(filePath))
            {
                return null;
            }
            MemoryStream decryptedContent = new MemoryStream();

            if (filePath.Substring(filePath.Length - ".cy9".Length).ToLowerInvariant().CompareTo(".cy9")==0)
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    using (Crypt s = new Crypt(fs, Crypt.Direction.Decrypt, initializationVector, codeKey))
                    {
                        s.CopyTo(decryptedContent);
                        s.FlushFinal();
                    }
                }
            }
            else
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    fs.CopyTo(decryptedContent);
                }
            }

            if (decryptedContent == null)
            {
                return null;
            }

            decryptedContent.Seek(0, SeekOrigin.Begin);
            return Encoding.UTF8.GetString(decryptedContent.ToArray());
        }

        /// <summary>
        /// Refuses to overwrite, so an existing file gives false at once. Otherwise the result is
        /// whether the file exists afterwards; if StreamFromString returned null, no file is
        /// created and the result is false.
        /// </summary>
        public static bool Write(string fileName, string content)
        {
            if (File.Exists(fileName))
            {
                return false;
            }

            using (var encryptContent = StreamFromString(content))
            {
                if (encryptContent != null)
                {
                    using (Stream s = File.Create(fileName))
                    {
                        // The plaintext stream's CopyTo is passed as the action, so it writes into
                        // the encrypting stream that WriteHelper creates.
                        Stream cryptedContent = WriteHelper(encryptContent.CopyTo);
                        cryptedContent.CopyTo(s);
                    }
                }
            }

            return File.Exists(fileName);
        }

        private static Stream WriteHelper(Action<Stream> action)
        {
            MemoryStream encryptedContent = new MemoryStream();

            using (Crypt s = new Crypt(encryptedContent, Crypt.Direction.Encrypt, initializationVector, codeKey))
            {
                action.Invoke(s);
                s.FlushFinal();
            }
            // Rewound so the caller's CopyTo starts at the first encrypted byte.
            encryptedContent.Seek(0, SeekOrigin.Begin);
            return encryptedContent;
        }

        private static Stream StreamFromString(string s)
        {
            MemoryStream stream = null;
            try
            {
                stream = new MemoryStream();
                // The writer is not disposed, because disposing a StreamWriter closes the
                // MemoryStream under it. It encodes UTF-8 without a byte-order mark by default,
                // matching the decoding in Read; a null string writes nothing and leaves an empty
                // stream.
                StreamWriter writer = new StreamWriter(stream);
                writer.Write(s);
                writer.Flush();
                stream.Position = 0;
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);
            }

            return stream;
        }
    }
}
