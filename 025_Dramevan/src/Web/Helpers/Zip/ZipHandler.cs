/*
 * Builds and reads simulation zip archives with SharpZipLib. CreateZip and ZipSimulation write a
 * store-only archive of a folder on disk. StreamSimulationZip writes recordings and simulation
 * files straight to an output stream, checking the web client between chunks.
 * CreateOrUpdateZipWithFolder adds a folder to a new or existing archive in place, keeping
 * recordings uncompressed. The other static helpers list entry names and copy one matched entry
 * into a MemoryStream, retrying with a password when the first read fails.
 */
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Simbox;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using Dramevan.Shared;
using CSharp.Library.Log;
using File = System.IO.File;


namespace Dramevan.Web.Helpers.Zip
{
    public class ZipHandler
    {
        private IUnitOfWork _unitOfWork;
        public ZipHandler(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// folderOffset strips the folder prefix from entry names. For C:\data\abc, 11 characters,
        /// it is 12, so C:\data\abc\rec\a.bin becomes entry rec/a.bin after CleanName.
        /// </summary>
        private void CreateZip(string outPathname, string folderName)
        {
            FileStream fs = File.Create(outPathname);
            ZipOutputStream s = new ZipOutputStream(fs);

            s.SetLevel(0); // 0 - store only to 9 - means best compression

            int folderOffset = folderName.Length + (folderName.EndsWith("\\") ? 0 : 1);

            CompressFolder(folderName, s, folderOffset);

            // With IsStreamOwner true, closing the zip stream also closes the FileStream after the
            // archive is finished.
            s.IsStreamOwner = true;
            s.Close();
        }

        /// <summary>
        /// Adds the files of path first, then recurses into each subfolder with the same offset, so
        /// every entry name stays relative to the top folder.
        /// </summary>
        private void CompressFolder(string path, ZipOutputStream zipStream, int folderOffset)
        {
            string[] files = Directory.GetFiles(path);

            foreach (string filename in files)
            {
                FileInfo fi = new FileInfo(filename);
                string entryName = filename.Substring(folderOffset);
                entryName = ZipEntry.CleanName(entryName);
                ZipEntry newEntry = new ZipEntry(entryName);
                newEntry.DateTime = fi.LastWriteTime;
                newEntry.Size = fi.Length;

                zipStream.PutNextEntry(newEntry);

                // Zip the file in buffered chunks
				// the "using" will close the stream even if an exception occurs
				byte[] buffer = new byte[4096];
				using (FileStream streamReader = File.OpenRead(filename))
				{
					StreamUtils.Copy(streamReader, zipStream, buffer);
				}

            	zipStream.CloseEntry();
            }

            string[] folders = Directory.GetDirectories(path);

            foreach (string folder in folders)
            {
                CompressFolder(folder, zipStream, folderOffset);
            }
        }

        /// <summary>
        /// Streamed directly to response, stopping when the client disconnects.
        /// </summary>
        /// <param name="simulationId"></param>
        /// <param name="outputStream">Stream output.</param>
        public void StreamSimulationZip(Guid simulationId, out string simulationName, Stream outputStream)
        {
            var simulation = _unitOfWork.Simulation.Get(x => x.Id == simulationId, null, "Files", "Recordings").SingleOrDefault();
            simulationName = simulation.Name;

            using (ZipOutputStream zipOutputStream = new ZipOutputStream(outputStream))
            {
                zipOutputStream.SetLevel(0); // 0 - store only to 9 - means best compression
                // IsStreamOwner false keeps outputStream open after the zip stream is disposed,
                // and UseZip64 On allows entries and archives over 4 GB.
                zipOutputStream.IsStreamOwner = false;
                zipOutputStream.UseZip64 = UseZip64.On;
                // Captured once for the lambdas below; outside a request it is null and every
                // client check is skipped.
                var webContext = HttpContext.Current;

                var buffer = new byte[65536];

                simulation.Recordings.ToList().ForEach(file =>
                {
                    try
                    {
                        // Each recording is read twice. This pass computes the CRC32 over the
                        // whole file so the stored entry can be declared with its CRC and size
                        // before any data is written.
                        Crc32 crc = new Crc32();
                        using (FileStream streamReader = File.OpenRead(file.PathAndFilename))
                        {
                            int sourceBytes;
                            do
                            {
                                sourceBytes = streamReader.Read(buffer, 0, buffer.Length);
                                crc.Update(new ArraySegment<byte>(buffer, 0, sourceBytes));

                            } while (sourceBytes > 0);
                        }

                        FileInfo fi = new FileInfo(file.PathAndFilename);
                        // Recordings are named by their Id with an .dramevan extension inside the
                        // recordings folder, not by their disk name.
                        string entryName = ZipEntry.CleanName(Path.Combine(Constants.RECORDINGS_FOLDER, file.Id.ToString() + ".dramevan"));
                        ZipEntry entry = new ZipEntry(entryName)
                        {
                            DateTime = fi.LastWriteTime,
                            Size = fi.Length,
                            CompressionMethod = CompressionMethod.Stored,
                            Crc = crc.Value
                        };

                        // ForceZip64 writes Zip64 size fields for this entry whatever its length.
                        entry.ForceZip64();
                        zipOutputStream.PutNextEntry(entry);
                        using (FileStream streamReader = fi.OpenRead())
                        {
                            int sourceBytes = streamReader.Read(buffer, 0, buffer.Length);
                            // After each write the client is checked: a disconnect ends this
                            // recording's copy early, otherwise Flush sends the written bytes on
                            // to the client.
                            while (sourceBytes > 0)
                            {
                                zipOutputStream.Write(buffer, 0, sourceBytes);
                                sourceBytes = streamReader.Read(buffer, 0, buffer.Length);

                                //cancellation
                                if (webContext != null)
                                {
                                    if (!webContext.Response.IsClientConnected)
                                        break;

                                    webContext.Response.Flush();
                                }
                            }

                        }

                        zipOutputStream.CloseEntry();
                    }
                    catch (FileNotFoundException ex)
                    {
                        // Only a missing file is caught; it is logged to both loggers and the next
                        // recording follows, while any other exception leaves the method.
                        Logger.Instance.LogException(ex, "Exception in StreamSimulationZip adding recordings");
                        LoggerManager.LogException(ex);
                    }
                });

                simulation.Files.ToList().ForEach(file =>
                {
                    try
                    {
                        //cancellation
                        if (webContext != null)
                        {
                            // return leaves only this lambda, so after a disconnect each remaining
                            // file is skipped by the same check.
                            if (!webContext.Response.IsClientConnected)
                                return;
                        }


                        FileInfo fi = new FileInfo(file.ServerPath);
                        // The file at ServerPath is passed through Protect.WriteSimulationFile
                        // with Protect.ShouldEncrypt(OrgPath) as its flag; the returned stream's
                        // Length becomes the entry size.
                        var stream = Protect.ReadSimulationFileFromFile(file.ServerPath);
                        var protectedStream = Protect.WriteSimulationFile(Protect.ShouldEncrypt(file.OrgPath), s => stream.CopyTo(s));

                        // Only the file-name part of Protect.GetProtectedFileName(OrgPath) is
                        // used, so these files sit at the archive root while recordings sit under
                        // the recordings folder.
                        var entry = new ZipEntry(Path.GetFileName(Protect.GetProtectedFileName(file.OrgPath)))
                        {
                            DateTime = fi.LastWriteTime,
                            Size = protectedStream.Length
                        };

                        entry.ForceZip64();
                        zipOutputStream.PutNextEntry(entry);
                        StreamUtils.Copy(protectedStream, zipOutputStream, buffer);

                        zipOutputStream.CloseEntry();
                    }
                    catch (FileNotFoundException ex)
                    {
                        Logger.Instance.LogException(ex, "Exception in StreamSimulationZip adding files");
                        LoggerManager.LogException(ex);
                    }
                });

                zipOutputStream.Close();
            }
        }

        /// <summary>
        /// WorkingDirectory may query and update ServerConfig, so this needs a reachable database
        /// unless migrations are pending.
        /// </summary>
        public void ZipSimulation(Guid simulationActivityId, string zipFileToPathAndFilename)
        {
            //Create SimulationZip
            var dir = Path.Combine(SiteConfiguration.WorkingDirectory(_unitOfWork), simulationActivityId.ToString());
            this.CreateZip(zipFileToPathAndFilename, dir);
        }

       

        //used by Sim-View Store
        internal static void CreateOrUpdateZipWithFolder(string ssxPath, string folder, DateTime changeDate, DateTime newDate, bool clearDesinationZip)
        {
            int folderOffset = folder.Length + (folder.EndsWith("\\") ? 0 : 1);

            ZipFile zf = null;

            // A missing archive is created new; an existing one is opened through tryOpenZip,
            // which retries while the file is held elsewhere.
            if (!File.Exists(ssxPath))
            {
                zf = ZipFile.Create(ssxPath);
            }
            else
                zf = tryOpenZip(ssxPath);

            using (zf)
            {
                // Direct mode writes changes into the archive file itself. Deletions and additions
                // are queued between BeginUpdate and CommitUpdate and applied together at commit.
                DiskArchiveStorage diskArchiveStorage =
                    new DiskArchiveStorage(zf, FileUpdateMode.Direct);

                zf.BeginUpdate(diskArchiveStorage); //adding folder

                // Clearing deletes every existing entry first, so the archive ends up holding only
                // this folder's files.
                if (clearDesinationZip)
                {
                    DeleteFilesFromZip(zf);
                }
                CompressFolder(zf, folder, folderOffset);

                zf.CommitUpdate();
            }

        }

        /// <summary>
        /// Marks each entry for deletion; zf must already be inside BeginUpdate.
        /// </summary>
        private static void DeleteFilesFromZip(ZipFile zf)
        {
            var enumerator = zf.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var currentEntry = enumerator.Current;
                if (currentEntry != null)
                {
                    var entry = (ZipEntry)currentEntry;

                    zf.Delete(entry);

                }
            } //while
        }

