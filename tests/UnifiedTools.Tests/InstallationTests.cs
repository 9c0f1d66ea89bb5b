/*
 * Tests InstallationManager against registry values that the constructor creates: a Language
 * Selector uninstall entry with version 2.1.0, and an uninstall string pointing at a new temp
 * folder. Initialize is called only after those values are written. Dispose removes the uninstall
 * key, the product key that the entry and patch tests write under, and the temp folder. The tests
 * cover reading an installation, writing, listing and removing product entries and subkeys, and
 * keeping patches under the product version.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using UnifiedTools;
using UnifiedTools_CS;
using Xunit;

// The tests write the Language Selector's own registry keys (Mono keeps the registry in files,
// and stores key names in lower case) and delete them afterwards.
public class InstallationTests : IDisposable
{
    /// <summary>
    /// These paths are relative to LocalMachine and are used only for cleanup; they must name the
    /// keys the tests create, or entries would survive into the next test.
    /// </summary>
    private const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\Zalrevel Language Selector";
    private const string ProductKey = @"Software\Zalrevel Medical\Zalrevel Language Selector";
    private readonly string installFolder = Path.Combine(Path.GetTempPath(), "lang-selector-" + Guid.NewGuid().ToString("N"));

    public InstallationTests()
    {
        Directory.CreateDirectory(installFolder);
        // Registry.SetValue needs a full key path beginning with a root key name, so the manager's
        // base key is prefixed to the product name here.
        string uninstall = InstallationManager.UINSTALL_REG_BASE_KEY + "Zalrevel Language Selector";
        Registry.SetValue(uninstall, "DisplayVersion", "2.1.0");
        // InstallPath is expected to come out as the folder holding this quoted uninstall.exe.
        Registry.SetValue(uninstall, "UninstallString", "\"" + Path.Combine(installFolder, "uninstall.exe") + "\"");
        // Initialize runs after the values are written so that it reads them.
        InstallationManager.Instance.Initialize();
    }

    public void Dispose()
    {
        Registry.LocalMachine.DeleteSubKeyTree(UninstallKey, false);
        Registry.LocalMachine.DeleteSubKeyTree(ProductKey, false);
        Directory.Delete(installFolder, true);
    }

    [Fact]
    public void AnInstallationIsReadFromTheRegistry()
    {
        // Here the installation is found by a lower-case name; the next test finds the same one by
        // its enum value.
        InstallationProductInfo selector = InstallationManager.Instance.GetInstallation("languageselector");

        Assert.True(selector.Installed);
        Assert.Equal("2.1.0", selector.Version);
        Assert.Equal(installFolder, selector.InstallPath);
        // PatientMonitor has no uninstall entry, so it is reported as not installed.
        Assert.False(InstallationManager.Instance.GetInstallation(InstallationManager.InstallationEnum.PatientMonitor).Installed);
    }

    [Fact]
    public void ProductEntriesAreWrittenListedAndRemoved()
    {
        InstallationProductInfo selector = InstallationManager.Instance.GetInstallation(InstallationManager.InstallationEnum.LanguageSelector);

        selector.SetProductRegistryEntry(@"Settings\Monitor", "Selected", "nb-NO");
        selector.SetProductRegistryEntry(@"Settings\Editor", "Selected", "de-DE");

        Assert.Equal("nb-NO", selector.GetProductRegistryEntry(@"Settings\Monitor", "Selected"));
        // Subkey names come back in lower case and in no set order, hence the OrderBy.
        Assert.Equal(new[] { "editor", "monitor" }, selector.GetProductRegistrySubKeys("Settings").OrderBy(k => k));
        selector.RemoveProductRegistryEntry(@"Settings\Monitor", "Selected");
        // A removed value reads back as an empty string, not null.
        Assert.Equal("", selector.GetProductRegistryEntry(@"Settings\Monitor", "Selected"));
        selector.RemoveProductRegistryKey(@"Settings\Editor");
        Assert.Equal(new[] { "monitor" }, selector.GetProductRegistrySubKeys("Settings"));
        // A missing key gives an empty list rather than throwing.
        Assert.Empty(selector.GetProductRegistrySubKeys("Missing"));
    }

    [Fact]
    public void PatchesAreKeptUnderTheProductVersion()
    {
        var manager = InstallationManager.Instance;
        var product = InstallationManager.InstallationEnum.LanguageSelector;

        manager.SetPatchAdded(product, PatchProductInfo.PatchEnum.MU);
        // Blocking ELO_1_0 with a list that contains MU makes MU count as blocked.
        manager.SetPatchBlocked(product, PatchProductInfo.PatchEnum.ELO_1_0, new[] { PatchProductInfo.PatchEnum.MU }.ToList(), true);

        Assert.Equal(new[] { "MU" }, manager.GetPatches(product));
        // The block record is written under Patches and then the installed version, 2.1.0.
        Assert.Equal("--1", manager.GetInstallation(product).GetProductRegistryEntry(@"Patches\2.1.0\2", "Block"));
        Assert.True(manager.IsPatchBlocked(product, PatchProductInfo.PatchEnum.MU));
        Assert.False(manager.IsPatchBlocked(product, PatchProductInfo.PatchEnum.VCA));
        manager.SetPatchRemoved(product, PatchProductInfo.PatchEnum.MU);
        // Removing the only added patch leaves the list empty.
        Assert.Empty(manager.GetPatches(product));
    }
}
