/*
 * Error-handling endpoints: they show an exception view, report client or server errors to Elmah's
 * error signal, and render the not-found and forbidden views.
 */
using System;
using System.Net;
using System.Web.Mvc;
using Dramevan.Web.Utilities;
using Elmah;

namespace Dramevan.Web.Controllers
{
    public class ExceptionController : Controller
    {
        public ActionResult General(Exception exception)
        {
            return View(exception);
        }

        /// <summary>
        /// Request validation is off so that markup in the client's message is accepted; the
        /// message is HTML-decoded before being wrapped in a SilverlightException.
        /// </summary>
        [ValidateInput(false)]
        [HttpPost]
        public void LogSilverlightError(string message)
        {
            ErrorSignal.FromCurrentContext().Raise(new SilverlightException(WebUtility.HtmlDecode(message)));
        }

        public void LogServerSideError(Exception ex)
        {
            ErrorSignal.FromCurrentContext().Raise(ex);
        }

        public ActionResult Http404()
        {
            return View("Notfound");
        }

        public ActionResult Http403()
        {
            return View("Forbidden");
        }
    }
}
