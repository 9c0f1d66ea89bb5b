using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using ElteNoPublic.Tools;
using NetClientLib;
using NetParamLibCS;
using SapsCommonResources;

namespace InstructorApplication
{
    /// <summary>The console's plug-ins: the files of its plug-in folder, kept over an update of the program.</summary>
    public static class PluginManager
    {
        /// <summary>Copies the plug-in files (the folder's own files, not its sub-folders) to the other folder, replacing those there.</summary>
        public static void CopyPlugins(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        }
    }

    public static class NetworkTools
    {
        /// <summary>The address that answers a ping first within the time (ms), or null when none answers.</summary>
        public static IPAddress PingToFindBestIP(int timeout, List<IPAddress> addresses)
        {
            var pings = addresses.Select(address => Task.Run(() =>
            {
                try
                {
                    using (var ping = new Ping())
                        return ping.Send(address, timeout).Status == IPStatus.Success ? address : null;
                }
                catch (PingException)
                {
                    return null;
                }
            })).ToList();
            while (pings.Count > 0)
            {
                Task<IPAddress> done = Task.WhenAny(pings).Result;
                if (done.Result != null)
                    return done.Result;
                pings.Remove(done);
            }
            return null;
        }
    }

    public static class ShowHelper
    {
        private static readonly ConditionalWeakTable<Form, object> shown = new ConditionalWeakTable<Form, object>();

        /// <summary>Shows the form, centred on its owner the first time; later it opens where the user left it.</summary>
        public static void ShowCenterOwnerFirstTime(Form form)
        {
            object seen;
            if (!shown.TryGetValue(form, out seen))
            {
                shown.Add(form, null);
                if (form.Owner != null)
                {
                    form.StartPosition = FormStartPosition.Manual;
                    form.Location = new System.Drawing.Point(form.Owner.Left + (form.Owner.Width - form.Width) / 2, form.Owner.Top + (form.Owner.Height - form.Height) / 2);
                }
                else
                    form.StartPosition = FormStartPosition.CenterScreen;
            }
            form.Show();
        }
    }

    /// <summary>The console's help (Help\InstructorApplication.pdf beside it) and its About window.</summary>
    public static class HelpLib
    {
        private static string Beside(string path)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }

        public static void ShowHelp()
        {
            string help = Beside(Path.Combine("Help", "InstructorApplication.pdf"));
            if (File.Exists(help))
                Process.Start(help);
            else
                MessageBox.Show(Translator.gettextTranslate("The help is not installed.") + Environment.NewLine + help);
        }

        public static void ShowAbout()
        {
            AboutView.ShowWindow(new Uri(Beside(Path.Combine("Licenses", "LegalInfo.html"))).AbsoluteUri, null, null);
        }
    }

    /// <summary>
    /// The support material (documents for the instructor) of the scenarios and of the patient
    /// cases, in the folders "Support Material\Scenarios" and "Support Material\Patient Cases" beside the console.
    /// </summary>
    public static class SupportMaterialLib
    {
        private static string Folder(bool patientCase)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Support Material", patientCase ? "Patient Cases" : "Scenarios");
        }

        public static bool HasSupportMaterial(bool patientCase)
        {
            string folder = Folder(patientCase);
            return Directory.Exists(folder) && Directory.EnumerateFileSystemEntries(folder).Any();
        }

        public static void ShowSupportMaterial(bool patientCase)
        {
            if (HasSupportMaterial(patientCase))
                Process.Start(Folder(patientCase));
        }
    }

    /// <summary>The managers of the session's airway, breathing and drugs. The airway and breathing managers mirror no parameters.</summary>
    internal class IntubationManager
    {
        private static readonly IntubationManager instance = new IntubationManager();

        public static IntubationManager get()
        {
            return instance;
        }

        public void SetupParameters()
        {
        }
    }

    internal class VentilationAndOxygenTherapyManager
    {
        private static readonly VentilationAndOxygenTherapyManager instance = new VentilationAndOxygenTherapyManager();

        public static VentilationAndOxygenTherapyManager get()
        {
            return instance;
        }

        public void SetupParameters()
        {
        }
    }

    /// <summary>
    /// The drug deliveries in progress, as the simulator reports them ("CL/SAPS_DrugsInProgress":
    /// drug|route|dose and unit so far|seconds left, one delivery per ';').
    /// </summary>
    internal class DrugManager
    {
        private static readonly DrugManager instance = new DrugManager();

        private sealed class Delivery : IDrugChanged
        {
            public string DrugId { get; set; }
            public string RouteId { get; set; }
            public string DoseAndUnitSoFar { get; set; }
            public int SecondsRemaining { get; set; }
        }

        public static DrugManager get()
        {
            return instance;
        }

        public IList<IDrugChanged> Deliveries { get; private set; } = new List<IDrugChanged>();

        public event Action DeliveriesChanged;

        public void SetupParameters()
        {
            var doc = (ParameterDocValue<string>)ParameterMaker.sGet().createServerMirrorParameter("CL", "SAPS_DrugsInProgress", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS);
            doc.AddValueListener((s, e) => Read(doc.paramValue));
        }

        /// <summary>Takes the simulator's list; a delivery with fewer than four parts is left out.</summary>
        public void Read(string text)
        {
            Deliveries = (text ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(d => d.Split('|')).Where(p => p.Length >= 4)
                .Select(p => { int seconds; int.TryParse(p[3], out seconds); return (IDrugChanged)new Delivery { DrugId = p[0], RouteId = p[1], DoseAndUnitSoFar = p[2], SecondsRemaining = seconds }; }).ToList();
            DeliveriesChanged?.Invoke();
        }
    }
}

namespace ApplicationInsight
{
    /// <summary>The console's usage telemetry. There is no telemetry service here: what it would send goes to the program's log.</summary>
    public class ApplicationInsightClient
    {
        public static ApplicationInsightClient Instance { get; } = new ApplicationInsightClient();

        public void Initialize(string key, string application, string version, string language, string screen, Dictionary<string, string> properties)
        {
            Log.Info(string.Format("Telemetry of {0} {1}: language {2}, screen {3}", application, version, language, screen));
        }

        public void Flush()
        {
        }

        public void Close()
        {
            Log.Info("Telemetry closed");
        }
    }
}

namespace DRAMEVAN2
{
    /// <summary>The debrief viewer: the session's page on the debriefing server, in the browser.</summary>
    public static class Debrief
    {
        /// <summary>The address of the session's page on the host.</summary>
        public static string GetDebriefUrl(string sessionId, string host)
        {
            return "http://" + host + "/Simulation/Details/" + Uri.EscapeDataString(sessionId ?? "");
        }

        /// <summary>Opens the session's debriefing; the licence flags and the start go to the log when asked.</summary>
        public static void startDebriefApp(string sessionId, int licence, string host, bool log)
        {
            string url = GetDebriefUrl(sessionId, host);
            if (log)
                Log.Info("Debrief of session " + sessionId + " (licence " + licence + "): " + url);
            Process.Start(url);
        }
    }
}
