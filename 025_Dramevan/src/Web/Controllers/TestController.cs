/*
 * Shows the session test page only in simulation-viewer mode or to an authenticated Administrator.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using Dramevan.Web.Auth;
using Dramevan.Web.Helpers;
using Dramevan.Web.ViewModel;

namespace Dramevan.Web.Controllers
{
    public class TestController : Controller
    {
        // GET: /Test/

        public ActionResult Index()
        {
            // Any other request is logged and redirected to the site root.
            if (SiteConfiguration.IsSimViewer == false && (User.Identity.IsAuthenticated == false || Roles.IsUserInRole("Administrator") == false))
            {
                ElmahController.Log("Redirecting to Home from Test");
                return Redirect("~/");
            }
            return View(new SessionTestModel());
        }

    }
}
