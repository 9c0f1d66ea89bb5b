namespace MDNSServices
{
    /// <summary>
    /// State of the mDNS responder service. Discovery is built into this library (multicast DNS
    /// over the machine's own sockets), so there is no separate Bonjour service to start or
    /// install: it always reports running.
    /// </summary>
    public static class HandleService
    {
        /// <summary>Each state under both of the names callers use.</summary>
        public enum ServiceStatus_t
        {
            SERVICE_RUNNING, Running = SERVICE_RUNNING,
            SERVICE_STOPPED, Stopped = SERVICE_STOPPED,
            SERVICE_UNINSTALL, NotInstalled = SERVICE_UNINSTALL,
        }

        public static ServiceStatus_t getStatus
        {
            get { return ServiceStatus_t.SERVICE_RUNNING; }
        }

        /// <summary>Returns null when the service runs, else the error text.</summary>
        public static string startService()
        {
            return null;
        }

        /// <summary>Nothing to install: the discovery ships with this library.</summary>
        public static void installService()
        {
        }
    }
}
