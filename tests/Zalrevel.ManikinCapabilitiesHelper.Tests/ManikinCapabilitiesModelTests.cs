/*
 * Tests ManikinCapabilitiesModel as the programs get it from get(), over the capability data
 * shipped in its assembly. The tests cover feature and sensor support per manikin and manikin
 * group. They check ranges resolved from generic, group and manikin settings and from a dependent
 * value, and choices and enum maps. They also check how values are judged compatible and how
 * deprecated response ids are replaced. Every expected number comes from that shipped data, so
 * changing the data changes these tests.
 */
using System.Linq;
using ManikinCapabilitiesHelperCsNet;
using Xunit;
using Zalrevel.ManikinCapabilitiesHelper;
using static Zalrevel.ManikinCapabilitiesLib.Enumerations;
using static Zalrevel.ScenarioFileLib.Enumerations;

// The model as the programs get it: ManikinCapabilitiesModel.get() over the capability data that
// ships in its assembly.
public class ManikinCapabilitiesModelTests
{
    /// <summary>
    /// One model serves every test in the class.
    /// </summary>
    private static readonly ManikinCapabilitiesModel Model = ManikinCapabilitiesModel.get();
    private const AllResponsesEnum HeartRate = AllResponsesEnum.ZalrevelResponseEcgHeartRate_bpm;
    private const AllResponsesEnum VfibAmplitude = AllResponsesEnum.ZalrevelResponseEcgVfibAmplitude_Percent;
    private const AllResponsesEnum LungResistance = AllResponsesEnum.ZalrevelResponseAirwayLungResistanceLeft_Percent;

    /// <summary>
    /// Formats a range so one assert compares all its parts, for example "0..300 default 80
    /// decimals 0".
    /// </summary>
    private static string Range(ResponseRange r)
    {
        return r.Min + ".." + r.Max + " default " + r.Default + " decimals " + r.Decimals;
    }

    [Fact]
    public void TheShippedDataIsIndexedAndAnswersSupport()
    {
        Assert.Equal(10, Model.GetAllFeatures().Count);
        Assert.Equal(2, Model.GetAllSensors().Count);
        Assert.True(Model.HasFeature(LungResistance, ManikinNameEnum.SimMan3G));
        // Excluded through the manikin's group, and by its own name.
        Assert.False(Model.HasFeature(LungResistance, ManikinNameEnum.SimBaby));
        // Convulsions are not supported on SimJunior.
        Assert.False(Model.HasFeature(AllResponsesEnum.ZalrevelResponseConvulsions_Enabled, ManikinNameEnum.SimJunior));
        // Sensor and event compatibility are asked by id, platform and manikin; the defibrillation
        // event is supported on SimMan3G but cough is not.
        Assert.False(Model.IsSensorCompatible("Zalrevel.Sensor.Defibrillation.Pads", PlatformNameEnum.None, ManikinNameEnum.SimNewB));
        Assert.True(Model.IsEventSensorCompatible("Zalrevel.Event.Defibrillation", PlatformNameEnum.None, ManikinNameEnum.SimMan3G));
        Assert.False(Model.IsEventSensorCompatible("Zalrevel.Event.Cough", PlatformNameEnum.None, ManikinNameEnum.SimMan3G));
        // Vfib amplitude depends on the Vfib dependency response, whose value picks the
        // amplitude's range in the range test.
        Assert.Equal(AllResponsesEnum.Vfib_DependentOn_Ventricular_Fibrillation, Model.GetDependency(VfibAmplitude));
        // Only the first two members of the SimPadSystem group are checked, in the order the model
        // gives them.
        Assert.Equal(new[] { ManikinNameEnum.SimManALS, ManikinNameEnum.SimJunior }, Model.GetGroup(false, "SimPadSystem").Take(2).ToArray());
        Assert.Equal(4.5, Model.GetDefaultPhysicalData(ManikinNameEnum.SimBaby).weightKg);
        Assert.Equal(new[] { "Zalrevel.Response.BleedingUpperPortIsVenous" }, Model.GetConfigurationResponses(ManikinNameEnum.SimMan3G));
    }

