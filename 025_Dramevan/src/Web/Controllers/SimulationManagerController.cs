/*
 * Serves an administrator page that shows the simulation manager's recording state, the current
 * simulation id and the graph status of each device, along with actions that reload graphs,
 * deactivate devices, close the session, start or stop recording and recycle the IIS application
 * pool. Each action that changes state first checks CanAdminister and sends the caller to the site
 * root if it fails. After the change, it redirects to Index, so the page is rebuilt from the
 * manager's current state. The injected simulation manager and unit of work are the state shared
 * by all actions.
 */
using dramevan;
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using Dramevan.Web.Auth;
using Dramevan.Web.Helpers;
using Dramevan.Web.ViewModel;
using System;
using System.DirectoryServices;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace Dramevan.Web.Controllers
{
    public class SimulationManagerController : Controller
    {
        private ISimulationManager _simulationManager;
        private IUnitOfWork _unitOfWork;

        public SimulationManagerController(ISimulationManager simulationManager, IUnitOfWork unitOfWork)
        {
            _simulationManager = simulationManager;
            _unitOfWork = unitOfWork;
        }

        [AuthorizeHardware]
        public ActionResult Index()
        {
            // Access is granted when the site runs as a sim viewer. Otherwise the caller must be
            // signed in and in the Administrator role.
            if (SiteConfiguration.IsSimViewer == false && (User.Identity.IsAuthenticated == false || Roles.IsUserInRole("Administrator") == false))
            {
                ElmahController.Log("Redirecting to Home from SimulationManager");
                return Redirect("~/");
            }
            var model = new DeviceDebugModel();

            model.IsRecording = _simulationManager.IsRecording;
            model.SimulationId = _simulationManager.GetSimulationId();
            model.IsRemoteRecording = _simulationManager.IsRemoteRecording;
            model.SsxFile = _simulationManager.SsxFile;
            // Each entry pairs a device key with its graph. The key's "id" property links it to
            // the stored Device record, whose properties are shown next to the graph's frame and
            // subscriber counts.
            foreach (var deviceAndGraph in _simulationManager.DevicesAndGraphs)
            {
                string statusMessage = string.Empty;
                var graph = deviceAndGraph.Value;
                // The graph's status text comes back through the out parameter.
                graph.getStatusMessage(out statusMessage);
                var debugDevice = new DeviceDebugModel.Device
                {
                    Error = graph.getError(),
                    ErrorMessage = statusMessage,
                    Frames = graph == null ? -1 : graph.GetFrameCount(),
                    OnFrameSubscriberCount = graph == null ? -1 : graph.GetOnFrameSubscriberCount()
                };
                // The key's "id" value is converted to an int and matched against Device.Id.
                // SingleOrDefault picks the one matching record.
                var device = _unitOfWork.Device.Find(x => x.Id == Convert.ToInt32(deviceAndGraph.Key.getCSharpProperty("id")), "DeviceProperties").SingleOrDefault();
                // "id" is added before the stored properties, which are keyed by their Tag.
                debugDevice.Properties.Add("id", deviceAndGraph.Key.getCSharpProperty("id"));
                device.DeviceProperties.ToList().ForEach(p => debugDevice.Properties.Add(p.Tag, p.Value));
                model.Devices.Add(debugDevice);
            }

            return View(model);
        }

        public ActionResult ReCreateFailedDevices()
        {
            if (!DramevanAuthorizeAttribute.CanAdminister(HttpContext))
                return Redirect("~/");
            _simulationManager.LoadGraphs(true, false);
            return RedirectToAction("Index");
        }

        public ActionResult DeActivatedAllDevices()
        {
            if (!DramevanAuthorizeAttribute.CanAdminister(HttpContext))
                return Redirect("~/");
            // Every device is marked inactive, and all updates are committed by the single Save
            // call. The graphs are reloaded only after that save.
            _unitOfWork.Device.GetAll().ToList().ForEach(device =>
                {
                    device.Active = false;
                    _unitOfWork.Device.Update(device);
                });
            _unitOfWork.Save();
            _simulationManager.LoadGraphs(true, false);
            return RedirectToAction("Index");
        }

        public ActionResult StopSession()
        {
            if (!DramevanAuthorizeAttribute.CanAdminister(HttpContext))
                return Redirect("~/");
            // Closes the session of the current simulation id.
            _simulationManager.SessionClose(_simulationManager.GetSimulationId(), false, false, false);
            return RedirectToAction("Index");
        }

        public ActionResult StartRecording()
        {
            if (!DramevanAuthorizeAttribute.CanAdminister(HttpContext))
                return Redirect("~/");
            _simulationManager.StartRecording(_simulationManager.GetSimulationId());
            return RedirectToAction("Index");
        }

        public ActionResult StopRecording()
        {
            if (!DramevanAuthorizeAttribute.CanAdminister(HttpContext))
                return Redirect("~/");
            _simulationManager.StopRecording(_simulationManager.GetSimulationId(), false);
            return RedirectToAction("Index");
        }

        public ActionResult IsRecording()
        {
            // Returns the recording flag as JSON. GET requests are allowed, and there is no admin
            // check.
            return Json(_simulationManager.IsRecording, JsonRequestBehavior.AllowGet);
        }

        public ActionResult StopAppPool()
        {
            if (!DramevanAuthorizeAttribute.CanAdminister(HttpContext))
                return Redirect("~/");
            string appPoolID = Request.ServerVariables["APP_POOL_ID"];
            string domainName = Environment.MachineName;
            string path = "IIS://" + domainName + "/W3SVC/AppPools/" + appPoolID;

            try
            {
                DirectoryEntry appPool = new DirectoryEntry(path);
                appPool.Invoke("Recycle", null);
            }
            catch (System.Exception ex)
            {
                // A failed recycle is logged and its details are written to the response. The
                // redirect to Index is still returned.
                LoggerManager.LogException(ex);
                Response.Write(ex.ToString());
            }
            return RedirectToAction("Index");
        }
    }
}
