using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dramevan.Poco;

namespace Dramevan.Web.Helpers 
{
    /// <summary>
    /// Hanterar all typ av krypterings- och dekrypteringsaktivitet när det handlar om avsavs filer.
    /// </summary>
    public static class Protect
    {
        /// <summary>
        /// Marks the encrypted form of a file. Every extension check below compares against it
        /// exactly, with case.
        /// </summary>
        private static string encExtension = ".cy9";
        /// <summary>
        /// The same key and IV are passed to every encrypt and decrypt call, so files written with
        /// one pair must be read with that pair.
        /// </summary>
        private static byte[] codeKey = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24};
        private static byte[] initializationVector = { 1, 2, 3, 4, 5, 6, 7, 8 };
        
        /// <summary>
        /// Avgör om filen krypteras.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        private static bool IsProtected(string path)
        {
            return Path.GetExtension(path) == encExtension;
        }

        /// <summary>
        /// Avgör om filen ska krypteras.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        private static bool ShouldProtect(string path)
        {
            // Only these three names are protected. Case is ignored and only the file name is
            // compared, not the directory.
            return (
                string.Equals(Path.GetFileName(path), "SimulationActivity.xml", System.StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(Path.GetFileName(path), "EventLog.xml", System.StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(Path.GetFileName(path), "OriginalEventLog.xml", System.StringComparison.InvariantCultureIgnoreCase)
            );
        }
        
        /// <summary>
        /// SimulationActivity.xml and EventLog.xml should be encrypted.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool ShouldEncrypt(string path)
        {
            // True both for a name already carrying the extension and for a plain name that is to
            // be protected.
            return IsProtected(path) || ShouldProtect(path);
        }

        /// <summary>
        /// Avgör om envis fil är av en specifik typ, t.ex. SimulationActivity.xml
        /// </summary>
        /// <param name="unprotectedFileName">Namn till kontrollerad fil</param>
        /// <param name="file">En fil som skall kontrolleras mot den andra filen namn.</param>
        /// <returns>true om detta är samma fil, annars false</returns>
        public static bool IsSameFileName(string unprotectedFileName, string file)
        {
            if (Path.GetExtension(file) == encExtension)
            {
                // Strips the extension before comparing, ignoring case, so "EventLog.xml.cy9"
                // matches "EventLog.xml".
                return string.Equals(unprotectedFileName, file.Substring(0, file.Length - encExtension.Length), System.StringComparison.InvariantCultureIgnoreCase);
            }
            return string.Equals(unprotectedFileName, file, System.StringComparison.InvariantCultureIgnoreCase);                
        }

        /// <summary>
        /// Gets the protected file name.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        public static string GetProtectedFileName(string file)
        {
            
            // "EventLog.xml" becomes "EventLog.xml.cy9". Other names, including ones already
            // ending in the extension, come back unchanged.
            return ShouldProtect(file) ? file + encExtension : file;
        }

        /// <summary>
        /// Gets the unprotected file name.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        public static string GetUnprotectedFileName(string file)
        {
            
            return Path.GetExtension(file) == encExtension ? file.Substring(0, file.Length - encExtension.Length) : file;
        }

        /// <summary>
        /// Gets the simulation file structure.
        /// </summary>
        /// <param name="files">The files.</param>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        public static Poco.File GetSimulationFileStruct(ICollection<Poco.File> files, string file)
        {    
            // Matches the plain or encrypted path, ignoring case. No match returns null, and more
            // than one match throws from SingleOrDefault.
            var fileInDrillFolder = files.SingleOrDefault(x => x.OrgPath.ToLowerInvariant() == file.ToLowerInvariant() || x.OrgPath.ToLowerInvariant() == file.ToLowerInvariant() + encExtension);
            return fileInDrillFolder;
        }

        /// <summary>
        /// Writes the simulation file.
        /// </summary>
        /// <param name="shouldEncrypt">if set to <c>true</c> [should encrypt].</param>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        public static Stream WriteSimulationFile(bool shouldEncrypt, System.Action<Stream> action)
        {
            var fileStream = new MemoryStream();

           if (shouldEncrypt)
           {  
                using (var cryptor = new Simbox.Crypt(fileStream, Simbox.Crypt.Direction.ENCRYPT, initializationVector, codeKey))
                {
                    // FlushFinal runs inside the using block, before the memory stream is rewound
                    // and returned.
                    action(cryptor);
                    cryptor.FlushFinal();
                }
            } 
            else
            {
                action(fileStream);
            }

            // Returned rewound to the start. The caller owns the stream.
            fileStream.Seek(0, SeekOrigin.Begin);
            return fileStream;
        }

        /// <summary>
        /// Reads the simulation file.
        /// </summary>
        /// <param name="zipFile">The zip file.</param>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public static Stream ReadSimulationFileFromZip(string zipFile, string path)
        {               
            using (var fileStream = new FileStream(zipFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The encrypted entry is read only when the name is protectable and the zip holds
                // that name with the extension. Otherwise the plain entry is read.
                return ReadSimulationFileFromZipStream(fileStream, path, ShouldProtect(path) && Zip.ZipHandler.GetFilenames(zipFile).Contains(path + encExtension));
            }
        }
        
        /// <summary>
        /// Reads the simulation file from an open file stream.
        /// </summary>
        /// <param name="fs">The file stream.</param>
        /// <param name="path">The path.</param>
        /// <param name="shouldProtect"></param>
        /// <returns></returns>
        public static Stream ReadSimulationFileFromZipStream(Stream fs, string path, bool shouldProtect)
        {
            var stream = new MemoryStream();
            // A path that already has the extension is read as given. A plain path with
            // shouldProtect reads the entry with the extension appended.
            if (IsProtected(path) || shouldProtect)
            {
                using (var memoryStream = new MemoryStream())
                {
                    Zip.ZipHandler.CopyEntryInputStream(fs, path + (IsProtected(path) ? "" : encExtension), memoryStream, false);
                    // Returns null instead of decrypting when the copied buffer can no longer be
                    // read.
                    if (!memoryStream.CanRead)
                        return null;
                    // Rewound so decryption starts at the first copied byte.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    using (var cryptor = new Simbox.Crypt(memoryStream, Simbox.Crypt.Direction.DECRYPT, initializationVector, codeKey))
                    {
                        cryptor.CopyTo(stream);
                        cryptor.FlushFinal();
                    }
                }
            }
            else
            {
                Zip.ZipHandler.CopyEntryInputStream(fs, path, stream, false);
                if (!stream.CanRead)
                    return null;
            }
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        /// <summary>
        /// Reads the simulation file from from file.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Stream ReadSimulationFileFromFile(string path)
        {
            var stream = new MemoryStream();
            // A protectable name with no encrypted copy on disk falls back to the plain file.
            if (IsProtected(path) || (ShouldProtect(path) && System.IO.File.Exists(path + encExtension)))
            {
                var file = path + (IsProtected(path) ? "" : encExtension);
                using (var fileStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (var cryptor = new Simbox.Crypt(fileStream, Simbox.Crypt.Direction.DECRYPT, initializationVector, codeKey))
                    {
                        cryptor.CopyTo(stream);
                        cryptor.FlushFinal();
                    }
                }
            }
            else
            {
                using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    fileStream.CopyTo(stream);
                }
            }

            // Returned rewound to the start. The caller owns the stream.
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

    }
}
