/*
 * Tests run ZalrevelNetworkRunner.exe under mono as a child process, and call NetworkRunner.Run
 * in-process, both over the settings file that the wizard shares. The constructor saves and
 * deletes the user's settings file and hosted network file, so each test starts without either.
 * Dispose writes the saved bytes back, or deletes a file that did not exist before.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using WifiNetworkSelector;
using WifiNetworkSelector.Properties;
using Xunit;

// The tests share the settings file and the runner's process name, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs ZalrevelNetworkRunner.exe (under mono) and NetworkRunner.Run over the settings file that the
// wizard shares; the user's settings and hosted network files are put back after each test.
public class RunnerTests : IDisposable
{
    /// <summary>
    /// The hosted network file under local application data, saved and restored together with the
    /// settings file.
    /// </summary>
    private static readonly string HostFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VirtualRouter.Wlan", "HostedNetwork.txt");
    /// <summary>
    /// Maps each file to its saved bytes; null marks a file that did not exist, so Dispose deletes
    /// it instead of restoring it.
    /// </summary>
    private readonly Dictionary<string, byte[]> kept = new Dictionary<string, byte[]>();

    public RunnerTests()
    {
        foreach (string file in new[] { Settings.FilePath, HostFile })
        {
            // The content is saved before the delete; otherwise the user's file would be lost.
            kept[file] = File.Exists(file) ? File.ReadAllBytes(file) : null;
            File.Delete(file);
        }
    }

    /// <summary>
    /// Starts the runner through mono from the test output folder, with standard output redirected
    /// so the tests can read it; the arguments are joined by single spaces and not quoted.
    /// </summary>
    private static Process Start(params string[] args)
    {
        var info = new ProcessStartInfo("mono", "ZalrevelNetworkRunner.exe " + string.Join(" ", args))
        {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            UseShellExecute = false,
            RedirectStandardOutput = true
        };
        return Process.Start(info);
    }

    private static string Run(int exitCode, params string[] args)
    {
        using (Process runner = Start(args))
        {
            // Output is read to the end before waiting, since a child that fills the redirected
            // pipe would block and WaitForExit would time out.
            string output = runner.StandardOutput.ReadToEnd();
            // The runner gets 60 seconds to end, and must end with the expected exit code.
            Assert.True(runner.WaitForExit(60000), "The runner did not end");
            Assert.Equal(exitCode, runner.ExitCode);
            return output;
        }
    }

    [Fact]
    public void HelpNamesTheCommands()
    {
        string help = Run(0, "/?");

        Assert.Contains("/sethostssid=SSID", help);
        Assert.Contains("/startrunner /nohost", help);
        Assert.Contains("/getconnectedstatus", help);
    }

    [Fact]
    public void HostCommandsAnswerFromTheHostedNetwork()
    {
        Run(0, "/sethostssid=Lab", "/sethostkey=Secret123");
        string ssid;
        int peers;
        // The SSID written by the runner process is read back in-process through WlanHost.Manager.
        WlanHost.Manager.QueryConnectionSettings(out ssid, out peers);
        Assert.Equal("Lab", ssid);

        // No hosted network runs here: /ishostactive answers 0 (its exit code too), the others
        // print nothing and exit 1.
        Assert.Equal("0", Run(0, "/ishostactive").Trim());
        Assert.Equal("", Run(1, "/getactivessid"));
        Assert.Equal("", Run(1, "/getactivestatus"));
    }

    [Fact]
    public void SetNetworkKeepsTheWizardsChoices()
    {
        // The wizard's choices are preset so the test can check that /setnetwork changes only
        // SelectedNetwork.
        new Settings { StartHostedNetworkAtLogon = true, ShareInternet = true }.Save();

        NetworkRunner.Run(new[] { "/setnetwork=Lab" });

        Settings settings = Settings.Load();
        Assert.Equal("Lab", settings.SelectedNetwork);
        Assert.True(settings.StartHostedNetworkAtLogon && settings.ShareInternet);
    }

    [Fact]
    public void RunnerWatchesUntilTheSelectionIsCleared()
    {
        // StartHostedNetworkAtLogon is true, but /nohost is passed, so the output must not report
        // starting the host.
        new Settings { SelectedNetwork = "Lab", ConnectSelectedNetworkAtLogon = false, StartHostedNetworkAtLogon = true }.Save();
        using (Process runner = Start("/startrunner", "/nohost"))
        {
            try
            {
                // Still running after three seconds means the runner keeps watching while a
                // network is selected.
                Assert.False(runner.WaitForExit(3000));
                // What another process does: the runner reads the settings afresh and ends.
                Settings settings = Settings.Load();
                settings.SelectedNetwork = null;
                settings.Save();
                // Clearing the selection must end the runner within ten seconds.
                Assert.True(runner.WaitForExit(10000));
                Assert.DoesNotContain("Starting host", runner.StandardOutput.ReadToEnd());
            }
            finally
            {
                // The kill in finally stops a failed test from leaving the runner alive, which
                // would disturb the next test's runner.
                if (!runner.HasExited)
                    runner.Kill();
            }
        }
    }

    public void Dispose()
    {
        foreach (KeyValuePair<string, byte[]> file in kept)
        {
            if (file.Value == null)
                File.Delete(file.Key);
            else
                File.WriteAllBytes(file.Key, file.Value);
        }
    }
}
