/*
 * Registers two routes with the RouteSource base: a create-user route with a loginAfterCreation
 * segment, and a default controller/action/id route. The default route's home controller is
 * SimViewer or Simulation, depending on site configuration.
 */
namespace Dramevan.Web
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Routing;
    using CSharp.Library.Routing;
    using JsRouting.Core;

    public class WebRoutes : RouteSource
    {
        protected override void Map(IList<Tuple<string, Route>> routes)
        {
            // Listed first so "Account/CreateUser/x" binds x to loginAfterCreation rather than
            // matching Default, where x would become id.
            routes.MapRoute(
                    "createUserRoute", 
                    "Account/CreateUser/{loginAfterCreation}", 
                    new { controller = "Account", action = "CreateUser", loginAfterCreation = "" }, 
                    null);

            // IsSimViewer is read once when Map runs, so the default controller is fixed at
            // registration time.
            routes.MapRoute(
                "Default",
                // Route name
                 "{controller}/{action}/{id}",
                // URL with parameters
                Helpers.SiteConfiguration.IsSimViewer ? new { controller = "SimViewer", action = "Index", id = UrlParameter.Optional } : new { controller = "Simulation", action = "Index", id = UrlParameter.Optional },  // Parameter defaults
                new { controller = new ExcludeValuesConstraint("Avswebservice", "DebriefViewerService") });
        }
    }
}
