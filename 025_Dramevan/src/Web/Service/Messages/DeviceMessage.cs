/*
 * Duplex message whose only data member is a list of Device records.
 */
namespace Dramevan.Web.Service.Messages
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Dramevan.Poco;

    [DataContract]
    public class DeviceMessage : DuplexMessage
    {
        [DataMember]
        public List<Device> Devices { get; set; }
    }
}
