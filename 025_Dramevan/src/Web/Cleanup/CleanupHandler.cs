/*
 * Deletes simulations and their data in the background. Cleanup starts at most one task at a time,
 * guarded by a static flag under a lock; the task checks that no Entity Framework migrations are
 * pending and then selects the simulations to remove. Each removal first deletes the simulation's
 * files, recordings, instructors and participants from the database through a unit of work
 * resolved from the Unity container. It saves, and only then queues a thread-pool item that
 * removes the physical files and recordings from disk, skipping any folder that another
 * simulation's files or recordings still point into. Shutdown cancels the token handed to the
 * task, and DeleteSimulation runs the same removal for one simulation by ID.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dramevan.Repositories;
using Dramevan.Repositories.Migrations;
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using Unity;

namespace Dramevan.Web.Cleanup
{
    public class CleanupHandler
    {
        /// <summary>
        /// Minimum gap in minutes that DoCleanup requires between _lastRun and the current time.
        /// </summary>
        private const int CLEANUPINTERVAL_INMINUTES = 60;
        /// <summary>
        /// Set under lockObj by Cleanup and cleared in the task's finally block, so a second
        /// Cleanup call while one is running returns at once.
        /// </summary>
        private static bool CleanupIsRunning = false;
        
        /// <summary>
        /// Age in hours after which an inactive simulation is removed regardless of server
        /// settings.
        /// </summary>
        private const int FRAGMENT_TIMELIMIT = 48;

        private static object lockObj = new object();

        private static CancellationTokenSource _cancellationToken;
        /// <summary>
        /// Starts far in the past so the interval check in DoCleanup passes on the first run.
        /// </summary>
        private static DateTime _lastRun = new DateTime(2000, 01, 01, 0, 0, 0);
        private static int? _currentTaskID = null;

        public static void Cleanup()
        {
            // The check and the set happen together inside the lock, so two concurrent callers
            // can't both see false and both start a task.
            lock (lockObj)
            {
                if (CleanupIsRunning)
                {
                    return;
                }
                CleanupIsRunning = true;
            }
            _cancellationToken = new CancellationTokenSource();            
            // The token given to StartNew only keeps the task from starting if cancellation comes
            // first; the task body does not check it.
            Task.Factory.StartNew(() =>
                                  {
                                      if (_currentTaskID != System.Threading.Tasks.Task.CurrentId)
                                      {
                                          _currentTaskID = System.Threading.Tasks.Task.CurrentId;
                                      }                
                                      try
                                      {
                                          var _migrator = new DbMigrator(new Dramevan.Repositories.Migrations.Configuration());                
                                          // Cleanup runs only when every migration has been
                                          // applied to the database; with any pending, the task
                                          // ends without deleting.
                                          if (_migrator.GetPendingMigrations().Count() == 0)
                                          {
                                              DoCleanup();
                                          }
                                      }
                                      finally
                                      {
                                          // Reset in finally so an exception from the migrator or
                                          // DoCleanup doesn't leave the flag set and block later
                                          // Cleanup calls.
                                          CleanupIsRunning = false;
                                      }
                                      return;
                                  }, _cancellationToken.Token);        
        }

        public static void Shutdown()
        {
            if (_cancellationToken != null)
            {
                _cancellationToken.Cancel();
            }
        }

        /// <summary>
        /// A null or Guid.Empty ID, an unresolved unit of work or an unknown ID each end the call
        /// without doing anything.
        /// </summary>
        public static void DeleteSimulation(Guid? simulationId = null)
        {
            if (simulationId == null || simulationId == Guid.Empty)
            {
                return;
            }

            var _unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
            if (_unitOfWork == null)
            {
                return;
            }
            // Loads every simulation with its related collections and filters in memory;
            // SingleOrDefault throws if two simulations match the ID.
            var simulations = _unitOfWork.Simulation.GetAll(new[] { "Recordings", "Files", "Participants", "Instructors" });
            var simulation = simulations.Where(x => x.Id == simulationId).SingleOrDefault();
            if (simulation != null)
            {
                DeleteSimulation(simulation, unitOfWork: _unitOfWork);
            }
        }

        private static void DoCleanup()
        {
            // Example: with _lastRun at 10:00, simulations are cleaned only when the current local
            // time is after 11:00.
            if (((_lastRun.Add(TimeSpan.FromMinutes(CLEANUPINTERVAL_INMINUTES)) < DateTime.Now)))
            {
                CleanupSimulations();
            }
        }

        private static void CleanupSimulations()
        {
            var _unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
            if (_unitOfWork == null)
            {
                return;
            }
            var serverConfig = _unitOfWork.ServerConfig.Get().FirstOrDefault();

            // Only read when useServerDays is true, which requires a configured non-negative day
            // count.
            int serverDays = -1000;
            bool useServerDays = false;

            // Only the first server config row counts. Days of 0 is accepted and makes every
            // active, non-favorite simulation created before now eligible.
            if (serverConfig != null && serverConfig.DeleteDataOlderThan && serverConfig.Days >= 0)
            {
                serverDays = serverConfig.Days;
                useServerDays = true;
            }
            
            var simulations = _unitOfWork.Simulation.GetAll(new[] { "Recordings", "Files", "Participants", "Instructors" });

            // A simulation is removed if it is inactive and at least 48 hours old, or, when server
            // days apply, if it is active, not a favorite and older than Days. Example: with Days
            // = 30, an active non-favorite created 31 days ago is removed, while an inactive one
            // created 10 hours ago stays until 48 hours have passed.
            var RemoveList = simulations.Where(x => (((((DateTime.UtcNow - x.Created).TotalHours >= FRAGMENT_TIMELIMIT) && (!x.Active))) || (((useServerDays && x.Active)) && !x.Favorite && ( x.Created.AddDays(serverDays) < DateTime.UtcNow ))));
            foreach (Simulation simulation in RemoveList)
            {
                DeleteSimulation(simulation, _unitOfWork);
            }
        }

        /// <summary>
        /// Carries the detached simulation copy and the snapshots of all files and recordings to
        /// the thread-pool callback as its single object state.
        /// </summary>
        protected struct AsyncDelete
        {
            public Simulation simulation;
            public List<Poco.File> files;
            public List<Recording> recordings;
        }

        /// <summary>
        /// Thread
        /// </summary>
        /// <param name="state"></param>
        protected static void AsyncDeletePhysical(object state)
        {
            // Runs on a thread-pool thread; any exception is logged here rather than escaping the
            // callback.
            try
            {
                var delete = (AsyncDelete)state;
                var foldersToDelete = new List<string>();
                // File deletion only collects the files folder into foldersToDelete; recordings
                // clean up their own folder inside DeletePhysicalRecordings.
                DeletePhysicalFiles(delete.simulation, delete.files, ref foldersToDelete);
                DeletePhysicalRecordings(delete.simulation, delete.recordings);

                DirectoryInfo dir;
                foreach (string folder in foldersToDelete)
                {
                    dir = new DirectoryInfo(folder);
                    // A collected folder is removed, with its subfolders, only when no files
                    // remain anywhere beneath it.
                    if (dir.EnumerateFiles("*.*", SearchOption.AllDirectories).Count() == 0)
                    {
                        dir.Delete(recursive: true);
                    }
                }
            }
            catch (Exception ex)
            {
                CSharp.Library.Log.Logger.Instance.LogException(ex);
                Helpers.LoggerManager.LogException(ex);
            }
        }

        private static void DeleteSimulation(Simulation simulation, IUnitOfWork unitOfWork)
        {
            // Builds a separate Simulation holding just the ID and arrays of its files and
            // recordings, so the background deletion does not rely on the entity removed below.
            var delete = new AsyncDelete();
            delete.simulation = new Simulation();
            delete.simulation.Id = simulation.Id;

            // Get Lists before delete
            delete.simulation.Files = simulation.Files != null ? simulation.Files.ToArray() : null;
            delete.simulation.Recordings = simulation.Recordings != null ? simulation.Recordings.ToArray() : null;

            // Snapshots of every file and recording, across all simulations, let the physical
            // deletion see whether another simulation uses the same folder.
            delete.files = unitOfWork.Files.GetAllNoTracking().ToList();
            delete.recordings = unitOfWork.Recordings.GetAllNoTracking().ToList();

            try
            {
                // Children are deleted before the simulation itself and saved in one Save call.
                // Disk deletion is queued only after Save succeeds, so a database failure leaves
                // the files in place.
                DeleteDBFiles(simulation, unitOfWork);
                DeleteDBRecordings(simulation, unitOfWork);
                DeleteDBInstructors(simulation, unitOfWork);
                DeleteDBParticipants(simulation, unitOfWork);
                unitOfWork.Simulation.Delete(simulation);
                unitOfWork.Save();
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(AsyncDeletePhysical), delete);
            }
            catch (Exception ex)
            {
                CSharp.Library.Log.Logger.Instance.LogException(ex, Shared.AppResources.CleanupHandler_CleanupSimulationsErrorMessage);
                Helpers.LoggerManager.LogException(ex);
            }
        }

        private static bool DeletePhysicalFiles(Simulation simulation, List<Poco.File> fileList, ref List<string> foldersToDelete)
        {
            if (simulation.Files != null && simulation.Files.Count > 0)
            {
                // The folder comes from the first file's ServerPath alone, and that folder is
                // treated as holding all of this simulation's files.
                var folderPath = Path.GetDirectoryName(simulation.Files.FirstOrDefault().ServerPath);
                var folder = new DirectoryInfo(folderPath);
                if (folder.Exists)
                {
                    // If any file from another simulation has a path starting with this folder,
                    // nothing in it is deleted and the folder is not collected.
                    var list = fileList.Select(x => x).Where(y => y.SimulationId != simulation.Id && y.ServerPath.StartsWith(folderPath)).ToList();
                    if (list != null && list.Count() == 0)
                    {
                        try
                        {
                            foreach (var file in simulation.Files)
                            {
                                System.IO.File.Delete(file.ServerPath);
                            }
                            if (!foldersToDelete.Contains(folderPath))
                            {
                                foldersToDelete.Add(folderPath);
                            }
                            
                        }
                        catch(Exception ex)
                        {
                            CSharp.Library.Log.Logger.Instance.LogException(ex, Shared.AppResources.CleanupHandler_DeleteFilesErrorMessage);
                            Helpers.LoggerManager.LogException(ex);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private static void DeleteDBFiles(Simulation simulation, IUnitOfWork unitOfWork)
        {
            // Collects IDs from a no-tracking query and deletes each one through the repository by
            // ID.
            var list = unitOfWork.Files.GetAllNoTracking().Where(y => y.SimulationId == simulation.Id).Select(x => x.Id).ToList();
            foreach (var item in list)
            {
                unitOfWork.Files.Delete(item);
            }
        }

        private static bool DeletePhysicalRecordings(Simulation simulation, List<Recording> recordingList)
        {
            if (simulation.Recordings != null && simulation.Recordings.Count > 0)
            {
                // Check if folder is used by other simulation
                var folderPath = Path.GetDirectoryName(simulation.Recordings.FirstOrDefault().PathAndFilename);
                var folder = new DirectoryInfo(folderPath);
                if (folder.Exists)
                {
                    // Same shared-folder check as for files, run against the recordings snapshot.
                    var list = recordingList.Select(x => x).Where(y => y.SimulationId != simulation.Id && y.PathAndFilename.StartsWith(folderPath)).ToList();
                    if (list != null && list.Count() == 0)
                    {
                        try
                        {
                            foreach (var rec in simulation.Recordings)
                            {
                                System.IO.File.Delete(rec.PathAndFilename);
                            }

                            // Unlike the files folder, the recordings folder is removed right away
                            // once it holds no files.
                            if (folder.EnumerateFiles("*.*", SearchOption.AllDirectories).Count() == 0)
                            {
                                folder.Delete(recursive: true);
                            }                            
                        }
                        catch (Exception ex)
                        {
                            CSharp.Library.Log.Logger.Instance.LogException(ex, Shared.AppResources.CleanupHandler_DeleteRecordingsErrorMessage);
                            Helpers.LoggerManager.LogException(ex);
                            // On any failure while deleting, the exception is logged and false is
                            // returned; deletions already done earlier in the loop stay done.
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private static void DeleteDBRecordings(Simulation simulation, IUnitOfWork unitOfWork)
        {
            var list = unitOfWork.Recordings.GetAllNoTracking().Where(y => y.SimulationId == simulation.Id).Select(x=>x.Id).ToList();
            Recording rec;
            foreach (var item in list)
            {
                var recid = item;
                // Each recording is looked up again by ID through the repository, so the entity
                // that gets deleted is the one the unit of work tracks.
                rec = unitOfWork.Recordings.Find(x => x.Id == recid).Single();
                if (rec != null)
                {
                    unitOfWork.Recordings.Delete(rec);
                }
            }
        }

        private static void DeleteDBInstructors(Simulation simulation, IUnitOfWork unitOfWork)
        {
            // Copied to a list so deleting instructors doesn't change the collection being
            // iterated; this uses the Instructors loaded with the simulation.
            var instructorList = simulation.Instructors.ToList();
            foreach (Instructor instr in instructorList)
            {
                unitOfWork.Instructor.Delete(instr);                
            }
        }

        private static void DeleteDBParticipants(Simulation simulation, IUnitOfWork unitOfWork)
        {
            // Participants are found by SimulationId and deleted by ID, as files are.
            var list = unitOfWork.Participant.GetAllNoTracking().Where(y => y.SimulationId == simulation.Id).Select(y=>y.Id).ToList();
            foreach (int item in list)
            {
                unitOfWork.Participant.Delete(item);
            }
        }
    }
}
