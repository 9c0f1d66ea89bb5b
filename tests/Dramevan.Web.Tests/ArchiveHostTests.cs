/*
 * Runs the archive's session jobs through the hosted site and checks what its pages answer.
 * ClosedSession creates a session, lets a test put files in its folder and then closes it; Search
 * posts a filter form to the advanced search, and Found reads the session count from the page it
 * returns. The tests combine these with the site's other actions, compare JSON and HTML fragments,
 * follow redirect Location headers and look in App_Data for each session's folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>The archive's jobs as its pages call them: favourite, share link, snapshot, file check, delete, the clean-up lists, the search's filters and pages.</summary>
public partial class HostTests
{
    private Guid ClosedSession(Action<Guid> beforeClose = null)
    {
        var id = NewSession();
        // The callback runs between create and close, so whatever it writes to the session's
        // folder is there when the close happens.
        beforeClose?.Invoke(id);
        Text("POST", "DramevanWebservice/session_close?id=" + id);
        return id;
    }

    /// <summary>
    /// The page number goes in the path, page 1 unless given.
    /// </summary>
    private string Search(string form, int page = 1) => Text("POST", "Simulation/AdvancedSearch/" + page, form);

    /// <summary>
    /// The count comes from the summary text: "10 sessions, page 1 of 2" gives 10; if that text is
    /// missing the group is empty and int.Parse throws.
    /// </summary>
    private int Found(string form) => int.Parse(Regex.Match(Search(form), @"(\d+) sessions, page").Groups[1].Value);

    private byte[] Bytes(string path, string contentType)
    {
        using (var response = Send("GET", path))
        using (var bytes = new MemoryStream())
        {
            // The content type is asserted before the body is read, so a wrong type fails even
            // with the right bytes.
            Assert.Equal(contentType, response.ContentType);
            response.GetResponseStream().CopyTo(bytes);
            return bytes.ToArray();
        }
    }

    [Fact]
    public void AFavouriteIsFoundByTheFavouritesFilterSharedAndShownWithItsSnapshot()
    {
        var plain = ClosedSession();
        // A snapshot left in the session's folder is registered when the session closes.
        var jpeg = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2 };
        var shot = ClosedSession(id => File.WriteAllBytes(Path.Combine(_site, "App_Data", id.ToString(), "Snapshot.jpeg"), jpeg));

        Assert.Equal("{\"Result\":\"True\"}", Text("GET", "Simulation/ToggleFavorite/" + shot));
        // Posting both true and false for Favorite filters to favourites, while false alone,
        // below, leaves both sessions in.
        var favourites = Search("Favorite=true&Favorite=false");
        Assert.Contains("1 sessions", favourites);
        Assert.Contains("data-id=\"" + shot, favourites);
        Assert.Equal(2, Found("Favorite=false"));
        // A second toggle takes the favourite off again, so the filter then finds none.
        Text("GET", "Simulation/ToggleFavorite/" + shot);
        Assert.Equal(0, Found("Favorite=true&Favorite=false"));

        // The share link: this host and a token of the session's own.
        var link = Text("GET", "Simulation/GetSimulationShortcut/" + shot);
        Assert.Contains("\"Host\":\"" + _address.TrimEnd('/') + "\"", link);
        // The token is 32 uppercase hex digits after ?token=, and the plain session's link must
        // not contain it.
        var token = Regex.Match(link, "\"Token\":\"\\?token=([0-9A-F]{32})\"").Groups[1].Value;
        Assert.NotEmpty(token);
        Assert.DoesNotContain(token, Text("GET", "Simulation/GetSimulationShortcut/" + plain));

        // The stored snapshot comes back byte for byte as image/jpeg.
        Assert.Equal(jpeg, Bytes("Simulation/GetSimulationSnapShot/" + shot, "image/jpeg"));
        // Without one the placeholder picture comes back.
        var none = Bytes("Simulation/GetSimulationSnapShot/" + plain, "image/png");
        Assert.Equal(File.ReadAllBytes(Path.Combine(_site, "Content", "Images", "NoImageAvailable.png")), none);
        // Besides matching the placeholder file, the first four bytes are checked on their own.
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, none.Take(4));
    }

    [Fact]
    public void TheFileCheckSeesAMissingFolderAndADeletedSessionLeavesWithItsFiles()
    {
        var id = ClosedSession();
        var folder = Path.Combine(_site, "App_Data", id.ToString());
        // Verify answers true while the session's folder exists and false once it is moved away;
        // moving it back restores it before the delete.
        Assert.Equal("{\"Data\":true}", Text("GET", "Simulation/Verify/" + id));
        Directory.Move(folder, folder + ".away");
        Assert.Equal("{\"Data\":false}", Text("GET", "Simulation/Verify/" + id));
        Directory.Move(folder + ".away", folder);

        // Delete redirects to the site root, and the session is gone from the search at once.
        using (var delete = Send("GET", "Simulation/Delete/" + id)) Assert.Equal("/", delete.Headers["Location"]);
        Assert.Equal(0, Found(""));
        // Polls every 100 ms up to 50 times, about five seconds, before asserting the folder is
        // gone.
        for (var i = 0; i < 50 && Directory.Exists(folder); i++) Thread.Sleep(100); // the files go in the background
        Assert.False(Directory.Exists(folder));
    }

    [Fact]
    public void UnactivatedSessionsAndSessionsThatAreNoFavouritesAreListedAndDeleted()
    {
        var kept = ClosedSession();
        // The toggle makes kept a favourite, which keeps it off the clean-up list.
        Text("GET", "Simulation/ToggleFavorite/" + kept);
        var old = ClosedSession();
        // A session the recorder opened and never filled stays unactivated.
        var fragment = Text("POST", "DramevanWebservice/session_create?caller_id=" + Guid.NewGuid() + "&clientTime=0&checkDiskSpace=false&hostname=h&username=u&command=").Trim('"');

        // The unactivated list links each never-filled session to its delete action and leaves
        // closed sessions out.
        var unactivated = Text("GET", "Simulation/UnactivatedSimulations");
        Assert.Contains("DeleteUnactivatedSimulation/" + fragment, unactivated);
        Assert.DoesNotContain(old.ToString(), unactivated);
        // The clean-up list offers each session that is no favourite, closed or unactivated, as a
        // form value.
        var cleanup = Text("GET", "Simulation/CleanUpSimulation");
        Assert.Contains("value=\"" + old + "\"", cleanup);
        Assert.Contains("value=\"" + fragment + "\"", cleanup);
        Assert.DoesNotContain(kept.ToString(), cleanup);

        // Each delete redirects back to the list it came from; afterwards only the favourite is
        // found.
        using (var delete = Send("POST", "Simulation/CleanupSimulation", "simulationsToDelete=" + old))
            Assert.Equal("/Simulation/CleanUpSimulation", delete.Headers["Location"]);
        Assert.DoesNotContain(old.ToString(), Text("GET", "Simulation/CleanUpSimulation"));
        using (var delete = Send("GET", "Simulation/DeleteUnactivatedSimulation/" + fragment))
            Assert.Equal("/Simulation/UnactivatedSimulations", delete.Headers["Location"]);
        Assert.DoesNotContain(fragment, Text("GET", "Simulation/UnactivatedSimulations"));
        Assert.Equal(1, Found(""));
    }

    [Fact]
    public void TheAdvancedSearchFiltersByNameParticipantRoleAndDatesAndShowsNineSessionsAPage()
    {
        var first = ClosedSession();
        for (var i = 0; i < 9; i++) ClosedSession();
        // The oldest session gets a name and one participant with role 3, so each filter below has
        // exactly one match among ten.
        Sql("UPDATE Simulations SET Name = 'Ward round' WHERE Id = '" + first + "';"
            + "INSERT INTO Participants (SimulationId, Name, ParticipantRoleId) VALUES ('" + first + "', 'Joanna', 3);");

        // Newest first, nine a page: the first session is the one on page 2.
        var page1 = Search("");
        Assert.Contains("10 sessions, page 1 of 2", page1);
        // Nine rows on page 1 and the tenth, oldest, session alone on page 2.
        Assert.Equal(9, Regex.Matches(page1, "<tr data-id").Count);
        Assert.DoesNotContain(first.ToString(), page1);
        var page2 = Search("", 2);
        Assert.Contains("10 sessions, page 2 of 2", page2);
        Assert.Contains("data-id=\"" + first, page2);

        // Name and participant filters match part of a value: round in 'Ward round', ann in
        // 'Joanna'.
        Assert.Equal(1, Found("SimulationName=round"));
        Assert.Equal(1, Found("ParticipantName=ann"));
        Assert.Equal(1, Found("RoleId=3"));
        Assert.Equal(0, Found("RoleId=4"));
        var today = DateTime.UtcNow;
        // Yesterday to tomorrow takes in all ten sessions, a range in 2000 none.
        Assert.Equal(10, Found("StartDate=" + today.AddDays(-1).ToString("yyyy-MM-dd") + "&EndDate=" + today.AddDays(1).ToString("yyyy-MM-dd")));
        Assert.Equal(0, Found("StartDate=2000-01-01&EndDate=2000-01-02"));
        // The end date covers its whole day.
        Assert.Equal(10, Found("StartDate=" + today.AddDays(-1).ToString("yyyy-MM-dd") + "&EndDate=" + today.ToString("yyyy-MM-dd")));
        // One date alone filters nothing.
        Assert.Equal(10, Found("StartDate=2000-01-01"));
    }
}
