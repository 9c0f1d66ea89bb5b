/*
 * Five IDeviceCreator classes each build a Device with a list of tagged DeviceProperty entries
 * from a SelectedDeviceModel, then persist it through the injected unit of work by calling Insert
 * and then Save. CanCreate compares the model's DeviceType, lower-cased, with one fixed name, or
 * with the prefix "usb" for USB devices. CreateDevice does not check CanCreate itself. The classes
 * take their data from different places: fixed values plus the selection for analog cameras and
 * patient monitors, an XML file under the data directory's CustomDevices folder, a USB audio
 * discovery lookup, or a directory service entry. DeviceType must not be null, because CanCreate
 * lower-cases it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Web.Hosting;
using System.Xml;
using System.Xml.Linq;
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using Dramevan.Web.ViewModel;
using dramevanWorkerManager.MediaConfiguration;
using DirectoryLib;
using DirectoryLib.Model;
using DirectShowDeviceDiscovery;
using File = System.IO.File;

namespace Dramevan.Web.Helpers.DeviceCreator
{
    /// <summary>
    /// Builds an active video device whose name, type and brand are fixed literals; only the
    /// channel value comes from the selection.
    /// </summary>
    public class AnalogCameraCreator : IDeviceCreator
    {
        private IUnitOfWork _unitOfWork = null;
        private SelectedDeviceModel _selectedDeviceModel = null;

        public AnalogCameraCreator(IUnitOfWork unitOfWork, SelectedDeviceModel seletedDeviceModel)
        {
            _unitOfWork = unitOfWork;
            _selectedDeviceModel = seletedDeviceModel;
        }

        public bool CanCreate()
        {
            // Lower-casing first means "AnalogCamera" and "ANALOGCAMERA" both match.
            return (_selectedDeviceModel.DeviceType.ToLowerInvariant() == "analogcamera");
        }

        public void CreateDevice()
        {
            // Without a channel value nothing is inserted and no error is raised, so the caller
            // cannot tell this case from success.
            if (_selectedDeviceModel.ChannelPlusOne == null)
                return;
            var device = new Device();
            device.Name = "HikVision";
            device.Active = true;
            device.DeviceProperties = new List<DeviceProperty>()
            {
                new DeviceProperty { Tag = "type", Value = "HikVision", Visible = true, ReadOnly = true},
                new DeviceProperty { Tag = "brand_name", Value = "HikVision", Visible = true, ReadOnly = true},
                new DeviceProperty { Tag = "mediatype", Value = "Video", Visible = false, ReadOnly = true},
                new DeviceProperty { Tag = "channel_plus_one", ReadOnly = true, Visible = true, Value = _selectedDeviceModel.ChannelPlusOne }
            };
            this._unitOfWork.Device.Insert(device);
            _unitOfWork.Save();
        }
    }


    /// <summary>
    /// Builds a device from an XML definition file named by the selection, which must resolve to a
    /// path inside the CustomDevices folder.
    /// </summary>
    public class CustomDeviceCreator : IDeviceCreator
    {
        private IUnitOfWork _unitOfWork = null;
        private SelectedDeviceModel _selectedDeviceModel = null;

        public CustomDeviceCreator(IUnitOfWork unitOfWork, SelectedDeviceModel seletedDeviceModel)
        {
            _unitOfWork = unitOfWork;
            _selectedDeviceModel = seletedDeviceModel;
        }

        public bool CanCreate()
        {
            return (_selectedDeviceModel.DeviceType.ToLowerInvariant() == "customdevice");
        }

        public void CreateDevice()
        {
            // A null filename returns silently without inserting anything.
            if (_selectedDeviceModel.Filename == null)
                return;
            // The folder is resolved under the AppDomain's "DataDirectory" value and normalised
            // with GetFullPath, so the prefix comparison below works on absolute paths.
            string baseDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.GetData("DataDirectory").ToString(),
                "CustomDevices"));
            // GetFullPath collapses ".." segments, and Path.Combine returns the second argument
            // unchanged when it is rooted, so the result may lie outside baseDir until it is
            // checked.
            string path = Path.GetFullPath(Path.Combine(baseDir, _selectedDeviceModel.Filename));
            // The trailing separator stops a sibling such as "CustomDevicesOld" from passing. For
            // example, with baseDir "C:\Data\CustomDevices" and filename "..\x.xml", path becomes
            // "C:\Data\x.xml", which does not start with "C:\Data\CustomDevices\", so the method
            // returns without inserting.
            string basePrefix = baseDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                + Path.DirectorySeparatorChar;
            // The comparison ignores case, matching how Windows treats paths.
            if (!path.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
                return;

            var device = new Device();
            device.Active = true;
            // A missing file makes OpenRead throw, and the exception reaches the caller.
            using (FileStream fs = File.OpenRead(path))
            {
                // With DTD processing prohibited, a file containing a DOCTYPE makes loading throw;
                // with a null resolver, no external resources are fetched while reading.
                XDocument doc = XDocument.Load(XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));
                // The expected layout is a root element with a "name" attribute and a "properties"
                // child holding "property" elements. If the attribute or the child is missing,
                // this line or the next throws NullReferenceException.
                device.Name = doc.Root.Attribute("name").Value;
                var properties = doc.Root.Element("properties").Elements("property").ToList();
                if (properties != null)
                {
                    // Each property element needs "name", "readonly", "visible" and "value"
                    // attributes. Convert.ToBoolean accepts "true" or "false" in any case and
                    // throws FormatException for other text.
                    device.DeviceProperties = properties.Select(element => new DeviceProperty
                    {
                        Tag = element.Attribute("name").Value,
                        ReadOnly = Convert.ToBoolean(element.Attribute("readonly").Value),
                        Visible = Convert.ToBoolean(element.Attribute("visible").Value),
                        Value = element.Attribute("value").Value,
                        DevicePropertyOptionValues = GetDevicePropertyOptionValues(element)
                    }).ToList();
                    // The type entry is appended after the file's own properties, so it is always
                    // present as hidden and read-only. If the file also defines a "type" property,
                    // the device ends up with both.
                    device.DeviceProperties.Add(new DeviceProperty()
                        {
                            Tag = "type",
                            ReadOnly = true,
                            Visible = false,
                            Value = "customIPCamera"
                        });
                }
            }
            _unitOfWork.Device.Insert(device);
            _unitOfWork.Save();
        }

        /// <summary>
        /// Turns a property element's optional "optionValues" child into option entries, one for
        /// each "value" child, using that child's "name" and "value" attributes.
        /// </summary>
        private List<DevicePropertyOptionValue> GetDevicePropertyOptionValues(XElement element)
        {
            var optionValues = element.Element("optionValues");
            List<DevicePropertyOptionValue> optionValueList = new List<DevicePropertyOptionValue>();
            // Returning an empty list rather than null means every property parsed from the file
            // gets a non-null option collection.
            if (optionValues == null || optionValues.HasElements == false)
                return optionValueList;
            optionValueList = element.Element("optionValues").Elements("value").Select(optionValue => 
                new DevicePropertyOptionValue
                {
                    Name = optionValue.Attribute("name").Value,
                    OptionValue = optionValue.Attribute("value").Value
                }).ToList();
            return optionValueList;
        }
    }

    /// <summary>
    /// Builds an audio device from a USB audio device found by the id held in the selection.
    /// </summary>
    public class MicrophoneCreator : IDeviceCreator
    {
        private IUnitOfWork _unitOfWork = null;
        private SelectedDeviceModel _selectedDeviceModel = null;

        public MicrophoneCreator(IUnitOfWork unitOfWork, SelectedDeviceModel seletedDeviceModel)
        {
            _unitOfWork = unitOfWork;
            _selectedDeviceModel = seletedDeviceModel;
        }

        public bool CanCreate()
        {
            return (_selectedDeviceModel.DeviceType.ToLowerInvariant() == "microphone");
        }

        public void CreateDevice()
        {
            var service = new UsbAudioDiscovery();
            UsbAudioDevice mic = service.GetUsbAudioDevice(_selectedDeviceModel.UsbDeviceId);
            var device = new Device();
            device.Active = true;
            // The display name and brand both come from the discovered device, not from the
            // selection.
            device.Name = mic.Name;

            // Only stereo_mode is editable. It starts as "left", with "left", "right" and "stereo"
            // as its allowed options.
            device.DeviceProperties = new List<DeviceProperty>()
            {
                new DeviceProperty { Tag = "usb_device_id", Value = mic.Id, ReadOnly = true, Visible = false},
                new DeviceProperty { Tag = "type", Value = "mic", Visible =  false, ReadOnly = true },
                new DeviceProperty { Tag = "mediatype", Value = "Audio", Visible = false, ReadOnly = true },
                new DeviceProperty { Tag = "brand_name", Value = mic.Name, Visible =  true, ReadOnly = true },
                new DeviceProperty {
                    Tag = "stereo_mode", Value = "left", Visible =  true, ReadOnly = false,
                      DevicePropertyOptionValues = new List<DevicePropertyOptionValue>()
                        {
                            new DevicePropertyOptionValue { Name = "left", OptionValue = "left"},
                            new DevicePropertyOptionValue { Name = "right", OptionValue = "right"},
                            new DevicePropertyOptionValue { Name = "stereo", OptionValue = "stereo" }
                        }
                }
            };
            _unitOfWork.Device.Insert(device);
            _unitOfWork.Save();
        }
    }


    /// <summary>
    /// Builds a patient monitor from the IP address, port and model name in the selection.
    /// </summary>
    public class PatientMonitorCreator : IDeviceCreator
    {
        private IUnitOfWork _unitOfWork = null;
        private SelectedDeviceModel _selectedDeviceModel = null;

        public PatientMonitorCreator(IUnitOfWork unitOfWork, SelectedDeviceModel seletedDeviceModel)
        {
            _unitOfWork = unitOfWork;
            _selectedDeviceModel = seletedDeviceModel;
        }

        public bool CanCreate()
        {
            return (_selectedDeviceModel.DeviceType.ToLowerInvariant() == "patientmonitor");
        }

        public void CreateDevice()
        {
            var device = new Device();
            device.Name = "Patient Monitor";
            device.Active = true;
            // The "type" value "unifiedpm" together with the "ip" and "model_name" tags are what
            // NetworkWorkerProcess looks for when it later updates a monitor's stored address from
            // network discovery, so renaming these tags or values would stop that reconciliation.
            device.DeviceProperties = new List<DeviceProperty>()
            {
                new DeviceProperty { Tag = "type", Value = "unifiedpm", Visible =  false, ReadOnly = true },
                new DeviceProperty { Tag = "brand_name", Value = "Zalrevel Patient Monitor", Visible =  true, ReadOnly = true },
                new DeviceProperty { Tag = "ip", Value = _selectedDeviceModel.IpAddress, Visible = true, ReadOnly = false },
                new DeviceProperty { Tag = "port", Value = _selectedDeviceModel.Port, Visible = false, ReadOnly = false },
                new DeviceProperty { Tag = "monitor_plus_one", ReadOnly = false, Visible = true, Value = "1" },
                new DeviceProperty { Tag = "mediatype", Value = "Video", Visible = false, ReadOnly = true },
                new DeviceProperty { Tag = "model_name", Value = _selectedDeviceModel.ModelName, Visible = false, ReadOnly = false }
            };
            this._unitOfWork.Device.Insert(device);
            _unitOfWork.Save();
        }
    }

    /// <summary>
    /// Builds a camera or microphone from an entry returned by the directory service.
    /// </summary>
    public class UsbDeviceCreator : IDeviceCreator
    {
        private IUnitOfWork _unitOfWork = null;
        private SelectedDeviceModel _selectedDeviceModel = null;
        private IDirectoryService _directoryService = null;
        public UsbDeviceCreator(IUnitOfWork unitOfWork, SelectedDeviceModel selectedDeviceModel, IDirectoryService directoryService)
        {
            _unitOfWork = unitOfWork;
            _selectedDeviceModel = selectedDeviceModel;
            _directoryService = directoryService;
        }

        public bool CanCreate()
        {
            // This is a prefix test, so any DeviceType beginning with "usb", such as "usbcamera",
            // is accepted.
            return (_selectedDeviceModel.DeviceType.ToLowerInvariant().StartsWith("usb"));
        }

        public void CreateDevice()
        {
            // The selection carries the device id Base64-encoded; it is decoded for the lookup,
            // and the id is encoded again below before it is stored.
            DirectoryDevice device = _directoryService.GetDevice(Base64Helper.Decode(_selectedDeviceModel.UsbDeviceId));

            var dbDevice = new Device();
            dbDevice.Name = device.FriendlyName;
            dbDevice.Active = true;
            dbDevice.DeviceProperties = new List<DeviceProperty>();
            dbDevice.DeviceProperties.Add(new DeviceProperty { Tag = "devicetype", Value = "USB", Visible = false, ReadOnly = true });
            dbDevice.DeviceProperties.Add(new DeviceProperty { Tag = "usb_device_id", Value = Base64Helper.Encode(device.Id), Visible = false, ReadOnly = true });
            dbDevice.DeviceProperties.Add(new DeviceProperty { Tag = "brand_name", Value = device.FriendlyName, Visible = true, ReadOnly = true });

            string deviceType = string.Empty;
            string mediaType = string.Empty;

            // Camera entries become WebCam/Video and microphone entries become mic/Audio. Any
            // other type leaves both strings empty, so neither the type nor the mediatype property
            // is added.
            switch (device.Type)
            {
                case DirectoryType.Camera:
                    deviceType = "WebCam";
                    mediaType = "Video";
                    break;
                case DirectoryType.Microphone:
                    deviceType = "mic";
                    mediaType = "Audio";
                    break;
                default:
                    break;
            }

            //Insert type

            if (string.IsNullOrEmpty(deviceType) == false)
            {
                dbDevice.DeviceProperties.Add(new DeviceProperty { Tag = "type", Value = deviceType, Visible = true, ReadOnly = true });
            }

            if (string.IsNullOrEmpty(mediaType) == false)
            {
                dbDevice.DeviceProperties.Add(new DeviceProperty { Tag = "mediatype", Value = mediaType, Visible = true, ReadOnly = true });
            }
            //Ptz
            if (device.Type == DirectoryType.Camera)
                dbDevice.DeviceProperties.Add(new DeviceProperty { Tag = "ptz", Value = "false", Visible = false, ReadOnly = true });


            // Every quality range the device reports becomes an option, with the same text used
            // for both the name and the value.
            var qualityranges = new List<DevicePropertyOptionValue>();
            foreach (QualityRange range in device.GetQualityRanges())
            {
                qualityranges.Add(new DevicePropertyOptionValue { Name = range.Name, OptionValue = range.Name });
            }

            // The default value is the first range whose lower-cased name contains "low". For
            // ranges "High", "Medium" and "Low" it is "Low". At least one range must match: if
            // none does, Find returns null and reading OptionValue throws.
            DeviceProperty qualitySetting = new DeviceProperty { Tag = "qualitysetting", Visible = true, ReadOnly = false, DevicePropertyOptionValues = qualityranges, Value = qualityranges.Find(x => x.Name.ToLower().Contains("low")).OptionValue };

            dbDevice.DeviceProperties.Add(qualitySetting);
            this._unitOfWork.Device.Insert(dbDevice);
            _unitOfWork.Save();
        }
    }
}
