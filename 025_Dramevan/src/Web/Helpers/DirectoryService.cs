/*
 * Keeps a live list of capture devices: a timer calls Refresh, which gathers USB cameras and
 * microphones from the media engine's device database and the active, undeleted network cameras
 * from the devices table, then reconciles them into the shared collection under its lock. Each
 * listed device is an EngineDevice that opens a media source through the media manager on
 * activation and records to a file while active. Every Begin step hands its callback an Outcome,
 * and the matching End step rethrows the error that Outcome carries. Devices appear only after
 * Run; Shutdown stops the refreshes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using DirectoryLib;
using DirectoryLib.Model;
using Dramevan.Repositories;
using dramevanWorkerManager.Core;
using dramevanWorkerManager.Media;
using dramevanWorkerManager.MediaConfiguration;
using jalderia.concurrency;
using jalderia.multimedia.foundation.core;

namespace Dramevan.Web.Helpers
{
    /// <summary>
    /// The device directory: the USB cameras and microphones the media engine's device database lists,
    /// and the network cameras of the devices table. Run looks again every few seconds, so devices that
    /// appear after the media engine is loaded or the database is created are found then.
    /// </summary>
    public class DirectoryService : IDirectoryService
    {
        /// <summary>
        /// The first refresh starts at once (due time zero), then one every five seconds.
        /// </summary>
        private static readonly TimeSpan Interval = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Its lock also guards _timer, and the reconciliation in Refresh runs under it.
        /// </summary>
        private readonly ObservableCollection<DirectoryDevice> _devices = new ObservableCollection<DirectoryDevice>();
        /// <summary>
        /// Null before Run and again after Shutdown.
        /// </summary>
        private Timer _timer;

        public ObservableCollection<DirectoryDevice> Devices
        {
            get { return _devices; }
        }

        public void Run()
        {
            lock (_devices)
            {
                // A second Run while the timer exists does nothing, so only one timer refreshes at
                // a time.
                if (_timer == null) _timer = new Timer(_ => Refresh(), null, TimeSpan.Zero, Interval);
            }
        }

        public void Shutdown()
        {
            lock (_devices)
            {
                if (_timer != null) _timer.Dispose();
                // Clearing the field lets a later Run start a new timer.
                _timer = null;
            }
        }

        public DirectoryDevice GetDevice(string id)
        {
            // Exact string match on the id; null when no listed device has it.
            lock (_devices) return _devices.FirstOrDefault(d => d.Id == id);
        }

        /// <summary>Adds the devices found now and removes those that are gone; a device still there keeps its object.</summary>
        private void Refresh()
        {
            // The list is built outside the lock so the engine and database queries do not hold
            // readers up. If a step throws, it holds only what was gathered before that step, and
            // the reconciliation below still runs on it.
            var found = new List<EngineDevice>();
            try
            {
                // Engine devices are read only when the media library is loaded and its device
                // database initializes.
                if (MediaModule.getLibrary() != null && DirectShowDeviceDatabase.Initialize())
                {
                    var database = new DirectShowDeviceDatabase();
                    // Cameras keep their frame sizes; the null properties make EngineDevice build
                    // USB properties from the id and name.
                    found.AddRange(database.getDeviceInfo().Select(c => new EngineDevice(c.Id, c.Name, DirectoryType.VIDEO, c.Resolutions, null)));
                    found.AddRange(database.getAudioDeviceInfo().Select(a => new EngineDevice(a.Id, a.Name, DirectoryType.AUDIO, null, null)));
                }
                using (var unitOfWork = new UnitOfWork())
                {
                    foreach (var device in unitOfWork.Device.Get(d => d.Active && !d.Deleted, null, "DeviceProperties").ToList())
                    {
                        // Tags are matched in lowercase, values that are null are dropped, and of
                        // repeated tags the first value wins: "Type"="usb" then "type"="ip" gives
                        // type=usb.
                        var properties = device.DeviceProperties.Where(p => p.Value != null).GroupBy(p => p.Tag.ToLowerInvariant()).ToDictionary(g => g.Key, g => g.First().Value);
                        string type;
                        // USB rows are skipped (case-insensitive), since USB devices come from the
                        // engine's database above.
                        if (properties.TryGetValue("type", out type) && type.ToLowerInvariant() == "usb") continue;
                        // The database id replaces any stored "id" tag.
                        properties["id"] = device.Id.ToString();
                        found.Add(new EngineDevice(device.Id.ToString(), device.Name, DirectoryType.VIDEO, null, properties));
                    }
                }
            }
            catch (Exception ex)
            {
                // No media engine or no migrated database yet: the next round tries again.
                LoggerManager.LogException(ex);
            }

            lock (_devices)
            {
                // Devices are matched by Id only, so one still present keeps its object and any
                // active source.
                foreach (var gone in _devices.Where(d => !found.Any(f => f.Id == d.Id)).ToList()) _devices.Remove(gone);
                // The check runs per element while adding, so an id found twice is added once.
                foreach (var added in found.Where(f => !_devices.Any(d => d.Id == f.Id))) _devices.Add(added);
            }
        }

        private class Outcome : IResult
        {
            /// <summary>
            /// Null means the step succeeded.
            /// </summary>
            public Exception Error;
        }

        /// <summary>
        /// A device opened through the media engine: activation creates its media source with the
        /// device's properties and the selected frame size and rate; recording writes to the file named.
        /// </summary>
        private class EngineDevice : DirectoryDevice
        {
            private readonly List<Resolution> _resolutions;
            private readonly Dictionary<string, string> _properties;
            private Resolution _format;
            private MediaSource _source;

            public EngineDevice(string id, string name, DirectoryType type, List<Resolution> resolutions, Dictionary<string, string> properties)
                : base(id, name, type)
            {
                // Sorted by pixel count, smallest first: 640x480 (307200) comes before 1280x720
                // (921600).
                _resolutions = (resolutions ?? new List<Resolution>()).OrderBy(r => r.CameraResolutionX * r.CameraResolutionY).ToList();
                // Activation uses the smallest size until a format is selected; null for a
                // microphone.
                _format = _resolutions.FirstOrDefault();
                // Network cameras pass their table properties; engine devices get these USB ones.
                _properties = properties ?? new Dictionary<string, string>
                {
                    { "type", "usb" }, { "usb_device_id", id }, { "display_name", name },
                    { "mediatype", type == DirectoryType.AUDIO ? "audio" : "video" },
                };
            }

            public override byte[] PrivateData
            {
                // Read once into a local so a deactivation between the check and the read cannot
                // leave a null to dereference.
                get { var source = _source; return source == null ? null : source.PrivateData; }
            }

            /// <summary>One range per frame size, smallest "Low", largest "High"; a microphone has the one range "Low".</summary>
            public override List<QualityRange> GetQualityRanges()
            {
                if (_resolutions.Count == 0)
                    return new List<QualityRange> { new QualityRange { Name = "Low", Minimum = new MediaResolution(0), Maximum = new MediaResolution(0) } };
                return _resolutions.Select((r, i) =>
                {
                    // Width goes in the upper 32 bits, height in the lower: 640x480 becomes (640
                    // << 32) | 480.
                    var size = new MediaResolution(((ulong)r.CameraResolutionX << 32) | (uint)r.CameraResolutionY);
                    // With 320x240, 640x480 and 1280x720 the names are Low, Medium 640x480 and
                    // High; a single size is named Low.
                    string name = i == 0 ? "Low" : i == _resolutions.Count - 1 ? "High" : "Medium " + r.CameraResolutionX + "x" + r.CameraResolutionY;
                    return new QualityRange { Name = name, Minimum = size, Maximum = size };
                }).ToList();
            }

            /// <summary>The engine gives encoded frames, not a media event stream.</summary>
            public override IMediaEventStream GetStream()
            {
                return null;
            }

            public override void _BeginActivate(JalderiaAsyncCallback.tFnOnComplete fnComplete)
            {
                var manager = MediaModule.GetMediaManager();
                if (manager == null) throw new InvalidOperationException("The media engine is not loaded");
                // A copy, so the size and rate of one activation do not change the stored
                // properties.
                var properties = new Dictionary<string, string>(_properties);
                if (_format != null)
                {
                    properties["width"] = _format.CameraResolutionX.ToString();
                    properties["height"] = _format.CameraResolutionY.ToString();
                    properties["framerate"] = _format.Framerates.Max().ToString();
                }
                var outcome = new Outcome();
                MediaSource source = null;
                // The first callback records a failed creation; only the second completes the
                // activation, passing any earlier error along.
                source = manager.CreateMediaSourceBegin(properties,
                    result => { if (!manager.CreateMediaSourceEnd(source, result)) outcome.Error = new InvalidOperationException("The media source was not created"); },
                    result =>
                    {
                        if (outcome.Error == null && !source.GetInitializeResult(result)) outcome.Error = new InvalidOperationException("The media source did not start");
                        // The source is kept only on success, so recording after a failed
                        // activation throws "not active".
                        if (outcome.Error == null) _source = source;
                        fnComplete(outcome);
                    });
            }

            public override void _EndActivate(IResult result)
            {
                End(result);
            }

            /// <summary>Picks the largest frame size between minimum and maximum, at its highest rate.</summary>
            public override void _BeginSelectFormat(MediaResolution minimum, MediaResolution maximum, JalderiaAsyncCallback.tFnOnComplete fnComplete)
            {
                var outcome = new Outcome();
                // On the ascending list LastOrDefault takes the largest size in range: minimum 0x0
                // and maximum 800x600 among the three sizes above picks 640x480.
                var format = _resolutions.LastOrDefault(r => r.CameraResolutionX >= minimum.Width && r.CameraResolutionY >= minimum.Height
                    && r.CameraResolutionX <= maximum.Width && r.CameraResolutionY <= maximum.Height);
                // A device without frame sizes accepts any range and keeps a null format.
                if (format != null || _resolutions.Count == 0) _format = format;
                else outcome.Error = new ArgumentOutOfRangeException("minimum", "No format of this device lies in the range");
                fnComplete(outcome);
            }

            public override void _EndSelectFormat(IResult result)
            {
                End(result);
            }

            public override void _BeginStartRecording(string pathAndFile, JalderiaAsyncCallback.tFnOnComplete fnComplete)
            {
                var source = Active();
                // Run catches what StartRecordingEnd throws and carries it in the Outcome, so the
                // error surfaces in _EndStartRecording rather than on the engine's callback.
                source.StartRecordingBegin(pathAndFile, result => fnComplete(Run(() => source.StartRecordingEnd(result))));
            }

            public override void _EndStartRecording(IResult result)
            {
                End(result);
            }

            public override void _BeginStopRecording(JalderiaAsyncCallback.tFnOnComplete fnComplete)
            {
                var source = Active();
                source.StopRecordingBegin(result => fnComplete(Run(() => source.StopRecordingEnd(result))));
            }

            public override void _EndStopRecording(IResult result)
            {
                End(result);
            }

            public override void _BeginDeactivate(JalderiaAsyncCallback.tFnOnComplete fnComplete)
            {
                var source = _source;
                // Cleared before closing, so PrivateData and Active see the device inactive at
                // once, and a second deactivation completes immediately.
                _source = null;
                if (source == null) { fnComplete(new Outcome()); return; }
                // The source is disposed only after the manager reports it closed.
                MediaModule.GetMediaManager().Close(source, result => { source.Dispose(); fnComplete(new Outcome()); });
            }

            public override void _EndDeactivate(IResult result)
            {
                End(result);
            }

            private MediaSource Active()
            {
                var source = _source;
                if (source == null) throw new InvalidOperationException("The device is not active");
                return source;
            }

            private static Outcome Run(Func<bool> end)
            {
                try { end(); return new Outcome(); }
                catch (Exception ex) { return new Outcome { Error = ex }; }
            }

            private static void End(IResult result)
            {
                var outcome = result as Outcome;
                // Outcome is private to the service, so only results this class produced pass.
                if (outcome == null) throw new ArgumentException("Not a result of this device", "result");
                if (outcome.Error != null) throw outcome.Error;
            }
        }
    }
}
