/*
 * Evaluates machine health for the web front end: free space on the drive that holds recordings,
 * and whether a graphics card, a current driver and the CUDA encoder are available.
 * GetNotifications samples these checks once and builds a fixed list of candidate notifications
 * whose IsShown delegates close over the sampled values. SystemNotifications,
 * ActiveSystemNotifications and HasSystemNofications each rebuild that list and keep the entries
 * whose predicate holds. Disk space results are cached per request in HttpContext.Items, and the
 * working directory used to locate the drive is held in the runtime cache for an hour.
 */
using Dramevan.Repositories.Interfaces;
using Dramevan.Shared;
using dramevanWorkerManager;
using Unity;
using System;
using System.IO;
using System.Collections.Generic;
using System.Web;
using System.Linq;

namespace Dramevan.Web.Helpers
{
    public class SystemHealthHelper
	{
        #region Cached Constants
        /// <summary>
        /// One megabyte in bytes (2^20), so 400 * MB is 419,430,400 bytes.
        /// </summary>
        private const Int32 MB = 1048576;
        internal const Int32 DEFAULT_PERCENTAGEFULL = 70;
        internal const Int64 DEFAULT_FREESPACE_THRESHOLD_START = 400 * MB; //400MB
        internal const Int64 DEFAULT_FREESPACE_THRESHOLD_STOP = 350 * MB; //350MB
        #endregion

        #region Notifications
        /// <summary>
        /// All checks run eagerly here, before any IsShown delegate is invoked, so every delegate
        /// in one list sees the same snapshot; each call repeats the driver queries.
        /// </summary>
        private static List<Notification> GetNotifications()
        {            
            Boolean isSimViewer = SiteConfiguration.IsSimViewer;
            Boolean isSpaceOk = IsSpaceOk;
            Boolean isCudaPresent = IsCudaPresent();
            Boolean isNvidiaDriverUpToDate = IsNVidiaDriverUptodate();
            Boolean isNvidiaGraphicsCardPresent = IsNvidiaGraphicsCardPresent();

            // The two RunningLowOnDiskSpace entries share an Id, but their predicates differ only
            // in isSimViewer, so at most one is shown; the non-viewer entry also points at the
            // Simulation controller's CleanUpSimulation action.
            List<Notification> notifications = new List<Notification>()
            {
                new Notification()
                {
                    Id = NotificationType.CudaMissingIncompatible,                                        
                    IsShown = () =>
                    {                        
                        // Shown when a card and a current driver are present but the encoder state
                        // query returns -1.
                        return (isNvidiaGraphicsCardPresent && isNvidiaDriverUpToDate && !isCudaPresent);//show even in simviewer mode
                    },
                    Message = AppResources.Notifications_CudaMissingNotificationMessage,
                    ActionText = AppResources.Notifications_CudaMissingActionNotificationMessage,                    
                    ActionUrl = "https://developer.nvidia.com/cuda-toolkit-42-archive",
                },
                new Notification()
                {
                    Id = NotificationType.CudaDriverTooOld,                    
                    IsShown = () => { return (isNvidiaGraphicsCardPresent && !isNvidiaDriverUpToDate);/*show even in simviewer mode */ },
                    Message =AppResources.Notifications_NVidiaDriverTooOldNotificationMessage,
                    ActionText = AppResources.Notifications_NVidiaDriverActionNotificationMessage,
                    ActionUrl = @"http://www.nvidia.com/Drivers",
                },
                new Notification()
                {
                    Id = NotificationType.RunningLowOnDiskSpace,
                    IsShown = () => { return (isSimViewer && !isSpaceOk); },
                    Message = AppResources.Notifications_RunningLowDiskSpaceNotificationMessage,
                    ActionText = AppResources.Notifications_LowDiskActionNotificationMessage,
                },
                new Notification()
                {
                    Id = NotificationType.RunningLowOnDiskSpace,
                    IsShown = () => { return (!isSimViewer && !isSpaceOk); },
                    Message = AppResources.Notifications_RunningLowDiskSpaceNotificationMessage,
                    ActionText = AppResources.Notifications_LowDiskActionNotificationMessage2,
                    Action = "CleanUpSimulation",
                    Controller = "Simulation"
                },
            };

            return notifications;
        }


