using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;
using Zalrevel.ScenarioFileLib;

// The editor's form and dialogs are WinForms objects: the tests share its one instance and the
// static services, so they run one at a time, on the test's X display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The conversion the legacy content converter asks for: ScenarioEditor.exe started in batch mode
// on a legacy scenario package, as a child process.
public class BatchConversionTests : IDisposable
{
    // Three frames: Frame_0 sets the blood pressure and leaves on "CPR started" for Frame_1, which
    // sets SpO2 and leaves on the scenario's custom event "Wheezing heard" for Frame_2.
    internal const string Diagram =
        "# CodeGenVersion: 5.0\n" +
        "#BeginSavedDiagram\n#FrameIconComponents\n" +
        "#FrameIconComponent\tFrame_0\t20\t20\nTitle\tStart\nSize\t160\t86\n" +
        "Action\tBPAction\tBP 120/80\t\t120;80;-;-;-;\n" +
        "Output\t1\tCPREvent\tB\t\tCPR started\t\t\n#EndFrame\n" +
        "#FrameIconComponent\tFrame_1\t240\t20\nTitle\tCPR\nSize\t160\t86\n" +
        "Action\tVitalSignsAction\tSpO2 92\t\t92;\n" +
        "Output\t1\tText\t\t\tWheezing heard\t\t\n#EndFrame\n" +
        "#FrameIconComponent\tFrame_2\t460\t20\nTitle\tEnd\nSize\t160\t68\n#EndFrame\n" +
        "#EndFrameIconComponents\n" +
        "#CustomEvents\n#Wheezing heard\n#EndCustomEvents\n" +
        "#Connections\nFrame_0\tFrame_1\t1\tLine\nFrame_1\tFrame_2\t1\tLine\n#EndConnections\n" +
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
        var frames = scenario.EventViews.EventViewCol[0].Frames.ExecutionElementCol.ToDictionary(frame => frame.StorageId);
        Assert.Equal(new uint[] { 1, 2, 3 }, frames.Keys.OrderBy(id => id));
        Func<uint, string, string> value = (frame, id) => frames[frame].EntryResponse.Responses.SingleValueResponses.SingleValueResponseCol.Single(r => r.Id == id).NewValue;
        Assert.Equal("120", value(1, Enumerations.AllResponsesEnumToString(Enumerations.AllResponsesEnum.FSYSTP)));
        Assert.Equal("92", value(2, Enumerations.AllResponsesEnumToString(Enumerations.AllResponsesEnum.SpO2)));
        // The connections are the frames' exits, on the events of their outputs.
        ExitType exit = frames[2].ExitCol.Single();
        Assert.Equal(3u, exit.TargetStorageId);
        Assert.Equal("Zalrevel.Event.Wheezing heard", exit.Conditions.ConditionCol.Single().EventCondition.EventId);
        Assert.Equal(2u, frames[1].ExitCol.Single().TargetStorageId);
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
