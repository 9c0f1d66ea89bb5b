/*
 * Tests the generated ManikinCapabilities classes against one small document. It holds a manikin
 * group and a default weight. It also holds a heart-rate response with generic and SimMan3G
 * settings, a lung-sounds response whose settings depend on another response and that is not
 * supported on SimBaby, and one event. ClassFactory.FromXml reads the document, and the tests
 * check the choice and sequence structure, change a value and read the written XML back. Variants
 * that break the schema must throw, and an instance loads unknown items only under a context that
 * ignores them.
 */
using System.Linq;
using LiquidTechnologies.Runtime.Silverlight50;
using Xunit;
using Zalrevel.ManikinCapabilitiesLib;
using Factory = Zalrevel.ManikinCapabilities.ClassFactory;

public class CapabilitiesTests
{
    /// <summary>
    /// Every variant is made by replacing part of this text, so each replaced substring must appear
    /// in it exactly.
    /// </summary>
    private const string Capabilities =
        "<ManikinCapabilities xmlns=\"http://www.zalrevel.com/ManikinCapabilities\" DataVersion=\"7\">" +
        "<ManikinGroup Name=\"Adults\"><Manikin>SimMan3G</Manikin><Manikin>SimManALS</Manikin></ManikinGroup>" +
        "<ManikinWeights><DefaultWeight ManikinName=\"SimMan3G\" Weight=\"75.5\" Length_cm=\"180\"/></ManikinWeights>" +
        "<Responses>" +
        "<Response Id=\"Zalrevel.Response.HeartRate\" DataType=\"Double\" Decimals=\"0\">" +
        "<Settings Default=\"80\"><NumericRange Min=\"0\" Max=\"300\"/></Settings>" +
        "<ManikinSpecificSettings Manikin=\"SimMan3G\"><Settings Default=\"70\"><NumericRange Min=\"20\" Max=\"250\"/></Settings></ManikinSpecificSettings>" +
        "</Response>" +
        "<Response Id=\"Zalrevel.Response.LungSounds\" DataType=\"String\">" +
        "<DependentSettingsGroup DependsOn=\"Zalrevel.Response.Ventilation\"><DependentSettings DependentValue=\"on\">" +
        "<Settings Default=\"NORMAL\"><EnumRange><ValidEnumValue>NORMAL</ValidEnumValue><ValidEnumValue>WHEEZE</ValidEnumValue></EnumRange></Settings>" +
        "</DependentSettings></DependentSettingsGroup>" +
        "<NotSupportedOn><Manikin Name=\"SimBaby\"/></NotSupportedOn>" +
        "</Response>" +
        "</Responses>" +
        "<Events><Event Id=\"Zalrevel.Event.Cough\" Type=\"Bool\"><Platforms><Platform ContainerName=\"main\">SimSW</Platform></Platforms></Event></Events>" +
        "</ManikinCapabilities>";

