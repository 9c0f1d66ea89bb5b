/*
 * Holds license values as plain settable properties with no validation or behaviour, and
 * HardwareId may be absent.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace Dramevan.Web.Helpers
{
    public class LicenseInfo
    {
        public Guid? HardwareId { get; set; }
        public Int16 MacroNumber { get; set; }
        public String ActivationCode { get; set; }
        public string ActivationOk { get; set; }
        public string ProgramCode { get; set; }
    }
}
