/*
 * Duplex message reporting an error for a device, serializing the device id and the message text.
 */
using System.Runtime.Serialization;

namespace Dramevan.Web.Service.Messages
{
    [DataContract(Namespace = "http://www.zalrevel.com/dramevan")]
    public class ErrorMessage : DuplexMessage
    {
        [DataMember]
        public int DeviceId { get; set; }
        [DataMember]
        public string Message { get; set; }
    }
}
