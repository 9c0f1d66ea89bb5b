using System;
using System.Collections.Generic;

namespace Dramevan.Web.Helpers
{
    public class SessionInfo
    {
        private DateTime? _recordingStartedServerTime;

        /// <summary>
        /// Avsavs-session
        /// </summary>
        /// <param name="callerGuid">Spelet/simuleraren som använder sessionen</param>
        /// <param name="clientTime">Tidpunkt hos klienten</param>
        /// <param name="serverTime">Tidpunkt på servern</param>
        /// <param name="recordingPath">Inspelningens filsökväg</param>
        /// <param name="hostname">Hostname för den som startade sessionen</param>
        /// <param name="username">Användarnamn för den som startade sessionen</param>
        public SessionInfo(Guid callerGuid, DateTime clientTime, DateTime serverTime, string recordingPath, string hostname, string username)
        {
            // A new simulation id is generated for each session, separate from the caller id.
            SimulationGuid = Guid.NewGuid();
            CallerGuid = callerGuid;
            StartedByHostname = hostname;
            StartedByUsername = username;
            Pauses = new List<Pause>();

            // Default times and an empty path leave these properties null, and ClientTimeOffset
            // treats a missing time as a zero offset.
            if (clientTime != default(DateTime))
                SessionCreateClientTime = clientTime;
            if (serverTime != default(DateTime))
                SessionCreateServerTime = serverTime;
            if (!string.IsNullOrEmpty(recordingPath))
                RecordingPath = recordingPath;
        }

        public Guid SimulationGuid { get; private set; }

        public string RecordingPath { get; private set; }

        public string StartedByHostname { get; private set; }

        public string StartedByUsername { get; private set; }

        public Guid CallerGuid { get; private set; }

        /// <summary>
        /// Skillnaden i tid mellan klienten och servern.
        /// </summary>
        public TimeSpan ClientTimeOffset
        {
            // Server minus client: a client at 10:00 and a server at 10:05 give +5 minutes. Zero
            // when either time is missing.
            get { return SessionCreateClientTime == null || SessionCreateServerTime == null ? new TimeSpan() : (SessionCreateServerTime.Value - SessionCreateClientTime.Value); }
        }

        /// <summary>
        /// Tiden på klienten då sessionen sparades
        /// </summary>
        public DateTime? SessionCreateClientTime { get; private set; }

        /// <summary>
        /// Tiden på servern då sessionen sparades
        /// </summary>
        public DateTime? SessionCreateServerTime { get; private set; }

        /// <summary>
        /// Tiden på servern då inspelning startas (första gången det gör det - en session kan ha flera start-stopp)
        /// </summary>
        public DateTime? SessionCreateFirstServerTime { get; private set; }

        /// <summary>
        /// Tiden på servern då inspelning startas (första gången det gör det - en session kan ha flera start-stopp)
        /// </summary>
        public DateTime? RecordingStartedServerTime
        {
            get { return _recordingStartedServerTime; }
            set
            {
                // Write-once: only the first non-null value is kept, and null or later values are
                // ignored.
                if (!_recordingStartedServerTime.HasValue && value != null)
                {
                    _recordingStartedServerTime = value;
                }
            }
        }

        /// <summary>
        /// Beräknar aktuell paustid
        /// </summary>
        /// <returns></returns>
        public int GetTotalPauseTimeMilliseconds()
        {
            int duration = 0;
            foreach (var pause in Pauses)
            {
                // Pauses without both ends add 0. The int sum wraps if the total passes about 24.8
                // days.
                duration += pause.DurationMilliseconds;
            }
            return duration;
        }

        /// <summary>
        /// Lista på pauser
        /// </summary>
        public List<Pause> Pauses { get; set; }
    }

    /// <summary>
    /// A pause counts toward the total only once both Start and End are set.
    /// </summary>
    public class Pause
    {
        public DateTime? Start { get; set; }

        public DateTime? End { get; set; }

        public int DurationMilliseconds
        {
            get
            {
                // Rounds to the nearest millisecond with ties to even, so 2.5 ms gives 2 and 3.5
                // ms gives 4.
                if (Start != null && End != null)
                    return (int)Math.Round(((DateTime)End - (DateTime)Start).TotalMilliseconds, MidpointRounding.ToEven);
                else
                {
                    return 0;
                }
            }
        }
    }
}
