/*
 * Exercises CapabilitiesViewModel over the data a default ManikinCapabilitiesModel holds.
 * ViewModel builds the object without running its constructor, sets the private
 * manikinCapabilities field by reflection and then invokes the private Initialize. The field is
 * set first so that Initialize has data to read. The tests then set Manikin, Group, Filter,
 * FilterText and SelectedResponse and read the lists the view model derives from them.
 */
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using ManikinCapabilitiesEditor;
using Xunit;
using Zalrevel.ManikinCapabilitiesHelper;

// WPF does not run under Mono: the view model is made without its constructor (which opens a file
// dialog) and given the shipped capabilities, as the constructor does when no file is chosen.
public class CapabilitiesViewModelTests
{
    private static CapabilitiesViewModel ViewModel()
    {
        // GetUninitializedObject runs no constructor or field initializer, leaving every field at
        // its default.
        var viewModel = (CapabilitiesViewModel)FormatterServices.GetUninitializedObject(typeof(CapabilitiesViewModel));
        typeof(CapabilitiesViewModel).GetField("manikinCapabilities", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(viewModel, new ManikinCapabilitiesModel());
        typeof(CapabilitiesViewModel).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, null);
        return viewModel;
    }

    [Fact]
    public void ListsShowTheManikinsGroupsAndResponsesOfTheData()
    {
        CapabilitiesViewModel viewModel = ViewModel();

        Assert.Equal("All", viewModel.ManikinList.Last());
        Assert.Equal(new[] { "Adults", "Infants", "SimPadSystem" }, viewModel.GroupList);
        Assert.Contains("Ecg.HeartRate_bpm", viewModel.SelectableResponseList);
        Assert.Equal("1.0", viewModel.DataVersion);

        viewModel.Manikin = "SimBaby";
        Assert.Equal(new[] { "Infants", "SimPadSystem" }, viewModel.MembersGroupsList);
        // A response the selected manikin does not support is left out of the list; the
        // Unsupported filter below shows it alone.
        Assert.DoesNotContain(viewModel.ResponseList, r => r.Id == "Airway.LungResistanceLeft_Percent");
        var heartRate = viewModel.ResponseList.Single(r => r.Id == "Ecg.HeartRate_bpm");
        Assert.Equal("130", heartRate.DefaultValue);
        // Supported values read as a range in the form "min - max".
        Assert.Equal("40 - 230", heartRate.SupportedValues);

        viewModel.Group = "Adults";
        Assert.Equal(new[] { "SimMan3G", "SimManALS" }, viewModel.MembersGroupsList);
    }

    [Fact]
    public void FiltersSelectTheRowsShown()
    {
        CapabilitiesViewModel viewModel = ViewModel();
        viewModel.Manikin = "SimBaby";

        viewModel.Filter = CapabilitiesViewModel.FilterEnum.Unsupported;
        Assert.Equal(new[] { "Airway.LungResistanceLeft_Percent" }, viewModel.ResponseList.Select(r => r.Id));

        viewModel.Filter = CapabilitiesViewModel.FilterEnum.All;
        // The filter text "vfib" matches VfibAmplitude_Percent, whose "Vfib" is capitalised.
        viewModel.FilterText = "vfib";
        var amplitude = viewModel.ResponseList.Single(r => r.Id.EndsWith("VfibAmplitude_Percent"));
        Assert.Equal("Vfib_DependentOn_Ventricular_Fibrillation", amplitude.DependsOn);
        // DependencyChoiceMap gives the supported range for each choice of the response it depends
        // on.
        Assert.Equal("0 - 30", amplitude.DependencyChoiceMap["FINE"]);

        viewModel.FilterText = "";
        viewModel.SelectedResponse = "Ecg.HeartRate_bpm";
        // Selecting a response switches ShowMode to Response, where the rows list that response
        // for each manikin with that manikin's own default.
        Assert.Equal(CapabilitiesViewModel.ShowModeEnum.Response, viewModel.ShowMode);
        Assert.Contains(viewModel.ResponseList, r => r.Manikin == "SimNewB" && r.DefaultValue == "140");
    }
}
