/*
 * The constructor starts a thread that creates a timer; the timer calls FindDevices at once and
 * then every frequency seconds. Each run takes the patient monitors currently found by
 * BackgroundServiceManager.DiscoveryService, loads the active, non-deleted stored devices with
 * their properties, and reconciles the two lists. A stored "unifiedpm" device whose model_name
 * matches gets its ip updated; one whose ip matches but has no model_name gets that name added.
 * RequestStop makes the next tick disable the timer, while Dispose also calls Stop, which halts
 * the timer and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Dramevan.Repositories.Interfaces;
using Dramevan.Web.Controllers;
using Dramevan.Web.JsonModel;
using Unity;

namespace Dramevan.Web.Helpers
{
    /// <summary>
    /// Used with bonjour to keep track of patient monitors
    /// </summary>
    public class NetworkWorkerProcess : IDisposable
    {
        #region members

        /// <summary>
        /// Marked volatile because it is written by the calling thread and read in timer callbacks
        /// running on thread-pool threads.
        /// </summary>
        protected volatile bool _shouldStop = false;
        private List<BonjourDeviceModel> devices = new List<BonjourDeviceModel>();
        private IUnitOfWork _unitOfWork;

        /// <summary>
        /// Guards only the update-and-save block in ComparePatientMonitors.
        /// </summary>
        private object thisLock = new object();
        private Timer _networkSearchTimer;
        private int _frequency;

        AutoResetEvent WaitHandle = new AutoResetEvent(false);

        #endregion

        #region constructor

        /// <summary>
        /// The frequency is in seconds; StartTimer multiplies it by 1000 to get the timer period.
        /// </summary>
        public NetworkWorkerProcess(int frequency)
        {
            _frequency = frequency;
            Start();
        }

        #endregion

        #region methods
        Thread activeThread = null;

        public void Start()
        {
            try
            {
                // The thread only creates the timer and then ends. The searches themselves run in
                // the timer callbacks.
                activeThread = new Thread(new ThreadStart(StartTimer));
                activeThread.Start();
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);
            }

        }

        public void Stop()
        {
            // Future callbacks are disabled before the timer is disposed. The timer exists only
            // after the start thread has run.
            _networkSearchTimer.Change(Timeout.Infinite, Timeout.Infinite);
            WaitHandle.Set();
            _networkSearchTimer.Dispose();
        }

        private void StartTimer()
        {
            // A due time of 0 makes the first search run immediately, without waiting one period.
            _networkSearchTimer = new Timer(FindDevices, null, 0, _frequency * 1000);
        }

        private void FindDevices(object o)
        {
            if (!_shouldStop)
            {              
                FindBonjourDevices("patientmonitor");
            }
            else
            {
                // After a stop request, the timer is parked instead of disposed, so RequestStop
                // alone leaves the timer object alive.
                _networkSearchTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void FindBonjourDevices(string deviceType)
        {
            var devices = new List<BonjourDeviceModel>();
            foreach (var mDNSServiceItem in BackgroundServiceManager.DiscoveryService.PatientMonitors)
            {
                // Services with no resolved address are skipped, and only the first address of
                // each service is used.
                if (mDNSServiceItem.Addresses != null && mDNSServiceItem.Addresses.Count > 0)
                {
                    string ipAddress = mDNSServiceItem.Addresses[0].IPAddress.ToString();
                    // The host name without its domain serves as the model name and is compared
                    // with the model_name tag that PatientMonitorCreator stores.
                    devices.Add(new BonjourDeviceModel { ModelName = mDNSServiceItem.HostNameWithoutDomain,
                        IpAddress = ipAddress, Port = mDNSServiceItem.Port.ToString() });
                }
            }
            var dbDevices = GetDevices(true);
            ComparePatientMonitors(devices, dbDevices);
        }

        public void RequestStop()
        {
            _shouldStop = true;
        }

        public void Dispose()
        {
            _shouldStop = true;
            Stop();
        }

        #endregion

        #region privatemethods

        /// <summary>
        /// The unit of work is resolved from the container the first time it is needed. If the
        /// query fails, the exception is swallowed and an empty list is returned, so that tick
        /// changes nothing.
        /// </summary>
        private List<Dramevan.Poco.Device> GetDevices(bool activeOnly = false)
        {
            if (_unitOfWork == null)
                _unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
            List<Dramevan.Poco.Device> deviceList = new List<Dramevan.Poco.Device>();
            try
            {
                if (activeOnly)
                    deviceList = _unitOfWork.Device.Get(x => x.Active == true && x.Deleted == false, null, "DeviceProperties").ToList();
                else
                    deviceList = _unitOfWork.Device.Get(x => x.Deleted == false, null, "DeviceProperties").ToList();
            }
            catch { }
            return deviceList;
        }

        /// <summary>
        /// Compares every discovered monitor with every stored device, so the work grows with the
        /// product of the two list sizes.
        /// </summary>
        private void ComparePatientMonitors(List<BonjourDeviceModel> devices,
            List<Dramevan.Poco.Device> dbDevices)
        {
            var updateList = new List<Dramevan.Poco.DeviceProperty>();
            var saveListNeeded = false;

            foreach (var device in devices)
            {
                foreach (var dbDevice in dbDevices)
                {
                    var model = dbDevice.DeviceProperties.FirstOrDefault(x => x.Tag == "model_name");
                    var ipAddress = dbDevice.DeviceProperties.FirstOrDefault(x => x.Tag == "ip");
                    var type = dbDevice.DeviceProperties.FirstOrDefault(x => x.Tag == "type");
                    //model matches, IP different
                    if (type != null && type.Value == "unifiedpm" && model != null &&
                        device.ModelName == model.Value && ipAddress != null && device.IpAddress != ipAddress.Value)
                    {
                        // The tracked property is changed in place and queued, so that it is
                        // explicitly marked for update below.
                        ipAddress.Value = device.IpAddress;
                        updateList.Add(ipAddress);
                    }
                    //match on ipaddress but no model
                    else if (type != null && type.Value == "unifiedpm" && ipAddress != null &&
                        device.IpAddress == ipAddress.Value && model == null)
                    {
                        // Adding to the loaded device's property collection only sets a flag;
                        // persisting it depends on one of the Save calls below.
                        dbDevice.DeviceProperties.Add(new Dramevan.Poco.DeviceProperty
                            {
                                Tag = "model_name",
                                Value = device.ModelName,
                                Visible = false,
                                ReadOnly = false
                            }
                        );
                        saveListNeeded = true;
                    }
                }
            }
            if (updateList.Count > 0)
            {
                lock (thisLock)
                {
                    foreach (var prop in updateList)
                    {
                        _unitOfWork.DeviceProperty.Update(prop);
                    }
                    // This Save also persists any model_name additions made in the loop, which is
                    // why the flag is cleared. With one ip change and one added name, only one
                    // Save runs.
                    _unitOfWork.Save();
                    saveListNeeded = false;
                }
            }

            if (saveListNeeded)
            {
                // Reached only when names were added and no ip changed.
                _unitOfWork.Save();
            }
        }


        #endregion
    }
}
