using ElteNoPublic.Tools;

namespace ElteNoWPF.Manikin_PC_Status
{
    /// <summary>Tracks whether the simulator engine on the manikin's PC can be reached.</summary>
    public class Manikin_PC_StatusManager
    {
        public static Manikin_PC_StatusManager Instance { get; } = new Manikin_PC_StatusManager();

        public bool SimEngineConnected { get; private set; } = true;

        public void SimEngineLostConnection()
        {
            SimEngineConnected = false;
            Log.Info("Lost connection with the simulator engine");
        }
    }
}
