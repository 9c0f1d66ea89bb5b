using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Browser;

namespace DramevanPlayer
{
    /// <summary>
    /// The player's application: its start parameters (the page's initParams; on the desktop the
    /// key=value start arguments) and the settings read from them. The bootstrapper in the resources
    /// starts the shell that the "shell" parameter names.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            InitParams = ParseInitParams(Environment.GetCommandLineArgs().Skip(1));
            string source;
            if (InitParams.TryGetValue("session", out source)) InitParams["sessionid"] = source; // the desktop start's names beside the page's
            if (InitParams.TryGetValue("server", out source)) InitParams["source"] = source.TrimEnd('/') + "/ClientBin/DramevanPlayer.xap"; // where the page loaded the plug-in from
            if (InitParams.TryGetValue("source", out source))
                this.Host.Source = new Uri(source, UriKind.Absolute);
            // The page functions the code calls, as their desktop equivalents. Delete, export and the
            // page's other functions have none: they stay absent and their guarded calls skip.
            Page("saveFileAsDialog", a => { var dialog = new Microsoft.Win32.SaveFileDialog { FileName = (string)a[0] }; return dialog.ShowDialog() == true ? dialog.FileName : null; });
            Page("setTitle", a => MainWindow.Title = (string)a[0]);
            Page("lockFile", a => _lockedFile = new FileStream((string)a[0], FileMode.Open, FileAccess.Read, FileShare.Read));
            Page("unlockFile", a => { _lockedFile?.Dispose(); return _lockedFile = null; });
            Page("openNewWindow", a => Process.Start(a[0].ToString()));
            Page("showPrintWindowSimView", a => { string report = Path.Combine(Path.GetTempPath(), "SimulationReport.html"); File.WriteAllText(report, (string)a[0]); return Process.Start(report); });
            Page("toggleHtmlFullscreen", a => this.Host.Content.IsFullScreen = !this.Host.Content.IsFullScreen);
            Page("getHtmlFullscreen", a => this.Host.Content.IsFullScreen);
            InitializeComponent();
        }

        private static FileStream _lockedFile;

        private static void Page(string name, Func<object[], object> function) { HtmlPage.Window.SetProperty(name, function); }

        public static new App Current => (App)Application.Current;

        /// <summary>The start parameters: "key=value" items, the key compared without case.</summary>
        public static IDictionary<string, string> InitParams { get; private set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static IDictionary<string, string> ParseInitParams(IEnumerable<string> args)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var arg in args)
            {
                int eq = arg.IndexOf('=');
                if (eq > 0) result[arg.Substring(0, eq).Trim()] = arg.Substring(eq + 1).Trim();
            }
            return result;
        }

        private static string Param(string key, string fallback = null)
        {
            string value;
            return InitParams != null && InitParams.TryGetValue(key, out value) ? value : fallback;
        }

        private static bool Flag(string key, bool fallback = false)
        {
            bool value;
            return bool.TryParse(Param(key), out value) ? value : fallback;
        }

        /// <summary>The site root the player was loaded from (the address before "ClientBin/").</summary>
        public static string SilverlightRootURI
        {
            get
            {
                string source = Application.Current != null ? Application.Current.Host.Source.ToString() : "http://localhost/";
                int clientBin = source.IndexOf("ClientBin/", StringComparison.OrdinalIgnoreCase);
                return clientBin >= 0 ? source.Substring(0, clientBin) : source.Substring(0, source.LastIndexOf('/') + 1);
            }
        }

        public static string Hostname => Param("hostname", Application.Current != null ? Application.Current.Host.Source.Host : Environment.MachineName);
        public static string Username => Param("username", Environment.UserName);
        public static bool IsSimViewer => Flag("isSimViewer");
        public static bool SimViewInSimManager => Flag("simViewInSimManager");
        /// <summary>The licence state the page passes; without it the player is unlicensed.</summary>
        public static bool IsLicensed => Flag("isLicensed");
        public static bool IsUserAdmin => Flag("isUserAdmin");
        public static bool IsSimManUploadEnabled => Flag("isSimManUploadEnabled");
        public static bool ShowDiagnostics => Flag("showDiagnostics");
        public static bool ShowVersion => Flag("showVersion");
        public static bool EnableCPRData => Flag("enableCPRData");
        public static bool EnableDelete => Flag("enableDelete");
        public static bool PreventVideo => Flag("preventVideo");
        /// <summary>"All", "Errors" or none: what LoggerManager writes.</summary>
        public static string EnableLog => Param("enableLog", "");
        public static string SsxPath => Param("ssxPath", "");
        public static string PutEndpoint => Param("putEndpoint");
        public static string GetEndpoint => Param("getEndpoint");
        public static string CatalogEndpoint => Param("catalogEndpoint");
        public static string RelativeUrlEndpoint => Param("relativeUrlEndpoint", "DebriefViewerService");
        public static string SimViewBeaconLink => Param("simViewBeaconLink", "http://localhost/simview/beacon");
        public static string TimeFormatDefinition => Param("timeFormat", "HH:mm:ss");

        public static int BufferingTime
        {
            get { int seconds; return int.TryParse(Param("bufferingTime"), out seconds) ? seconds : 1; }
        }

        /// <summary>Share of the width the log view takes, as a fraction (0.3: the debrief view's 7:3 split).</summary>
        public static double LogWidthViewPercentage
        {
            get { double percent; return double.TryParse(Param("logWidthViewPercentage"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out percent) ? percent : 0.3; }
        }

        public static bool IsInFullscreenMode => Application.Current != null && Application.Current.Host.Content.IsFullScreen;

        public static Size Size => Application.Current != null ? new Size(Application.Current.Host.Content.ActualWidth, Application.Current.Host.Content.ActualHeight) : new Size();

        /// <summary>Hands the error to the page's logError function, which sends it to the server log.</summary>
        public static void LogToServer(Exception exception)
        {
            if (exception == null) return;
            System.Diagnostics.Trace.TraceError(exception.ToString());
            if (HtmlPage.Window.GetProperty("logError") != null)
                HtmlPage.Window.Invoke("logError", exception.Message + Environment.NewLine + exception.StackTrace);
        }
    }
}
