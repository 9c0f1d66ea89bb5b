using System;
using System.Collections.Generic;
using System.IO;
using ElteNoPublic.Tools;
using NetClientLib;
using NetParamLibCS;
using ManikinNameEnum = Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum;

namespace ZalrevelUtil
{
    /// <summary>
    /// The simulation session the simulator runs, as its session parameters mirror it and its
    /// requests answer, and the patient monitor's mode.
    /// </summary>
    public class SessionManager
    {
        private static readonly SessionManager instance = new SessionManager();
        private ParameterDocValue<string> simulationId;
        private int lastStartedSimulationId;
        private DateTime savedSessionTime, lastSavedSessionTime;

        private static ParameterDocValue<string> Session(string name)
        {
            return (ParameterDocValue<string>)ParameterMaker.sGet().createServerMirrorParameter("Session", name, ParameterType.SIMULATION, SendBehavior.SEND_AS_IS);
        }

        /// <summary>Asks the simulator; "" when it cannot answer (the failure is logged).</summary>
        private static string Ask(string command, string argument = "")
        {
            try
            {
                return NetClientManager.sGet().callServer(command, argument);
            }
            catch (IOException e)
            {
                Log.Error(command + ": " + e.Message);
                return "";
            }
        }

        /// <summary>The manikin the session runs on (UnknownManikin until the simulator names it).</summary>
        public ManikinNameEnum ManikinType
        {
            get
            {
                ManikinNameEnum type;
                return Enum.TryParse(Session("ManikinType").paramValue, out type) ? type : ManikinNameEnum.UnknownManikin;
            }
        }

        /// <summary>True when the simulator runs a virtual manikin rather than a real one.</summary>
        public bool IsVirtualManikin
        {
            get { return Session("VirtualManikin").paramValue == "true"; }
        }

        /// <summary>True in manual mode: the session runs without a scenario.</summary>
        public bool IsOnTheFly
        {
            get { return ((ParameterDocValue<int>)ParameterMaker.sGet().createServerMirrorParameter("CL", "SAPS_IsOnTheFly", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS)).paramValue != 0; }
        }

        /// <summary>True when this client leads the session (see MasterManager).</summary>
        public bool isMasterClient()
        {
            return MasterManager.get().MasterId == MasterManager.ClientId;
        }

        /// <summary>True while the session has no leading client, so that this one takes the lead as it starts the session.</summary>
        public bool isBecomingMasterClient()
        {
            return MasterManager.get().MasterId == "";
        }

        /// <summary>The licences of the session, as flags (SessionLicenseFlags).</summary>
        public SessionLicenseFlags SessionLicense
        {
            get
            {
                int flags;
                return int.TryParse(Session("SessionLicense").paramValue, out flags) ? (SessionLicenseFlags)flags : SessionLicenseFlags.None;
            }
        }

        /// <summary>The states of the theme edited in this session and not saved yet.</summary>
        public List<string> UnsavedEditedStates { get; } = new List<string>();

        public void restartScenario()
        {
            Ask("restartScenario");
        }

        public void restartPatient()
        {
            Ask("restartPatient");
        }

        /// <summary>The session's scenario resources (its texts and media), unpacked by the simulator, made ready to use.</summary>
        public void loadScenarioResources()
        {
            Ask("loadScenarioResources");
        }

        /// <summary>Tells the simulator that the instructor ended the session.</summary>
        public void ReportSessionEnded()
        {
            Ask("sessionEnded");
        }

        /// <summary>The session's scenario file on the simulator's machine.</summary>
        public string GetCurrentSessionFilePath()
        {
            return Ask("currentSessionFile");
        }

        /// <summary>The folder of the user's actions of the session's scenario.</summary>
        public string GetCurrentUserActionPath()
        {
            return Ask("currentUserActionPath");
        }

        /// <summary>Marks the session as saved now (as it goes to debriefing); the time before is kept.</summary>
        public void UpdateSavedSessionTime()
        {
            lastSavedSessionTime = savedSessionTime;
            savedSessionTime = DateTime.Now;
        }

        /// <summary>Takes back the last UpdateSavedSessionTime, as the save failed.</summary>
        public void RevertToLastSessionSavedTime()
        {
            savedSessionTime = lastSavedSessionTime;
        }

        public static SessionManager get()
        {
            return instance;
        }

        /// <summary>"EFM" (fetal monitor), "PM" (patient monitor), or null for the saved choice.</summary>
        public string PatientMonitorEFMMode { get; set; }

        public INetClient Connection { get; private set; }

        public void ConnectionObtained(INetClient connection)
        {
            Connection = connection;
            if (simulationId == null)
            {
                simulationId = (ParameterDocValue<string>)ParameterMaker.sGet().createServerMirrorParameter("Session", "SimulationID", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS);
                simulationId.AddValueListener(SimulationIdChanged);
            }
        }

        private void SimulationIdChanged(object sender, EventArgs e)
        {
            int id = getCurrentSimulationID();
            if (id != 0)
                lastStartedSimulationId = id;
        }

        /// <summary>The id of the session the simulator runs now, 0 when it runs none.</summary>
        public int getCurrentSimulationID()
        {
            int id;
            return simulationId != null && int.TryParse(simulationId.paramValue, out id) ? id : 0;
        }

        /// <summary>The id of the last session the simulator started.</summary>
        public int getLastStartedSimulationID()
        {
            return lastStartedSimulationId;
        }
    }

    /// <summary>The licences a session has.</summary>
    [Flags]
    public enum SessionLicenseFlags
    {
        None = 0,
        PatientMonitor = 1,
        SimDesigner = 2,
        SimulationSetup = 4,
        LocalComputerLicensed = 8
    }

    /// <summary>The user's side of the connection to the simulator.</summary>
    public class UserManager
    {
        private static readonly UserManager instance = new UserManager();

        public static UserManager get()
        {
            return instance;
        }

        public INetClient Connection { get; private set; }

        public void ConnectionObtained(INetClient connection)
        {
            Connection = connection;
        }
    }
}
