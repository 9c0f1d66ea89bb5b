using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NetClientLib;
using NetParamLibCS;
using SimulatorLink;
using ElteNoPublic.Startup;
using Zalrevel.Startup;
using Xunit;

// A listener on this machine plays the simulator. The callbacks that the program registers are
// left out: the window test registers the window's.
public class StartupTests : IDisposable
{
    private readonly TcpListener simulator = new TcpListener(IPAddress.Loopback, SimulatorConnection.Port);

    public StartupTests()
    {
        StartupLib.ChangeAutoConnectArgs("127.0.0.1");
    }

    private static void WaitFor(Func<bool> condition)
    {
        // The check polls up to 100 times at 100 ms, about 10 s; the final assert evaluates the
        // condition once more, so a timeout fails the test.
        for (int i = 0; i < 100 && !condition(); i++)
            Thread.Sleep(100);
        Assert.True(condition());
    }

    [Fact]
    public void ConnectsRunsTheAfterStartupDelegateAndTakesTheSimulatorsValues()
    {
        var heartRate = (ParameterDocValue<string>)ParameterMaker.sGet().createServerMirrorParameter("Vitals", "HR", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS);
        StartupLib.SetAfterStartupDelegate(() =>
        {
            NetClientManager.sGet().addOldJobs();
            StartupLib.StartParameterUpdate();
            return true;
        });
        // The listener starts before Startup, so the client's connection waits in the backlog
        // until AcceptTcpClient takes it below.
        simulator.Start();

        Assert.True(StartupLib.Startup(false, false));

        Assert.Equal("127.0.0.1", NetClientManager.sGet().Client.getServerAddress());
        Assert.Equal("127.0.0.1", StartupLib.GetConnectionHostName());
        using (TcpClient client = simulator.AcceptTcpClient())
        using (var writer = new StreamWriter(client.GetStream()))
        {
            // The unknown name comes first, so the test also shows that it does not stop the
            // reading of the HR line after it.
            writer.WriteLine("Vitals/Unknown=1");
            writer.WriteLine("Vitals/HR=72");
            writer.Flush();
            WaitFor(() => heartRate.paramValue == "72");
        }
    }

    [Fact]
    public void StartupFailsWhenNoSimulatorAnswers()
    {
        bool afterStartup = false;
        StartupLib.SetAfterStartupDelegate(() => afterStartup = true);

        // With nothing listening, Startup fails and the after-startup delegate never runs.
        Assert.False(StartupLib.Startup(false, false));
        Assert.False(afterStartup);
    }

    [Fact]
    public void ConnectionCheckReportsALostConnectionAndReconnectsUntilAccepted()
    {
        int lost = 0, restored = 0;
        StartupLib.SetAfterStartupDelegate(() => true);
        // The restored callback answers TRY_AGAIN on its first call and SUCCESS on its second, so
        // reconnecting has to call it twice; lost counts the reported losses.
        StartupLib.SetReconnectDelegates(() => lost++, () => ++restored == 1 ? ConnectionRestoredResult.TRY_AGAIN : ConnectionRestoredResult.SUCCESS);
        simulator.Start();
        Assert.True(StartupLib.Startup(false, false));
        StartupLib.StartConnectionCheck();

        // Closing the accepted connection right away is what the connection check sees as a lost
        // connection.
        simulator.AcceptTcpClient().Close();
        WaitFor(() => restored == 2);
        // The extra wait after success makes sure no further loss or restore calls follow.
        Thread.Sleep(1500);

        Assert.Equal(1, lost);
        Assert.Equal(2, restored);
        Assert.NotNull(NetClientManager.sGet().Client);
    }

    public void Dispose()
    {
        StartupLib.StopConnectionCheck();
        NetClientManager.sGet().terminateClient();
        simulator.Stop();
        StartupLib.ClearAutoConnect();
    }
}
