/*
 * Starts the monitor client and settles its EFM/PM mode before and after the main window runs. It
 * handles the single-instance check, reads the language setting, sets the culture and forces early
 * loading of user settings so that a corrupt configuration is reported at once. Command-line
 * options pick the auto-connect target and the mode, and StartupLib is initialized under a name
 * that depends on that mode. After the form closes, the session manager's mode is written back to
 * the settings.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;

using PatientMonitorApplication.Properties;
using Zalrevel.Startup;
using ZalrevelUtil;
using SapsCommonResources;
using UnifiedTools;
using System.Resources;
using System.Configuration;

namespace PatientMonitorApplication
{
    static class Program
    {
       
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // Unless some argument equals "AllowMultiple" exactly, KillIfAlreadyRunning is
                // called before anything else.
                if (args.Length == 0 || (args.Length != 0 && Array.Find(args, a => a == "AllowMultiple") == null))
                    StartupLib.KillIfAlreadyRunning();

                // Reads the Selected value under Languages\Patient Monitor from the product's
                // registry entry. It is combined with the arguments to set the culture.
                string language = InstallationManager.Instance.GetInstallation(
                    InstallationManager.InstallationEnum.PatientMonitor).
                    GetProductRegistryEntry(Path.Combine("Languages", "Patient Monitor"), "Selected");

             
                Translator.setCultureInfoFromStartArgs(args, language);

                Translator.SapsCommonResourcesBridge_enableBridge();

				AssemblyInfo.Initialize();

                // Check configuration storage corruption
                // Make an extra reference to a configuration member to force a config
                // error if the config file is corrupted (rather than at an arbitrary
                // point in time)
                try
                {
                    string size = Settings.Default.MyState.ToString();
                }
                catch (ConfigurationErrorsException e)
                {
                    StartupLib.HandleConfigurationErrorsException(e);
                }

                if (args.Length != 0)
                {
                    String arg = Array.Find(args, a => a.StartsWith("Connect:"));
                    if (arg != null)
                    {
                        // Drops the 8-character "Connect:" prefix, so "Connect:host1" passes
                        // "host1".
                        arg = arg.Substring(8);
                        StartupLib.ChangeAutoConnectArgs(arg);
                    }
                }

                string adjustedAppName = AssemblyInfo.GetAssemblyInfo(AssemblyInfoEnum.AssemblyName);
                // Matches "EFMMode" anywhere in the raw command line, not just whole arguments.
                // The Replace inserts "EFM " into the name passed to StartupLib.Initialize.
                if (Environment.CommandLine.Contains("EFMMode"))
                {
                    adjustedAppName = adjustedAppName.Replace("Zalrevel ", "Zalrevel EFM ");
                }
                StartupLib.Initialize(adjustedAppName);

                ElteNoPublic.Tools.Log.Info(
                    "Application Version: " + AssemblyInfo.GetAssemblyInfo(AssemblyInfoEnum.AssemblyFileVersion));
                ElteNoPublic.Tools.Log.Info(
                    "Application BuildDate: " + AssemblyInfo.GetAssemblyInfo(AssemblyInfoEnum.AssemblyBuildDate));

                // NoAutoConnect clears auto-connect and the stored mode. Otherwise "EFMMode:EFM"
                // or "EFMMode:PM" in the command line sets and saves the mode, EFM winning if both
                // appear, and with neither the saved setting is reused.
                if (args.Length != 0 && Array.Find(args, a => a == "NoAutoConnect") != null)
                {
                    StartupLib.ClearAutoConnect();
                    SessionManager.get().PatientMonitorEFMMode = null;
                    Settings.Default.PatientMonitorEFMMode = null;
                    Settings.Default.Save();
                }
                else
                {
                    if (Environment.CommandLine.Contains("EFMMode:EFM"))
                    {
                        SessionManager.get().PatientMonitorEFMMode = "EFM";
                        Settings.Default.PatientMonitorEFMMode = "EFM";
                        Settings.Default.Save();
                    }
                    else if (Environment.CommandLine.Contains("EFMMode:PM"))
                    {
                        SessionManager.get().PatientMonitorEFMMode = "PM";
                        Settings.Default.PatientMonitorEFMMode = "PM";
                        Settings.Default.Save();
                    }
                    else
                    {
                        SessionManager.get().PatientMonitorEFMMode = Settings.Default.PatientMonitorEFMMode;
                    }
                }
                
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Run blocks until the form's message loop ends. The mode may change while it
                // runs, so it is copied back from the session manager and saved afterwards.
                Application.Run(new PatientMonitorApplicationForm());
                
                Settings.Default.PatientMonitorEFMMode = SessionManager.get().PatientMonitorEFMMode;
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                // Any exception escaping start-up or the message loop is shown as full text in a
                // message box, after which Main returns.
                MessageBox.Show(ex.ToString());
            }
        }

    }            
}
