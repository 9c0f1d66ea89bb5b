/*
 * Builds an .ssx archive in memory with one encrypted activity file at its root, uploads it and
 * checks that the imported session turns up in the archive search. The database update is posted
 * first, and the zip is disposed before ssx.ToArray so its entries are complete, while leaveOpen
 * keeps the memory stream usable.
 */
using System.IO;
using System.IO.Compression;
using System.Net;
using Xunit;

public partial class HostTests
{
    [Fact]
    public void AnSsxFileWithASessionIsImportedIntoTheArchive()
    {
        Text("POST", "UpdateDatabase/Update");
        // An .ssx holds one session's files at its root; its activity file is encrypted as the importer reads it.
        var activity = Path.Combine(_site, "SimulationActivity.xml.cy9");
        Dramevan.Web.Helpers.EncryptedFile.Write(activity, "<Simulation Created=\"2020-01-02T03:04:05\" Active=\"true\"><SimulationName>Imported drill</SimulationName><Recordings /></Simulation>");
        var ssx = new MemoryStream();
        using (var zip = new ZipArchive(ssx, ZipArchiveMode.Create, true))
        using (var entry = zip.CreateEntry("SimulationActivity.xml.cy9").Open())
        using (var file = File.OpenRead(activity)) file.CopyTo(entry);

        using (var import = Upload("drill.ssx", ssx.ToArray())) Assert.Equal("/SsxImport", import.Headers["Location"]);
        var archive = Text("POST", "Simulation/AdvancedSearch", "SimulationName=Imported");
        Assert.Contains("1 sessions, page 1 of 1", archive);
        Assert.Contains("Imported drill", archive);
    }
}
