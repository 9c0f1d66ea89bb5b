/*
 * Tests drive the scenario editor window through one ScenEdit instance shared by every test in the
 * class. Before each test, the constructor writes the batch-conversion test diagram to a new temp
 * .tcl file and opens it, and Dispose deletes that file. A dialog the window opens is answered by
 * Answer, which must be called before the call that opens the dialog. Results are checked on the
 * form's own state and through Export, which reads the editor's unified-format XML back into a
 * ScenarioFile.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SimMan;
using Xunit;
using Zalrevel.ScenarioFileLib;

// The window's jobs, through the form's own code (built, not shown). A dialog that the window
// opens is answered as a user would: the test changes it, then presses OK or Cancel.
public class WindowTests : IDisposable
{
    /// <summary>
    /// The editor is reused from ScenEdit.Get() when that returns one, and otherwise created here;
    /// being static, it outlives each test instance.
    /// </summary>
    private static readonly ScenEdit Editor = ScenEdit.Get() ?? new ScenEdit();
    /// <summary>
    /// A new GUID for each test instance keeps tests from writing the same scenario file; the "N"
    /// format gives 32 hex digits without dashes.
    /// </summary>
    private readonly string file = Path.Combine(Path.GetTempPath(), "ScenarioEditorWindow" + Guid.NewGuid().ToString("N") + ".tcl");

    public WindowTests()
    {
        File.WriteAllText(file, BatchConversionTests.Diagram);
        // If opening fails, the test fails in its constructor before its body runs.
        Assert.True(Editor.openScenario(file));
    }

    public void Dispose()
    {
        File.Delete(file);
    }

    /// <summary>
    /// Registers a one-shot Application.Idle handler that waits for a visible ScenarioElement
    /// dialog, lets user change it, then clicks the dialog's private button field named by button.
    /// The default is OKButton; pass "theCancelButton" to cancel.
    /// </summary>
    private static void Answer(Action<ScenarioElement> user, string button = "OKButton")
    {
        // Declared null first so the delegate can refer to itself and unsubscribe.
        EventHandler idle = null;
        idle = delegate
        {
            ScenarioElement dialog = Application.OpenForms.OfType<ScenarioElement>().FirstOrDefault(form => form.Visible);
            // Idle events that come before the dialog is visible are ignored, and the handler
            // stays registered.
            if (dialog == null)
                return;
            // Unsubscribing before acting means the dialog is answered only once, even though more
            // idle events fire while it closes.
            Application.Idle -= idle;
            user(dialog);
            ((Button)typeof(ScenarioElement).GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
        };
        Application.Idle += idle;
    }

    private static ScenarioFile Export()
    {
        var scenario = new ScenarioFile();
        // Reading the export back checks what the editor would write, not only its in-memory
        // diagram.
        scenario.FromXml(Editor.ExportUnifiedFormat());
        return scenario;
    }

    private static FrameIconComponent Frame(int number)
    {
        // Frames are looked up by their "Frame_" id; the undo test relies on a removed frame
        // giving null here.
        return Editor.stringToFrameIconComponent("Frame_" + number);
    }

    [Fact]
    public void AnOpenedScenarioShowsItsFramesConnectionsAndName()
    {
        Assert.Equal(3, Editor.panel2.Controls.Count);
        Assert.Equal(3, Editor.theConnections.Count);
        Assert.Equal("CPR", Frame(1).GetDisplayTitle());
        Assert.Equal(Path.GetFileName(file), Editor.Controls.Find("scenarioNameLabel", true).Single().Text);
    }

    [Fact]
    public void TheExportWritesWhatTheBatchConversionWritesAlsoAfterANewFrame()
    {
        Editor.addNewFrame();

        BatchConversionTests.AssertConverted(Export());
    }

    [Fact]
    public void ANewFrameCanBeUndoneAndRedone()
    {
        // The opened diagram holds Frame_0 to Frame_2, so the added frame is Frame_3.
        Assert.Equal("Frame_3", Editor.addNewFrame().nativeID);
        Assert.True(Editor.UndoItems);

        Editor.undoRedoManager.undo();
        Assert.Null(Frame(3));
        Assert.True(Editor.RedoItems);

        Editor.undoRedoManager.redo();
        Assert.NotNull(Frame(3));
    }

    [Fact]
    public void AFramesActionIsChangedInItsDialogOrLeftAsItWasOnCancel()
    {
        // The dialog is filled with new values but cancelled, so frame 0's first action keeps its
        // 120;80 start.
        Answer(dialog => dialog.UnPackAttributes("130;85;-;-;-;"), "theCancelButton");
        Editor.OnActionsClicked(Frame(0));
        Assert.StartsWith("120;80;", ((ActionListObject)Frame(0).actionList[0]).Attributes);

        // The same values are confirmed with OK this time, so they reach the action, the diagram
        // string and the export.
        Answer(dialog => dialog.UnPackAttributes("130;85;-;-;-;"));
        Editor.OnActionsClicked(Frame(0));

        Assert.StartsWith("130;85;", ((ActionListObject)Frame(0).actionList[0]).Attributes);
        Assert.Contains("\tBPAction\t", Editor.createStringFromDiagram());
        Assert.Contains("\t130;85;", Editor.createStringFromDiagram());
        // In the export, the frame with StorageId 1 carries the new first value, 130, as the
        // FSYSTP entry response.
        ExecutionElementType start = Export().EventViews.EventViewCol[0].Frames.ExecutionElementCol.Single(frame => frame.StorageId == 1);
        Assert.Equal("130", start.EntryResponse.Responses.SingleValueResponses.SingleValueResponseCol.First(r => r.Id == Unified.toUnifiedResponseId(Enumerations.AllResponsesEnum.FSYSTP)).NewValue);
    }

    [Fact]
    public void AFramesEventIsChangedInItsDialog()
    {
        Answer(dialog => dialog.UnPackAttributes("VA120"));
        // The event dialog is opened for canvas part 1 of frame 0; VA120 is exported as a single
        // exit with a 120-second timeout condition.
        Editor.OnEventsClicked(Frame(0), Frame(0).getCanvasFromPartNum(1));

        Assert.Equal("VA120", Frame(0).getCanvasFromPartNum(1).OutputAttr);
        ExecutionElementType start = Export().EventViews.EventViewCol[0].Frames.ExecutionElementCol.Single(frame => frame.StorageId == 1);
        Assert.Equal(120u, start.ExitCol.Single().Conditions.ConditionCol.Single().TimeoutCondition.Seconds);
    }

    [Fact]
    public void TheCheckedToolAddsItsActionToTheClickedFrame()
    {
        var airway = (SAPSButton)Editor.Controls.Find("AirwayAction", true).Single();
        // A checked tool turns the next actions click into adding that tool's action to the
        // clicked frame.
        airway.Checked = true;
        Answer(dialog => dialog.UnPackAttributes("1;0;2;2;2;2;2;2;2;2;0;0"));
        Editor.OnActionsClicked(Frame(2));

        // Once the action has been added, the tool is unchecked again.
        Assert.False(airway.Checked);
        var added = (ActionListObject)Frame(2).actionList.Cast<ActionListObject>().Single();
        Assert.Equal("AirwayAction", added.Name);
        // The attributes entered as "1;0;2;..." are stored beginning "1;0;-1;".
        Assert.StartsWith("1;0;-1;", added.Attributes);
        Assert.Contains("\tAirwayAction\t", Editor.createStringFromDiagram());
    }
}
