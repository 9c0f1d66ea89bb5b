using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Dramevan.Storage;
using Xunit;

/// <summary>Recording and the live feed of devices added as the configuration page adds them, through the media engine stand-in.</summary>
public partial class HostTests
{
    private static byte[] Read(Stream stream, int count)
    {
        var bytes = new byte[count];
        for (int at = 0, read; at < count; at += read) if ((read = stream.Read(bytes, at, count - at)) == 0) throw new EndOfStreamException();
        return bytes;
    }

    /// <summary>The next frame of a feed: command and payload.</summary>
    private static Tuple<int, byte[]> Frame(Stream stream)
    {
        var head = BitConverter.ToUInt32(Read(stream, 4), 0);
        return Tuple.Create((int)(head >> 24), Read(stream, (int)(head & 0xFFFFFF)));
    }

    [Fact]
    public void ARecordingOfTheDirectorysCameraIsKeptAsTheSessionsRecording()
    {
        var id = RecorderSession("");
        // The engine's camera as the directory lists it (it looks every 5 s), added as the configuration page posts it.
        var camera = "DeviceType=usb&UsbDeviceId=" + Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes("stand-in-camera")));
        for (int i = 0; i < 30; i++, Thread.Sleep(500))
            using (var create = Send("POST", "Device/Create", camera)) if (create.StatusCode == HttpStatusCode.Found) break;
        var record = "DramevanWebservice/session_record?id=" + id + "&command=";
        Text("POST", record + "start&lic=2");
        Thread.Sleep(2000);
        Text("POST", record + "stop&lic=2");
        Text("POST", "DramevanWebservice/session_close?id=" + id);
        Assert.Contains("\"IsSimulationRunning\":false", Status());

        // The session's activity file, which the viewer's catalog lists, names the camera's recording.
        Assert.Contains("SimulationActivity.xml", Text("GET", "DebriefViewerService/getsimulationactivitycatalog?simulationactivityid=" + id));
        var activity = Text("GET", "DebriefViewerService/getsimulationactivityfile?simulationactivityid=" + id + "&orgpath=SimulationActivity.xml");
        Assert.Contains("<Device Id=\"1\" DeviceName=\"Stand-in camera\" MediaType=\"video\">", activity);
        var recording = activity.Split(new[] { "<File Id=\"" }, StringSplitOptions.None)[1].Substring(0, 36);

        // In the recorded-video page layout: the camera's raw I420 stream, about 2 s of its smallest (320x240) frames.
        var bytes = File.ReadAllBytes(Path.Combine(_site, "App_Data", id.ToString(), "Recordings", recording + ".dramevan"));
        var index = new IndexPage(bytes, 0);
        Assert.Equal(new Guid("30323449-0000-0010-8000-00AA00389B71"), index.StreamDescriptions.Single().Secondary);
        Assert.InRange((index.LastTimeStamp - index.FirstTimeStamp) / 10000, 1500UL, 3000UL);
        var sample = new Sample(bytes, FileDescription.DefaultPageSize + Segment.Length);
        Assert.Equal(new[] { 320 * 240 * 3 / 2, 1 }, new[] { sample.Size, (int)sample.Flags });
        Assert.Equal(index.FirstTimeStamp, sample.Start);
    }

    [Fact]
    public void ASessionWhoseRecordingHasNoEndAndNoFileIsRecoveredWhenTheViewerAsks()
    {
        var id = RecorderSession("");
        Send("POST", "Device/Create", "DeviceType=analogcamera&ChannelPlusOne=1").Dispose();
        var record = "DramevanWebservice/session_record?id=" + id + "&command=";
        Text("POST", record + "start&lic=2");
        // The recording has no end yet, and its file is gone.
        foreach (var file in Directory.GetFiles(Path.Combine(_site, "App_Data", id.ToString(), "Recordings"))) File.Delete(file);
        // The viewer asks before the session has its activity file: recovery writes it, naming the recording.
        Assert.Contains("SimulationActivity.xml", Text("GET", "DebriefViewerService/getsimulationactivitycatalog?simulationactivityid=" + id));
        Assert.Contains("<File Id=", Text("GET", "DebriefViewerService/getsimulationactivityfile?simulationactivityid=" + id + "&orgpath=SimulationActivity.xml"));
        Text("POST", record + "stop&lic=2");
    }

    [Fact]
    public void TheLiveFeedOfADevicesGraphSendsItsFramesUntilItIsStopped()
    {
        NewSession();
        Send("POST", "Device/Create", "DeviceType=analogcamera&ChannelPlusOne=1").Dispose();
        using (var feed = Send("GET", "Feed/LiveSource.ashx?source=&cameraid=1&action=start&id=live"))
        {
            var stream = feed.GetResponseStream();
            // The media type (video, I420), then the engine's grey 640x480 frames behind their 24-byte heads.
            var open = Frame(stream);
            Assert.Equal(1, open.Item1);
            Assert.Equal(Video, new Guid(open.Item2.Take(16).ToArray()));
            var frame = Frame(stream);
            Assert.Equal(2, frame.Item1);
            Assert.Equal(640 * 480 * 3 / 2, BitConverter.ToInt64(frame.Item2, 0));
            Assert.Equal(128, frame.Item2[24]);
            Text("GET", "Feed/LiveSource.ashx?source=&cameraid=1&action=stop&id=live");
            stream.CopyTo(Stream.Null);
        }
    }
}
