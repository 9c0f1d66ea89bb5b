/*
 * Drives the administrator's pages of the running site over HTTP, as the other half of the partial
 * `HostTests` class, using its `Send` and `Text` helpers and its cookie container. Each test first
 * calls `AsAdministrator`, so later requests carry that log-on cookie. The tests then work through
 * several areas: custom, analog and USB devices; a forgotten password mailed through a small SMTP
 * listener run inside the test; the rules for deleting users and for token log-on; refusal of
 * administrative requests once logged off; and the error log with its file download.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>Devices, accounts and the error log, through the host as an administrator reaches them.</summary>
public partial class HostTests
{
    /// <summary>
    /// Order matters: the migration must run before any user can be stored. The `/true` segment
    /// makes the new user log on at once, so the cookie lands in `_cookies` for every later request
    /// of the test.
    /// </summary>
    private void AsAdministrator()
    {
        Text("POST", "UpdateDatabase/Update");
        Text("POST", "Account/CreateUser/true", "UserName=anna&Email=a%40b.c&Password=secret1&ConfirmPassword=secret1&Role=Administrator");
    }

    [Fact]
    public void ACustomDeviceIsFoundAddedUpdatedAndDeleted()
    {
        AsAdministrator();
        Assert.Contains("value=\"rtspcamera.xml\" /> RTSP camera", Text("GET", "DeviceFinder/FindCustomDevices"));
        // Redirects are not followed, so a successful create is seen as its `Location` header.
        using (var add = Send("POST", "Device/Create", "DeviceType=customdevice&Filename=rtspcamera.xml")) Assert.Equal("/Configuration", add.Headers["Location"]);
        Assert.Contains("No custom devices to add", Text("GET", "DeviceFinder/FindCustomDevices"));
        Assert.Contains("could not be added", Text("POST", "Device/Create", "DeviceType=unknown"));

        // The list is sent back as the page's form has it, with a new address.
        var page = Text("GET", "Device");
        var fields = Regex.Matches(page, "<input (?:type=\"\\w+\" )?name=\"(Device[^\"]+)\" value=\"([^\"]*)\"").Cast<Match>()
            .Concat(Regex.Matches(page, "<select name=\"(Device[^\"]+)\">.*?<option value=\"([^\"]*)\" selected").Cast<Match>())
            .Select(m => m.Groups[1].Value + "=" + Uri.EscapeDataString(m.Groups[2].Value == "127.0.0.1" ? "10.1.2.3" : m.Groups[2].Value));
        Assert.Equal("{\"Success\":true,\"Message\":\"\"}", Text("POST", "Device/Update", string.Join("&", fields)));
        page = Text("GET", "Device");
        Assert.Contains("value=\"10.1.2.3\"", page);
        // The selected option survives the round trip, so selects were posted back with their
        // values.
        Assert.Contains("<option value=\"25\" selected=\"selected\">High</option>", page);

        // Takes the first device id on the page. Appending a 0 (for example 7 becomes 70) gives an
        // id with no device, which the delete refuses.
        var id = Regex.Match(page, "data-id=\"(\\d+)\"").Groups[1].Value;
        Assert.Equal("\"\"", Text("POST", "Device/Delete/" + id));
        Assert.Contains("cannot be removed", Text("POST", "Device/Delete/" + id + "0"));
        Assert.DoesNotContain("data-id", Text("GET", "Device"));
        Assert.Contains("RTSP camera", Text("GET", "DeviceFinder/FindCustomDevices"));
    }

    [Fact]
    public void TheSearchesAnswerAndAUsbCameraOfTheDirectoryIsAdded()
    {
        AsAdministrator();
        // With no network devices present, both searches report none; analog channels 1 to 3 start
        // free.
        Assert.Contains("No network cameras found", Text("GET", "DeviceFinder/FindUpnpDevices"));
        Assert.Contains("No patient monitors found", Text("GET", "DeviceFinder/FindBonjourDevices?deviceType=patientmonitor"));
        Assert.Contains("<option>1</option><option>2</option><option>3</option>", Text("GET", "DeviceFinder/FindAnalogCameras"));
        Text("POST", "Device/Create", "DeviceType=analogcamera&ChannelPlusOne=2");
        // Adding the analog camera with value 2 removes option 2, leaving 1 and 3.
        Assert.Contains("<option>1</option><option>3</option>", Text("GET", "DeviceFinder/FindAnalogCameras"));

        // The USB devices come from the directory hub (the media engine's stand-in camera), and an added one is listed no more.
        Func<string> hub = () =>
        {
            // Each call negotiates a fresh connection and long-polls `connect` once, returning the
            // directory hub's first messages.
            var token = Text("GET", "signalr/negotiate?clientProtocol=1.3").Split(new[] { "\"ConnectionToken\":\"" }, StringSplitOptions.None)[1].Split('"')[0];
            return Text("GET", "signalr/connect?transport=longPolling&connectionToken=" + Uri.EscapeDataString(token) + "&connectionData=%5B%7B%22name%22%3A%22directoryhub%22%7D%5D");
        };
        var devices = hub();
        // After the first try, up to 20 more calls with 500 ms pauses, about 10 s in all, which
        // covers two directory passes.
        for (var i = 0; i < 20 && !devices.Contains("Stand-in camera"); i++, Thread.Sleep(500)) devices = hub(); // the directory looks every 5 s
        // The greedy `.*` takes the last `Id` that stands just before that device's `Name` in the
        // `devicesUpdate` message.
        var id = Regex.Match(devices, "\"M\":\"devicesUpdate\".*\"Id\":\"([^\"]+)\",\"Name\":\"Stand-in camera\"").Groups[1].Value;
        Text("POST", "Device/Create", "DeviceType=usb&UsbDeviceId=" + Uri.EscapeDataString(id));
        Assert.Contains("<td>Stand-in camera<input", Text("GET", "Device"));
        // A fresh hub answer must no longer carry the added device's id.
        Assert.DoesNotContain(id, hub());
    }

    [Fact]
    public void AForgottenPasswordIsMailedThroughTheConfiguredSmtpServer()
    {
        // A mail server on this machine (the SMTP port the code uses) that keeps what it is sent.
        var mail = new StringBuilder();
        // Binds loopback port 25; if binding fails the test returns before any assertion and so
        // passes without checking mail.
        var server = new TcpListener(IPAddress.Loopback, 25);
        try { server.Start(); }
        catch (SocketException) { return; } // port 25 needs root here
        // A minimal SMTP dialogue. It greets with 220 and answers 250 to each command but `DATA`.
        // `DATA` gets 354, then lines are kept until a lone dot. `QUIT` ends the connection with
        // 221. Connections are served one after another.
        new Thread(() =>
        {
            try
            {
                while (true)
                    using (var client = server.AcceptTcpClient())
                    using (var reader = new StreamReader(client.GetStream()))
                    using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                    {
                        writer.WriteLine("220 localhost");
                        for (string line; (line = reader.ReadLine()) != null && !line.StartsWith("QUIT");)
                        {
                            if (line != "DATA") { writer.WriteLine("250 ok"); continue; }
                            writer.WriteLine("354 go on");
                            while ((line = reader.ReadLine()) != ".") lock (mail) mail.AppendLine(line);
                            writer.WriteLine("250 ok");
                        }
                        writer.WriteLine("221 bye");
                    }
            }
            catch (Exception) { } // the listener stopped
        }) { IsBackground = true }.Start();
        try
        {
            AsAdministrator();
            // Validation succeeds only because the listener above accepts the connection.
            Assert.Contains("\"success\":true", Text("POST", "Configuration/ValidateSMTP", "hostName=127.0.0.1"));
            Text("POST", "Configuration/UpdateServerSettings", "ServerName=s&Days=30&ProcentFreeSpaceLeftOnDisk=10&SmtpServer=127.0.0.1");
            // An unknown user name yields validation errors and sends no mail.
            Assert.Contains("validation-summary-errors", Text("POST", "Account/ForgotPassword", "Username=nobody"));
            Assert.Contains("A new password was sent to a@b.c", Text("POST", "Account/ForgotPassword", "Username=anna"));
            string password;
            // Reads the new password out of the mail body captured by the listener thread.
            lock (mail) password = Regex.Match(mail.ToString(), "new password is: (\\w+)").Groups[1].Value;
            Assert.Contains("To: a@b.c", mail.ToString());
            // The mailed password works and the old one is refused, so the reset replaces the
            // password.
            Assert.Equal("{\"success\":true}", Text("POST", "Account/LogOn", "UserName=anna&Password=" + password));
            Assert.Contains("incorrect", Text("POST", "Account/LogOn", "UserName=anna&Password=secret1"));
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void AUserIsDeletedButNotTheLastAdministratorAndLogOnIsByTokenOrTheLocalLicenceLogIn()
    {
        AsAdministrator();
        Text("POST", "Account/CreateUser/false", "UserName=bob&Email=b%40b.c&Password=secret2&ConfirmPassword=secret2&Role=User");
        // Anna is the only administrator, so deleting her is refused; an ordinary user may be
        // deleted.
        Assert.Contains("\"success\":false", Text("GET", "Account/CanDeleteUser?username=anna"));
        Assert.Contains("\"success\":true", Text("GET", "Account/CanDeleteUser?username=bob"));
        Text("POST", "Account/DeleteUser", "username=bob");
        // A deleted administrator holds no role: the one left is the last, and the name can be made again.
        var carl = "UserName=carl&Email=c%40b.c&Password=secret4&ConfirmPassword=secret4&Role=Administrator";
        Text("POST", "Account/CreateUser/false", carl);
        Text("POST", "Account/DeleteUser", "username=carl");
        Assert.Contains("\"success\":false", Text("GET", "Account/CanDeleteUser?username=anna"));
        Assert.Contains("\"success\":true", Text("POST", "Account/CreateUser/false", carl));
        // A test user is made only for a request to localhost (this one goes to 127.0.0.1).
        Text("GET", "Account/CreateTestUser?username=eve&password=secret3&email=e%40b.c");
        var users = Text("GET", "Account");
        Assert.Contains("<td>anna</td>", users);
        Assert.DoesNotContain("<td>bob</td>", users);
        Assert.DoesNotContain("<td>eve</td>", users);

        Text("GET", "Account/LogOff");
        Assert.Equal("{\"loggedIn\":false}", Text("GET", "Account/LoggedIn"));
        // A token is a shared link's: one that names a user logs nobody on.
        Assert.Equal("{\"success\":true}", Text("GET", "Account/LogOnWithToken?returnUrl=" + Uri.EscapeDataString("/Simulation?token=anna")));
        Assert.Equal("{\"loggedIn\":false}", Text("GET", "Account/LoggedIn"));
        // A token that names no user logs the session on and also asks for a refresh.
        Assert.Equal("{\"success\":true,\"refresh\":true}", Text("GET", "Account/LogOnWithToken?returnUrl=" + Uri.EscapeDataString("/?token=0123ABCD")));
        Assert.Equal("{\"loggedIn\":true}", Text("GET", "Account/LoggedIn"));

        // On this machine the licence log-on lists the administrators and resets one to the default password.
        Assert.Contains("ResetPassword?username=anna", Text("GET", "LicenseLogIn"));
        // The reset answers with a redirect to `/Account`; the default password then logs anna on.
        using (var reset = Send("GET", "LicenseLogIn/ResetPassword?username=anna")) Assert.Equal("/Account", reset.Headers["Location"]);
        Assert.Equal("{\"success\":true}", Text("POST", "Account/LogOn", "UserName=anna&Password=sim1234"));
    }

    [Fact]
    public void OnlyAnAdministratorChangesTheUsersAndDrivesTheRecorder()
    {
        AsAdministrator();
        // From here on no one is logged on, so each administrative request is answered by a
        // redirect to `/` or a failure.
        Text("GET", "Account/LogOff");
        using (var create = Send("POST", "Account/CreateUser/false", "UserName=mallory&Email=m%40b.c&Password=secret9&ConfirmPassword=secret9&Role=Administrator")) Assert.Equal("/", create.Headers["Location"]);
        using (var edit = Send("POST", "Account/Edit", "UserName=anna&Email=m%40b.c&Role=User")) Assert.Equal("/", edit.Headers["Location"]);
        Assert.Equal("{\"success\":false}", Text("POST", "Account/DeleteUser", "username=anna"));
        foreach (var action in new[] { "DeActivatedAllDevices", "ReCreateFailedDevices", "StopSession", "StartRecording", "StopRecording", "StopAppPool" })
            using (var response = Send("GET", "SimulationManager/" + action)) Assert.Equal("/", response.Headers["Location"]);

        // The refused requests changed nothing: mallory does not exist, and anna keeps her
        // password, role and e-mail.
        Assert.Contains("incorrect", Text("POST", "Account/LogOn", "UserName=mallory&Password=secret9"));
        Assert.Equal("{\"success\":true}", Text("POST", "Account/LogOn", "UserName=anna&Password=secret1"));
        Assert.Contains("<td>anna</td><td>Administrator</td>", Text("GET", "Account"));
        Assert.Contains("value=\"a@b.c\"", Text("GET", "Account/Edit?username=anna"));
    }

    [Fact]
    public void TheErrorLogListsALogFileThatCanBeDownloaded()
    {
        AsAdministrator();
        // A random name keeps the file unique in the shared log folder and makes it matchable
        // exactly once.
        var name = Guid.NewGuid() + ".dialg";
        File.WriteAllText(Path.Combine(_site, "App_Data", "Logs", name), "log text");
        // Both requests must answer with the same redirect.
        for (var i = 0; i < 2; i++)
            using (var log = Send("GET", "Elmah")) Assert.Equal("/elmah.axd", log.Headers["Location"]);
        var page = Text("GET", "elmah.axd");
        Assert.Single(Regex.Matches(page, ">" + name + "<"));
        // Follows the page's first entry link, turning its HTML-escaped ampersands back into a
        // usable query.
        var entry = Text("GET", "elmah.axd" + Regex.Match(page, "\\?page=0&amp;html=[\\w-]+").Value.Replace("&amp;", "&"));
        var download = Regex.Match(entry, "/(Log/Download\\?file=[^\"]+)").Groups[1].Value;
        using (var file = Send("GET", download))
        {
            Assert.Equal("attachment; filename=" + name, file.Headers["Content-Disposition"]);
            Assert.Equal("log text", new StreamReader(file.GetResponseStream()).ReadToEnd());
        }
        // A file name outside the logs is answered with a 500, not its content.
        using (var refused = Send("GET", "Log/Download?file=Web.config")) Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);
        Assert.Contains("id=\"cleanup\"", Text("GET", "Cleanup/Cleanup"));
    }
}
