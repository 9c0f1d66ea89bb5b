using ElteNoPublic.Tools;

namespace ElteNoWPF.Manikin_PC_Status
{
    /// <summary>Tracks whether the simulator engine on the manikin's PC, and the link box and manikin, can be reached.</summary>
    public class Manikin_PC_StatusManager
    {
        public static Manikin_PC_StatusManager Instance { get; } = new Manikin_PC_StatusManager();

        public bool SimEngineConnected { get; private set; } = true;

        public bool LinkboxAndManikinConnected { get; private set; } = true;

        public void SimEngineLostConnection()
        {
            SimEngineConnected = false;
            Log.Info("Lost connection with the simulator engine");
        }

        public void SimEngineReconnected()
        {
            SimEngineConnected = true;
            Log.Info("Connection with the simulator engine restored");
        }

        public void LostConnectionWithLinkboxOrManikin()
        {
            LinkboxAndManikinConnected = false;
            Log.Info("Lost connection with the link box or the manikin");
        }

        /// <summary>Starts following the status, as a session is ready: the link box and manikin count as connected again.</summary>
        public void TrackStatus()
        {
            LinkboxAndManikinConnected = true;
        }

        /// <summary>The status parameters: the next step mirrors them (issue 20).</summary>
        public void SetupParameters()
        {
        }

        /// <summary>Stops asking the simulator for its clients' status, as the program closes.</summary>
        public void StopClientInfoPoll()
        {
        }
    }
}
