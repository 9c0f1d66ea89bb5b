/*
 * Drives DirectoryGraph through creation, format selection, recording and shutdown, and checks
 * both the device call order it produces and the success flags it reports. The created list
 * collects the creation callback's flags. Synchronized reports whether an action queued on the
 * graph runs within a time limit, which the tests use to see that no device work is left pending.
 * Record collects the flags that setRecording reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DirectoryLib;
using dramevan;
using dramevanWorkerManager.Media;
using Xunit;

// DirectoryGraph over the test's own device, reached through GraphFactory as 025 reaches it.
public class DirectoryGraphTests
{
    /// <summary>
    /// xUnit builds a new test class instance for each test, so the device and the created list
    /// start empty every time.
    /// </summary>
    private readonly TestDevice device = new TestDevice();
    private readonly List<bool> created = new List<bool>();

    /// <summary>
    /// A quality setting is stored on the camera as its qualitysetting property. A null device
    /// falls back to the test device, so only the test that calls the factory directly passes no
    /// device.
    /// </summary>
    private IGraph Create(string qualitySetting = null, IDirectoryDevice directoryDevice = null)
    {
        var camera = new Camera();
        if (qualitySetting != null)
            camera.setProperty("qualitysetting", qualitySetting);
        return GraphFactory.CreateGraph(camera, (g, success) => created.Add(success), directoryDevice ?? device);
    }

    private static bool Synchronized(IGraph graph, int milliseconds)
    {
        var done = new ManualResetEvent(false);
        // Synchronize runs on a pool thread so that a graph holding it back cannot block the test;
        // WaitOne returns false when done is not set in time.
        Task.Run(() => graph.Synchronize(() => done.Set()));
        return done.WaitOne(milliseconds);
    }

    private static List<bool> Record(IGraph graph, bool start, string path = "/tmp/x.mp4")
    {
        var reported = new List<bool>();
        // Device-backed recordings pass a null source to the callback.
        graph.setRecording(start, Guid.NewGuid(), path, (MediaSource g, bool success) =>
        {
            Assert.Null(g);
            reported.Add(success);
        });
        return reported;
    }

    [Fact]
    public void WithoutAQualitySettingTheDeviceIsActivated()
    {
        IGraph graph = Create();

        // Without a quality setting no SelectFormat call is made.
        Assert.Equal(new[] { "Activate", "EndActivate" }, device.Calls);
        Assert.Equal(new[] { true }, created);
        Assert.False(graph.getError());
    }

    [Fact]
    public void TheNamedQualityRangeIsSelectedBeforeActivation()
    {
        device.Ranges.Add(TestDevice.Range("Low", 320, 240));
        device.Ranges.Add(TestDevice.Range("High", 1280, 720));

        // "HIGH" selects the range named "High", and "low" selects "Low" further down, so range
        // names match regardless of case.
        Create("HIGH");

        // A range whose minimum and maximum are equal is passed as both bounds, here 1280x720.
        Assert.Equal(new[] { "SelectFormat 1280x720-1280x720", "EndSelectFormat", "Activate", "EndActivate" }, device.Calls);
        Assert.Equal(new[] { true }, created);
    }

    [Fact]
    public void AQualitySettingThatNamesNoRangeFailsCreation()
    {
        device.Ranges.Add(TestDevice.Range("Low", 320, 240));

        var graph = Create("medium");

        // When no range matches, no device call is made, creation reports false and nothing is
        // left pending.
        Assert.Empty(device.Calls);
        Assert.Equal(new[] { false }, created);
        Assert.True(Synchronized(graph, 5000));
    }

    [Fact]
    public void AFailedFormatSelectionIsNotFollowedByActivation()
    {
        device.Ranges.Add(TestDevice.Range("Low", 320, 240));
        device.FailOnEnd.Add("SelectFormat");

        IGraph graph = Create("low");

        // EndSelectFormat throws, so Activate never begins.
        Assert.Equal(new[] { "SelectFormat 320x240-320x240", "EndSelectFormat" }, device.Calls);
        Assert.Equal(new[] { false }, created);
        Assert.True(Synchronized(graph, 5000));
    }

    [Fact]
    public void AFailedActivationFailsCreationAndFreesTheGraph()
    {
        device.FailOnEnd.Add("Activate");

        IGraph graph = Create();

        Assert.Equal(new[] { false }, created);
        Assert.True(Synchronized(graph, 5000));
    }

    [Fact]
    public void WithoutADeviceCreationFailsAndTheGraphReportsIt()
    {
        var graph = GraphFactory.CreateGraph(new Camera(), (g, success) => created.Add(success), null);

        Assert.Equal(new[] { false }, created);
        Assert.True(graph.getError());
        graph.getStatusMessage(out string message);
        Assert.Equal("Device not connected", message);
    }

    [Fact]
    public void OperationsWaitForThePendingDeviceCallback()
    {
        // Hold keeps the Activate completion queued, so creation reports nothing yet and the
        // queued action cannot run within 300 ms.
        device.Hold = true;
        IGraph graph = Create();

        Assert.Empty(created);
        Assert.False(Synchronized(graph, 300));

        // Release runs the queued completion on the test thread, which ends activation and reports
        // success.
        device.Release();

        Assert.Equal(new[] { true }, created);
        Assert.True(Synchronized(graph, 5000));
    }

    [Fact]
    public void RecordingStartsInANewFolderAndStops()
    {
        IGraph graph = Create();
        string folder = Path.Combine(Path.GetTempPath(), "dramevan-" + Guid.NewGuid().ToString("N"));
        string file = Path.Combine(folder, "session", "camera.mp4");
        try
        {
            Assert.Equal(new[] { true }, Record(graph, true, file));
            // The nested session folder exists once the start has been reported.
            Assert.True(Directory.Exists(Path.Combine(folder, "session")));
            Assert.Equal(new[] { true }, Record(graph, false));
            // The first two calls are Activate and EndActivate, so the recording calls start at
            // index 2.
            Assert.Equal(new[] { "StartRecording " + file, "EndStartRecording", "StopRecording", "EndStopRecording" }, device.Calls.GetRange(2, 4));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void AFailedStartIsReportedAndFreesTheGraph()
    {
        device.FailOnEnd.Add("StartRecording");
        IGraph graph = Create();

        Assert.Equal(new[] { false }, Record(graph, true));
        Assert.True(Synchronized(graph, 5000));
    }

    [Fact]
    public void AfterShutdownStartIsIgnoredAndStopReportsFailure()
    {
        IGraph graph = Create();
        graph.Shutdown(null);
        int calls = device.Calls.Count;

        // After shutdown a start gets no report at all and a stop reports false, and neither
        // reaches the device.
        Assert.Empty(Record(graph, true));
        Assert.Equal(new[] { false }, Record(graph, false));
        Assert.Equal(calls, device.Calls.Count);
    }

    [Fact]
    public void ShutdownStopsThenDeactivatesOnce()
    {
        IGraph graph = Create();
        int completed = 0;

        graph.Shutdown(() => completed++);
        graph.Shutdown(() => completed++);

        // The second Shutdown adds no device calls, yet both completion actions run.
        Assert.Equal(new[] { "StopRecording", "EndStopRecording", "Deactivate", "EndDeactivate" }, device.Calls.GetRange(2, 4));
        Assert.Equal(6, device.Calls.Count);
        Assert.Equal(2, completed);
    }

    [Fact]
    public void ShutdownDeactivatesEvenWhenNothingWasRecording()
    {
        IGraph graph = Create();
        // The End calls of both shutdown steps throw, and deactivation is still attempted and
        // completion still reported.
        device.FailOnEnd.Add("StopRecording");
        device.FailOnEnd.Add("Deactivate");
        bool completed = false;

        graph.Shutdown(() => completed = true);

        Assert.Contains("EndDeactivate", device.Calls);
        Assert.True(completed);
    }

    [Fact]
    public void ShutdownCompletesWhenDeactivationCannotStart()
    {
        IGraph graph = Create();
        // Beginning Deactivate throws, yet shutdown completes and the graph is left free.
        device.ThrowOnBegin.Add("Deactivate");
        bool completed = false;

        graph.Shutdown(() => completed = true);

        Assert.True(completed);
        Assert.True(Synchronized(graph, 5000));
    }

    [Fact]
    public void ShutdownThatCannotStopThrowsAfterCompleting()
    {
        IGraph graph = Create();
        device.ThrowOnBegin.Add("StopRecording");
        bool completed = false;

        // The exception from beginning StopRecording reaches the caller only after the completion
        // action has run.
        Assert.Throws<InvalidOperationException>(() => graph.Shutdown(() => completed = true));

        Assert.True(completed);
        Assert.True(Synchronized(graph, 5000));
    }

    [Fact]
    public async Task DisposeWaitsForAShutdownCompletedFromAnotherThread()
    {
        IGraph graph = Create();
        // Hold is set after creation, so only the shutdown calls are held. The releaser frees
        // StopRecording and then Deactivate, 200 ms apart, while Dispose blocks the test thread.
        device.Hold = true;
        var releaser = Task.Run(() =>
        {
            Thread.Sleep(200);
            device.Release();
            Thread.Sleep(200);
            device.Release();
        });

        graph.Dispose();

        // Dispose returns only after deactivation has ended.
        Assert.Equal("EndDeactivate", device.Calls[device.Calls.Count - 1]);
        await releaser;
    }
}
