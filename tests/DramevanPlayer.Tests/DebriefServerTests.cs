using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DramevanPlayer.Model;
using DramevanPlayer.Services;
using Xunit;

/// <summary>The player's service against the debrief server: Dramevan.WebHost serving a copy of 025's site on a free port.</summary>
public class DebriefServerTests : IDisposable
{
    private readonly SiteHost _host = new SiteHost();
    private string _address => _host.Address;

    public void Dispose()
    {
        _host.Dispose();
    }

    private string Post(string path)
    {
        var request = (HttpWebRequest)WebRequest.Create(_address + path);
        request.Method = "POST";
        request.ContentLength = 0;
        using (var response = request.GetResponse()) return new StreamReader(response.GetResponseStream()).ReadToEnd();
    }

    /// <summary>Runs a call of the service and waits for its callback's result.</summary>
    private static T Call<T>(Action<Action<T>> call)
    {
        var result = new TaskCompletionSource<T>();
        call(r => result.SetResult(r));
        Assert.True(result.Task.Wait(60000), "no answer");
        return result.Task.Result;
    }

    [Fact]
    public void ThePlayerReadsASessionsFilesPutsOneBackAndKeepsItsLayout()
    {
        Post("UpdateDatabase/Update");
        var session = Post("DramevanWebservice/session_create?caller_id=" + Guid.NewGuid() + "&clientTime=0&checkDiskSpace=false&hostname=h&username=u&command=");
        var id = Guid.Parse(Regex.Match(session, "[0-9a-fA-F]{8}-([0-9a-fA-F]{4}-){3}[0-9a-fA-F]{12}").Value);
        var service = new DramevanService(_address);

        // The catalog and a file come from the debrief viewer's service at its default address.
        var catalog = Call<DramevanServiceResult<Dramevan.Web.JsonModel.Catalog>>(done => service.GetSimulationCatalog(id, done));
        Assert.Equal(200, catalog.ResponseCode);
        var name = catalog.Result.PathAndFileNames.First(f => f.EndsWith("SimulationActivity.xml"));
        var file = Call<DramevanServiceResult<Stream>>(done => service.GetSimulationFile(id, name, done));
        Assert.Equal(200, file.ResponseCode);
        var text = new StreamReader(file.Result).ReadToEnd();
        Assert.Contains("<", text);

        // The file goes back, and is read back as it was put.
        var put = Call<DramevanServiceResult>(done => service.PutSimulationFiles(id, null, new List<string> { name }, catalog.Result.ChangeDate, DateTime.UtcNow,
            new List<Stream> { new MemoryStream(Encoding.UTF8.GetBytes(text)) }, done));
        Assert.Equal(200, put.ResponseCode);
        Assert.Equal(text, new StreamReader(Call<DramevanServiceResult<Stream>>(done => service.GetSimulationFile(id, name, done)).Result).ReadToEnd());

        // The user's debrief layout is saved and read back.
        const string layout = "1F5ACCFC-2EEC-4543-896D-410A4487BF4F";
        Assert.Equal(200, Call<DramevanServiceResult>(done => service.PutSelectedLayout(done, layout, ViewerType.Debrief)).ResponseCode);
        Assert.Equal(layout, Call<DramevanServiceResult<string>>(done => service.GetSelectedLayout(done, ViewerType.Debrief)).Result, StringComparer.OrdinalIgnoreCase);
    }
}
