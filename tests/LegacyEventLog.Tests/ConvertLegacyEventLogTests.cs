/*
 * Feeds small legacy event logs through ConvertLegacyEventLog and parses the unified XML it writes
 * with ClassFactory. Element builds one logElement whose timestamp and minutes and seconds offsets
 * all come from one count of seconds after a fixed start. Legacy wraps the elements in a simtest
 * document carrying the start time, product and scenario name. Convert runs the converter over
 * in-memory streams and returns it, so tests can check both its output and its validity and
 * messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Dramevan;
using Xunit;
using Zalrevel.UnifiedLogLib;

public class ConvertLegacyEventLogTests
{
    private static string Element(int seconds, string content, string extra = "")
    {
        // Hours is always written as 0, so seconds must stay below 3600; for 125 the attributes
        // come out as minutes 2 and seconds 5, and the timestamp as 10:02:05.
        var at = new DateTime(2024, 3, 5, 10, 0, 0).AddSeconds(seconds);
        return "<logElement timestamp=\"" + at.ToString("yyyy-MM-ddTHH:mm:ss") + "+00:00\" hours=\"0\" minutes=\"" + seconds / 60 +
            "\" seconds=\"" + seconds % 60 + "\"" + extra + ">" + content + "</logElement>";
    }

    private static string Legacy(params string[] elements)
    {
        // The first test expects product id sm3g to become ManikinUsed "SimMan 3G" and
        // filenamebase to become the scenario name.
        return "<simtest CompatibleDebriefVersion=\"2.0\"><product id=\"sm3g\" lang=\"en\"/><Log>" +
            "<startDateTime year=\"2024\" month=\"3\" day=\"5\" hours=\"10\" minutes=\"0\" seconds=\"0\"/>" +
            "<filenamebase>Chest pain</filenamebase>" + string.Concat(elements) + "</Log></simtest>";
    }

    private static ConvertLegacyEventLog Convert(string legacy, out string unified)
    {
        var output = new MemoryStream();
        // The conversion happens inside the constructor, so the output stream is complete as soon
        // as it returns.
        var converter = new ConvertLegacyEventLog(new MemoryStream(Encoding.UTF8.GetBytes(legacy)), output, null, new TimeSpan(), null);
        // The converter's writes leave the position at the end; without rewinding, ReadToEnd would
        // return nothing.
        output.Position = 0;
        unified = new StreamReader(output).ReadToEnd();
        return converter;
    }

    [Fact]
    public void ALegacyLogBecomesAUnifiedLogWithEveryItem()
    {
        string unified;
        ConvertLegacyEventLog converter = Convert(Legacy(
            Element(0, "<ScenarioPause/>", " priority=\"1\""),
            Element(30, "<HR>72</HR>"),
            Element(45, "<VocalSound>Coughing</VocalSound>"),
            Element(60, "<DrugAdministered drug=\"ACETYLSALICYLIC\" route=\"Tablet\" value=\"300\" unit=\"mg\"/>"),
            Element(70, "<Comment>Too slow</Comment>", " marker=\"0,1\""),
            Element(120, "<FastForwardStart/>"),
            Element(125, "<FastForwardStop>120</FastForwardStop>")), out unified);

        // The combined description is passed as the assert's message, so a failure shows the
        // converter's own errors.
        Assert.True(converter.getValid(), converter.getErrorAndWarningDescription());
        var log = (Log)ClassFactory.FromXml(unified);
        Assert.Equal("Chest pain", log.ScenarioName);
        Assert.Equal("SimMan 3G", log.ManikinUsed);
        // The start time is taken as local time and converted to UTC; element timestamps, by
        // contrast, are read from their +00:00 offset as UTC.
        Assert.Equal(new DateTime(2024, 3, 5, 10, 0, 0, DateTimeKind.Local).ToUniversalTime(), log.SessionDateTime_UTC.AsUtcDateTime);
        LogElementType[] items = log.LogElements.LogElementCol.ToArray();
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, items.Select(i => i.Id));
        // Ids count from 0 in document order, and When_msec is the element's minutes and seconds
        // in milliseconds, so 70 s gives 70000.
        Assert.Equal(new[] { 0, 30000, 45000, 60000, 70000, 120000, 125000 }, items.Select(i => i.When_msec));
        // Timestamp holds a Windows file time.
        Assert.Equal(new DateTime(2024, 3, 5, 10, 0, 30, DateTimeKind.Utc), DateTime.FromFileTimeUtc(items[1].Timestamp));
        Assert.Equal("Simulation paused", items[0].LogItem.InstructorFeedback.Feedback.PrimitiveValue);
        ParameterValueType heartRate = items[1].LogItem.ParameterValues.ParameterValueCol.Single();
        Assert.Equal("Zalrevel.Response.Ecg.HeartRate_bpm", heartRate.ParamId);
        Assert.Equal("72", heartRate.ParamValue);
        Assert.Equal("Coughing", items[2].LogItem.event_.EventId);
        DrugEventType drug = items[3].LogItem.DrugEvent;
        Assert.Equal("Zalrevel.Drug.ACETYLSALICYLIC", drug.DrugId);
        // Route Tablet maps to Oral_Solid, and value and unit are joined with a space.
        Assert.Equal("Oral_Solid", drug.RouteEnumId);
        Assert.Equal("300 mg", drug.DoseAndUnit);
        // Marker "0,1" becomes the WRONG comment type.
        Assert.Equal(Enumerations.CorrectnessEnum.WRONG, items[4].LogItem.Comment.CommentTypeA);
        Assert.Equal("Too slow", items[4].LogItem.Comment.Message.PrimitiveValue);
        Assert.Equal(60, items[5].LogItem.FastForwardStart.Seconds);
        // 5000 equals the 5 s between the start at 120 s and the stop at 125 s.
        Assert.Equal(5000, items[6].LogItem.FastForwardStop.ReallyElapsed_msec);
    }

    [Fact]
    public void FaultsAreReportedAsErrorsAndOddMarksAsWarnings()
    {
        string unified;
        ConvertLegacyEventLog converter = Convert(Legacy(
            Element(10, "<Yawn>wide</Yawn>"),
            Element(20, "<Comment>Good</Comment>", " marker=\"9,9\""),
            Element(30, "<FastForwardStop>30</FastForwardStop>")), out unified);

        // A stop without a start is an error and makes the log invalid, while the unknown element
        // and the unknown marker only add warnings.
        Assert.False(converter.getValid());
        Assert.Contains("FastForwardStop without a FastForwardStart", converter.getErrorDescription());
        Assert.Contains("Unknown Log Element type: \"Yawn\"", converter.getWarningDescription());
        Assert.Contains("Unknown marker attribute: \"9,9\"", converter.getWarningDescription());
        Assert.StartsWith("Errors:\n", converter.getErrorAndWarningDescription());
        // The unknown element still arrives, as an event carrying its text.
        var log = (Log)ClassFactory.FromXml(unified);
        Assert.Equal("wide", log.LogElements.LogElementCol[0].LogItem.event_.EventId);

        // Unclosed XML yields an invalid converter rather than an exception from the constructor.
        ConvertLegacyEventLog broken = Convert("<simtest><Log><logElement>", out unified);
        Assert.False(broken.getValid());
    }

    [Fact]
    public void ElementsBeforeTheLastStartGetItsTimestamp()
    {
        string unified;
        Convert(Legacy(
            Element(0, "<ScenarioPause/>"),
            Element(5, "<ScenarioContinue/>", "").Replace("minutes=\"0\" seconds=\"5\"", "minutes=\"0\" seconds=\"0\""),
            Element(30, "<HR>80</HR>")), out unified);

        LogElementType[] items = ((Log)ClassFactory.FromXml(unified)).LogElements.LogElementCol.ToArray();
        // The second element's offset is rewritten to 0 while its timestamp stays 10:00:05, so
        // both the pause and the continue sit at offset 0; the pause then takes the continue's
        // timestamp, and the HR element keeps its own.
        Assert.Equal(items[1].Timestamp, items[0].Timestamp);
        Assert.Equal(new DateTime(2024, 3, 5, 10, 0, 5, DateTimeKind.Utc), DateTime.FromFileTimeUtc(items[0].Timestamp));
        Assert.Equal(new DateTime(2024, 3, 5, 10, 0, 30, DateTimeKind.Utc), DateTime.FromFileTimeUtc(items[2].Timestamp));
    }

    [Fact]
    public void ATonicConvulsionAndADrugWithoutARouteConvert()
    {
        string unified;
        ConvertLegacyEventLog converter = Convert(Legacy(
            Element(10, "<Convulsion>Tonic</Convulsion>"),
            Element(60, "<DrugAdministered drug=\"ACETYLSALICYLIC\" value=\"300\" unit=\"mg\"/>")), out unified);

        LogElementType[] items = ((Log)ClassFactory.FromXml(unified)).LogElements.LogElementCol.ToArray();
        ParameterValueType convulsion = items[0].LogItem.ParameterValues.ParameterValueCol.Single();
        Assert.Equal("Zalrevel.Response.Convulsions.Type", convulsion.ParamId);
        // The convulsion text is upper-cased into the value of the convulsion type parameter.
        Assert.Equal("TONIC", convulsion.ParamValue);
        Assert.Equal("Zalrevel.Drug.ACETYLSALICYLIC", items[1].LogItem.DrugEvent.DrugId);
        // With no route attribute, the route id is an empty string rather than null.
        Assert.Equal("", items[1].LogItem.DrugEvent.RouteEnumId);
    }
}
