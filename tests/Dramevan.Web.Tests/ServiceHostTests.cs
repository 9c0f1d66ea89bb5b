/*
 * Two tests drive the site's two web services over HTTP through the shared HostTests helpers: Send
 * gives the response for its status and headers, Text its body, NewSession a session id on the
 * factory settings and Status the status JSON. The first test checks content types, an address in
 * another case, the player's bodiless JSON call and the error statuses. The second records with
 * nothing configured, then closes a session whose uploaded activity file names a recording.
 */
using System;
using System.IO;
using System.Net;
using Xunit;

/// <summary>The web services as their callers meet them: JSON answers, error statuses, the factory working folder, a session that names its recording.</summary>
public partial class HostTests
{
    [Fact]
    public void TheServicesAnswerJsonAtTheirOldAddressesInAnyCaseAndRefuseWhatTheyCannotRead()
    {
        var id = NewSession();
        using (var catalog = Send("GET", "DebriefViewerService/getsimulationactivitycatalog?simulationactivityid=" + id)) Assert.StartsWith("application/json", catalog.ContentType);
        // The player's call: the old address in its case, a JSON content type and no body.
        var post = (HttpWebRequest)WebRequest.Create(_address + "DramevanWebService/getSelectedLayout?username=u&type=Viewer");
        post.Method = "POST";
        post.ContentType = "application/json";
        post.ContentLength = 0;
        // No Viewer layout is expected for u here, so the answer is the empty GUID as a JSON
        // string, quotes included.
        using (var layout = post.GetResponse()) Assert.Equal("\"" + Guid.Empty + "\"", new StreamReader(layout.GetResponseStream()).ReadToEnd());
        // A caller_id that is no GUID cannot be read, so the call is refused with 400 rather than
        // making a session.
        using (var bad = Send("POST", "DramevanWebservice/session_create?caller_id=not-a-guid&clientTime=0&checkDiskSpace=false&hostname=h&username=u&command=")) Assert.Equal(HttpStatusCode.BadRequest, bad.StatusCode);
        using (var bad = Send("GET", "DebriefViewerService/getsimulationactivitycatalog?simulationactivityid=zzz")) Assert.Equal(HttpStatusCode.BadRequest, bad.StatusCode);
        // An operation the service lacks answers 404, unlike the 400 of a known operation whose
        // arguments fail to parse.
        using (var unknown = Send("POST", "DramevanWebservice/nosuchoperation")) Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
    }

    [Fact]
    public void WithTheFactorySettingsASessionRecordsAndOneWhoseActivityNamesItsRecordingCloses()
    {
        var id = NewSession();
        Text("POST", "DramevanWebservice/session_record?id=" + id + "&command=start&lic=2");
        Assert.Contains("\"IsRecording\":true", Status());
        Text("POST", "DramevanWebservice/session_record?id=" + id + "&command=stop&lic=2");
        Text("POST", "DramevanWebservice/session_close?id=" + id);
        // A session whose SimulationActivity.xml names a recording of the server's device.
        Text("POST", "Account/CreateUser/true", "UserName=anna&Email=a%40b.c&Password=secret1&ConfirmPassword=secret1&Role=Administrator");
        // The activity file below names Device Id 1, meant as this device.
        Text("POST", "Device/Create", "DeviceType=analogcamera&ChannelPlusOne=1");
        // session_create answers a JSON string, so the quotes are trimmed before the id goes into
        // addresses.
        var named = Text("POST", "DramevanWebservice/session_create?caller_id=" + Guid.NewGuid() + "&clientTime=0&checkDiskSpace=false&hostname=h&username=u&command=").Trim('"');
        var put = (HttpWebRequest)WebRequest.Create(_address + "DramevanWebservice/session_add_file?id=" + named + "&file_name=SimulationActivity.xml");
        put.Method = "PUT";
        using (var body = new StreamWriter(put.GetRequestStream()))
            body.Write("<Simulation Created=\"2020-01-01T00:00:00Z\" Active=\"true\"><SimulationName>s</SimulationName><Description /><Recordings><Device Id=\"1\"><Files><File Id=\"" + Guid.NewGuid() + "\" Start=\"0\" End=\"0\" /></Files></Device></Recordings></Simulation>");
        put.GetResponse().Dispose();
        // The File Id is a fresh GUID that no recording carries; closing must still answer 200 and
        // end the session.
        using (var close = Send("POST", "DramevanWebservice/session_close?id=" + named)) Assert.Equal(HttpStatusCode.OK, close.StatusCode);
        Assert.Contains("\"IsSimulationRunning\":false", Status());
    }
}
