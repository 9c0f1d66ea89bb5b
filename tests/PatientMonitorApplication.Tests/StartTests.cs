/*
 * Run starts the program as a child process under mono, gives it up to a minute, and returns only
 * the log text that run appended. SavedMode reads the EFM mode from the most recently written
 * user.config. Dispose deletes the program's registry key, so a saved auto-connect host does not
 * reach the next test. The first test relies on the order of its three runs, because each run
 * starts from what the one before it saved.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

// The tests share the simulator's port and the client's parameters, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the patient monitor program itself (under mono, on the test's X display) and reads what
// its start leaves: the log, the saved settings and the auto-connect host in the registry.
public class StartTests : IDisposable
{
    private const string ProgramKey = @"Software\Zalrevel Medical\PatientMonitorApplication";
    private static readonly string Company = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zalrevel Medical");

    private static string Run(params string[] args)
    {
        string log = Path.Combine(Company, "Logs", "PatientMonitorApplication.log");
        // The log's length before the start is the read offset: if the log already holds 2048
        // bytes, reading starts at 2048, so earlier runs' lines are skipped. The offset is 0 when
        // no log exists yet.
        long start = File.Exists(log) ? new FileInfo(log).Length : 0;
        var info = new ProcessStartInfo("mono", "PatientMonitorApplication.exe " + string.Join(" ", args))
        {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            UseShellExecute = false
        };
        using (Process program = Process.Start(info))
        {
            // The program is killed before the assert, so a hung process does not outlive the
            // failed test.
            bool ended = program.WaitForExit(60000);
            if (!ended)
                program.Kill();
            Assert.True(ended, "The program did not end");
        }
        // Opening with FileShare.ReadWrite lets the log be read even if a writer still holds it
        // open.
        using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
            reader.BaseStream.Seek(start, SeekOrigin.Begin);
            return reader.ReadToEnd();
        }
    }

    private static string SavedMode()
    {
        // The settings folders are named after the program's file with a suffix; the newest
        // user.config wins, and Last throws if none exists.
        string file = Directory.GetDirectories(Company, "PatientMonitorApplication.exe_*").Select(d => Path.Combine(d, "user.config")).Where(File.Exists).OrderBy(File.GetLastWriteTime).Last();
        return XDocument.Load(file).Descendants("setting").Single(s => (string)s.Attribute("name") == "PatientMonitorEFMMode").Value.Trim();
    }

    [Fact]
    public void StartArgumentsReachTheSettingsAndTheConnection()
    {
        // The EFMMode argument shows in the EFM start title and is saved, and the Connect host is
        // what the program tries.
        string log = Run("AllowMultiple", "Connect:127.0.0.1", "EFMMode:EFM");

        Assert.Contains("Starting Zalrevel EFM Patient Monitor", log);
        Assert.Contains("Failed connecting to Manikin: 127.0.0.1", log);
        Assert.Equal("EFM", SavedMode());

        // The auto-connect host and the mode are kept for the next start.
        log = Run("AllowMultiple");

        Assert.Contains("Starting Zalrevel Patient Monitor", log);
        Assert.Contains("Failed connecting to Manikin: 127.0.0.1", log);
        Assert.Equal("EFM", SavedMode());

        // NoAutoConnect makes the program try localhost instead of the kept host, and it leaves
        // the saved mode empty.
        log = Run("AllowMultiple", "NoAutoConnect");

        Assert.Contains("Failed connecting to Manikin: localhost", log);
        Assert.Equal("", SavedMode());
    }

    [Fact]
    public void RefusedLicenceEndsTheStartEvenWhenTheSimulatorAnswers()
    {
        // With a listener on the simulator port, the connection succeeds, so the start ends at the
        // licence check instead of at a connection failure.
        var simulator = new TcpListener(IPAddress.Loopback, SimulatorLink.SimulatorConnection.Port);
        simulator.Start();
        try
        {
            string log = Run("AllowMultiple", "Connect:127.0.0.1");

            Assert.Contains("No session licence for Zalrevel Patient Monitor", log);
            Assert.DoesNotContain("Failed connecting", log);
        }
        finally
        {
            simulator.Stop();
        }
    }

    public void Dispose()
    {
        // Passing false means no exception when a run left no key behind.
        Registry.CurrentUser.DeleteSubKeyTree(ProgramKey, false);
    }
}
