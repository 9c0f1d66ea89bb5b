/*
 * Hosts a fresh copy of the site for each test and checks it over HTTP. xUnit creates a new class
 * instance per test, so each test gets its own `SiteHost` and cookie container, and `Dispose`
 * tears the site down afterwards. `Send` issues requests that keep cookies, do not follow
 * redirects and return error responses instead of throwing; `Text` reads a response's body. The
 * tests cover licence redirects, the database migration, the session web service with export and
 * upload, PDF reports, the administrator's pages and comments delivered through SignalR.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

/// <summary>The host tests, each against a site of its own.</summary>
public partial class HostTests : IDisposable
{
    /// <summary>
    /// Created with the instance, so the site starts before the test body runs.
    /// </summary>
    private readonly SiteHost _siteHost = new SiteHost();
    private string _site => _siteHost.Site;
    private string _address => _siteHost.Address;

    public void Dispose()
    {
        _siteHost.Dispose();
    }

    /// <summary>
    /// Shared by all of one test's `Send` calls, so a log-on persists across requests; `Upload`
    /// does not use it.
    /// </summary>
    private readonly CookieContainer _cookies = new CookieContainer();

    private HttpWebResponse Send(string method, string path, string form = null)
    {
        var request = (HttpWebRequest)WebRequest.Create(_address + path);
        request.Method = method;
        // Tests check 302 answers and their `Location` headers directly.
        request.AllowAutoRedirect = false;
        request.Timeout = 120000;
        request.CookieContainer = _cookies;
        if (form != null)
        {
            request.ContentType = "application/x-www-form-urlencoded";
            using (var body = new StreamWriter(request.GetRequestStream())) body.Write(form);
        }
        else if (method == "POST") request.ContentLength = 0;
        // `HttpWebRequest` throws on 4xx and 5xx answers. The filter returns those responses so
        // tests can check codes such as 409 and 500. Failures with no response, such as a timeout,
        // still throw.
        try { return (HttpWebResponse)request.GetResponse(); }
        catch (WebException ex) when (ex.Response != null) { return (HttpWebResponse)ex.Response; }
    }

    [Fact]
    public void ServesALicensedPageTheMigrationAndTheSessionService()
    {
        // The start page is behind the licence check: with no hardware id it goes to the licence pages.
        using (var page = Send("GET", ""))
        {
            // Without a hardware id, the licence check redirects the start page.
            Assert.Equal(HttpStatusCode.Found, page.StatusCode);
            Assert.Equal("/License/AddLicense", page.Headers["Location"]);
        }

        // The update-database page applies the migration to the new database in the site's App_Data.
        using (var update = Send("POST", "UpdateDatabase/Update"))
        {
            var answer = new StreamReader(update.GetResponseStream()).ReadToEnd();
            Assert.Contains("\"Updated\":true", answer);
            Assert.Contains("\"PercentCompleted\":100", answer);
        }
        Assert.True(File.Exists(Path.Combine(_site, "App_Data", "dramevan.db")));

        // The REST service at its extension-less address answers with a new session id.
        using (var session = Send("POST", "DramevanWebservice/session_create?caller_id=" + Guid.NewGuid() + "&clientTime=0&checkDiskSpace=false&hostname=h&username=u&command="))
        {
            Assert.Equal(HttpStatusCode.OK, session.StatusCode);
            var text = new StreamReader(session.GetResponseStream()).ReadToEnd();
            // The service answers with a JSON string, so the quotes are trimmed before parsing.
            var id = Guid.Parse(text.Trim('"'));
            // The debrief viewer's catalog lists the new session's files.
            Assert.Contains("SimulationActivity.xml", Text("GET", "DebriefViewerService/getsimulationactivitycatalog?simulationactivityid=" + id));
            // Exported as .ssx: the download completes as a zip with the session's files.
            string export;
            // The export start names its job in the `Session-id` header; the download then posts
            // that id back.
            using (var start = Send("POST", "Simulation/Export/" + id, "exportSelect=ssx")) export = start.Headers["Session-id"];
            using (var download = Send("POST", "Simulation/ExportDownload", "sessionId=" + export))
            using (var zip = new MemoryStream())
            {
                download.GetResponseStream().CopyTo(zip);
                // "PK" is the start of a zip file's signature.
                Assert.Equal("PK", System.Text.Encoding.ASCII.GetString(zip.ToArray(), 0, 2));
                // Entry names are stored uncompressed in a zip, so a plain text search finds them.
                Assert.Contains("SimulationActivity.xml.cy9", System.Text.Encoding.ASCII.GetString(zip.ToArray()));
            }
        }
        // A second caller is refused while the session runs, with the service's own fault.
        using (var other = Send("POST", "DramevanWebservice/session_create?caller_id=" + Guid.NewGuid() + "&clientTime=0&checkDiskSpace=false&hostname=h&username=u&command="))
            Assert.Equal(HttpStatusCode.Conflict, other.StatusCode);
        // The site's start ran to its last step, which loads the media engine: the engine notes it in the log folder.
        Assert.Contains("media engine initialized", File.ReadAllText(Path.Combine(_site, "App_Data", "Logs", "dramevanWorkerManager.log")));
    }

    private HttpWebResponse Upload(string name, byte[] file)
    {
        // Sends the raw bytes as the body with the name in `X-File-Name`, without the cookie
        // container.
        var request = (HttpWebRequest)WebRequest.Create(_address + "SsxImport/UploadFile");
        request.Method = "POST";
        request.AllowAutoRedirect = false;
        request.Headers["X-File-Name"] = name;
        using (var body = request.GetRequestStream()) body.Write(file, 0, file.Length);
        try { return (HttpWebResponse)request.GetResponse(); }
        catch (WebException ex) when (ex.Response != null) { return (HttpWebResponse)ex.Response; }
    }

    private Guid NewSession()
    {
        Text("POST", "UpdateDatabase/Update");
        // Run after the migration; the quoted answer is trimmed as in the test above.
        var id = Guid.Parse(Text("POST", "DramevanWebservice/session_create?caller_id=" + Guid.NewGuid() + "&clientTime=0&checkDiskSpace=false&hostname=h&username=u&command=").Trim('"'));
        Text("GET", "DebriefViewerService/getsimulationactivitycatalog?simulationactivityid=" + id); // writes the session's files
        return id;
    }

    [Fact]
    public void AFileThatIsNotAnArchiveIsRefusedAndAddsNoSession()
    {
        Text("POST", "UpdateDatabase/Update");
        // A body that is not an archive gives a 500, and the search then still counts 0 sessions.
        using (var bad = Upload("bad.ssx", System.Text.Encoding.ASCII.GetBytes("not an archive"))) Assert.Equal(HttpStatusCode.InternalServerError, bad.StatusCode);
        Assert.Contains("0 sessions, page 1 of 1", Text("POST", "Simulation/AdvancedSearch", "SimulationName="));
    }

    [Fact]
    public void TheReportOfASessionComesBackAsAPdf()
    {
        using (var report = Send("GET", "Report/Get/" + NewSession() + "?filterLevel=Basic&clientUTCOffset=00:00:00"))
        {
            Assert.Equal("application/pdf", report.ContentType);
            // "%PDF" is the opening of every PDF file.
            Assert.Equal("%PDF", new StreamReader(report.GetResponseStream()).ReadToEnd().Substring(0, 4));
        }
    }

    [Fact]
    public void AnAdministratorSeesTheDeviceListTheStatusPageAndTheServerSettings()
    {
        var id = NewSession();
        Text("POST", "Account/CreateUser/true", "UserName=anna&Email=a%40b.c&Password=secret1&ConfirmPassword=secret1&Role=Administrator");
        Assert.Contains("<table class=\"grid\" id=\"devices\">", Text("GET", "Device"));
        // The status page lists the session created just before.
        Assert.Contains("<td>" + id + "</td>", Text("GET", "Status"));
        // The settings form comes back with what was wrong; the configuration page itself is behind the licence.
        Assert.Contains("is not valid for Days", Text("POST", "Configuration/UpdateServerSettings", "ServerName=s&Days=x"));
        using (var page = Send("GET", "Configuration")) Assert.Equal("/License/AddLicense", page.Headers["Location"]);
    }

    [Fact]
    public void AnAdministratorSeesTheCommentRoleAboutHelpDebugAndTestPages()
    {
        var id = NewSession();
        Text("POST", "Account/CreateUser/true", "UserName=anna&Email=a%40b.c&Password=secret1&ConfirmPassword=secret1&Role=Administrator");
        Assert.Contains("Version <span id=\"version\">", Text("GET", "About"));
        Assert.Contains("<h2>Help</h2>", Text("GET", "About/Help"));
        Assert.Contains("ServerConfig", Text("GET", "Debug"));
        Assert.Contains("id=\"serverConfig\"", Text("GET", "Debug/ServerConfig"));
        Assert.Contains("<td id=\"sessionId\">" + id, Text("GET", "Test"));
        Assert.Contains("id=\"roles\"", Text("GET", "ParticipantRole"));
        Assert.Contains("signalr/hubs", Text("GET", "Comment"));
        Assert.Contains("proxies['commentsHub']", Text("GET", "signalr/hubs"));
    }

    [Fact]
    public void ACommentPostedWhileRecordingReachesAConnectedClient()
    {
        Text("POST", "UpdateDatabase/Update");
        Text("POST", "Account/CreateUser/true", "UserName=anna&Email=a%40b.c&Password=secret1&ConfirmPassword=secret1&Role=Administrator");
        // Recordings go to an absolute folder (the free-space check needs its drive): the first save keeps the default.
        for (var i = 0; i < 2; i++) Text("POST", "Configuration/UpdateServerSettings", "ServerName=s&Days=30&ProcentFreeSpaceLeftOnDisk=10&WorkingDirectory=" + Uri.EscapeDataString(Path.Combine(_site, "App_Data")));
        NewSession();
        // Starting the recording answers with a redirect.
        using (var start = Send("GET", "SimulationManager/StartRecording")) Assert.Equal(HttpStatusCode.Found, start.StatusCode);
        // Takes the text after `"ConnectionToken":"` up to the next quote.
        var token = Text("GET", "signalr/negotiate?clientProtocol=1.3").Split(new[] { "\"ConnectionToken\":\"" }, StringSplitOptions.None)[1].Split('"')[0];
        var query = "?transport=longPolling&connectionToken=" + token + "&connectionData=%5B%7B%22name%22%3A%22commentshub%22%7D%5D";
        // The first long poll delivers the current recording state, true because recording was
        // started.
        Assert.Contains("setRecordingStatus\",\"A\":[true]", Text("GET", "signalr/connect" + query));
        // Hub calls go as URL-escaped JSON naming the hub (H), method (M), arguments (A) and an
        // increasing call id (I); `SetupGroup` is sent before `Send`.
        Text("POST", "signalr/send" + query, "data=" + Uri.EscapeDataString("{\"H\":\"commentshub\",\"M\":\"SetupGroup\",\"A\":[],\"I\":0}"));
        Text("POST", "signalr/send" + query, "data=" + Uri.EscapeDataString("{\"H\":\"commentshub\",\"M\":\"Send\",\"A\":[\"anna\",\"well done\",\"Positive\"],\"I\":1}"));
        // The poll returns what the hub pushed after the connect, including the posted comment.
        var poll = Text("POST", "signalr/poll" + query);
        Assert.Contains("\"M\":\"addNewMessageToPage\"", poll);
        Assert.Contains("\"anna\",\"well done\",\"Positive\"", poll);
    }

    private string Text(string method, string path, string form = null)
    {
        // Reads the whole body and disposes the response, error answers included.
        using (var response = Send(method, path, form)) return new StreamReader(response.GetResponseStream()).ReadToEnd();
    }

    [Fact]
    public void ANewUserMeetsTheLicencePagesCreatesAUserLogsOnAndSearchesTheArchive()
    {
        // The licence pages show, and a key is refused: this machine has no hardware id.
        Assert.Contains("name=\"LicenseKey\"", Text("GET", "License/AddLicense"));
        // The key is refused because this machine has no hardware id.
        Assert.Contains("validation-summary-errors", Text("POST", "License/AddLicense", "LicenseKey=ABCD-EFGH"));
        // Before the update exactly one migration is pending.
        Assert.Contains("Pending: <span id=\"pending\">1", Text("GET", "UpdateDatabase"));
        Text("POST", "UpdateDatabase/Update");
        Assert.Contains("jQuery", Text("GET", "js"));

        // The first user is an administrator, logged on at once; he lists the users, logs off and on.
        Assert.Equal("{\"success\":true,\"login\":true}", Text("POST", "Account/CreateUser/true", "UserName=anna&Email=a%40b.c&Password=secret1&ConfirmPassword=secret1&Role=Administrator"));
        Assert.Contains("<td>anna</td><td>Administrator</td>", Text("GET", "Account"));
        using (var off = Send("GET", "Account/LogOff")) Assert.Equal(HttpStatusCode.Found, off.StatusCode);
        Assert.Contains("incorrect", Text("POST", "Account/LogOn", "UserName=anna&Password=wrong"));
        Assert.Equal("{\"success\":true}", Text("POST", "Account/LogOn", "UserName=anna&Password=secret1"));

        // The archive's search form and pager; the archive list itself stays behind the licence.
        var archive = Text("POST", "Simulation/AdvancedSearch", "SimulationName=x");
        Assert.Contains("id=\"advancedSearch\"", archive);
        Assert.Contains("0 sessions, page 1 of 1", archive);
        // The archive list itself redirects to the licence page, unlike the search form above.
        using (var list = Send("GET", "Simulation/Index?query=x")) Assert.Equal("/License/AddLicense", list.Headers["Location"]);
    }
}
