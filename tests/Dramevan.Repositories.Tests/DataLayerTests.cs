/*
 * Tests the Entity Framework data layer against a fresh SQLite database in a temporary folder: the
 * migrations, the UnitOfWork repositories with their include paths, and rows written in plain SQL
 * through the SqlCe classes. The constructor makes each test's own folder the DataDirectory before
 * any connection opens, and Dispose deletes it after releasing pooled SQLite connections. Each
 * test runs the migrator first, so the schema exists before UnitOfWork or raw SQL uses it.
 */
using System;
using System.Data;
using System.Data.Entity.Migrations;
using System.Data.SqlServerCe;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Dramevan.Poco;
using Dramevan.Repositories;
using Dramevan.Repositories.Migrations;
using Xunit;

public class DataLayerTests : IDisposable
{
    /// <summary>
    /// A GUID in N format gives each test instance a folder of its own, so no two tests share a
    /// database file.
    /// </summary>
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "dramevan-" + Guid.NewGuid().ToString("N"));

    public DataLayerTests()
    {
        Directory.CreateDirectory(_dir);
        // Connection strings naming |DataDirectory| resolve to this folder, which is why it must
        // be set before the first connection opens.
        AppDomain.CurrentDomain.SetData("DataDirectory", _dir);
    }

    public void Dispose()
    {
        // Pooled connections can keep the database file open, and Directory.Delete would then fail
        // on it.
        SQLiteConnection.ClearAllPools();
        Directory.Delete(_dir, true);
    }

    [Fact]
    public void MigrationCreatesTablesAndLeavesNothingPending()
    {
        var migrator = new DbMigrator(new Configuration());
        // A new database has exactly one migration pending.
        Assert.Single(migrator.GetPendingMigrations());
        migrator.Update();

        Assert.Empty(new DbMigrator(new Configuration()).GetPendingMigrations());
        Assert.True(System.IO.File.Exists(Path.Combine(_dir, "dramevan.db")));
        using (var connection = new SQLiteConnection(DramevanContext.ConnectionString(DramevanContext.ConnectionName)))
        {
            connection.Open();
            var command = new SQLiteCommand("select count(*) from sqlite_master where type='table' and name in ('Simulations','Recordings','Devices','DeviceProperties','Files','Comments','Licenses','ServerConfigs','Users','Roles','UsersInRoles','Layouts')", connection);
            // ExecuteScalar returns count(*) as a boxed long, so the expected value is 12L; it
            // reaches 12 only when all twelve named tables exist.
            Assert.Equal(12L, command.ExecuteScalar());
        }
    }

    [Fact]
    public void InsertedSessionIsReadBackWithItsIncludesAndGuidAsText()
    {
        new DbMigrator(new Configuration()).Update();
        var id = Guid.NewGuid();
        using (var unit = new UnitOfWork())
        {
            var device = new Device { Name = "cam", Active = true };
            // The device is inserted and also referenced by the recording, and the single Save
            // writes the whole graph.
            unit.Device.Insert(device);
            var simulation = new Simulation { Id = id, Name = "s", Active = true, Created = DateTime.UtcNow };
            simulation.Files.Add(new Dramevan.Poco.File { OrgPath = "a.log", ServerPath = "/x/a.log", Created = DateTime.UtcNow, Updated = DateTime.UtcNow });
            simulation.Recordings.Add(new Recording { Id = Guid.NewGuid(), Device = device, StartTime = DateTime.UtcNow, PathAndFilename = "v.dramevan" });
            unit.Simulation.Insert(simulation);
            unit.Save();
        }
        using (var unit = new UnitOfWork())
        {
            // Arguments after the order argument are include paths; Recordings.Device reaches
            // through the recordings to their devices.
            var read = unit.Simulation.Get(x => x.Id == id, null, "Files", "Recordings.Device").Single();
            Assert.Equal("/x/a.log", read.Files.Single().ServerPath);
            Assert.Equal("cam", read.Recordings.Single().Device.Name);
            // The same includes can be given as one comma-separated string through
            // nameIncludeProperties.
            Assert.Single(unit.Simulation.Get(x => x.Active, nameIncludeProperties: "Files,Recordings"));
        }
    }

    [Fact]
    public void SessionRegisteredThroughTheSqlCeStandInIsReadByTheDataLayer()
    {
        new DbMigrator(new Configuration()).Update();
        var id = Guid.NewGuid();
        // The import's own SQL (Helpers/DbAdapter.cs): GUIDs and bits written as text literals.
        using (var connection = new SqlCeConnection(@"Data Source=|DataDirectory|\dramevan.db"))
        {
            connection.Open();
            var command = connection.CreateCommand();
            // @DeviceName stays on the command and is reused as the simulation's name; @Created,
            // added later, serves both later inserts.
            command.Parameters.Add("@DeviceName", SqlDbType.NVarChar).Value = "cam";
            // Bits go in as the text 'False' and 'True', and the data layer reads them back as
            // false and true below.
            command.CommandText = "Insert into Devices (Active, Name, Deleted) VALUES ('False', @DeviceName, 'True')";
            command.ExecuteNonQuery();
            // SELECT @@IDENTITY returns the id the Devices insert just made, which the recording
            // row then refers to.
            command.CommandText = "SELECT @@IDENTITY";
            var deviceId = Convert.ToInt32(command.ExecuteScalar());
            command.Parameters.Add("@Created", SqlDbType.DateTime).Value = DateTime.UtcNow;
            // The GUID is spliced in as a quoted text literal, as the import writes it.
            command.CommandText = "Insert into Simulations (Id, Name, Active, Created, Favorite) VALUES ('" + id + "', @DeviceName, 'True', @Created, 'false')";
            command.ExecuteNonQuery();
            command.CommandText = "Insert into Recordings (Id, SimulationId, StartTime, DeviceId) VALUES ('" + Guid.NewGuid() + "', '" + id + "', @Created, '" + deviceId + "')";
            command.ExecuteNonQuery();
            command.CommandText = "select * from Recordings where SimulationId='" + id + "'";
            var reader = command.ExecuteReader();
            Assert.True(reader.Read());
            // The raw reader hands SimulationId back as a Guid, not as the text that was inserted.
            Assert.Equal(id, (Guid)reader["SimulationId"]);
        }
        using (var unit = new UnitOfWork())
        {
            // The filter reads the text bits too: 'True' counts as Active and 'false' as not
            // Favorite, and Single fails unless exactly one session matches.
            var simulation = unit.Simulation.Get(x => x.Id == id && x.Active && !x.Favorite, null, "Recordings.Device").Single();
            var device = simulation.Recordings.Single().Device;
            Assert.True(device.Deleted);
            Assert.False(device.Active);
        }
    }
}