        /// <summary>
        /// Opens read-write while others may still read. Up to 5 attempts, 500 ms apart, give about
        /// 2 s of waiting; only IOException is retried, and the fifth failure is rethrown.
        /// </summary>
        private static ZipFile tryOpenZip(string ssxPath)
        {
            ZipFile zf = null;
            int retryCount = 5;
            while (zf == null && retryCount > 0)
            {
                try
                {
                    zf = new ZipFile(
                       File.Open(ssxPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read)
                       );
                }
                catch (IOException ex)
                {
                    retryCount--;

                    if (retryCount == 0)
                        throw ex;

                    System.Threading.Thread.Sleep(500);
                }
            }

            return zf;
        }

        /// <summary>
        /// Queues every file under path and recurses into subfolders. Files are read from disk
        /// through StaticDiskDataSource when the update is committed.
        /// </summary>
        private static void CompressFolder(ZipFile zipFile, string path, int folderOffset)
        {
            string[] files = Directory.GetFiles(path);

            foreach (string filename in files)
            {
                string entryName = filename.Substring(folderOffset);
                entryName = ZipEntry.CleanName(entryName);

                var compressionMethod = CompressionMethod.Deflated;
                // CleanName has turned backslashes into slashes, so the recordings prefix is
                // tested with '/'; such entries are stored, all others deflated.
                if (entryName.StartsWith(Dramevan.Shared.Constants.RECORDINGS_FOLDER + "/"))
                {
                    compressionMethod = CompressionMethod.Stored;
                }

                zipFile.Add(new StaticDiskDataSource(filename), entryName, compressionMethod);
            } //foreach

            string[] folders = Directory.GetDirectories(path);

            foreach (string folder in folders)
            {
                CompressFolder(zipFile, folder, folderOffset);
            }
        }

