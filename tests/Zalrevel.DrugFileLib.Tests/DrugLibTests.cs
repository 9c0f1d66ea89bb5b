/*
 * Tests DrugLib against one in-memory document holding a single drug and a single administration
 * entry. The tests parse it, check typed values, change one field and parse the written XML again.
 * Variants made by string replacement must throw: structural breaks give LtValidationException and
 * bad values give LtInvalidValueException. An unknown element loads only under a context that
 * ignores it.
 */
using System.Linq;
using LiquidTechnologies.Runtime.Net40;
using Xunit;
using Zalrevel.DrugFileLib;

public class DrugLibTests
{
    /// <summary>
    /// Builds elements from alternating names and values: ("A", "1", "B", "") gives
    /// "&lt;A&gt;1&lt;/A&gt;&lt;B&gt;&lt;/B&gt;". A trailing name without a value is dropped,
    /// because Length / 2 rounds down.
    /// </summary>
    private static string Elements(params string[] nameValues)
    {
        return string.Concat(Enumerable.Range(0, nameValues.Length / 2).Select(i => "<" + nameValues[2 * i] + ">" + nameValues[2 * i + 1] + "</" + nameValues[2 * i] + ">"));
    }

    /// <summary>
    /// Used twice, in gramPrMol and in DefaultValue, with a single UnitElement.
    /// </summary>
    private const string Unit = "<Unit><UnitElement><Prefix>NANO</Prefix><UnitType>UNIT_G</UnitType><Exponent>-1</Exponent></UnitElement></Unit>";

    /// <summary>
    /// Variants replace substrings of this text, so each replaced string must appear here exactly;
    /// Replace changes every occurrence.
    /// </summary>
    private static readonly string Library =
        "<DrugLib xmlns=\"http://www.zalrevel.com/DrugFile\"><DrugInfos><DrugInfo>" +
        Elements("DrugId", "ACETYLSALICYLIC", "convertVolumeToAmount", "true", "InDemo", "false", "InEdition", "1", "ActionEnum", "MAGICALGROUPSTART",
            "DisplayName", "Aspirin", "VariableBase", "asa", "VariableBolusName", "asa_bolus", "VariableBolusLargeName", "", "VariableBolusIMName", "",
            "VariableRectalName", "", "VariableEndotrachealName", "", "VariableSubcutaneousName", "", "VariableOralName", "asa_oral", "VariableGastricTubeName", "",
            "VariableNebulizedName", "", "VariableSprayName", "", "VariableInfusionName", "", "VariableConcentration", "", "VariableConcentrationNebulizer", "",
            "VariableDermalName", "", "Category", "UNINITIALIZED") +
        "<gramPrMol><Value>180.16</Value>" + Unit + "</gramPrMol>" +
        "</DrugInfo></DrugInfos><DrugAdminInfos><DrugAdminInfo>" +
        "<DefaultValue><Value>300</Value>" + Unit + "</DefaultValue>" +
        Elements("DefaultInfVolumeML", "0.0", "TempUsed", "false") +
        "<Temp><Value>21.5</Value><TempType>Temp_C</TempType></Temp>" +
        Elements("SlowDefault", "false", "AdminName", "Oral 300 mg", "TsNote", "", "InDemo", "true", "EditionDefault", "12345678901234567890",
            "VersionLevel", "3", "DrugAvailable", "true", "MetaAvailable", "false", "DrugRFID", "04A1", "AdminType", "BOLUS", "UnitType", "UNITS_BOLUS",
            "FocusPicture", "PICT_NONE", "DisplayDecimals", "1") +
        "<Color><Red>255</Red><Green>128</Green><Blue>0</Blue></Color><DrugId>ACETYLSALICYLIC</DrugId>" +
        "</DrugAdminInfo></DrugAdminInfos></DrugLib>";

    [Fact]
    public void ADrugLibraryReadsChangesAndWritesBack()
    {
        var library = new DrugLib();
        library.FromXml(Library);

        DrugInfoType drug = library.DrugInfos.DrugInfoCol.Single();
        Assert.Equal("Aspirin", drug.DisplayName);
        // InEdition is written as "1" and reads as true.
        Assert.True(drug.InEdition);
        Assert.Equal(180.16, drug.GramPrMol.Value);
        // The unit element's Exponent of -1 is read through a cast to int.
        Assert.Equal(-1, (int)drug.GramPrMol.Unit.UnitElementCol[0].Exponent);
        DrugAdminInfoType admin = library.DrugAdminInfos.DrugAdminInfoCol.Single();
        Assert.Equal(21.5, admin.Temp.Value);
        // The 20-digit value is above long.MaxValue, so the string comparison checks that no digit
        // is lost.
        Assert.Equal("12345678901234567890", admin.EditionDefault.ToString());
        // No Title or MaxValue element is present, so IsValidTitle is false and MaxValue is null.
        Assert.False(admin.IsValidTitle);
        Assert.Null(admin.MaxValue);
        Assert.Equal(128, admin.Color.Green);

        drug.DisplayName = "Acetylsalicylic acid";
        var again = new DrugLib();
        // The change is written out and read back into a new library.
        again.FromXml(library.ToXml());

        Assert.Equal("Acetylsalicylic acid", again.DrugInfos.DrugInfoCol[0].DisplayName);
        Assert.Equal("asa_oral", again.DrugInfos.DrugInfoCol[0].VariableOralName);
        DrugAdminInfoType adminAgain = again.DrugAdminInfos.DrugAdminInfoCol[0];
        Assert.Equal(300, adminAgain.DefaultValue.Value);
        Assert.Equal((BigInteger)3, adminAgain.VersionLevel);
        Assert.False(adminAgain.MetaAvailable);
        Assert.False(adminAgain.IsValidDescription);
    }

    [Fact]
    public void DocumentsThatBreakTheSchemaAreRefused()
    {
        var library = new DrugLib();

        // A missing required DisplayName is a structural error; Temp_K and a Red of 256 are
        // refused as values.
        Assert.Throws<LtValidationException>(() => library.FromXml(Library.Replace("<DisplayName>Aspirin</DisplayName>", "")));
        Assert.Throws<LtInvalidValueException>(() => library.FromXml(Library.Replace("<TempType>Temp_C</TempType>", "<TempType>Temp_K</TempType>")));
        Assert.Throws<LtInvalidValueException>(() => library.FromXml(Library.Replace("<Red>255</Red>", "<Red>256</Red>")));
        // Because Unit appears twice, this removes the UnitElement from both gramPrMol and
        // DefaultValue.
        Assert.Throws<LtValidationException>(() => library.FromXml(Library.Replace("<UnitElement><Prefix>NANO</Prefix><UnitType>UNIT_G</UnitType><Exponent>-1</Exponent></UnitElement>", "")));
    }

    [Fact]
    public void UnknownElementsPassOnlyWhenTheContextIgnoresThem()
    {
        // Barcode is inserted before DrugRFID as an element the schema does not know.
        string newer = Library.Replace("<DrugRFID>", "<Barcode>5701</Barcode><DrugRFID>");
        var library = new DrugLib();

        Assert.Throws<LtValidationException>(() => library.FromXml(newer));
        library.FromXml(newer, new XmlSerializationContext { IgnoreUnknownElements = true });
        // With unknown elements ignored, the elements around the unknown one still load.
        Assert.Equal("04A1", library.DrugAdminInfos.DrugAdminInfoCol[0].DrugRFID);
    }
}
