/*
 * Tests the tools library's path, file-dialog filter, settings and log-filter helpers. A brace
 * placeholder naming a special folder expands to that folder, while an unknown placeholder is
 * kept. A settings save that fails throws to the caller. The log view returned by
 * LogFilterManager.Get is checked at both sides of each level limit.
 */
using System;
using System.IO;
using UnifiedTools;
using Xunit;

public class FileLocationTests
{
    [Fact]
    public void SpecialFolderPlaceholdersExpand()
    {
        var locations = new FileLocationManager();
        string documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        string expanded = locations.ExpandPath("{MyDocuments}" + Path.DirectorySeparatorChar + "Sims", false);

        // Path.Combine builds the expected path with the platform's separator, matching the
        // separator used in the input.
        Assert.Equal(Path.Combine(documents, "Sims"), expanded);
        // An unknown placeholder stays as it is.
        Assert.EndsWith("{Nowhere}" + Path.DirectorySeparatorChar + "Sims", locations.ExpandPath("{Nowhere}" + Path.DirectorySeparatorChar + "Sims", false));
    }

    [Fact]
    public void FiltersNameTheFileTypesAndTheirSuffixes()
    {
        // Each filter entry is a description with its patterns in brackets, then " |" and the same
        // patterns, with the all-files entry appended.
        Assert.Equal("Theme files (*.thx;*.thm) |*.thx;*.thm|All files (*.*) |*.*", FileLocationFilter.GetFilter(false, FileLocationEnum.ThemeFiles));
        Assert.Equal("Sound files (*.wav) |*.wav|All files (*.*) |*.*", FileLocationFilter.GetFilter(true, FileSuffixEnum.Sound));
        Assert.Equal(".scx", FileLocationFilter.GetDefaultSuffix(FileLocationEnum.ScenarioFiles, true));
        Assert.Equal("", FileLocationFilter.GetDefaultSuffix(FileLocationEnum.WindowLayout, true));
    }

    [Fact]
    public void SettingsThatCannotBeWrittenAreReportedToTheCaller()
    {
        var locations = new FileLocationManager();
        // A folder stands where the settings file would be written.
        locations.CreateSettingsLocation(Path.GetTempPath());
        // The finally points the manager back at its default settings location even when the
        // assertion fails.
        try { Assert.ThrowsAny<Exception>(() => locations.Save()); }
        finally { locations.CreateSettingsLocation(locations.DefaultSettingsLocation); }
    }
}

public class LogFilterTests
{
    [Fact]
    public void TheBasicLogViewHidesParameterValuesAboveLevelZeroAndShowsCommentsToLevelFive()
    {
        var filter = LogFilterManager.Get();
        Assert.Equal("LogFilter_BasicView", filter.SelectedFilter);
        // Each pair brackets a limit: ParameterValues passes at 0 and fails at 1, and Comment
        // passes at 5 and fails at 6.
        Assert.False(filter.IsLogItemShown("ParameterValues", 1));
        Assert.True(filter.IsLogItemShown("ParameterValues", 0));
        Assert.True(filter.IsLogItemShown("Comment", 5));
        Assert.False(filter.IsLogItemShown("Comment", 6));
    }
}
