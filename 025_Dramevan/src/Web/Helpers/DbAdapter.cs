/*
 * Imports simulations into a SQL Server Compact database file whose connection string and path
 * come from a SimViewInstallation. Constructing an adapter first copies the database file to a
 * uniquely named sibling file, so that RestoreBackup can put the original back. RestoreBackup does
 * so only after UpdateSimulationFilePaths or AddSimulation has committed and set the modified
 * flag. SimStatus and HasDevice are read-only lookups. AddSimulation calls HasDevice for each
 * device before opening its own connection and transaction. Each method opens and disposes its own
 * connection, so the instance shares only the path fields and the modified flag between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Entity;
using System.IO;
using Dramevan.Poco;
using System.Data.SqlServerCe;
using File = System.IO.File;

namespace Dramevan.Web.Helpers
{
    internal class DbAdapter
    {
        public enum SimulationStatus { Exists, ExistsFilesMissing, NotExists, NotExistsButHasDramevan }

        private string _connectionString;
        /// <summary>
        /// Set only after UpdateSimulationFilePaths or AddSimulation commits, and nothing here
        /// clears it; RestoreBackup does nothing while it is false.
        /// </summary>
        private bool _dbModified;
        private string _dbPath = "";
        /// <summary>
        /// Empty until the constructor's copy succeeds, and stays empty if that copy failed;
        /// RestoreBackup then returns false.
        /// </summary>
        private string _backupFile = "";
        /// <summary>
        /// Generated per instance, so each adapter names its backup differently and does not
        /// collide with an earlier adapter's backup.
        /// </summary>
        private Guid _backupId = Guid.NewGuid();

        public DbAdapter(SimViewInstallation simView)
        {
            _connectionString = simView.DbConnectionString;
            _dbPath = simView.DbPath;

            // On a new instance _backupFile is still empty, so every construction attempts a
            // backup copy.
            if (String.IsNullOrEmpty(_backupFile) || !File.Exists(_backupFile))
            {
                // Create a backup..
                var temp = simView.DbPath.Substring(0, simView.DbPath.LastIndexOf("."));
                var unique = _backupId;
                // Everything from the last dot on is replaced by an underscore, the GUID and .sdf,
                // e.g. C:\site\App_Data\Db.sdf becomes C:\site\App_Data\Db_<guid>.sdf beside the
                // original.
                temp = temp + "_" + unique.ToString() + ".sdf";
                try
                {
                    // File.Copy does not overwrite and throws if the target exists; any copy
                    // failure is only logged, and construction still succeeds without a backup.
                    File.Copy(simView.DbPath, temp);
                    if (File.Exists(temp))
                    {
                        _backupFile = temp;
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.LogException(ex);
                }
            }
        }

        public bool Modified
        {
            get { return _dbModified; }
        }

        /// <summary>
        /// Deletes the live database file and copies the backup over it, but only when a backup was
        /// made and a commit has happened since construction. It returns false in every other case
        /// and when a file operation throws, which is logged. The backup file is left in place, and
        /// Modified stays true afterwards.
        /// </summary>
        public bool RestoreBackup()
        {
            bool success = false;
            try
            {
                if (File.Exists(_backupFile) && _dbModified)
                {
                    File.Delete(_dbPath);
                    File.Copy(_backupFile, _dbPath);
                    success = true;
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);
            }
            return success;
        }

        /// <summary>
        /// Classifies a simulation from the key, which is its id, and the recordings in the value.
        /// It queries Simulations, Files and Recordings on one connection, reusing one command and
        /// reassigning the reader for each query. The connection is opened outside the try, so an
        /// open failure reaches the caller; a failure in any query or cast is logged and NotExists
        /// is returned.
        /// </summary>
        public SimulationStatus SimStatus(KeyValuePair<Guid, SimActivity> simAct)
        {
            Guid simId = simAct.Key;

            var recordings = simAct.Value.Recordings;

            SimulationStatus retval = SimulationStatus.NotExists;
            using (SqlCeConnection conn = new SqlCeConnection(_connectionString))
            {
                conn.Open();
                var cmd = conn.CreateCommand();

                // Guid.ToString gives the hyphenated 36-character form, compared against the Id
                // column as a quoted literal.
                cmd.CommandText = String.Format("select * from Simulations where Id='{0}'", simId.ToString());
                cmd.Connection = conn;
                try
                {
                    var reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        // Simulation exists ...(note: Does not mean that there are files available..) check
                        cmd.CommandText = String.Format("select * from Files where SimulationId='{0}'", simId.ToString());
                        
                        reader = cmd.ExecuteReader();
                        // Only the first Files row is examined; if the simulation has no Files
                        // rows at all, the result stays NotExists even though the simulation row
                        // exists.
                        if (reader.Read())
                        {
                            string filepath = (string)reader["ServerPath"];
                            if (!System.IO.File.Exists(filepath))
                            {
                                retval = SimulationStatus.ExistsFilesMissing;
                            }
                            else
                            {
                                // Both file exists and path exists in db
                                retval = SimulationStatus.Exists;
                            }
                        }
                    }
                    else
                    {
                        // Simulation does not exist, but lets see if there exists any recordings
                        Guid simIdfromDb = Guid.Empty;
                        Guid tempId;
                        // Every recording file id is looked up in Recordings, and the first
                        // SimulationId found is kept while later matches do not change it. Only
                        // whether any match was found decides the result; the stored SimulationId
                        // is never compared with simId.
                        foreach (var rec in recordings)
                        {
                            foreach (var recfile in rec.Files)
                            {
                                cmd.CommandText = String.Format("select * from Recordings where Id='{0}'", recfile.Id.ToString());
                                reader = cmd.ExecuteReader();
                                if (reader.Read())
                                {
                                    // The cast needs a non-null GUID column value; anything else
                                    // throws, is caught below, and gives NotExists.
                                    tempId = (Guid)reader["SimulationId"];
                                    if (simIdfromDb == Guid.Empty)
                                    {
                                        simIdfromDb = tempId;
                                    }
                                }
                            }
                        }
                        if (simIdfromDb != Guid.Empty)
                        {
                            retval = SimulationStatus.NotExistsButHasDramevan;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.LogException(ex);
                }
            }
            return retval;
        }

        /// <summary>
        /// Returns true only when a Devices row with this id exists, its Name equals name ignoring
        /// case, and the first DeviceProperties row tagged mediatype for that device has a Value
        /// equal to mediatype ignoring case. Example: stored Name Cam 1 and mediatype Video give
        /// true for (id, cam 1, VIDEO) and false for (id, cam 1, audio). A null argument or null
        /// column value throws inside a try, is logged, and yields false.
        /// </summary>
        public bool HasDevice(int deviceId, string name, string mediatype)
        {
            bool retval = false;
            using (SqlCeConnection conn = new SqlCeConnection(_connectionString))
            {
                conn.Open();
                var cmd = conn.CreateCommand();

                cmd.CommandText = String.Format("select * from Devices where Id='{0}'", deviceId.ToString());
                cmd.Connection = conn;

                bool okName = false;
                try
                {
                    var reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        string tempname = (string)reader["Name"];
                        okName = (tempname.ToLowerInvariant().CompareTo(name.ToLowerInvariant()) == 0);
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.LogException(ex);
                }
                // The media-type query runs only after the name matched; a name mismatch or a
                // failed lookup leaves the result false.
                if (okName)
                {
                    cmd.CommandText = String.Format("select * from DeviceProperties where Tag='mediatype' and DeviceId='{0}'", deviceId.ToString());
                    cmd.Connection = conn;
                    try
                    {
                        var reader = cmd.ExecuteReader();
                        if (reader.Read())
                        {
                            string tempmediatype = (string)reader["Value"];
                            retval = (tempmediatype.ToLowerInvariant().CompareTo(mediatype.ToLowerInvariant()) == 0);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.LogException(ex);
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// In one transaction, points the rows of an already imported simulation at new locations.
        /// It sets Files.ServerPath for each structure file and Recordings.PathAndFilename for each
        /// recording file id. It returns true after the commit and marks the database modified; on
        /// any exception it logs, rolls back and returns false. An update whose Where clause
        /// matches no row changes nothing and is not reported.
        /// </summary>
        public bool UpdateSimulationFilePaths(Guid simId, SimActivity simActivity, SimulationFileStructure simFileStructure)
        {
            using (SqlCeConnection conn = new SqlCeConnection(_connectionString))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                SqlCeTransaction tran = conn.BeginTransaction();
                cmd.Connection = conn;
                cmd.Transaction = tran;
                try
                {
                    // The parameters are added once, and their values are replaced on each pass of
                    // the loops below.
                    cmd.Parameters.Add("@ServerPath", SqlDbType.NVarChar);
                    cmd.Parameters.Add("@OrgPath", SqlDbType.NVarChar);
                    cmd.Parameters.Add("@PathAndFilename", SqlDbType.NVarChar);

                    // Update Simulation-Files
                    foreach (var file in simFileStructure.Files)
                    {
                        // Rows are matched by the bare file name that AddSimulation stores as
                        // OrgPath. For D:\save\<id>\EventLog.xml.cy9, the row with OrgPath
                        // EventLog.xml.cy9 gets the full path.
                        var temp = Path.GetFileName(file);
                        cmd.CommandText = String.Format("Update Files Set ServerPath=@ServerPath Where SimulationId='{0}' And OrgPath=@OrgPath",
                                                            simId.ToString());
                        cmd.Parameters["@ServerPath"].Value = file;
                        cmd.Parameters["@OrgPath"].Value = temp;
                        cmd.ExecuteNonQuery();
                    }
                    // Update Recording-Files (not orgpath)
                    foreach (var rec in simActivity.Recordings)
                    {
                        string name = simActivity.Devices[rec.DeviceId].ImportId.ToString();
                        string type = simActivity.Devices[rec.DeviceId].MediaType;

                        foreach (var recordFile in rec.Files)
                        {
                            // Find the real path (dramevan-file) ..
                            string temprecfile = "";
                            // The first structure recording whose full path contains the recording
                            // file's GUID, compared in lower case, is used, so the id may appear
                            // in any letter case anywhere in the path. With no match, an empty
                            // string is written.
                            foreach(var fil in simFileStructure.Recordings )
                            {
                                if (fil.ToLowerInvariant().Contains(recordFile.Id.ToString().ToLowerInvariant()))
                                {
                                    temprecfile = fil;
                                    break;
                                }
                            }
                            cmd.CommandText = String.Format("Update Recordings Set PathAndFilename=@PathAndFilename Where Id='{0}'",
                                recordFile.Id.ToString());
                            cmd.Parameters["@PathAndFilename"].Value = temprecfile;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    tran.Commit();
                    // The flag is set only after Commit returns, so a call that rolls back does
                    // not by itself enable RestoreBackup.
                    _dbModified = true;
                    return true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Commit Exception Type: {0}", ex.GetType());
                    Console.WriteLine("  Message: {0}", ex.Message);
                    LoggerManager.LogException(ex);
                    try
                    {
                        // Attempt to roll back the transaction.
                        tran.Rollback();
                    }
                    catch (Exception ex2)
                    {
                        Console.WriteLine("Rollback Exception Type: {0}", ex2.GetType());
                        Console.WriteLine("  Message: {0}", ex2.Message);
                        LoggerManager.LogException(ex2);
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Imports a simulation. Each device is first checked with HasDevice, on separate
        /// connections outside the transaction; ImportId becomes the device's own key when a device
        /// with that id, name and media type exists, otherwise -1. One transaction then inserts the
        /// missing devices and their two properties, the Simulations row, one Files row per
        /// structure file and one Recordings row per recording file. It returns a map from original
        /// device key to new database id for created devices only, without reused devices. It
        /// returns null after a failure and rollback, so an empty map means success with no new
        /// devices.
        /// </summary>
        public IDictionary<int, int> AddSimulation(Guid simId, SimActivity simActivity, SimulationFileStructure simFileStructure)
        {
            IDictionary<int, int> deviceIdTable = new Dictionary<int, int>();
            bool found;
            foreach (var device in simActivity.Devices)
            {
                found = HasDevice(device.Key, device.Value.Name, device.Value.MediaType);
                device.Value.ImportId = found ? device.Key : -1; // -1 Means: We need to create a new device in database
            }

            using (SqlCeConnection conn = new SqlCeConnection(_connectionString))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                SqlCeTransaction tran = conn.BeginTransaction();
                cmd.Connection = conn;
                cmd.Transaction = tran;
                try
                {
                    cmd.Parameters.Add("@DeviceName", SqlDbType.NVarChar);
                    cmd.Parameters.Add("@DeviceType", SqlDbType.NVarChar);
                    cmd.Parameters.Add("@DeviceMediaType", SqlDbType.NVarChar);

                    // Add devices if not existing..
                    foreach (var device in simActivity.Devices)
                    {
                        if (device.Value.ImportId == -1)
                        {
                            // Need to create a device in database


                            bool deleted = true;
                            bool active = false;
                            // New devices are stored with Active False and Deleted True, the
                            // booleans written as their ToString text.
                            cmd.CommandText = "Insert into Devices (Active, Name, Deleted) VALUES ('" + active.ToString() +
                                "', @DeviceName, '" + deleted.ToString() + "')";
                            // A null name is stored as an empty string rather than leaving the
                            // parameter value null.
                            cmd.Parameters["@DeviceName"].Value = (object)device.Value.Name ?? string.Empty;
                            cmd.ExecuteNonQuery();

                            // @@IDENTITY gives the last identity value generated on this
                            // connection, so it is read right after the Devices insert and before
                            // the DeviceProperties inserts.
                            cmd.CommandText = "SELECT @@IDENTITY";
                            device.Value.ImportId = Convert.ToInt32(cmd.ExecuteScalar());

                            // Keys come from the Devices dictionary and the map starts empty, so
                            // Add cannot meet a duplicate here.
                            deviceIdTable.Add(device.Key, device.Value.ImportId);

                            // The type property is mic when MediaType equals audio in any case and
                            // WebCam otherwise, e.g. Audio gives mic and video gives WebCam. A
                            // null MediaType throws here and rolls back the whole import.
                            string temptype = "WebCam";
                            if(device.Value.MediaType.ToLowerInvariant().CompareTo("audio")==0)
                            {
                                temptype = "mic";
                            }
                            cmd.CommandText = "Insert into DeviceProperties (DeviceTemplateId, DeviceId, ReadOnly, Tag, Value, Visible) VALUES (NULL, '" +
                                device.Value.ImportId.ToString() + "', 'True', 'type', @DeviceType, 'False' )";
                            cmd.Parameters["@DeviceType"].Value = temptype;
                            cmd.ExecuteNonQuery();
                            cmd.CommandText = "Insert into DeviceProperties (DeviceTemplateId, DeviceId, ReadOnly, Tag, Value, Visible) VALUES (NULL, '" +
                                device.Value.ImportId.ToString() + "', 'True', 'mediatype', @DeviceMediaType, 'False' )";
                            cmd.Parameters["@DeviceMediaType"].Value = device.Value.MediaType;
                            cmd.ExecuteNonQuery();
                        }
                    }

                    // For all simulations existing in file set -> add!?
                    cmd.Parameters.Add("@Created", SqlDbType.DateTime).Value = simActivity.Created;
                    // @Created first holds simActivity.Created for the Simulations insert; the
                    // Files loop later overwrites it with the current UTC time, so file rows carry
                    // the import time instead.
                    cmd.Parameters.Add("@Updated", SqlDbType.DateTime);
                    cmd.Parameters.Add("@Start", SqlDbType.DateTime);
                    cmd.Parameters.Add("@End", SqlDbType.DateTime);
                    cmd.Parameters.Add("@SimulationName", SqlDbType.NVarChar).Value = (object)simActivity.SimulationName ?? string.Empty;
                    cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = (object)simActivity.Description ?? string.Empty;
                    cmd.Parameters.Add("@CourseName", SqlDbType.NVarChar).Value = (object)simActivity.CourseName ?? string.Empty;
                    cmd.Parameters.Add("@ClassName", SqlDbType.NVarChar).Value = (object)simActivity.ClassName ?? string.Empty;
                    cmd.Parameters.Add("@OrgPath", SqlDbType.NVarChar);
                    cmd.Parameters.Add("@ServerPath", SqlDbType.NVarChar);
                    cmd.Parameters.Add("@Type", SqlDbType.NVarChar);
                    cmd.Parameters.Add("@PathAndFilename", SqlDbType.NVarChar);

                    // Simulation
                    cmd.CommandText = "Insert into Simulations (Id, Name, Description, Active, Created, SimTypeName, Favorite, CourseName, ClassName, ScenarioName) VALUES ('" + simId.ToString() +
                        "', @SimulationName, @Description, '" + simActivity.Active.ToString() + "', @Created, NULL, 'false', " +
                        "@CourseName, @ClassName, NULL )";
                    // The Simulations row is written with NULL SimTypeName and ScenarioName,
                    // Favorite false, and Active as the text of simActivity.Active. It goes in
                    // before the Files and Recordings rows that refer to simId.
                    cmd.ExecuteNonQuery();


                    // Files
                    foreach (var file in simFileStructure.Files)
                    {
                        // OrgPath gets the bare file name and ServerPath the full path;
                        // UpdateSimulationFilePaths later finds rows by SimulationId together with
                        // this OrgPath.
                        var temp = Path.GetFileName(file);
                        cmd.CommandText = "Insert into Files (SimulationId, OrgPath, ServerPath, Updated, Created) VALUES ('" + simId.ToString() +
                            "', @OrgPath, @ServerPath, @Updated, @Created )";
                        cmd.Parameters["@OrgPath"].Value = temp;
                        cmd.Parameters["@ServerPath"].Value = file;
                         cmd.Parameters["@Updated"].Value = DateTime.UtcNow;
                         cmd.Parameters["@Created"].Value = DateTime.UtcNow;
                        cmd.ExecuteNonQuery();
                    }

                    // Recordings
                    foreach (var rec in simActivity.Recordings)
                    {
                        // ImportId was settled above: the original key for a reused device, or the
                        // new identity value for a created one. A recording whose DeviceId is not
                        // a key of Devices throws here and rolls back.
                        int deviceId = simActivity.Devices[rec.DeviceId].ImportId;
                        string type = simActivity.Devices[rec.DeviceId].MediaType;

                        foreach (var recordFile in rec.Files)
                        {
                            // Find the real path (dramevan-file) ..
                            string temprecfile = "";
                            // Same path lookup as in UpdateSimulationFilePaths; a recording file
                            // with no matching path gets an empty PathAndFilename.
                            foreach (var fil in simFileStructure.Recordings)
                            {
                                if (fil.ToLowerInvariant().Contains(recordFile.Id.ToString().ToLowerInvariant()))
                                {
                                    temprecfile = fil;
                                    break;
                                }
                            }
                            // The row reuses the recording file's GUID as its Id, which SimStatus
                            // and UpdateSimulationFilePaths later look up.
                            cmd.CommandText = "Insert into Recordings (Id, SimulationId, StartTime, Type, EndTime, PathAndFilename, DeviceId) VALUES ('" + recordFile.Id.ToString() +
                                "', '" + simId.ToString() + "', @Start, @Type, @End, @PathAndFilename, '" + deviceId.ToString() + "')";
                            cmd.Parameters["@Start"].Value = recordFile.Start;
                            cmd.Parameters["@End"].Value = recordFile.End;
                            cmd.Parameters["@Type"].Value = (object)type ?? string.Empty;
                            cmd.Parameters["@PathAndFilename"].Value = temprecfile;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    tran.Commit();
                    _dbModified = true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Commit Exception Type: {0}", ex.GetType());
                    Console.WriteLine("  Message: {0}", ex.Message);
                    LoggerManager.LogException(ex);
                    deviceIdTable = null;
                    try
                    {
                        tran.Rollback();
                    }
                    catch (Exception ex2)
                    {
                        Console.WriteLine("Rollback Exception Type: {0}", ex2.GetType());
                        Console.WriteLine("  Message: {0}", ex2.Message);
                        LoggerManager.LogException(ex2);
                    }
                }
            }
            return deviceIdTable;
        }

    }
}
