using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Configuration;
using Global;
using ElteNo;
using NetDataLib;
using NetCommonLib;
using SapsCommonResources;
using UnifiedTools;
using ApplicationInsight;
using Zalrevel.Startup;
using System.Windows.Input;
using ElteNoWPF;
using System.Windows.Forms;
using ZalrevelUtil;

namespace InstructorApplication
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        protected override void OnExit(ExitEventArgs e)
        {
            InstructorApplication.Properties.Settings.Default.Save();
            base.OnExit(e);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            StartupLib.KillIfAlreadyRunning();
            try
            {
                // Try to detect corrupt settings files by just checking a bool.
                bool dummy = InstructorApplication.Properties.Settings.Default.RFIDEnabled;
            }
            catch (ConfigurationErrorsException ex)
            {
                StartupLib.HandleConfigurationErrorsException(ex);
            }

            foreach (var arg in Environment.GetCommandLineArgs())
            {
                switch (arg)
                {
                    case "/olduninstall":
                        Environment.Exit(OnOldUninstall());
                        return;
                    case "/uninstall":
                        Environment.Exit(OnUninstall());
                        return;
                    case "/install":
                        Environment.Exit(OnInstall());
                        return;
                    default:
                        break;
                }
            }

            if (ConfigurationManager.AppSettings["lang"] != Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
                ConfigurationManager.AppSettings["lang"] = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

            string language = InstallationManager.Instance.GetInstallation(InstallationManager.InstallationEnum.InstructorApplication).GetProductRegistryEntry(Path.Combine("Languages", "Instructor Application"), "Selected");
            Translator.setCultureInfoFromStartArgs(e.Args, language);
            Translator.SapsCommonResourcesBridge_enableBridge();
            AssemblyInfo.Initialize();

            try
            {
                ApplicationInsightClient.Instance.Initialize("YOUR_APPLICATION_INSIGHT_KEY", "InstructorApplication", InstallationManager.Instance.GetInstallation(InstallationManager.InstallationEnum.InstructorApplication).Version, language, string.Format("{0}x{1}", System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height), null);
                ConfigureClientWarning.InitializeClientWarningManager();
            }
            catch (Exception) { }

            StartupLib.Initialize(AssemblyInfo.GetAssemblyInfo(AssemblyInfoEnum.executingAssembly));

            string drugLanguage = InstallationManager.Instance.GetInstallation(InstallationManager.InstallationEnum.InstructorApplication).GetProductRegistryEntry(Path.Combine("Languages", "Drug Aliases"), "Selected");
            Translator.SetDrugCulture(ConfigurationManager.AppSettings["language"], drugLanguage);

            Thread.CurrentThread.Name = "UI thread";
            System.Windows.Application.Current.DispatcherUnhandledException += OnDispatcherUnhandledException;
            Global.MainWindowLib.WriteInitialLog();

            KeyboardLib.SetupKeyboardHook();

            MainWindow window = new MainWindow();
            MainWindow = window;

            FolderManager.get(); // Create correct folder

            MainViewModel model = MainViewModel.Create(e.Args);
            if (!model.Startup())
            {
                ApplicationInsight.ApplicationInsightClient.Instance.Close();
                Shutdown(1);
                return;
            }

            window.DataContext = model;

            model.RequestClose += () => window.Close();

            window.Closing += (s, c) =>
            {
                c.Cancel = !model.PerformClose();
                if (!c.Cancel)
                {
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                    ApplicationInsight.ApplicationInsightClient.Instance.Close();
                }
            };

            window.Closed += (s, a) =>
            {
            };

            window.Loaded += (o, r) =>
            { };

            window.Show();
            window.BringIntoView();

            model.WindowLoaded();

            openSavedSessionDialog.AllowRestore();
        }


        private void OnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            ClientWarningManager.get().reportError("WPF Unhandled exception: " + e.Exception.ToString());
        }

        protected int OnUninstall()
        {
            return 0;
        }

        protected int OnOldUninstall()
        {
            try
            {
                string sharedPluginsPath = Path.Combine(InstallationManager.Instance.GetInstallation(InstallationManager.InstallationEnum.InstructorApplication).InstallPath, "InstructorApplication");
                string backupPluginsPath = Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Zalrevel_Medical_A_S"), "PluginsBackup");
                if (!Directory.Exists(backupPluginsPath))
                    Directory.CreateDirectory(backupPluginsPath);
                PluginManager.CopyPlugins(sharedPluginsPath, backupPluginsPath);
            }
            catch (Exception ex)
            {
                ClientWarningManager.get().reportError("OnUninstall Unhandled exception: " + ex.ToString());
                return -1;
            }
            return 0;
        }
        protected int OnInstall()
        {
            try
            {
                string sharedPluginsPath = Path.Combine(InstallationManager.Instance.GetInstallation(InstallationManager.InstallationEnum.InstructorApplication).InstallPath, "InstructorApplication");
                string backupPluginsPath = Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Zalrevel_Medical_A_S"), "PluginsBackup");
                if (!Directory.Exists(backupPluginsPath))
                    return 0;
                PluginManager.CopyPlugins(backupPluginsPath, sharedPluginsPath);
                var dir = new DirectoryInfo(backupPluginsPath);
                foreach (var file in dir.GetFiles())
                {
                    file.Delete();
                }
                Directory.Delete(backupPluginsPath);
            }
            catch (Exception ex)
            {
                ClientWarningManager.get().reportError("OnInstall Unhandled exception: " + ex.ToString());
                return -1;
            }
            return 0;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
        [STAThread]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            System.Windows.SplashScreen splashScreen = new System.Windows.SplashScreen("resources/images/splash.png");
            splashScreen.Show(true);

            InstructorApplication.App app = new InstructorApplication.App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
