/*
 * Finds devices that can be added to the system and renders each kind as a partial view. UPnP
 * devices and Bonjour services use the MVC asynchronous action pattern. Each ...Async method
 * starts a search and raises the outstanding-operation count. The search's completion callback
 * stores the list in AsyncManager.Parameters and lowers the count, and MVC then calls the matching
 * ...Completed method with that list. Custom devices come from XML files in the CustomDevices data
 * folder, minus active devices, and analog cameras come from whichever of four channels are free.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using Dramevan.Web.Helpers;
using Dramevan.Web.Helpers.Discovery;
using Dramevan.Web.JsonModel;
using ManagedUPnP;
using MDNSServices;
using System.Xml.Linq;
namespace Dramevan.Web.Controllers
{
    public class DeviceFinderController : AsyncController
    {
        IUnitOfWork _unitOfWork;
        private object thisLock = new object();
        public DeviceFinderController(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        public void FindUpnpDevicesAsync()
        {
            // The count is raised before the search starts, so the request stays open until
            // SearchComplete lowers it. Only devices whose model name contains a fixed substring,
            // in any case, are kept.
            AsyncManager.OutstandingOperations.Increment();
            var devices = new List<UpnpDeviceModel>();

            Discovery upnpDiscover = new Discovery(null, AddressFamilyFlags.IPv4 | AddressFamilyFlags.IPv6 , false );

            upnpDiscover.SearchComplete += (s, e) =>
            {
                // Parameters is set before the decrement because the count reaching zero makes MVC
                // call FindUpnpDevicesCompleted, which binds this "devices" entry to its
                // parameter.
                AsyncManager.Parameters["devices"] = devices;
                AsyncManager.OutstandingOperations.Decrement();
                upnpDiscover.Stop();
                upnpDiscover.Dispose();
            };

            upnpDiscover.DeviceAdded += (s, e) =>
            {
                if (e.Device.ModelName.ToLowerInvariant().Contains("axis"))
                {
                    devices.Add(new UpnpDeviceModel{ModelName = e.Device.ModelName, IpAddress = new Uri(e.Device.DocumentURL).Host });
                }
            };
            upnpDiscover.Start();
        } 

        public void FindBonjourDevicesAsync(string deviceType)
        {
            AsyncManager.OutstandingOperations.Increment();
            var devices = new List<BonjourDeviceModel>();

            // Discovery runs on its own background thread, so a search still in progress does not
            // keep the process alive.
            var thread = new System.Threading.Thread(() =>
            {
                System.Threading.Thread.CurrentThread.IsBackground = true;
                var discoveryService = new BonjourDiscovery();
                discoveryService.Start();
                discoveryService.SearchCompleted += () =>
                {
                    foreach (MDNSServices.MDNSServiceItem dev in discoveryService.PatientMonitors)
                    {
                        // Each item is listed with its host name without domain, its first address
                        // and its port; an item with no address is skipped.
                        if (dev.Addresses != null && dev.Addresses.Count > 0)
                        {
                            var ip = dev.Addresses[0].IPAddress.ToString();
                            devices.Add(new BonjourDeviceModel { ModelName = dev.HostNameWithoutDomain, IpAddress = ip, Port = dev.Port.ToString() });
                        }
                    }
                    AsyncManager.Parameters["devices"] = devices;
                    AsyncManager.OutstandingOperations.Decrement();
                    discoveryService.Stop();
                };
            });

            thread.Start();
        }

        public ActionResult FindUpnpDevicesCompleted(List<UpnpDeviceModel> devices)
        {
            System.Web.HttpContext.Current = HttpContext.ApplicationInstance.Context; // Mono ends an async action on a thread without the request's context
            return PartialView("UpnpDevices", devices);
        }

        public ActionResult FindUpnpDevicesSearching()
        {
            return PartialView("UpnpDevicesSearching");
        }

        public ActionResult FindBonjourDevicesSearching()
        {
            return PartialView("BonjourDevicesSearching");
        }

        public ActionResult FindBonjourDevicesCompleted(List<BonjourDeviceModel> devices)
        {
            System.Web.HttpContext.Current = HttpContext.ApplicationInstance.Context;
            return PartialView("BonjourDevices", devices);
        }

        /// <summary>
        /// True when the CustomDevices folder holds at least one .xml file other than
        /// testdevice.xml, compared in any case; a folder holding only that file gives false.
        /// </summary>
        internal static bool HasCustomDevices()
        {
            int devices = 0;
            string deviceFolder;
            deviceFolder = System.IO.Path.Combine(AppDomain.CurrentDomain.GetData("DataDirectory").ToString(), "CustomDevices");
            var di = new System.IO.DirectoryInfo(deviceFolder);
            var allFiles = di.GetFiles("*.xml");
            foreach (var file in allFiles)
            {
                string filename = file.Name;
                if (filename.ToLowerInvariant()== "testdevice.xml")
                {
                    continue;
                }
                devices++;
            }
            return devices > 0;
        }


        /// <summary>
        /// Return list of active devices. If the optional parameter is true the device names are returned, otherwise their USB device ids
        /// </summary>
        private List<string> getActiveDevices(bool getCustomDevices = false)
        {
            List<string> ActiveDeviceList = new List<string>();

            // Deleted and inactive devices are left out.
            var deviceConfig = _unitOfWork.Device.Find(device => device.Deleted == false && device.Active == true, "DeviceProperties");

            foreach (var item in deviceConfig)
            {
                if (getCustomDevices == true)
                {
                    ActiveDeviceList.Add(item.Name);
                    continue;
                }
                // In name mode every active device is listed. Otherwise only devices with a
                // usb_device_id property, matched in any case, contribute, and they contribute
                // that property's value.
                var deviceProperty = item.DeviceProperties.FirstOrDefault(dp => dp.Tag.ToLower() == "usb_device_id");
                if (deviceProperty != null)
                {
                    ActiveDeviceList.Add(deviceProperty.Value);
                }
            }
            return ActiveDeviceList;
        }


        /// <summary>
        /// Lists custom device files whose root "name" attribute is not already the name of an
        /// active device, compared exactly and case-sensitively.
        /// </summary>
        public ActionResult FindCustomDevices()
        {
            var devices = new List<CustomDeviceModel>();

            string deviceFolder = System.IO.Path.Combine(AppDomain.CurrentDomain.GetData("DataDirectory").ToString(), "CustomDevices");
            var di = new System.IO.DirectoryInfo(deviceFolder);
            var allFiles = di.GetFiles("*.xml");
            var ActiveDevicelist = getActiveDevices(true);

            foreach (var file in allFiles)
            {
                bool ok = false;
                string filename = System.IO.Path.GetFileName(file.FullName);
                string deviceName = string.Empty;

                //Testdevice is created when we install the SW. So lets skip this one!
                if (filename.ToLowerInvariant() == "testdevice.xml")
                {
                    continue;
                }

                try
                {
                    using (Stream stream = file.OpenRead())
                    {
                        // A file that is not well-formed XML, or whose root lacks "name", throws
                        // here; the exception is logged and ok stays false, so the file is
                        // skipped.
                        XDocument doc = XDocument.Load(stream);
                        deviceName = doc.Root.Attribute("name").Value;
                        ok = true;
                    }
                }
                catch (Exception e)
                {
                    LoggerManager.LogException(e);
                }

                if (ok)
                {
                    if (ActiveDevicelist.Contains(deviceName) == false)
                    {
                        devices.Add(new CustomDeviceModel { DeviceName = deviceName, Filename = filename });
                    }
                }
            } 
            return PartialView("CustomDevices", devices);
        }

        public ActionResult FindUsbDevices()
        {
            var devices = new List<Dramevan.Web.ViewModel.UsbDeviceModel>();

            return PartialView("UsbDevices", devices);
        }


        /// <summary>
        /// Offers one entry for each capture channel from 1 to 4 that no non-deleted device of the
        /// fixed type claims through its channel_plus_one property.
        /// </summary>
        public ActionResult FindAnalogCameras()
        {
            var devices = new List<Dramevan.Web.ViewModel.AnalogCameraModel>();
          
            bool[] availableChannels = { true, true, true, true };

            var hikVisionDevices = 
                _unitOfWork.Device.Find(dev => (dev.DeviceProperties != null) &&
                           (null != dev.DeviceProperties.FirstOrDefault(dp => (dp.Tag.ToLower() == "type") && 
                           (dp.Value.ToLower() == "hikvision"))), "DeviceProperties").ToList();

            hikVisionDevices.ForEach(d =>
            {
                if (d.Deleted) return;
                var channelProperty = d.DeviceProperties.FirstOrDefault(dp => dp.Tag.ToLower() == "channel_plus_one");
                if (null == channelProperty) return;
                int cp1 = -1;
                // For example, channel_plus_one "3" gives channel 2, so slot 2 is marked taken and
                // the list offers 1, 2 and 4. Values such as "0", "5" or non-numeric text fall
                // outside 0..3 or fail to parse, and claim nothing.
                bool wasOk = int.TryParse(channelProperty.Value, out cp1);
                int channel = cp1 - 1;
                if (wasOk && (0<= channel && 4 > channel))
                {
                    availableChannels[channel] = false;
                }
            });

            for(int i = 0; i < 4; i++)
            {
                if (availableChannels[i])
                {
                    devices.Add(new Dramevan.Web.ViewModel.AnalogCameraModel { ChannelPlusOne = i + 1 });
                }
            }

            return PartialView("AnalogCameraDevices", devices);

        }


    }
}
