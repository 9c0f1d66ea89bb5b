/*
 * JSON model naming the viewer application and its build version.
 */
using System.Runtime.Serialization;

namespace Dramevan.Web.JsonModel
{
    public class About
    {
        [DataMember(Order = 0)]
        public string SimViewerName { get; set; }

        [DataMember(Order = 1)]
        public string BuildVersion { get; set; }
    }
}
