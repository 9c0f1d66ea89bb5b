/*
 * Status entry for one device, serialized in member order: id, display name, then message.
 */
using System;
using System.Runtime.Serialization;

namespace Dramevan.Web.JsonModel
{
    public class DeviceStatus
    {
        [DataMember(Order = 1)]
        public Guid Id { get; set; }

        [DataMember(Order = 2)]
        public string Name { get; set; }

        [DataMember(Order = 3)]
        public string Message { get; set; }
    }
}
