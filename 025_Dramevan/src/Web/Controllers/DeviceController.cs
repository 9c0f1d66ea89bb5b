/*
 * Serves the device management endpoints: it lists stored devices, creates, soft-deletes and
 * bulk-updates them, and returns JSON results or views. Every write path is blocked while the
 * simulation manager is recording. After a write, the session manager is told either to rebuild
 * its graphs or only to refresh its HTML, depending on whether anything affecting an active device
 * changed. Before listing, stored patient monitors are matched against monitors found by the
 * background discovery service, and their address or model name is brought up to date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using Dramevan.Shared;
using Dramevan.Web.Helpers;
using Dramevan.Web.Helpers.DeviceCreator;
using Dramevan.Web.Model;
using Dramevan.Web.ViewModel;
using DirectoryLib;
using System.Web;
using Dramevan.Web.JsonModel;
using System.Net;

namespace Dramevan.Web.Controllers
{
    public class DeviceController : Controller
    {
        /// <summary>
        /// Passed to DeviceCreationHandler on Create.
        /// </summary>
        private readonly IDirectoryService _directoryService;
        private readonly IUnitOfWork _unitOfWork;
        /// <summary>
        /// Consulted for IsRecording before every write, and asked to reload graphs or refresh HTML
        /// afterwards.
        /// </summary>
        private readonly ISimulationManager _sessionManager;

        /// <summary>
        /// Per-instance lock object used only around the IP-property save in CheckPatientMonitors.
        /// </summary>
        private object thisLock = new object();

        public DeviceController(IUnitOfWork unitOfWork, ISimulationManager sessionManager, IDirectoryService directoryService)
        {
            _unitOfWork = unitOfWork;
            _sessionManager = sessionManager;
            _directoryService = directoryService;
        }

        /// <summary>
        /// In SimViewer mode no login is required; otherwise only authenticated Administrators or
        /// Instructors get the list, and everyone else is redirected to the site root.
        /// </summary>
        public ActionResult Index()
        {
            if (!SiteConfiguration.IsSimViewer)
            {
                if (!User.Identity.IsAuthenticated 
                    || (!Roles.IsUserInRole("Administrator")
                        && (!Roles.IsUserInRole("Instructor"))))
                {
                    ElmahController.Log("Redirecting to Home from Device");
                    return Redirect("~/");
                }
            }

            var allDevices = _unitOfWork.Device.Get(d => d.Deleted == false, null, @"DeviceProperties.DevicePropertyOptionValues").ToList();

            // Runs before the view is rendered because it changes the loaded entities in place, so
            // the partial view already shows any refreshed monitor addresses.
            CheckPatientMonitors(allDevices);

            return PartialView(allDevices);
        }

        [HttpPost]
        public ActionResult Create(SelectedDeviceModel selectedDeviceModel)
        {
            // While recording, an empty JSON string is returned and nothing is created.
            if (_sessionManager.IsRecording)
                return Json("");

            var creator = new DeviceCreationHandler(_unitOfWork, selectedDeviceModel, _directoryService);
            bool success = creator.CreateDevice();

            if (!success)
            {
                return Json(new
                {
                    Success = false,
                    Message = AppResources.Device_CannotAddEquipmentErrorMeassage
                });
            }

            // Graphs are reloaded only after a successful creation; a failure returns the error
            // JSON above and leaves the graphs as they are.
            _sessionManager.LoadGraphs(true, false);

            return RedirectToAction("Index", "Configuration");
        }

        /// <summary>
        /// A missing id, an unknown id, a failed role check and recording all return a message
        /// string, while success returns an empty string.
        /// </summary>
        public JsonResult Delete(int? id)
        {
            if (!IsAuthorizedUser())
                return Json(AppResources.Device_DeviceCannotBeRemovedMessage);

            if (id == null)
                return Json(AppResources.Device_DeviceCannotBeRemovedMessage);

            if (_sessionManager.IsRecording)
                return Json(AppResources.Device_CannotDeleteWhileRecordingMessage);

            var device = _unitOfWork.Device.Get(x => x.Id == id, null, @"DeviceProperties.DevicePropertyOptionValues").SingleOrDefault();
            if (device == null)
                return Json(AppResources.Device_DeviceCannotBeRemovedMessage);

            // The row is only flagged as Deleted and saved, so it drops out of Index, which
            // filters on Deleted == false.
            device.Deleted = true;
            _unitOfWork.Save();

            _sessionManager.LoadGraphs(true, false);

            return Json("");
        }

        /// <summary>
        /// Validates the posted list against duplicate and per-kind limits, persists every posted
        /// device and its properties, then decides between a graph reload and a plain HTML refresh.
        /// </summary>
        public JsonResult Update([Bind(Prefix = "Device")] List<Device> devices)
        {
            if (!IsAuthorizedUser())
                return Json(new { Success = false, Message = "" });

            bool changes = false;
            if (_sessionManager.IsRecording)
                return Json("");

            // Only active, non-deleted devices take part in the duplicate check; the camera and
            // mic limits below count across the whole posted list.
            var list = devices.Where(d => (!d.Deleted) && d.Active).ToList();
            if (ContainsDuplicates(list))
                return Json(new { Success = false, Message = AppResources.DeviceController_DevicesIdenticalMessage });

            if (SiteConfiguration.IsSimViewer)
            {
                // SimViewer allows 1 camera, or 3 on the Mobile viewer type; with 3 the formatted
                // message gets an "s" appended.
                int maxCameras = 1;
                if (SiteConfiguration.SimViewerType == SimViewerType.Mobile)
                    maxCameras = 3;

                var activeCameras = devices.Count(device =>
                {
                    if (!device.Active)
                        return false;

                    // A device whose type is not mic, pm or unifiedpm counts as a camera, and so
                    // does a device with no "type" property, since the value is then null.
                    var type = device.DeviceProperties.FirstOrDefault(x => x.Tag == "type")?.Value;
                    return type != "mic" && type != "pm" && type != "unifiedpm";
                });

                if (activeCameras > maxCameras)
                {
                    _sessionManager.UpdateHtml();
                    var message = string.Format(AppResources.Device_CannotActivateMoreThanANumberOfCameras, maxCameras);
                    if (maxCameras > 1)
                        message += "s";
                    return Json(new { Success = false, Message = message });
                }
            }
            else if (devices.Count(device => device.Active && device.DeviceProperties.FirstOrDefault(x => x.Tag == "type")?.Value != "mic") > 4)
            {
                return Json(new { Success = false, Message = "Cannot activate more than 4 cameras" });
            }

            if (devices.Count(device => device.Active && device.DeviceProperties.FirstOrDefault(x => x.Tag == "type")?.Value == "mic") > 1)
                return Json(new { Success = false, Message = "Cannot activate more than 1 sound source" });

            // The stored state is read untracked and before anything is updated, so both
            // comparisons below see the values as they were before this save.
            var oldDevices = _unitOfWork.Device.GetAllNoTracking(@"DeviceProperties.DevicePropertyOptionValues");

            if (CheckIfAnActiveDevicePropertyHaveChanged(devices, oldDevices) == true)
                changes = true;

            if (CheckIfDevicesChancedActiveProperty(devices, oldDevices) == true)
                changes = true;

            // Every posted device is written back, whether or not it changed.
            devices.ForEach(input =>
            {
                _unitOfWork.Device.Update(input);
                input.DeviceProperties.ToList().ForEach(field =>
                {
                    // A null "ip" is replaced with the loopback address before the property is
                    // saved.
                    if (field.Tag == "ip" && field.Value == null)
                    {
                        field.Value = "127.0.0.1";
                    }
                    _unitOfWork.DeviceProperty.Update(field);
                });
            });
            _unitOfWork.Save();

            // A property change on an active device, or any change in active state, needs a full
            // graph reload; otherwise refreshing the HTML is enough.
            if (changes)
                _sessionManager.LoadGraphs(true, false);
            else
                _sessionManager.UpdateHtml();

            return Json(new { Success = true, Message = "" });
        }


        /// <summary>
        /// Checks if devices contain the same types and ip addresses
        /// </summary>
        /// <param name="devices"></param>
        /// <returns></returns>
        private bool ContainsDuplicates(List<Device> devices)
        {
            // Each device becomes a "key[¤]value" string; for example, two webcams that both have
            // usb_device_id "2" give the same "usb_device_id[¤]2" string and are reported as
            // duplicates.
            var itemsList = new List<string>();
            foreach (var dev in devices)
            {
                var type = dev.DeviceProperties.FirstOrDefault(x => x.Tag == "type");
                string key = "";
                string value = "";
                // Unrecognised types come back with an empty key and a null value, so any two
                // devices of such types give the same "[¤]" string.
                GetKeyValueFromDeviceProperty(dev, type, out key, out value);
                var item = string.Format("{0}[¤]{1}", key, value);
                if (itemsList.Contains(item))
                    return true;

                itemsList.Add(item);
            }
            return false;
        }

        /// <summary>
        /// this function is used to set the right propertie based on tag
        /// because some devices use vendor + model, different than ip / ip + channel
        /// </summary>
        /// <param name="device"></param>
        /// <param name="property"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool GetKeyValueFromDeviceProperty(Device device, DeviceProperty property, out string key, out string value)
        {
            // webcam and mic share the usb_device_id key, so a webcam and a mic with the same id
            // also count as duplicates. The type value is compared case-insensitively, and the
            // method always returns true.
            var _key = "";
            switch (property.Value.ToLowerInvariant())
            {
                case "webcam":
                case "mic":
                    _key = "usb_device_id";
                    value = device.DeviceProperties.FirstOrDefault(x => x.Tag == _key).Value;
                    break;
                case "rtsp":
                case "pm":
                case "unifiedpm":
                    _key = "ip";
                    value = device.DeviceProperties.FirstOrDefault(x => x.Tag == _key).Value;
                    break;
                case "hikvision":
                    _key = "channel_plus_one";
                    value = device.DeviceProperties.FirstOrDefault(x => x.Tag == _key).Value;
                    break;
                default:
                    value = null;
                    break;
            }
            key = _key;
            return true;
        }

        /// <summary>
        /// This function checks if a device was disabled / enabled
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="oldDevices"></param>
        /// <returns></returns>
        private bool CheckIfDevicesChancedActiveProperty(List<Device> devices, List<Device> oldDevices)
        {
            // Both maps are keyed by Id, so ToDictionary throws if either list holds the same Id
            // twice.
            var oldList = oldDevices.ToDictionary(x => x.Id, y => y.Active);
            var devList = devices.ToDictionary(x => x.Id, y => y.Active);

            // use Except to check what elements from new list are not present in the old list
            // this excepted list will be used to check witch elements have changed state from before saving
            if (devList.Except(oldList).Count() > 0)
                return true;

            return false;
        }

        /// <summary>
        /// this function checks if other properties have changed not including id and active 
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="oldDevices"></param>
        /// <returns></returns>
        private bool CheckIfAnActiveDevicePropertyHaveChanged(List<Device> devices, List<Device> oldDevices)
        {
            // get only the active devices Id, and properties from the DB
            var oldList = oldDevices.Where(x => x.Active == true)
                .ToDictionary(x => x.Id, y => y.DeviceProperties.ToDictionary(a => a.Tag, b => b.Value));
            // same for the web devices
            var devList = devices.Where(x => x.Active == true)
                .ToDictionary(x => x.Id, y => y.DeviceProperties.ToDictionary(a => a.Tag, b => b.Value));

            bool foundDifference = false;
            // for each equipment get all the keys + values in a dictionary, after that use Except
            // again to get the different key values, if this "whole" # is > 0 we have changes
            foreach (var intDeviceProperty in devList)
            {
                // A device active in the posted list but not active in the store finds no match,
                // gets a default pair with a null Value and is skipped here;
                // CheckIfDevicesChancedActiveProperty covers that case.
                var oldProperty = oldList.Where(x => x.Key == intDeviceProperty.Key).FirstOrDefault();
                if (oldProperty.Value != null)
                    foundDifference = intDeviceProperty.Value.Except(oldProperty.Value).Count() > 0;
                
                if (foundDifference) // if difference found stop
                    break;
            }

            return foundDifference;
        }

        /// <summary>
        /// Same rule as in Index: always true in SimViewer mode, otherwise the user must be an
        /// authenticated Administrator or Instructor.
        /// </summary>
        private bool IsAuthorizedUser()
        {
            if (SiteConfiguration.IsSimViewer)
                return true;

            return User.Identity.IsAuthenticated
                && (Roles.IsUserInRole("Administrator") || Roles.IsUserInRole("Instructor"));
        }

        /// <summary>
        /// Updates the passed-in entities in place and saves them through the unit of work, so the
        /// caller's list reflects the changes.
        /// </summary>
        private void CheckPatientMonitors(List<Device> dbDevices)
        {
            // get all the bonjour discovered patient monitors
            var discoveredMonitors = new List<BonjourDeviceModel>();
            if (BackgroundServiceManager.DiscoveryService != null)
            {
                foreach (var item in BackgroundServiceManager.DiscoveryService.PatientMonitors)
                {
                    // Monitors with no address are skipped, and only the first address of each is
                    // used.
                    if (item.Addresses != null && item.Addresses.Count > 0)
                    {
                        string ip = item.Addresses[0].IPAddress.ToString();
                        discoveredMonitors.Add(new BonjourDeviceModel
                        {
                            ModelName = item.HostNameWithoutDomain,
                            IpAddress = ip,
                            Port = item.Port.ToString()
                        });
                    }
                }
            }

            List<DeviceProperty> monitorsToUpdate = new List<DeviceProperty>();
            bool modelNamesAdded = false;
            // foreach bonjour discovered monitor check if the db device has model name and ip properties
            // if the monitor exists but its ip has changed then update it
            // if the monitor exisst but model_name is missing then add it
            foreach (var bonjourMon in discoveredMonitors)
            {
                foreach (var dbDevice in dbDevices)
                {
                    var modelProperty = dbDevice.DeviceProperties.FirstOrDefault(x => x.Tag == "model_name");
                    var ipProperty = dbDevice.DeviceProperties.FirstOrDefault(x => x.Tag == "ip");
                    var typeProperty = dbDevice.DeviceProperties.FirstOrDefault(x => x.Tag == "type");

                    // Monitors of type unifiedpm that already have a model_name are matched by
                    // name, and their ip property is overwritten when the discovered address
                    // differs.
                    if (typeProperty != null && typeProperty.Value == "unifiedpm" && modelProperty != null)
                    {
                        if (bonjourMon.ModelName == modelProperty.Value)
                        {
                            if (ipProperty != null && bonjourMon.IpAddress != ipProperty.Value)
                            {
                                ipProperty.Value = bonjourMon.IpAddress;
                                monitorsToUpdate.Add(ipProperty);
                            }
                        }
                    }
                    else if (typeProperty != null && typeProperty.Value == "unifiedpm")
                    {
                        if (ipProperty != null && bonjourMon.IpAddress == ipProperty.Value && modelProperty == null)
                        {
                            DeviceProperty modelProp = new DeviceProperty
                            {
                                Tag = "model_name",
                                Value = bonjourMon.ModelName,
                                Visible = false,
                                ReadOnly = false
                            };
                            dbDevice.DeviceProperties.Add(modelProp);
                            modelNamesAdded = true;
                        }
                    }
                }
            }

            // When there are ip updates, they are marked for update and saved under the lock. The
            // flag is then cleared because a Save has already run, and the second Save below runs
            // only when model names were added and no ip update was needed.
            if (monitorsToUpdate.Count > 0)
            {
                lock(thisLock)
                {
                    foreach (var item in monitorsToUpdate)
                    {
                        _unitOfWork.DeviceProperty.Update(item);
                    }
                    _unitOfWork.Save();
                    modelNamesAdded = false;
                }
            }

            if (modelNamesAdded)
                _unitOfWork.Save();
        }


    }
}
