using System.Linq;
using dramevanWorkerManager.MediaConfiguration;

namespace DirectShowDeviceDiscovery
{
    /// <summary>Finds a USB microphone among the audio capture devices the media engine reports (Windows only).</summary>
    public class UsbAudioDiscovery
    {
        public UsbAudioDevice GetUsbAudioDevice(string usbDeviceId) =>
            new DirectShowDeviceDatabase().getAudioDeviceInfo().FirstOrDefault(device => device.Id == usbDeviceId);
    }
}