    [Fact]
    public void RangesResolveManikinSettingsAndDependencies()
    {
        // A null dependency delegate resolves the range from the manikin and its group alone.
        Assert.Equal("0..300 default 80 decimals 0", Range(Model.GetRange(HeartRate, PlatformNameEnum.None, ManikinNameEnum.SimMan3G, null)));
        // The same response resolves to a different range on SimNewB than on SimMan3G.
        Assert.Equal("0..250 default 140 decimals 0", Range(Model.GetRange(HeartRate, PlatformNameEnum.None, ManikinNameEnum.SimNewB, null)));
        // The manikin's own entry wins over its group's.
        Assert.Equal("40..230 default 130 decimals 0", Range(Model.GetRange(HeartRate, PlatformNameEnum.None, ManikinNameEnum.SimBaby, null)));

        // Without a dependent value the amplitude spans 0..100.
        Assert.Equal("0..100 default 50 decimals 1", Range(Model.GetRange(VfibAmplitude, PlatformNameEnum.None, ManikinNameEnum.SimMan3G, null)));
        // Fixing the dependency to FINE narrows the range to 0..50 on SimMan3G and to 0..30 on
        // SimBaby; ASYSTOLE_NOT_AGONAL collapses it to 0..0.
        Assert.Equal("0..50 default 20 decimals 1", Range(Model.GetRange(VfibAmplitude, PlatformNameEnum.None, ManikinNameEnum.SimMan3G, Model.CreateFixedDependendentDelegate("FINE"))));
        Assert.Equal("0..30 default 10 decimals 1", Range(Model.GetRange(VfibAmplitude, PlatformNameEnum.None, ManikinNameEnum.SimBaby, Model.CreateFixedDependendentDelegate("FINE"))));
        Assert.Equal("0..0 default 0 decimals 0", Range(Model.GetRange(VfibAmplitude, PlatformNameEnum.None, ManikinNameEnum.SimMan3G, Model.CreateFixedDependendentDelegate("ASYSTOLE_NOT_AGONAL"))));
    }

    [Fact]
    public void ChoicesComeFromTheDataTheEnumerationsOrTheMaps()
    {
        string defaultValue;
        // LungSounds takes its choices from the enumeration's names, with NORMAL_LUNG_SOUNDS as
        // the default.
        Assert.Equal(LungSoundEnumNames(), Model.GetChoices(AllResponsesEnum.LungSounds, out defaultValue, PlatformNameEnum.None, ManikinNameEnum.SimMan3G));
        Assert.Equal("NORMAL_LUNG_SOUNDS", defaultValue);
        // The Vfib dependency's choices come from the data, in this order.
        Assert.Equal(new[] { "COARSE", "FINE", "ASYSTOLE_NOT_AGONAL" }, Model.GetChoices(AllResponsesEnum.Vfib_DependentOn_Ventricular_Fibrillation, ManikinNameEnum.SimMan3G));
        // A response unsupported on the manikin gives null, not an empty list.
        Assert.Null(Model.GetChoices(LungResistance, ManikinNameEnum.SimBaby));

        // The pupil size map accepts "7" but not "5" on SimMan3G.
        IEnumMap pupils = Model.GetEnumMap(AllResponsesEnum.ZalrevelResponseEyesPupilSize_mm, out defaultValue, ManikinNameEnum.SimMan3G);
        Assert.Equal("NORMAL", defaultValue);
        Assert.True(pupils.ValueExist("7"));
        Assert.False(pupils.ValueExist("5"));
        Assert.True(Model.GetEnumMap(AllResponsesEnum.ZalrevelResponseBleedingUpperPortIsVenous, out defaultValue, ManikinNameEnum.SimMan3G).ValueExist("True"));
        Assert.Equal("NORMAL_LUNG_SOUNDS", Model.GetDefaultValue(AllResponsesEnum.LungSounds, ManikinNameEnum.SimMan3G));
    }

