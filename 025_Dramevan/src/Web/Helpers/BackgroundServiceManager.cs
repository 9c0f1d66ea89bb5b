/*
 * Holds one process-wide Bonjour discovery service, created and started on a separate thread so
 * that the caller does not wait for Start.
 */
namespace Dramevan.Web.Helpers
{
    using System.Threading;
    using dramevanWorkerManager.NET;
    using Dramevan.Web.Helpers.Discovery;

    public static class BackgroundServiceManager
    {      
        private static BonjourDiscovery _discoveryService;
        
        public static BonjourDiscovery DiscoveryService
        {
            get
            {
                return _discoveryService;
            }
        }

        public static NetworkWorkerProcess BonjourService = null;
        
        public static void StartDiscoveryService()
        {
            var discoveryThread = new Thread(delegate()
            {
                Thread.CurrentThread.IsBackground = true;

                _discoveryService = new BonjourDiscovery();
                _discoveryService.Start();
            });

            // DiscoveryService stays null until the thread assigns it, so calling
            // StopDiscoveryService before then throws NullReferenceException.
            discoveryThread.Start();
        }

        public static void StopDiscoveryService()
        {
            _discoveryService.Stop();
        }
    }
}
