using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

using System.ServiceModel;
using System.Threading;
using System.Xml;
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using Dramevan.Shared;
using Dramevan.Web.Helpers;
using System.ServiceModel.Web;
using Dramevan.Web.Helpers.DramevanFileParser;
using Dramevan.Web.Helpers.Zip;
using Dramevan.Web.Service.ServiceBehaviors;
using System.ServiceModel.Activation;
using Dramevan.Web.JsonModel;
using Dramevan.Web.Service;
using CSharp.Library.Extensions;
using Unity;
using File = Dramevan.Poco.File;

namespace Dramevan.Web
{
    [ServiceErrorBehavior(typeof(ErrorHandler))]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class DebriefViewerService : IDebriefViewerService
    {
        /// <summary>
        /// Monitor used for syncronization of the log
        /// </summary>
        private static object _syncLog = new object();

        /// <summary>
        /// Monitor used for syncronization of the ssx
        /// </summary>
        private static object _syncSSX = new object();

        /// <summary>
        /// Reference to the unit of work that accesses the database
        /// </summary>
        private IUnitOfWork _unitOfWork;
        private ISimulationManager _simulationManager;

        /// <summary>
        /// Constructor used by Unity to inject
        /// </summary>
        /// <param name="unitOfWork"></param>
        public DebriefViewerService(IUnitOfWork unitOfWork, ISimulationManager simulationManager)
        {
            _unitOfWork = unitOfWork;
            _simulationManager = simulationManager;
        }

        /// <summary>
        /// Default Constructor creates the dependencies by itself
        /// </summary>
        public DebriefViewerService()
        {
            _unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
            _simulationManager = Bootstrapper.Container.Resolve<ISimulationManager>();
        }

        /// <summary>
        /// Get list of simulations
        /// </summary>
        /// <param name="simulationActivityId">The ID of the simulation activity, whose path we need.</param>
        /// <returns>List of strings</returns>
        public Catalog GetSimulationActivityCatalog(Guid simulationActivityId)
        {
            // The lock is static and held for the whole request. Monitor is re-entrant, so the
            // helper methods taking _syncLog again on the same thread do not block.
            lock (_syncLog)
            {
                try
                {
                    // Only the sim viewer with an empty id reads from the SSX held by the
                    // simulation manager. Any other id, or a non-viewer site, is served from the
                    // database.
                    if (SiteConfiguration.IsSimViewer && simulationActivityId == Guid.Empty)
                    {
                        if (string.IsNullOrEmpty(_simulationManager.SsxFile))
                        {
                            throw new WebFaultException<WebFaultExceptionMessage>(
                                new WebFaultExceptionMessage()
                                {
                                    Id = WebFaultExceptions.SimulationIdOrSSXPathNotDefined,
                                    Message = AppResources.DebriefViewerService_OnSimulationActivityErrorMessage,
                                },
                                HttpStatusCode.BadRequest);
                        }

                        return GetSimulationActivityCatalogFromSSX(_simulationManager.SsxFile);
                    }
                    return GetSimulationActivityCatalogFromDb(simulationActivityId);
                }
                catch (WebFaultException<WebFaultExceptionMessage> ex)
                {
                    throw ex;
                }
                catch (WebFaultException ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw new WebFaultException<WebFaultExceptionMessage>(
                        new WebFaultExceptionMessage()
                        {
                            Id = WebFaultExceptions.ExceptionMessage, Message = ex.Message
                        },
                        HttpStatusCode.InternalServerError);
                }
            }
        }

        /// <summary>
        /// Get the file bytes
        /// </summary>
        /// <param name="simulationActivityId">The ID of the simulation activity, whose path we need</param>
        /// <param name="orgPath">File name</param>
        /// <returns>A String that describes the HTTP Content-Dispositionheader, which is a file. Or an IsBusyResponse</returns>
        public Stream GetSimulationActivityFile(Guid simulationActivityId, string orgPath)
        {
            lock (_syncLog)
            {
                try
                {
                    if (SiteConfiguration.IsSimViewer && simulationActivityId == Guid.Empty)
                    {
                        if (string.IsNullOrEmpty(_simulationManager.SsxFile))
                        {
                            throw new WebFaultException<WebFaultExceptionMessage>(
                                new WebFaultExceptionMessage()
                                {
                                    Id = WebFaultExceptions.SimulationIdOrSSXPathNotDefined,
                                    Message = AppResources.DebriefViewerService_OnSimulationActivityErrorMessage,
                                },
                                HttpStatusCode.BadRequest);
                        }

                        Stream ms;
                        // Scenario files are served from inside the SCX stored in the SSX. The
                        // first ".SCX" anywhere wins. A ".THX" is used only as a fallback, and
                        // only directly under a "Themes" folder. Names are compared ignoring case.
                        if (isScenarioFile(orgPath))
                        {
                            var ssxfiles = ZipHandler.GetFilenames(_simulationManager.SsxFile);
                            string scxOrThx = ssxfiles.FirstOrDefault(file => Path.GetExtension(file).ToUpper() == ".SCX");

                            if (scxOrThx == null)
                            {
                                scxOrThx = ssxfiles.FirstOrDefault(
                                    file =>
                                        Path.GetDirectoryName(file).ToUpper() == "THEMES" && Path.GetExtension(file).ToUpper() == ".THX");
                            }

                            if (scxOrThx != null)
                            {
                                // I need only the filename, and not the full path
                                scxOrThx = Path.GetFileName(scxOrThx);

                                var scxDesc = GetFileFromSSX(_simulationManager.SsxFile, scxOrThx);

                                // I have the scx/thx although not decompressed
                                ms = GetFileFromSCX(scxDesc, orgPath);
                            }
                            else
                            {
                                // When the SSX holds neither an SCX nor a THX, null is handed to
                                // the metadata step.
                                ms = null;
                            }
                        }
                        else
                        {
                            ms = GetFileFromSSX(_simulationManager.SsxFile, orgPath);
                        }

                        // For an SSX the change date is the SSX file's last write time, in local
                        // time. Reading it rebuilds the whole catalog and throws a 400 if the file
                        // is gone.
                        return SimulationFileStreamHelper.AppendStreamMetadata(ms, getSessionChangeDate(_simulationManager.SsxFile));
                    }

                    var sessionStreamValue = GetSimulationActivityFileFromDb(simulationActivityId, orgPath);

                    // Returns IsBusyResult
                    return SimulationFileStreamHelper.AppendStreamMetadata(
                        sessionStreamValue,
                        getSessionChangeDate(simulationActivityId).ToUniversalTime());
                }
                catch (WebFaultException<WebFaultExceptionMessage> ex)
                {
                    throw ex;
                }
                catch (WebFaultException ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw new WebFaultException<WebFaultExceptionMessage>(
                        new WebFaultExceptionMessage()
                        {
                            Id = WebFaultExceptions.ExceptionMessage, Message = ex.Message
                        },
                        HttpStatusCode.InternalServerError);

                }
            }

        }

        /// <summary>
        /// Returns true if the file is one that is needed for the SCX generation.
        /// </summary>
        /// <param name="orgPath"></param>
        /// <returns></returns>
        private bool isScenarioFile(string orgPath)
        {
            // Hack so that old scenario files still work with new xsd's and vice versa.
            return orgPath == "ScenarioInfo.xml"
                || orgPath == "ScenarioPatient.xml"
                || orgPath == "Scenario.xml"
                || orgPath == "Scenario.xml.cy8"
                || Path.GetFileNameWithoutExtension(orgPath) == "PatientImage";
        }

        /// <summary>
        /// Unpackages a file from the scx
        /// </summary>
        /// <param name="scx"></param>
        /// <param name="orgPath"></param>
        /// <returns></returns>
        private Stream GetFileFromSCX(Stream scx, string orgPath)
        {
            // Any failure reading the SCX is reported as a 500 with the exception's message.
            try
            {
                return ScxHandler.GetFileFromSCX(scx, orgPath);
            }
            catch (Exception ex)
            {
                throw new WebFaultException<WebFaultExceptionMessage>(
                    new WebFaultExceptionMessage()
                    {
                        Id = WebFaultExceptions.ExceptionMessage, Message = ex.Message
                    },
                    HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Add or update a file to the simulation activity
        /// </summary>
        /// <param name="simulationActivityId">The ID of the simulation activity, whose path we need</param>
        /// <param name="filePath">FilePath</param>
        /// <param name="changeDate">The date of posted file was modified on the client machine.</param>
        /// <param name="newDate">The date of posted file.</param>
        /// <param name="content">The bytes of the .ssx file and any recordings</param>
        /// <returns>A string that can be interpretted as a DateTime, which was when the file was put.</returns>
        public Stream PutSimulationActivityFiles(Guid simulationActivityId, string filePath, DateTime changeDate, DateTime newDate, Stream content)
        {
            DateTime putDate;

            try
            {
                PutSimulationActivityFilesHelper(simulationActivityId, filePath, changeDate, newDate, content);

                // The SSX path is replaced only after the files were stored, so a failed put keeps
                // the previous path. This runs in both modes, and a null or empty path leaves it
                // unchanged.
                if (filePath != null && filePath.Length > 0)
                {
                    _simulationManager.IsSaved = true;
                    _simulationManager.SsxFile = filePath;
                }

                // The sim viewer answers with the client's date. The database mode answers with
                // the newest Updated among the stored files.
                if (SiteConfiguration.IsSimViewer)
                {
                    //the actual date of the file might be newDate.
                    putDate = newDate;

                }
                else
                {
                    putDate = getSessionChangeDate(simulationActivityId).ToUniversalTime();
                }

                // The body is empty; only the metadata carries the date.
                return SimulationFileStreamHelper.AppendStreamMetadata(new MemoryStream(), putDate);
            }
            catch (WebFaultException<WebFaultExceptionMessage> ex)
            {
                throw ex;
            }
            catch (WebFaultException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new WebFaultException<WebFaultExceptionMessage>(
                    new WebFaultExceptionMessage()
                    {
                        Id = WebFaultExceptions.ExceptionMessage, Message = ex.Message
                    },
                    HttpStatusCode.InternalServerError);
            }
        }

        #region Methods - Used from the Controller

        /// <summary>
        /// Get list of simulations
        /// </summary>
        /// <param name="simulationActivityId">The id of the simulation activity.</param>
        /// <returns>List of strings</returns>
        internal Catalog GetSimulationActivityCatalogFromDb(Guid simulationActivityId)
        {
            lock (_syncLog)
            {
                var handler = new SimulationFileHandler();
                return handler.GetSimulationActivityCatalogFromDb(_unitOfWork, simulationActivityId);
            }
        }

        /// <summary>
        /// Get the file bytes
        /// </summary>
        /// <param name="simulationActivityId">The id of the simulation activity.</param>
        /// <param name="orgPath">File name</param>
        /// <returns>A String that describes the HTTP Content-Dispositionheader, which is a file or IsBusyResponse</returns>
        internal Stream GetSimulationActivityFileFromDb(Guid simulationActivityId, string orgPath)
        {
            lock (_syncLog)
            {
                var handler = new SimulationFileHandler();
                return handler.GetSimulationActivityFileFromDb(_unitOfWork, simulationActivityId, orgPath);
            }
        }

        /// <summary>
        /// Add or update a file to the simulation activity
        /// </summary>
        /// <param name="simulationActivityId">The id of the simulation activity.</param>
        /// <param name="filename">FilePath</param>
        /// <param name="changeDate">The date of posted file was modified on the client machine.</param>
        /// <param name="newDate">The date of posted file.</param>
        /// <param name="content">The bytes of the .ssx file and any recordings</param>
        /// <returns></returns>
        internal void PutSimulationActivityFileInDb(Guid simulationActivityId, String filename, DateTime changeDate, DateTime newDate, Stream content)
        {
            lock (_syncLog)
            {
                var handler = new SimulationFileHandler();
                handler.PutSimulationActivityFileInDb(_unitOfWork, simulationActivityId, filename, changeDate, newDate, content);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Saves the file to the ssx, or a working directory
        /// </summary>
        /// <param name="simulationActivityId"></param>
        /// <param name="newSSXPath"></param>
        /// <param name="changeDate"></param>
        /// <param name="newDate">The date of posted file.</param>
        /// <param name="content"></param>
        private void PutSimulationActivityFilesHelper(Guid simulationActivityId, string newSSXPath, DateTime changeDate,
                                                                    DateTime newDate, Stream content)
        {
            if (SiteConfiguration.IsSimViewer)
            {
                // This lock is static, and instances are per call. It is what serialises SSX
                // rebuilds across concurrent requests.
                lock (_syncSSX)
                {
                    var parser = new MultipartParser(content);
                    if (parser.Success)
                    {
                        foreach (MultipartContent mpContent in parser.Content)
                        {
                            Stream ms = null;
                            // Only a part named exactly "SimulationActivity.xml" is rewritten. All
                            // other parts are stored byte for byte.
                            if (mpContent.FileName == "SimulationActivity.xml")
                            {
                                ms = VerifySimulationActivityFile(mpContent.FileContents, simulationActivityId);
                            }
                            else
                            {
                                ms = new MemoryStream(mpContent.FileContents);
                            }
                            // Each part lands in the working folder for the activity. The SSX is
                            // rebuilt from that folder after all parts are written.
                            PutSimulationActivityFileInSSX(simulationActivityId, mpContent.FileName, ms);

                        }
                    }
                    else
                    {
                        // Handle case where multipat not parsed?
                        throw
                            new WebFaultException<
                                WebFaultExceptionMessage>(
                                new WebFaultExceptionMessage()
                                {
                                    Id = WebFaultExceptions.MultipartNotSupported,
                                    Message = "The posted multipart content was not recognised."
                                },
                                HttpStatusCode.UnsupportedMediaType);
                    }

                    // I need to process the files, and in the end create a new SSX file, and delete the old one if it's in place
                    var sourceSsx = String.Empty;
                    // There are three cases. With no current SSX, sourceSsx stays empty and
                    // newSSXPath is used as given. With a current SSX and no new path, the SSX is
                    // updated in place. With both, the current SSX is copied into the new path
                    // before the posted files are applied.
                    if (!String.IsNullOrEmpty(_simulationManager.SsxFile))
                    {
                        // If newSSXPath is empty, I need to keep all the info I have in the template. If it's there, I need to copy the info
                        // from the old file into the new one wit the new name, and replace the files that are to be replaced

                        if (String.IsNullOrEmpty(newSSXPath))
                        {
                            newSSXPath = _simulationManager.SsxFile;
                        }
                        else
                        {
                            sourceSsx = _simulationManager.SsxFile;
                        }
                    }

                    CreateOrUpdateSSX(simulationActivityId, sourceSsx, newSSXPath, changeDate, newDate);

                    // The loop waits until the working folder is gone or an error file exists. On
                    // success CreateOrUpdateSSX has already removed the folder, so this normally
                    // ends at once. On failure an exception leaves before this point. An error
                    // file left from an earlier run also ends the wait immediately.
                    var result = IsBusyUpdatingSSX(simulationActivityId);

                    while (result.IsBusy)
                    {
                        Thread.Sleep(10);
                        result = IsBusyUpdatingSSX(simulationActivityId);
                    }

                }
            }
            else
            {
                PutSimulationActivityFilesInDb(simulationActivityId, changeDate, newDate, content);
            }
        }

        private MemoryStream VerifySimulationActivityFile(byte[] fileContents, Guid simulationActivityId)
        {
            // If there is no working folder for the activity, the posted bytes are returned
            // unchanged.
            var ms = new MemoryStream(fileContents);
            string saPath = Path.Combine(SiteConfiguration.WorkingDirectory(_unitOfWork), simulationActivityId.ToString());

            if (Directory.Exists(saPath))
            {
                // New content of xml file
                XmlDocument xmlDocNewContent = new XmlDocument();
                // Without a resolver, DTDs and external entities in the posted XML are not
                // fetched.
                xmlDocNewContent.XmlResolver = null;
                string sNewContent = System.Text.Encoding.UTF8.GetString(fileContents);

                xmlDocNewContent.LoadXml(sNewContent);

                // GetElementsByTagName returns a live list that shrinks when a Device is removed.
                // The loop below therefore walks it from the end, so indices not yet visited stay
                // valid.
                XmlNodeList deviceNodes = xmlDocNewContent.GetElementsByTagName("Device");

                // For all the device file references, verify if a small recording file exists in the folder
                //  \ID_session\Recordings\
                //  Where ID-Session is the Id of the current session

                string recordingsDirectoryPath = Path.Combine(saPath, "Recordings");

                // For each device node, verify its files nodes
                for (int materialIndex = deviceNodes.Count - 1; materialIndex >= 0; materialIndex--)
                {
                    // Query to get the file references
                    XmlNodeList fileNodes = deviceNodes[materialIndex].SelectNodes(@"Files/File");

                    bool isFileRefered = false; // False = The file refered in SA.xml is mising
                    bool isFileReferedButZeroBytes = false;

                    foreach (XmlNode fileNode in fileNodes)
                    {
                        // Every Device must carry a MediaType attribute, or this throws. A Device
                        // without Files/File children is never removed.
                        if (deviceNodes[materialIndex].Attributes["MediaType"].Value == "video")
                        {
                            // Device is a video var device
                            string fileReference = fileNode.Attributes["Id"].Value;

                            if (Directory.Exists(recordingsDirectoryPath))
                            {

                                DirectoryInfo myDirecotryInfo = new DirectoryInfo(recordingsDirectoryPath);
                                var recordingsList = myDirecotryInfo.GetFiles();

                                foreach (FileInfo file in recordingsList)
                                {
                                    // A recording matches when its name contains the file Id
                                    // anywhere. The limit is 1024 * 8 = 8192 bytes, and a file of
                                    // exactly 8192 bytes counts as small.
                                    if (file.Name.Contains(fileReference) && file.Length <= 1024 * 8)
                                    {
                                        isFileReferedButZeroBytes = true;
                                    }
                                    else if (file.Name.Contains(fileReference) && file.Length > 1024 * 8)
                                    {
                                        isFileRefered = true;
                                    }
                                }
                            }
                        }
                    }

                    // A Device is dropped only if it has at least one small match and no larger
                    // one. A Device with no matching recording at all is kept.
                    if (isFileReferedButZeroBytes && !isFileRefered)
                    {
                        // Remove the device, because its recordings are only empty files
                        deviceNodes[materialIndex].ParentNode.RemoveChild(deviceNodes[materialIndex]);
                    }
                }

                // The document is serialised again from InnerXml, so the stored bytes differ from
                // the posted ones even when no Device was removed.
                byte[] xmlFinalContent = System.Text.Encoding.UTF8.GetBytes(xmlDocNewContent.InnerXml);
                ms = new MemoryStream(xmlFinalContent);
            }

            return ms;
        }

        private Catalog GetSimulationActivityCatalogFromSSX(string ssxPath)
        {
            lock (_syncLog)
            {
                try
                {
                    // Construct the catalog
                    if (!System.IO.File.Exists(ssxPath))
                    {
                        // A missing SSX is treated as a bad request and names the path in the
                        // message.
                        throw new WebFaultException<WebFaultExceptionMessage>(
                            new WebFaultExceptionMessage()
                            {
                                Id = WebFaultExceptions.CouldNotFindSSX,
                                Message = "Could not find SSX file: " + ssxPath
                            },
                            HttpStatusCode.BadRequest);
                    }

                    var catalog = new Catalog();
                    // File.GetLastWriteTime returns local time. This is not converted to UTC as
                    // the database path is.
                    catalog.ChangeDate = System.IO.File.GetLastWriteTime(ssxPath);
                    var ssxfiles = ZipHandler.GetFilenames(ssxPath);

                    // SSX entries are listed under their unprotected names. The SCX entries added
                    // below are listed as read.
                    catalog.PathAndFileNames.AddRange(ssxfiles.Select(file => Protect.GetUnprotectedFileName(file)));

                    string scxOrThx = ssxfiles.FirstOrDefault(file => Path.GetExtension(file).ToUpper() == ".SCX");

                    if (scxOrThx == null)
                    {
                        scxOrThx = ssxfiles.FirstOrDefault(
                            file => Path.GetDirectoryName(file).ToUpper() == "THEMES" && Path.GetExtension(file).ToUpper() == ".THX");
                    }

                    if (scxOrThx != null)
                    {
                        // I need only the filename, and not the full path
                        scxOrThx = Path.GetFileName(scxOrThx);
                        var scxDesc = GetFileFromSSX(ssxPath, scxOrThx);
                        List<String> scxfiles = ZipHandler.GetFilenamesFromScxStream(scxDesc);
                        List<String> filteredScxFiles =
                            scxfiles.Where(file => isScenarioFile(file)).ToList();
                        List<string> strippedExtensionFiles = new List<string>();
                        // "Scenario.xml.cy8" is listed as "Scenario.xml". If the SCX holds both,
                        // "Scenario.xml" appears twice.
                        filteredScxFiles.ForEach(file => strippedExtensionFiles.Add(file == "Scenario.xml.cy8" ? "Scenario.xml" : file));

                        catalog.PathAndFileNames.AddRange(strippedExtensionFiles);
                    }

                    return catalog;
                }
                catch (WebFaultException<WebFaultExceptionMessage> ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw new WebFaultException<WebFaultExceptionMessage>(
                        new WebFaultExceptionMessage()
                        {
                            Id = WebFaultExceptions.ExceptionMessage, Message = ex.Message
                        },
                        HttpStatusCode.InternalServerError);
                }
            }
        }

        /// <summary>
        /// Saves the file to the DB
        /// </summary>
        /// <param name="simulationActivityId"></param>
        /// <param name="changeDate"></param>
        /// <param name="newDate">The date of posted file.</param>
        /// <param name="content"></param>
        private void PutSimulationActivityFilesInDb(Guid simulationActivityId, DateTime changeDate, DateTime newDate, Stream content)
        {
            lock (_syncLog)
            {
                // SpecifyKind relabels without converting. Both dates are taken as UTC whatever
                // kind they arrived with.
                changeDate = DateTime.SpecifyKind(changeDate, DateTimeKind.Utc);
                newDate = DateTime.SpecifyKind(newDate, DateTimeKind.Utc);

                Simulation simulation =
                    _unitOfWork.Simulation.Get(x => x.Id == simulationActivityId, null, new string[] { "Files" })
                        .SingleOrDefault();

                var dramevanFileParser = new DramevanFileParserHandler(_unitOfWork, simulationActivityId);

                if (simulation == null)
                {
                    throw new WebFaultException<WebFaultExceptionMessage>(new WebFaultExceptionMessage()
                    {
                        Id = WebFaultExceptions.CouldNotFindSimulation,
                        Message = "No simulation activity with that id"
                    }, HttpStatusCode.NotFound);
                }

                string pathToSaveFiles = Path.Combine(SiteConfiguration.WorkingDirectory(_unitOfWork), simulation.Id.ToString());


                DateTime sessionChangeDate = getSessionChangeDate(simulation);
                // This is an optimistic check. The upload is applied only when changeDate is
                // MinValue or equals the newest Updated of the stored files. Otherwise nothing is
                // saved and no error is raised.
                DateTime sessionChangeDateUTC = sessionChangeDate.ToUniversalTime();

                // Calculate the session change date according to the Simulation Activity
                if (changeDate == DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc) || DateHelper.AreTimesEqual(sessionChangeDateUTC, changeDate))
                {
                    // There are no changes in date, save the file;

                    // Needs to parse the multipart content to save it.
                    var parser = new MultipartParser(content);
                    if (parser.Success)
                    {
                        foreach (MultipartContent mpContent in parser.Content)
                        {
                            var filename = SaveFile(simulation, pathToSaveFiles, mpContent.FileName, mpContent.FileContents, newDate);
                            // Parsing uses the name SaveFile returns, which is the protected name
                            // stored as OrgPath.
                            dramevanFileParser.ParseFile(filename); 
                        }
                    }
                    else
                    {
                        // Handle case where multipat not parsed?
                        throw new WebFaultException<WebFaultExceptionMessage>(
                            new WebFaultExceptionMessage()
                            {
                                Id = WebFaultExceptions.MultipartNotSupported,
                                Message = "The posted file was not recognised."
                            }, HttpStatusCode.UnsupportedMediaType);
                    }

                    simulation.Active = true;
                    // New and changed File rows from SaveFile are only tracked until this single
                    // save.
                    _unitOfWork.Save();

                    // Only update the sessionChangeDate if the files are updated!
                    sessionChangeDateUTC = getSessionChangeDate(simulation).ToUniversalTime();

                }

            }
        }

        /// <summary>
        /// Returns the last change date of a file, from all files saved on the DB
        /// </summary>
        /// <param name="filePath">FileImpl contained within an SSX,</param>
        /// <returns></returns>
        private DateTime getSessionChangeDate(String filePath)
        {
            var catalog = new Catalog();
            catalog = GetSimulationActivityCatalogFromSSX(filePath);
            return catalog.ChangeDate;
        }

        /// <summary>
        /// Returns the last change date of a file, from all files saved on the DB
        /// </summary>
        /// <param name="simulationid">ID of the simulation and its file from the dB</param>
        /// <returns></returns>
        private DateTime getSessionChangeDate(Guid simulationid)
        {
            // An unknown id yields null here, and reading its Files then throws. The public
            // methods turn that into a 500.
            Simulation simulation =
                    _unitOfWork.Simulation.Get(x => x.Id == simulationid, null, new string[] { "Files" })
                        .SingleOrDefault();
            return getSessionChangeDate(simulation);
        }

        /// <summary>
        /// Returns the last change date of a file, from all files saved on the DB
        /// </summary>
        /// <param name="simulation">simulation with its file from the dB</param>
        /// <returns></returns>
        private DateTime getSessionChangeDate(Simulation simulation)
        {
            // With no files, or none with Updated set, the JSON minimum value is returned. Null
            // Updated values are skipped by the lifted comparison.
            DateTime lastChange = new DateTime().JsonMinValue();

            simulation.Files.ToList().ForEach(file =>
            {
                if (file.Updated != null && lastChange <= file.Updated)
                {
                    lastChange = (DateTime)file.Updated;
                }
            });

            // Stored Updated values are labelled UTC here. The ToUniversalTime calls on the result
            // then leave the value unchanged.
            lastChange = DateTime.SpecifyKind(lastChange, DateTimeKind.Utc);
            return lastChange;
        }

        /// <summary>
        /// Checks the content and saves the file accordingly
        /// </summary>
        /// <param name="simulation"></param>
        /// <param name="pathToSaveFiles"></param>
        /// <param name="filename"></param>
        /// <param name="content"></param>
        /// <param name="newDate">The date of posted file.</param>
        /// <returns></returns>
        private string SaveFile(Simulation simulation, string pathToSaveFiles, String filename, byte[] content, DateTime newDate)
        {
            // The name is checked against the folder before any lookup or write. A rejected name
            // leaves both disk and database untouched.
            var filePath = CombineWithinFolder(pathToSaveFiles, filename);

            var protectedFileName = Protect.GetProtectedFileName(filename);

            // The lookup ignores case and tries the protected name first, then the raw name.
            // SingleOrDefault throws if two rows match either way.
            File file =
                simulation.Files.Where(
                    x => x.OrgPath.ToLowerInvariant().Equals(protectedFileName.ToLowerInvariant()))
                    .SingleOrDefault();

            // Second chance - an alternative is to check it against the name stored on disk
            if (file == null)
            {
                file = simulation.Files.Where(x => x.OrgPath.ToLowerInvariant().Equals(filename.ToLowerInvariant()))
                    .SingleOrDefault();
            }

            if (file == null)
            {
                try
                {
                    // If the directory is not there, create it
                    if (!Directory.Exists(pathToSaveFiles))
                    {
                        Directory.CreateDirectory(pathToSaveFiles);
                    }

                    // CreateNew fails when a file already sits at this path without a database
                    // row. That failure becomes a 500.
                    string protectedPath = Protect.GetProtectedFileName(filePath);

                    // Verifies with the list of extension to be protected.
                    using (var streamToWrite = System.IO.File.Open(protectedPath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        // The choice to encrypt is made on the unprotected path, while the bytes
                        // go to the protected one.
                        Stream readStream = Protect.WriteSimulationFile(Protect.ShouldEncrypt(filePath), (s) =>
                        {
                            s.Write(content, 0, content.Length);
                        });
                        readStream.CopyTo(streamToWrite);

                    }

                    // Created and Updated both take the client's newDate. getSessionChangeDate
                    // later reads Updated, so this becomes the next expected changeDate.
                    simulation.Files.Add(new File()
                    {
                        SimulationId = simulation.Id,
                        Updated = newDate,
                        Created = newDate,
                        OrgPath = protectedFileName,
                        ServerPath = protectedPath
                    });
                    return protectedFileName;
                }
                catch (Exception ex)
                {
                    throw new WebFaultException<WebFaultExceptionMessage>(
                        new WebFaultExceptionMessage()
                        {
                            Id = WebFaultExceptions.ExceptionMessage, Message = ex.Message
                        },
                        HttpStatusCode.InternalServerError);
                }
            }
            else
            {
                // No need to create new dir, the path is from the assigned file we got from the DB

                string serverPath = Protect.GetProtectedFileName(file.ServerPath);

                try
                {
                    // Truncate throws on a missing file, so a file deleted from disk is created
                    // again instead.
                    FileMode fileMode = FileMode.Truncate;
                    if (!System.IO.File.Exists(serverPath))
                    {
                        // File not exists, old files may have been delected
                        fileMode = FileMode.CreateNew;
                    }

                    // Verifies with the list of extensions to be protected.
                    using (var streamToWrite = System.IO.File.Open(serverPath, fileMode, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        Stream readStream = Protect.WriteSimulationFile(Protect.ShouldEncrypt(file.ServerPath), (s) =>
                        {
                            s.Write(content, 0, content.Length);
                        });
                        readStream.CopyTo(streamToWrite);
                    }
                }
                catch (WebFaultException<WebFaultExceptionMessage> ee)
                {
                    throw ee;
                }
                catch (Exception ex)
                {
                    throw new WebFaultException<WebFaultExceptionMessage>(
                        new WebFaultExceptionMessage()
                        {
                            Id = WebFaultExceptions.ExceptionMessage, Message = ex.Message
                        },
                        HttpStatusCode.InternalServerError);
                }

                file.Updated = newDate;
                // Rows found by their raw name get their stored names rewritten to the protected
                // forms here.
                file.ServerPath = serverPath; // update ServerPath to the protected path
                file.OrgPath = Protect.GetProtectedFileName(file.OrgPath);

                return file.OrgPath;
            }
        }

        /// <summary>
        /// This method retrieves files from the SSX contents
        /// </summary>
        /// <param name="ssxPath"></param>
        /// <param name="orgPath"></param>
        /// <returns></returns>
        private Stream GetFileFromSSX(string ssxPath, string orgPath)
        {
            // Any failure reading from the SSX, including a missing entry or an unreadable zip,
            // becomes a 500.
            try
            {
                return Protect.ReadSimulationFileFromZip(ssxPath, orgPath);
            }
            catch (Exception ex)
            {
                throw new WebFaultException<WebFaultExceptionMessage>(
                    new WebFaultExceptionMessage()
                    {
                        Id = WebFaultExceptions.ExceptionMessage, Message = ex.Message
                    },
                    HttpStatusCode.InternalServerError);

            }
        }

        private void PutSimulationActivityFileInSSX(Guid simulationActivityId, String filename, Stream content)
        {
            //Summary:
            //This method works as following, if the filename is the wanted session file to be saved, to update or created, it will be created and stored in the 
            //working dir where again a zip file will be created with these files. The reason of copying this file to a folder it's because after finishig
            //the session, this file might be edited.
            try
            {
                var saPath = Path.Combine(SiteConfiguration.WorkingDirectory(_unitOfWork), simulationActivityId.ToString());
                if (!Directory.Exists(saPath))
                {
                    Directory.CreateDirectory(saPath);
                }

                // The posted part name is checked against the working folder before the file is
                // created. File.Create overwrites a part posted twice.
                var filePath = CombineWithinFolder(saPath, filename);

                //I have to copy the information, as for some reason the content is being lost
                using (var streamToWrite = System.IO.File.Create(Protect.GetProtectedFileName(filePath)))
                {
                    // Verifies with the list of extensions to be protected.
                    Stream readStream = Protect.WriteSimulationFile(Protect.ShouldEncrypt(filePath), (s) =>
                    {
                        // Content is copied from its current position. The MemoryStreams built
                        // from posted bytes start at 0.
                        content.CopyTo(s);
                    });
                    readStream.CopyTo(streamToWrite);
                }

                // I need to close it to be able to use it later
                content.Close();
                content.Dispose();
            }
            catch (Exception ex)
            {
                throw new WebFaultException<WebFaultExceptionMessage>(
                    new WebFaultExceptionMessage()
                    {
                        Id = WebFaultExceptions.ExceptionMessage, Message = ex.Message
                    },
                    HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Creates or updates the SSX with the files of the working directory
        /// </summary>
        /// <param name="simulationActivityId"></param>
        /// <param name="ssxPathSource"></param>
        /// <param name="ssxPathDest"></param>
        /// <param name="changeDate"></param>
        /// <param name="newDate">The date of posted file.</param>
        private void CreateOrUpdateSSX(Guid simulationActivityId, string ssxPathSource, string ssxPathDest, DateTime changeDate, DateTime newDate)
        {
            // ssxPathSource can be empty, which means that we don't have to copy the content
            try
            {
                // A copy is needed only when there is a source SSX and it resolves to a different
                // file than the destination. Comparing full paths means a relative and an absolute
                // spelling of the same file do not count as different.
                var copyRequired = !string.IsNullOrEmpty(ssxPathSource) && Path.GetFullPath(ssxPathDest) != Path.GetFullPath(ssxPathSource);
                var saPath = Path.Combine(SiteConfiguration.WorkingDirectory(_unitOfWork), simulationActivityId.ToString());
                var backupSsx = ssxPathDest + ".bak";

                try
                {
                    // Do no copy in the same directory
                    if (copyRequired && System.IO.File.Exists(ssxPathDest))
                    {
                        // The existing destination is moved aside first. File.Copy below is called
                        // without overwrite and would throw on an existing target. The ".bak" copy
                        // is also what the catch block restores. For example, "C:\sims\a.ssx"
                        // becomes "C:\sims\a.ssx.bak".
                        System.IO.File.Move(ssxPathDest, backupSsx);
                    }

                    if (copyRequired && System.IO.File.Exists(ssxPathSource))
                    {
                        System.IO.File.Copy(ssxPathSource, ssxPathDest);
                    }

                    bool replaceFilesWithSameName = false;
                    // Files of the same name are replaced only when updating an existing SSX in
                    // place. When the SSX was just copied from another one, or does not exist yet,
                    // this stays false.
                    if (string.IsNullOrEmpty(ssxPathSource) && System.IO.File.Exists(ssxPathDest))
                    {
                        replaceFilesWithSameName = true;
                    }
                    // I need to update the SSX copying the files to the working directory
                    ZipHandler.CreateOrUpdateZipWithFolder(ssxPathDest, saPath, changeDate, newDate, replaceFilesWithSameName);

                    // delete the folder of the session in case is still there
                    if (Directory.Exists(saPath))
                    {
                        Directory.Delete(saPath, true);
                    }

                    // The backup is dropped only after the zip succeeded. On failure the catch
                    // block needs it to put the previous SSX back.
                    if (System.IO.File.Exists(backupSsx))
                    {
                        System.IO.File.Delete(backupSsx);
                    }

                    // Remove the simulation from the DB in case it was there
                    Simulation s = _unitOfWork.Simulation.SingleOrDefault(x => x.Id == simulationActivityId);
                    if (s != null)
                    {
                        _unitOfWork.Simulation.Delete(s);
                        _unitOfWork.Save();
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        // The previous SSX is restored only if it was moved aside. Failures while
                        // restoring are swallowed, so the exception reported is the one that
                        // caused the rollback.
                        if (copyRequired && System.IO.File.Exists(backupSsx))
                        {
                            if (System.IO.File.Exists(ssxPathDest))
                            {
                                System.IO.File.Delete(ssxPathDest);
                            }

                            System.IO.File.Move(backupSsx, ssxPathDest);
                        }
                    }
                    catch (Exception)
                    {
                        // do nothing
                    }

                    // The "Error-{id}.txt" name must match the one IsBusyUpdatingSSX reads. While
                    // that file exists, the activity is reported as not busy, with this text as
                    // its error.
                    using (
                        var message =
                            System.IO.File.CreateText(Path.Combine(SiteConfiguration.WorkingDirectory(_unitOfWork),
                                "Error-" + simulationActivityId + ".txt")))
                    {
                        message.Write(ex.ToString());
                    }
                    // This is rethrown to the outer catch, which turns it into a 500 carrying a
                    // TextKey.
                    throw ex;
                }
            }

            catch (Exception ex)
            {
                throw new WebFaultException<WebFaultExceptionMessage>(
                    new WebFaultExceptionMessage()
                    {
                        Id = WebFaultExceptions.ExceptionMessage,
                        Message = ex.Message,
                        TextKey = GetTextKey(ex)
                    },
                    HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Combines a posted file name with a folder, requiring the result to stay inside that folder
        /// </summary>
        /// <param name="baseFolder"></param>
        /// <param name="fileName"></param>
        /// <returns>The combined path</returns>
        private static string CombineWithinFolder(string baseFolder, string fileName)
        {
            // Path.Combine returns fileName alone when it is rooted, and keeps any ".." parts.
            // Resolving both sides to full paths is what exposes either case, so a name like
            // "..\x.xml" or "C:\other\x.xml" is rejected with a 400 before anything touches the
            // disk.
            var combined = Path.Combine(baseFolder, fileName);
            var basePath = Path.GetFullPath(baseFolder);
            // The trailing separator stops a sibling folder that shares a prefix from passing. For
            // example, base "C:\work\abc" would otherwise accept "C:\work\abcd\x.xml".
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            if (!Path.GetFullPath(combined).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new WebFaultException<WebFaultExceptionMessage>(
                    new WebFaultExceptionMessage()
                    {
                        Id = WebFaultExceptions.ExceptionMessage,
                        Message = "The posted file name is not valid."
                    },
                    HttpStatusCode.BadRequest);
            }

            // The unresolved combined path is returned, not the full path. Callers build disk
            // names from it.
            return combined;
        }

        /// <summary>
        /// Get specific text key for exceptions
        /// </summary>
        /// <param name="e"></param>
        /// <returns>Text key</returns>
        private string GetTextKey(Exception e)
        {
            string textKey = String.Empty;
            // The match is on the exact type name, so a type derived from ArgumentNullException
            // gets the default key.
            switch (e.GetType().Name)
            {
                case "ArgumentNullException":
                    textKey = "ArgumentNullException";
                    break;

                default:
                    textKey = "InternalServerException";
                    break;
            }

            return textKey;
        }

        /// <summary>
        /// This method determines if there is any process working on the SSX related to the SimulationActivity
        /// </summary>
        /// <param name="simulationActivityId"></param>
        /// <returns></returns>
        private IsBusyResult IsBusyUpdatingSSX(Guid simulationActivityId)
        {
            try
            {
                // Verify if there is a folder with the Id
                var directoryPath = Path.Combine(SiteConfiguration.WorkingDirectory(_unitOfWork), simulationActivityId.ToString());
                // An error file takes priority over the folder. Its presence alone ends the wait
                // in PutSimulationActivityFilesHelper.
                var errorPath = Path.Combine(SiteConfiguration.WorkingDirectory(_unitOfWork), "Error-" + simulationActivityId + ".txt");
                if (System.IO.File.Exists(errorPath))
                {
                    String errorMessage = System.IO.File.ReadAllText(errorPath);
                    return new IsBusyResult() { IsBusy = false, ErrorMessage = errorMessage };
                }
                else
                {
                    // The activity is busy exactly while its working folder exists.
                    return new IsBusyResult() { IsBusy = Directory.Exists(directoryPath) };
                }
            }
            catch (Exception ex)
            {
                // Any failure here is reported as not busy, so a polling caller stops instead of
                // looping.
                LoggerManager.LogException(ex);
                return new IsBusyResult() { IsBusy = false, ErrorMessage = ex.Message };
            }
        }

        #endregion
    }
}
