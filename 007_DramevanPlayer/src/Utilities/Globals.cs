/*
 * Shared UI helpers: a single window manager instance, toast popups centred over the main window
 * that close themselves on a dispatcher timer, and thin wrappers over MessageBox. Also holds a
 * named in-memory text log whose writes and reads lock the same builder.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Caliburn.Micro;

namespace DramevanPlayer
{
    public enum NotificationIcon { Info, Warning, Error }
}

namespace DramevanPlayer.Utilities
{
    public static class Globals
    {
        public static IWindowManager WindowManager { get; } = new WindowManager();

        /// <summary>A short message shown over the main window that goes away by itself.</summary>
        public static class ToastNotification
        {
            public enum MessageType { Info, Warning, Error }

            public static void ShowMessage(string message, MessageType type, float duration = 3)
            {
                // The cast relies on matching values: Info, Warning and Error are 0, 1 and 2 in
                // both enums, so reordering either enum changes which icon is shown.
                ShowMessage(message, (NotificationIcon)type, duration);
            }

            public static void ShowMessage(string message, NotificationIcon icon = NotificationIcon.Info, float duration = 3)
            {
                var owner = Application.Current != null ? Application.Current.MainWindow : null;
                // With no Application or no main window yet, the toast is dropped without any
                // message.
                if (owner == null) return;
                // Must run on the UI thread, because the popup is a UI element and the timer ticks
                // on the calling thread's dispatcher.
                var popup = new System.Windows.Controls.Primitives.Popup
                {
                    PlacementTarget = owner,
                    Placement = System.Windows.Controls.Primitives.PlacementMode.Center,
                    Child = new Border
                    {
                        Background = icon == NotificationIcon.Error ? Brushes.DarkRed : Brushes.DimGray,
                        Padding = new Thickness(12),
                        Child = new TextBlock { Text = message, Foreground = Brushes.White }
                    },
                    IsOpen = true
                };
                // The duration is in seconds; the default of 3 closes the popup after 3 s.
                var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(duration) };
                // The timer is stopped on its first tick, so each toast closes exactly once.
                timer.Tick += (s, e) => { timer.Stop(); popup.IsOpen = false; };
                timer.Start();
            }
        }

        public static void ShowMessage(string message) { System.Windows.MessageBox.Show(message); }

        public static MessageBoxResult MessageBox(string text, string caption, MessageBoxButton button)
        {
            return System.Windows.MessageBox.Show(text, caption, button);
        }
    }

    /// <summary>A named in-memory log whose text the diagnostics view shows.</summary>
    public class DebugLog
    {
        private readonly string _name;
        private readonly System.Text.StringBuilder _text = new System.Text.StringBuilder();
        public DebugLog(string name) { _name = name; }
        /// <summary>
        /// Each line gets a time prefix such as "14:03:07.250 ". The lock keeps writes from
        /// different threads from interleaving within the builder.
        /// </summary>
        public void WriteLine(string line) { lock (_text) _text.AppendLine(DateTime.Now.ToString("HH:mm:ss.fff ") + line); }
        /// <summary>
        /// The log's name comes first on its own line, then every written line in order.
        /// </summary>
        public override string ToString() { lock (_text) return _name + Environment.NewLine + _text; }
    }
}
