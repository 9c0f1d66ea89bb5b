/*
 * Each test plays the simulator. The constructor listens on the simulator port on loopback, lets
 * the NetClientManager singleton connect and keeps a reader and a writer on the accepted socket,
 * so a test reads the lines the console sends and writes the lines it receives. Answer runs a
 * scripted exchange on its own thread for calls that wait for a reply. Dispose ends the client and
 * frees the port for the next test's listener.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using ElteNo;
using ElteNoWPF.EventViews;
using InstructorApplication;
using NetClientLib;
using NetDataLib;
using SimulatorLink;
using Xunit;

// The jobs of the console's dialogs and event views against a listener that plays the simulator
// (run under Xvfb: the dialogs are WinForms).
public class DialogAndEventTests : IDisposable
{
    /// <summary>
    /// Of the first list's four items the hidden one is left out, and PO is left out of ASA's
    /// routes; IV is preselected with a 75 to 500 dose and a factor of 0.001 to its ISO unit.
    /// </summary>
    private const string Scenario =
        "<ScenarioFile Version=\"2\"><EventViews><EventView><Categories><Category>" +
        "<ViewItems><ViewItem><Event Id=\"Zalrevel.Event.Cough\"/></ViewItem>" +
        "<ViewItem><BoolEvent Id=\"Zalrevel.Event.Intubation\" AutoSetTo=\"true\"/></ViewItem>" +
        "<ViewItem><DrugEvent Id=\"Zalrevel.Drug.ASA\"><DrugAdmin RouteEnumId=\"PO\" IncludeInView=\"false\"><DoseOrRate DefaultValue=\"1\" MinValue=\"1\" MaxValue=\"2\"/></DrugAdmin>" +
        "<DrugAdmin RouteEnumId=\"IV\" IncludeInView=\"true\" PreselectInView=\"true\"><Concentration ConcentrationValue=\"100\" DividendUnit=\"mg\" DivisorUnit=\"ml\"/>" +
        "<DoseOrRate DefaultValue=\"300\" DisplayDecimals=\"0\" MinValue=\"75\" MaxValue=\"500\" IsRelativePatientWeight=\"false\" ConversionFactorToISO=\"0.001\"/></DrugAdmin></DrugEvent></ViewItem>" +
        "<ViewItem IncludeInView=\"false\"><Event Id=\"Zalrevel.Event.Hidden\"/></ViewItem></ViewItems>" +
        "<ViewItems><ViewItem><IntEvent Id=\"Zalrevel.Event.Compressions\" PreselectedValue=\"30\" MinValue=\"1\" MaxValue=\"100\"/></ViewItem></ViewItems>" +
        "</Category></Categories></EventView></EventViews></ScenarioFile>";

    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, SimulatorConnection.Port);
    private readonly TcpClient simulator;
    private readonly StreamReader fromClient;
    private readonly StreamWriter toClient;

    public DialogAndEventTests()
    {
        // The listener must run before connect, and AcceptTcpClient then blocks until that
        // connection arrives.
        listener.Start();
        NetClientManager.sGet().connect("127.0.0.1");
        simulator = listener.AcceptTcpClient();
        fromClient = new StreamReader(simulator.GetStream());
        // AutoFlush sends each written line at once, each ending in a bare line feed.
        toClient = new StreamWriter(simulator.GetStream()) { AutoFlush = true, NewLine = "\n" };
    }

    /// <summary>Answers each of the client's requests in turn, checking what it asked.</summary>
    private Thread Answer(params string[] requestsAndAnswers)
    {
        // The pairs run in order: the even entry is the request expected next and the odd one is
        // the line written back; the caller joins the thread before checking its results.
        var thread = new Thread(() =>
        {
            for (int i = 0; i < requestsAndAnswers.Length; i += 2)
            {
                Assert.Equal(requestsAndAnswers[i], fromClient.ReadLine());
                toClient.WriteLine(requestsAndAnswers[i + 1]);
            }
        });
        thread.Start();
        return thread;
    }

    [Fact]
    public void EventsComeFromTheScenarioAndTriggeredOnesReachTheSimulator()
    {
        var view = new EventsView_VM { XML = Scenario };
        Assert.Equal(new[] { "Zalrevel.Event.Cough", "Zalrevel.Event.Intubation", "Zalrevel.Drug.ASA", "Zalrevel.Event.Compressions" }, view.Events.Select(e => e.Id));
        // The correct treatment is numbered and checkable; the related events are not.
        Assert.Equal(new[] { 1, 2, 3, 0 }, view.Events.Select(e => e.Key));

        Event_VM occurred = null;
        // The handler keeps the event and, when it is auto-set, registers it, which sends its
        // value to the simulator.
        view.EventOccurred += e => { occurred = e; if (e.AutoSet) e.RegisterEvent(); };
        Assert.False(view.TriggerEvent("Zalrevel.Event.Unknown"));
        Assert.True(view.TriggerEvent("Zalrevel.Event.Intubation"));
        Assert.True(occurred.IsChecked);
        // Intubation's AutoSetTo is true, so it goes out as a value event with the value true.
        Assert.Equal("@valueEventOccurred=Zalrevel.Event.Intubation|true", fromClient.ReadLine());

        view.IsDynamicView = true;
        // Once the view is dynamic, the checked event is expected out of the visible list.
        Assert.DoesNotContain(occurred, view.VisibleEvents);
    }

    [Fact]
    public void ADrugEventOffersTheRoutesOfItsViewAndGivesTheDoseInItsIsoUnit()
    {
        var drug = (ValueEvent_Drug_VM)ValueEventFactory.Parse(new EventsView_VM { XML = Scenario }.Events[2].Xml);
        // Only IV is offered, since PO's DrugAdmin is excluded from the view.
        Assert.Equal(new[] { "IV" }, drug.Routes.Select(r => r.Route));
        Assert.False(drug.StopAdmin);

        drug.SelectedRoute.Dose = 600;
        Assert.False(drug.Accept());
        // 600 is above the 500 maximum, and the error is expected to name 75.
        Assert.Contains("75", drug.Error);
        drug.SelectedRoute.Dose = 300;
        Assert.True(drug.Accept());
        drug.RegisterEvent();
        // The dose goes out in its ISO unit, 300 × 0.001 = 0.3, next to the shown "300 mg" from
        // DisplayDecimals 0 and the concentration's mg.
        Assert.Equal("@drugEventOccurred=Zalrevel.Drug.ASA|IV|0.3|300 mg|0", fromClient.ReadLine());
    }

    [Fact]
    public void AValueEventKeepsItsRangeAndClosesOnlyOnAValidValue()
    {
        ValueEvent_VM value = ValueEventFactory.Parse(new EventsView_VM { XML = Scenario }.Events[3].Xml);
        int closed = 0;
        // RequestClose returns bool; the handler counts the calls and always answers true.
        value.RequestClose += () => ++closed > 0;
        Assert.Equal("30", value.Value);
        value.Value = "101";
        Assert.False(value.Accept());
        value.Value = "2.5";
        // 2.5 is in range but not an integer, so it is refused like 101.
        Assert.False(value.Accept());
        value.Value = "100";
        Assert.True(value.Accept());
        // Only the accepted 100, the inclusive maximum, raised RequestClose.
        Assert.Equal(1, closed);
        Assert.True(value.Result);
    }

    [Fact]
    public void TheCommentDialogPostsTheCommentAndCloses()
    {
        var dialog = new AddCommentDialog();
        dialog.SetPresetComment("Late  intubation\r\nsecond line");
        var comment = dialog.Controls.OfType<CommentControl>().Single();
        comment.Post();
        // The line break turns into spaces so the comment fits one protocol line, while the double
        // space is kept.
        Assert.Equal("@comment=NOTSET|Late  intubation  second line", fromClient.ReadLine());
        Assert.Equal(DialogResult.OK, dialog.DialogResult);
    }

    [Fact]
    public void EveryAddCommentOpensTheDialogAndSendsItsComment()
    {
        // As the console does it: the dialog it keeps is shown again, closed by each post.
        using (var owner = new Form())
        {
            AddCommentDialog dialog = null;
            foreach (string text in new[] { "Late intubation", "Second attempt" })
            {
                // The first pass opens with no dialog; later passes hand the kept one back to be
                // shown again.
                dialog = AddCommentDialog.Open(dialog, owner, text);
                Assert.True(dialog.Visible);
                dialog.Controls.OfType<CommentControl>().Single().Post();
                Assert.Equal("@comment=NOTSET|" + text, fromClient.ReadLine());
            }
        }
    }

    [Fact]
    public void AMessageDialogAnswersTheRememberedButtonUntilTheChoicesAreCleared()
    {
        DisableableMessage.SaveButton("quitendsession", 2);
        ICustomMessageDialog dialog = CustomMessageDialog.Create("quitendsession", false);
        dialog.SetupButtons("Quit", "Quit without debriefing?", "Cancel", "", "Quit", "", "", "", "", "");
        // The dialog is expected to answer Button2, the choice saved for this key.
        Assert.True(dialog.ShowDialog());
        Assert.Equal(CustomDialogResult.Button2, dialog.DialogResult);
        DisableableMessage.ClearAllChoices();
        Assert.Null(DisableableMessage.GetButton("quitendsession"));
    }

    [Fact]
    public void TechnicalAlertsFromTheSimulatorReachTheHistoryAndOnlyTheSwitchedOnOnesPopUp()
    {
        ConfigureClientWarning.InitializeClientWarningManager();
        var history = new ClientWarningListForm(null);
        history.Init();
        NetClientManager.sGet().startParameterUpdate();
        // startParameterUpdate lets the client read what the simulator sends; the loop below pumps
        // the window's messages for at most 100 × 50 ms = 5 s.
        toClient.WriteLine("@technicalAlert=Compressor leak");
        // The alert is posted to the window's thread, which takes it as it pumps its messages.
        for (int i = 0; i < 100 && !history.Alerts.Any(); i++)
        {
            Thread.Sleep(50);
            Application.DoEvents();
        }
        Assert.Equal(new[] { "Compressor leak" }, history.Alerts);

        var configure = new ConfigureClientWarning();
        configure.Init();
        Assert.True(ConfigureClientWarning.PopsUp("Compressor leak"));
        ((CheckedListBox)configure.Controls[0]).SetItemChecked(0, false);
        // Unchecking the first item and saving switches the alert's pop-up off.
        configure.Save();
        Assert.False(ConfigureClientWarning.PopsUp("Compressor leak"));
        ((CheckedListBox)configure.Controls[0]).SetItemChecked(0, true);
        // The pop-up is switched back on and saved, leaving the setting as it was found.
        configure.Save();
    }

    [Fact]
    public void CalibrationStatisticsAndSavedSessionsWorkThroughTheSimulatorsRequests()
    {
        string session = Path.Combine(Path.GetTempPath(), "case.ssx");
        File.WriteAllText(session, "S");
        // The requests must come in this order: calibration, then statistics with an empty
        // argument, then an upload to SavedSessions followed by loading it.
        Thread answers = Answer(
            "?calibrate IVFlowMeter", "?calibrate zero 12",
            "?manikinStatistics ", "?manikinStatistics compressions=12;ventilations=3",
            "?uploadFile SavedSessions/case.ssx|Uw==", "?uploadFile",
            "?loadSession SavedSessions/case.ssx", "?loadSession");

        var wizard = new FlowMeterCalibrationWizard();
        wizard.InitCalibration();
        wizard.Calibrate();
        var statistics = new StatisticsDialog();
        statistics.Reload();
        var open = new openSavedSessionDialog();
        // A session is restored only once the program has started.
        Assert.False(open.Open(session));
        openSavedSessionDialog.AllowRestore();
        // After AllowRestore, Open uploads the file and loads it; the script holds one upload
        // only, so the refused Open is expected to send nothing.
        Assert.True(open.Open(session));

        // The join makes every scripted exchange finish before the results are checked.
        answers.Join();
        Assert.Equal("Calibrated. zero 12", wizard.Status);
        // The statistics answer is split at ';' into lines.
        Assert.Equal(new[] { "compressions=12", "ventilations=3" }, statistics.Lines);
        File.Delete(session);
    }

    [Fact]
    public void AMediaTransferStopsAtTheFirstFileTheSimulatorRefuses()
    {
        string a = Path.GetTempFileName(), b = Path.GetTempFileName(), c = Path.GetTempFileName();
        Thread answers = Answer(
            "?uploadFile Media/" + Path.GetFileName(a) + "|", "?uploadFile",
            "?uploadFile Media/" + Path.GetFileName(b) + "|", "?uploadFile !disk full");
        // b's answer starts with '!', which the transfer reports as its failure; c is never asked
        // for, since the script ends there.
        string failed = MediaTransferManager.get().Transfer(new[] { a, b, c });
        answers.Join();
        Assert.Equal(Path.GetFileName(b) + ": uploadFile failed: disk full", failed);
        foreach (string file in new[] { a, b, c })
            File.Delete(file);
    }

    public void Dispose()
    {
        // Stopping the listener frees the fixed port for the next test's constructor.
        NetClientManager.sGet().terminateClient();
        simulator.Close();
        listener.Stop();
    }
}
