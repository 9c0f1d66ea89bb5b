/*
 * Plain data holders that describe USB cameras, their resolutions with the frame rates for each,
 * and USB audio devices. The list properties start null until assigned.
 */
using System;
using System.Collections.Generic;

namespace dramevanWorkerManager.MediaConfiguration
{
    public class Resolution
    {
        public int CameraResolutionX { get; set; }
        public int CameraResolutionY { get; set; }
        public List<int> Framerates { get; set; }
    }

    public class UsbCameraDevice
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<Resolution> Resolutions { get; set; }
    }

    public class UsbAudioDevice
    {
        public String Id { get; set; }
        public String Name { get; set; }
    }
}
