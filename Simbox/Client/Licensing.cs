// Stand-in for the licence system of the Simbox library (not obtainable): it reads no hardware id here,
// so every licence is refused. getHardwareId() is always null, repairHardwareId() always fails, and a
// hardware id cannot be converted; nothing here makes or accepts a key.
using System;

namespace Simbox.Client
{
    public class Licensing
    {
        private readonly string _product;

        public Licensing(string product) { _product = product; }

        /// <summary>This machine's hardware id: none here.</summary>
        public Guid? getHardwareId() => null;

        public string getLastError() => "No hardware id for '" + _product + "': the licence system is not available on this machine.";

        public bool repairHardwareId() => false;

        public static short convertHardwareId2Short(Guid hardwareId) =>
            throw new NotSupportedException("The licence system is not available on this machine.");
    }
}
