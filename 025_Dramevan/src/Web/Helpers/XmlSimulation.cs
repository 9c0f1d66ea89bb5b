/*
 * Reads an encrypted simulation metadata file into an in-memory SimActivity model, rewrites device
 * ids inside it, and checks that every recorded file it lists exists on disk. XmlSimulation
 * decrypts the file through EncryptedFile.Read, keeps the raw XML text, and parses it into
 * SimActivity, DeviceMeta, RecMeta and FileMeta objects. Setting FilePath, or a successful id
 * update, re-reads the file so the model matches the disk. The static VerifyIntegrity compares a
 * parsed SimActivity with a SimulationFileStructure's recording paths by GUID file name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Dramevan.Web.Helpers
{
    public class DeviceMeta
    {
        public int Id = -1;
        public int ImportId = -1;
        public bool Active = true;
        public string Name = "";
        public string MediaType = "";
        /// <summary>
        /// Process sets only Id, Name and MediaType, so ImportId, Active and Deleted keep these
        /// defaults for parsed devices.
        /// </summary>
        public bool Deleted = true;
    }

    public class FileMeta
    {
        public Guid Id = Guid.Empty;
        /// <summary>
        /// Construction-time defaults; Process overwrites both with the file times read from the
        /// XML.
        /// </summary>
        public DateTime Start = DateTime.UtcNow;
        public DateTime End = DateTime.UtcNow;
    }
    public class RecMeta
    {
        public int DeviceId = -1;
        public List<FileMeta> Files = new List<FileMeta>();
    }

    public class SimActivity
    {
        public DateTime Created = DateTime.UtcNow;
        public bool Active = true;
        public string SimulationName = "";
        public string Description = "";
        public string ServerName = "";
        public string CourseName = "";
        public string ClassName = "";
        public List<RecMeta> Recordings = new List<RecMeta>();
        /// <summary>
        /// Keyed by device id, so several Device elements sharing an id yield one entry but several
        /// recordings.
        /// </summary>
        public Dictionary<int, DeviceMeta> Devices = new Dictionary<int, DeviceMeta>();
    }

    public class XmlSimulation
    {
        /// <summary>
        /// Decrypted XML from the last Process call; UpdateHardwareIds edits this text rather than
        /// the parsed model.
        /// </summary>
        private string _simActXml;
        private string _filePath;
        private SimActivity _simActivity;

        /// <summary>
        /// Parsing happens here; a file that fails to parse leaves SimActivity null instead of
        /// throwing.
        /// </summary>
        public XmlSimulation(string filePath)
        {
            _filePath = filePath;
            _simActivity = Process(_filePath);
        }  

        #region properties

        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                _simActivity = Process(_filePath);
            }
        }

        public SimActivity SimActivity
        {
            get { return _simActivity; }
        }
        #endregion

        /// <summary>
        /// Expects a Simulation root with Created and Active attributes, optional text elements,
        /// and a Recordings element of Device elements, each with Id, DeviceName and MediaType
        /// attributes and a Files element of File entries; any missing required part throws from
        /// First and makes the result null.
        /// </summary>
        private SimActivity Process(string filePath)
        {
            SimActivity simActivity = null;

            try
            {
                // Assigned before parsing, so the raw text is kept even when the parsing below
                // fails.
                _simActXml = EncryptedFile.Read(filePath);
                XDocument xmlDoc = XDocument.Parse(_simActXml);
                XElement simulation = xmlDoc.Elements("Simulation").First();

                string created = simulation.Attributes("Created").First().Value.ToString();
                // DateTime.Parse uses the current culture, so the attribute must be in a format
                // that culture accepts.
                DateTime dtCreated = DateTime.Parse(created);

                simActivity = new SimActivity();
                simActivity.Created = dtCreated;

                Boolean active;
                // An Active value that does not parse as a Boolean leaves active false.
                Boolean.TryParse(simulation.Attributes("Active").First().Value.ToString(), out active);
                simActivity.Active = active;

                // Each optional text field is read in its own try, so a missing element keeps the
                // empty default without aborting the parse.
                try
                {
                    simActivity.SimulationName = simulation.Descendants("SimulationName").First().Value.ToString();
                }
                catch { }

                try
                {
                    simActivity.Description = simulation.Descendants("Description").First().Value.ToString();
                }
                catch { }

                try
                {
                    simActivity.ServerName = simulation.Descendants("ServerName").First().Value.ToString();
                }
                catch { }

                try
                {
                    simActivity.CourseName = simulation.Descendants("CourseName").First().Value.ToString();
                }
                catch { }

                try
                {
                    simActivity.ClassName = simulation.Descendants("ClassName").First().Value.ToString();
                }
                catch { }

                XElement recordings = simulation.Descendants("Recordings").First();
                IEnumerable<XElement> deviceElements = recordings.Descendants("Device");
                foreach (XElement device in deviceElements)
                {
                    int devId = -1;
                    // An unparsable Id sets devId to 0, because TryParse writes 0 on failure and
                    // overwrites the -1.
                    Int32.TryParse(device.Attributes("Id").First().Value.ToString(), out devId);                    

                    // The first Device element for an id supplies its name and media type; later
                    // ones with the same id only add another RecMeta.
                    if (!simActivity.Devices.ContainsKey(devId))
                    {
                        DeviceMeta devMeta = new DeviceMeta();
                        devMeta.Id = devId;
                        devMeta.Name = device.Attributes("DeviceName").First().Value.ToString();
                        devMeta.MediaType = device.Attributes("MediaType").First().Value.ToString();
                        simActivity.Devices.Add(devMeta.Id, devMeta);
                    }                    

                    RecMeta recMeta = new RecMeta();
                    recMeta.DeviceId = devId;
                    XElement filesElement = device.Descendants("Files").First();
                    IEnumerable<XElement> fileElements = filesElement.Descendants("File");
                    foreach (var file in fileElements)
                    {
                        Guid id = Guid.Empty;
                        // File elements whose Id is not a GUID are skipped; for valid ones, Start
                        // and End must parse as long or the whole result becomes null.
                        if (Guid.TryParse(file.Attributes("Id").First().Value.ToString(), out id))
                        {                            
                            FileMeta fj = new FileMeta();
                            fj.Id = id;
                            long startTicks = long.Parse(file.Attributes("Start").First().Value);
                            long endTicks = long.Parse(file.Attributes("End").First().Value);
                            // The values are Windows file times (100 ns ticks since 1601 UTC) and
                            // become UTC DateTimes.
                            fj.Start = DateTime.FromFileTimeUtc(startTicks);
                            fj.End = DateTime.FromFileTimeUtc(endTicks);
                            recMeta.Files.Add(fj);
                        }
                    }
                    simActivity.Recordings.Add(recMeta);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);
                simActivity = null;
            }

            return simActivity;
        }

        /// <summary>
        /// Reinject into the encrypted simulation string
        /// new camera(device) ids.
        /// </summary>
        /// <param name="newHardwareIds">key=old id, value=new id</param>
        /// <returns>true if update was successful
        ///          false otherwise</returns>
        public bool UpdateHardwareIds(IDictionary<int, int> newHardwareIds)
        {
            // With no XML loaded there is nothing to rewrite.
            if (string.IsNullOrEmpty(_simActXml))
                return false;

            // An empty or null map counts as success and leaves the file untouched.
            if (newHardwareIds == null || newHardwareIds.Count == 0)
                return true;

            bool succeeded = false;
            try
            {
                string tempSimActXml = _simActXml;

                //perform Id value replacement
                foreach (var device in newHardwareIds)
                {
                    // Identity mappings such as 3 to 3 are skipped.
                    if (device.Key != device.Value)
                    {

                        string oldDevId = string.Format("<Device Id=\"{0}\"", device.Key);
                        // Rewritten tags use a temporary DeviceX name so later mappings cannot
                        // match ids produced by earlier ones: mapping 1 to 2 and 2 to 1 yields
                        // DeviceX Id="2" and DeviceX Id="1", which the rename below turns back
                        // into a correct swap.
                        string newDevId = string.Format("<DeviceX Id=\"{0}\"", device.Value);

                        tempSimActXml = tempSimActXml.Replace(oldDevId, newDevId);
                    }
                }

                //put back the right tags:
                tempSimActXml = tempSimActXml.Replace("<DeviceX Id=", "<Device Id=");

                //save the new encrypted string to the file:
                if (tempSimActXml.CompareTo(_simActXml) != 0) //Has the XML content changed?
                {
                    //create a backup for the old object, since SimulationIntactEncrypted adds a suffix in case the same file exist
                    string backup = _filePath.Replace(".cy9", string.Format("_{0}.cy9", Guid.NewGuid()));
                    // "sim.cy9" gets a backup named "sim_<guid>.cy9"; a copy failure throws and is
                    // logged, leaving the original in place.
                    File.Copy(_filePath, backup);

                    // The original is deleted only after the backup exists, and the backup is kept
                    // afterwards.
                    if (File.Exists(backup))
                    {
                        //remove the original before writing the new content:
                        File.Delete(_filePath);

                        //save tempSimActXml to _filePath
                        succeeded = EncryptedFile.Write(_filePath, tempSimActXml);

                        // Re-reading keeps both the model and the raw XML in line with the newly
                        // written file.
                        _simActivity = Process(_filePath);
                    }
                }                
            }
            catch (Exception xe)
            {
                LoggerManager.LogException(xe);
            }

            // False also when no id actually changed the text, since succeeded is set only by a
            // write.
            return succeeded;
        }

        /// <summary>
        /// Virifies that all recordings have been uploaded properly
        /// It is only populated sometimes, leading sometimes to corrupted recordings
        /// missing recording files
        /// </summary>
        public static bool VerifyIntegrity(SimActivity simMeta, SimulationFileStructure physicalFiles)
        {
            // Each FileMeta must match, by GUID, a physical recording whose file name minus its
            // last extension is that GUID, so "...\<guid>.mp4" matches. The first unmatched file
            // ends the search, and metadata with no files verifies true.
            bool verified = true;
            //every recording file needs to listed in the metadata file:
            foreach (RecMeta recording in simMeta.Recordings)
            {   
                foreach (FileMeta file in recording.Files)
                {
                    bool found = false;
                    //list all recordings going this file:                    
                    foreach (string physRecording in physicalFiles.Recordings)
                    {
                        string name = Path.GetFileName(physRecording);
                        name = name.Substring(0, name.LastIndexOf('.')); //get rid of the extension
                        Guid id;
                        if (Guid.TryParse(name, out id))
                        {
                            // Physical names that are not GUIDs are ignored and never count as a
                            // match.
                            found = (file.Id == id);
                            if (found)
                                break;
                        }                        
                    }
                    //if the recording is not found the verification fails
                    if (!found)
                    {
                        verified = false;
                        break;                        
                    }
                }       
                // Propagates the inner failure so the outer loop stops too.
                if (!verified)
                    break;
            }

            return verified;
        }
    }
}
