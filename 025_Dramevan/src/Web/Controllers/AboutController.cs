/*
 * Serves the about and help pages, each built from a new view model, with no input or data access.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Dramevan.Web.ViewModel;
using Dramevan.Repositories.Interfaces;
using System.Data.Entity;
using Dramevan.Poco;
using Dramevan.Web.Helpers;
using Dramevan.Web.Filters;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Dramevan.Web.Controllers
{
    [Internationalization]
    public class AboutController : Controller
    {
        public ActionResult Index()
        {
            return View(new AboutViewModel());
        }

        public ActionResult Help()
        {
            return View(new HelpViewModel());
        }
    }
}
