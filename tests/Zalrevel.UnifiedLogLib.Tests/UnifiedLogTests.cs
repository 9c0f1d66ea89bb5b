/*
 * Tests the unified session log model. The log has three elements: an instructor event with two
 * values, an edited comment with a debrief note, and templated feedback with one argument. It is
 * read through ClassFactory, changed, written with ToXml and read back. A refusal test covers a
 * missing mandatory element, an unknown enumeration text, a non-numeric time, two items in one log
 * item, and an unknown element that passes only with IgnoreUnknownElements. A last test builds
 * GuideLineSettings documents from the mandatory setting names to show that their order is free
 * but each one is required.
 */
using System;
using System.Linq;
using LiquidTechnologies.Runtime.Net40;
using Xunit;
using Zalrevel.UnifiedLogLib;

public class UnifiedLogTests
{
    private const string Session =
        "<Log GeneratedBy=\"SIMVIEWSERVER\" SessionDateTime_UTC=\"2024-03-05T10:00:00Z\">" +
        "<ScenarioName>Sepsis</ScenarioName><SessionLanguage>nb</SessionLanguage>" +
        "<Instructors><Person Name=\"Ola\"/></Instructors><Students><Person Name=\"Kari\"/><Person Name=\"Per\"/></Students>" +
        "<ManikinUsed>SimMan 3G</ManikinUsed><DeviceUsed>Link Box</DeviceUsed><LogElements>" +
        "<LogElement Id=\"1\" Timestamp=\"133541064300000000\" When_msec=\"30000\" EditStatus=\"ORIGINAL\"><LogItem>" +
        "<Event Reporter=\"INSTRUCTOR\" EventId=\"Zalrevel.Event.Intubation\" NumericGrade=\"1\"><EventValue>7.5</EventValue><EventValue>oral</EventValue></Event>" +
        "</LogItem></LogElement>" +
        "<LogElement Id=\"2\" When_msec=\"45000\" EditStatus=\"EDITED\"><LogItem>" +
        "<Comment CommentType=\"CORRECT\" Reporter=\"INSTRUCTOR\"><Message Lang=\"en\">Well done</Message></Comment>" +
        "</LogItem><DebriefComment Lang=\"en\">Discussed</DebriefComment></LogElement>" +
        "<LogElement Id=\"3\" When_msec=\"50000\" EditStatus=\"ORIGINAL\"><LogItem>" +
        "<InstructorFeedback Reporter=\"INSTRUCTOR\" Tag=\"video\"><Feedback Lang=\"en\">Check: {Arg1}</Feedback>" +
        "<Arguments><NameValue Name=\"Arg1\" Value=\"pulse\"/></Arguments></InstructorFeedback>" +
        "</LogItem></LogElement>" +
        "</LogElements></Log>";

    [Fact]
    public void ASessionLogReadsChangesAndWritesBack()
    {
        var log = (Log)ClassFactory.FromXml(Session);

        // The session time attribute is read as a UTC date-time through AsUtcDateTime.
        Assert.Equal(new DateTime(2024, 3, 5, 10, 0, 0, DateTimeKind.Utc), log.SessionDateTime_UTC.AsUtcDateTime);
        Assert.Equal(new[] { "Kari", "Per" }, log.Students.PersonCol.Select(p => p.Name));
        // The document has a SessionLanguage but no ScenarioLanguage, so only the latter's
        // validity flag is false.
        Assert.False(log.IsValidScenarioLanguage);
        LogElementType[] items = log.LogElements.LogElementCol.ToArray();
        // event_ is the generated member for the Event element, and ChoiceSelectedElement reports
        // that same name.
        Assert.Equal(new[] { "7.5", "oral" }, items[0].LogItem.event_.EventValueCol.ToArray());
        Assert.Equal("event_", items[0].LogItem.ChoiceSelectedElement);
        // Only the first element carries a Timestamp attribute.
        Assert.False(items[1].IsValidTimestamp);
        Assert.Equal(Enumerations.EditStatusEnum.Edited, items[1].EditStatus);
        // The callers' other spellings of a correctness read the same value from the file.
        Assert.Equal(Enumerations.CorrectnessEnum.Correct, items[1].LogItem.Comment.CommentTypeA);
        Assert.Equal("Discussed", items[1].DebriefComment.PrimitiveValue);
        Assert.Equal("pulse", items[2].LogItem.InstructorFeedback.Arguments.NameValueCol[0].Value);

        // The added value must come out as a third EventValue after the two that were read.
        items[0].LogItem.event_.EventValueCol.Add("left");
        items[2].When_msec = 52000;
        var again = (Log)ClassFactory.FromXml(log.ToXml());

        Assert.Equal(new[] { "7.5", "oral", "left" }, again.LogElements.LogElementCol[0].LogItem.event_.EventValueCol.ToArray());
        Assert.Equal(52000, again.LogElements.LogElementCol[2].When_msec);
        // The first element's Timestamp passes through the round trip unchanged.
        Assert.Equal(items[0].Timestamp, again.LogElements.LogElementCol[0].Timestamp);
        Assert.Equal("nb", again.SessionLanguage);
        Assert.Equal("Well done", again.LogElements.LogElementCol[1].LogItem.Comment.Message.PrimitiveValue);
        Assert.Equal("video", again.LogElements.LogElementCol[2].LogItem.InstructorFeedback.Tag);
    }

