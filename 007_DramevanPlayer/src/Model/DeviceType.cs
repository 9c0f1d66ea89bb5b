// ReSharper disable once CheckNamespace
namespace DramevanPlayer.Model
{
    /// <summary>Specifies the different possible devices and viewer configurations.</summary>
    public enum DeviceType
    {
        /// <summary>Represents a device such as a Microphone.</summary>
        IpMicrophone,

        /// <summary>Represents a device such as a Microphone.</summary>
        UsbMicrophone,

        /// <summary>Represents a device such as a camera.</summary>
        IpCamera,

        /// <summary>Represents a device such as a camera.</summary>
        UsbCamera,

        /// <summary>Represents a device such as a camera.</summary>
        AnalogCamera,

        /// <summary>Represents a device such as a Patient Monitor.</summary>
        LegacyPatientMonitor,

        /// <summary>Represents a device such as a Patient Monitor.</summary>
        ZalrevelPatientMonitor,

        /// <summary>Represents a device such as a Custom Device.</summary>
        CustomDevice
    }
}
