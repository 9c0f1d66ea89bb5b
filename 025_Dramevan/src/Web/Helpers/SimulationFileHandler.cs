/*
 * Stores and serves the files of a simulation session. Each simulation gets a folder named by its
 * Guid under the site working directory, and every file written there is also recorded as a
 * Poco.File entry (OrgPath, ServerPath, Created, Updated) through the unit of work. Uploads pass
 * through Protect.WriteSimulationFile, which encrypts when Protect.ShouldEncrypt says so, and are
 * then handed to DramevanFileParserHandler.ParseFile; reads return the decoded stream, except
 * scenario files, which are pulled out of the simulation's .SCX archive. The catalog reports the
 * latest Updated time, and PutSimulationActivityFilesInDb only accepts a multipart upload when the
 * client echoes that time back. A simulation lacking SimulationActivity.xml is rebuilt by the
 * recovery path: it fixes recording times, reparses files, writes the activity XML and
 * EventLog.xml from database rows, and renders a JPEG snapshot through a native key-frame library.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.ServiceModel.Web;
using System.Xml.Linq;
using Dramevan.Repositories.Interfaces;
using Dramevan.Storage;
using Dramevan.Poco;
using System.Data;
using Dramevan.Web.Helpers.DramevanFileParser;
using Dramevan.Web.Helpers.VideoWriter;
using Dramevan.Web.BusinessLogic.Simulations;
using Dramevan.Web.JsonModel;
using Dramevan.Web.Helpers.Zip;
using CSharp.Library.Enums;
using CSharp.Library.Extensions;
using CSharp.Library.Helpers;
using CSharp.Library.Log;
using Zalrevel.UnifiedLogLib;
using Dramevan.Shared;
using File = System.IO.File;

#endregion

namespace Dramevan.Web.Helpers
{
    /// <summary>
    /// An instance is bound to at most one session; every lock it takes is per instance, so two
    /// handler objects do not serialize against each other.
    /// </summary>
    public class SimulationFileHandler
    {
        /// <summary>
        /// Used as the Name of every simulation row that SaveSimulationToDb creates.
        /// </summary>
        public static string STANDARDIZED_PATIENT = "Standardized Patient";
        /// <summary>
        /// Handed to CreateSnaphot and on to GetKeyFrameBitmaps as its position argument when the
        /// snapshot is taken.
        /// </summary>
        private const int _thumnNailMovieOffsetPcnt = 50;

        /// <summary>
        /// Monitor locks are reentrant on one thread, which the nested calls rely on:
        /// CreateOrUpdateSimulationActivityXml holds this lock while UpdateSimulationActivityXml
        /// calls GetSimulationActivityCatalogFromDb and PutSimulationActivityFileInDb, which lock
        /// it again.
        /// </summary>
        private readonly object _localLock = new object();

        /// <summary>
        /// Without a session, SaveSimulationToDb cannot be used, and AddFile and AddSnapshot only
        /// work when called with recover set to true, because CheckSession rejects a null
        /// SessionInfo with 409 Conflict.
        /// </summary>
        public SimulationFileHandler()
        {
            SessionInfo = null;
        }

        /// <summary>
        /// Session-bound handler; CheckSession compares the session's SimulationGuid against the
        /// simulation id of each AddFile and AddSnapshot call that is not a recovery.
        /// </summary>
        public SimulationFileHandler(SessionInfo sessionInfo)
        {
            SessionInfo = sessionInfo;
        }

        public SessionInfo SessionInfo { get; private set; }

        #region Internal methods

        /// <summary>
        /// Builds the list of file names a client may request, plus the change date it must later
        /// echo back. Recovery runs first when SimulationActivity.xml is missing, so the catalog
        /// reflects the rebuilt files.
        /// </summary>
        internal Catalog GetSimulationActivityCatalogFromDb(IUnitOfWork unitOfWork, Guid simulationActivityId)
        {
            lock (_localLock)
            {
                try
                {
                    var catalog = new Catalog();
                    Simulation simulation =
                        unitOfWork.Simulation.Get(x => x.Id == simulationActivityId, null, "Files")
                                  .SingleOrDefault();
                    // A missing simulation is reported as 400 Bad Request with its own fault id;
                    // the first catch below passes this through unchanged.
                    if (simulation == null)
                    {
                        throw new WebFaultException<WebFaultExceptionMessage>(
                            new WebFaultExceptionMessage
                            {
                                Id = WebFaultExceptions.CouldNotFindSimulationCatalog,
                                Message =
                                    string.Format(
                                              AppResources.DebriefViewer_CouldNotFindCatalogErrorMessage,
                                              simulationActivityId)
                            }, HttpStatusCode.BadRequest);
                    }
                    // Recovery does not loop back into this branch: CheckAndRecoverSimulation
                    // stores SimulationActivity.xml before the later steps that call this method
                    // again, so those nested calls find the file and skip recovery.
                    if (simulation.Files.SingleOrDefault(x => Protect.IsSameFileName("SimulationActivity.xml", x.OrgPath)) == null)
                    {
                        if (CheckAndRecoverSimulation(unitOfWork, simulation))
                        {
                            // Reloaded because recovery added File rows through other queries; the
                            // instance loaded above would not list them.
                            var tempSim = unitOfWork.Simulation.Get(x => x.Id == simulationActivityId, null, "Files", "Recordings").SingleOrDefault();
                            simulation = tempSim;
                        }
                    }

                    // Running maximum of Updated over all files, started at the JSON minimum so an
                    // empty simulation still yields a valid date. Example: files updated at 10:00
                    // and 10:05 leave 10:05; with no files the catalog reports the JSON minimum.
                    DateTime lastChange = DateTimeExtension.JsonMinValue();
                    simulation.Files.ToList().ForEach(file =>
                        {
                            // Changedate for all files
                            if (lastChange <= file.Updated)
                            {
                                lastChange = file.Updated;
                            }
                            // The catalog exposes unprotected names, while OrgPath holds the
                            // protected form written by the upload methods.
                            catalog.PathAndFileNames.Add(Protect.GetUnprotectedFileName(file.OrgPath));
                        });
                    // Also add directory info to catalog and changedate from scx.
                    var scxfile = simulation.Files.ToList().FirstOrDefault(file => Path.GetExtension(file.OrgPath).ToUpper() == ".SCX");
                    if (scxfile != null)
                    {
                        Stream scxstream = Protect.ReadSimulationFileFromFile(scxfile.ServerPath);
                        var filenames = ZipHandler.GetFilenamesFromScxStream(scxstream);
                        // scenario.xml is always decrypted in the SCX. But after that we might have a Scenario.xml.cy8
                        // where we want the SimView to request the Scenario.xml.cy8 from the SimViewServer because that's where the key is located.
                        // And there scenario.xml.cy8 is a link to a key, so when that's requested the file will be dencrypted (because the key is known)
                        // and send to the SimView. So we need to add "Scenario.xml" to the catalog, if "Scenario.xml.cy8" is found in the SCX
                        var filteredList = filenames.Where(file => isScenarioFile(file)).ToList();
                        var strippedExtensionFiles = new List<String>();
                        foreach (var file in filteredList)
                        {
                            // The comparison is exact and case-sensitive, so only this spelling is
                            // renamed; every other entry kept by the filter is listed under its
                            // archive name.
                            if(file == "Scenario.xml.cy8")
                            {
                                //Remove the CY8 extension, so when demanding it via catalog, the Simview asks for "Scenario.xml" and not "Scenario.xml.cy8"
                                //This will only happen if the scenario.xml or .cya has a password
                                strippedExtensionFiles.Add("Scenario.xml");
                            }
                            else
                            {
                                strippedExtensionFiles.Add(file);
                            }
                        }
                        catalog.PathAndFileNames.AddRange(strippedExtensionFiles);
                    }

                    // SpecifyKind only relabels the value as UTC; it does not shift the clock
                    // time.
                    catalog.ChangeDate = DateTime.SpecifyKind(lastChange, DateTimeKind.Utc);

                    return catalog;
                }
                catch (WebFaultException<WebFaultExceptionMessage> exception)
                {
                    throw exception;
                }
                catch (WebFaultException ex)
                {
                    throw ex;
                }
                catch (Exception e)
                {
                    throw new WebFaultException<WebFaultExceptionMessage>(
                    new WebFaultExceptionMessage
                    {
                        Id = WebFaultExceptions.ExceptionMessage,
                        Message = e.Message
                    }, HttpStatusCode.InternalServerError);
                }
            }
        }

        /// <summary>
        /// Writes one file of the simulation, creating a new File row or overwriting an existing
        /// one, then saves and parses it. It serves both creation and update: callers pass a name
        /// that may not exist yet, as AddCommentsAndUpdateTimestampsEventLog does for a new
        /// EventLog.xml.
        /// </summary>
        internal void PutSimulationActivityFileInDb(IUnitOfWork unitOfWork, Guid simulationActivityId, string filename,
                                                    DateTime changeDate, DateTime newDate, Stream content)
        {
            lock (_localLock)
            {
                Simulation simulation =
                    unitOfWork.Simulation.Get(x => x.Id == simulationActivityId, null, "Files").SingleOrDefault();
                // Created before the existence check; it is used only after the file has been
                // saved.
                var parser = new DramevanFileParserHandler(unitOfWork, simulationActivityId);

                if (simulation == null)
                {
                    throw new WebFaultException<WebFaultExceptionMessage>(
                        new WebFaultExceptionMessage
                        {
                            Id = WebFaultExceptions.CouldNotFindSimulation,
                            Message = "No simulation activity with that id"
                        }, HttpStatusCode.NotFound);
                }

                var pathToSaveFiles = Path.Combine(SiteConfiguration.WorkingDirectory(unitOfWork),
                                                   simulation.Id.ToString());
                // Rejects names that would land outside the simulation folder, e.g. one that
                // climbs out with "..", with a 400 fault.
                var fullPath = CombineWithinFolder(pathToSaveFiles, filename);
                var protectedFilename = Protect.GetProtectedFileName(filename);
                // Records are looked up first by the protected name, then by the plain name; both
                // comparisons are exact and case-sensitive, unlike SaveFile.
                var file = simulation.Files.Where(x => x.OrgPath == protectedFilename).SingleOrDefault();
                if(file == null)
                {
                    file = simulation.Files.Where(x => x.OrgPath == filename).SingleOrDefault();
                }
                if (file == null)
                {
                    try
                    {
                        // Make sure that directory exists.
                        if (!Directory.Exists(pathToSaveFiles))
                        {
                            Directory.CreateDirectory(pathToSaveFiles);
                        }
                        // And save the new file to disk         
                        var path = Protect.GetProtectedFileName(fullPath);
                        // CreateNew throws if a disk file already sits at this path without a
                        // matching record; the catch turns that into a 500 fault.
                        using (
                            FileStream fileStream = File.Open(path, FileMode.CreateNew, FileAccess.ReadWrite,
                                                              FileShare.ReadWrite))
                        {
                            // The lambda copies the caller's stream into the one Protect provides,
                            // and the returned stream is then copied to disk, so the whole payload
                            // passes through WriteSimulationFile.
                            Stream contentStream = Protect.WriteSimulationFile(
                                Protect.ShouldEncrypt(fullPath), (s) =>
                                    {
                                        content.CopyTo(s);
                                    }
                                );
                            contentStream.CopyTo(fileStream);
                        }
                        // On success the caller's stream is closed here, so callers must not read
                        // it afterwards.
                        content.Close();
                        content.Dispose();
                        // Created and Updated both take newDate, so the next catalog change date
                        // reflects this upload.
                        simulation.Files.Add(new Poco.File
                        {
                            SimulationId = simulation.Id,
                            Updated = newDate,
                            Created = newDate,
                            OrgPath = protectedFilename,
                            ServerPath = path
                        });
                        // Save precedes ParseFile so the parser sees the new row; because parsing
                        // sits inside the try, a parser failure also becomes a 500 fault.
                        unitOfWork.Save();
                        parser.ParseFile(protectedFilename);
                    }
                    catch (Exception e)
                    {
                        throw new WebFaultException<WebFaultExceptionMessage>(
                        new WebFaultExceptionMessage
                        {
                            Id = WebFaultExceptions.ExceptionMessage,
                            Message = e.Message
                        }, HttpStatusCode.InternalServerError);
                    }
                    return;
                }

                // Update file on disk
                var existingFilename = Protect.GetProtectedFileName(file.ServerPath);

                try
                {
                    // Truncate overwrites in place; CreateNew covers a row whose disk file has
                    // gone missing.
                    var fileMode = FileMode.Truncate;
                    if (!File.Exists(existingFilename))
                    {
                        fileMode = FileMode.CreateNew;
                    }
                    // Encryption for the rewrite is decided from the stored ServerPath rather than
                    // the requested name.
                    using (FileStream fileStream = File.Open(existingFilename, fileMode, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        Stream contentStream = Protect.WriteSimulationFile( 
                            Protect.ShouldEncrypt(file.ServerPath), (s) =>
                                {
                                    content.CopyTo(s);
                                }
                            );
                        contentStream.CopyTo(fileStream);
                    }
                    content.Close();
                    content.Dispose();
                }
                catch (WebFaultException<WebFaultExceptionMessage> exception)
                {
                    throw exception;
                }
                catch (Exception e)
                {
                    throw new WebFaultException<WebFaultExceptionMessage>(
                    new WebFaultExceptionMessage
                    {
                        Id = WebFaultExceptions.ExceptionMessage,
                        Message = e.Message
                    }, HttpStatusCode.InternalServerError);
                }


                // Legacy rows stored under the plain name are migrated here: OrgPath and
                // ServerPath are rewritten in their protected forms.
                file.Updated = newDate;
                file.ServerPath = existingFilename;
                file.OrgPath = Protect.GetProtectedFileName(file.OrgPath);

                // The updated row is saved before parsing, matching the order used for new files.
                unitOfWork.Save();
                parser.ParseFile(file.OrgPath);
            }
        }

        /// <summary>
        /// Returns a readable stream for one catalog entry. Scenario files come from the SCX
        /// archive, and every other name is resolved against the simulation's File rows.
        /// </summary>
        internal Stream GetSimulationActivityFileFromDb(IUnitOfWork unitOfWork, Guid simulationActivityId,
                                                        string orgPath)
        {
            lock (_localLock)
            {
                try
                {
                    Simulation simulation =
                        unitOfWork.Simulation.Get(x => x.Id == simulationActivityId, null, "Files").SingleOrDefault();

                    // Check if file is a file in a SCX or regular file
                    if (isScenarioFile(orgPath))
                    {
                        var scxfile =
                            simulation.Files.ToList()
                                      .FirstOrDefault(file => Path.GetExtension(file.OrgPath).ToUpper() == ".SCX");

                        if (scxfile != null)
                        {
                            Stream scxstream = Protect.ReadSimulationFileFromFile(scxfile.ServerPath);

                            // Get file from SCX
                            return GetFileFromSCX(scxstream, orgPath);
                        }
                        // With no SCX in the simulation a scenario request yields null rather than
                        // a fault.
                        return null;
                    }
                    // Regular file
                    Poco.File file = Protect.GetSimulationFileStruct(simulation.Files, orgPath);
                    return Protect.ReadSimulationFileFromFile(file.ServerPath);
                }
                catch (Exception e)
                {
                    throw new WebFaultException<WebFaultExceptionMessage>(new WebFaultExceptionMessage
                    {
                        Id = WebFaultExceptions.ExceptionMessage,
                        Message = e.Message
                    }, HttpStatusCode.InternalServerError);
                }
            }
        }

        /// <summary>
        /// Accepts a multipart upload of several files, guarded by a change-date check, and marks
        /// the simulation active. Unlike the single-file path it takes no lock.
        /// </summary>
        internal void PutSimulationActivityFilesInDb(IUnitOfWork unitOfWork, Guid simulationActivityId,
                                                     DateTime changeDate,
                                                     DateTime newDate, Stream content)
        {
            // Both client dates are relabeled as UTC without conversion, so an Unspecified value
            // is read as UTC clock time.
            var ClientChangeDate = DateTime.SpecifyKind(changeDate, DateTimeKind.Utc);
            var ClientNewDate = DateTime.SpecifyKind(newDate, DateTimeKind.Utc);
            Simulation simulation =
                unitOfWork.Simulation.Get(x => x.Id == simulationActivityId, null, "Files").SingleOrDefault();
            var parser = new DramevanFileParserHandler(unitOfWork, simulationActivityId);

            if (simulation == null)
            {
                throw new WebFaultException<WebFaultExceptionMessage>(new WebFaultExceptionMessage
                {
                    Id = WebFaultExceptions.CouldNotFindSimulation,
                    Message = "No simulation activity with that id"
                }, HttpStatusCode.NotFound);
            }

            string pathToSaveFiles = Path.Combine(SiteConfiguration.WorkingDirectory(unitOfWork),
                                                  simulation.Id.ToString());
            // Check if current datetime kindness is the same as client datetime kindness.
            DateTime dt = getSessionChangeDate(simulation);
            if(dt.Kind != DateTimeKind.Utc)
            {
                dt = dt.ToUniversalTime();
            }
            // A client date equal to the UTC minimum skips the check; otherwise it must equal the
            // server's latest change time under DateHelper.AreTimesEqual. When neither holds, the
            // method returns without writing and without raising a fault.
            if (ClientChangeDate == DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc) || DateHelper.AreTimesEqual(dt, ClientChangeDate))
            {
                // Support for multipart Forms
                var multipartParser = new MultipartParser(content);
                if (multipartParser.Success)
                {
                    foreach (MultipartContent multipartContent in multipartParser.Content)
                    {
                        // SaveFile writes the disk file and adds or updates the row but does not
                        // save it; the single unitOfWork.Save below commits every part together.
                        var filename = SaveFile(simulation, pathToSaveFiles, multipartContent.FileName,
                                 multipartContent.FileContents, ClientNewDate);
                        // Parse video/events log and update timestamps from file
                        parser.ParseFile(filename);
                    }
                }
                else
                {
                    // A body MultipartParser cannot read is rejected with 415 before anything is
                    // written.
                    throw new WebFaultException<WebFaultExceptionMessage>(
                        new WebFaultExceptionMessage
                        {
                            Id = WebFaultExceptions.MultipartNotSupported,
                            Message = "The posted file was not recognised."
                        }, HttpStatusCode.UnsupportedMediaType);
                }
                // Any accepted upload, even one with no parts, sets Active and saves.
                simulation.Active = true;
                unitOfWork.Save();
                dt = getSessionChangeDate(simulation).ToUniversalTime();
            }
        }

        /// <summary>
        /// Inserts a new, inactive simulation row keyed by the session's SimulationGuid, so it
        /// needs the session constructor. The row has empty collections, no files on disk and no
        /// SimulationActivity.xml.
        /// </summary>
        public void SaveSimulationToDb(IUnitOfWork unitOfWork, string serverName)
        {
            lock (_localLock)
            {
                var simulation = new Poco.Simulation
                {
                    Id = SessionInfo.SimulationGuid,
                    Active = false,
                    Created = DateTime.UtcNow,
                    Files = new List<Poco.File>(),
                    Name = STANDARDIZED_PATIENT,
                    Participants = new List<Participant>(),
                    Recordings = new List<Recording>(),
                    Instructors = new List<Instructor>(),
                    ServerName = serverName
                };
                unitOfWork.Simulation.Insert(simulation);
                unitOfWork.Save();
            }
        }
        /// <summary>
        /// Looks at the simulation and adds missing logs, snapshot image and SimulationActivity.xml file
        /// </summary>
        public bool CheckAndRecoverSimulation(IUnitOfWork unitOfWork, Simulation simulation)
        {
            // The steps below run in a fixed order: times are corrected before any XML is written,
            // the activity XML exists before the catalog-based steps look for it, and each later
            // step reads what the previous one saved.
            Logger.Instance.LogTrace(LogFilter.Debug, "CheckAndRecoverSimulation(simulationId: {0})", simulation.Id);

            // We don't  want to change or save anything if this is the SimViewServer
            if (SiteConfiguration.IsSimViewer)
            {
                return false;
            }

            // If the SimulationActivity.xml file exists we return false becuase we don't want to recover anything
            if (simulation.Files.SingleOrDefault(x => Protect.IsSameFileName("SimulationActivity.xml", x.OrgPath)) != null)
            {
                // Recovery runs only when SimulationActivity.xml is absent, and the result tells
                // GetSimulationActivityCatalogFromDb whether to reload the simulation.
                return false;
            }
            // Fix file times
            AdjustRecordingTimes(unitOfWork, simulation);
            // Create SimulationActivity.xml file
            CreateOrUpdateSimulationActivityXml(unitOfWork, simulation, true, true);

            // Parse all files and update timestamps
            var parser = new DramevanFileParserHandler(unitOfWork, simulation.Id);
            //Important that we clone, we need Rows property to remain unchanged
            var simulationFiles = simulation.Files.CloneBySerialize().ToList();
            // Each file, including the just-created SimulationActivity.xml, is parsed under its
            // stored OrgPath.
            foreach (var file in simulationFiles)
            {
                parser.ParseFile(file.OrgPath);
            }

            // Add recordings from database to SimulationActivity.xml file
            AddRecordingsToSimulationAcitivtyXml(unitOfWork, simulation.Id);

            // Create EventLog.xml based on comments in the database
            AddCommentsAndUpdateTimestampsEventLog(unitOfWork, simulation.Id);

            // Add snapshot
            AddSnapshot(unitOfWork, simulation.Id, "Snapshot.jpeg", true);

            return true;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Case-sensitive exact matches, plus any name whose base is PatientImage with any
        /// extension, e.g. "PatientImage.png" or "PatientImage.jpg".
        /// </summary>
        private bool isScenarioFile(string orgPath)
        {
            return orgPath == "ScenarioInfo.xml" ||
                                                             orgPath == "ScenarioPatient.xml" ||
                                                             orgPath == "Scenario.xml" ||
                                                             orgPath == "Scenario.xml.cy8" ||
                                                             Path.GetFileNameWithoutExtension(orgPath) == "PatientImage";
        }
        /// <summary>
        /// Converts any failure reading the archive entry into a 500 fault carrying the exception
        /// message.
        /// </summary>
        private Stream GetFileFromSCX(Stream scx, string orgPath)
        {
            try
            {
                return ScxHandler.GetFileFromSCX(scx, orgPath);
            }
            catch (Exception e)
            {
                throw new WebFaultException<WebFaultExceptionMessage>(
                new WebFaultExceptionMessage
                {
                    Id = WebFaultExceptions.ExceptionMessage,
                    Message = e.Message
                }, HttpStatusCode.InternalServerError);
            }
        }
        /// <summary>
        /// Return the session change date
        /// </summary>
        private DateTime getSessionChangeDate(Simulation simulation)
        {
            // Same running maximum as the catalog: latest Updated across all files, or the JSON
            // minimum when there are none, relabeled as UTC.
            DateTime lastChange = DateTimeExtension.JsonMinValue();
            simulation.Files.ToList().ForEach(file =>
            {
                // Changedate for all files
                if (lastChange <= file.Updated)
                {
                    lastChange = file.Updated;
                }
            });
            return DateTime.SpecifyKind(lastChange, DateTimeKind.Utc);
        }
        /// <summary>
        /// Saves a file from a byte array to disk
        /// </summary>
        /// <returns>the file orgname</returns>
        private string SaveFile(Simulation simulation, string pathToSaveFiles, string filename, byte[] content, DateTime newDate)
        {
            var fullPath = CombineWithinFolder(pathToSaveFiles, filename);
            var protectedFilename = Protect.GetProtectedFileName(filename);
            // A lowercase comparison lets "eventlog.xml" match a row stored as "EventLog.xml";
            // SingleOrDefault throws if two rows differ only by case.
            var file = simulation.Files.Where(x => x.OrgPath.ToLowerInvariant().Equals(protectedFilename.ToLowerInvariant())).SingleOrDefault();
            // fallback, check for file with orginal name - legacy, should me migration if used many places
            if(file == null)
            {
                file = simulation.Files.Where(x => x.OrgPath.ToLowerInvariant().Equals(filename.ToLowerInvariant())).SingleOrDefault();
            }

            // New file: the folder is created on demand, the path is validated by
            // CombineWithinFolder above, and CreateNew fails if an unrecorded disk file is already
            // there.
            if (file == null)
            {
                try
                {
                    // Make sure that directory exists.
                    if (!Directory.Exists(pathToSaveFiles))
                    {
                        Directory.CreateDirectory(pathToSaveFiles);
                    }
                    // And save the new file to disk
                    var path = Protect.GetProtectedFileName(fullPath);
                    using (
                        FileStream fileStream = File.Open(path, FileMode.CreateNew, FileAccess.ReadWrite,
                                                          FileShare.ReadWrite))
                    {
                        Stream contentStream = Protect.WriteSimulationFile(
                            Protect.ShouldEncrypt(fullPath), (s) =>
                                {
                                    // The whole array is written in one call into the stream
                                    // returned by Protect.WriteSimulationFile.
                                    s.Write(content, 0, content.Length);
                                }
                            );
                        contentStream.CopyTo(fileStream);
                    }
                    // Added to the tracked collection only; nothing reaches the database until the
                    // caller saves.
                    simulation.Files.Add(new Poco.File
                    {
                        SimulationId = simulation.Id,
                        Updated = newDate,
                        Created = newDate,
                        OrgPath = protectedFilename,
                        ServerPath = path
                    });
                    // The protected name is returned so the caller parses the file under the name
                    // stored in OrgPath.
                    return protectedFilename;
                }
                catch (Exception e)
                {
                    throw new WebFaultException<WebFaultExceptionMessage>(
                    new WebFaultExceptionMessage
                    {
                        Id = WebFaultExceptions.ExceptionMessage,
                        Message = e.Message
                    }, HttpStatusCode.InternalServerError);
                }
            }
            // Update file on disk
            var existingFilename = Protect.GetProtectedFileName(file.ServerPath);

            try
            {
                // Overwrites the existing disk file, or recreates it when only the row remains.
                var fileMode = FileMode.Truncate;
                if (!File.Exists(existingFilename))
                {
                    fileMode = FileMode.CreateNew;
                }
                using (FileStream fileStream = File.Open(existingFilename, fileMode, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    Stream contentStream = Protect.WriteSimulationFile(
                        Protect.ShouldEncrypt(file.ServerPath), (s) =>
                            {
                                s.Write(content, 0, content.Length);
                            }
                        );
                    contentStream.CopyTo(fileStream);
                }
            }
            catch (WebFaultException<WebFaultExceptionMessage> exception)
            {
                throw exception;
            }
            catch (Exception e)
            {
                throw new WebFaultException<WebFaultExceptionMessage>(
                new WebFaultExceptionMessage
                {
                    Id = WebFaultExceptions.ExceptionMessage,
                    Message = e.Message
                }, HttpStatusCode.InternalServerError);
            }


            file.Updated = newDate;
            file.ServerPath = existingFilename;
            // The return value is the protected OrgPath, so rows stored under a legacy plain name
            // are renamed as a side effect.
            file.OrgPath =  Protect.GetProtectedFileName(file.OrgPath);

            return file.OrgPath;
        }

        /// <summary>
        /// Combines a folder and a file name, requiring the result to lie inside the folder
        /// </summary>
        private static string CombineWithinFolder(string folder, string filename)
        {
            // Path.Combine returns filename unchanged when it is rooted; the check below then
            // rejects it because it lies outside the folder.
            var combined = Path.Combine(folder, filename);
            // A trailing separator is appended so a sibling folder sharing the prefix fails the
            // test. Example: base "C:\work\123\" does not match "C:\work\1234\a.xml".
            var basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                           + Path.DirectorySeparatorChar;
            // GetFullPath resolves "..", so folder "C:\work\123" with "..\456\a.xml" gives
            // "C:\work\456\a.xml" and a 400 fault. An empty filename resolves to the folder
            // itself, which lacks the trailing separator and is also rejected.
            if (!Path.GetFullPath(combined).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new WebFaultException<WebFaultExceptionMessage>(
                    new WebFaultExceptionMessage
                    {
                        Id = WebFaultExceptions.ExceptionMessage,
                        Message = "Invalid file name."
                    }, HttpStatusCode.BadRequest);
            }
            return combined;
        }
        #endregion

        #region Recovery Helpers

        /// <summary>
        /// Takes recording start and end times from the DRAMEVAN index page. A zero timestamp becomes
        /// SqlDateTime.MinValue so that it fits a SQL datetime column. Recordings whose file is
        /// missing or unreadable keep their values. Each recording is saved separately.
        /// </summary>
        public void AdjustRecordingTimes(IUnitOfWork unitOfWork, Simulation simulation)
        {
            // ToList iterates over a copy of the collection, so the collection itself is not
            // enumerated while each Save runs.
            simulation.Recordings.ToList().ForEach(recording => 
                {
                    if (File.Exists(recording.PathAndFilename))
                    {
                        IndexPage indexPage = DramevanReader.GetRecordingFileIndexPage(recording.PathAndFilename);
                        if (indexPage != null)
                        {
                            DateTime start;
                            // Non-zero stamps are read as FILETIME values, counts of
                            // 100-nanosecond intervals converted by DateTime.FromFileTimeUtc into
                            // UTC times.
                            if( indexPage.FirstTimeStamp == 0)
                                start = (DateTime)SqlDateTime.MinValue;
                            else
                                start = DateTime.FromFileTimeUtc((long)indexPage.FirstTimeStamp);

                            DateTime end;
                            if( indexPage.LastTimeStamp == 0)
                                end = (DateTime)SqlDateTime.MinValue;
                            else
                                end = DateTime.FromFileTimeUtc((long)indexPage.LastTimeStamp);

                            recording.StartTime = start;
                            recording.EndTime = end;
                            // The whole simulation is marked for update, so the changed recording
                            // is written by the Save that follows.
                            unitOfWork.Simulation.Update(simulation);
                            unitOfWork.Save();
                        }
                    }
                });
        }

        /// <summary>
        /// Ensures SimulationActivity.xml exists and, for an existing file, adds a missing
        /// ServerName element and, if requested, sets Active to true. The file is rewritten only
        /// when something changed.
        /// </summary>
        public void CreateOrUpdateSimulationActivityXml(IUnitOfWork unitOfWork, Simulation simulation, bool setActive, bool recover = false, string description = null)
        {
            lock (_localLock)
            {
                // Check if simulationactivity.xml exists
                Poco.File simulationActivityFile = Protect.GetSimulationFileStruct(simulation.Files, "SimulationActivity.xml");
                if (simulationActivityFile == null)
                {
                    CreateSimulationActivityXml(unitOfWork, simulation, simulation.ServerName, setActive, recover);
                }
                else
                {
                    // It exists so update it if needed
                    XDocument simulationActivity = XDocument.Load(Protect.ReadSimulationFileFromFile(simulationActivityFile.ServerPath));
                    var needToSave = false;
                    // The new element goes right after Description, so Description must be
                    // present; files written by CreateSimulationActivityXml always have it.
                    if (simulationActivity.Root.Element("ServerName") == null)
                    {
                        needToSave = true;
                        simulationActivity.Root.Element("Description").AddAfterSelf(new XElement("ServerName", simulation.ServerName));
                    }
                    if (setActive)
                    {
                        // setActive only ever sets the flag; passing false never clears an
                        // existing Active="true".
                        if (simulationActivity.Root.Attribute("Active") == null)
                        {
                            needToSave = true;
                            simulationActivity.Root.Add(new XAttribute("Active", true));
                        }
                        else if (!Boolean.Parse(simulationActivity.Root.Attribute("Active").Value))
                        {
                            needToSave = true;
                            simulationActivity.Root.Attribute("Active").Value = "true";
                        }
                    }
                    // Unchanged documents are not rewritten, so their Updated time and the catalog
                    // change date stay as they were.
                    if (needToSave)
                    {
                        UpdateSimulationActivityXml(unitOfWork, simulation, simulationActivity, simulationActivityFile);
                    }
                }
            }
        }


        /// <summary>
        /// Builds the initial SimulationActivity.xml: a Simulation root with Created and Active
        /// attributes and the elements SimulationName, an empty Description, ServerName, an
        /// optional ServerId and an empty Recordings container.
        /// </summary>
        private void CreateSimulationActivityXml(IUnitOfWork unitOfWork, Simulation simulation, string serverName, bool setActive, bool recover)
        {
            // Description and Recordings are created empty on purpose: the update path inserts
            // ServerName after Description, and AddRecordingsToSimulationAcitivtyXml adds Device
            // entries under Recordings.
            var doc = new XElement("Simulation",
                                   new XAttribute("Created", DateTime.UtcNow),
                                   new XAttribute("Active", setActive),
                                   new XElement("SimulationName", simulation.Name),
                                   new XElement("Description"),
                                   new XElement("ServerName", serverName));
            // Serverid if available
            var tempGuid = LicenseHelper.GetHardwareId();
            if (tempGuid != null)
            {
                doc.Add(new XElement("ServerId", LicenseHelper.GetHardwareId().ToString()));
            }
            doc.Add(new XElement("Recordings"));
            XDocument xmldoc = new XDocument(doc);
            using (MemoryStream stream = new MemoryStream())
            {
                xmldoc.Save(stream);
                stream.Seek(0, SeekOrigin.Begin);
                // The stream is rewound before AddFile copies it; the file is stored under its
                // protected name, and recover decides whether the session is checked.
                AddFile(unitOfWork, simulation.Id, Protect.GetProtectedFileName("SimulationActivity.xml"), stream, recover);
            }
        }
        
        /// <summary>
        /// Writes a brand-new file into the simulation folder and adds its File row, saving
        /// immediately. It fails if the file already exists on disk, so it suits one-time creation;
        /// overwrites go through PutSimulationActivityFileInDb.
        /// </summary>
        public void AddFile(IUnitOfWork unitOfWork, Guid simulationId, string filename, Stream stream, bool recover = false)
        {
            try
            {
                Logger.Instance.LogTrace(LogFilter.Debug, "AddFile: {0}", filename);
                // Outside recovery, the caller's session must match simulationId, otherwise a 409
                // fault is thrown before anything is written.
                if (!recover)
                {
                    CheckSession(simulationId);
                }
                // CreateDirectory returns the existing directory when it is already there, so this
                // also yields the folder's full path.
                var directory = Directory.CreateDirectory(Path.Combine(SiteConfiguration.WorkingDirectory(unitOfWork),
                                                                       simulationId.ToString()));
                var fullPath = CombineWithinFolder(directory.FullName, filename);
                // Creates any subfolder named in filename, e.g. "Logs\a.xml" needs "Logs".
                Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
                var path = Protect.GetProtectedFileName(fullPath);
                using (
                    FileStream fileStream = File.Open(path, FileMode.CreateNew, FileAccess.ReadWrite,
                                                      FileShare.ReadWrite))
                {
                    // Only encrypted files go through WriteSimulationFile; other content is copied
                    // to disk byte for byte.
                    if (Protect.ShouldEncrypt(fullPath))
                    {
                        Stream contentStream = Protect.WriteSimulationFile(
                            Protect.ShouldEncrypt(fullPath),
                            (s) =>
                                {
                                    stream.CopyTo(s);
                                });
                        contentStream.CopyTo(fileStream);
                    }
                    else
                    {
                        stream.CopyTo(fileStream);
                    }
                }
                var simulation =
                    unitOfWork.Simulation.Get(x => x.Id == simulationId, null, "Files").SingleOrDefault();
                // OrgPath keeps only the file-name part, so "Logs\a.xml" is listed as the
                // protected form of "a.xml", while ServerPath keeps the full protected path.
                simulation.Files.Add(new Poco.File
                {
                    SimulationId = simulationId,
                    OrgPath = Protect.GetProtectedFileName(Path.GetFileName(filename)),
                    ServerPath = path,
                    Created = DateTime.UtcNow,
                    Updated = DateTime.UtcNow
                });
                unitOfWork.Simulation.Update(simulation);
                unitOfWork.Save();
                Logger.Instance.LogTrace(LogFilter.Debug, "AddFile done");
            }
            catch (OutOfMemoryException ex)
            {
                Logger.Instance.LogException(ex, "Exception in AddFile");
            }
            catch (Exception e)
            {
                Logger.Instance.LogException(e, "Exception in AddFile");
                // Other failures are logged and rethrown to the caller.
                throw e;
            }
        }

        /// <summary>
        /// Writes an edited SimulationActivity.xml back through PutSimulationActivityFileInDb,
        /// using the existing row's OrgPath so the update branch is taken.
        /// </summary>
        private void UpdateSimulationActivityXml(IUnitOfWork unitOfWork, Simulation simulation,
                                                 XDocument simulationActivity, Poco.File simulationActivityFile)
        {
            
                // The catalog is fetched only for its change date, which is passed along with the
                // current UTC time as the new Updated value.
                Catalog catalog = GetSimulationActivityCatalogFromDb(unitOfWork, simulation.Id);
                using (MemoryStream stream = new MemoryStream())
                {
                    simulationActivity.Save(stream);
                    stream.Seek(0, SeekOrigin.Begin);
                    PutSimulationActivityFileInDb(unitOfWork, simulation.Id, simulationActivityFile.OrgPath,
                        catalog.ChangeDate, DateTime.UtcNow, stream);
                }
            
        }


        /// <summary>
        /// Rebuilds the Recordings section of SimulationActivity.xml from the database: one Device
        /// element per device, holding a File entry per recording. It also moves the Created time
        /// to the earliest recording start.
        /// </summary>
        public void AddRecordingsToSimulationAcitivtyXml(IUnitOfWork unitOfWork, Guid simulationId)
        {
            lock (_localLock)
            {
                Simulation simulation =
                    unitOfWork.Simulation.Get(x => x.Id == simulationId, null, "Recordings.Device.DeviceProperties").SingleOrDefault();
                Catalog catalog = GetSimulationActivityCatalogFromDb(unitOfWork, simulation.Id);
                // Catalog names are matched case-insensitively; SimulationActivity.xml must be
                // listed or the load below fails.
                String simulationActivityFilename = catalog.PathAndFileNames.SingleOrDefault(x => x.ToLowerInvariant() == "SimulationActivity.xml".ToLowerInvariant());
                XDocument simulationActivity = XDocument.Load(GetSimulationActivityFileFromDb(unitOfWork, simulation.Id, simulationActivityFilename));
                foreach (var recording in simulation.Recordings)
                {
                    // Example: rec1 and rec2 on device A plus rec3 on device B, starting from an
                    // empty container, give Device A with File rec1 and rec2, and Device B with
                    // File rec3. File entries are appended without checking for an existing entry
                    // with the same recording Id.
                    if (simulationActivity.Root.Element("Recordings").Elements("Device").Where(x => x.Attribute("Id").Value == recording.Device.Id.ToString()).Count() == 0)
                    {
                        // Each device must have exactly one brand_name and one mediatype property:
                        // SingleOrDefault().Value fails if either is missing or repeated.
                        // MediaType is stored in lowercase.
                        simulationActivity.Root.Element("Recordings").Add(new XElement("Device",
                                                                                new XAttribute("Id", recording.Device.Id),
                                                                                new XAttribute("DeviceName", recording.Device.DeviceProperties
                                                                                                                                .Where(x => x.Tag == "brand_name")
                                                                                                                                .SingleOrDefault().Value),
                                                                                new XAttribute("MediaType", recording.Device.DeviceProperties
                                                                                                                                .Where(x => x.Tag == "mediatype")
                                                                                                                                .SingleOrDefault().Value.ToLowerInvariant()),
                                                                                                                                
                                                                                new XElement("Files",
                                                                                             new XElement("File",
                                                                                                          new XAttribute("Id", recording.Id),
                                                                                                          new XAttribute("Start", recording.StartTime.ToFileTimeUtc()),
                                                                                                          new XAttribute("End", (recording.EndTime ?? recording.StartTime).ToFileTimeUtc())))));
                    }
                    else
                    {
                        // Start and End are FILETIME numbers, and an open recording with no
                        // EndTime uses its StartTime for both.
                        XElement fileElement = simulationActivity.Root.Element("Recordings").Elements("Device").Where(x => x.Attribute("Id").Value == recording.Device.Id.ToString()).SingleOrDefault().Element("Files");
                        fileElement.Add(new XElement("File",
                                                     new XAttribute("Id", recording.Id),
                                                     new XAttribute("Start", recording.StartTime.ToFileTimeUtc()),
                                                     new XAttribute("End", (recording.EndTime ?? recording.StartTime).ToFileTimeUtc())));
                    }
                }
                if (simulation.Recordings.Count > 0)
                {
                    // The earliest recording start replaces Created both in the XML attribute and
                    // on the simulation row.
                    DateTime start = simulation.Recordings.OrderBy(x => x.StartTime).FirstOrDefault().StartTime;
                    // Change create time
                    simulationActivity.Root.Attribute("Created").SetValue(start);
                    // Change create time in model
                    simulation.Created = start;
                    unitOfWork.Simulation.Update(simulation);
                    unitOfWork.Save();
                }
                using (MemoryStream stream = new MemoryStream())
                {
                    simulationActivity.Save(stream);
                    stream.Seek(0, SeekOrigin.Begin);
                    // The rewritten XML is stored under the catalog's spelling of the name,
                    // matching the existing row.
                    PutSimulationActivityFileInDb(unitOfWork, simulation.Id, simulationActivityFilename, catalog.ChangeDate, DateTime.UtcNow, stream);
                }
            }
        }

        /// <summary>
        /// Loads EventLog.xml, or starts a new log when none exists, merges the simulation's
        /// database comments, fills missing timestamps and writes it back. A new log is created as
        /// a file by the same put call.
        /// </summary>
        public void AddCommentsAndUpdateTimestampsEventLog(IUnitOfWork unitOfWork, Guid simulationId)
        {
            lock (_localLock)
            {
                Catalog catalog = GetSimulationActivityCatalogFromDb(unitOfWork, simulationId);
                var searchTerm = "EventLog.xml".ToLowerInvariant();
                // A case-insensitive search, so "eventlog.xml" in the catalog is also reused.
                string eventLogFile = catalog.PathAndFileNames.Where(x => x.ToLowerInvariant() == searchTerm).FirstOrDefault();
                var log = new Log();
                if (eventLogFile != null)
                {
                    log.FromXmlStream(GetSimulationActivityFileFromDb(unitOfWork, simulationId, eventLogFile));
                }
                else
                {
                    // A new log's session start is the earliest recording start, or the
                    // simulation's Created time when it has no recordings.
                    eventLogFile = "EventLog.xml";
                    var simulation =
                        unitOfWork.Simulation.Get(x => x.Id == simulationId, null, "Recordings").SingleOrDefault();
                    var start = simulation.Created;
                    if (simulation.Recordings.Count > 0)
                    {
                        start = simulation.Recordings.OrderBy(x => x.StartTime).FirstOrDefault().StartTime;
                    }
                    log.SessionDateTime_UTC = new LiquidTechnologies.Runtime.Net40.XmlDateTime(start);
                    log.GeneratedBy = "SIMVIEWSERVER";
                }

                // Comments are added only when this simulation has at least one comment row.
                if (unitOfWork.Comments.GetAll().Where(x => x.SimulationId == simulationId).Count() > 0)
                {
                    DramevanPlayer.Helpers.LogHelper.AddComments(log, unitOfWork.Comments.GetAll()
                                                                                    .Where(x => x.SimulationId == simulationId).ToList());
                }

                // A handler without a session (recovery from the archive) gives no base time: the log's session start is used.
                DramevanPlayer.Helpers.LogHelper.UpdateMissingTimestamps(log, this.SessionInfo?.RecordingStartedServerTime);
                        
                using (MemoryStream stream = new MemoryStream())
                {
                    log.ToXmlStream(stream);
                    stream.Seek(0, SeekOrigin.Begin);
                    // For a new log this name has no File row yet, so
                    // PutSimulationActivityFileInDb creates the file and row and parses it.
                    PutSimulationActivityFileInDb(unitOfWork, simulationId, eventLogFile, catalog.ChangeDate, DateTime.UtcNow, stream);
                }
            }
        }

        /// <summary>
        /// Renders a JPEG thumbnail from the simulation's recordings and records it as a file. If
        /// no recording yields a key frame, nothing is written and no row is added.
        /// </summary>
        public void AddSnapshot(IUnitOfWork unitOfWork, Guid simulationId, string filename, bool recover = false)
        {
            lock (_localLock)
            {
                try
                {
                    Logger.Instance.LogTrace(LogFilter.Debug, "AddSnapshot: {0}", filename);
                    if (!recover)
                    {
                        CheckSession(simulationId);
                    }
                    var directory = Directory.CreateDirectory(Path.Combine(SiteConfiguration.WorkingDirectory(unitOfWork),
                                                                           simulationId.ToString()));
                    // The snapshot path is validated like every other upload, so filename cannot
                    // escape the simulation folder.
                    var fullPath = CombineWithinFolder(directory.FullName, filename);
                    Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
                    if (CreateSnaphot(unitOfWork, simulationId, _thumnNailMovieOffsetPcnt, fullPath))
                    {
                        var simulation =
                            unitOfWork.Simulation.Get(x => x.Id == simulationId, null, "Files").SingleOrDefault();
                        // The row stores the plain file name and the plain full path, unlike
                        // AddFile, which stores protected forms.
                        simulation.Files.Add(new Poco.File
                        {
                            SimulationId = simulationId,
                            OrgPath = Path.GetFileName(filename),
                            ServerPath = fullPath,
                            Created = DateTime.UtcNow,
                            Updated = DateTime.UtcNow
                        });



                        unitOfWork.Simulation.Update(simulation);
                        unitOfWork.Save();
                    }
                    Logger.Instance.LogTrace(LogFilter.Debug, "AddSnapshot done");
                }
                catch (DllNotFoundException e)
                {
                    // The key-frame library (dramevanKeyFrames.dll) is Windows-only: without it the session has no snapshot
                    LoggerManager.LogException(e);
                }
                catch (Exception e)
                {
                    Logger.Instance.LogException(e, "Exception in AddSnapshot");
                    throw e;
                }
            }
        }


        /// <summary>
        /// Throws 409 Conflict when the handler has no session or its session is for another
        /// simulation; otherwise only a trace is logged.
        /// </summary>
        private void CheckSession(Guid simulationId)
        {
            if (SessionInfo == null)
            {
                throw new WebFaultException<WebFaultExceptionMessage>(new WebFaultExceptionMessage
                {
                    Id = WebFaultExceptions.NoActiveSession,
                    Message = AppResources.SimulationNoActiveSessionErrorMessage
                }, HttpStatusCode.Conflict);
            }
            if (SessionInfo.SimulationGuid != simulationId)
            {
                throw new WebFaultException<WebFaultExceptionMessage>(new WebFaultExceptionMessage
                {
                    Id = WebFaultExceptions.SessionIdNotMatchingCurrentSession,
                    Message = AppResources.SimulationSessionIdDoesNotMatchErrorMessage
                }, HttpStatusCode.Conflict);
            }
            Logger.Instance.LogTrace(LogFilter.Debug,
                                     String.Format("Session with id {0} matched to current session", simulationId));
        }


        /// <summary>
        /// Returns true once jpegFile exists, writing it from the first key frame that decodes and
        /// saves. Recordings are tried in DeviceId order, so the lowest device with a usable frame
        /// supplies the thumbnail.
        /// </summary>
        private bool CreateSnaphot(IUnitOfWork unitOfWork, Guid simulationId, int pcntPos, string jpegFile)
        {
            // An existing JPEG counts as success and is left as it is.
            if (File.Exists(jpegFile))
            {
                return true;
            }

            Simulation simulation = unitOfWork.Simulation.Get(x => x.Id == simulationId, null, "Recordings").SingleOrDefault();
            foreach (var rec in simulation.Recordings.OrderBy(x => x.DeviceId))
            {
                string DramevanFile = rec.PathAndFilename;
                List<byte[]> KeyFrameBitmaps = null;


                // numBitmaps goes in as 1 and is replaced by the count the native call returns;
                // bitmapLen is the byte length shared by every returned frame.
                int numBitmaps = 1;
                int bitmapLen;

                IntPtr MyPtr = GetKeyFrameBitmaps(DramevanFile, pcntPos, ref numBitmaps, out bitmapLen);

                // A zero count or length means the recording gave no frames, and the next
                // recording is tried.
                if (numBitmaps > 0 && bitmapLen > 0)
                {
                    IntPtr[] MyPtrArray = new IntPtr[numBitmaps];
                    // The returned pointer addresses an array of numBitmaps frame pointers; each
                    // frame is copied into a managed array of bitmapLen bytes.
                    Marshal.Copy(MyPtr, MyPtrArray, 0, numBitmaps);
                    KeyFrameBitmaps = new List<byte[]>();
                    for (int ndx = 0; ndx < numBitmaps; ndx++)
                    {
                        byte[] MyBmp = new byte[bitmapLen];
                        Marshal.Copy(MyPtrArray[ndx], MyBmp, 0, bitmapLen);
                        KeyFrameBitmaps.Add(MyBmp);
                    }

                    // Called only after every frame has been copied, because it releases the
                    // native buffers those pointers refer to.
                    FreeBitmapData();
                }

                if (KeyFrameBitmaps != null)
                {
                    for (int i = 0; i < KeyFrameBitmaps.Count; i++)
                    {
                        var memStr = new MemoryStream(KeyFrameBitmaps[i]);
                        // GDI+ requires the source stream to stay open for the Bitmap's lifetime,
                        // which is why the stream is closed only after both images are disposed.
                        var orgImage = new Bitmap(memStr);
                        // Scaled to a fixed 290x163 thumbnail by resizeImage, which crops the
                        // source to that aspect ratio first.
                        var fileImage = (Bitmap)resizeImage(orgImage, new Size(290, 163));
                        // Each frame overwrites the same JPEG path; the existence check below ends
                        // the loop after the first successful save.
                        fileImage.Save(string.Format("{0}", jpegFile),
                                      ImageFormat.Jpeg);
                        fileImage.Dispose();
                        orgImage.Dispose();
                        memStr.Close(); 

                        if (File.Exists(jpegFile))
                        {
                            return true;
                        }
                    }
                }
            }
            // No recording produced a frame, so no file was written and AddSnapshot adds no row.
            return false;
        }

        /// <summary>
        /// The string is marshaled with the default ANSI conversion. Both native imports resolve
        /// only where the library can load; AddSnapshot logs a missing DLL and goes on without a
        /// snapshot.
        /// </summary>
        [DllImport("dramevanKeyFrames.dll")]
        static extern IntPtr GetKeyFrameBitmaps(string dramevanFile, int pcntPos, ref int numBitmaps, out int bitmapLen);

        /// <summary>
        /// Releases the buffers returned by the last GetKeyFrameBitmaps call.
        /// </summary>
        [DllImport("dramevanKeyFrames.dll")]
        static extern void FreeBitmapData();

        /// <summary>
        /// Crops a horizontal band from the middle of the image to match the target aspect ratio
        /// and draws it scaled into a new bitmap of the target size.
        /// </summary>
        private static System.Drawing.Image resizeImage(Image imgToResize, Size size)
        {
            double OriginalAsLandscape = (double)imgToResize.Width / (double)imgToResize.Height;

            double NewTargetAsLandscape = (double)size.Width / (double)size.Height;

            // Example: 640x480 into 290x163 gives 1.333 / 1.779 ≈ 0.749. For sources wider than
            // the target ratio the value exceeds 1, so StartH turns negative and the band is
            // taller than the image.
            double SizingRatio = OriginalAsLandscape / NewTargetAsLandscape;

            // Continuing 640x480: 480 / 2 is 240 by integer division, and 240 × (1 − 0.749) ≈ 60,
            // so the band starts 60 rows down.
            int StartH = (int)(imgToResize.Height / 2 * (1.0 - SizingRatio));

            // 480 × 0.749 ≈ 359 rows high; the band runs from row 60 to 419, centred vertically.
            int NewH = (int)(imgToResize.Height * SizingRatio);


            Rectangle dstRect = new Rectangle(0, 0, size.Width, size.Height);

            // The band keeps the full width, so only the height is cropped; 640x359 is scaled down
            // into 290x163.
            Rectangle srcRect = new Rectangle(0, StartH, imgToResize.Width, NewH);

            Bitmap b = new Bitmap(size.Width, size.Height);

            var g = Graphics.FromImage(b);

            // Bicubic interpolation gives the smoothest result of the GDI+ modes when shrinking
            // the band.
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            g.DrawImage(imgToResize, dstRect, srcRect, GraphicsUnit.Pixel);

            g.Dispose();

            return (System.Drawing.Image)b;

        }



        #endregion
    }
}
