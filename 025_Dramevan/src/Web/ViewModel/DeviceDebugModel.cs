/*
 * View model for a device debug page. It holds per-device entries, each with a string property
 * map, a frame count, a frame-subscriber count and error state, plus recording flags, a simulation
 * id and a file name.
 */
namespace Dramevan.Web.ViewModel
{
    #region Usings

    using System;
    using System.Collections.Generic;

    #endregion

    public class DeviceDebugModel
    {
        #region Public Properties

        /// <summary>
        /// Nested type, so it is referenced as DeviceDebugModel.Device, separate from the Poco
        /// Device used in DeviceMessage.
        /// </summary>
        public class Device
        {
            public Device()
            {
                Properties = new Dictionary<string, string>();
            }

            public Dictionary<string, string> Properties { get; set; }

            public int Frames { get; set; }

            public int OnFrameSubscriberCount { get; set; }

            public bool Error { get; set; }

            public string ErrorMessage { get; set; }
        }
        
        #endregion

        #region Constructors and Destructors

        public DeviceDebugModel()
        {
            Devices = new List<Device>();
        }

        #endregion

        public List<Device> Devices { get; set; }
        public bool IsRecording { get; set; }
        public bool IsRemoteRecording { get; set; }
        public Guid SimulationId { get; set; }
        public string SsxFile { get; set; }
    }
}
