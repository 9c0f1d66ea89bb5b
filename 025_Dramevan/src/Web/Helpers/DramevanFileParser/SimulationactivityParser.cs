/*
 * Reads a simulation's uploaded activity XML file and copies its metadata (active flag, name,
 * course, class, description) onto the stored simulation record. CanParse selects the file by
 * name. Parse loads the simulation together with its Files and Recordings, resolves the stored
 * file to a loadable path and reads the root element. Only when the simulation has no recordings
 * yet does it build Recording rows from the Recordings/Device/Files/File elements. All changes are
 * committed by a single Update and Save at the end.
 */
namespace Dramevan.Web.Helpers.DramevanFileParser
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using Dramevan.Poco;
    using Dramevan.Repositories.Interfaces;

    /// <summary>
    /// Parser for simulationactivity.
    /// </summary>
    public class SimulationactivityParser : IDramevanFileParser
    {
        /// <summary>
        /// Simulation id of the simulation.
        /// </summary>
        private Guid _simulationId;

        /// <summary>
        /// Unit of work.
        /// </summary>
        private IUnitOfWork _unitOfWork;

        /// <summary>
        /// Initializes a new instance of the SimulationactivityParser class.
        /// </summary>
        /// <param name="simulationId">Simulation id.</param>
        /// <param name="unitOfWork">Unit of work.</param>
        public SimulationactivityParser(Guid simulationId, IUnitOfWork unitOfWork)
        {
            this._simulationId = simulationId;
            this._unitOfWork = unitOfWork;
        }

        /// <summary>
        /// Checks if the simulationactivityfile can parsed.
        /// </summary>
        /// <param name="filename">Filename to be checked.</param>
        /// <returns>True if file can be parsed.</returns>
        public bool CanParse(string filename)
        {
            return Protect.IsSameFileName("SimulationActivity.xml", filename);
        }

        /// <summary>
        /// Parses the simulationactivity file.
        /// </summary>
        /// <param name="filename">Filename to parse.</param>
        public void Parse(string filename)
        {
            // Load simulation activity
            var simulation = this._unitOfWork.Simulation.Find(x => x.Id == _simulationId, "Files", "Recordings").SingleOrDefault();
            // The uploaded file is matched on its original path, which must equal the filename
            // passed in; SingleOrDefault throws if two files match.
            var file = simulation.Files.Where(x => x.OrgPath == filename).SingleOrDefault();
            var completePath = Protect.ReadSimulationFileFromFile(file.ServerPath);
            var xDoc = XDocument.Load(completePath);
            var simulationRoot = xDoc.Root;

            // Active changes only when the attribute exists; a value that bool.TryParse rejects
            // leaves active at false, so the simulation becomes inactive.
            if (simulationRoot.Attribute("Active") != null)
            {
                bool active = false;
                bool.TryParse(simulationRoot.Attribute("Active").Value, out active);
                simulation.Active = active;
            }

            // Without a SimulationName element the filename itself becomes the name, e.g.
            // "SimulationActivity.xml".
            if (simulationRoot.Element("SimulationName") != null)
            {
                simulation.Name = simulationRoot.Element("SimulationName").Value;
            }
            else
            {
                simulation.Name = filename;
            }

            // CourseName, ClassName and Description are overwritten only when their elements are
            // present; otherwise the stored values stay.
            if (simulationRoot.Element("CourseName") != null)
            {
                simulation.CourseName = simulationRoot.Element("CourseName").Value;
            }

            if (simulationRoot.Element("ClassName") != null)
            {
                simulation.ClassName = simulationRoot.Element("ClassName").Value;
            }

            if (simulationRoot.Element("Description") != null)
            {
                simulation.Description = simulationRoot.Element("Description").Value;
            }

            // Update simulation activity
            if (simulation.Recordings == null || simulation.Recordings.Count == 0)
            {
                // Recordings are built only for a simulation that has none, so parsing the same
                // file again does not add duplicates. The root must contain a Recordings element
                // and each Device a Files element, because Elements is called on their results.
                simulation.Recordings = new System.Collections.Generic.List<Recording>();
                var recordings = simulationRoot.Element("Recordings").Elements("Device");
                foreach (var recordingXML in recordings)
                {
                    foreach (var fileXml in recordingXML.Element("Files").Elements("File"))
                    {
                        // The Id attribute must be a GUID; Guid.Parse throws on anything else,
                        // which ends the parse before Save runs.
                        var id = Guid.Parse(fileXml.Attribute("Id").Value);
                        // A recording already stored under this id is reused instead of inserted
                        // again.
                        Recording recording = this._unitOfWork.Recordings.SingleOrDefault(x => x.Id == id);
                        if (recording == null)
                        {
                            // Start and End hold Windows file times (100-nanosecond ticks since
                            // 1601 UTC), and DeviceId comes from the Id of the parent Device
                            // element, not the File element.
                            recording = new Recording()
                            {
                                Id = Guid.Parse(fileXml.Attribute("Id").Value),
                                SimulationId = _simulationId,
                                StartTime = DateTime.FromFileTimeUtc(Int64.Parse(fileXml.Attribute("Start").Value)),
                                EndTime = DateTime.FromFileTimeUtc(Int64.Parse(fileXml.Attribute("End").Value)),
                                DeviceId = Int32.Parse(recordingXML.Attribute("Id").Value),
                                Type = "Video",
                                PathAndFilename = Path.Combine(SiteConfiguration.WorkingDirectory(_unitOfWork), _simulationId.ToString(), "Recordings", string.Concat(fileXml.Attribute("Id").Value, ".dramevan")),
                            };
                            // PathAndFilename is built as
                            // WorkingDirectory/simulationId/Recordings/fileId.dramevan; the file
                            // itself is not checked here.
                            this._unitOfWork.Recordings.Insert(recording);
                        }
                        // Both reused and newly inserted recordings are attached to the
                        // simulation.
                        simulation.Recordings.Add(recording);
                    }
                }                
            }

            // The recording inserts and the simulation changes are written together here.
            this._unitOfWork.Simulation.Update(simulation);
            this._unitOfWork.Save();
        }
    }
}
