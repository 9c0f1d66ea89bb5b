/*
 * Builds the first database schema: the archive's entity tables through CreateTable calls, then
 * the membership, role and layout tables and three role rows through raw SQL. Every table with a
 * foreign key is created after the table it points to. SQLiteMigrationSqlGenerator writes foreign
 * keys into the CREATE TABLE of their dependent table, so the referenced table has to exist
 * already. Down drops the entity tables in exactly the reverse of that order, dependents first.
 * The Target model is not stored: it is rebuilt from the current context every time it is read.
 */
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace Dramevan.Repositories.Migrations
{
    /// <summary>The archive's tables, and the user tables of the membership and role providers.</summary>
    public partial class InitialCreate : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Entity Framework sorts migrations by this id and records it in the migration history.
        /// Changing it makes a database that already ran this migration look as if it had not.
        /// </summary>
        string IMigrationMetadata.Id => "201801010000000_InitialCreate";
        /// <summary>
        /// A null Source means the model before this migration is empty, as it is for a first
        /// migration.
        /// </summary>
        string IMigrationMetadata.Source => null;
        /// <summary>
        /// Each read calls CurrentModel, which serialises the context's current mapping. Target
        /// follows the entity classes as they are at run time, not as they were when this migration
        /// was written.
        /// </summary>
        string IMigrationMetadata.Target => CurrentModel();

        /// <summary>
        /// These calls only queue operations; a MigrationSqlGenerator such as
        /// SQLiteMigrationSqlGenerator turns them into statements in this order.
        /// </summary>
        public override void Up()
        {
            // The Guid key has no identity, so the key value comes from the application. Under
            // SQLiteMigrationSqlGenerator, Active becomes "Active" bit NOT NULL DEFAULT 0 and
            // Created becomes "Created" datetime NOT NULL DEFAULT '0001-01-01 00:00:00'. Id, being
            // the key, gets no default.
            CreateTable("dbo.Simulations", c => new
            {
                Id = c.Guid(nullable: false),
                Name = c.String(), Description = c.String(),
                Active = c.Boolean(nullable: false),
                Created = c.DateTime(nullable: false),
                Favorite = c.Boolean(nullable: false),
                ClassName = c.String(), CourseName = c.String(), ScenarioName = c.String(), ServerName = c.String(), SimTypeName = c.String(),
            }).PrimaryKey(t => t.Id);
            // A single int identity key is written inline by the generator as "Id" INTEGER PRIMARY
            // KEY AUTOINCREMENT, with no separate PRIMARY KEY clause.
            CreateTable("dbo.Devices", c => new
            {
                Id = c.Int(nullable: false, identity: true),
                Name = c.String(),
                Active = c.Boolean(nullable: false),
                Deleted = c.Boolean(nullable: false),
            }).PrimaryKey(t => t.Id);
            CreateTable("dbo.DeviceTemplates", c => new { Id = c.Int(nullable: false, identity: true), Name = c.String() }).PrimaryKey(t => t.Id);
            // Both foreign-key columns are nullable, so a property row can hang off a device, a
            // template, or neither. Unlike the keys below, neither of these cascades. Each Index
            // gets its table prepended by the generator, e.g. "DeviceProperties_IX_DeviceId".
            CreateTable("dbo.DeviceProperties", c => new
            {
                Id = c.Int(nullable: false, identity: true),
                DeviceId = c.Int(), DeviceTemplateId = c.Int(),
                Tag = c.String(), Value = c.String(),
                ReadOnly = c.Boolean(nullable: false),
                Visible = c.Boolean(nullable: false),
            }).PrimaryKey(t => t.Id)
              .ForeignKey("dbo.Devices", t => t.DeviceId)
              .ForeignKey("dbo.DeviceTemplates", t => t.DeviceTemplateId)
              .Index(t => t.DeviceId).Index(t => t.DeviceTemplateId);
            // Cascade delete: removing a device property removes its option values.
            CreateTable("dbo.DevicePropertyOptionValues", c => new
            {
                Id = c.Int(nullable: false, identity: true),
                DevicePropertyId = c.Int(nullable: false),
                Name = c.String(), OptionValue = c.String(),
            }).PrimaryKey(t => t.Id)
              .ForeignKey("dbo.DeviceProperties", t => t.DevicePropertyId, cascadeDelete: true)
              .Index(t => t.DevicePropertyId);
            // A recording hangs off both a simulation and a device, and deleting either one
            // removes it. EndTime is the only nullable time column here.
            CreateTable("dbo.Recordings", c => new
            {
                Id = c.Guid(nullable: false),
                SimulationId = c.Guid(nullable: false),
                DeviceId = c.Int(nullable: false),
                StartTime = c.DateTime(nullable: false),
                EndTime = c.DateTime(),
                Type = c.String(), PathAndFilename = c.String(),
            }).PrimaryKey(t => t.Id)
              .ForeignKey("dbo.Simulations", t => t.SimulationId, cascadeDelete: true)
              .ForeignKey("dbo.Devices", t => t.DeviceId, cascadeDelete: true)
              .Index(t => t.SimulationId).Index(t => t.DeviceId);
            // Like Participants and Instructors below, deleting the simulation removes these rows.
            CreateTable("dbo.Files", c => new
            {
                Id = c.Int(nullable: false, identity: true),
                SimulationId = c.Guid(nullable: false),
                OrgPath = c.String(), ServerPath = c.String(),
                Created = c.DateTime(nullable: false),
                Updated = c.DateTime(nullable: false),
            }).PrimaryKey(t => t.Id)
              .ForeignKey("dbo.Simulations", t => t.SimulationId, cascadeDelete: true)
              .Index(t => t.SimulationId);
            // ParticipantRoleId has no foreign key declared, so the database does not check it
            // against ParticipantRoles.
            CreateTable("dbo.Participants", c => new
            {
                Id = c.Int(nullable: false, identity: true),
                SimulationId = c.Guid(nullable: false),
                Name = c.String(), ParticipantRoleId = c.Int(),
            }).PrimaryKey(t => t.Id)
              .ForeignKey("dbo.Simulations", t => t.SimulationId, cascadeDelete: true)
              .Index(t => t.SimulationId);
            CreateTable("dbo.Instructors", c => new
            {
                Id = c.Int(nullable: false, identity: true),
                SimulationId = c.Guid(nullable: false),
                Name = c.String(),
            }).PrimaryKey(t => t.Id)
              .ForeignKey("dbo.Simulations", t => t.SimulationId, cascadeDelete: true)
              .Index(t => t.SimulationId);
            CreateTable("dbo.ParticipantRoles", c => new { Id = c.Int(nullable: false, identity: true), RoleName = c.String() }).PrimaryKey(t => t.Id);
            // The only key that is not a surrogate id: the license string itself, non-nullable.
            CreateTable("dbo.Licenses", c => new
            {
                LicenseKey = c.String(nullable: false, maxLength: 128),
                MacroNumber = c.Short(nullable: false),
                ActivationCode = c.String(),
                ActivationOk = c.String(),
            }).PrimaryKey(t => t.LicenseKey);
            CreateTable("dbo.ServerConfigs", c => new
            {
                Id = c.Int(nullable: false, identity: true),
                ServerName = c.String(),
                DeleteDataOlderThan = c.Boolean(nullable: false),
                DeleteTheOldestDataWhenLessThan = c.Boolean(nullable: false),
                ProcentFreeSpaceLeftOnDisk = c.Int(nullable: false),
                Days = c.Int(nullable: false),
                WorkingDirectory = c.String(),
                EnableCuda = c.Boolean(nullable: false),
                EnableComments = c.Boolean(nullable: false),
                LicenseAgreement = c.Boolean(nullable: false),
                SmtpServer = c.String(),
            }).PrimaryKey(t => t.Id);
            // No foreign key to Simulations is declared, so comments are left in place when a
            // simulation's cascade removes its recordings, files, participants and instructors.
            CreateTable("dbo.Comments", c => new
            {
                Id = c.Int(nullable: false, identity: true),
                SimulationId = c.Guid(nullable: false),
                ClientId = c.Guid(nullable: false),
                ClientName = c.String(), Text = c.String(), Status = c.String(),
                CommentSubmittedMilliseconds = c.Int(nullable: false),
                Created = c.DateTime(nullable: false),
            }).PrimaryKey(t => t.Id);

            // The tables that Mono's SQLite membership and role providers read and write.
            Sql("CREATE TABLE IF NOT EXISTS Users (pId CHAR(36) NOT NULL PRIMARY KEY, Username VARCHAR(255) NOT NULL, ApplicationName VARCHAR(255) NOT NULL, Email VARCHAR(128) NOT NULL, Comment VARCHAR(128) NULL, Password VARCHAR(255) NOT NULL, PasswordQuestion VARCHAR(255) NULL, PasswordAnswer VARCHAR(255) NOT NULL ON CONFLICT REPLACE DEFAULT '', IsApproved BIT NULL, LastActivityDate DATETIME NULL, LastLoginDate DATETIME NULL, LastPasswordChangedDate DATETIME NULL, CreationDate DATETIME NULL, IsOnLine BIT NULL, IsLockedOut BIT NULL, LastLockedOutDate DATETIME NULL, FailedPasswordAttemptCount INTEGER NULL, FailedPasswordAttemptWindowStart DATETIME NULL, FailedPasswordAnswerAttemptCount INTEGER NULL, FailedPasswordAnswerAttemptWindowStart DATETIME NULL, UNIQUE (Username, ApplicationName))");
            // IF NOT EXISTS lets these statements pass on a database where the tables already
            // exist.
            Sql("CREATE TABLE IF NOT EXISTS Roles (Rolename VARCHAR(255) NOT NULL, ApplicationName VARCHAR(255) NOT NULL, PRIMARY KEY (Rolename, ApplicationName))");
            // The key spans all three columns, so a user holds a given role at most once per
            // application name.
            Sql("CREATE TABLE IF NOT EXISTS UsersInRoles (Username VARCHAR(255) NOT NULL, Rolename VARCHAR(255) NOT NULL, ApplicationName VARCHAR(255) NOT NULL, PRIMARY KEY (Username, Rolename, ApplicationName))");
            // A user's saved layouts (Dramevan.Web.Auth.AccountProfile).
            Sql("CREATE TABLE IF NOT EXISTS Layouts (UserName TEXT, Name TEXT, Value TEXT, PRIMARY KEY (UserName, Name))");
            // The roles the site checks; users are given one of them when they are made.
            Sql("INSERT OR IGNORE INTO Roles (Rolename, ApplicationName) VALUES ('Administrator', '/'), ('Instructor', '/'), ('User', '/')");
        }

        /// <summary>
        /// Reverses Up for the entity tables only; the tables made through raw SQL and the inserted
        /// roles stay.
        /// </summary>
        public override void Down()
        {
            // Order is the exact reverse of creation, so each dependent table goes before the
            // table it references.
            foreach (var table in new[] { "Comments", "ServerConfigs", "Licenses", "ParticipantRoles", "Instructors", "Participants", "Files", "Recordings", "DevicePropertyOptionValues", "DeviceProperties", "DeviceTemplates", "Devices", "Simulations" })
                DropTable("dbo." + table);
        }

        /// <summary>The model this migration leads to, compressed as Entity Framework stores it (gzip of the EDMX, base 64).</summary>
        private static string CurrentModel()
        {
            // The context is used only for its model; the connection string points at an in-memory
            // database rather than a file.
            using (var context = new DramevanContext("Data Source=:memory:"))
            using (var buffer = new MemoryStream())
            {
                // leaveOpen is true so buffer survives the GZipStream's disposal. The writer and
                // the gzip stream must both be disposed before ToArray, otherwise the last
                // compressed block is not flushed into buffer.
                using (var gzip = new GZipStream(buffer, CompressionMode.Compress, true))
                using (var writer = XmlWriter.Create(gzip, new XmlWriterSettings { Indent = true, Encoding = Encoding.UTF8 }))
                    EdmxWriter.WriteEdmx(context, writer);
                // Base 64 of the gzip bytes is the text form that IMigrationMetadata.Target
                // returns.
                return System.Convert.ToBase64String(buffer.ToArray());
            }
        }
    }
}
