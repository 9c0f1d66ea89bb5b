/*
 * Scans a save folder for simulation folders named by a GUID and sorts their files into
 * SimulationFileStructure buckets. Files are walked recursively and classified by name or
 * extension. Known data files go into Files, with the activity file also kept as SimFile.
 * Recording files go into Recordings, and the rest are ignored. The result maps each folder's GUID
 * to its structure, whose Files and Recordings lists DbAdapter turns into database rows.
 * MultipartContent is a plain holder of a content type, a file name and the file's bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Dramevan.Web.Helpers
{
    public class SimulationFileStructure
    {
        /// <summary>
        /// Full path of the activity file; stays null when the folder has none.
        /// </summary>
        public string SimFile;
        public List<string> Files = new List<string>();
        public List<string> Recordings = new List<string>();
    }

    internal class FileSystem
    {
        /// <summary>
        /// A null path gives null. A path that does not exist makes Directory.EnumerateDirectories
        /// throw, since nothing here catches.
        /// </summary>
        public static IDictionary<Guid, SimulationFileStructure> ExaminePath(string path)
        {
            if (path == null)
            {
                return null;
            }

            // Create file structure
            Guid tempId = Guid.Empty;
            IEnumerable<string> paths = null;

            string tempDirName = Path.GetFileName(path);
            // A path whose last segment parses as a GUID is one simulation folder, e.g.
            // D:\save\<guid>; otherwise its immediate subfolders are scanned. A trailing separator
            // makes GetFileName return an empty string, so D:\save\<guid>\ is treated as a parent
            // folder.
            if (Guid.TryParse(tempDirName, out tempId))
            {
                // path seems to be an id-dir
                paths = new List<string> { path };
            }
            else
            {
                paths = Directory.EnumerateDirectories(path);
            }

            // Target structure.. key = Session-Id ... value = structure
            IDictionary<Guid, SimulationFileStructure> fileStructure = new Dictionary<Guid, SimulationFileStructure>();


            foreach (var p in paths)
            {
                tempId = Guid.Empty;
                string dir = Path.GetFileName(p);
                if (Guid.TryParse(dir, out tempId))
                {
                    SimulationFileStructure target = new SimulationFileStructure();

                    // Files come from all nested folders, and the checks below compare lower-cased
                    // names, so letter case never matters.
                    IEnumerable<string> files = Directory.EnumerateFiles(p, "*", SearchOption.AllDirectories);

                    // Could add code for checking if 'source' has all available files for recording
                    // file could exist in one but not the other

                    foreach (var file in files)
                    {
                        string filename = Path.GetFileName(file);
                        if (filename.ToLowerInvariant().CompareTo("simulationactivity.xml.cy9") == 0)
                        {
                            target.SimFile = file;
                            target.Files.Add(file);
                        }
                        else if ( filename.ToLowerInvariant().CompareTo("eventlog.xml.cy9")==0 ||
                                    filename.ToLowerInvariant().CompareTo("originaleventlog.xml.cy9")==0 ||
                                    filename.ToLowerInvariant().CompareTo("simtest.xml")==0 ||
                                    filename.ToLowerInvariant().CompareTo("cprcarddata.xml")==0 ||
                                    filename.ToLowerInvariant().CompareTo("legacyeventlog.xml")==0 ||
                                    filename.ToLowerInvariant().CompareTo("cprevents.xml")==0 ||
                                    filename.ToLowerInvariant().CompareTo("cprguidelines.xml")==0 ||
                                    filename.ToLowerInvariant().CompareTo("cprwaves.xml") == 0 ||
                                    filename.ToLowerInvariant().CompareTo("snapshot.jpeg") == 0 ||
                                    filename.ToLowerInvariant().CompareTo("vitalsignslog.xml") == 0 ||
                                    (Path.GetExtension(filename).ToLowerInvariant().CompareTo(".scx") == 0) ||
                                    ((Path.GetExtension(filename).ToLowerInvariant().CompareTo(".thx") == 0) && 
                                    (file.ToLowerInvariant().Contains("themes\\" + filename.ToLowerInvariant())))
                                )
                        {
                            // A .thx file counts only when the lower-cased path contains themes\
                            // directly before its name: ...\Themes\Blue.thx is kept, while
                            // ...\Other\Blue.thx is skipped, as are files matching no rule.
                            target.Files.Add(file);
                        }
                        else if (Path.GetExtension(filename).ToLowerInvariant().CompareTo(".dramevan") == 0)
                        {
                            target.Recordings.Add(file);
                        }
                    }

                    // Two folder names that parse to the same GUID, such as one with braces and
                    // one without, make Add throw ArgumentException.
                    fileStructure.Add(new KeyValuePair<Guid, SimulationFileStructure>(tempId, target));
                }
            }
            return fileStructure;
        }
    }

    public class MultipartContent
    {
        public string ContentType;
        public string FileName;
        public byte[] FileContents;
    }
}
