/*
 * Pairs a file name with a device name; both stay null until set.
 */
using Dramevan.Web.Helpers;
using Dramevan.Poco.Enumerations;

namespace Dramevan.Web.JsonModel
{
    public class CustomDeviceModel
    {
        public CustomDeviceModel() { }

        public string Filename { get; set; }

        public string DeviceName { get; set; }
    }
}
