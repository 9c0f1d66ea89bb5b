/*
 * Duplex message with no fields of its own that marks a connect, serialized under an explicit data
 * contract namespace.
 */
namespace Dramevan.Web.Service.Messages
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    [DataContract(Namespace = "http://www.zalrevel.com/dramevan")]
    public class ConnectMessage : DuplexMessage
    {
    }
}
