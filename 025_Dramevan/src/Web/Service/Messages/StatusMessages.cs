using System;
using System.Runtime.Serialization;

namespace Dramevan.Web.Service.Messages
{
    /// <summary>The recording state sent to the live clients.</summary>
    [DataContract(Namespace = "http://www.zalrevel.com/dramevan")]
    public class ServerStatusMessage : DuplexMessage
    {
        [DataMember] public bool IsRecording { get; set; }
        [DataMember] public Guid SimulationId { get; set; }
        [DataMember] public int ClientsConnected { get; set; }
        [DataMember] public string ErrorMessage { get; set; }
        [DataMember] public TimeSpan ElapsedRecording { get; set; }
    }

    /// <summary>Tells the live clients to reload their page.</summary>
    [DataContract(Namespace = "http://www.zalrevel.com/dramevan")]
    public class UpdateHtmlMessage : DuplexMessage
    {
    }
}