        /// <summary>
        /// Lists the archive's file entries. Names ending in .THX, in any case, keep their path
        /// inside the archive; the rest keep only the file name, so data/b.xml gives b.xml.
        /// </summary>
        internal static List<String> GetFilenames(string ssxPath)
        {
            var list = new List<string>();

            using (ZipFile zf = new ZipFile(ssxPath))
            {
                foreach (ZipEntry entry in zf)
                {
                    if (entry.IsFile)
                    {
                        //THX to be sent and used without file name from ssx
                        if (Path.GetExtension(entry.Name).ToUpper() != ".THX")
                        {
                            list.Add(Path.GetFileName(entry.Name));
                        }
                        else
                        {
                            list.Add(entry.Name);
                        }
                    }
                }
            }
            return list;
        }

        // From ssx Stream or avz Stream
        internal static List<String> GetFilenamesFromScxStream(Stream s)
        {
            // Returns only the file names of file entries in the archive read from s; folder
            // entries are dropped.
            var list = new List<string>();

            using (ZipFile zf = new ZipFile(s))
            {
                foreach (ZipEntry entry in zf)
                {
                    if (entry.IsFile)
                    {
                        list.Add(Path.GetFileName(entry.Name));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Copies the first file entry matching entryName into ms. When nothing matches, ms is
        /// closed and left empty, so a caller cannot read or write it afterwards.
        /// </summary>
        internal static void CopyEntryInputStream(Stream fs, string entryName, MemoryStream ms, Boolean isSimStore = false)
        {
            using (ZipFile zf = new ZipFile(fs))
            {
                ZipEntry entry = null;
                if (isSimStore)
                {        
                    // For the sim store flag, the password is set before the search so entries are
                    // read with it from the start.
                    zf.Password = Simbox.Util.GetZipPassword();
                }
                foreach (ZipEntry zipEntry in zf)
                {
                    var name = Path.GetFileName(zipEntry.Name);
                    // The entry's file-name part must end with entryName and either equal it in
                    // length or have '/' before the suffix: entryName a.xml matches a.xml but not
                    // ba.xml.
                    if (zipEntry.IsFile && name.EndsWith(entryName))
                    {
                        //match

                        if (name.Length == entryName.Length ||
                           name.Substring(name.Length - entryName.Length, 1) == "/")
                        {
                            entry = zipEntry;
                            break;
                        }
                    }

                }

                if (entry == null)
                {
                    ms.Close();
                    return;
                }

                try
                {
                    using (Stream s = zf.GetInputStream(entry))
                    {

                        byte[] buffer = new byte[4096];
                        StreamUtils.Copy(s, ms, buffer);
                    }
                }
                catch (Exception)
                {
                    // Any exception from the first read causes a second read of the entry with the
                    // password set; a failure there propagates.
                    zf.Password = Simbox.Util.GetZipPassword();
                    using (Stream s = zf.GetInputStream(entry))
                    {
                        byte[] buffer = new byte[4096];
                        StreamUtils.Copy(s, ms, buffer);
                    }
                }
            }
        }
    }
}
