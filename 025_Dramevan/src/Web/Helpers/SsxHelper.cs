/*
 * Extracts a zip archive, optionally password protected, into a newly created uniquely named
 * folder. Entries matched by an optional regular expression are skipped, as are entries whose
 * resolved path would fall outside that folder. Extract opens the archive, walks every entry,
 * writes file entries under the new folder, and closes the archive in finally whenever it was
 * opened.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;

namespace Dramevan.Web.Helpers
{
    public class SsxHelper
    {
        /// <summary>
        /// Unpacks into a new GUID-named subfolder of outFolder and returns that folder without a
        /// trailing separator, or an empty string if anything throws. Failures are logged, not
        /// rethrown.
        /// </summary>
        public static string Extract(string archiveFilenameIn, string password, string outFolder, Regex ignoreFilter = null)
        {
            // Declared outside the try so that finally can close the archive even when extraction
            // fails partway through.
            ZipFile zf = null;
            // Assigned only after every entry has been processed.
            string actualSimMetaDataFolder = string.Empty;

            try
            {
                // Trimming and then appending one separator normalizes outFolder, so "C:\out\" and
                // "C:\out" both become "C:\out\" before the GUID is appended.
                string rootFolder = outFolder.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar;
                rootFolder += Guid.NewGuid();
                // The absolute, separator-terminated form used for the prefix check below; the
                // trailing separator stops a sibling such as "<guid>x" from passing.
                string rootFullPath = Path.GetFullPath(rootFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                FileStream fs = File.OpenRead(archiveFilenameIn);
                zf = new ZipFile(fs);

                if (!String.IsNullOrEmpty(password))
                {
                    zf.Password = password;
                }

                foreach (ZipEntry zipEntry in zf)
                {
                    string relativeEntryPath = zipEntry.Name;
                    // Directory entries are not written; folders are created on demand from each
                    // file's path.
                    if (zipEntry.IsFile)
                    {
                        // The filter is matched against the entry's name as stored in the archive,
                        // not against the output path.
                        if (ignoreFilter != null && ignoreFilter.Match(relativeEntryPath).Success) continue;

                        String fullZipToPath = Path.Combine(rootFolder, relativeEntryPath);
                        // Entries using ".." or absolute names skip silently: "../x.txt" resolves
                        // to outFolder\x.txt, which lacks the GUID folder prefix.
                        if (!Path.GetFullPath(fullZipToPath).StartsWith(rootFullPath, StringComparison.OrdinalIgnoreCase)) continue;

                        using (Stream zipStream = zf.GetInputStream(zipEntry))
                        {
                            string directoryName = Path.GetDirectoryName(fullZipToPath);
                            if (!String.IsNullOrEmpty(directoryName))
                                Directory.CreateDirectory(directoryName);

                            // File.Create overwrites an existing file, so a later entry with the
                            // same name replaces an earlier one.
                            using (FileStream fileWriterStream = File.Create(fullZipToPath))
                            {
                                zipStream.CopyTo(fileWriterStream);
                            }
                        }
                    }
                }

                actualSimMetaDataFolder = rootFolder;
            }
            catch (Exception e)
            {
                LoggerManager.LogException(e);
            }
            finally
            {
                if (zf != null)
                {
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close(); // Ensure we release resources
                }
            }
            return actualSimMetaDataFolder;
        }
    }
}
