/*
 * Drives the CTG preset view models as the editor's buttons would, and checks the libraries, the
 * setup and the local library they keep. Library builds local or simulation XML, FactoryPresets
 * reads the server library out of the built program, and Setup puts all three into a CtgSetup_VM.
 * The tests call AddToSetup, AddToLocal, RemoveFromLocal and Close in turn, then read back the XML
 * the view model exposes, parsing it again where it must still be a readable library.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ElteNoWPF.Ctg;
using Xunit;
using Zalrevel.ScenarioFileLib;

// WPF does not run under Mono: the view models are driven as the views' buttons and App.xaml.cs
// drive them, and the texts App writes are made here the way App makes them.
public class CtgSetupTests
{
    /// <summary>
    /// Each named pattern gets one parameter, FHR with value 150, so the tests can tell these
    /// patterns from the factory ones; no names gives an empty library.
    /// </summary>
    private static string Library(params string[] names)
    {
        var patterns = new CtgPatterns();
        foreach (var name in names)
        {
            var pattern = new CtgPatternType { Name = name };
            pattern.ParameterCol.Add(new CtgParameterType { Id = "FHR", Value = "150" });
            patterns.PatternCol.Add(pattern);
        }
        return patterns.ToXml();
    }

    // App.GetFactoryPresets reads this resource of the program as the server library.
    private static string FactoryPresets()
    {
        // CtgEditor.exe must sit in the test's base directory, and if the resource name does not
        // match, GetManifestResourceStream returns null and the StreamReader throws.
        var program = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CtgEditor.exe"));
        using (var reader = new StreamReader(program.GetManifestResourceStream("CtgEditor.Resources.ZalrevelCtgPresets.xml")))
            return reader.ReadToEnd();
    }

    private static CtgSetup_VM Setup(string local, string simulation)
    {
        return new CtgSetup_VM("Ctg Preset Library", true) { LocalPatterns = local, LocalPatternFolder = "", ServerPatterns = FactoryPresets(), SimulationPatterns = simulation };
    }

    [Fact]
    public void LibrariesListTheirPresetsAndTheSetupStartsWithTheSimulations()
    {
        var vm = Setup(Library("Mine"), Library("Sim A", "Sim B"));

        Assert.Equal(new[] { "Local", "Server", "Simulation" }, vm.Libraries.Select(l => l.Name));
        Assert.Equal("Mine", vm.Local.Presets.Single().Name);
        Assert.Contains(vm.Server.Presets, p => p.Name == "Late decelerations" && p.ParameterCol.Any(v => v.Id == "FHRVariability" && v.Value == "4"));
        Assert.Equal(new[] { "Sim A", "Sim B" }, vm.SelectedSetup.Patterns.Select(p => p.Name));
        Assert.Empty(Setup("", "").Simulation.Presets);
    }

    [Fact]
    public void ChosenBaselinesAndPatternsGiveTheTextsForBasAndTmp()
    {
        var vm = Setup(Library("Mine"), "");
        vm.Live.BaseLines.Parameters[0].IsSelected = true;
        vm.Live.BaseLines.Parameters[0].Value = 155;
        vm.Live.BaseLines.Parameters[2].IsSelected = true;
        // Server preset 2 is added twice around the local one, and the setup keeps it once: the
        // expected list below has two names, the server one first.
        vm.AddToSetup(vm.Server.Presets[2]);
        vm.AddToSetup(vm.Local.Presets[0]);
        vm.AddToSetup(vm.Server.Presets[2]);

        // Each selected parameter is joined as Id;value| in list order: parameter 0 set to 155 and
        // parameter 2 at its own value give the two entries, and parameter 1, unselected, is left
        // out.
        Assert.Equal("FHR;155|UterineActivity;10|", string.Concat(vm.Live.BaseLines.Parameters.Where(b => b.IsSelected).Select(b => string.Format("{0};{1}|", b.Id, b.ValueString))));
        var tmp = new CtgPatterns();
        foreach (var text in vm.SelectedSetup.GetPatterns())
        {
            var pattern = new CtgPatternType();
            pattern.FromXml(text);
            tmp.PatternCol.Add(pattern);
        }
        var written = new CtgPatterns();
        written.FromXml(tmp.ToXml());
        Assert.Equal(new[] { "Late decelerations", "Mine" }, written.PatternCol.Select(p => p.Name));
        Assert.Equal("150", written.PatternCol[1].ParameterCol[0].Value);
    }

    [Fact]
    public void OnlyAddingAndRemovingChangeTheLocalLibrary()
    {
        string given = Library("Mine");
        var vm = Setup(given, Library("Sim A"));
        // Adding a preset that is already local and removing one that is only on the server change
        // nothing, and the very same string instance is kept.
        vm.AddToLocal(vm.Local.Presets[0]);
        vm.RemoveFromLocal(vm.Server.Presets[0]);
        Assert.Same(given, vm.LocalPatterns);

        vm.AddToLocal(vm.Simulation.Presets[0]);
        vm.RemoveFromLocal(vm.Local.Presets[0]);
        bool closed = false;
        vm.RequestClose += delegate { closed = true; };
        // Close(false) raises RequestClose and leaves IsCancelled false, and the new
        // LocalPatterns, parsed through a fresh Setup, holds only the added simulation preset.
        vm.Close(false);

        Assert.True(closed && !vm.IsCancelled);
        Assert.Equal(new[] { "Sim A" }, Setup(vm.LocalPatterns, "").Local.Presets.Select(p => p.Name));
    }

    [Fact]
    public void CancelGivesTheLocalLibraryBack()
    {
        string given = Library("Mine");
        var vm = new CtgManagePresets_VM(given, FactoryPresets(), "", -1, -1, -1, -1, -10, true, false);
        vm.AddToLocal(vm.Server.Presets[0]);
        // Close(true) marks the view model cancelled and restores the local XML and presets it was
        // given, undoing the AddToLocal.
        vm.Close(true);

        Assert.True(vm.IsCancelled);
        Assert.Equal(given, vm.LocalPatterns);
        Assert.Equal("Mine", vm.Local.Presets.Single().Name);
    }
}