    [Fact]
    public void LogsThatBreakTheSchemaAreRefused()
    {
        // DeviceUsed is mandatory, so removing it fails validation.
        Assert.Throws<LtValidationException>(() => ClassFactory.FromXml(Session.Replace("<DeviceUsed>Link Box</DeviceUsed>", "")));
        // The enumerations (019) are built on the Silverlight flavour of the runtime.
        Assert.Throws<LiquidTechnologies.Runtime.Silverlight50.LtInvalidValueException>(() => ClassFactory.FromXml(Session.Replace("\"EDITED\"", "\"DELETED\"")));
        // When_msec must be numeric; a word there is an invalid value.
        Assert.Throws<LtInvalidValueException>(() => ClassFactory.FromXml(Session.Replace("When_msec=\"45000\"", "When_msec=\"late\"")));
        // A log item holds one item only.
        Assert.Throws<LtValidationException>(() => ClassFactory.FromXml(Session.Replace("</Comment>", "</Comment><FastForwardStart Seconds=\"5\"/>")));

        // An element the Log schema does not know is refused by default. With
        // IgnoreUnknownElements it is skipped and the rest of the log, such as ManikinUsed, still
        // reads.
        string newer = Session.Replace("<ManikinUsed>", "<Room>4</Room><ManikinUsed>");
        Assert.Throws<LtValidationException>(() => ClassFactory.FromXml(newer));
        Assert.Equal("SimMan 3G", ((Log)ClassFactory.FromXml(newer, new XmlSerializationContext { IgnoreUnknownElements = true })).ManikinUsed);
    }

    // The 30 mandatory settings; the rest of GuideLineSettings is optional.
    private static readonly string[] Mandatory = (
        "GuidelinesID UsingDefaultValues UseAbsoluteDepth IsOfficial CompressionDetectDepth CompressionDetectForce CompressionDepthMin " +
        "CompressionDepthMax CompressionAcceptableReleaseDepth CompressionAcceptableReleaseForce CompressionRateMin CompressionRateMax " +
        "CompressionRateTarget CompressionInactivityLevel0TimeoutVentilationsOnly CompressionInactivityLevel0TimeoutCPR " +
        "CompressionInactivityLevel1Timeout CompressionInactivityLevel2Timeout CompressionInactivityLevel3Timeout " +
        "MinimumAcceptedFlowtimePercentageCompressionsOnly MinimumAcceptedFlowtimePercentageSingleRescuerCPR " +
        "MinimumAcceptedFlowtimePercentageTwoRescuerCPR VentilationDetectVolume VentilationVolumeMin VentilationVolumeMax " +
        "VentilationInflationTimeMin VentilationInflationTimeMax VentilationInactivityTimeout CompressionsBetweenVentilations " +
        "CompressionsBetweenVentilationsTwoRescuer VentilationsBetweenCompressions").Split(' ');

    [Fact]
    public void GuidelineSettingsComeInAnyOrderButAllMandatoryOnesAreNeeded()
    {
        // One settings object serves both reads: the failing one first, then the complete one that
        // fills it.
        var settings = new GuideLineSettings();
        // Each name becomes an empty element whose value is the name's length and whose unit is
        // "mm", so every value can be checked from its name alone; CompressionRateMin, for
        // example, gets "18".
        Func<string[], string> document = names => "<GuideLineSettings>" +
            string.Concat(names.Select(n => "<" + n + " value=\"" + n.Length + "\" unit=\"mm\"/>")) + "</GuideLineSettings>";
        // Reversing the listed order shows that the settings need not come in that order.
        string[] reversed = Mandatory.Reverse().ToArray();

        // Skipping the first reversed name, VentilationsBetweenCompressions, leaves one mandatory
        // setting out and fails validation.
        Assert.Throws<LtValidationException>(() => settings.FromXml(document(reversed.Skip(1).ToArray())));
        settings.FromXml(document(reversed));

        Assert.Equal("CompressionRateMin".Length.ToString(), settings.CompressionRateMin.Value);
        // The lower-case "mm" maps to TYPEUnit.Mm.
        Assert.Equal(Enumerations.TYPEUnit.Mm, settings.CompressionDepthMax.Unit);
        // AedTimeShock is optional and never written, so it stays null.
        Assert.Null(settings.AedTimeShock);
    }
}
