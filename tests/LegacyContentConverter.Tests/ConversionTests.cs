/*
 * Checks the pieces the legacy content converter calls. They are the scenario editor run in batch
 * mode on a copy, FileLocation_VM's reading of the editor's error text, and SimboxManager's
 * detection of a legacy file's product. Every test works in a fresh folder under the temp path,
 * which the constructor creates and Dispose deletes with its contents.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using LegacyContentConverter.ViewModel;
using Simbox.Client;
using Xunit;

// WPF does not run under Mono, and ConversionTask and the converting page hold WPF types: the
// pieces they call are tested here, as they call them.
public class ConversionTests : IDisposable
{
    /// <summary>
    /// The GUID, written without dashes, keeps the folders of separate test instances apart.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "LegacyContentConverterTests" + Guid.NewGuid().ToString("N"));

    public ConversionTests()
    {
        Directory.CreateDirectory(folder);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    /// <summary>A legacy SimMan package whose scenario text is of the given code-generator version.</summary>
    private string Package(string name, string version)
    {
        string file = Path.Combine(folder, name);
        // The package is a zip with a single scenario.tcl entry; its first line carries the
        // version that GetProductName is expected to read, and the diagram holds one frame with
        // one action.
        using (var package = new ZipArchive(File.Create(file), ZipArchiveMode.Create))
        using (var writer = new StreamWriter(package.CreateEntry("scenario.tcl").Open()))
            writer.Write("# CodeGenVersion: " + version + "\n#BeginSavedDiagram\n#FrameIconComponents\n" +
                "#FrameIconComponent\tFrame_0\t20\t20\nTitle\tStart\nSize\t160\t68\nAction\tBPAction\tBP\t\t120;80;-;-;-;\n#EndFrame\n" +
                "#EndFrameIconComponents\n#Connections\n#EndConnections\n#EndSavedDiagram\n");
        return file;
    }

    [Fact]
    public void TheScenarioEditorConvertsTheCopyThatTheConverterHandsIt()
    {
        // ConversionTask copies "case.sce" to "case.tmp.converting..sce" and expects the editor's
        // result beside it as "case.tmp.converting..scx"; ConvertingPage_VM starts the editor so.
        string copy = Package("case.tmp.converting..sce", "5.0");
        // The editor runs under mono from the test's base directory, and openfile joins folder and
        // name with a backslash.
        var start = new ProcessStartInfo("mono", "ScenarioEditor.exe convertMode=UNIFIED batchMode=true " + string.Format("openfile=\"{0}\\{1}\"", folder, Path.GetFileName(copy)) + " autoConvert=true")
        {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            UseShellExecute = false
        };
        // MONO_IOMAP=all lets Mono resolve that backslash path and differences in the case of file
        // names.
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        // The editor gets at most 60 seconds; a timeout fails the test.
        using (Process editor = Process.Start(start))
            Assert.True(editor.WaitForExit(60000));

        // An .errlog beside the copy would mean the editor failed; the .scx it writes is a zip
        // expected to hold Scenario.xml.
        Assert.False(File.Exists(copy + ".errlog"));
        using (ZipArchive converted = ZipFile.OpenRead(Path.Combine(folder, "case.tmp.converting..scx")))
            Assert.NotNull(converted.GetEntry("Scenario.xml"));
    }

    [Fact]
    public void TheEditorsErrorLogFailsOrSkipsTheFile()
    {
        var failed = new FileLocation_VM("failed.sce", folder, Path.Combine(folder, "failed.sce"));
        // The text inside Message becomes the error; adding a License element marks the file as
        // skipped instead of failed.
        failed.SetError("Conversion log <Message>Empty scenario</Message>");
        Assert.True(failed.HasError);
        Assert.Equal("Empty scenario", failed.ErrorMessage);

        var unlicensed = new FileLocation_VM("unlicensed.sce", folder, Path.Combine(folder, "unlicensed.sce"));
        unlicensed.SetError("<Message>No licence</Message><License>SimMan</License>");
        Assert.True(unlicensed.Skipped);
        Assert.False(unlicensed.HasError);
    }

    [Fact]
    public void TheProductOfALegacyFileComesFromItsExtensionAndVersion()
    {
        // The two .sce files differ only in their version line, 2.1 giving SimMan and 4.2
        // SimMan3G; the .scb and .scn paths point at no file, so their results come from the
        // extension alone.
        Assert.Equal("SimMan", SimboxManager.GetProductName(Package("classic.sce", "2.1")));
        Assert.Equal("SimMan3G", SimboxManager.GetProductName(Package("threeg.sce", "4.2")));
        Assert.Equal("SimBaby", SimboxManager.GetProductName(Path.Combine(folder, "baby.scb")));
        Assert.Null(SimboxManager.GetProductName(Path.Combine(folder, "vital.scn")));
    }
}
