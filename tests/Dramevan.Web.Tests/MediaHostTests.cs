/*
 * Checks the site's media paths with recordings the test writes itself. Record lays out a
 * recording file as an index page plus one data page of samples, and SessionWithRecordings puts a
 * video and an audio recording into a new session's folder and registers them in the database
 * through Sql. The tests then export the session as a QuickTime movie, read the playback and live
 * feeds frame by frame, and send an activity file to the viewer service and back. Boxes, Be and
 * Find walk the exported movie's box tree so single fields of its sample tables can be read.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Dramevan.Storage;
using Xunit;

/// <summary>The media jobs through the host: the .mov export, the playback and live feeds, the viewer's file service.</summary>
public partial class HostTests
{
    /// <summary>
    /// These pair with Record's primary and secondary arguments to describe each stream's kind and
    /// format.
    /// </summary>
    private static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71"), H264 = new Guid("34363248-0000-0010-8000-00AA00389B71");
    private static readonly Guid Audio = new Guid("73647561-0000-0010-8000-00AA00389B71"), Pcm = new Guid("00000001-0000-0010-8000-00AA00389B71");
    /// <summary>
    /// Turns each pair of hex digits into a byte, so "0d0a" gives { 13, 10 }; an odd last digit is
    /// dropped.
    /// </summary>
    private static byte[] Hex(string hex) => Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
    // A 64x48 picture's parameter sets and frames (H.264 baseline), written with start codes as a camera sends them.
    private static readonly byte[] Sps = Hex("6742c00ad9047b011000000300100000030320f1226480"), Pps = Hex("68cb80e4b2");
    private static readonly byte[] Idr = Hex("6588843f26e4e4e4ebaebaebaebaf0"), Inter = Hex("419a39e360");

    /// <summary>A recording in the recorder's page layout: the index page and one data page of one stream's samples.</summary>
    private static void Record(string path, Guid primary, Guid secondary, byte[] privateData, ulong start, params byte[][] samples)
    {
        // The index page lists one stream and the start time of its single data page.
        var index = new IndexPage();
        index.StreamDescriptions.Add(new StreamDescription { Primary = primary, Secondary = secondary, PrivateData = privateData });
        index.PageTimeStamps.Add(start);
        var data = new MemoryStream();
        for (int i = 0; i < samples.Length; i++)
        {
            // Each sample is its header followed by its bytes. It is a key sample when its fifth
            // byte, the one after the 4-byte start code, is 0x65, as in Idr; timestamps step by
            // 400000, so three samples sit at start, start+400000 and start+800000.
            data.Write(new Sample(samples[i].Length, samples[i][4] == 0x65 ? 1u : 0u, start + (ulong)i * 400000) { Duration = 400000 }.GetBytes(), 0, Sample.Length);
            data.Write(samples[i], 0, samples[i].Length);
        }
        // The data page is one DefaultPageSize buffer: a segment header giving the data length,
        // then the samples, the rest zero; data longer than the page makes CopyTo throw.
        var page = new byte[FileDescription.DefaultPageSize];
        new Segment(1, 0, (int)data.Length).GetBytes().CopyTo(page, 0);
        data.ToArray().CopyTo(page, Segment.Length);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // The file is the index page's bytes followed directly by the data page.
        File.WriteAllBytes(path, index.GetBytes().Concat(page).ToArray());
    }

    /// <summary>Runs SQL on the site's database (Mono's SQLite client, as the membership provider uses).</summary>
    private void Sql(string sql)
    {
        // The SQLite client is found by its assembly-qualified name at run time and created
        // through Activator, on the site's own App_Data/dramevan.db.
        var type = Type.GetType("Mono.Data.Sqlite.SqliteConnection, Mono.Data.Sqlite, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
        using (var connection = (DbConnection)Activator.CreateInstance(type, "Data Source=" + Path.Combine(_site, "App_Data", "dramevan.db")))
        {
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = sql;
            // Callers pass several semicolon-separated statements in one string.
            command.ExecuteNonQuery();
        }
    }

    /// <summary>A session named "Ward/round" with a camera's H.264 recording (device 1) and a microphone's PCM one (device 2) that starts 0.2 s later.</summary>
    private Guid SessionWithRecordings(out Guid recording)
    {
        var id = NewSession();
        recording = Guid.NewGuid();
        var sound = Guid.NewGuid();
        // The audio starts 2000000 after this, the 0.2 s of the summary, which becomes the 200 in
        // the audio track's edit list.
        var start = 131000000000000000UL;
        var video = Path.Combine(_site, "App_Data", id.ToString(), "Recordings", recording + ".dramevan");
        var audio = Path.Combine(_site, "App_Data", id.ToString(), "Recordings", sound + ".dramevan");
        // Each frame gets a four-byte start code, which the export replaces with a four-byte
        // length.
        Func<byte[], byte[]> annexB = nal => new byte[] { 0, 0, 0, 1 }.Concat(nal).ToArray();
        // The private data holds the parameter sets, each behind a three-byte start code; the
        // frames run IDR, inter, IDR, so samples 1 and 3 are key samples.
        Record(video, Video, H264, new byte[] { 0, 0, 1 }.Concat(Sps).Concat(new byte[] { 0, 0, 1 }).Concat(Pps).ToArray(), start,
            annexB(Idr), annexB(Inter), annexB(Idr));
        // The 18-byte format block holds tag 1, one channel, 8000 per second, 16000 bytes per
        // second, 2-byte blocks and 16 bits, with its last two bytes left zero.
        var wave = new byte[18];
        new short[] { 1, 1 }.SelectMany(BitConverter.GetBytes).Concat(BitConverter.GetBytes(8000)).Concat(BitConverter.GetBytes(16000))
            .Concat(new short[] { 2, 16 }.SelectMany(BitConverter.GetBytes)).ToArray().CopyTo(wave, 0);
        // Two zeroed 800-byte samples, each 400 two-byte frames, the 400 per chunk and 800 samples
        // the export reports.
        Record(audio, Audio, Pcm, wave, start + 2000000, new byte[800], new byte[800]);
        // The UPDATE and both INSERT ... SELECT statements apply to each row in Simulations,
        // taking its Id and Created time, and devices 1 and 2 match the recordings' DeviceId.
        Sql("UPDATE Simulations SET Name = 'Ward/round';"
            + "INSERT INTO Devices (Id, Name, Active, Deleted) VALUES (1, 'Cam', 0, 0), (2, 'Mic', 0, 0);"
            + "INSERT INTO DeviceProperties (DeviceId, Tag, Value, ReadOnly, Visible) VALUES (1, 'type', 'camera', 1, 1), (2, 'type', 'mic', 1, 1);"
            + "INSERT INTO Recordings (Id, SimulationId, DeviceId, StartTime, EndTime, Type, PathAndFilename) SELECT '" + recording + "', Id, 1, Created, Created, 'Video', '" + video + "' FROM Simulations;"
            + "INSERT INTO Recordings (Id, SimulationId, DeviceId, StartTime, EndTime, Type, PathAndFilename) SELECT '" + sound + "', Id, 2, Created, Created, 'audio', '" + audio + "' FROM Simulations;");
        return id;
    }

    /// <summary>The feeds' handler files beside the site's other files (the site folder is a copy).</summary>
    /// <summary>The boxes inside [start, end) of a movie: type, start of the body, end.</summary>
    private static IEnumerable<Tuple<string, int, int>> Boxes(byte[] movie, int start, int end)
    {
        // Reads box after box: a 32-bit big-endian size, a four-character type and, when the size
        // is 1, a 64-bit size after the type that moves the body 8 bytes on. Each tuple is type,
        // body start and end, so a 16-byte box at 0 gives (type, 8, 16).
        for (int at = start; at < end;)
        {
            long size = Be(movie, at, 4);
            int body = at + 8;
            if (size == 1) { size = Be(movie, at + 8, 8); body += 8; }
            yield return Tuple.Create(Encoding.ASCII.GetString(movie, at + 4, 4), body, (int)(at + size));
            at += (int)size;
        }
    }

    /// <summary>
    /// Folds count bytes big-endian: 00 00 00 0F gives 15.
    /// </summary>
    private static long Be(byte[] data, int at, int count) => Enumerable.Range(at, count).Aggregate(0L, (v, i) => (v << 8) | data[i]);

    private static Tuple<string, int, int> Find(byte[] movie, Tuple<string, int, int> box, params string[] path)
    {
        // Each step searches the current box's body for the first child of the next type; First
        // throws when there is none, which fails the test.
        foreach (var type in path) box = Boxes(movie, box.Item2, box.Item3).First(b => b.Item1 == type);
        return box;
    }

    [Fact]
    public void ASessionExportedAsMovHoldsItsRecordedSamplesInQuickTimeTables()
    {
        var id = SessionWithRecordings(out _);
        string export;
        using (var start = Send("POST", "Simulation/Export/" + id, "exportSelect=1"))
        {
            // The export's id comes back in the Session-id header and names the download.
            export = start.Headers["Session-id"];
            // Reading the first answer to its end waits for the movie before the download is
            // requested.
            start.GetResponseStream().CopyTo(Stream.Null); // the movie is made while this answer stays open
        }
        byte[] movie;
        using (var download = Send("POST", "Simulation/ExportDownload", "sessionId=" + export))
        using (var body = new MemoryStream())
        {
            // Named after the session and the camera, without the characters a file name cannot have.
            Assert.Equal("attachment; filename=\"Wardround - Cam.mov\"", download.Headers["Content-Disposition"]);
            download.GetResponseStream().CopyTo(body);
            movie = body.ToArray();
        }
        var all = Tuple.Create("", 0, movie.Length);
        Assert.Equal("ftyp", Boxes(movie, 0, movie.Length).First().Item1);
        Assert.Equal("qt  ", Encoding.ASCII.GetString(movie, 8, 4));
        // Both tracks are direct children of moov, the video first and the audio second.
        var tracks = Boxes(movie, Find(movie, all, "moov").Item2, Find(movie, all, "moov").Item3).Where(b => b.Item1 == "trak").ToList();
        Assert.Equal(2, tracks.Count);

        // Video: three samples as 4-byte lengths and NAL units, the two IDR frames the sync samples, 40 ms apart.
        var stbl = Find(movie, tracks[0], "mdia", "minf", "stbl");
        var stsz = Find(movie, stbl, "stsz").Item2;
        // stsz holds version and flags, a common size of 0, the count 3 and one size per sample:
        // 19 for each 15-byte IDR frame with its 4-byte length, 9 for the 5-byte inter frame.
        Assert.Equal(new long[] { 0, 3, 19, 9, 19 }, Enumerable.Range(1, 5).Select(i => Be(movie, stsz + i * 4, 4)));
        var stss = Find(movie, stbl, "stss").Item2;
        // stss lists 2 entries, samples 1 and 3; stts has one entry of 3 samples, each 3600 long.
        Assert.Equal(new long[] { 2, 1, 3 }, Enumerable.Range(1, 3).Select(i => Be(movie, stss + i * 4, 4)));
        Assert.Equal(new long[] { 1, 3, 3600 }, Enumerable.Range(1, 3).Select(i => Be(movie, Find(movie, stbl, "stts").Item2 + i * 4, 4)));
        var first = (int)Be(movie, Find(movie, stbl, "stco").Item2 + 8, 4);
        // The first chunk offset points at the first IDR frame, its start code now the length 15.
        Assert.Equal(new byte[] { 0, 0, 0, 15 }.Concat(Idr), movie.Skip(first).Take(19));
        var avc1 = Find(movie, stbl, "stsd");
        Assert.Equal("avc1", Encoding.ASCII.GetString(movie, avc1.Item2 + 12, 4));
        // In stsd's body the entry type sits at 12, and the 16-bit width and height at 40 and 42:
        // 64 by 48.
        Assert.Equal(new long[] { 64, 48 }, new[] { 40, 42 }.Select(at => Be(movie, avc1.Item2 + at, 2)));
        Assert.Contains(BitConverter.ToString(Sps), BitConverter.ToString(movie, avc1.Item2, avc1.Item3 - avc1.Item2));

        // Audio: 16-bit mono frames at 8 kHz, 400 to a chunk, starting 200 ms after the video with an empty edit.
        stbl = Find(movie, tracks[1], "mdia", "minf", "stbl");
        Assert.Equal("sowt", Encoding.ASCII.GetString(movie, Find(movie, stbl, "stsd").Item2 + 12, 4));
        // The audio stsz gives a fixed size of 2 and 800 samples, and stsc one entry of 400
        // samples per chunk from chunk 1.
        Assert.Equal(new long[] { 2, 800 }, new[] { 4, 8 }.Select(at => Be(movie, Find(movie, stbl, "stsz").Item2 + at, 4)));
        Assert.Equal(new long[] { 1, 1, 400 }, new[] { 4, 8, 12 }.Select(at => Be(movie, Find(movie, stbl, "stsc").Item2 + at, 4)));
        // The edit list has two entries; the first lasts 200 with media time -1, read here as
        // uint.MaxValue, the empty edit that delays the audio.
        Assert.Equal(new long[] { 2, 200, uint.MaxValue }, new[] { 4, 8, 12 }.Select(at => Be(movie, Find(movie, tracks[1], "edts", "elst").Item2 + at, 4)));
    }

    [Fact]
    public void ThePlaybackFeedSendsARecordingsPagesAndThenSaysThereAreNoMore()
    {
        SessionWithRecordings(out var recording);
        var frames = new List<Tuple<int, byte[]>>();
        // Session 7 and size 524288 from the query come back in the page header.
        using (var feed = Send("GET", "Feed/Playback/PlaybackSource.ashx?action=request_data&file=" + recording + "&pages=1,2&size=524288&session=7"))
        {
            var stream = feed.GetResponseStream();
            // Frames are read until type 3, the end of the stream, after which the connection must
            // be closed.
            do frames.Add(Frame(stream)); while (frames.Last().Item1 != 3);
            Assert.Equal(-1, stream.ReadByte());
        }
        // The data page (2) behind its page header, then no more data (4) and the end of the stream (3).
        Assert.Equal(new[] { 2, 4, 3 }, frames.Select(f => f.Item1));
        var header = new PageHeader(frames[0].Item2, 0);
        Assert.Equal(new[] { 7, 1, 524288 }, new[] { header.SessionId, header.PageId, header.Size });
        // Past the page header, segment header, sample header and 4-byte start code lies the first
        // frame's first byte, 0x65, the IDR frame Record wrote first.
        Assert.Equal(0x65, frames[0].Item2[PageHeader.Length + Segment.Length + Sample.Length + 4]);
    }

    [Fact]
    public void TheLiveFeedOfADeviceWithoutAGraphAnswersWithTheErrorFrame()
    {
        NewSession();
        // Camera 42 has no graph, so the feed answers with one error frame and ends.
        using (var feed = Send("GET", "Feed/LiveSource.ashx?source=rtsp%3A%2F%2Fcam&cameraid=42&action=start&id=" + Guid.NewGuid()))
        {
            var stream = feed.GetResponseStream();
            var frame = Frame(stream);
            Assert.Equal(5, frame.Item1); // ReportErrorMessage
            Assert.Equal("The device was not found.", Encoding.UTF8.GetString(frame.Item2));
            Assert.Equal(-1, stream.ReadByte());
        }
    }

    [Fact]
    public void TheViewerStoresAnUploadedFileEncryptedAndGivesItBackDecrypted()
    {
        var id = NewSession();
        var xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Simulation><SimulationName>Ward round</SimulationName><Description>Debriefed</Description><Recordings /></Simulation>";
        // The query carries the session id, an empty file path and the old and new change dates;
        // the file goes in a multipart body with boundary XYZ.
        var request = (HttpWebRequest)WebRequest.Create(_address + "DebriefViewerService/putsimulationactivityfiles?simulationactivityid=" + id
            + "&filepath=&changedate=0001-01-01T00:00:00Z&newdate=2021-01-01T00:00:00Z");
        request.Method = "POST";
        request.ContentType = "multipart/form-data; boundary=XYZ";
        var body = Encoding.UTF8.GetBytes("--XYZ\r\nContent-Disposition: form-data; name=\"file\"; filename=\"SimulationActivity.xml\"\r\nContent-Type: text/xml\r\n\r\n" + xml + "\r\n--XYZ--\r\n");
        using (var stream = request.GetRequestStream()) stream.Write(body, 0, body.Length);
        using (var response = (HttpWebResponse)request.GetResponse()) Assert.Equal(HttpStatusCode.OK, response.StatusCode);

        // The stored .cy9 file must not hold the description as plain text.
        Assert.DoesNotContain("Debriefed", File.ReadAllText(Path.Combine(_site, "App_Data", id.ToString(), "SimulationActivity.xml.cy9")));
        // The file comes back as the server keeps it (the session's file, read again), after the service's 20-byte date header.
        using (var file = Send("GET", "DebriefViewerService/getsimulationactivityfile?simulationactivityid=" + id + "&orgpath=SimulationActivity.xml"))
        using (var bytes = new MemoryStream())
        {
            file.GetResponseStream().CopyTo(bytes);
            // The first 20 bytes, the service's date header, are skipped before the XML is
            // searched.
            Assert.Contains("<Description>Debriefed</Description>", Encoding.UTF8.GetString(bytes.ToArray(), 20, bytes.ToArray().Length - 20));
        }
    }
}
