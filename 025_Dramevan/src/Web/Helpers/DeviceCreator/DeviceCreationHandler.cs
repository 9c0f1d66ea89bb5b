namespace Dramevan.Web.Helpers.DeviceCreator
{
    using System.Collections.Generic;
    using Dramevan.Repositories.Interfaces;
    using Dramevan.Web.ViewModel;
    using DirectoryLib;

    /// <summary>
    /// Creates device depending on what kind of device is selected.
    /// </summary>
    public class DeviceCreationHandler
    {
        /// <summary>
        /// Creators for each type of device.
        /// </summary>
        private List<IDeviceCreator> _deviceCreators;

        /// <summary>
        /// Initializes a new instance of the DeviceCreationHandler class.
        /// </summary>
        /// <param name="unitOfWork">Unit of work.</param>
        /// <param name="seletedDeviceModel">Viewmodel that contains all necessary information.</param>
        /// <param name="directoryService">Directoryservice.</param>
        public DeviceCreationHandler(IUnitOfWork unitOfWork, SelectedDeviceModel seletedDeviceModel, IDirectoryService directoryService)
        {
            // Creators are asked in this order, and every one whose CanCreate returns true creates
            // a device.
            this._deviceCreators = new List<IDeviceCreator>()
            {
                new AxisCameraCreator(unitOfWork, seletedDeviceModel),
                new UsbDeviceCreator(unitOfWork, seletedDeviceModel, directoryService),
                new MicrophoneCreator(unitOfWork, seletedDeviceModel),
                new PatientMonitorCreator(unitOfWork, seletedDeviceModel),
                new CustomDeviceCreator(unitOfWork, seletedDeviceModel),
                new AnalogCameraCreator(unitOfWork, seletedDeviceModel),
            };
        }

        /// <summary>
        /// Creates device.
        /// </summary>
        /// <returns>True if device created.</returns>
        public bool CreateDevice()
        {
            bool success = false;
            // The list is not stopped at the first match, so several devices can be created in one
            // call.
            this._deviceCreators.ForEach(deviceCreator =>
            {
                if (deviceCreator.CanCreate())
                {
                    deviceCreator.CreateDevice();
                    success = true;
                }
            });

            // False means no creator accepted the selected device model.
            return success;
        }
    }
}
