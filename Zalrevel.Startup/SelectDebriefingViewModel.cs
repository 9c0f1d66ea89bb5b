using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using MDNSServices;

namespace Zalrevel.Startup
{
    /// <summary>
    /// The wizard step that finds the debriefing (SimView) servers on the network: it browses
    /// multicast DNS for their service from Start until Stop.
    /// </summary>
    public class SelectDebriefingViewModel : WizardStep
    {
        /// <summary>The multicast DNS service type the SimView servers announce.</summary>
        public const string ServiceType = "_simview._tcp";

        private IMDNSService browser;

        /// <summary>A SimView server found: its host name and addresses.</summary>
        public class SimViewServer
        {
            public string Hostname { get; set; }
            public List<IPAddress> IpList { get; set; }
        }

        public override void Start(CancellationToken token)
        {
            browser = MDNSServiceFactory.CreateService(new List<string> { ServiceType });
        }

        public override void Stop(StopMethod method)
        {
            if (browser != null)
                browser.Disconnect();
            browser = null;
        }

        public IEnumerable<SimViewServer> SimViewServers
        {
            get
            {
                IMDNSService current = browser;
                if (current == null)
                    return new SimViewServer[0];
                lock (current.ServiceList)
                    return current.ServiceList.Values.Select(s => new SimViewServer { Hostname = s.HostNameWithoutDomain, IpList = s.Addresses.Select(a => a.IPAddress).ToList() }).ToList();
            }
        }

        public bool HasSimViewServers
        {
            get { return SimViewServers.Any(); }
        }
    }
}
