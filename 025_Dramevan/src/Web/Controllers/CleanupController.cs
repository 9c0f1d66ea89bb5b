/*
 * Runs the shared cleanup routine, then renders the cleanup view once it has finished.
 */
using System.Web.Mvc;
using Dramevan.Web.ViewModel;
using Dramevan.Web.Helpers;
using System.Web;
using Dramevan.Web.Cleanup;

namespace Dramevan.Web.Controllers
{
	public class CleanupController : Controller
	{
		public ActionResult Cleanup()
		{
            CleanupHandler.Cleanup();

			return View();
		}
	}
}
