namespace SimMan
{
    /// <summary>The manikin family the editor runs for, and the version of the loaded scenario.</summary>
    public static class RuntimeModeController
    {
        public enum RuntimeMode { SIMMAN, SIMBABY, SIMJUNIOR, ALS, SIMMOM, SIMNEWB, VITALSIM }

        private static RuntimeMode runningMode = RuntimeMode.SIMMAN;
        private static int scenarioVersionMajor;
        private static int scenarioVersionMinor;

        public static RuntimeMode GetRunningMode()
        {
            return runningMode;
        }

        public static void SetRunningMode(RuntimeMode mode)
        {
            runningMode = mode;
        }

        /// <summary>The adult manikins that share SimMan's dialogs: SimMan, ALS, SimJunior and SimMom.</summary>
        public static bool IsSimManMode()
        {
            return runningMode == RuntimeMode.SIMMAN || runningMode == RuntimeMode.ALS ||
                runningMode == RuntimeMode.SIMJUNIOR || runningMode == RuntimeMode.SIMMOM;
        }

        /// <summary>The infant manikins: SimBaby and SimNewB.</summary>
        public static bool IsSimBabyMode()
        {
            return runningMode == RuntimeMode.SIMBABY || runningMode == RuntimeMode.SIMNEWB;
        }

        /// <summary>The code-generator version of the loaded scenario (0.0 when it has none).</summary>
        public static int CurrentScenarioVersionMajor()
        {
            return scenarioVersionMajor;
        }

        public static int CurrentScenarioVersionMinor()
        {
            return scenarioVersionMinor;
        }

        public static void SetScenarioVersion(int major, int minor)
        {
            scenarioVersionMajor = major;
            scenarioVersionMinor = minor;
        }
    }
}
