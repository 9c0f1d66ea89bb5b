/*
 * Keeps two thread-shared lists of devices found over mDNS: simulator servers and patient
 * monitors. It rebuilds them from a Bonjour browser whenever the browser reports a change and also
 * every ten seconds on a timer. Start subscribes to the browser, connects it, starts the timer and
 * runs one update at once, and Stop undoes those steps. Update holds the lock on the server list
 * while it reads the browser's entries. Entries whose key contains the simventures type go into
 * the server list, and entries with the http type whose full name contains "PatientMonitor" go
 * into the monitor list. Readers get copies taken under the same locks.
 */
using System;
using System.Collections.Generic;
using CSharp.Library.Log;
using System.Threading;

using MDNSServices;

namespace Dramevan.Web.Helpers.Discovery
{
    public class BonjourDiscovery
    {
        #region Public enums and consts

        public enum StartActionEnum
        {
            AlreadyStarted,
            StartSimManBabyLinkBox,
            StartSimPadLinkBox,
            SelectVirtual,
            StartVirtual,
        }

        /// <summary>
        /// Each constant is used twice: it tells the browser what to look for, and it is the
        /// substring that sorts ServiceList keys into servers or monitors.
        /// </summary>
        public const string SimVenturesMDNSServiceName = "_simventures._tcp";
        public const string HttpMDNSServiceName = "_http._tcp";

        #endregion


        private const int MaxWaitForServerStartupMsec = 45000;


        /// <summary>
        /// the different types of software version differences out there
        /// </summary>
        private enum VersionDifference
        {
            /// <summary>
            /// This occurs when the version jump is starting with a number change in the 
            /// build of the version - for example V3.0.0 => V4.0.0.
            /// </summary>
            Major = 0,
            /// <summary>
            /// This occurs when the version jump is starting with a change in the minor
            /// revision of the version - for example V3.0.0 => V3.1.0
            /// </summary>
            Minor,
            /// <summary>
            /// There is no version difference
            /// </summary>
            None,
        }

        private Bonjour bonjourDetection;
        private System.Timers.Timer updateTimer;

        #region events

        public event System.Action ServicesChanged;

        public event System.Action SearchCompleted;
        #endregion

        private void RaiseSimulatorChanged()
        {
            if (ServicesChanged != null)
            {
                ServicesChanged();
            }
        }

        private void RaiseSearchCompleted()
        {
            if (SearchCompleted != null)
            {
                SearchCompleted();
            }
        }


        /// <summary>
        /// Returns a snapshot copied under the lock, so callers can enumerate while the timer or a
        /// browser event rebuilds the list.
        /// </summary>
        public List<MDNSServices.MDNSServiceItem> Services
        {
            get
            {
                lock (_services)
                {
                    var retVal = new List<MDNSServices.MDNSServiceItem>(_services);

                    return retVal;
                }
            }
        }

        /// <summary>
        /// Same snapshot approach as Services, under the monitor list's own lock.
        /// </summary>
        public List<MDNSServices.MDNSServiceItem> PatientMonitors
        {
            get
            {
                lock (_patientMonitors)
                {
                    var retVal = new List<MDNSServices.MDNSServiceItem>(_patientMonitors);

                    return retVal;
                }
            }
        }
        
        /// <summary>
        /// true if discovery has been started; false, if it has not
        /// </summary>
        public bool IsStarted { get; set; } 

        /// <summary>
        /// Both lists are used as their own lock objects, so these fields must never be reassigned.
        /// </summary>
        private List<MDNSServices.MDNSServiceItem> _services = new List<MDNSServices.MDNSServiceItem>();
        private List<MDNSServices.MDNSServiceItem> _patientMonitors = new List<MDNSServices.MDNSServiceItem>();

        public BonjourDiscovery()
        {
			// Timer ticks run on a thread-pool thread and can overlap with browser-raised updates;
			// the locks in Update serialize them.
			updateTimer = new System.Timers.Timer();
			updateTimer.Interval = 10000.0;
			updateTimer.Elapsed += (s,e) =>Update();
			
			var serviceNames=new List<string>();
			// In SimViewer mode only http services are browsed, so the server list stays empty and
			// only patient monitors can be found.
			if (!SiteConfiguration.IsSimViewer)
			{
				serviceNames.Add(SimVenturesMDNSServiceName);
			}
			serviceNames.Add(HttpMDNSServiceName);
			bonjourDetection = new Bonjour(serviceNames);			
        }

        /// <summary>
        /// Each call adds another pair of handlers, so Start should be paired with Stop before it
        /// is called again.
        /// </summary>
        public void Start()
        { 
            bonjourDetection.Changed += new Action(this.UpdateBonjour);
            bonjourDetection.SearchCompleted += new Action(this.RaiseSearchCompleted);
            // The result of Connect is not checked here; on failure ServiceList is empty, so
            // updates simply find nothing.
            bonjourDetection.Connect();
            updateTimer.Start();
            Update();

            IsStarted = true;
        }

        /// <summary>
        /// Disabling the timer first keeps periodic updates from running against a browser that is
        /// being disconnected.
        /// </summary>
        public void Stop()
        {
            updateTimer.Enabled = false;
          
            bonjourDetection.Changed -= new Action(this.UpdateBonjour);
            bonjourDetection.SearchCompleted -= new Action(this.RaiseSearchCompleted);
            bonjourDetection.Disconnect();

            IsStarted = false;
        }

