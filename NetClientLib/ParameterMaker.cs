using System;
using System.Collections.Generic;
using NetParamLibCS;

namespace NetClientLib
{
    /// <summary>
    /// Makes the parameters that mirror the simulator's: one per list and name, of the kind the
    /// simulator declares for it, taken up by every connection. The link carries no kinds, so they
    /// are kept here: a variable is a whole number, the names below have their kinds, and every
    /// other parameter is text.
    /// </summary>
    public class ParameterMaker
    {
        private static readonly ParameterMaker instance = new ParameterMaker();
        private static readonly Dictionary<string, Func<string, string, ParameterDoc>> Kinds = new Dictionary<string, Func<string, string, ParameterDoc>>();
        private readonly Dictionary<string, ParameterDoc> parameters = new Dictionary<string, ParameterDoc>();

        static ParameterMaker()
        {
            Kind((l, n) => new ParameterDocEventBool(l, n), "Pause Simulation", "Go to Debriefing", "Start Simulation", "Started By IA",
                "internalCompressorEnabled", "RFIDEnabled", "powerSaveMode", "MM linkboxConnected", "MM manikinConnected");
            Kind((l, n) => new ParameterDocEvent(l, n), "SAPS_debriefFilesReady", "SAPS_RequestAuscultationMute", "SAPS_InitiateAuscultationMute",
                "Session Ready For Start", "resetBloodVolume");
            Kind((l, n) => new ParameterDocValue<int>(l, n), "executerRunningMode", "IdOfScenarioWantingToStop", "SAPS_debriefFilesUploadFailed",
                "compressorState", "accumulatedBloodVolume", "SAPS_debriefingSystem_MissingOrLost", "SAPS_IsOnTheFly",
                "useDebriefingSystem", "isSimViewServer");
            Kind((l, n) => new ParameterDocValue<bool>(l, n), "SAPS_DisableDebriefUpload", "overridePowerSaveMode", "accumulatedBloodVolumeInitialized",
                "manikinHardwareActiveInPause", "MM hasBleeding", "MM hasDrugEvent",
                "UsingStrictLegacyConversion", "manikinSpeakOpen", "muteManikinSounds", "compressorLeakage");
            Kind((l, n) => new ParameterDocEvent(l, n), "fastForward");
        }

        private static void Kind(Func<string, string, ParameterDoc> make, params string[] names)
        {
            foreach (string name in names)
                Kinds.Add("CL/" + name, make);
        }

        public static ParameterMaker sGet()
        {
            return instance;
        }

        /// <summary>The parameter of the list with this name, the same one each time it is asked for, and a job of the connections.</summary>
        public ParameterDoc createServerMirrorParameter(string listName, string name, ParameterType type, SendBehavior behavior)
        {
            string key = listName + "/" + name;
            lock (parameters)
            {
                ParameterDoc parameter;
                if (!parameters.TryGetValue(key, out parameter))
                {
                    Func<string, string, ParameterDoc> make;
                    if (type == ParameterType.VARIABLE)
                        parameter = new ParameterVariableInteger(listName, name);
                    else
                        parameter = Kinds.TryGetValue(key, out make) ? make(listName, name) : new ParameterDocValue<string>(listName, name);
                    parameter.Sender = (p, text) => NetClientManager.sGet().sendParameter(key, text);
                    parameters.Add(key, parameter);
                }
                NetClientManager.sGet().addJob(key);
                return parameter;
            }
        }

        /// <summary>Takes what the simulator sent for the parameter with the key "list/name": a value, or null for its event.</summary>
        internal void setValue(string key, string value)
        {
            ParameterDoc parameter;
            lock (parameters)
                parameters.TryGetValue(key, out parameter);
            if (parameter != null)
                parameter.Receive(value);
        }
    }

    /// <summary>Mirrors a parameter of the instructor's list ("CL") for a window.</summary>
    public static class ParameterLib
    {
        /// <summary>The parameter the program shares under that name; onChange runs at every change of its value.</summary>
        public static void Assign(out ParameterDocEventBool parameter, string name, Action onChange)
        {
            parameter = (ParameterDocEventBool)ParameterMaker.sGet().createServerMirrorParameter("CL", name, ParameterType.SIMULATION, SendBehavior.SEND_AS_IS);
            parameter.AddValueListener((s, e) => onChange());
        }
    }
}
