using System;
using NetClientLib;
using NetParamLibCS;

namespace ZalrevelUtil
{
    /// <summary>
    /// The simulation session the simulator runs, as its session parameter mirrors it, and the
    /// patient monitor's mode.
    /// </summary>
    public class SessionManager
    {
        private static readonly SessionManager instance = new SessionManager();
        private ParameterDocValue<string> simulationId;
        private int lastStartedSimulationId;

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
