/*
 * Drives the client library against a loopback listener that takes the simulator's place. The
 * constructor starts the listener, has the shared client connect to it and keeps a reader and a
 * writer on the accepted socket. Dispose terminates the client, then closes the socket and
 * listener, so the next test can bind the same port again. Tests write simulator lines such as
 * "list/name=value" or "list/name" to the client and read back the lines the client writes. They
 * poll with WaitFor wherever the effect of an incoming line shows up only later.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NetClientLib;
using NetCommonLib;
using NetParamLibCS;
using SimulatorLink;
using Zalrevel.Startup;
using Xunit;

// The tests share the simulator's port and the client's parameters, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A listener on this machine plays the simulator: it sends values, events and answers, and reads
// what the client writes.
public class SimulatorLinkTests : IDisposable
{
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, SimulatorConnection.Port);
    private readonly TcpClient simulator;
    private readonly StreamReader fromClient;
    private readonly StreamWriter toClient;

    public SimulatorLinkTests()
    {
        listener.Start();
        // The listener is already started, so this connection is queued and AcceptTcpClient, which
        // blocks until a client arrives, picks it up on the next line.
        NetClientManager.sGet().connect("127.0.0.1");
        simulator = listener.AcceptTcpClient();
        fromClient = new StreamReader(simulator.GetStream());
        // AutoFlush sends every WriteLine at once, and NewLine makes each line end in a single
        // line feed rather than the platform default.
        toClient = new StreamWriter(simulator.GetStream()) { AutoFlush = true, NewLine = "\n" };
    }

    /// <summary>
    /// The result is cast with as, so a parameter of another kind comes back as null rather than
    /// throwing; the first test relies on that to check each parameter's kind with NotNull.
    /// </summary>
    private static T Mirror<T>(string list, string name, ParameterType type = ParameterType.SIMULATION) where T : ParameterDoc
    {
        return ParameterMaker.sGet().createServerMirrorParameter(list, name, type, SendBehavior.SEND_AS_IS) as T;
    }

    /// <summary>
    /// Polls up to 100 times at 50 ms, about five seconds, then asserts once more so that a
    /// condition still false fails the test.
    /// </summary>
    private static void WaitFor(Func<bool> condition)
    {
        for (int i = 0; i < 100 && !condition(); i++)
            Thread.Sleep(50);
        Assert.True(condition());
    }

    [Fact]
    public void ParametersHaveTheKindsTheirCallersUseAndMirrorValuesAndEventsBothWays()
    {
        var pause = Mirror<ParameterDocEventBool>("CL", "Pause Simulation");
        var runningMode = Mirror<ParameterDocValue<int>>("CL", "executerRunningMode");
        var disableUpload = Mirror<ParameterDocValue<bool>>("CL", "SAPS_DisableDebriefUpload");
        var filesReady = Mirror<ParameterDocEvent>("CL", "SAPS_debriefFilesReady");
        var centiSeconds = Mirror<ParameterVariableInteger>("CL", "centiSeconds", ParameterType.VARIABLE);
        var restored = Mirror<ParameterDocValue<string>>("PBML", "SAPS_restoredManikinStatus");
        Assert.All(new object[] { pause, runningMode, disableUpload, filesReady, centiSeconds, restored }, Assert.NotNull);
        Assert.Equal("", restored.paramValue);
        Assert.Same(pause, Mirror<ParameterDoc>("CL", "Pause Simulation"));

        int pauseChanges = 0, ready = 0;
        pause.AddValueListener((s, e) => pauseChanges++);
        filesReady.AddEventListener((s, e) => ready++);
        NetClientManager.sGet().addOldJobs();
        NetClientManager.sGet().startParameterUpdate();
        toClient.WriteLine("CL/Pause Simulation=true");
        toClient.WriteLine("CL/executerRunningMode=1");
        toClient.WriteLine("CL/centiSeconds=1200");
        toClient.WriteLine("CL/SAPS_debriefFilesReady");
        // The event is the last line written, so once it has arrived the value lines sent before
        // it are checked without further waits; this relies on the lines being handled in the
        // order sent.
        WaitFor(() => ready == 1);
        Assert.True(pause.paramValue);
        // Only the incoming true counts as a change of pause.
        Assert.Equal(1, pauseChanges);
        Assert.Equal(1, runningMode.paramValue);
        Assert.Equal(1200, centiSeconds.paramValue);

        // What the simulator sent is not sent back; what the client writes or triggers is.
        runningMode.paramValue = 0;
        disableUpload.paramValue = true;
        pause.TriggerEvent(null, null);
        // Lines arrive in the order of the writes and the trigger above: a value as
        // list/name=value, an event as list/name with no value.
        Assert.Equal("CL/executerRunningMode=0", fromClient.ReadLine());
        Assert.Equal("CL/SAPS_DisableDebriefUpload=true", fromClient.ReadLine());
        Assert.Equal("CL/Pause Simulation", fromClient.ReadLine());
    }

    [Fact]
    public void RequestsTakeTheSimulatorsAnswerAndFailOnItsRefusal()
    {
        string local = Path.GetTempFileName();
        // Each request waits for its answer, so this thread expects the three requests in exactly
        // the order the main thread makes them below.
        var answers = new Thread(() =>
        {
            Assert.Equal("?downloadFile CurrentSession/EventLog.xml", fromClient.ReadLine());
            // The answer repeats the request word and carries the file's bytes in Base64; these
            // bytes are what the later ReadAllText check expects in the local file.
            toClient.WriteLine("?downloadFile " + Convert.ToBase64String(new byte[] { 60, 76, 62 }));
            Assert.Equal("?registeredClients ", fromClient.ReadLine());
            // The test expects an unrecognised name such as Unknown to become ClientType.OTHER,
            // and duplicates to be kept in order.
            toClient.WriteLine("?registeredClients INSTRUCTOR;PATIENT_MONITOR;INSTRUCTOR;Unknown");
            Assert.Equal("?downloadFile missing.xml", fromClient.ReadLine());
            // A "!" after the request word is a refusal, which the test expects
            // downloadFileAndWait to raise as IOException.
            toClient.WriteLine("?downloadFile !no such file");
        });
        answers.Start();

        NetClientManager.sGet().downloadFileAndWait("CurrentSession/EventLog.xml", local);
        ClientType[] clients = NetClientManager.sGet().getRegisteredClientInfos().Select(c => c.ClientType).ToArray();
        Exception refused = Record.Exception(() => NetClientManager.sGet().downloadFileAndWait("missing.xml", local));

        // Joining first ensures the answering thread has read and checked every request before the
        // results are asserted.
        answers.Join();
        Assert.Equal("<L>", File.ReadAllText(local));
        Assert.Equal(new[] { ClientType.INSTRUCTOR, ClientType.PATIENT_MONITOR, ClientType.INSTRUCTOR, ClientType.OTHER }, clients);
        Assert.IsType<IOException>(refused);
        File.Delete(local);
    }

    [Fact]
    public void ConnectionArgumentsNameTheHostThePatientMonitorConnectsTo()
    {
        StartupLib.ChangeAutoConnectArgs("simulator-host");
        try
        {
            Assert.Equal("Connect:simulator-host", StartupLib.GetConnectionArguments());
        }
        finally
        {
            // The stored arguments are cleared in finally so they do not carry into later tests,
            // even when the assert fails.
            StartupLib.ClearAutoConnect();
        }
    }

    public void Dispose()
    {
        // The client is terminated before its socket is closed, and the listener is stopped last,
        // freeing the fixed port for the next test's constructor.
        NetClientManager.sGet().terminateClient();
        simulator.Close();
        listener.Stop();
    }
}
