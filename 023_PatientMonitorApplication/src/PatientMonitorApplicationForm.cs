/*
 * Hosts the monitor control in the main window and drives start-up, connection to the server,
 * reconnection and shutdown. The constructor sets up translation, a splash screen and a one-shot
 * timer, then registers ConnectionObtained and SetupParameters with StartupLib. Load waits for the
 * timer flag, checks the license, and loops until StartupLib.Startup either succeeds or exits.
 * AfterStartup, handed to StartupLib as the after-startup delegate, fires the registered callbacks
 * and starts parameter updates and connection checks. Window size, position and full-screen state
 * are kept in user settings; they are saved on exit or when entering full screen, and restored
 * when a connection is obtained.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Specialized;
using System.Configuration;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Collections.Generic;
using ElteNo;
using SapsCommonResources;
using PatientMonitorApplication.Properties;
using UnifiedTools;
using Zalrevel.Startup;
using ElteNoWPF.Manikin_PC_Status;
using ElteNoPublic.Startup;


namespace PatientMonitorApplication
{
    public class PatientMonitorApplicationForm : Form
    {
        /// <summary>
        /// Monitor display control, created in the constructor and placed in monitorPanel. Exit,
        /// WndProc and the connection callbacks all forward to it, so it must exist before any of
        /// them runs.
        /// </summary>
        PMControl pmControl;

        ElteNo.Splash splash;

        /// <summary>
        /// Fires once after splashDisplayTime milliseconds on a thread-pool thread. Its handler
        /// only sets hideSplash, which Load polls.
        /// </summary>
        private System.Timers.Timer splashTimer;

        /// <summary>
        /// Written by splashTimer_Elapsed on a timer thread and read in a polling loop by Load on
        /// the UI thread.
        /// </summary>
        private bool hideSplash;

        /// <summary>
        /// Simulation ID recorded by ConnectionLost and compared by ConnectionRestored. A stored
        /// value of 0 always counts as a mismatch there.
        /// </summary>
        private int lastSessionID;


        public PatientMonitorApplicationForm()
        {
            ZalrevelUtil.FolderManager.Init("Client_PM");

            Translator.QueryAboutChangingSystemLocale(Translator.SpecificLocale, this);

            ZalrevelUtil.ZalrevelTranslator translator = new ZalrevelUtil.ZalrevelTranslator();
			// Registers this assembly's resource table with the translator, which is then made the
			// active translator for culture conversion.
			translator.addResourceManager(new ResourceManager( "PatientMonitorApplication.Properties.Resources", Assembly.GetExecutingAssembly() ) );
			NetParamLibCS.CultureConverter.ActiveTranslator = translator;

			ZalrevelUtil.Util.MainForm = this;			

            // splashDisplayTime is 2000, so the splash stays up for at least two seconds. Field
            // initializers run before this constructor body, so the value is already set here.
            splashTimer = new System.Timers.Timer(splashDisplayTime);
            splashTimer.Elapsed += new System.Timers.ElapsedEventHandler(splashTimer_Elapsed);
            splashTimer.Enabled = true;

            splash = ElteNo.Splash.get();
			splash.SetImage(Resources.splash_pm);
			splash.ShowSplash(); 

            
            // Repair the firewall if configured wrong
            if (!ZalrevelUtil.FirewallManager.CheckPMFirewall())
            {
                ZalrevelUtil.FirewallManager.RepairPMFirewall();
            }

            // Enable pupillary responses
            // app.config sets it already; where it does not, writing to AppSettings only changes
            // the in-memory collection for this process (mono's collection is read-only).
            if (ConfigurationManager.AppSettings["enablePupilMonitor"] != "true")
                ConfigurationManager.AppSettings["enablePupilMonitor"] = "true";
            NameValueCollection appSettings = ConfigurationManager.AppSettings;

            // Must come before any use of monitorPanel, menuStrip1 or contextMenuStrip1, which
            // InitializeComponent creates.
            InitializeComponent();

            // Replaces the Name that InitializeComponent set ("PatientMonitorApplicationMainForm")
            // with the assembly name.
            this.Name = AssemblyInfo.GetAssemblyInfo(AssemblyInfoEnum.AssemblyName);

            pmControl = new PMControl(this);

            monitorPanel.Controls.Add(pmControl);

            int deviceID = ZalrevelUtil.SimStoreManager.Instance.HasDeviceId;
            // The callbacks are only registered here; AfterStartup triggers them later through
            // ConnectionEstablishedInvoke and ParameterInitialiseInvoke.
            StartupLib.AddConnectionEstablished(ConnectionObtained);
            StartupLib.AddParameterInitialiser(SetupParameters);

            this.Icon = Resources.PM;

            ZalrevelUtil.WLan.configureWLAN();
        }
		
        /// <summary>
        /// Runs on a timer thread. It disables the timer so it fires only once, then raises the
        /// flag that releases the wait in Load.
        /// </summary>
        private void splashTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            splashTimer.Enabled = false;
            hideSplash = true;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Shared shutdown path. It saves the window state (ignoring any failure so shutdown
        /// continues), prepares the monitor control and terminates the network client. With exit
        /// true it also unhooks FormClosing, so the closing that Application.Exit causes does not
        /// run this cleanup a second time.
        /// </summary>
        private void Exit(bool exit)
        {
            try
            {
                saveWindowState();
            }
            catch (Exception)
            {
            }
            pmControl.PrepareToClose();
            NetClientLib.NetClientManager.sGet().terminateClient();

            if (exit)
            {
                FormClosing -= PatientMonitorApplicationMainForm_FormClosing;

                Application.Exit();
                Application.ExitThread();
            }
        }

        private void PatientMonitorApplicationMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close that comes from Application.Exit only cleans up. Any other close reason
            // cleans up and then ends the application.
            Exit(e.CloseReason != CloseReason.ApplicationExitCall);
        }


        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SapsCommonResources.AboutView.ShowWindow("file://" + Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), @"Licenses\LegalInfo.html"), null, null);
        }


        /// <summary>
        /// Blocks the UI thread in 100 ms sleeps until the splash timer fires, so the splash closes
        /// no earlier than splashDisplayTime after construction.
        /// </summary>
        private void PatientMonitorApplicationMainForm_Load(object sender, EventArgs e)
        {
            // Remove Splash
            while (!hideSplash)
            {
                System.Threading.Thread.Sleep(100);
            }
            splash.CloseSplash();

            if (!LicenseLib.CheckAndSetSessionLicense())
            {
                Exit(true);
            }
            // Setup connection to Server 
            while (true)
            {
                // Retries until Startup returns without throwing. Each exception shows a message
                // box and starts another attempt, while a false result calls Exit(true) and leaves
                // the loop.
                try
                {
                    // Set before every Startup call, so each attempt has AfterStartup as its
                    // after-startup delegate.
                    StartupLib.SetAfterStartupDelegate(AfterStartup);
                    if (!StartupLib.Startup(false /* silentMode */, false /* forceConnectEnabled */))
                    {
                        Exit(true);
                        // The Manikin/PC is not connected, or not running.
                        break;
                    }

                    // Reached only when Startup returned true.
                    this.pmControl.SetEFMMode();
                }
                catch (Exception)
                {
                    MessageBox.Show(Translator.gettextTranslate( "Failed connecting to Manikin, please try again."), "Connection failed 2", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    continue;
                }
                break;
            }
        }


        /// <summary>
        /// Order matters here. The registered connection and parameter callbacks run before the
        /// content filter and reconnect delegates are set, and before periodic parameter updates
        /// and connection checks start. Any exception is logged together with its inner exception
        /// and reported as false.
        /// </summary>
        private bool AfterStartup()
        {
            try
            {
                StartupLib.ConnectionEstablishedInvoke();
                StartupLib.ParameterInitialiseInvoke();
                PerformCommonInitialization();
                NetDataLib.ClientFacade.sGet().SetReceiveContentFilter(195);
                StartupLib.SetReconnectDelegates(ConnectionLost, ConnectionRestored);
                StartupLib.StartParameterUpdate();
                StartupLib.StartConnectionCheck();
            }
            catch (Exception ex)
            {
                LogException(ex, "AfterStartup failed");
                return false;
            }

            return true;
        }


        private void PerformCommonInitialization()
        {
            // Same call ConnectionRestored makes once a reconnect is accepted.
            NetClientLib.NetClientManager.sGet().addOldJobs();
        }


        /// <summary>
        /// Registered through SetReconnectDelegates. It records the last started simulation ID for
        /// ConnectionRestored to compare, stops the network client and reports the lost connection
        /// to the status manager.
        /// </summary>
        private void ConnectionLost()
        {
            lastSessionID = ZalrevelUtil.SessionManager.get().getLastStartedSimulationID();
            NetClientLib.NetClientManager.sGet().stopClient();
            Manikin_PC_StatusManager.Instance.SimEngineLostConnection();
        }


        /// <summary>
        /// Decides whether a reconnection resumes the same session. With last 5 and current 5, it
        /// resumes and restarts updates, returning SUCCESS, or FAIL if that throws. With last 5 and
        /// current 0, it returns TRY_AGAIN with no message. With last 5 and current 7, or with last
        /// 0 and any current value, it shows and logs the session-differs text, runs Exit on the
        /// form's thread and returns TRY_AGAIN.
        /// </summary>
        private ConnectionRestoredResult ConnectionRestored()
        {
            int sessionID = ZalrevelUtil.SessionManager.get().getCurrentSimulationID();
            if ((sessionID != lastSessionID) || ( lastSessionID == 0))
            {
                if ((sessionID == 0) && (lastSessionID != 0))
                    return ConnectionRestoredResult.TRY_AGAIN;
                MessageBox.Show(Translator.gettextTranslate("SessionDiffersText"), Translator.gettextTranslate("SessionDiffersTitle"), MessageBoxButtons.OK);
                NetDataLib.ClientWarningManager.get().addDataToLocalLog(Translator.gettextTranslate("SessionDiffersText"));                
                // Control.Invoke runs Exit on the thread that owns the form and waits for it to
                // finish.
                this.Invoke(new Action<bool>(Exit), new object[] { true });
                return ConnectionRestoredResult.TRY_AGAIN;
                
            }
            try
            {
                NetClientLib.NetClientManager.sGet().addOldJobs();
                StartupLib.UpdateExecutionMode();
                StartupLib.StartParameterUpdate();
                StartupLib.StartConnectionCheck();
                return ConnectionRestoredResult.SUCCESS;
            }
            catch (Exception ex)
            {
                NetDataLib.ClientWarningManager.get().reportException( ex, "Failed to reconnect" );
                return ConnectionRestoredResult.FAIL;
            }
        }


        private static void LogTrace(string message)
        {
            NetDataLib.ClientWarningManager.get().reportTrace(message);
        }


        private static void LogError(string message)
        {
            NetDataLib.ClientWarningManager.get().reportError(message);
        }


        /// <summary>
        /// Reports the exception and, when present, its direct inner exception as a second entry.
        /// Deeper nested exceptions get no entry of their own.
        /// </summary>
        private static void LogException(Exception ex, string message)
        {
            NetDataLib.ClientWarningManager.get().reportException(ex, "Exception: " + message);
            if (ex.InnerException != null)
            {
                NetDataLib.ClientWarningManager.get().reportException(ex.InnerException, "Inner exception: " + message);
            }
        }


        protected void EnableGUI(bool enable)
        {
            Enabled = enable;
        }


        /// <summary>
        /// Starts the documentation viewer with a "doc=" argument. It first tries the LaunchPath
        /// registry value, then falls back to Path plus the executable name. If both keys are
        /// missing, the viewer is not started.
        /// </summary>
        private void ShowHelp()
        {
            string mdBook_dir = "patientMonitorHelp";

            string doc_viewer = "";
            try
            {
                //CPR Programmed PC will save this value to "LaunchPath"
                doc_viewer = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Zalrevel Medical\Zalrevel Documentation Viewer", false).GetValue("LaunchPath").ToString();
            }
            catch
            {
                //Other installations save this value to "Path"
                try
                {
                    // Reached when the LaunchPath lookup throws, for example when OpenSubKey or
                    // GetValue returns null and ToString is called on it. Path holds a directory,
                    // so the executable name is appended.
                    doc_viewer = Path.Combine(Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Zalrevel Medical\Zalrevel Documentation Viewer", false).GetValue("Path").ToString(), "DocumentationViewer.exe");
                }
                catch (Exception ex)
                {
                    LogException(ex, "Documentation viewer not found");
                    return;
                }
            }

            string path = "doc=" + mdBook_dir;

            System.Diagnostics.Process DocViewer = new System.Diagnostics.Process();
            DocViewer.StartInfo = new System.Diagnostics.ProcessStartInfo() { FileName = doc_viewer, Arguments = path };
            DocViewer.Start();
        }

        private void helpToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            ShowHelp();
        }


        /// <summary>
        /// Window messages handled in WndProc. The toolbar values lie above WM_USER, where the
        /// range for private window messages starts.
        /// </summary>
        public const int WM_TaskbarRClick = 0x0313;
        public const int WM_USER = 0x0400;
        public const int WM_MYHELP = 0x0605;   // Button 5 in the AGS toolbar
        public const int WM_FULLSCREEN = 0x0606;   // Button 6 in the AGS toolbar
        public const int WM_SHOWLABSDIALOG = 0x0607;   // Button 7 in the AGS toolbar
        public const int WM_MINIMIZE = 0x0608;   // Button 8 in the AGS toolbar
        public const int WM_MYABOUT = 0x0609;   // Button 9 in the AGS toolbar

        /// <summary>
        /// Custom messages run the same actions as the matching menu items, passing a null sender
        /// and null args. Unlisted messages, and the taskbar right-click outside full screen, go to
        /// the base handler.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_MYHELP:
                    ShowHelp();
                    break;
                case WM_MYABOUT:
                    aboutToolStripMenuItem_Click(null, null);
                    break;
                case WM_FULLSCREEN:
                    fullScreenToolStripMenuItem_Click(null, null);
                    break;
                case WM_MINIMIZE:
                    this.WindowState = FormWindowState.Minimized;
                    break;
                case WM_SHOWLABSDIALOG:
                    pmControl.PMShowLabsDialog();
                    break;
                case WM_TaskbarRClick:
                    // Is the window full screen?  If so, we'll allow a popup menu invocation
                    if (this.FormBorderStyle == FormBorderStyle.None)
                    {
                        // The window is full screen, so the popup can be invoked
                        int mouseX = Cursor.Position.X - this.Location.X;
                        // Turns the cursor's screen position into form coordinates and lifts the
                        // menu by the height of its exit item. For example, a cursor at (500, 800)
                        // on a form at (0, 0) with a 22-pixel item shows the menu at (500, 778).
                        int mouseY = Cursor.Position.Y - this.Location.Y - exitToolStripMenuItem1.Height;
                        Point p = new Point(mouseX, mouseY);
                        contextMenuStrip1.Show(this, p);
                    }
                    else
                    {
                        base.WndProc(ref m);
                    }
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        #region Full screen methods

        /// <summary>
        /// Toggles full screen. Leaving it restores the saved size and location but not the saved
        /// window state. Entering it saves the current state first, then covers the bounds of the
        /// screen that Screen.FromControl picks for the form.
        /// </summary>
        private void fullScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.FormBorderStyle == FormBorderStyle.None)
            {
                // Currently full screen, so restore
                this.FormBorderStyle = FormBorderStyle.Sizable;
                menuStrip1.Visible = true;
                restoreWindowState(false);

            }
            else
            {   // Currently via GUI, so maximize
                saveWindowState();
                this.FormBorderStyle = FormBorderStyle.None;

                Screen screen = Screen.FromControl(this);
                this.Left = screen.Bounds.Left;
                this.Top = screen.Bounds.Top;
                this.Width = screen.Bounds.Width;
                this.Height = screen.Bounds.Height;

                // Turn off the menu
                menuStrip1.Visible = false;
            }
        }


        /// <summary>
        /// A normal or full-screen form keeps its live Size and Location; a maximized or minimized
        /// one stores RestoreBounds, the size and position it returns to. MyFullScreen records
        /// whether the border is off, which restoreWindowState reads back as full screen.
        /// </summary>
        private void saveWindowState()
        {
            /// Base definitions on State rather than bounds because the form
            /// may be minimized when asked to save.
            Settings.Default.MyState = this.WindowState;
            if (WindowState == FormWindowState.Normal || FormBorderStyle == System.Windows.Forms.FormBorderStyle.None)
            {
                // A normal form
                Settings.Default.MySize = this.Size;
                Settings.Default.MyLoc = this.Location;
            }
            else
            {
                // Maximized
                Settings.Default.MySize = this.RestoreBounds.Size;
                Settings.Default.MyLoc = this.RestoreBounds.Location;
            }
            Settings.Default.MyFullScreen = (this.FormBorderStyle == System.Windows.Forms.FormBorderStyle.None);
            Settings.Default.Save();
        }


        /// <summary>
        /// With restoreFullFlag true, it reapplies either full screen (border off, menu hidden,
        /// Normal state) or the saved state with border and menu. In both cases it then applies the
        /// saved size, and uses the saved location only if some screen's working area contains it,
        /// else (0, 0). For example, a saved (3000, 100) after a monitor is removed falls back to
        /// (0, 0).
        /// </summary>
        private void restoreWindowState(bool restoreFullFlag)
        {
            /// Full:  Restore only the FORM normal vs fullscreen
            if (restoreFullFlag)
            {
                if (Settings.Default.MyFullScreen)
                {
                    menuStrip1.Visible = false;
                    this.FormBorderStyle = FormBorderStyle.None;
                    this.WindowState = FormWindowState.Normal;
                }
                else
                {
                    menuStrip1.Visible = true;
                    this.FormBorderStyle = FormBorderStyle.Sizable;
                    this.WindowState = Settings.Default.MyState;
                }
            }

            this.Size = Settings.Default.MySize;

            Point formLoc = new Point(0, 0);
            foreach (Screen screen in System.Windows.Forms.Screen.AllScreens)
            {
                if (screen.WorkingArea.Contains(Settings.Default.MyLoc))
                {
                    formLoc = Settings.Default.MyLoc;
                    break;
                }
            }
            this.Location = formLoc;

            // Trim off the lower-right corner if position is bad!
            if (Location.X >= System.Windows.Forms.Screen.PrimaryScreen.Bounds.Right ||
                Location.Y >= System.Windows.Forms.Screen.PrimaryScreen.Bounds.Bottom)
            {
                // This check looks only at the primary screen's bounds, so a location inside a
                // screen to its right or below is also reset to (0, 0).
                Location = new Point(0, 0);
            }
        }


        #endregion


        /// <summary>
        /// Registered as the parameter initialiser. After the monitor control sets up its
        /// parameters, a failed session license check runs Exit on the form's thread.
        /// </summary>
        private void SetupParameters()
        {
            pmControl.SetupParameters();
            if (!pmControl.CheckSessionLicense())
            {
                this.Invoke(new Action<bool>(Exit), new object[] { true });
            }
        }

        /// <summary>
        /// Moves to the form's thread with Invoke, blocking the caller until
        /// ConnectionObtainedInvoked finishes.
        /// </summary>
        private void ConnectionObtained(NetClientLib.INetClient newConnection)
        {
            this.Invoke(new Action<NetClientLib.INetClient>(ConnectionObtainedInvoked), new object[] { newConnection });
        }

        /// <summary>
        /// With enableFullScreenMenus missing or "true", the saved layout is restored. Any other
        /// value forces a borderless form filling a screen, with the menu hidden.
        /// </summary>
        private void ConnectionObtainedInvoked(NetClientLib.INetClient newConnection)
        {
            if ((ConfigurationManager.AppSettings["enableFullScreenMenus"] == null) || (ConfigurationManager.AppSettings["enableFullScreenMenus"] == "true"))
            {
                // Restore the window last known State and Loc
                restoreWindowState(true);
            }
            else
            {
                // Maximize form to fill a screen
                this.FormBorderStyle = FormBorderStyle.None;
                // Prefer a screen other than the primary one
                Screen screen = null;
                // Stops at the first non-primary screen. With only one monitor the loop ends with
                // the primary screen selected.
                foreach (Screen s in Screen.AllScreens)
                {
                    screen = s;
                    if (screen != System.Windows.Forms.Screen.PrimaryScreen)
                        break;
                }
                this.Left = screen.Bounds.Left;
                this.Top = screen.Bounds.Top;
                this.Width = screen.Bounds.Width;
                this.Height = screen.Bounds.Height;

                // Turn off the menu strip
                menuStrip1.Visible = false;
            }
            pmControl.ConnectionString = StartupLib.GetConnectionHostName();
            // Appends the server address when it differs from the host name; for example, host
            // "hostA" and address "addrB" give "hostA, addrB". An empty host name yields just the
            // address, with no separator.
            if (pmControl.ConnectionString != newConnection.getServerAddress())
            {
                if (pmControl.ConnectionString.Length > 0)
                    pmControl.ConnectionString += ", ";
                pmControl.ConnectionString += newConnection.getServerAddress();
            }
            // The monitor control is told first, then the user manager and the session manager.
            pmControl.ConnectionObtained(newConnection);
            ZalrevelUtil.UserManager.get().ConnectionObtained(newConnection);
            ZalrevelUtil.SessionManager.get().ConnectionObtained(newConnection);
        }

        private void PatientMonitorApplicationMainForm_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatientMonitorApplicationForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fullScreenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.parameterLoggingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.monitorPanel = new System.Windows.Forms.Panel();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpStripMenuItem,
            this.debugToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fullScreenToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            // 
            // fullScreenToolStripMenuItem
            // 
            this.fullScreenToolStripMenuItem.Name = "fullScreenToolStripMenuItem";
            resources.ApplyResources(this.fullScreenToolStripMenuItem, "fullScreenToolStripMenuItem");
            this.fullScreenToolStripMenuItem.Click += new System.EventHandler(this.fullScreenToolStripMenuItem_Click);
            // 
            // helpStripMenuItem
            // 
            this.helpStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.helpStripMenuItem.Name = "helpStripMenuItem";
            resources.ApplyResources(this.helpStripMenuItem, "helpStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click_1);
            // 
            // debugToolStripMenuItem
            // 
            this.debugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.parameterLoggingToolStripMenuItem});
            this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
            resources.ApplyResources(this.debugToolStripMenuItem, "debugToolStripMenuItem");
            // 
            // parameterLoggingToolStripMenuItem
            // 
            this.parameterLoggingToolStripMenuItem.Name = "parameterLoggingToolStripMenuItem";
            resources.ApplyResources(this.parameterLoggingToolStripMenuItem, "parameterLoggingToolStripMenuItem");
            this.parameterLoggingToolStripMenuItem.Click += new System.EventHandler(this.parameterLoggingToolStripMenuItem_Click);
            // 
            // monitorPanel
            // 
            this.monitorPanel.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.monitorPanel, "monitorPanel");
            this.monitorPanel.Name = "monitorPanel";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // exitToolStripMenuItem1
            // 
            resources.ApplyResources(this.exitToolStripMenuItem1, "exitToolStripMenuItem1");
            this.exitToolStripMenuItem1.Image = global::PatientMonitorApplication.Properties.Resources.x1;
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            this.exitToolStripMenuItem1.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // PatientMonitorApplicationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.monitorPanel);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "PatientMonitorApplicationMainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PatientMonitorApplicationMainForm_FormClosing);
            this.Load += new System.EventHandler(this.PatientMonitorApplicationMainForm_Load);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.PatientMonitorApplicationMainForm_PreviewKeyDown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem helpStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private Panel monitorPanel;
        private ToolStripMenuItem fullScreenToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem exitToolStripMenuItem1;
        private NameValueCollection allAppSettings = ConfigurationManager.AppSettings;
        private int splashDisplayTime = 2000;
        private ToolStripMenuItem debugToolStripMenuItem;
        private ToolStripMenuItem parameterLoggingToolStripMenuItem;

        private void parameterLoggingToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
    }
}
