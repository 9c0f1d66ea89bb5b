using System;
using System.IO;
using System.Windows;
using System.Windows.Media;

namespace DramevanPlayer
{
    public class LogReadyRoutedEventArgs : RoutedEventArgs
    {
        public string Log { get; set; }
        public string LogSource { get; set; }
    }

    public delegate void LogReadyRoutedEventHandler(object sender, LogReadyRoutedEventArgs e);

    /// <summary>
    /// Silverlight's MediaElement over WPF's: its play state with the CurrentStateChanged event, the
    /// playback log (LogReady), AutoPlay, BufferingTime and SetSource. A stream is played from a
    /// temporary file (WPF plays addresses only); a MediaStreamSource is opened, but WPF has no sink
    /// for its samples, so it does not render.
    /// </summary>
    public class MediaElement : System.Windows.Controls.MediaElement
    {
        private MediaElementState _state = MediaElementState.Closed;
        private string _tempFile;

        public MediaElement()
        {
            // WPF allows Play, Pause and Stop only in Manual mode. Manual on unload also leaves
            // playback to these calls.
            LoadedBehavior = System.Windows.Controls.MediaState.Manual;
            UnloadedBehavior = System.Windows.Controls.MediaState.Manual;
            // Without AutoPlay an opened medium waits as Paused, as in Silverlight.
            MediaOpened += (s, e) => { if (AutoPlay) Play(); else SetState(MediaElementState.Paused); };
            // The end of the medium gives Paused, not Stopped.
            MediaEnded += (s, e) => SetState(MediaElementState.Paused);
            MediaFailed += (s, e) => SetState(MediaElementState.Closed);
            BufferingStarted += (s, e) => SetState(MediaElementState.Buffering);
            // The state after buffering follows AutoPlay, not the state before buffering.
            BufferingEnded += (s, e) => SetState(AutoPlay ? MediaElementState.Playing : MediaElementState.Paused);
        }

        public event RoutedEventHandler CurrentStateChanged;
        public event LogReadyRoutedEventHandler LogReady;

        public bool AutoPlay { get; set; } = true;
        public TimeSpan BufferingTime { get; set; }
        public double RenderedFramesPerSecond { get; private set; }
        public double DroppedFramesPerSecond { get; private set; }
        public MediaStreamSource StreamSource { get; private set; }

        public MediaElementState CurrentState => _state;

        private void SetState(MediaElementState state)
        {
            // Repeating the current state raises no CurrentStateChanged.
            if (_state == state) return;
            _state = state;
            CurrentStateChanged?.Invoke(this, new RoutedEventArgs());
        }

        /// <summary>
        /// These hide the base methods, so a call through a base-class reference skips the state
        /// update.
        /// </summary>
        public new void Play() { base.Play(); SetState(MediaElementState.Playing); }
        public new void Pause() { base.Pause(); SetState(MediaElementState.Paused); }
        public new void Stop() { base.Stop(); SetState(MediaElementState.Stopped); }

        /// <summary>Reports the playback log: the source and the state.</summary>
        public void RequestLog()
        {
            // After SetSource(Stream), Source is the temporary file, so the log names that file.
            LogReady?.Invoke(this, new LogReadyRoutedEventArgs { LogSource = Source?.ToString() ?? StreamSource?.GetType().Name, Log = _state + " " + Position });
        }

        public void SetSource(MediaStreamSource mediaStreamSource)
        {
            StreamSource = mediaStreamSource;
            SetState(MediaElementState.Opening);
            // Nothing here moves the state past Opening for a stream source.
            mediaStreamSource.Open();
        }

        public void SetSource(Stream stream)
        {
            // A previous temporary file still in use is left on disk.
            if (_tempFile != null) try { File.Delete(_tempFile); } catch (IOException) { }
            // GetTempFileName creates an empty file, which File.Create then overwrites.
            _tempFile = Path.GetTempFileName();
            // Copies from the stream's current position to its end. The stream is not disposed
            // here.
            using (var file = File.Create(_tempFile)) stream.CopyTo(file);
            SetState(MediaElementState.Opening);
            Source = new Uri(_tempFile);
        }
    }
}
