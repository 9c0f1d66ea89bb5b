/*
 * Builds the Entity Framework context for the archive over a SQLite file, creating that file and
 * its folder before the context ever touches it. A connection string is resolved from
 * configuration by name, or the argument is used as the string itself. |DataDirectory| is filled
 * in, and GUIDs are forced to text. SQLiteDbConfiguration, attached by attribute, registers the
 * SQLite factories, provider services, a factory resolver and the migration SQL generator. The
 * context is given ownership of the connection it receives.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using File = Dramevan.Poco.File;
using Dramevan.Poco;
using Dramevan.Repositories.Migrations;

namespace Dramevan.Repositories
{
    /// <summary>
    /// The archive database: the connection string named "DramevanContext" (a SQLite file,
    /// "Data Source=|DataDirectory|\dramevan.db"). GUIDs are stored as text so that plain SQL can compare them.
    /// </summary>
    [DbConfigurationType(typeof(SQLiteDbConfiguration))]
    public class DramevanContext : DbContext
    {
        public const string ConnectionName = "DramevanContext";

        /// <summary>
        /// The true argument makes the context own the connection, so disposing the context also
        /// disposes it.
        /// </summary>
        public DramevanContext() : base(OpenConnection(ConnectionName), true) { }

        public DramevanContext(string nameOrConnectionString) : base(OpenConnection(nameOrConnectionString), true) { }

        public DbSet<Simulation> Simulations { get; set; }
        public DbSet<Device> Devices { get; set; }
        public DbSet<DeviceProperty> DeviceProperties { get; set; }
        public DbSet<DevicePropertyOptionValue> DevicePropertyOptionValues { get; set; }
        public DbSet<DeviceTemplate> DeviceTemplates { get; set; }
        public DbSet<Recording> Recordings { get; set; }
        public DbSet<File> Files { get; set; }
        public DbSet<Participant> Participants { get; set; }
        public DbSet<Instructor> Instructors { get; set; }
        public DbSet<ParticipantRole> ParticipantRoles { get; set; }
        public DbSet<License> Licenses { get; set; }
        public DbSet<ServerConfig> ServerConfigs { get; set; }
        public DbSet<Comment> Comments { get; set; }

        /// <summary>The SQLite connection string of a name (or the string itself), with |DataDirectory| filled in and BinaryGUID=False.</summary>
        public static string ConnectionString(string nameOrConnectionString)
        {
            var setting = ConfigurationManager.ConnectionStrings[nameOrConnectionString];
            // An unknown name is not an error: the argument is then parsed as a raw connection
            // string.
            var text = setting != null ? setting.ConnectionString : nameOrConnectionString;
            var builder = new SQLiteConnectionStringBuilder(text);
            // Falls back to the application's base directory when no DataDirectory has been set on
            // the AppDomain.
            var dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
            // Example on Linux with dataDirectory "/app/": it is trimmed to "/app" and becomes
            // "/app/", giving "/app/\dramevan.db". The backslash then turns into "/", giving
            // "/app//dramevan.db", and the "//" collapse yields "/app/dramevan.db".
            builder.DataSource = builder.DataSource.Replace("|DataDirectory|", dataDirectory.TrimEnd('/', '\\') + "/").Replace('\\', Path.DirectorySeparatorChar).Replace("//", "/");
            // Set after parsing, so it overrides any BinaryGUID value written in the configured
            // string.
            builder.BinaryGUID = false;
            return builder.ConnectionString;
        }

        // SQLite creates a database by opening it; Entity Framework's CreateDatabase is not supported by the provider.
        private static DbConnection OpenConnection(string nameOrConnectionString)
        {
            var connectionString = ConnectionString(nameOrConnectionString);
            var path = new SQLiteConnectionStringBuilder(connectionString).DataSource;
            // An in-memory database has no file to create, and an existing file is left untouched.
            if (path != ":memory:" && !System.IO.File.Exists(path))
            {
                // GetFullPath lets a relative Data Source still yield a folder; CreateDirectory
                // does nothing if the folder exists.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                SQLiteConnection.CreateFile(path);
            }
            // Returned unopened; Entity Framework opens it when a query or save needs it.
            return new SQLiteConnection(connectionString);
        }
    }

    /// <summary>Entity Framework over System.Data.SQLite, with the migration SQL generator written here.</summary>
    public class SQLiteDbConfiguration : DbConfiguration
    {
        public SQLiteDbConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            // The same services go under both invariant names, so either name in a provider
            // manifest resolves to them.
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            var services = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
            SetProviderServices("System.Data.SQLite", services);
            SetProviderServices("System.Data.SQLite.EF6", services);
            SetProviderFactoryResolver(new FactoryResolver());
            // Registered only for "System.Data.SQLite"; the migrations Configuration sets the same
            // generator.
            SetMigrationSqlGenerator("System.Data.SQLite", () => new SQLiteMigrationSqlGenerator());
        }

        // The netstandard System.Data.SQLite gives no DbProviderFactory for its connection.
        private class FactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                // Connections of other types go through the standard DbProviderFactories lookup.
                return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
