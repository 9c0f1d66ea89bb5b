/*
 * Empty base contract for duplex messages; the KnownType list lets the serializer accept these
 * subclasses, plus Device and DeviceProperty inside lists, wherever a DuplexMessage is declared.
 */
using System.Runtime.Serialization;
using Dramevan.Poco;

namespace Dramevan.Web.Service.Messages
{
    [DataContract(Namespace = "http://www.zalrevel.com/dramevan")]
    [KnownType(typeof(UpdateHtmlMessage))]
    [KnownType(typeof(ServerStatusMessage))]
    [KnownType(typeof(ErrorMessage))]
    [KnownType(typeof(ConnectMessage))]
    [KnownType(typeof(DisconnectMessage))]
    [KnownType(typeof(DeviceMessage))]
    [KnownType(typeof(Device))]      //List
    [KnownType(typeof(DeviceProperty))]      //List
    public class DuplexMessage
    {
    }
}
