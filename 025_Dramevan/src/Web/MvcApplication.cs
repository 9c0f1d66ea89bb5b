/*
 * Controls the web application's lifetime. Startup wires the container, filters, hubs, routes, log
 * folder and media module, and shutdown stops the services. Per-request hooks set caching, culture
 * and session behaviour. A machine-wide named semaphore, taken in Application_Start and released
 * in Application_End, holds back a second application using the same name until the first ends.
 * Unhandled errors are rendered by the exception controller, with a static page as a last resort.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Optimization;
using System.Web.Routing;
using System.Net.Sockets;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;
using JsRouting.Core;
using Dramevan.Repositories;
using Dramevan.Web.Filters;
using Dramevan.Web.Cleanup;
using Unity.Mvc4;
using System.Data.Entity;
using Dramevan.Web.Helpers;
using System.ServiceModel.Activation;
using System.Threading;
using Unity;

namespace Dramevan.Web
{
    // Note: For instructions on enabling IIS6 or IIS7 classic mode, 
    // visit http://go.microsoft.com/?LinkId=9394801

    public class MvcApplication : System.Web.HttpApplication
    {
        const string DRAMEVAN_DIAGNOSTICS_PATH = "DRAMEVAN_DIAGNOSTICS_PATH";
        const string DRAMEVAN_LOG_LEVEL = "DRAMEVAN_LOG_LEVEL";

        /// <summary>
        /// Initial and maximum count 1 make this a cross-process lock; the two fixed names let a
        /// sim viewer and the full site hold separate locks.
        /// </summary>
        private static Semaphore s_Application_Start_Global = new Semaphore(1, 1, SiteConfiguration.IsSimViewer
            ? "A9C72753-A62E-48DB-BE15-67EA2D5ABE6C"
            : "D2F30654-5537-47CA-BE6C-558D6D647884");

        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }

        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.IgnoreRoute("elmah.axd");

            new WebRoutes().Routes.AddTo(routes);

            // The two WCF services are served from DramevanWebservice.svc and DebriefViewerService.svc
            // (Mono has no ServiceRoute); the host maps their extension-less addresses onto them.
		}

        protected void Application_Start()
        {
            // Blocks with no timeout until any other application holding the same named semaphore
            // has ended.
            s_Application_Start_Global.WaitOne();

            // A null initializer stops Entity Framework from creating or checking the database for
            // this context.
            Database.SetInitializer<DramevanContext>(null);

            Bootstrapper.Initialize();

            var service = Bootstrapper.Container.Resolve<DirectoryLib.IDirectoryService>();
            service.Run();

            AreaRegistration.RegisterAllAreas();

            RegisterGlobalFilters(GlobalFilters.Filters);
            // Hub routes are mapped before the application routes, so broader patterns added later
            // cannot capture hub requests.
            RouteTable.Routes.MapHubs();
            RegisterRoutes(RouteTable.Routes);

            GlobalFilters.Filters.Add(new NoCache());

            if (!Directory.Exists(SiteConfiguration.LogFilePath))
            {
                // A new folder gets a Modify rule for Everyone, inherited by its files and
                // subfolders, so any account can write logs there.
                var di = Directory.CreateDirectory(SiteConfiguration.LogFilePath);
                // Mono does not support access control lists on files: the folder keeps its permissions there.
                try {
                var ds = di.GetAccessControl();
                ds.AddAccessRule(new FileSystemAccessRule(
                    new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    FileSystemRights.Modify,
                    InheritanceFlags.ContainerInherit|InheritanceFlags.ObjectInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow));
                di.SetAccessControl(ds);
                } catch (PlatformNotSupportedException) { }
            }

            // set debug diagnostic output path
            Environment.SetEnvironmentVariable(DRAMEVAN_DIAGNOSTICS_PATH, SiteConfiguration.LogFilePath);
            Environment.SetEnvironmentVariable(DRAMEVAN_LOG_LEVEL, SiteConfiguration.logLevel);

            // get avswm search path
            string avswmRelativePath = AppDomain.CurrentDomain == null ? "" : AppDomain.CurrentDomain.RelativeSearchPath;

            // Passes an empty path only when there is no current domain; otherwise it passes the
            // domain's private search path.
            dramevanWorkerManager.Media.MediaModule.Initialize(avswmRelativePath);
        }


        /// <summary>
        /// Adds one allow or deny rule for the given identity to an existing directory, inherited
        /// by its files and subfolders.
        /// </summary>
        public static void AddDirectorySecurity(string FileName, IdentityReference identityReference, FileSystemRights Rights, AccessControlType ControlType)
        {
            // Create a new DirectoryInfo object.
            DirectoryInfo dInfo = new DirectoryInfo(FileName);

            // Get a DirectorySecurity object that represents the 
            // current security settings.
            DirectorySecurity dSecurity = dInfo.GetAccessControl();

            // Add the FileSystemAccessRule to the security settings. 
            dSecurity.AddAccessRule(new FileSystemAccessRule(identityReference, 
                                                             Rights,
                                                             InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, 
                                                             PropagationFlags.None, 
                                                             ControlType));

            // Set the new access settings.
            dInfo.SetAccessControl(dSecurity);



        }

        protected void Application_End()
        {
            try
            {
                // The simulation manager is stopped in both modes; media and directory services
                // are stopped only outside the sim viewer.
                var simManager = Bootstrapper.Container.Resolve<ISimulationManager>();
                simManager.Shutdown();

                if (!SiteConfiguration.IsSimViewer)
                {
                    dramevanWorkerManager.Media.MediaModule.Shutdown();

                    DirectoryLib.IDirectoryService service = Bootstrapper.Container.Resolve<DirectoryLib.IDirectoryService>();
                    service.Shutdown();
                }

                CleanupHandler.Shutdown();
            }
            finally
            {
                // Released in finally so that a waiting Application_Start elsewhere proceeds even
                // if a shutdown step throws.
                s_Application_Start_Global.Release();
            }
        }

        protected void Application_BeginRequest()
        {
            // With session disabled, these calls do not wait on the session lock that ASP.NET
            // holds for other requests of the same session.
            if (Context.Request.Path.EndsWith("LiveDataService.svc"))
            {
                // Disable Session for this request
                Context.SetSessionStateBehavior(System.Web.SessionState.SessionStateBehavior.Disabled);
            }

            var dte = DateTime.Now;
            // Expiry is the first day of the next month: a request on 15 March expires at midnight
            // on 1 April, while max-age allows 30 days.
            var comparisonDate = new DateTime(dte.Year, DateTime.Now.Month, 1).AddMonths(1);
            Response.Cache.SetExpires(comparisonDate);
            Response.Cache.SetMaxAge(TimeSpan.FromDays(30));

            // Only a request for the site root applies the lang cookie to the thread's UI and
            // formatting culture.
            if (VirtualPathUtility.ToAbsolute("~/") == HttpContext.Current.Request.Path)
            {
                var cultureName = Thread.CurrentThread.CurrentUICulture.Name;
                var ci = Thread.CurrentThread.CurrentUICulture;

                try
                {
                    if (HttpContext.Current.Request.Cookies["lang"] != null)
                    {
                        cultureName = HttpContext.Current.Request.Cookies["lang"].Value;

                        if (cultureName != null)
                        {
                            // An unknown culture name throws here; the empty catch then keeps the
                            // current culture and also skips the reset below.
                            ci = new System.Globalization.CultureInfo(cultureName);
                            Thread.CurrentThread.CurrentUICulture = ci;
                            Thread.CurrentThread.CurrentCulture = ci;
                        }
                    }
                    Dramevan.Shared.AppResources.Culture = null;
                }
                catch { }
            }

        }

        protected void Application_Error()
        {
            HttpResponse response;

            try
            {
                // Response throws HttpException when no response is available, so response stays
                // null and every later use is guarded.
                response = Response;
            }
            catch (HttpException ex)
            {
                response = null;
            }

            try
            {
                var exception = Server.GetLastError();

                // To let the page finish running we clear the error
                var httpException = exception as HttpException;
                // Non-HTTP exceptions count as 500; an HttpException keeps its own code, such as
                // 404 for a missing page.
                var statusCode = (httpException == null) ? 500 : httpException.GetHttpCode();

                // Do not append view with error message n IIS7
                if (response != null)
                {
                    response.Clear();
                }
                
                // Clearing the error stops ASP.NET from rendering its own error page after the
                // controller writes the response.
                Server.ClearError();

                var routeData = new RouteData();
                routeData.Values["controller"] = "Exception";
                routeData.Values["action"] = "General";
                routeData.Values["exception"] = exception;

                // 403 and 404 get dedicated actions; any other code uses General, and every action
                // gets the exception through route data.
                switch (statusCode)
                {
                    case 403:
                        routeData.Values["action"] = "Http403";
                        break;
                    case 404:
                        routeData.Values["action"] = "Http404";
                        break;
                }

                if (response != null)
                {
                    response.StatusCode = statusCode;
                }

                IController controller = new Controllers.ExceptionController();
                var rc = new RequestContext(new HttpContextWrapper(Context), routeData);

                controller.Execute(rc);
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);

                if (response != null)
                {
                    // When rendering the error view fails, the failure is logged and the static
                    // error page is sent instead.
                    response.TransmitFile(Server.MapPath("~/error.html")); // Mono maps no "~" here
                }
            }
        }
    }
}
