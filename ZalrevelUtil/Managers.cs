using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using ElteNoPublic.Tools;
using NetClientLib;
using NetParamLibCS;
using ManikinNameEnum = Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum;

namespace ZalrevelUtil
{
    /// <summary>
    /// The leading (master) client of the session and the session's debriefing parameters. The
    /// simulator names the master in "CL/masterId"; when that is cleared, the session has ended.
    /// </summary>
    public class MasterManager
    {
        private static MasterManager instance;
        private readonly ParameterDocValue<string> masterIdDoc;

        /// <summary>This client's id: its machine and process.</summary>
        public static readonly string ClientId = Environment.MachineName + ":" + Process.GetCurrentProcess().Id;

        private MasterManager()
        {
            useDebriefingSystemDoc = (ParameterDocValue<int>)Mirror("useDebriefingSystem");
            isSimViewServerDoc = (ParameterDocValue<int>)Mirror("isSimViewServer");
            dramevan2ServerNameDoc = (ParameterDocValue<string>)Mirror("dramevan2ServerName");
            dramevan2SessionID = (ParameterDocValue<string>)Mirror("dramevan2SessionID");
            masterIdDoc = (ParameterDocValue<string>)Mirror("masterId");
            masterIdDoc.AddValueListener((s, e) =>
            {
                if (masterIdDoc.paramValue == "")
                    SessionEndedByOthers?.Invoke();
            });
        }

        private static ParameterDoc Mirror(string name)
        {
            return ParameterMaker.sGet().createServerMirrorParameter("CL", name, ParameterType.SIMULATION, SendBehavior.SEND_AS_IS);
        }

        public static MasterManager get()
        {
            lock (typeof(MasterManager))
                return instance ?? (instance = new MasterManager());
        }

        /// <summary>Raised when the master id is cleared: the session was ended (by another instructor, or by this one).</summary>
        public event Action SessionEndedByOthers;

        /// <summary>1 when the session goes to a debriefing system.</summary>
        public ParameterDocValue<int> useDebriefingSystemDoc { get; private set; }

        /// <summary>1 when that system is a SimView server, named by dramevan2ServerNameDoc.</summary>
        public ParameterDocValue<int> isSimViewServerDoc { get; private set; }

        public ParameterDocValue<string> dramevan2ServerNameDoc { get; private set; }

        /// <summary>The session's id on the debriefing server.</summary>
        public ParameterDocValue<string> dramevan2SessionID { get; private set; }

        public string MasterId
        {
            get { return masterIdDoc.paramValue; }
        }

        /// <summary>Gives up the lead of the session.</summary>
        public void clearMasterId()
        {
            masterIdDoc.paramValue = "";
        }
    }

    /// <summary>The manikin types as the programs store and show them.</summary>
    public static class ManikinTypeManager
    {
        public static int GetManikinIntFromType(ManikinNameEnum type)
        {
            return (int)type;
        }

        public static string GetManikinDisplayName(ManikinNameEnum type)
        {
            switch (type)
            {
                case ManikinNameEnum.THREEG_INTUBATION:
                case ManikinNameEnum.THREEG_INTUBATION_ARMS:
                case ManikinNameEnum.THREEG_INTUBATION_LEGS:
                case ManikinNameEnum.THREEG_INTUBATION_ARMS_LEGS:
                    return "SimMan 3G";
                case ManikinNameEnum.THREEG_JUNIOR:
                case ManikinNameEnum.SIM_JUNIOR:
                    return "SimJunior";
                case ManikinNameEnum.SIM_BABY:
                    return "SimBaby";
                case ManikinNameEnum.MOM:
                case ManikinNameEnum.MOM_LEGACY:
                    return "SimMom";
                case ManikinNameEnum.SO_SIMPAD:
                    return "SimPad";
                default:
                    return type.ToString();
            }
        }
    }

    /// <summary>Starts the suite's other programs, from the program's folder, as the session's licences allow.</summary>
    public class ApplicationExecuter
    {
        private static readonly ApplicationExecuter instance = new ApplicationExecuter();

        public static ApplicationExecuter get()
        {
            return instance;
        }

        private static bool Licensed(SessionLicenseFlags flag)
        {
            SessionLicenseFlags licence = SessionManager.get().SessionLicense;
            return (licence & (flag | SessionLicenseFlags.LocalComputerLicensed)) != 0;
        }

        public bool canStartPatientMonitor()
        {
            return Licensed(SessionLicenseFlags.PatientMonitor);
        }

        public bool canStartSimDesigner()
        {
            return Licensed(SessionLicenseFlags.SimDesigner);
        }

        public bool canStartSimulationSetupAssistant()
        {
            return Licensed(SessionLicenseFlags.SimulationSetup);
        }

        /// <summary>Starts the program (an .exe beside this one) with the arguments; false, logged, when it cannot.</summary>
        internal static bool Start(string program, string arguments)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program);
            try
            {
                Process.Start(path, arguments ?? "");
                return true;
            }
            catch (Exception e)
            {
                Log.Error("Could not start " + path + " " + arguments + ": " + e.Message);
                return false;
            }
        }

        /// <summary>Starts the patient monitor with the arguments (e.g. "Connect:host EFMMode:PM").</summary>
        public void startPatientMonitor(string arguments)
        {
            Start("PatientMonitorApplication.exe", arguments);
        }

        public void startSimDesigner(string scenarioFile)
        {
            Start("SimDesigner.exe", "\"" + scenarioFile + "\"");
        }

        public void startActionEditor(string userActionPath)
        {
            Start("ActionEditor.exe", "\"" + userActionPath + "\"");
        }

        public void startSimulationSetupAssistant()
        {
            Start("SimulationSetupAssistant.exe", "");
        }
    }

    /// <summary>The instructor's profiles (the session set-ups they keep).</summary>
    public class ProfileManager
    {
        private static readonly ProfileManager instance = new ProfileManager();

        public static ProfileManager get()
        {
            return instance;
        }

        public void OpenProfileEditor()
        {
            ApplicationExecuter.Start("ProfileEditor.exe", "");
        }
    }

    /// <summary>Zip archives of folders.</summary>
    public class zipManager
    {
        private static readonly zipManager instance = new zipManager();

        public static zipManager get()
        {
            return instance;
        }

        /// <summary>Writes the folder's files to a new zip file; throws when the file exists.</summary>
        public void zipFolder(string folder, string zipFile)
        {
            ZipFile.CreateFromDirectory(folder, zipFile);
        }
    }
}