    [Fact]
    public void ValuesAreCheckedAgainstSupportExpressionsChoicesAndRanges()
    {
        // Support is checked first, so an unsupported response reports FeatureNotSupported
        // whatever its value.
        Assert.Equal(CompatibilityStatusEnum.FeatureNotSupported, Model.IsCompatible(LungResistance, PlatformNameEnum.None, ManikinNameEnum.SimBaby, SetTypeEnum.SET, "10", null));
        Assert.Equal(CompatibilityStatusEnum.Compatible, Model.IsCompatible(HeartRate, PlatformNameEnum.None, ManikinNameEnum.SimMan3G, SetTypeEnum.SET, "120", null));
        // 240 lies inside SimMan3G's 0..300, but above SimBaby's own maximum of 230.
        Assert.Equal(CompatibilityStatusEnum.ValueOutOfRange, Model.IsCompatible(HeartRate, PlatformNameEnum.None, ManikinNameEnum.SimBaby, SetTypeEnum.SET, "240", null));
        // A non-numeric value for a numeric response counts as out of range, not as not allowed.
        Assert.Equal(CompatibilityStatusEnum.ValueOutOfRange, Model.IsCompatible(HeartRate, PlatformNameEnum.None, ManikinNameEnum.SimMan3G, SetTypeEnum.SET, "fast", null));
        // A value in braces is an expression; {rand(10)} is reported as the version-5 kind.
        Assert.Equal(CompatibilityStatusEnum.ValueIsExpression, Model.IsCompatible(HeartRate, PlatformNameEnum.None, ManikinNameEnum.SimMan3G, SetTypeEnum.SET, "{HR+10}", null));
        Assert.Equal(CompatibilityStatusEnum.ValueIsVer5Expression, Model.IsCompatible(HeartRate, PlatformNameEnum.None, ManikinNameEnum.SimMan3G, SetTypeEnum.SET, "{rand(10)}", null));
        Assert.Equal(CompatibilityStatusEnum.ValueNotAllowed, Model.IsCompatible(AllResponsesEnum.ZalrevelResponseConvulsions_Enabled, PlatformNameEnum.None, ManikinNameEnum.SimMan3G, SetTypeEnum.SET, "maybe", null));
        // SILENT is not among the lung sound choices, while "Wheezes" is accepted.
        Assert.Equal(CompatibilityStatusEnum.ValueNotAllowed, Model.IsCompatible(AllResponsesEnum.LungSounds, PlatformNameEnum.None, ManikinNameEnum.SimMan3G, SetTypeEnum.SET, "SILENT", null));
        Assert.Equal(CompatibilityStatusEnum.Compatible, Model.IsCompatible(AllResponsesEnum.LungSounds, PlatformNameEnum.None, ManikinNameEnum.SimMan3G, SetTypeEnum.SET, "Wheezes", null));
    }

    [Fact]
    public void DeprecatedResponsesAreReplaced()
    {
        // Both the id and the value are passed by ref; PNEUMOTHORAX_LEFT with "true" becomes the
        // dependent pneumothorax id with value LEFT.
        AllResponsesEnum id = AllResponsesEnum.PNEUMOTHORAX_LEFT;
        string value = "true";
        Assert.True(Model.ReplaceDeprecatedResponses(ref id, ref value));
        Assert.Equal(AllResponsesEnum.PneumoThorax_DependentOn_PneumoThorax_LEFT, id);
        Assert.Equal("LEFT", value);

        // Here only the value is old: NORMAL_BREATH_SOUNDS is replaced by NORMAL_LUNG_SOUNDS.
        id = AllResponsesEnum.LungSounds_DependentOn_Pulmonary_Ventilation;
        value = "NORMAL_BREATH_SOUNDS";
        Assert.True(Model.ReplaceDeprecatedResponses(ref id, ref value));
        Assert.Equal("NORMAL_LUNG_SOUNDS", value);
        // A second call finds nothing deprecated left and returns false.
        Assert.False(Model.ReplaceDeprecatedResponses(ref id, ref value));
        // An old id and value are checked as the id and value that replace them.
        Assert.Equal(CompatibilityStatusEnum.Compatible, Model.IsCompatible(AllResponsesEnum.PNEUMOTHORAX_LEFT, PlatformNameEnum.None, ManikinNameEnum.SimMan3G, SetTypeEnum.SET, "true", null));
        // The replacing id itself refuses the old value "true".
        Assert.Equal(CompatibilityStatusEnum.ValueNotAllowed, Model.IsCompatible(AllResponsesEnum.PneumoThorax_DependentOn_PneumoThorax_LEFT, PlatformNameEnum.None, ManikinNameEnum.SimMan3G, SetTypeEnum.SET, "true", null));
    }
}
