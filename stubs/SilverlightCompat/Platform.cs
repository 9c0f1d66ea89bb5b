// Stand-in for the Silverlight-only members of System.Windows: Deployment, the unhandled-exception
// arguments, the plug-in host (Application.Host: its source address and full-screen content) and
// elevated permissions, written as C# 14 extension members over WPF's Application.
using System.Windows.Threading;

namespace System.Windows
{
    public sealed class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher => Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled) { ExceptionObject = ex; Handled = handled; }
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    /// <summary>The plug-in's content area: full screen means the main window maximised without border.</summary>
    public class Content
    {
        public event EventHandler FullScreenChanged;
        public event EventHandler Resized;
        public double ActualWidth => Application.Current?.MainWindow?.ActualWidth ?? 0;
        public double ActualHeight => Application.Current?.MainWindow?.ActualHeight ?? 0;

        public bool IsFullScreen
        {
            get { return Application.Current?.MainWindow?.WindowState == WindowState.Maximized && Application.Current.MainWindow.WindowStyle == WindowStyle.None; }
            set
            {
                var w = Application.Current?.MainWindow;
                if (w == null || value == IsFullScreen) return;
                w.WindowStyle = value ? WindowStyle.None : WindowStyle.SingleBorderWindow;
                w.WindowState = value ? WindowState.Maximized : WindowState.Normal;
                FullScreenChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class SilverlightHost
    {
        /// <summary>The address the program was started from (the page's plug-in source).</summary>
        public Uri Source { get; set; } = new Uri("http://localhost/ClientBin/DramevanPlayer.xap");
        public Content Content { get; } = new Content();
    }

    public static class SilverlightApplicationExtensions
    {
        private static readonly SilverlightHost _host = new SilverlightHost();

        extension(Application application)
        {
            public SilverlightHost Host => _host;
            /// <summary>An out-of-browser trusted application; a desktop program always is.</summary>
            public bool HasElevatedPermissions => true;
            /// <summary>Silverlight's root element: a WPF program shows it in its main window.</summary>
            public UIElement RootVisual
            {
                get { return application.MainWindow?.Content as UIElement; }
                set
                {
                    if (application.MainWindow == null) application.MainWindow = new Window();
                    application.MainWindow.Content = value;
                    application.MainWindow.Show();
                }
            }
        }
    }
}
