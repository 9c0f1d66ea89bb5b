/*
 * Server settings view model with localized labels, plus a validation attribute that accepts a
 * path only when it is empty or rooted. The attribute is applied to WorkingDirectory, so model
 * validation rejects relative folders there.
 */
namespace Dramevan.Web.ViewModel
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using Dramevan.Web.Helpers.Attributes;
    using System.IO;

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class PathAttribute : ValidationAttribute
    {
        /// <summary>
        /// A non-string value makes the cast throw, and the catch reports it as invalid; a path
        /// with invalid characters that makes IsPathRooted throw is rejected in the same way.
        /// </summary>
        public override bool IsValid(object value)
        {
            try
            {
                // For example, "work\data" is relative and fails, while null and "" pass so the
                // field can be left blank.
                return string.IsNullOrEmpty((String)value) || Path.IsPathRooted((String)value);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
    /// <summary>
    /// Settings record whose labels come from resource keys through LocalizedDisplayName.
    /// </summary>
    public class ServerSettings
    {
        public int Id { get; set; }

        [LocalizedDisplayName("ServerSettings_DebriefingSystemName")]
        public string ServerName { get; set; }

        [LocalizedDisplayName("ServerSettings_DeleteDataThatIsOlderThan")]
        public bool DeleteDataOlderThan { get; set; }

        [LocalizedDisplayName("ServerSettings_DeleteTheOldestData")]
        public bool DeleteTheOldestDataWhenLessThan { get; set; }

        [LocalizedDisplayName("ServerSettings_PercentOfFreeSpaceOnDisk")]
        public int ProcentFreeSpaceLeftOnDisk { get; set; }

        [LocalizedDisplayName("ServerSettings_DaysLabel")]
        public int Days { get; set; }

        /// <summary>
        /// Must be empty or rooted, for example "C:\dramevan\work".
        /// </summary>
        [Path]
        [LocalizedDisplayName("ServerSettings_WorkingDirectoryLabel")]
        public string WorkingDirectory { get; set; }

        [LocalizedDisplayName("ServerSettings_EnableCudaLabel")]
        public bool EnableCuda { get; set; }

        [LocalizedDisplayName("ServerSettings_EnableCommentsLabel")]
        public bool EnableComments { get; set; }

        [LocalizedDisplayName("ServerSettings_LicenseAgreement")]
        public bool LicenseAgreement { get; set; }

        [LocalizedDisplayName("ServerSettings_SMTPServerLabel")]
        public string SmtpServer { get; set; }
    }
}
