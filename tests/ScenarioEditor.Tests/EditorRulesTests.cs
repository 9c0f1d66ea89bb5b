/*
 * All tests share one ScenEdit form held in a static field. The conversion test reuses
 * BatchConversionTests.Diagram with a changed or removed version line. The element tests unpack an
 * attribute string, write it into a new ResponseGroupType and inspect the responses. The undo test
 * builds a small diagram on the shared form, removes part of it by hand, and undoes the removal.
 */
using System.Linq;
using SimMan;
using Xunit;
using Zalrevel.ScenarioFileLib;

// The rules the conversion rests on, run in the editor's own form (one per test run).
public class EditorRulesTests
{
    /// <summary>
    /// An editor already returned by Get is reused; only when Get gives null is a new one made.
    /// </summary>
    private static readonly ScenEdit Editor = ScenEdit.Get() ?? new ScenEdit();

    [Fact]
    public void ScenariosOfThisOrAnOlderVersionPassTheConverterUnchanged()
    {
        // A lower version (4.2) and a missing version line must both come back as the same text.
        string older = BatchConversionTests.Diagram.Replace("5.0", "4.2");
        string unversioned = BatchConversionTests.Diagram.Replace("# CodeGenVersion: 5.0\n", "");

        Assert.Equal(older, new SimManVersionConverter(Editor).convert(older, true));
        Assert.Equal(unversioned, new SimManVersionConverter(Editor).convert(unversioned, true));
    }

    [Fact]
    public void TheBloodPressureActionWritesOnlyTheChoicesItWasGiven()
    {
        ScenarioElement action = ScenEdit.getScenarioElement("BPAction");
        // The four fields that are not "-" (110, 70, 6, G) give four responses; G is written as
        // the unified form of true.
        action.UnPackAttributes("110;70;6;G;-;");
        var group = new ResponseGroupType();
        action.writeToUnifiedFormat(group);

        var values = group.Responses.SingleValueResponses.SingleValueResponseCol.ToDictionary(r => r.Id, r => r.NewValue);
        Assert.Equal("110", values[Unified.toUnifiedResponseId(Enumerations.AllResponsesEnum.FSYSTP)]);
        Assert.Equal("6", values[Unified.toUnifiedResponseId(Enumerations.AllResponsesEnum.FKRTLO)]);
        Assert.Equal(Unified.toUnifiedString(true), values[Unified.toUnifiedResponseId(Enumerations.AllResponsesEnum.FAUSGA)]);
        // A flat line left unchanged ("-") writes no response.
        Assert.Equal(4, values.Count);
    }

    [Fact]
    public void APulseStrengthLeftUnchangedOnASimBabyWritesNoResponse()
    {
        RuntimeModeController.SetRunningMode(RuntimeModeController.RuntimeMode.SIMBABY);
        try
        {
            ScenarioElement action = ScenEdit.getScenarioElement("PulseStrengthAction");
            // With every field "-", Responses stays null instead of an empty collection.
            action.UnPackAttributes("-;-;-;-");
            var group = new ResponseGroupType();
            action.writeToUnifiedFormat(group);

            Assert.Null(group.Responses);
        }
        finally
        {
            // The running mode is static, so it is restored in finally, where a failed assert
            // cannot skip it.
            RuntimeModeController.SetRunningMode(RuntimeModeController.RuntimeMode.SIMMAN);
        }
    }

    [Fact]
    public void UndoBringsBackARemovedFrameWithItsEventAndConnection()
    {
        // The shared editor is cleared, so frames or connections from earlier tests do not clash
        // with these names.
        Editor.deleteCurrentDiagram();
        FrameIconComponent start = Editor.createFrame("Frame_0", 20, 20);
        FrameIconComponent next = Editor.createFrame("Frame_1", 240, 20);
        MyCanvas output = next.getCanvasFromPartNum(1);
        output.OutputType = "Text";
        output.OutputText = "Wheezing heard";
        Editor.addConnection(new Connection(start, next, 1, 1, false));

        UndoRedoManager undo = Editor.undoRedoManager;
        // The composite records the connection and the frame as one undo step; the test then
        // removes both by hand, so a single undo must bring both back.
        undo.startComposite();
        undo.addConnectionToComposite((Connection)Editor.theConnections[0]);
        undo.addFrameToComposite(next);
        undo.finishComposite();
        Editor.theConnections.Clear();
        Editor.panel2.Controls.Remove(next);
        undo.undo();

        // The frame is looked up again by name, and Assert.Same checks that the restored
        // connection points at that restored object and not at a copy.
        FrameIconComponent restored = Editor.stringToFrameIconComponent("Frame_1");
        Assert.Equal("Wheezing heard", restored.getCanvasFromPartNum(1).OutputText);
        Assert.Same(restored, ((Connection)Editor.theConnections.Cast<Connection>().Single()).destComponent);
        Assert.True(Editor.RedoItems);
    }
}
