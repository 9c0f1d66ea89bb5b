/*
 * Shows an administrator status page listing every stored simulation, every stored file record and
 * every file on disk under the working directory, each with a selection checkbox. Index checks
 * access, optionally runs a full cleanup, and then rebuilds the view model through UpdateModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.IO;
using Dramevan.Repositories.Interfaces;
using Dramevan.Web.ViewModel;
using System.Web.Security;

namespace Dramevan.Web.Controllers
{
    public class StatusController : Controller
    {
        /// <summary>
        /// Static, so one model instance is shared by all requests; UpdateModel clears and refills
        /// it on each Index call before it is rendered.
        /// </summary>
        public static Dramevan.Web.ViewModel.StatusViewModel Status_vm = new Web.ViewModel.StatusViewModel();
        private IUnitOfWork _unitOfWork;

        private const int PageStart = 0;
        private const int PageSize = 9;

        public StatusController(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        public ActionResult Index()
        {
            // Access is checked only outside SimViewer mode, where anyone not signed in or not in
            // the Administrator role is logged and sent to the site root.
            if (!Dramevan.Web.Helpers.SiteConfiguration.IsSimViewer)
            {
                if ( !User.Identity.IsAuthenticated ||!Roles.IsUserInRole("Administrator") )
                {
                    ElmahController.Log("Redirecting to Home from Status");
                    return Redirect("~/");
                }
            }

            //Let the user do a full cleanup
            if (Request.Params.GetValues("testcleanup") != null && Request.Params.GetValues("testcleanup").FirstOrDefault() == "1")
            {
                // Cleanup runs before the model is built, so the page shows its result. It is
                // triggered only by testcleanup=1 in the query string, form, cookies or server
                // variables.
                Dramevan.Web.Cleanup.CleanupHandler.Cleanup();
            }
 

            bool inactiveOnly = false;
            // inactiveonly=1 limits the simulation list to inactive simulations; any other value,
            // or no value at all, lists every simulation.
            if (Request.Params.GetValues("inactiveonly") != null)
            {
                try
                {
                inactiveOnly = (Request.Params.GetValues("inactiveonly").FirstOrDefault() == "1");
                }
                catch (Exception e) 
                {
                    Dramevan.Web.Helpers.LoggerManager.LogException(e);
                    inactiveOnly = false;
                }
                


            }
 

            UpdateModel(inactiveOnly); 
            return View(Status_vm);
        }

        private void UpdateModel(bool inactiveOnly = false)
        {
            if (Status_vm.Simulations != null)
                Status_vm.Simulations.Clear();
            if (Status_vm.Files != null)
                Status_vm.Files.Clear();
            if (Status_vm.PhysicalFiles != null)
                Status_vm.PhysicalFiles.Clear();

            List<Dramevan.Poco.Simulation> Sims = new List<Poco.Simulation>();
            if (inactiveOnly)
            {
                List<Dramevan.Poco.Simulation> work = _unitOfWork.Simulation.GetAll("Recordings", "Files", "Participants", "Instructors");
                Sims = (from x in work
                                 where x.Active == false
                                 select x).ToList();
            }
            else
            {
                Sims = _unitOfWork.Simulation.GetAll("Recordings", "Files", "Participants", "Instructors").ToList();
            }

            foreach (var sim in Sims)
            {
                Status_vm.Simulations.Add(new ViewModel.SimulationSelector
                {
                    IsChecked = false,
                    Simulation = sim
                });
            }

            //Files
            var files = _unitOfWork.Files.GetAll();
            foreach (var f in files)
            {
                Status_vm.Files.Add(new ViewModel.FileSelector
                {
                    IsChecked = false,
                    File = f
                });
            }

            //Physical files
            string dir = Helpers.SiteConfiguration.WorkingDirectory(_unitOfWork);
            foreach (string f in Directory.EnumerateFiles(dir, "*.*", SearchOption.AllDirectories))
            {
                Status_vm.PhysicalFiles.Add(new ViewModel.PhysicalFileSelector
                {
                    File = new FileInfo(f),
                    Id = Status_vm.PhysicalFiles.Count() + 1,
                    IsChecked = false
                });
            }
        }
    }
}
