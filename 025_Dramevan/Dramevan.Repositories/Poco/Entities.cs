/*
 * Plain classes that Entity Framework maps to the archive tables created by InitialCreate: one
 * class per table, holding key, foreign-key id and navigation properties. A Simulation reaches its
 * files, recordings, participants and instructors through collections. Those collections start as
 * empty lists, so a new instance can be filled before it is saved without meeting a null. Device,
 * DeviceTemplate and DeviceProperty form the device catalogue, and each property row carries its
 * option values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Dramevan.Poco
{
    // The archive's entities; table and column names are the ones Helpers/DbAdapter.cs queries.
    public class Simulation
    {
        /// <summary>
        /// Key of Simulations; Recording, File, Participant and Instructor point back to it through
        /// SimulationId.
        /// </summary>
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Active { get; set; }
        public DateTime Created { get; set; }
        public bool Favorite { get; set; }
        public string ClassName { get; set; }
        public string CourseName { get; set; }
        public string ScenarioName { get; set; }
        public string ServerName { get; set; }
        public string SimTypeName { get; set; }
        /// <summary>
        /// virtual lets Entity Framework substitute lazy-loading proxies. The initialiser keeps a
        /// fresh Simulation's collections empty rather than null.
        /// </summary>
        public virtual ICollection<File> Files { get; set; } = new List<File>();
        public virtual ICollection<Recording> Recordings { get; set; } = new List<Recording>();
        public virtual ICollection<Participant> Participants { get; set; } = new List<Participant>();
        public virtual ICollection<Instructor> Instructors { get; set; } = new List<Instructor>();
    }

    public class Device
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool Deleted { get; set; }
        /// <summary>
        /// Filled from DeviceProperty rows whose DeviceId equals this Id.
        /// </summary>
        public virtual ICollection<DeviceProperty> DeviceProperties { get; set; } = new List<DeviceProperty>();
    }

    public class DeviceProperty
    {
        public int Id { get; set; }
        /// <summary>
        /// Nullable, as is DeviceTemplateId, so a property belongs to a device, a template or
        /// neither.
        /// </summary>
        public int? DeviceId { get; set; }
        public int? DeviceTemplateId { get; set; }
        public string Tag { get; set; }
        public string Value { get; set; }
        public bool ReadOnly { get; set; }
        public bool Visible { get; set; }
        public virtual ICollection<DevicePropertyOptionValue> DevicePropertyOptionValues { get; set; } = new List<DevicePropertyOptionValue>();
    }

    public class DevicePropertyOptionValue
    {
        public int Id { get; set; }
        public int DevicePropertyId { get; set; }
        public string Name { get; set; }
        public string OptionValue { get; set; }
    }

    public class DeviceTemplate
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Filled from DeviceProperty rows whose DeviceTemplateId equals this Id.
        /// </summary>
        public virtual ICollection<DeviceProperty> DeviceProperties { get; set; } = new List<DeviceProperty>();
    }

    public class Recording
    {
        public Guid Id { get; set; }
        public Guid SimulationId { get; set; }
        public int DeviceId { get; set; }
        /// <summary>
        /// Paired with DeviceId; the migration deletes a recording when its device is deleted.
        /// </summary>
        public virtual Device Device { get; set; }
        public DateTime StartTime { get; set; }
        /// <summary>
        /// Nullable, unlike StartTime, so a recording may have no end time stored.
        /// </summary>
        public DateTime? EndTime { get; set; }
        public string Type { get; set; }
        public string PathAndFilename { get; set; }
    }

    /// <summary>
    /// Where System.IO is also imported, the name File must be qualified to tell this class from
    /// System.IO.File.
    /// </summary>
    public class File
    {
        public int Id { get; set; }
        public Guid SimulationId { get; set; }
        public string OrgPath { get; set; }
        public string ServerPath { get; set; }
        public DateTime Created { get; set; }
        public DateTime Updated { get; set; }
    }

    public class Participant
    {
        public int Id { get; set; }
        public Guid SimulationId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nullable and without a navigation property, so a participant need not have a role.
        /// </summary>
        public int? ParticipantRoleId { get; set; }
    }

    public class Instructor
    {
        public int Id { get; set; }
        public Guid SimulationId { get; set; }
        public string Name { get; set; }
    }

    public class ParticipantRole
    {
        public int Id { get; set; }
        public string RoleName { get; set; }
    }

    public class License
    {
        /// <summary>
        /// Needed because key discovery by convention looks for Id or LicenseId, and LicenseKey
        /// matches neither.
        /// </summary>
        [Key]
        public string LicenseKey { get; set; }
        public short MacroNumber { get; set; }
        public string ActivationCode { get; set; }
        public string ActivationOk { get; set; }
    }

    public class ServerConfig
    {
        public int Id { get; set; }
        public string ServerName { get; set; }
        public bool DeleteDataOlderThan { get; set; }
        public bool DeleteTheOldestDataWhenLessThan { get; set; }
        public int ProcentFreeSpaceLeftOnDisk { get; set; }
        public int Days { get; set; }
        public string WorkingDirectory { get; set; }
        public bool EnableCuda { get; set; }
        public bool EnableComments { get; set; }
        public bool LicenseAgreement { get; set; }
        public string SmtpServer { get; set; }
    }
}
