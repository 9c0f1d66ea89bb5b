/*
 * Holds a device's model name and IP address as settable strings, both null until set.
 */
using Dramevan.Web.Model;
using Dramevan.Poco.Enumerations;

namespace Dramevan.Web.JsonModel
{
    public class UpnpDeviceModel
    {
        public UpnpDeviceModel() { }
      
        public string ModelName { get; set; }

        public string IpAddress { get; set; }
    }
}