        private void StartBonjourOnly()
        {
            bonjourDetection.Changed += new Action(this.UpdateBonjour);
            bonjourDetection.SearchCompleted += new Action(this.RaiseSearchCompleted);
            bonjourDetection.Connect();
            updateTimer.Start();
            Update();
        }

        /// <summary>
        /// Same teardown as Stop but leaves IsStarted unchanged.
        /// </summary>
        public void StopBonjourOnly()
        {
            updateTimer.Enabled = false;

            bonjourDetection.Changed -= new Action(this.UpdateBonjour);
            bonjourDetection.SearchCompleted -= new Action(this.RaiseSearchCompleted);
            bonjourDetection.Disconnect();
        }
       
        private void UpdateBonjour()
        {
            Update();
        }

        /// <summary>
        /// Errors from reading the browser are logged and the lists keep whatever state they
        /// reached.
        /// </summary>
        private void Update()
        {
            try
            {
                lock (_services)
                {
                    // Servers are cleared and re-added on every pass, so a server that drops off
                    // the network vanishes at the next update.
                    _services.Clear();
                    AddBonjourServers();
                }
            }
            catch (Exception e)
            {
                Logger.Instance.LogException(e, "Simulator discovery update failed");
            }
        }

        #region Internal support functions

        /// <summary>
        /// Takes the text before the service type and drops the separator just ahead of it, e.g.
        /// "Sim1._simventures._tcp.local" gives IndexOf 5 and returns "Sim1"; the type must not sit
        /// at index 0, since that would ask Substring for a length of −1.
        /// </summary>
        private static string StripMDNSServiceName(String name)
        {
            if (name.Contains(SimVenturesMDNSServiceName))
            {
                return name.Substring(0, name.IndexOf(SimVenturesMDNSServiceName) - 1);
            }
            else if (name.Contains(HttpMDNSServiceName))
            {
                return name.Substring(0, name.IndexOf(HttpMDNSServiceName) - 1);
            }
            return name;
        }

        /// <summary>
        /// Both passes read ServiceList from the browser; a single key could match both types only
        /// if it contained both strings.
        /// </summary>
        private void AddBonjourServers()
        {

            //-- Make a copy of what has been added
            foreach (KeyValuePair<string, MDNSServices.MDNSServiceItem> pair in bonjourDetection.ServiceList)
            {
                if (pair.Key.Contains(SimVenturesMDNSServiceName))
                {
                    AddServer(pair.Value);
                }
            }
            // Monitors are only ever added, never cleared, so the list keeps every monitor seen
            // since this object was created, de-duplicated by Contains.
            foreach (KeyValuePair<string, MDNSServices.MDNSServiceItem> pair in bonjourDetection.ServiceList)
            {
                if (pair.Key.Contains(HttpMDNSServiceName))
                {
                    AddPatientMonitor(pair.Value);
                }
            }
        }
        
        private void AddServer(MDNSServiceItem item)
        {
            _services.Add(item);
        }

        /// <summary>
        /// Called while _services is locked; _patientMonitors is locked here as well. Contains
        /// relies on MDNSServiceItem equality to avoid duplicates.
        /// </summary>
        private void AddPatientMonitor(MDNSServiceItem item)
        {
            lock (_patientMonitors)
            {
                // Both the http type in the key and "PatientMonitor" in the full name are needed;
                // other http services are ignored.
                if (item.FullName.Contains("PatientMonitor") && !_patientMonitors.Contains(item))
                {
                    _patientMonitors.Add(item);
                }
            }
        }
        /// <summary>
        /// Compares the fields in the order major, minor, build, revision, and the first one that
        /// differs decides the result. serverOldest stays null when the server version is null or
        /// empty, and also when the versions match. Both strings must parse as System.Version, or
        /// the constructor throws.
        /// </summary>
        private static VersionDifference CheckServerVersion(String clientVersion, String serverVersion, out bool? serverOldest)
        {
            serverOldest = null;
            if (serverVersion != null && serverVersion != "")
            {
                //-- the default version difference
                VersionDifference returnDifference = VersionDifference.None;
                Version cliVersion = new Version(clientVersion);
                Version srvVersion = new Version(serverVersion);
                // Example: client "3.1.0" and server "3.0.5" share a major, so the minor values 0
                // < 1 set serverOldest to true and the result is Minor.
                if (cliVersion.Major != srvVersion.Major)
                {
                    serverOldest = srvVersion.Major < cliVersion.Major;
                    returnDifference = VersionDifference.Major;
                }
                else if (cliVersion.Minor != srvVersion.Minor)
                {
                    serverOldest = srvVersion.Minor < cliVersion.Minor;
                    returnDifference = VersionDifference.Minor;
                }
                else if (cliVersion.Build != srvVersion.Build)
                {
                    // A build or revision difference is still reported as Minor, so the result is
                    // None only when all four fields match.
                    serverOldest = srvVersion.Build < cliVersion.Build;
                    //the difference between one build and another will not neccesaryily break abailities between builds
                    returnDifference = VersionDifference.Minor;
                }
                else if(cliVersion.Revision != srvVersion.Revision)
                {
                    serverOldest = srvVersion.Revision < cliVersion.Revision;
                    //the difference between one revision and another will not neccesaryily break abailities between revisions
                    returnDifference = VersionDifference.Minor;
                }
                return returnDifference;
            }
            return VersionDifference.None;
        }
        #endregion
        
    }
}
