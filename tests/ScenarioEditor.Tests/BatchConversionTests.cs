using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using SimMan;
using Xunit;
using Zalrevel.ScenarioFileLib;

// The editor's form and dialogs are WinForms objects: the tests share its one instance and the
// static services, so they run one at a time, on the test's X display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The conversion the legacy content converter asks for: ScenarioEditor.exe started in batch mode
// on a legacy scenario package, as a child process.
public class BatchConversionTests : IDisposable
{
    // Three frames: Frame_0 sets the blood pressure and leaves after 90 s of CPR (the CPR timer)
    // for Frame_1, which sets SpO2 and the lung and heart sounds and leaves for Frame_2 on the
    // scenario's custom event "Wheezing heard" or on the drug "Epinephrine".
    internal const string Diagram =
        "# CodeGenVersion: 5.0\n" +
        "#BeginSavedDiagram\n#FrameIconComponents\n" +
        "#FrameIconComponent\tFrame_0\t20\t20\nTitle\tStart\nSize\t160\t86\n" +
        "Action\tBPAction\tBP 120/80\t\t120;80;-;-;-;\n" +
        "Output\t1\tCPREvent\tA90\t\tCPR 90 s\t\t\n#EndFrame\n" +
        "#FrameIconComponent\tFrame_1\t240\t20\nTitle\tCPR\nSize\t160\t86\n" +
        "Action\tVitalSignsAction\tSpO2 92\t\t92;\n" +
        "Action\tSoundAction\tSounds\t\t7;4;3;0;-;-;-;-\n" +
        "Output\t1\tText\t\t\tWheezing heard\t\t\n" +
        "Output\t2\tText\t\t\tEpinephrine\t\t\n#EndFrame\n" +
        "#FrameIconComponent\tFrame_2\t460\t20\nTitle\tEnd\nSize\t160\t68\n#EndFrame\n" +
        "#EndFrameIconComponents\n" +
        "#CustomEvents\n#Wheezing heard\n#EndCustomEvents\n" +
        "#Connections\nFrame_0\tFrame_1\t1\tLine\nFrame_1\tFrame_2\t1\tLine\nFrame_1\tFrame_2\t2\tLine\n#EndConnections\n" +
        "#EndSavedDiagram\n";

    private readonly string folder = Path.Combine(Path.GetTempPath(), "ScenarioEditorTests" + Guid.NewGuid().ToString("N"));

    public BatchConversionTests()
    {
        Directory.CreateDirectory(folder);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    private string Convert(string scenarioText)
    {
        string file = Path.Combine(folder, "case.tmp.converting..sce");
        using (var package = new ZipArchive(File.Create(file), ZipArchiveMode.Create))
        using (var writer = new StreamWriter(package.CreateEntry("scenario.tcl").Open()))
            writer.Write(scenarioText);
        var info = new ProcessStartInfo("mono", "ScenarioEditor.exe convertMode=UNIFIED batchMode=true openfile=\"" + file + "\" autoConvert=true")
        {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            UseShellExecute = false
        };
        using (Process editor = Process.Start(info))
        {
            bool ended = editor.WaitForExit(60000);
            if (!ended)
                editor.Kill();
            Assert.True(ended, "The editor did not end");
        }
        return file;
    }

    [Fact]
    public void ALegacyScenarioBecomesAUnifiedScenarioPackage()
    {
        string file = Convert(Diagram);

        var scenario = new ScenarioFile();
        using (ZipArchive package = ZipFile.OpenRead(Path.Combine(folder, "case.tmp.converting..scx")))
        {
            Assert.Contains(package.Entries, entry => entry.Name == "ScenarioInfo.xml");
            using (Stream xml = package.GetEntry("Scenario.xml").Open())
                scenario.FromXmlStream(xml);
        }
        Assert.False(File.Exists(file + ".errlog"));
        AssertConverted(scenario);
    }

    /// <summary>The unified form of Diagram, as the batch conversion and the window's export write it.</summary>
    internal static void AssertConverted(ScenarioFile scenario)
    {
        EventViewType view = scenario.EventViews.EventViewCol[0];
        // Frames 1-3, and the frame that starts the CPR timer, each with an id of its own.
        var frames = view.Frames.ExecutionElementCol.ToDictionary(frame => frame.StorageId);
        Assert.Equal(4, frames.Count);
        Assert.Equal(new uint[] { 1, 2, 3 }, frames.Keys.OrderBy(id => id).Take(3));
        Assert.Equal(Unified.CPR_TIMER, frames.Values.Last().EntryResponse.Responses.TimerVariableResponses.SingleValueResponseCol.Single().Id);
        Func<uint, Enumerations.AllResponsesEnum, string> value = (frame, id) => frames[frame].EntryResponse.Responses.SingleValueResponses.SingleValueResponseCol.Single(r => r.Id == Unified.toUnifiedResponseId(id)).NewValue;
        Assert.Equal("120", value(1, Enumerations.AllResponsesEnum.FSYSTP));
        Assert.Equal("92", value(2, Enumerations.AllResponsesEnum.SpO2));
        Assert.Equal("PleuralRub", value(2, Enumerations.AllResponsesEnum.AuscultationAction_LeftChestResult));
        Assert.Equal("DiastolicMurmur", value(2, Enumerations.AllResponsesEnum.AuscultationAction_HeartResult));
        // The connections are the frames' exits, on the events of their outputs: each names the
        // event as the event view offers it.
        Assert.Equal(2u, frames[1].ExitCol.Single().TargetStorageId);
        Assert.Equal(90u, frames[1].ExitCol.Single().Conditions.ConditionCol.Single().TimeoutCondition.Seconds);
        Assert.All(frames[2].ExitCol, exit => Assert.Equal(3u, exit.TargetStorageId));
        string[] events = frames[2].ExitCol.Select(exit => exit.Conditions.ConditionCol.Single().EventCondition.EventId).ToArray();
        Assert.Equal(new[] { "Zalrevel.Event.Custom.Wheezing heard", "Zalrevel.Drug.EPINEPHRINE" }, events);
        Assert.Contains(view.Categories.CategoryCol.SelectMany(c => c.ViewItemsCol).SelectMany(items => items.ViewItemCol), item => item.ChoiceSelectedElement == "DrugEvent" && item.DrugEvent.Id == events[1]);
    }

    [Fact]
    public void ARefusedScenarioLeavesTheReasonInTheErrorLog()
    {
        string file = Convert(Diagram.Replace("5.0", "9.1"));

        Assert.False(File.Exists(Path.Combine(folder, "case.tmp.converting..scx")));
        string log = File.ReadAllText(file + ".errlog");
        Assert.StartsWith("<Message>", log);
        Assert.Contains("9.1", log);
    }
}
