/*
 * Tests MediaModule, MediaSource and DirectShowDeviceDatabase against fake exports. The
 * constructor uses Bind to place managed delegates into Library's private fields for reference
 * counting and manager creation, then points Module at that library. Each test binds the further
 * exports it needs, drives the managed wrapper, and calls the captured native callbacks by hand.
 * The references map records each Addref and Release per handle, so tests can check that wrappers
 * balance their references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using dramevanWorkerManager.Core;
using dramevanWorkerManager.Media;
using dramevanWorkerManager.MediaConfiguration;
using jalderia.utilities.process;
using Xunit;

// The native media engine is not on this machine: each test binds managed delegates to the
// library's exports by their LibraryImport names, as the loader would bind the native ones, and
// hands that library to MediaModule. The tests share MediaModule's static state, so they stay in
// this one class.
public unsafe class NativeMediaTests
{
    private class Module : MediaModule
    {
        /// <summary>
        /// Sets the protected statics. Clearing _mediaManager drops any manager cached from an
        /// earlier test's library.
        /// </summary>
        public static void Use(Library library)
        {
            _Library = library;
            _mediaManager = null;
        }
    }

    private readonly Library library = new Library();
    /// <summary>
    /// Net reference count per native handle: Base_Addref adds one and Base_Release subtracts one.
    /// A handle never seen reads as 0 because TryGetValue leaves n at its default.
    /// </summary>
    private readonly Dictionary<IntPtr, int> references = new Dictionary<IntPtr, int>();

    public NativeMediaTests()
    {
        Bind("Base_Addref", new Library.tFn_Base_Addref(p => Count(p, 1)));
        Bind("Base_Release", new Library.tFn_Base_Release(p => Count(p, -1)));
        // The fake manager handle is 1 and the call returns 0 (S_OK).
        Bind("MediaManager_CoCreate", new Library.tFn_MediaManager_CoCreate((ref IntPtr p) => { p = (IntPtr)1; return 0; }));
        Module.Use(library);
    }

    private int Count(IntPtr p, int change)
    {
        references.TryGetValue(p, out int n);
        references[p] = n + change;
        return 0;
    }

    private void Bind(string export, Delegate fn)
    {
        // Finds the one private field whose LibraryImport attribute names the export. Single
        // throws if the name is misspelled or matches two fields, so a wrong export fails the test
        // at once. The delegate's type must match the field's type, or SetValue throws.
        FieldInfo field = typeof(Library).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
            .Single(f => f.GetCustomAttributes(typeof(LibraryImportAttribute), true).Cast<LibraryImportAttribute>().Any(a => a.Name == export));
        field.SetValue(library, fn);
    }

    /// <summary>
    /// Builds a fake data getter that checks it was given database handle 5. It writes the text as
    /// UTF-16 into the caller's buffer and ignores the size argument.
    /// </summary>
    private static Library.tFn_DSDeviceDB_GetVideoData Text(string text)
    {
        return (db, buffer, size) =>
        {
            Assert.Equal((IntPtr)5, db);
            Marshal.Copy(text.ToCharArray(), 0, buffer, text.Length);
            return 0;
        };
    }

    [Fact]
    public void DeviceDatabaseGroupsCameraModesAndAudioDevicesById()
    {
        const string v = "{73646976-0000-0010-8000-00aa00389b71}|{05589f80-c356-11ce-bf01-00aa0055595a}|";
        Bind("DSDeviceDB_CoCreate", new Library.tFn_DSDeviceDB_CoCreate((ref IntPtr db) => { db = (IntPtr)5; return 0; }));
        Bind("DSDeviceDB_GetVideoData", Text(
            "cam1|Cam One|" + v + "30|0|0|640|480|" +
            "cam1|Cam One|" + v + "15|0|0|640|480|" +
            "cam1|Cam One|" + v + "30|0|0|640|480|" +
            "cam1|Cam One|" + v + "5|0|0|1280|720|" +
            "cam1|Cam One|" + v + "30|0|0|800|600|" +
            "cam2|Cam Two|" + v + "5|0|0|640|480|"));
        const string a = "{73647561-0000-0010-8000-00aa00389b71}|{00000001-0000-0010-8000-00aa00389b71}|";
        // Text returns the video delegate type. Passing its Invoke method builds an audio delegate
        // with the same signature.
        Bind("DSDeviceDB_GetAudioData", new Library.tFn_DSDeviceDB_GetAudioData(Text(
            "mic1|Mic|" + a + "{05589f81-c356-11ce-bf01-00aa0055595a}|2|44100|16|" +
            "mic1|Mic|" + a + "{00000000-0000-0000-0000-000000000000}|1|8000|8|" +
            "line|Line|" + a + "{05589f80-c356-11ce-bf01-00aa0055595a}|2|44100|16|" +
            "usb|USB|" + a + "{00000000-0000-0000-0000-000000000000}|1|8000|8|").Invoke));

        Assert.True(DirectShowDeviceDatabase.Initialize());
        var database = new DirectShowDeviceDatabase();
        // From six rows naming cam1 and cam2, the test expects exactly one camera, cam1.
        UsbCameraDevice camera = Assert.Single(database.getDeviceInfo());

        Assert.Equal("cam1", camera.Id);
        Assert.Equal("Cam One", camera.Name);
        // The three 640x480 rows at 30, 15 and 30 collapse to "30,15": duplicates are dropped and
        // first-seen order is kept. The 800x600 row does not appear in the expectation.
        Assert.Equal(new[] { "640x480:30,15", "1280x720:5" },
            camera.Resolutions.Select(r => r.CameraResolutionX + "x" + r.CameraResolutionY + ":" + string.Join(",", r.Framerates)));
        // Of the four audio rows, the test expects mic1 once and usb, and no entry for line.
        Assert.Equal(new[] { "mic1 Mic", "usb USB" }, database.getAudioDeviceInfo().Select(d => d.Id + " " + d.Name));
    }

    [Fact]
    public void MediaSourceSendsItsPropertiesAndDeliversFramesAndStatus()
    {
        byte[] sent = null;
        Library.tFnOnH264Frame onFrame = null;
        Library.tFnOnStatusMessage onStatus = null;
        byte[] payload = { 0, 0, 1, 0x65, 0x88 };
        // Captures the property block MediaSource serialises and returns source handle 7.
        Bind("MediaSource_CoCreateBegin", new Library.tFn_MediaSource_CoCreateBegin(
            (IntPtr manager, ref IntPtr source, byte* buffer, uint size, Library.tFnOnResult done, Library.tFnOnResult ready) =>
            {
                sent = new byte[size];
                Marshal.Copy((IntPtr)buffer, sent, 0, (int)size);
                source = (IntPtr)7;
                return 0;
            }));
        Bind("MediaSource_AddCallback", new Library.tFn_MediaSource_AddCallback(
            (IntPtr source, Library.tFnOnH264Frame fn, IntPtr cookie, ref IntPtr sink) => { onFrame = fn; sink = (IntPtr)8; return 0; }));
        Bind("MediaSource_AddStatusCallback", new Library.tFn_MediaSource_AddStatusCallback((source, fn) => { onStatus = fn; return 0; }));
        Bind("MediaFrame_Time", new Library.tFn_MediaFrame_Time(f => 400000UL));
        Bind("MediaFrame_FrameType", new Library.tFn_MediaFrame_FrameType(f => 2));
        Bind("MediaFrame_FrameIndex", new Library.tFn_MediaFrame_FrameIndex(f => 12));
        Bind("MediaFrame_Size", new Library.tFn_MediaFrame_Size(f => (uint)payload.Length));
        Bind("MediaFrame_GetData", new Library.tFn_MediaFrame_GetData((f, buffer, size) =>
        {
            Marshal.Copy(payload, 0, (IntPtr)buffer, (int)size);
            return 0;
        }));

        MediaSource source = MediaModule.GetMediaManager().CreateMediaSourceBegin(
            new Dictionary<string, string> { { "a", "bc" }, { "url", "" } }, r => { }, r => { });
        var frames = new List<MediaFrame>();
        var messages = new List<string>();
        source.eOnFrame += frames.Add;
        source.eOnStatus += (error, code, message) => messages.Add(error + " " + code + " " + message);

        // Each key and each value ends with a UTF-16 null, so the empty url value is a bare
        // terminator.
        Assert.Equal("a\0bc\0url\0\0", Encoding.Unicode.GetString(sent));
        // A normal frame delivery returns 0 to the native caller.
        Assert.Equal(0, onFrame((IntPtr)30, IntPtr.Zero));
        fixed (byte* text = Encoding.Unicode.GetBytes("lost\0"))
        {
            // Sizes are byte counts. Ten bytes cover "lost" plus its terminator and give "lost".
            // Two bytes cover one unit and give an empty message, so the final unit is not part of
            // the text.
            onStatus(true, 3, text, 10);
            onStatus(false, 0, text, 2);
        }

        MediaFrame frame = Assert.Single(frames);
        Assert.Equal(400000UL, frame.Time);
        Assert.Equal(12, frame.Index);
        Assert.Equal(2, frame.Type);
        Assert.Equal(payload, frame.Data);
        // The frame count follows delivered frames; here it is one.
        Assert.Equal(1, source.getFrameCount());
        Assert.Equal(new[] { "True 3 lost", "False 0 " }, messages);
        // A subscriber that throws is reported to the native side, not thrown into it.
        source.eOnFrame += f => throw new InvalidOperationException();
        Assert.Equal(1, onFrame((IntPtr)31, IntPtr.Zero));
    }

    [Fact]
    public void RecordingResultsHoldTheirOwnReferenceAndOnlyFailuresThrow()
    {
        Library.tFnOnResult stopped = null;
        Bind("MediaSource_StopRecordingBegin", new Library.tFn_MediaSource_StopRecordingBegin((s, fn) => { stopped = fn; return 1; }));
        Bind("MediaSource_StopRecordingEnd", new Library.tFn_MediaSource_StopRecordingEnd((s, result) => result == (IntPtr)9 ? 0 : unchecked((int)0x80004005)));
        var source = new MediaSource(library, (IntPtr)7);
        Base received = null;

        // S_FALSE is a success code: the call passes but reports that it did not return S_OK.
        Assert.False(source.StopRecordingBegin(r => received = r));
        // Calls the completion callback with result handle 9, as the native side would.
        Assert.Equal(0, stopped((IntPtr)9));

        Assert.Equal((IntPtr)9, (IntPtr)received);
        // The wrapper passed to the caller has added exactly one reference to handle 9.
        Assert.Equal(1, references[(IntPtr)9]);
        Assert.True(source.StopRecordingEnd(received));
        // The fake returns E_FAIL for any handle other than 9, and the wrapper turns that into a
        // COMException.
        Assert.Throws<COMException>(() => source.StopRecordingEnd(source));
        received.Dispose();
        // Disposing a second time must not release again; the count returns to 0, not -1.
        received.Dispose();
        Assert.Equal(0, references[(IntPtr)9]);
    }

    private class Loader : LibraryImport
    {
        public void LoadAgain()
        {
            // A nonzero handle marks the library as already loaded, so the next load call is
            // expected to throw InvalidOperationException.
            _handle = (IntPtr)1;
            _LoadLibrary("dramevanWorkerManager.dll");
        }
    }

    [Fact]
    public void ALoaderLoadsOnlyOnce()
    {
        Assert.Throws<InvalidOperationException>(() => new Loader().LoadAgain());
    }
}
