/*
 * Registers itself with the ASP.NET hosting environment when constructed. When the host calls
 * Stop, it runs the supplied shutdown handler at most once and then unregisters.
 */
using System.Web.Hosting;

namespace Dramevan.Web.Feed
{
    public class HostingEnvironmentLifecycleObserver : IRegisteredObject
    {
        public delegate void ShutdownHandler(bool immediate);

        private ShutdownHandler _fnShutdown;

        public HostingEnvironmentLifecycleObserver(ShutdownHandler fnHandler)
        {
            this._fnShutdown = fnHandler;
            HostingEnvironment.RegisterObject(this);
        }

        void OnShutdown(bool immediate)
        {
            // The handler is cleared before it is invoked, so a second Stop finds null and does
            // nothing.
            ShutdownHandler fnShutdown = this._fnShutdown;
            this._fnShutdown = null;
            if (fnShutdown == null)
                return;
            fnShutdown(immediate);
        }

        public void Stop(bool immediate)
        {
            this.OnShutdown(immediate);
            HostingEnvironment.UnregisterObject(this);
        }
    }
}
