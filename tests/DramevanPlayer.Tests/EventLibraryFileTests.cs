/*
 * Reads the player's shipped standard event library from the source tree with the scenario file
 * reader and checks its event ids and one enum.
 */
using System;
using System.IO;
using System.Linq;
using LiquidTechnologies.Runtime.Net40;
using Zalrevel.ScenarioFileLib;
using Xunit;

/// <summary>The standard event library the player ships reads as a scenario file with one category of events.</summary>
public class EventLibraryFileTests
{
    [Fact]
    public void TheStandardLibraryHoldsOneEventOfEachKind()
    {
        // Walks up from the test's base folder until a parent holds 007_DramevanPlayer, where the
        // library sits.
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "007_DramevanPlayer"))) dir = dir.Parent;
        var file = new ScenarioFile();
        using (var stream = File.OpenRead(Path.Combine(dir.FullName, "007_DramevanPlayer", "src", "Resources", "Events", "ZalrevelStandardEventLibrary.xml")))
            file.FromXmlStream(stream, new XmlSerializationContext());

        // Single throws unless the first event view has exactly one category.
        var items = file.EventViews.EventViewCol[0].Categories.CategoryCol.Single().CorrectTreatment().ViewItemCol;
        Assert.Equal(new[] { "PulseCheck", "AirwayOpen", "RespiratoryRate", "Temperature", "Consciousness", "Note" }, items.Select(i => i.EventId()));
        // items[4] is Consciousness, whose enum is expected to have four values.
        Assert.Equal(4, items[4].EnumEvent.EnumValueCol.Count);
    }
}