        /// <summary>
        /// The drive comes from the session's recording path when there is one, otherwise from the
        /// configured working directory; only the path root is used, so "D:\Sims\rec" gives drive
        /// "D:\".
        /// </summary>
        public static DriveInfo DriveInfo
        {
            get
            {
                ISimulationManager simManager = Bootstrapper.Container.Resolve<ISimulationManager>();
                String path = string.Empty;
                if (simManager.SessionInfo != null && !String.IsNullOrEmpty(simManager.SessionInfo.RecordingPath))
                {
                    path = simManager.SessionInfo.RecordingPath;
                }
                else
                {
                    // A cache hit avoids resolving a unit of work and reading the configuration on
                    // every call.
                    var root = System.Web.HttpRuntime.Cache.Get("workingDirectory");
                    if (root == null)
                    {
                        var unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
                        path = SiteConfiguration.WorkingDirectory(unitOfWork);

                        //cache for an hour (one request should take at most a few seconds):
                        System.Web.HttpRuntime.Cache.Insert("workingDirectory", path, null, System.DateTime.Now.AddHours(1), TimeSpan.Zero);
                    }
                    else
                    {
                        path = root.ToString();
                    }
                }
                //create the relevant drive:
                return new DriveInfo(Path.GetPathRoot(path));
            }
        }


        public static Double GetPercentageFreeDiscSpace()
        {
            // Computes the used share of the drive in whole percent with unsigned integer
            // division: 100 GB total and 25 GB free gives 100*75/100 = 75, and any fraction is
            // dropped before conversion to Double.
            return (100UL * (UInt64)(DriveInfo.TotalSize - DriveInfo.AvailableFreeSpace)) / (UInt64)DriveInfo.TotalSize;
        }

        public static Int64 GetAmountFreeDiscSpace()
        {
            return DriveInfo.AvailableFreeSpace;
        }

        public static Int32 CudaEncoderState()
        {

                return dramevanWorkerManager.MediaConfiguration.DirectShowDeviceDatabase.GetCudaEncoderState();
        }

        public static Boolean IsCudaPresent()
        {
            // Only -1 from the encoder state query counts as absent; any other value counts as
            // present.
            return (CudaEncoderState() != -1);
        }

        public static Boolean IsNvidiaGraphicsCardPresent()
        {
            int driverState = dramevanWorkerManager.MediaConfiguration.DirectShowDeviceDatabase.CheckNVidiaGraphicsDriver();
            // A negative driver state means no card; zero means up to date, so a positive state is
            // a card with an outdated driver.
            return (driverState >= 0);
        }
        public static Boolean IsNVidiaDriverUptodate()
        {
            int driverState = dramevanWorkerManager.MediaConfiguration.DirectShowDeviceDatabase.CheckNVidiaGraphicsDriver();
            // Only a state of exactly 0 counts as up to date.
            return (driverState == 0);
        }

        // Mono runs WCF operations (the web service's record start and status) without the request's HttpContext: then nothing is cached.
        private static System.Collections.IDictionary Items => HttpContext.Current != null ? HttpContext.Current.Items : new System.Collections.Hashtable();

        public static Boolean IsSpaceOk
        {
            get
            {
                // Cached per request in HttpContext.Items when there is one.
                Boolean? isSpaceOk = (Boolean?)Items["isSpaceOk"];
                // A missing key means the value has not been computed yet; without an HttpContext,
                // Items is a fresh Hashtable, so the value is recomputed on every access.
                if (!isSpaceOk.HasValue)
                {
                    var amountFreeDiscSpace = GetAmountFreeDiscSpace();
                    // Space is OK when free bytes are at or above FreeSpaceFullThreshold; equality
                    // counts as OK.
                    Items["isSpaceOk"] = isSpaceOk = (amountFreeDiscSpace >= SiteConfiguration.FreeSpaceFullThreshold);
                }
                return isSpaceOk.Value;
                
            }
        }
        public static Boolean IsFreeSpaceBelowRecordingThreshold
        {
            get
            {                
                Boolean? isSpaceBelowThreshold = (Boolean?)Items["IsSpaceBelowThreshold"];
                if (!isSpaceBelowThreshold.HasValue)
                {   
                    var amountFreeDiscSpace = GetAmountFreeDiscSpace();
                    // True when free space is at or above FreeSpaceThresholdStartRecording; it is
                    // cached under its own key, independently of IsSpaceOk.
                    Items["IsSpaceBelowThreshold"] = isSpaceBelowThreshold = (amountFreeDiscSpace >= SiteConfiguration.FreeSpaceThresholdStartRecording);
                }
                return isSpaceBelowThreshold.Value;
            }
        }

        public static List<String> SystemNotifications
        {
            get
            {

                // Each shown notification is rendered through its ToHtml method.
                return GetNotifications().FindAll(x => x.IsShown()).ConvertAll(x => x.ToHtml());
            }
        }

        public static List<Notification> ActiveSystemNotifications
        {
            get
            {
                var notifications = GetNotifications().Where(x => x.IsShown()).ToList();
                return notifications;
            }
        }

        public static Boolean HasSystemNofications
        {
            get
            {
                // Exists stops at the first shown entry, but GetNotifications has already run
                // every check.
                return GetNotifications().Exists(x => x.IsShown());
            }
        }

        #endregion
    }
}
