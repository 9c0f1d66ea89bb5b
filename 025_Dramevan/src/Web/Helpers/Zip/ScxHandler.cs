/*
 * Pulls one named file out of a password-protected zip stream read through SharpZipLib.
 * GetFileFromSCX first asks IsSimStore whether the archive holds a simstore.xml.cy8 entry. For
 * such archives Scenario.xml is not copied as is but decrypted from Scenario.xml.cy8 by
 * DecryptScenarioScriptDirect and returned as a text stream. Every other request goes through
 * FindZipEntry, which copies the entry into a rewound MemoryStream and passes the simstore flag
 * along.
 */
using System;
using System.IO;
using System.Text;
using dramevanWorkerManager.Media;
using CSharp.Library.Log;
using ICSharpCode.SharpZipLib.Zip;
using Simbox;

namespace Dramevan.Web.Helpers.Zip
{
    public class ScxHandler
    {
        public static Stream GetFileFromSCX(Stream scx, string orgPath)
        {
            var istsstream = IsSimStore(scx);
            if (istsstream)
            {
                if (orgPath == "Scenario.xml")
                {
                    // A failed decryption comes back as an empty string, so the caller gets an
                    // empty stream rather than an exception.
                    string text = DecryptScenarioScriptDirect(scx);

                    MemoryStream memstream = new MemoryStream();
                    // Disposing the writer would also close memstream, so the writer is only
                    // flushed before the stream is rewound.
                    StreamWriter writer = new StreamWriter(memstream);
                    writer.Write(text);
                    writer.Flush();
                    memstream.Seek(0, SeekOrigin.Begin);
                
                    return memstream;
                }
                return FindZipEntry(scx, orgPath, true);

            }
            return FindZipEntry(scx, orgPath, false);

        }

        private static bool IsSimStore(Stream scenarioFileStream)
        {
            try
            {
                using (var zip = new ZipFile(scenarioFileStream))
                {
                    zip.Password = Util.GetZipPassword();
                    // Keeps the caller's stream open when the ZipFile is disposed, so the same
                    // stream can be read again afterwards.
                    zip.IsStreamOwner = false;
                    foreach (ZipEntry entry in zip)
                    {
                        if (entry.Name == "simstore.xml.cy8")
                        {
                            return true;
                            
                        }

                    }
                }
            }   
            catch (Exception ex)
            {
                // Any failure to open or list the archive is logged and counted as not a simstore.
                Logger.Instance.LogException(ex, "ScxHandler IsSimStore");
            }
            return false;
        }

        private static string DecryptScenarioScriptDirect(Stream scenarioFileStream)
        {
            Encoding encoder = Encoding.UTF8;
            var sb = new StringBuilder();
            try
            {
                using(var scenarioDataStream = FindZipEntry(
                        scenarioFileStream, "Scenario.xml.cy8", true))
                using (Crypt cryptStream = new Crypt(scenarioDataStream, Crypt.Direction.Decrypt))
                {
                    // skip IV 
                    byte[] junk = new byte[16];
                    int offset = 0;
                    // Read may return fewer bytes than asked for, so this loops until all 16 bytes
                    // are consumed. Reaching the end of data first means the input is corrupt.
                    while (offset < junk.Length)
                    {
                        int read = cryptStream.Read(junk, offset, junk.Length - offset);
                        if (read == 0)
                        {
                            throw new Exception("Corrupted data");
                        }
                        offset += read;
                    }

                    // decrypt
                    byte[] data = new byte[256];
                    Decoder decoder = encoder.GetDecoder();
                    char[] chars = new char[encoder.GetMaxCharCount(data.Length)];
                    int r = 0;
                    do
                    {
                        r = cryptStream.Read(data, 0, 256);
                        if (r > 0)
                        {
                            // A stateful decoder carries a multi-byte UTF-8 character split
                            // across a 256-byte boundary over to the next chunk.
                            int n = decoder.GetChars(data, 0, r, chars, 0);
                            sb.Append(chars, 0, n);
                        }
                    } while (r > 0);
                    // The final flushing call emits any character still held by the decoder from
                    // an incomplete byte sequence at the end.
                    int last = decoder.GetChars(data, 0, 0, chars, 0, true);
                    sb.Append(chars, 0, last);

                    // A false FlushFinal is treated as corrupt data, like a short IV, and both end
                    // in the empty-string result.
                    if (!cryptStream.FlushFinal())
                    {
                        throw new Exception("Corrupted data");
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }
            return sb.ToString();
        }

        private static Stream FindZipEntry(Stream fs, string name, bool isSimStore)
        {
            MemoryStream stream = new MemoryStream();
            ZipHandler.CopyEntryInputStream(fs, name, stream, isSimStore);

            // A closed MemoryStream reports CanRead as false, and that case returns null instead
            // of a stream.
            if (stream.CanRead == false)
            {
                return null;
            }
            stream.Seek(0, SeekOrigin.Begin);
            
            return stream;
        }
    }
}
