/*
 * Pushes the list of available directory devices to SignalR clients, leaving out devices the
 * repository already records as activated USB devices and numbering any duplicate names. On
 * connect and reconnect, the hub subscribes a per-connection handler to the directory service's
 * device collection and sends the current list to the caller. A later change to the collection
 * triggers a fresh list for that connection. On disconnect the handler is unsubscribed. The static
 * dictionary shares these handlers across hub instances.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using DirectoryLib;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using Dramevan.Web.JsonModel;
using Unity;
using Dramevan.Repositories.Interfaces;

namespace Dramevan.Web.Service
{
    [HubName("DirectoryHub")]
    public class DirectoryHub : Hub
    {
        
        private IDirectoryService _directoryService;
        private IUnitOfWork _unitOfWork;
        /// <summary>
        /// The dictionary is static because each call gets its own hub instance. Entries are keyed
        /// by connection id, and TryAdd keeps a reconnect from subscribing a second handler.
        /// </summary>
        private static readonly ConcurrentDictionary<string, NotifyCollectionChangedEventHandler> _handlers = new ConcurrentDictionary<string, NotifyCollectionChangedEventHandler>();

        public DirectoryHub(IDirectoryService directoryService, IUnitOfWork unitOfWork)
        {
            _directoryService = directoryService;
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// Builds a hub with its dependencies taken from the Unity container.
        /// </summary>
        public static object CreateDirectoryHub(IUnityContainer p)
        {
            var hub = new DirectoryHub(p.Resolve<IDirectoryService>(), p.Resolve<IUnitOfWork>());
            return hub;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public override Task OnConnected()
        {
            AddHandler();
            SendDevices(this.Clients.Caller);
            return base.OnConnected();
        }

        public override Task OnReconnected()
        {
            AddHandler();
            SendDevices(this.Clients.Caller);
            return base.OnReconnected();
        }

        /// <summary>
        /// Registers this connection's handler for device changes, unless it already has one.
        /// </summary>
        private void AddHandler()
        {
            // The delegate is bound to this hub instance, so its Context and Clients remain those
            // of the connection that registered it.
            NotifyCollectionChangedEventHandler handler = Devices_CollectionChanged;
            if (_handlers.TryAdd(Context.ConnectionId, handler))
                _directoryService.Devices.CollectionChanged += handler;
        }

        public override Task OnDisconnected()
        {
            NotifyCollectionChangedEventHandler handler;
            // Unsubscribing needs the exact stored delegate, because a new delegate bound to this
            // instance would not be equal to the registered one.
            if (_handlers.TryRemove(Context.ConnectionId, out handler))
            {
                _directoryService.Devices.CollectionChanged -= handler;
            }
            return base.OnDisconnected();
        }

        private void Devices_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any change to the collection sends the whole list again, and only to the connection
            // that owns this handler.
            SendDevices(this.Clients.Client(Context.ConnectionId));
        }

        /// <summary>
        /// Clients can call this to request the list again on demand.
        /// </summary>
        public void GetDevices()
        {
            SendDevices(this.Clients.Caller);
        }

        private void SendDevices(dynamic target)
        {

            // The Id is the device id encoded by Base64Helper, and an empty friendly name becomes
            // "USB Device".
            List<DirectoryDeviceModel> list = _directoryService.Devices.Select(device => new DirectoryDeviceModel()
                                                                                         {
                                                                                             Id =
                                                                                                 Base64Helper.Encode(
                                                                                                     device.Id),
                                                                                             Name =
                                                                                                 device.FriendlyName !=
                                                                                                 string.Empty
                                                                                                     ? device.
                                                                                                           FriendlyName
                                                                                                     : "USB Device",
                                                                                             Type =
                                                                                                 device.Type.ToString()
                                                                                         }).ToList();

            //Exclude activated USB devices
            // ToList: the projection runs in memory (SQLite has no APPLY join for its FirstOrDefault).
            var activatedDevices = _unitOfWork.Device.Get(x => x.Deleted == false && x.DeviceProperties.Any(y => y.Tag == "usb_device_id"), null, "DeviceProperties").ToList()
                .Select(activeDevice => new DirectoryDeviceModel
                {
                    Id = activeDevice.DeviceProperties.Where(x => x.Tag == "usb_device_id").FirstOrDefault().Value
                });

            // Each activated device comes from a non-deleted repository device whose
            // "usb_device_id" property value is matched by string equality against the encoded
            // ids. For each one, only the first matching entry is removed from the list.
            foreach (DirectoryDeviceModel activeDevice in activatedDevices)
            {
                var obj = list.Where(x => x.Id == activeDevice.Id).FirstOrDefault();
                if (obj != null)
                {
                    list.Remove(obj);
                }
            }


            // GroupBy keeps list order, so in each group with more than one device, the first
            // device keeps its name. For example, three devices named "USB Device" become "USB
            // Device", "USB Device (1)" and "USB Device (2)".
            List<IGrouping<string, DirectoryDeviceModel>> grp = list.GroupBy(x => x.Name).ToList();
            foreach (IGrouping<string, DirectoryDeviceModel> item in grp.Where(x => x.Count() > 1).ToList())
            {
                var counter = 0;
                foreach (
                    DirectoryDeviceModel model in
                        item.ToList())
                {
                    if (counter > 0)
                    {
                        // The grouped items are the same objects as the ones in the list, so this
                        // rename shows up in what is sent.
                        model.Name = model.Name + String.Format(" ({0})", counter);
                    }
                    counter++;
                }
            }
            // target is a dynamic client proxy, and this invokes the client-side devicesUpdate
            // callback with the final array.
            target.devicesUpdate(list.ToArray());
        }
    }
}