    [Fact]
    public void CapabilitiesReadThroughTheFactoryChangeAndWriteBack()
    {
        // The factory's result is cast, since the tests need the ManikinCapabilities members.
        var capabilities = (ManikinCapabilities)Factory.FromXml(Capabilities);

        ManikinGroupType group = capabilities.ManikinGroupCol[0];
        Assert.Equal(new[] { Enumerations.ManikinNameEnum.SimMan3G, Enumerations.ManikinNameEnum.SimManALS }, group.ManikinCol.ToArray());
        ResponseType heartRate = capabilities.Responses.ResponseCol[0];
        // ResponseType_Choice records which branch of the schema choice was read: heart rate holds
        // the settings sequence, while lung sounds holds the dependent settings group.
        Assert.Equal("ResponseType_Choice_Seq", heartRate.ResponseType_Choice.ChoiceSelectedElement);
        SettingsType generic = heartRate.ResponseType_Choice.ResponseType_Choice_Seq.Settings;
        Assert.Equal(300, generic.SettingsType_Choice.NumericRange.Max);
        // The SimMan3G-specific minimum of 20 is kept apart from the generic minimum of 0.
        Assert.Equal(20, heartRate.ResponseType_Choice.ResponseType_Choice_Seq.ManikinSpecificSettingsCol[0].Settings.SettingsType_Choice.NumericRange.Min);
        ResponseType lungSounds = capabilities.Responses.ResponseCol[1];
        DependentSettingsType dependent = lungSounds.ResponseType_Choice.DependentSettingsGroup.DependentSettingsCol[0];
        Assert.Equal(new[] { "NORMAL", "WHEEZE" }, dependent.Settings.SettingsType_Choice.EnumRange.ValidEnumValueCol.ToArray());
        // A settings choice holds one branch, so with an enum range present the numeric range is
        // null.
        Assert.Null(dependent.Settings.SettingsType_Choice.NumericRange);
        Assert.Equal("SimBaby", lungSounds.NotSupportedOn.ManikinCol[0].Name);
        // A platform's text is its PrimitiveValue, and its ContainerName attribute is read
        // separately.
        Assert.Equal("SimSW", capabilities.Events.EventCol[0].Platforms.PlatformCol[0].PrimitiveValue);
        Assert.Equal(75.5, capabilities.ManikinWeights.DefaultWeightCol[0].Weight);

        // The generic maximum drops from 300 to 250 before the document is written and read again.
        generic.SettingsType_Choice.NumericRange.Max = 250;
        var again = (ManikinCapabilities)Factory.FromXml(capabilities.ToXml());

        Assert.Equal(250, again.Responses.ResponseCol[0].ResponseType_Choice.ResponseType_Choice_Seq.Settings.SettingsType_Choice.NumericRange.Max);
        Assert.Equal("on", again.Responses.ResponseCol[1].ResponseType_Choice.DependentSettingsGroup.DependentSettingsCol[0].DependentValue);
        Assert.Equal("main", again.Events.EventCol[0].Platforms.PlatformCol[0].ContainerName);
        Assert.Equal(180, again.ManikinWeights.DefaultWeightCol[0].Length_cm);
        // No Age_years attribute was given, so IsValidAge_years is false after the round trip.
        Assert.False(again.ManikinWeights.DefaultWeightCol[0].IsValidAge_years);
        // DataVersion is an attribute read as the string "7".
        Assert.Equal("7", again.DataVersion);
    }

    [Fact]
    public void DocumentsThatBreakTheSchemaAreRefused()
    {
        // A manikin-specific setting without its Settings, an unknown manikin name, and an
        // enumeration range without values.
        Assert.Throws<LtValidationException>(() => Factory.FromXml(Capabilities.Replace("<Settings Default=\"70\"><NumericRange Min=\"20\" Max=\"250\"/></Settings>", "")));
        // SimCat is not a manikin name the schema allows, so it is refused as a value.
        Assert.Throws<LtInvalidValueException>(() => Factory.FromXml(Capabilities.Replace("<Manikin>SimManALS</Manikin>", "<Manikin>SimCat</Manikin>")));
        Assert.Throws<LtValidationException>(() => Factory.FromXml(Capabilities.Replace("<ValidEnumValue>NORMAL</ValidEnumValue><ValidEnumValue>WHEEZE</ValidEnumValue>", "")));
    }

    [Fact]
    public void AnInstanceLoadsUnknownItemsOnlyWhenTheContextIgnoresThem()
    {
        // Adds a Scenarios element and a Vendor attribute that the schema does not know.
        string newer = Capabilities.Replace("<Events>", "<Scenarios/><Events>").Replace("DataVersion=", "Vendor=\"x\" DataVersion=");
        // This test loads into an instance rather than through the factory, so a context can be
        // passed.
        var capabilities = new ManikinCapabilities();

        Assert.Throws<LtValidationException>(() => capabilities.FromXml(newer));
        capabilities.FromXml(newer, new XmlSerializationContext { IgnoreUnknownAttributes = true, IgnoreUnknownElements = true });
        // With unknown items ignored, the known responses and events still load in full.
        Assert.Equal(2, capabilities.Responses.ResponseCol.Count);
        Assert.Single(capabilities.Events.EventCol);
    }
}
