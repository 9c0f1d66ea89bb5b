using System;
using System.Net;
using Xunit;

/// <summary>The recorder's jobs through the host: recording through the web service and the live session's actions.</summary>
public partial class HostTests
{
    /// <summary>An administrator, recordings in an absolute folder (the free-space check needs its drive) and a session made with that check.</summary>
    private Guid RecorderSession(string command)
    {
        Text("POST", "UpdateDatabase/Update");
        Text("POST", "Account/CreateUser/true", "UserName=anna&Email=a%40b.c&Password=secret1&ConfirmPassword=secret1&Role=Administrator");
        for (var i = 0; i < 2; i++) Text("POST", "Configuration/UpdateServerSettings", "ServerName=s&Days=30&ProcentFreeSpaceLeftOnDisk=10&WorkingDirectory=" + Uri.EscapeDataString(System.IO.Path.Combine(_site, "App_Data")));
        return Guid.Parse(Text("POST", "DramevanWebservice/session_create?caller_id=" + Guid.NewGuid() + "&clientTime=0&checkDiskSpace=true&hostname=h&username=u&command=" + command).Trim('"'));
    }

    private string Status() => Text("GET", "DramevanWebservice/getstatus?filter=");

    [Fact]
    public void RecordingStartedThroughTheWebServiceWithTheRecordersLicenceIsReportedAndStops()
    {
        var id = RecorderSession("");
        var token = Text("GET", "signalr/negotiate?clientProtocol=1.3").Split(new[] { "\"ConnectionToken\":\"" }, StringSplitOptions.None)[1].Split('"')[0];
        var hub = "?transport=longPolling&connectionToken=" + token + "&connectionData=%5B%7B%22name%22%3A%22serverstatushub%22%7D%5D";
        Assert.Contains("\"setRecordingStatus\",\"A\":[true,false,\"h\",\"u\",false,\"\"]", Text("GET", "signalr/connect" + hub));
        var record = "DramevanWebservice/session_record?id=" + id + "&command=";
        // The server holds no licence here: a caller who leaves it to the server (-1) records nothing; the recorder's code (2) starts it.
        Text("POST", record + "start&lic=-1");
        Assert.Equal("false", Text("GET", "SimulationManager/IsRecording"));
        using (var start = Send("POST", record + "start&lic=2")) Assert.Equal(HttpStatusCode.OK, start.StatusCode);
        Assert.Equal("true", Text("GET", "SimulationManager/IsRecording"));
        Assert.Contains("\"IsRecording\":true", Status());
        Assert.Contains("\"ServerStatusHub\",\"M\":\"setRecordingStatus\",\"A\":[true,true,\"h\",\"u\",false,\"" + id + "\"]", Text("POST", "signalr/poll" + hub));
        // A second start, and another session's id, are refused with the service's faults.
        using (var again = Send("POST", record + "start&lic=2")) Assert.Equal(HttpStatusCode.Conflict, again.StatusCode);
        Assert.Contains("does not match the current Session", Text("POST", "DramevanWebservice/session_record?id=" + Guid.NewGuid() + "&command=stop&lic=2"));
        Text("POST", record + "stop&lic=2");
        Assert.Equal("false", Text("GET", "SimulationManager/IsRecording"));
        Text("POST", "DramevanWebservice/session_close?id=" + id);
        Assert.Contains("\"setRecordingStatus\",\"A\":[false,false,\"\",\"\",false,\"" + id + "\"]", Text("POST", "signalr/poll" + hub));
        Assert.Contains("\"IsSimulationRunning\":false", Status());
    }

    [Fact]
    public void TheRecorderPagesAreBehindTheLicenceAndTheirActionsRecordAndCloseTheSession()
    {
        // Opening a session file needs a logged-on user first; with one, every recorder page needs the licence.
        using (var open = Send("GET", "SimViewer/Open?filename=a.ssx")) Assert.StartsWith("/Account/LogOn", open.Headers["Location"]);
        RecorderSession("");
        foreach (var page in new[] { "SimViewer", "SimViewer/New", "SimViewer/Open?filename=a.ssx", "SimulationManager" })
            using (var response = Send("GET", page)) Assert.Equal("/License/AddLicense", response.Headers["Location"]);
        foreach (var action in new[] { "StartRecording", "StopRecording", "DeActivatedAllDevices", "ReCreateFailedDevices", "StartRecording" })
            using (var response = Send("GET", "SimulationManager/" + action)) Assert.Equal("/SimulationManager", response.Headers["Location"]);
        Assert.Equal("true", Text("GET", "SimulationManager/IsRecording"));
        // The recorder's stop video ends the recording and closes the session it started.
        Assert.Equal("true", Text("POST", "SimViewer/StopVideo"));
        Assert.Equal("false", Text("GET", "SimulationManager/IsRecording"));
        Assert.Contains("\"IsSimulationRunning\":false", Status());
        RecorderSession("");
        using (var stop = Send("GET", "SimulationManager/StopSession")) Assert.Equal(HttpStatusCode.Found, stop.StatusCode);
        Assert.Contains("\"IsSimulationRunning\":false", Status());
    }

    [Fact]
    public void ARemoteSessionTakesFilesOutlivesStopVideoAndIsReset()
    {
        var id = RecorderSession("remote");
        using (var about = Send("GET", "DramevanWebservice/about")) Assert.Contains("\"SimViewerName\":\"s\"", new System.IO.StreamReader(about.GetResponseStream()).ReadToEnd());
        using (var alive = Send("POST", "DramevanWebservice/keepalive")) Assert.Equal(HttpStatusCode.OK, alive.StatusCode);
        var put = (HttpWebRequest)WebRequest.Create(_address + "DramevanWebservice/session_add_file?id=" + id + "&file_name=Notes.txt");
        put.Method = "PUT";
        using (var body = new System.IO.StreamWriter(put.GetRequestStream())) body.Write("notes");
        put.GetResponse().Dispose();
        Assert.Contains("Notes.txt", Text("GET", "DebriefViewerService/getsimulationactivitycatalog?simulationactivityid=" + id));
        // The recorder's stop video leaves a session run by a remote caller alone; the caller's reset closes it.
        Text("POST", "SimViewer/StopVideo");
        Assert.Contains("\"IsSimulationRunning\":true", Status());
        Text("POST", "DramevanWebservice/session_reset?caller_id=x&hostname=h&username=u");
        Assert.Contains("\"IsSimulationRunning\":false", Status());
        // A user's layouts are kept per kind.
        var layout = Guid.NewGuid();
        Text("POST", "DramevanWebservice/putSelectedLayout?username=u&id=" + layout + "&type=Viewer");
        Assert.Contains(layout.ToString(), Text("POST", "DramevanWebservice/getSelectedLayout?username=u&type=Viewer"));
        Assert.Contains(Guid.Empty.ToString(), Text("POST", "DramevanWebservice/getSelectedLayout?username=u&type=Debrief"));
    }
}
