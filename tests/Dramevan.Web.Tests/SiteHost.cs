/*
 * Builds a private site folder in the temp directory from the 025_Dramevan folder found above the
 * test's base directory. It copies the config and service files, links the code and content
 * folders and copies App_Data. It then starts Dramevan.WebHost under mono on a free loopback port
 * and waits for the host's first output line. Dispose kills the host and removes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>The site served by Dramevan.WebHost from a copy of its folder (the built bin linked in), on a free port.</summary>
public sealed class SiteHost : IDisposable
{
    public readonly string Site = Path.Combine(Path.GetTempPath(), "dramevan-site-" + Guid.NewGuid().ToString("N"));
    private readonly Process _host;
    public readonly string Address;

    public SiteHost()
    {
        // The trailing slash is dropped before each step up, since GetDirectoryName of "/r/bin/"
        // gives "/r/bin" while that of "/r/bin" gives "/r".
        var source = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(source, "025_Dramevan"))) source = Path.GetDirectoryName(source.TrimEnd('/'));
        source = Path.Combine(source, "025_Dramevan");
        Directory.CreateDirectory(Site);
        foreach (var file in new[] { "Web.config", "Global.asax", "DramevanWebservice.svc", "DebriefViewerService.svc" })
            File.Copy(Path.Combine(source, file), Path.Combine(Site, file));
        foreach (var folder in new[] { "bin", "Views", "Content", "Scripts", "Feed" })
            Process.Start("ln", "-s " + Path.Combine(source, folder) + " " + Path.Combine(Site, folder)).WaitForExit();
        if (Directory.Exists(Path.Combine(source, "App_Data"))) Process.Start("cp", "-r " + Path.Combine(source, "App_Data") + " " + Site).WaitForExit();
        // Port 0 makes the system pick a free port; the listener only learns its number and is
        // stopped before the host binds it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
        listener.Stop();
        // Redirecting standard output lets the constructor block on the host's first line, so no
        // test sends a request before the host is up.
        var start = new ProcessStartInfo("mono", Path.Combine(source, "bin", "Dramevan.WebHost.exe") + " " + Site + " " + Address) { UseShellExecute = false, RedirectStandardOutput = true };
        start.EnvironmentVariables["ZALREVEL_SIMVIEWER"] = "0";
        _host = Process.Start(start);
        _host.StandardOutput.ReadLine(); // "Serving ..." once it listens
    }

    public void Dispose()
    {
        _host.Kill();
        _host.WaitForExit();
        Process.Start("rm", "-r " + Site).WaitForExit(); // the links only, not the folders they point at
    }
}
