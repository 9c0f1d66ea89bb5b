/*
 * Tests the scenario file model end to end. A single XML scenario with one event view, one
 * category and one execution frame is parsed through Read and inspected through the generated
 * properties and helpers such as CorrectTreatment, RelatedEvents, EventId and
 * FilterScenarioEvents. It is then changed, written with ToXml and parsed again. A second test
 * feeds the same text with one schema break at a time and expects the runtime's exceptions. A
 * third test checks how response ids map to enumeration members and that nested enumerations
 * expose matching Names lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using LiquidTechnologies.Runtime.Net40;
using Xunit;
using Zalrevel.ScenarioFileLib;
using static Zalrevel.ScenarioFileLib.Enumerations;

public class ScenarioFileTests
{
    /// <summary>
    /// The category's first ViewItems group holds the intubation BoolEvent and the drug, which the
    /// tests reach through CorrectTreatment. Its second group holds the cough event, which they
    /// reach through RelatedEvents. StartExecutionElementStorageId refers to the frame's
    /// ExecutionElement with StorageId 1.
    /// </summary>
    private const string Scenario =
        "<ScenarioFile Version=\"2\" AutoAirwayHandling=\"true\" StartExecutionElementStorageId=\"1\"><EventViews><EventView>" +
        "<DisplayName Lang=\"en\">Events</DisplayName><Categories><Category><DisplayName Lang=\"en\">Airway</DisplayName>" +
        "<ViewItems><ViewItem IncludeInView=\"true\"><BoolEvent Id=\"Zalrevel.Event.Intubation\" AutoSetTo=\"true\">" +
        "<UnsetEvent Id=\"Zalrevel.Event.Extubation\" ShowMainEvent=\"true\"/></BoolEvent></ViewItem>" +
        "<ViewItem><DrugEvent Id=\"Zalrevel.Drug.ACETYLSALICYLIC\"><DrugAdmin RouteEnumId=\"IV\" IncludeInView=\"true\" PreselectInView=\"false\">" +
        "<AllowAdjusting>DividendValue</AllowAdjusting><AllowAdjusting>DivisorUnit</AllowAdjusting>" +
        "<Concentration ConcentrationValue=\"100\" DividendUnit=\"mg\" DivisorUnit=\"ml\"/>" +
        "<DoseOrRate DefaultValue=\"300\" DisplayDecimals=\"0\" MinValue=\"75\" MaxValue=\"500\" IsRelativePatientWeight=\"false\" InfusionRateUnit=\"ml/h\" ConversionFactorToISO=\"0.001\"/>" +
        "</DrugAdmin></DrugEvent></ViewItem></ViewItems>" +
        "<ViewItems><ViewItem><Event Id=\"Zalrevel.Event.Cough\"/></ViewItem></ViewItems>" +
        "</Category></Categories>" +
        "<Frames><ExecutionElement StorageId=\"1\"><EntryResponse><Responses><SingleValueResponses>" +
        "<SingleValueResponse Id=\"Zalrevel.Response.SpO2.Value_Percent\" NewValue=\"94\"/>" +
        "</SingleValueResponses></Responses></EntryResponse></ExecutionElement></Frames>" +
        "</EventView></EventViews></ScenarioFile>";

    /// <summary>
    /// Read encodes the text as UTF-8 into a memory stream and lets FromXmlStream fill a fresh
    /// ScenarioFile, so any parse or validation failure surfaces from this call.
    /// </summary>
    private static ScenarioFile Read(string xml)
    {
        var scenario = new ScenarioFile();
        scenario.FromXmlStream(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
        return scenario;
    }

    [Fact]
    public void AScenarioReadsChangesAndWritesBack()
    {
        ScenarioFile scenario = Read(Scenario);

        CategoryType airway = scenario.EventViews.EventViewCol[0].Categories.CategoryCol[0];
        Assert.Equal("Airway", airway.DisplayName.PrimitiveValue);
        // ChoiceSelectedElement names which child of the item's element choice is present, here
        // the BoolEvent.
        AnyViewItemType intubation = airway.CorrectTreatment().ViewItemCol[0];
        Assert.Equal("BoolEvent", intubation.ChoiceSelectedElement);
        Assert.Equal("Zalrevel.Event.Intubation", intubation.EventId());
        DrugAdminType admin = airway.CorrectTreatment().ViewItemCol[1].DrugEvent.DrugAdminCol[0];
        Assert.True(admin.IsInfusion());
        // AllowAdjusting elements are read into the collection in document order, one enumeration
        // value each.
        Assert.Equal(new[] { DoseAdjustEnum.DividendValue, DoseAdjustEnum.DivisorUnit }, admin.AllowAdjustingCol.ToArray());
        Assert.Equal(0.001, admin.DoseOrRate.ConversionFactorToISO);
        Assert.Equal("Zalrevel.Event.Cough", airway.RelatedEvents().ViewItemCol[0].EventId());
        SingleValueResponseType spo2 = scenario.EventViews.EventViewCol[0].Frames.ExecutionElementCol[0].EntryResponse.Responses.SingleValueResponses.SingleValueResponseCol[0];
        // AllResponsesEnumFromString maps the dotted id stored in the file to its enumeration
        // member.
        Assert.Equal(AllResponsesEnum.SpO2, AllResponsesEnumFromString(spo2.Id));
        // An empty filter returns the events of both view item groups in document order: the two
        // from the first group, then the cough.
        Assert.Equal(new[] { "Zalrevel.Event.Intubation", "Zalrevel.Drug.ACETYLSALICYLIC", "Zalrevel.Event.Cough" },
            scenario.FilterScenarioEvents(string.Empty).Select(i => i.EventId()));

        // A copy that shows only the unset event reports the unset event's id.
        var copy = (AnyViewItemType)intubation.Clone();
        copy.UnsetEvent().ShowMainEvent = false;
        Assert.Equal("Zalrevel.Event.Extubation", copy.EventId());
        // The original still reports its own id, so the clone's UnsetEvent is a separate object
        // from the original's.
        Assert.Equal("Zalrevel.Event.Intubation", intubation.EventId());

        spo2.NewValue = "88";
        // Reparsing the ToXml output checks that the edited NewValue and untouched values such as
        // AutoAirwayHandling and MaxValue survive a round trip.
        ScenarioFile again = Read(scenario.ToXml());

        Assert.Equal("88", again.EventViews.EventViewCol[0].Frames.ExecutionElementCol[0].EntryResponse.Responses.SingleValueResponses.SingleValueResponseCol[0].NewValue);
        Assert.True(again.AutoAirwayHandling);
        // The source has no UseNewPulseLogic attribute, and writing does not add one, so its
        // validity flag stays false.
        Assert.False(again.IsValidUseNewPulseLogic);
        Assert.Equal(500, again.EventViews.EventViewCol[0].Categories.CategoryCol[0].CorrectTreatment().ViewItemCol[1].DrugEvent.DrugAdminCol[0].DoseOrRate.MaxValue);
        // A filter of "cough" leaves exactly one event.
        Assert.Equal(1, again.FilterScenarioEvents("cough").Count());
    }

    [Fact]
    public void ScenariosThatBreakTheSchemaAreRefused()
    {
        // A drug administration without its mandatory dose.
        Assert.Throws<LtValidationException>(() => Read(Scenario.Replace("<DoseOrRate ", "<Dose ")));
        // A text outside DoseAdjustEnum is an invalid value rather than a schema validation
        // failure.
        Assert.Throws<LtInvalidValueException>(() => Read(Scenario.Replace("DivisorUnit</AllowAdjusting>", "Volume</AllowAdjusting>")));
        // A view item holds one event only.
        Assert.Throws<LtValidationException>(() => Read(Scenario.Replace("<Event Id=\"Zalrevel.Event.Cough\"/>", "<Event Id=\"Zalrevel.Event.Cough\"/><Event Id=\"Zalrevel.Event.Sneeze\"/>")));
    }

    [Fact]
    public void ResponsesAreKnownByTheirIdsAndByTheirCodeNames()
    {
        AllResponsesEnum parsed;
        // The id with its dots removed is itself a member name, parsed case-insensitively to a
        // member whose value equals SpO2.
        Assert.True(Enum.TryParse("Zalrevel.Response.SpO2.Value_Percent".Replace(".", ""), true, out parsed));
        Assert.Equal(AllResponsesEnum.SpO2, parsed);
        // ToString maps the member back to its dotted id.
        Assert.Equal("Zalrevel.Response.LungSounds", AllResponsesEnumToString(AllResponsesEnum.LungSounds));
        // FromString followed by ToString yields the dotless member name, not the dotted id.
        Assert.Equal("ZalrevelResponseFontanelleIsFull", AllResponsesEnumFromString("Zalrevel.Response.Fontanelle.IsFull").ToString());
        // A Names list holds no duplicate strings.
        Assert.Equal(AllResponsesEnumNames().Count, AllResponsesEnumNames().Distinct().Count());

        // Every nested enumeration has a Names() list, as ManikinCapabilitiesModel requires.
        foreach (Type nested in typeof(Enumerations).GetNestedTypes().Where(t => t.IsEnum))
        {
            // The list method is found by appending "Names" to the enumeration's type name and
            // invoked as a static method without arguments; a missing method or a return type
            // other than List<string> makes the test throw.
            var names = (List<string>)typeof(Enumerations).GetMethod(nested.Name + "Names").Invoke(null, null);
            // Distinct values are counted rather than members, so aliases such as the dotless SpO2
            // name share one entry in the list.
            Assert.Equal(Enum.GetValues(nested).Cast<object>().Distinct().Count(), names.Count);
        }
    }
}
