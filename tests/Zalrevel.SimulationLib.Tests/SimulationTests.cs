/*
 * Tests the recording index model through ClassFactory.FromXml, which picks the Simulation type
 * from the root element. One document with two devices, the first holding two file segments, is
 * read, its description is changed, and it is written back with ToXml and read again. Further
 * tests remove a mandatory element, change enumeration casing, use a non-numeric time or an
 * unknown root, and add unknown items. These show which XmlSerializationContext flags let unknown
 * items pass.
 */
using System;
using System.Linq;
using LiquidTechnologies.Runtime.Net40;
using Xunit;
using Zalrevel.SimulationLib;

public class SimulationTests
{
    private const string Recording =
        "<Simulation Created=\"2024-03-05T10:15:00Z\" Active=\"true\">" +
        "<SimulationName>Sepsis drill</SimulationName><Description>Team A</Description><ServerName>sim-01</ServerName>" +
        "<Recordings>" +
        "<Device Id=\"1\" DeviceName=\"Room camera\" MediaType=\"video\"><Files>" +
        "<File Id=\"a.dramevan\" Start=\"0\" End=\"120000\"/><File Id=\"b.dramevan\" Start=\"120000\" End=\"180000\"/>" +
        "</Files></Device>" +
        "<Device Id=\"2\" MediaType=\"audio\"/>" +
        "</Recordings></Simulation>";

    [Fact]
    public void ARecordingIndexReadsChangesAndWritesBack()
    {
        // FromXml returns an object, so the cast checks that the root became a Simulation.
        var simulation = (Simulation)ClassFactory.FromXml(Recording);

        Assert.Equal("Sepsis drill", simulation.SimulationName);
        // Created is read as a UTC date-time through AsUtcDateTime.
        Assert.Equal(new DateTime(2024, 3, 5, 10, 15, 0, DateTimeKind.Utc), simulation.Created.AsUtcDateTime);
        Assert.True(simulation.Active);
        // IsValid flags report whether an optional item was present; the document has no
        // CourseName.
        Assert.False(simulation.IsValidCourseName);
        Device camera = simulation.Recordings.DeviceCol[0];
        // The file spells the media type in lower case; the capitalised spelling is refused
        // further down.
        Assert.Equal(Enumerations.MediaType.Video, camera.MediaType);
        // End values are read as long numbers in file order.
        Assert.Equal(new[] { 120000L, 180000L }, camera.FilesCol[0].FileCol.Select(f => f.End));
        // The second device has no DeviceName attribute, and it stays absent after the round trip.
        Assert.False(simulation.Recordings.DeviceCol[1].IsValidDeviceName);

        simulation.Description = "Team B";
        var again = (Simulation)ClassFactory.FromXml(simulation.ToXml());

        Assert.Equal("Team B", again.Description);
        Assert.Equal("sim-01", again.ServerName);
        Assert.Equal(simulation.Created.AsUtcDateTime, again.Created.AsUtcDateTime);
        Assert.Equal(new[] { "a.dramevan", "b.dramevan" }, again.Recordings.DeviceCol[0].FilesCol[0].FileCol.Select(f => f.Id));
        Assert.Equal(Enumerations.MediaType.Audio, again.Recordings.DeviceCol[1].MediaType);
        Assert.False(again.Recordings.DeviceCol[1].IsValidDeviceName);
    }

    [Fact]
    public void DocumentsThatBreakTheSchemaAreRefused()
    {
        // Description is mandatory, so removing it fails validation.
        Assert.Throws<LtValidationException>(() => ClassFactory.FromXml(Recording.Replace("<Description>Team A</Description>", "")));
        Assert.Throws<LtInvalidValueException>(() => ClassFactory.FromXml(Recording.Replace("\"video\"", "\"Video\"")));
        Assert.Throws<LtInvalidValueException>(() => ClassFactory.FromXml(Recording.Replace("End=\"120000\"", "End=\"soon\"")));
        // An unknown root element and a document that is not well formed both raise the runtime's
        // base exception type.
        Assert.Throws<LtException>(() => ClassFactory.FromXml("<Replay/>"));
        Assert.Throws<LtException>(() => ClassFactory.FromXml("<Simulation>"));
    }

    [Fact]
    public void UnknownItemsPassOnlyWhenTheContextIgnoresThem()
    {
        string extended = Recording.Replace("<ServerName>", "<Operator>Kim</Operator><ServerName>").Replace("Active=", "Room=\"4\" Active=");
        var lenient = new XmlSerializationContext { IgnoreUnknownElements = true, IgnoreUnknownAttributes = true };

        // The text has one unknown element and one unknown attribute. Ignoring elements alone
        // still fails on the attribute, so both flags are needed.
        Assert.Throws<LtValidationException>(() => ClassFactory.FromXml(extended));
        Assert.Throws<LtValidationException>(() => ClassFactory.FromXml(extended, new XmlSerializationContext { IgnoreUnknownElements = true }));
        Assert.Equal("sim-01", ((Simulation)ClassFactory.FromXml(extended, lenient)).ServerName);
    }
}
