/*
 * Shows debug pages: the index is open in sim-viewer mode, and otherwise only to signed-in
 * administrators, while ServerConfig has no such check.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using Dramevan.Repositories.Interfaces;
using Dramevan.Web.Helpers;
using Dramevan.Web.ViewModel;

namespace Dramevan.Web.Controllers
{
    public class DebugController : Controller
    {
        public ActionResult Index()
        {
            if (!SiteConfiguration.IsSimViewer)
            {
                if (!(User.Identity.IsAuthenticated && Roles.IsUserInRole("Administrator")))
                {
                    // The denied visit is logged before the redirect, so each turned-away request
                    // leaves a trace.
                    ElmahController.Log("Redirecting to Home from Debug");
                    return Redirect("~/");
                }
            }
            return View();
        }

        public ActionResult ServerConfig()
        {
            return View("ServerConfig");
        }
    }
}
