/*
 * Tests the console's layout file naming and listing, plugin copying and ping-based address
 * choice. Each test instance points FolderManager at its own Tests subfolder, named like its temp
 * folder. Dispose deletes that app folder, and deletes the temp folder only if it exists, since
 * only the plugin test creates it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using InstructorApplication;
using ZalrevelUtil;
using Xunit;

public class ConsoleFilesTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "ia-tests-" + Guid.NewGuid().ToString("N"));

    public ConsoleFilesTests()
    {
        FolderManager.Init(Path.Combine("Tests", Path.GetFileName(folder)));
    }

    [Fact]
    public void UserLayoutsAreTheNamedLayoutFilesOnly()
    {
        string[] categories = { "scenario", "SIM_BABY" };
        File.WriteAllText(LayoutFiles.UserLayout("Teaching"), "<Layout />");
        File.WriteAllText(LayoutFiles.UserLayout("big screen"), "<Layout />");
        File.WriteAllText(LayoutFiles.LastLayout(categories), "<Layout />");
        File.WriteAllText(LayoutFiles.ScenarioLayout(), "<Layout />");
        File.WriteAllText(Path.Combine(LayoutFiles.GetPath(false), "notes.txt"), "");

        // Only the two user layouts are listed, not the last, scenario or text files; "big screen"
        // before "Teaching" is not ordinal order, which would put 'T' before 'b'.
        Assert.Equal(new[] { "big screen", "Teaching" }, LayoutFiles.ListUserLayouts().Select(l => l.Name));
        Assert.Equal("last.scenario.SIM_BABY.layout.xml", Path.GetFileName(LayoutFiles.LastLayout(categories)));
        // A name that would be read as another kind of layout, or is no file name, is refused.
        Assert.True(LayoutFiles.IsValidFileName("Teaching 2"));
        Assert.False(LayoutFiles.IsValidFileName("last.scenario"));
        Assert.False(LayoutFiles.IsValidFileName("a/b"));
        Assert.False(LayoutFiles.IsValidFileName(" "));
    }

    [Fact]
    public void FactoryLayoutFallsBackToTheDefaultOne()
    {
        // These categories are expected to have no factory layout of their own, so the default
        // file is chosen.
        Assert.Equal("default.layout.xml", Path.GetFileName(LayoutFiles.FactoryLayout(new[] { "patientcase", "MOM" })));
    }

    [Fact]
    public void PluginsAreCopiedFlatReplacingOlderCopies()
    {
        // The parent of the new sub folder is plugins, so from holds a.dll and sub/b.dll.
        string from = Directory.CreateDirectory(Path.Combine(folder, "plugins", "sub")).Parent.FullName;
        string to = Path.Combine(folder, "backup");
        File.WriteAllText(Path.Combine(from, "a.dll"), "new");
        File.WriteAllText(Path.Combine(from, "sub", "b.dll"), "");
        Directory.CreateDirectory(to);
        File.WriteAllText(Path.Combine(to, "a.dll"), "old");

        PluginManager.CopyPlugins(from, to);

        // b.dll from the subfolder is not copied and no sub folder appears, so only the top-level
        // files go over.
        Assert.Equal(new[] { "a.dll" }, Directory.GetFileSystemEntries(to).Select(Path.GetFileName));
        Assert.Equal("new", File.ReadAllText(Path.Combine(to, "a.dll")));
    }

    [Fact]
    public void PingFindsTheAddressThatAnswersAndNoneInAnEmptyList()
    {
        Assert.Equal(IPAddress.Loopback, NetworkTools.PingToFindBestIP(1000, new List<IPAddress> { IPAddress.Loopback }));
        // An empty list has no address that can answer, so the result is null.
        Assert.Null(NetworkTools.PingToFindBestIP(250, new List<IPAddress>()));
    }

    public void Dispose()
    {
        Directory.Delete(FolderManager.AppFolder, true);
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
    }
}
